/*
 * End-to-end xUnit tests of the Function1060 plug-in at station TS01, each staging state and then
 * checking how the server replies. A test calls Line.Start, seeds database rows with raw SQL and
 * PLC values with Line.Plc, then fires a PLC tag change with Line.Trigger or a station or web
 * message with Line.Send. Each result is read back by waiting for a PLC address to reach a value,
 * for a message on "MES/Station/TS01", for an operator notice, or for a database row. Listeners
 * and notice marks are taken before the action, so the waits match only what that action produced.
 * All tests share TS01 in one database and PLC simulator, so each test first deletes the rows it
 * relies on.
 */
using System;
using DataLinkMesWork;
using Xunit;

namespace Mes.Tests
{
    /// <summary>The jobs of the workstation plug-in Function1060 at station TS01, sent as the station or the PLC would.</summary>
    public class Function1060Tests
    {
        /// <summary>
        /// Every setup statement must succeed, and the SQL text is passed as the assertion message
        /// so that a failing statement is shown.
        /// </summary>
        private static void Sql(string sql) => Assert.True(DataAccess.ExecuteSQL(sql), sql);

        /// <summary>
        /// Makes the given order the only selected order. Selection is cleared on all orders, and
        /// any earlier copy of the order, its detail rows and TS01's work records are removed. The
        /// order is then inserted as selected, with one detail row (序号 1) that carries the assembly
        /// number. Values are spliced into the SQL text, so the arguments must not contain a single
        /// quote.
        /// </summary>
        private static void SelectOrder(string order, int typeCode, string part, string assembly)
        {
            Sql("UPDATE 生产计划_派工订单 SET 是否选中 = 0");
            Sql("DELETE FROM 生产计划_派工订单 WHERE 订单号 = '" + order + "'");
            Sql("DELETE FROM 生产计划_派工订单_详细 WHERE 订单号 = '" + order + "'");
            Sql("DELETE FROM 生产计划_工作记录 WHERE 工位号 = 'TS01'");
            Sql("INSERT INTO 生产计划_派工订单 (订单号, 机型代码, 零件号, 是否选中) VALUES ('" + order + "'," + typeCode + ",'" + part + "',1)");
            Sql("INSERT INTO 生产计划_派工订单_详细 (订单号, 序号, 变速箱总成号) VALUES ('" + order + "',1,'" + assembly + "')");
        }

        /// <summary>
        /// A valid scan binds the code to the selected order ORD-B1. PLC code 74 receives the code
        /// and 116 the order, codes 5 and 66 go to 1, and a bind row records assembly ASM-B1 and
        /// part P-1001. Tag 44 is triggered first. The code carries the clock ticks, so the
        /// bind-row lookup finds only this run's row.
        /// </summary>
        [Fact]
        public void Barcode_FrontHousingBindsToOrder_OtherCodeCountsNG()
        {
            Line.Start();
            SelectOrder("ORD-B1", 5, "P-1001", "ASM-B1");
            Sql("DELETE FROM 电子看板_装配零件_临时表 WHERE 工位号 = 'TS01'");
            Line.Trigger(44, "1");
            var got = Line.Listen("MES/Station/TS01");
            int mark = Line.NoticeMark();
            string code = "FH;2026;" + DateTime.Now.Ticks;

            Line.Send("BarCode|1|TS01|" + code);
            Assert.NotNull(Line.Next(got, "MES|BindRecordRefresh|TS01|1"));
            Assert.True(Line.WaitNotice("扫码完成！", mark));
            Assert.Equal(code, Line.WaitPlc(74, code));
            Assert.Equal("ORD-B1", Line.WaitPlc(116, "ORD-B1"));
            Assert.Equal("1", Line.WaitPlc(5, "1"));
            Assert.Equal("1", Line.WaitPlc(66, "1"));
            Assert.Equal(new object[] { "ASM-B1", "ORD-B1", "P-1001" },
                Line.Row("SELECT 总成号, 订单号, 零件号 FROM MES_装配数据_总线零件绑定 WHERE 条码 = '" + code + "'"));

            // Three scans of a code the station rejects each raise the not-a-front-housing notice,
            // and after them the station also gets a ShowTipBox about repeated failed scans.
            for (int i = 0; i < 3; i++) Line.Send("BarCode|1|TS01|XYZ");
            Assert.True(Line.WaitNotice("此条码非前壳码，请确认！", mark));
            Assert.Equal("MES|ShowTipBox|TS01|多次扫描条码失败，请检查扫码位置是否正确！", Line.Next(got, "MES|ShowTipBox"));
        }

        /// <summary>
        /// Writes one engine's context onto the PLC. Each pair is a tag type code, turned into an
        /// address by Line.Adr, and the value to write. The type id, engine and order each go to
        /// two codes (9 and 73, 10 and 74, 39 and 116). The PLC type at 11 and the MES type at 75
        /// come from separate arguments, so a test can make them differ.
        /// </summary>
        private static void EngineOnPlc(string typeId, string type, string engine, string order, string mesType)
        {
            foreach (var w in new[] { (9, typeId), (11, type), (10, engine), (39, order), (80, "3"),
                                      (73, typeId), (75, mesType), (74, engine), (116, order), (22, "1"), (23, "0") })
                Line.Plc("W " + Line.Adr(w.Item1) + " " + w.Item2);
        }

        /// <summary>
        /// The BOM rows for E44 carry an operation type, a program number and a quantity. After tag
        /// 44 rises, each row goes to its own column of codes: row 1's 2, 11 and 3 go to 128, 138
        /// and 148, and row 2's 3, 12 and 4 go to 129, 139 and 149. The station's monitor row
        /// starts at type OLD. The order, type id, type, engine and the 3 written by EngineOnPlc
        /// come back in ShowMoby_Resources.
        /// </summary>
        [Fact]
        public void Plc44_EngineTypeGotOver_MatchWritesRecipe_MismatchNotices()
        {
            Line.Start();
            Sql("DELETE FROM MES_计划BOM_工位装配零件 WHERE 工位号 = 'TS01'");
            Sql("INSERT INTO MES_计划BOM_工位装配零件 (工位号, 发动机型号, 序号, 零件号, 零件名称, 主线设备操作类型, 拧紧程序号, 传递数量) VALUES " +
                "('TS01','E44',1,'P-44-1','缸盖螺栓',2,11,3),('TS01','E44',2,'P-44-2','油封',3,12,4)");
            Sql("DELETE FROM 电子看板_装配零件_临时表 WHERE 工位号 = 'TS01'");
            Sql("REPLACE INTO 北汽福田工位状态监控MOBY (工位号, 发动机型号) VALUES ('TS01','OLD')");
            EngineOnPlc("7", "E44", "ENG-44", "ORD-44", "E44");
            Line.Plc("W " + Line.Adr(66) + " 0");
            var got = Line.Listen("MES/Station/TS01");
            int mark = Line.NoticeMark();

            Line.Trigger(44, "1");
            Assert.Contains("\"零件号\":\"P-44-1\"", Line.Next(got, "MES|MaterialList_Dif_Resources|TS01|"));
            Assert.StartsWith("MES|ShowMoby_Resources|TS01|ORD-44&7&E44&ENG-44&3&", Line.Next(got, "MES|ShowMoby_Resources"));
            Assert.Equal(new[] { "2", "11", "3", "3", "12", "4" },
                new[] { Line.WaitPlc(128, "2"), Line.WaitPlc(138, "11"), Line.WaitPlc(148, "3"), Line.WaitPlc(129, "3"), Line.WaitPlc(139, "12"), Line.WaitPlc(149, "4") });
            Assert.Equal("1", Line.WaitPlc(66, "1"));
            Assert.True(Line.WaitNotice("请开始工作,并留意螺丝紧固情况！", mark));

            // With the MES type at 75 changed to OTHER, tag 44 is dropped to 0 and raised again so
            // that the server sees a fresh change. This time the mismatch notice is expected
            // instead of a recipe.
            Line.Plc("W " + Line.Adr(75) + " OTHER");
            Line.Trigger(44, "0");
            Line.Trigger(44, "1");
            Assert.True(Line.WaitNotice("PLC机型与MES机型不匹配！", mark));
        }

        /// <summary>
        /// A first rise of tag 19 for a new engine saves the values placed at DB601.20, .22 and
        /// .24. The station then gets ShowTimelyQuality, ActuallyCount and FlushOverWorkList, and
        /// PLC codes 20 and 7 go to 1. A quality index row, a work record with 计数编号 0 and a passing
        /// traceability row appear. The engine number carries the clock ticks, so an earlier run
        /// cannot already hold it.
        /// </summary>
        [Fact]
        public void Plc19_MesRead_SavesAndCounts_RepeatedUploadFails_ZeroClears()
        {
            Line.Start();
            string engine = "ENG-19-" + DateTime.Now.Ticks;
            EngineOnPlc("3", "E19", engine, "ORD-19", "E19");
            BizMoby("ORD-19", 3, "E19", engine);
            foreach (var w in new[] { (21, "1"), (38, "0"), (20, "0"), (7, "0") }) Line.Plc("W " + Line.Adr(w.Item1) + " " + w.Item2);
            Line.Plc("W DB601.20 1"); Line.Plc("W DB601.22 20.5"); Line.Plc("W DB601.24 30");
            var got = Line.Listen("MES/Station/TS01");
            int mark = Line.NoticeMark();

            Line.Trigger(19, "1");
            Assert.NotNull(Line.Next(got, "MES|ShowTimelyQuality|TS01|1&1"));
            Assert.NotNull(Line.Next(got, "MES|ActuallyCount|TS01|"));
            Assert.NotNull(Line.Next(got, "MES|FlushOverWorkList|TS01|1"));
            Assert.Equal(("1", "1"), (Line.WaitPlc(20, "1"), Line.WaitPlc(7, "1")));
            Assert.Equal(new object[] { "E19", 1 }, Line.Row("SELECT EngineType, 合格标志 FROM 测量数据合格索引 WHERE EngineID = '" + engine + "'"));
            Assert.NotNull(Line.Row("SELECT 1 FROM 生产计划_工作记录 WHERE 工位号 = 'TS01' AND 总成号 = '" + engine + "' AND 计数编号 = 0"));
            Assert.NotNull(Line.Row("SELECT 1 FROM MES_装配数据_零部件追溯 WHERE 工位号 = 'TS01' AND 发动机号 = '" + engine + "' AND 合格标志 = 1"));

            // Dropping tag 19 clears code 20. Raising it again for the same engine must fail with
            // the save-failed notice instead of storing a second upload.
            Line.Trigger(19, "0");
            Assert.Equal("0", Line.WaitPlc(20, "0"));
            Line.Trigger(19, "1");
            Assert.True(Line.WaitNotice("保存上线数据失败！", mark));
        }

        /// <summary>
        /// Tag 43 at 0 clears codes 66, 5 and 35. At 1, with ORD-43 selected, the order's type code
        /// 9, part P-43, assembly ASM-43 and order number are written to codes 73, 75, 74 and 116.
        /// Code 32 goes to 0, and codes 35 and 5 go to 1.
        /// </summary>
        [Fact]
        public void Plc43_PartLoad_WritesOrder_NoOrderNotices_ZeroClearsFlags()
        {
            Line.Start();
            SelectOrder("ORD-43", 9, "P-43", "ASM-43");
            Sql("REPLACE INTO 北汽福田BOM_左右置 (机型, 左右置) VALUES ('P-43', 1)");
            Sql("DELETE FROM MES_工位_临时数据 WHERE 工位号 = 'TS01' AND 名称 = '非本线工作订单'");
            Line.Plc("W " + Line.Adr(66) + " 1");
            int mark = Line.NoticeMark();

            Line.Trigger(43, "0");
            Assert.Equal(("0", "0", "0"), (Line.WaitPlc(66, "0"), Line.WaitPlc(5, "0"), Line.WaitPlc(35, "0")));
            Line.Trigger(43, "1");
            Assert.Equal(new[] { "9", "P-43", "ASM-43", "ORD-43", "0", "1", "1" }, new[] { Line.WaitPlc(73, "9"), Line.WaitPlc(75, "P-43"),
                Line.WaitPlc(74, "ASM-43"), Line.WaitPlc(116, "ORD-43"), Line.WaitPlc(32, "0"), Line.WaitPlc(35, "1"), Line.WaitPlc(5, "1") });

            // With no order selected, a fresh rise gives the no-order notice and sets code 32 to 1
            // instead.
            Sql("UPDATE 生产计划_派工订单 SET 是否选中 = 0");
            Line.Trigger(43, "0");
            Line.Trigger(43, "1");
            Assert.True(Line.WaitNotice("该订单已生产完毕或无选中的生产订单，请选择其他订单进行生产！", mark));
            Assert.Equal("1", Line.WaitPlc(32, "1"));
        }

        /// <summary>
        /// Value 2 on tag 22 yields QualityMask with 1. Tag 65 sends the values held at DB601.22
        /// and .24, with the DB601.20 value as 合格标志, as JSON under name M1. The strings written to
        /// tags 125 and 126 are passed on unchanged.
        /// </summary>
        [Fact]
        public void Plc22_65_125_126_SendStationMessages()
        {
            Line.Start();
            Line.Plc("W " + Line.Adr(21) + " 1");
            Line.Plc("W DB601.20 1"); Line.Plc("W DB601.22 20.5"); Line.Plc("W DB601.24 30");
            var got = Line.Listen("MES/Station/TS01");

            Line.Trigger(22, "2");
            Assert.Equal("MES|QualityMask|TS01|1", Line.Next(got, "MES|QualityMask"));
            Line.Trigger(65, "1");
            Assert.Contains("\"测量项目1\":\"20.5\",\"测量项目2\":\"30\",\"合格标志\":\"1\",\"名称\":\"M1\"", Line.Next(got, "MES|ShowTimelyQuality_Resources|TS01|"));
            Line.Trigger(125, "A-7");
            Assert.Equal("MES|CodeNumber|TS01|A-7", Line.Next(got, "MES|CodeNumber|"));
            Line.Trigger(126, "W-12");
            Assert.Equal("MES|CodeNumberWorkNumber|TS01|W-12", Line.Next(got, "MES|CodeNumberWorkNumber"));
        }

        /// <summary>
        /// Sends a web-page command for TS01 in the form WEB|command|TS01|value through the same
        /// Line.Send path as the barcode messages.
        /// </summary>
        private static void Web(string command, string value) => Line.Send("WEB|" + command + "|TS01|" + value);

        /// <summary>
        /// NgGO and FalseGO each pulse code 8 to 1 and back to 0, and ConfirmOkGo pulses code 51.
        /// NgGO leaves a row in 电子看板_发动机号_不合格放行, and ConfirmOkGo removes it again. That table is
        /// emptied for TS01 first, so the check proves this call wrote the row.
        /// </summary>
        [Fact]
        public void Web_ReleaseAndNg_PulseThePlcAndKeepTheNgRecord()
        {
            Line.Start();
            Sql("DELETE FROM 电子看板_发动机号_不合格放行 WHERE 工位号 = 'TS01'");
            Web("NgGO", "1");
            Assert.Equal("1", Line.WaitPlc(8, "1"));
            Assert.Equal("0", Line.WaitPlc(8, "0"));
            Assert.NotNull(Line.Row("SELECT 1 FROM 电子看板_发动机号_不合格放行 WHERE 工位号 = 'TS01'"));

            Web("ConfirmOkGo", "1");
            Assert.Equal("1", Line.WaitPlc(51, "1"));
            Assert.Equal("0", Line.WaitPlc(51, "0"));
            Assert.Null(Line.Row("SELECT 1 FROM 电子看板_发动机号_不合格放行 WHERE 工位号 = 'TS01'"));

            Web("FalseGO", "1");
            Assert.Equal("1", Line.WaitPlc(8, "1"));
            Assert.Equal("0", Line.WaitPlc(8, "0"));
        }

        /// <summary>
        /// The OnLineState value is written through to code 79 and to 在线状态 for TS01. A value of 2
        /// raises the 屏蔽MES notice and 0 raises the 启用MES notice.
        /// </summary>
        [Fact]
        public void Web_OnLineState_BlocksAndEnablesMes()
        {
            Line.Start();
            int mark = Line.NoticeMark();
            Web("OnLineState", "2");
            Assert.True(Line.WaitNotice("屏蔽MES！", mark));
            Assert.Equal("2", Line.WaitPlc(79, "2"));
            Assert.Equal(new object[] { 2 }, Line.Row("SELECT 在线状态 FROM MES_计划BOM_工位与名称 WHERE 工位号 = 'TS01'"));
            Web("OnLineState", "0");
            Assert.True(Line.WaitNotice("启用MES！", mark));
            Assert.Equal("0", Line.WaitPlc(79, "0"));
        }

        /// <summary>
        /// Reset clears codes 5 and 66, republishes ShowMoby with 1 and pulses code 27. ResetDevice
        /// is checked only for the same pulse on 27.
        /// </summary>
        [Fact]
        public void Web_ResetClearsMesSignalsAndPulsesDeviceReset()
        {
            Line.Start();
            Line.Plc("W " + Line.Adr(5) + " 1");
            Line.Plc("W " + Line.Adr(66) + " 1");
            var got = Line.Listen("MES/Station/TS01");
            Web("Reset", "1");
            Assert.Equal(("0", "0"), (Line.WaitPlc(5, "0"), Line.WaitPlc(66, "0")));
            Assert.Equal("MES|ShowMoby|TS01|1", Line.Next(got, "MES|ShowMoby|"));
            Assert.Equal("1", Line.WaitPlc(27, "1"));
            Assert.Equal("0", Line.WaitPlc(27, "0"));

            Web("ResetDevice", "1");
            Assert.Equal("1", Line.WaitPlc(27, "1"));
            Assert.Equal("0", Line.WaitPlc(27, "0"));
        }

        /// <summary>
        /// Codes 234, 7, 66 and 72 start at 0, so each expected 1 is new. IsNeedRepaire 1 sets code
        /// 22 to 3, sets 234 and 66 to 1, and raises the start-work notice. After 234 is put back
        /// to 0, IsNeedRepaire 0 sets 234 and 7 to 1. RepairUplineMES then sets 72 to 1.
        /// </summary>
        [Fact]
        public void Web_Repair_NeedRepairRestartsTypeWork_NoRepairReleases_Upline()
        {
            Line.Start();
            Sql("DELETE FROM 电子看板_装配零件_临时表 WHERE 工位号 = 'TS01'");
            BizMoby("ORD-R", 4, "E-R", "ENG-R");
            foreach (int code in new[] { 234, 7, 66, 72 }) Line.Plc("W " + Line.Adr(code) + " 0");
            int mark = Line.NoticeMark();

            Web("IsNeedRepaire", "1");
            Assert.Equal(("3", "1"), (Line.WaitPlc(22, "3"), Line.WaitPlc(234, "1")));
            Assert.Equal("1", Line.WaitPlc(66, "1"));
            Assert.True(Line.WaitNotice("请开始工作,并留意螺丝紧固情况！", mark));

            Line.Plc("W " + Line.Adr(234) + " 0");
            Web("IsNeedRepaire", "0");
            Assert.Equal(("1", "1"), (Line.WaitPlc(234, "1"), Line.WaitPlc(7, "1")));

            Web("RepairUplineMES", "1");
            Assert.Equal("1", Line.WaitPlc(72, "1"));
        }

        /// <summary>
        /// Writes TS01's MOBY state through the business facade with fixed trailing arguments 2, 0,
        /// 0 and an empty string. The 2 appears right after the engine number in
        /// ShowMoby_Resources.
        /// </summary>
        private static void BizMoby(string order, int typeId, string type, string engine) =>
            bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert("TS01", order, typeId, type, engine, 2, 0, 0, "");

        /// <summary>
        /// closeWebWindow must clear code 54 and store 登陆状态 1, and IniSingalToWeb must then set 54
        /// back to 1 while the stored state stays. The MOBY row is first written for ORD-X, then
        /// the order, type id 8, type and engine are replaced one tag at a time. ShowMoby_Resources
        /// must therefore show the replaced values together with the 2 from the first insert.
        /// </summary>
        [Fact]
        public void Web_PageInitSendsFirstOpNameResourcesAndAlarms_LoginStateKept()
        {
            Line.Start();
            string engine = "ENG-I-" + DateTime.Now.Ticks;
            BizMoby("ORD-X", 7, "E-X", "ENG-X");
            foreach (var m in new[] { (bizFacade.MobyTagType.OrderForm_MES, "ORD-I"), (bizFacade.MobyTagType.EngineTypeID_MES, "8"),
                                      (bizFacade.MobyTagType.EngineType_MES, "E-I"), (bizFacade.MobyTagType.EngineID_MES, engine) })
                bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert("TS01", m.Item1, m.Item2);
            Sql("REPLACE INTO 电子看板_工位名称与产品型号产品图片 (工位号, 产品型号代码, 产品图片) VALUES ('TS01', '8', 'PNG')");
            Sql("DELETE FROM 电子看板_工序内容 WHERE 工位号 = 'TS01'");
            Sql("INSERT INTO 电子看板_工序内容 (工位号, 产品型号代码, 序号, 工序内容) VALUES ('TS01', 8, 1, '装前壳')");
            Line.Plc("W DB601.200 1");
            Line.Plc("W " + Line.Adr(54) + " 1");
            Sql("DELETE FROM MES_工位_临时数据 WHERE 工位号 = 'TS01' AND 名称 = '登陆状态'");
            var got = Line.Listen("MES/Station/TS01");

            Web("closeWebWindow", "1");
            Assert.Equal("0", Line.WaitPlc(54, "0"));
            Assert.Equal(new object[] { "1" }, Line.Row("SELECT 数值 FROM MES_工位_临时数据 WHERE 工位号 = 'TS01' AND 名称 = '登陆状态'"));

            Web("IniSingalToWeb", "1");
            Assert.StartsWith("MES|ShowMoby_Resources|TS01|ORD-I&8&E-I&" + engine + "&2&", Line.Next(got, "MES|ShowMoby_Resources"));
            // The picture column holds the text PNG and comes back as the Base64 of its ASCII
            // bytes. The process list is the JSON of the single 电子看板_工序内容 row, and DB601.200 at 1
            // produces the alarm message.
            Assert.Equal("MES|PicShow_Resources|TS01|" + Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes("PNG")), Line.Next(got, "MES|PicShow_Resources"));
            Assert.Equal("MES|ProcessList_Resources|TS01|[{\"序号\":1,\"工序内容\":\"装前壳\"}]", Line.Next(got, "MES|ProcessList_Resources"));
            Assert.Equal("MES|PlcAlarm|TS01|90101&1&压力低&液压站", Line.Next(got, "MES|PlcAlarm"));
            Assert.Equal("1", Line.WaitPlc(54, "1"));
        }

        /// <summary>
        /// The station type is E-A and the check target is E-B, and only the parts of E-B that E-A
        /// lacks are sent. The shared part P-1 therefore drops out, and only P-2 with count 1
        /// remains. ShowMoby with 1 follows, and the monitor row's 变速器序列号 ends empty.
        /// </summary>
        [Fact]
        public void Web_QuitEngineTypeCheck_SendsMaterialDifferenceAndResetsMoby()
        {
            Line.Start();
            Sql("DELETE FROM MES_计划BOM_工位装配零件 WHERE 工位号 = 'TS01'");
            Sql("INSERT INTO MES_计划BOM_工位装配零件 (工位号, 发动机型号, 序号, 零件号, 零件名称) VALUES ('TS01','E-A',1,'P-1','前壳'),('TS01','E-B',1,'P-1','前壳'),('TS01','E-B',2,'P-2','后壳')");
            BizMoby("ORD-Q", 1, "E-A", "ENG-Q");
            var got = Line.Listen("MES/Station/TS01");

            Web("QuitEngineTypeCheck", "E-B");
            string dif = Line.Next(got, "MES|MaterialList_Dif_Resources|TS01|");
            Assert.Equal("MES|MaterialList_Dif_Resources|TS01|[{\"零件号\":\"P-2\",\"零件名称\":\"后壳\",\"数量\":1}]", dif);
            Assert.Equal("MES|ShowMoby|TS01|1", Line.Next(got, "MES|ShowMoby|"));
            Assert.Equal(new object[] { dif.Substring(dif.LastIndexOf('|') + 1), "" }, Line.Row("SELECT 发动机型号, 变速器序列号 FROM 北汽福田工位状态监控MOBY WHERE 工位号 = 'TS01'"));
        }

        /// <summary>
        /// remedyWork with "5&amp;9" writes 9 to code 88, 5 to code 77 and 1 to code 30, and
        /// remedyWorkEnd sets all three back to 0.
        /// </summary>
        [Fact]
        public void Web_RemedyWork_NormalUnNormal_FixAllow_PalletCode_WriteThePlc()
        {
            Line.Start();
            Web("remedyWork", "5&9");
            Assert.Equal(new[] { "9", "5", "1" }, new[] { Line.WaitPlc(88, "9"), Line.WaitPlc(77, "5"), Line.WaitPlc(30, "1") });
            Web("remedyWorkEnd", "1");
            Assert.Equal(new[] { "0", "0", "0" }, new[] { Line.WaitPlc(88, "0"), Line.WaitPlc(77, "0"), Line.WaitPlc(30, "0") });
            // remedyWork with no '&' must fail inside the plug-in. A log4net memory appender is
            // attached, and the test waits up to 5 seconds for an event from the logger named
            // 系统Fun1060方法异常：.
            var log = new log4net.Appender.MemoryAppender();
            log4net.Config.BasicConfigurator.Configure(log);
            Web("remedyWork", "5");
            Assert.True(System.Threading.SpinWait.SpinUntil(() => Array.Exists(log.GetEvents(), ev => ev.LoggerName == "系统Fun1060方法异常："), 5000));

            // UnNormal sets code 217 to 0 and 233 to 1, and Normal does the reverse. FixAllow
            // raises 66 from the 0 written first, and WritePartPalletCode writes its value to code
            // 80.
            Web("UnNormal", "1");
            Assert.Equal(("0", "1"), (Line.WaitPlc(217, "0"), Line.WaitPlc(233, "1")));
            Web("Normal", "1");
            Assert.Equal(("1", "0"), (Line.WaitPlc(217, "1"), Line.WaitPlc(233, "0")));

            Line.Plc("W " + Line.Adr(66) + " 0");
            Web("FixAllow", "1");
            Assert.Equal("1", Line.WaitPlc(66, "1"));
            Web("WritePartPalletCode", "12");
            Assert.Equal("12", Line.WaitPlc(80, "12"));
        }
    }
}
