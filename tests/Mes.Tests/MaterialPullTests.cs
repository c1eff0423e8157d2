/*
 * Checks the server's answers to material-pull commands from station AM01. Each test seeds tables
 * through Sql, sends a command with MIS_BASE.asyncSendMessage, and compares the reply that arrives
 * on the station's MQTT topic with the exact expected text.
 */
using System;
using DataLinkMesWork;
using MesServerWork;
using Xunit;

namespace Mes.Tests
{
    /// <summary>Material-pull station commands (AMES_*), as the server answers them: MIS_BASE.asyncSendMessage through the hub.</summary>
    public class MaterialPullTests
    {
        /// <summary>
        /// Fails the test, with the statement itself as the message, when ExecuteSQL returns false.
        /// </summary>
        private static void Sql(string sql) => Assert.True(DataAccess.ExecuteSQL(sql), sql);

        private static string Ask(string command)
        {
            // The subscription is made before sending, so the reply cannot arrive while nobody is
            // listening.
            var got = Line.Listen("MES/Station/AM01");
            MIS_BASE.asyncSendMessage("MES|" + command + "|AM01|1");
            // Waits up to 4 s for a message starting with the command name plus _Resources and
            // AM01. A command that gets no reply yields null.
            return Line.Next(got, "MES|" + command + "_Resources|AM01|", 4000);
        }

        private static string Answer(string command) => "MES|" + command + "_Resources|AM01|";

        [Fact]
        public void MaterialCommands_AnswerFromLineSideStock()
        {
            Line.Start();
            Sql("DELETE FROM AMES_物料拉动_线边库存 WHERE 工位号 = 'AM01'");
            Sql("INSERT INTO AMES_物料拉动_线边库存 (工位号, 物料号, 物料描述, 当前数量) VALUES ('AM01','M-1','螺栓',20),('AM01','M-1','螺栓',10),('AM01','M-2','垫片',5)");

            // The two M-1 rows of 20 and 10 are summed to 30.0, and total counts distinct
            // materials, which is 2 rather than the three rows.
            Assert.Equal(Answer("AMES_getMaterialInfo") + "{\"total\":2,\"rows\":[{\"物料号\":\"M-1\",\"物料描述\":\"螺栓\",\"库存数量\":30.0},{\"物料号\":\"M-2\",\"物料描述\":\"垫片\",\"库存数量\":5.0}]}",
                Ask("AMES_getMaterialInfo"));
            // This list numbers items from 0 and marks the first one selected, while the combobox
            // below numbers from 1.
            Assert.Equal(Answer("AMES_InitMaterial_Dialog_MaterialNum") + "[{\"id\":0,\"text\":\"M-1\",\"selected\":true},{\"id\":1,\"text\":\"M-2\"}]",
                Ask("AMES_InitMaterial_Dialog_MaterialNum"));
            Assert.Equal(Answer("AMES_Init_MaterialNum_Combobox") + "[{\"ID\":1,\"物料号\":\"M-1\"},{\"ID\":2,\"物料号\":\"M-2\"}]",
                Ask("AMES_Init_MaterialNum_Combobox"));

            Sql("DELETE FROM AMES_物料拉动_线边库存 WHERE 工位号 = 'AM01'");
            // With no stock rows the dialog list is an empty JSON array rather than no answer.
            Assert.Equal(Answer("AMES_InitMaterial_Dialog_MaterialNum") + "[]", Ask("AMES_InitMaterial_Dialog_MaterialNum"));
        }

        [Fact]
        public void OrderEngineDefectAndStationCommands_AnswerFromTheirTables()
        {
            Line.Start();
            Sql("DELETE FROM AMES_物料拉动_生产计划_派工订单完工统计 WHERE 订单号 = 'ORD-F1'");
            Sql("INSERT INTO AMES_物料拉动_生产计划_派工订单完工统计 (订单号, 工位号) VALUES ('ORD-F1','AM01')");
            Sql("DELETE FROM 测量数据发动机在线状态_跟踪发动机条码状态 WHERE 工位号 = 'AM01'");
            Sql("INSERT INTO 测量数据发动机在线状态_跟踪发动机条码状态 (工位号, 发动机号) VALUES ('AM01','E-1'),('AM01','E-2')");
            Sql("DELETE FROM ANDON_类型_编号 WHERE 工位号 = 'AM01'");
            Sql("INSERT INTO ANDON_类型_编号 (工位号, 安东类型代码, 编号, 编号描述) VALUES ('AM01',2,'D1','漏装'),('AM01',1,'Q1','质量')");
            Sql("REPLACE INTO MES_计划BOM_工位与名称 (工位号, 指南工位号) VALUES ('AM01','G-AM01')");

            // Only the presence of an ID field is checked, so other rows already in the order
            // table do not affect the result.
            Assert.Contains("{\"ID\":", Ask("AMES_Init_Final_OrderNumber_Combobox"));
            // The engines come back with the later-inserted E-2 first, numbered 2 and then 1.
            Assert.Equal(Answer("AMES_Init_FinalList_Combobox") + "[{\"ID\":2,\"发动机号\":\"E-2\"},{\"ID\":1,\"发动机号\":\"E-1\"}]", Ask("AMES_Init_FinalList_Combobox"));
            // Only the row with type code 2 appears, and Q1 with type code 1 is left out.
            Assert.Equal(Answer("AMES_Init_DefectCode_Combobox") + "[{\"编号\":\"D1\",\"编号描述\":\"漏装\"}]", Ask("AMES_Init_DefectCode_Combobox"));
            Assert.Equal(Answer("AMES_ConvertOpname_Ftt") + "[{\"指南工位号\":\"G-AM01\"}]", Ask("AMES_ConvertOpname_Ftt"));
        }

        [Fact]
        public void ShiftCommands_ListConfirmAndOnline_UnknownCommandGetsNoAnswer()
        {
            Line.Start();
            Sql("DELETE FROM AMES_物料拉动_人员班组管理_班次信息");
            Sql("INSERT INTO AMES_物料拉动_人员班组管理_班次信息 VALUES ('A','早班','00:00:00','12:00:00'),('B','晚班','12:00:00','00:00:00')");
            Sql("DELETE FROM AMES_物料拉动_测量数据工位_监控系统_员工在线信息表 WHERE 工位号 = 'AM01'");
            Sql("INSERT INTO AMES_物料拉动_测量数据工位_监控系统_员工在线信息表 (工位号, 操作者工号, 操作者姓名, 班次, 操作时间) VALUES ('AM01','1001','张三','B','2026-12-10 08:00:00')");

            Assert.Equal(Answer("AMES_GetClasses") + "[{\"班次代码\":\"A\",\"班次描述\":\"早班\"},{\"班次代码\":\"B\",\"班次描述\":\"晚班\"}]", Ask("AMES_GetClasses"));
            // The expected shift depends on the hour: before 12 it is the first shift row, running
            // 00:00 to 12:00, and otherwise the second.
            Assert.Equal(Answer("AMES_Confirmclasses") + (DateTime.Now.Hour < 12 ? "早班" : "晚班"), Ask("AMES_Confirmclasses"));
            // The stored shift code B is answered as its description, and the time is compared
            // with DateTime's current-culture text.
            Assert.Equal(Answer("AMES_initOnline") + "[{\"工位号\":\"AM01\",\"操作者工号\":\"1001\",\"操作者姓名\":\"张三\",\"班次\":\"晚班\",\"操作时间\":\"" +
                new DateTime(2026, 12, 10, 8, 0, 0) + "\"}]", Ask("AMES_initOnline"));
            // An unknown command gets no reply, so Ask returns null after its 4 s wait.
            Assert.Null(Ask("AMES_NoSuchCommand"));
        }
    }
}
