/*
 * Connects station events to PLC tags, database records and web-page messages. FunWork splits each
 * incoming message into four fields: command, host, station and value. Barcode scans and web
 * submissions go straight to their handlers. PLC events are decoded from JSON and routed by tag
 * type code; a few run inline and the rest are queued on the thread pool. After the engine type is
 * reported, EngineTypeGetOver_PLC stores the engine identity and screens rework and mixed-line
 * pieces, then EngineTypeGetOver_PLC_Work writes station-specific parameters and decides whether
 * to release the fixture. Barcode binds materials or verifies the nameplate, MesRead records the
 * quality result, and WorkStart with a value of 0 or below clears the tags the cycle set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Runtime;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

using DoWhatPlc;

using MIS_FuntionSaveData;
using MesServerFunctions;
using MesServerWork;
using MisDataSaveDate;
using bizFacade;
using MisDataSaveDateMesRead;

namespace MesServerFunctions
{

    /// <summary>
    /// The class keeps no per-station fields of its own; station state is read and written through
    /// MIS_BASE (PLC side) and BaseDataSystemMES (database side), keyed by the station name.
    /// </summary>
    public class FunctionMES
    {
        /// <summary>
        /// Null until the first FunWork call installs it, then shared by every FunWork call on this
        /// instance.
        /// </summary>
        object lockFunWork;//锁对象Work

        /// <summary>
        /// 当发动机机种识别完成时的PLC执行函数
        /// </summary>
        private void EngineTypeGetOver_PLC_Work(string OpName, int EngineTypeID, string EngineType, string EngineID, int PartPallet_Code, string OrderForm)
        {
            // Station setup after the engine type is known; EngineTypeGetOver_PLC,
            // EngineTypeGetOver_PLC_Work_two and IsNeedRepaire_OK all end here. Most blocks are
            // keyed on OpName, so a station runs only its own blocks and then reaches the shared
            // tail that decides the fixture release. judgeIsRepaireValue is first filled from the
            // PLC repair status and, at J07MA080, later overwritten with the aftermarket flag.
            int judgeIsRepaireValue;

            //替代料逻辑调用移到OP10执行完机种读取
            //------------判定是否有替代料需要推送
            DataTable dt = BaseDataSystemMES.EngineTypeChange(OpName, EngineType);
            // EngineTypeChange returns the substitute-material rows for this station and type. The
            // whole table is serialized with Json.NET and sent as one message; an empty table
            // sends nothing. WebSubmit's QuitEngineTypeCheck runs the same query with a type
            // chosen on the page.
            if (dt.Rows.Count > 0)
            {
                string mes = JsonConvert.SerializeObject(dt);
                String message = "MES|MaterialList_Dif_Resources|" + OpName + "|" + mes;
                SendMessage.AsyncSendMessage(message);
            }

            //根据机种型号推送寿命件提示
            if (OpName == ("J07MA050"))
            {
                // Only the first row's result column is read, and the message goes out only when
                // it converts to 1; the value sent is the constant "1", not the column.
                dt = BaseDataSystemMES.EngineTypeChange_MA050(EngineType);
                if (Convert.ToInt32(dt.Rows[0]["result"]) == 1)
                {
                    String message = "MES|MaterialList_Dif_Resources_MA050|" + OpName + "|" + (1).ToString();
                    SendMessage.AsyncSendMessage(message);
                }
            }

            //显示轮心类型 底盘(有无配重块)
            if (OpName == ("J07MA040"))
            {
                // When the first row reports 1, tag 35 is set and an operator notice is posted;
                // WorkStart lowers tag 35 when the station's work ends.
                DataTable result_DataTable = BaseDataSystemMES.Get_EngineOneAxle(EngineType);
                if (Convert.ToInt32(result_DataTable.Rows[0]["result"]) == 1)
                {
                    MIS_BASE.WritePLC(35, OpName, tagValue: true);
                    SendMessageFun.AsyncSendMessage_Notice(OpName, "该工件存在细一轴物料，请注意！");
                }
            }

            BaseDataSystemMES.MesServer_Process_EngineTypeOverBQ(OpName);

            // Code string and value string are paired character by character, the same shape the
            // private Sendmessage uses; here "1235" goes with "1111".
            SendMessageFun.SendMessage("1235", "1111", OpName);

            // The PLC repair status is read into judgeIsRepaireValue and forwarded to the page as
            // RepairPartStatusPLC in decimal text.
            MIS_BASE.Read_RepairStatus_PLC(OpName, out judgeIsRepaireValue);
            SendMessageFun.SendInfomation("RepairPartStatusPLC", Convert.ToString(judgeIsRepaireValue), OpName);

            // Each PBOM row carries its own step number n, and its three values go into three tag
            // blocks spaced 10 apart: 127+n, 137+n and 147+n. For step 3 that is tags 130, 140 and
            // 150. Step numbers 1 to 10 keep the blocks from overlapping. WorkStart zeroes tags
            // 128 to 167 at the end of a cycle, which covers all three blocks. An empty table
            // writes nothing.
            DataTable BolPDT = BaseDataSystemMES.Get_WorkPositionSizeByPBOM(OpName, EngineType);
            for (int i = 0; i <= (BolPDT.Rows.Count - 1); i++)
            {
                int BolPWNum = System.Convert.ToInt32(BolPDT.Rows[i]["OP本工位操作顺序号"]);
                //将工位操作类型、拧紧程序号及螺栓数量传入PLC
                MIS_BASE.WritePLC(127 + BolPWNum, OpName, BolPDT.Rows[i]["主线设备操作类型"]);
                MIS_BASE.WritePLC(137 + BolPWNum, OpName, BolPDT.Rows[i]["拧紧程序号"]);
                MIS_BASE.WritePLC(147 + BolPWNum, OpName, BolPDT.Rows[i]["传递数量"]);
            }

            //J07MA070 写魔术头螺柱拧紧工位是安装飞轮壳还是发动机后盖标志位到PLC中
            if (OpName == "J07MA070")
            {
                //写入安装飞轮壳还是发动机后盖标志位到PLC中
                DataTable engine_type = BaseDataSystemMES.Get_EngineFlangeType(EngineType);

                // The flange value reaches tag 124 only when a row exists; with no row the tag
                // keeps its previous value, which WorkStart resets to 0 for J07MA070.
                if (engine_type.Rows.Count > 0)
                {
                    int result_DataTable = Convert.ToInt32(engine_type.Rows[0]["flange"]);
                    MIS_BASE.WritePLC(124, OpName, result_DataTable);
                }

                //写入机体类型标志位到PLC中
                if (BaseDataSystemMES.Get_IsExistPKB(EngineType))
                {
                    // Tag 112 is written on both branches, 1 when Get_IsExistPKB is true and 0
                    // otherwise, so the previous piece's value is always replaced.
                    MIS_BASE.WritePLC(112, OpName, 1);
                }
                else
                {
                    MIS_BASE.WritePLC(112, OpName, 0);
                }
            }

            //铭牌校验
            if (OpName == "J07MA080")
            {
                DataTable engine_type = BaseDataSystemMES.Get_EngineAftermarketType(EngineType);
                // The first row must exist. The aftermarket flag is written to tag 53 as 0 or 1,
                // and WorkStart clears tag 53 together with tag 168 at J07MA080.
                judgeIsRepaireValue = Convert.ToInt32(engine_type.Rows[0]["是否售后机型"]);

                MIS_BASE.WritePLC(53, OpName, judgeIsRepaireValue);

                if (judgeIsRepaireValue == 1)
                {
                    String message = "MES|ShowTipBox|" + OpName + "|该工件为售后机型,需手动打印铭牌！";
                    SendMessage.AsyncSendMessage(message);
                }
            }

            //增加脉冲轮中的计数位
            if (OpName == "J07ET030")
            {
                DataTable result_DataTable = BaseDataSystemMES.Get_ImpulseWheelMeter(EngineType);
                if (result_DataTable.Rows.Count > 0)
                {
                    int value_ImpulseWheelMeter = Convert.ToInt32(result_DataTable.Rows[0]["result"]);
                    MIS_BASE.WritePLC(99, OpName, value_ImpulseWheelMeter);
                }

                // Tag 53 is set here only for this one engine type string; other types leave it
                // untouched at this point.
                if (EngineType == "1384033006")
                    MIS_BASE.WritePLC(53, OpName, tagValue: true);

                //气缸压力值传倒PLC
                DataTable result2_DataTable = BaseDataSystemMES.Get_EmptySwitch_ONOFF(EngineType);
                // The first rows of both lookups go to tags 114 and 17 with no row-count check, so
                // each query must return a row for any engine type that reaches J07ET030.
                MIS_BASE.WritePLC(114, OpName, result2_DataTable.Rows[0]["result"]);

                //下发工装工况号传倒PLC
                DataTable result3_DataTable = BaseDataSystemMES.Get_Test_FrockType(EngineType);
                MIS_BASE.WritePLC(17, OpName, result3_DataTable.Rows[0]["result"]);

            }

            int FixAllow;
            //-------------------------------------------判定校验工件是否完成-----------------------------------------
            BaseDataSystemMES.MesServer_Judge_IsCanWork(OpName, out FixAllow);
            // Release needs FixAllow to be exactly 1. Any other value posts a scan-material notice
            // and leaves the release to Barcode, which repeats this same check after an accepted
            // material scan.
            if (FixAllow == 1)
            {
                MIS_BASE.Write_FixAllow(OpName, true);
            }
            else
            {

                SendMessageFun.AsyncSendMessage_Notice(OpName, "请扫描物料！");
            }
        }

        /// <summary>
        /// 机种读取完成 by PLC-2
        /// </summary>
        /// <param name="OpName"></param>
        private void EngineTypeGetOver_PLC_Work_two(string OpName)
        {
            // Re-reads the engine identity from the PLC rather than using stored values, then runs
            // the full setup. WebSubmit calls this for twoWork, after EngineTypeGetOver_PLC has
            // held the fixture for a mixed-line piece.
            int EngineTypeID;
            string EngineType, EngineID;
            int PartPallet_Code;
            string OrderForm_temp;
            MIS_BASE.GetEngineTypeFromPLC(OpName, out EngineTypeID, out EngineType, out EngineID, out PartPallet_Code, out OrderForm_temp);

            EngineTypeGetOver_PLC_Work(OpName, EngineTypeID, EngineType, EngineID, Convert.ToInt32(PartPallet_Code), OrderForm_temp);
        }

        /// <summary>
        /// 机种读取完成跳过物料校验 by PLC-2
        /// </summary>
        /// <param name="OpName"></param>
        private void EngineTypeGetOver_PLC_Work_Skip(string OpName)
        {
            // Used for twoWorkSkip. Only the material-verified flag is set, so none of the station
            // setup in EngineTypeGetOver_PLC_Work runs.
            MIS_BASE.Write_MaterialVerifyOver(OpName, tagValue: true);
        }

        /// <summary>
        /// 判定工件是否为返修工件后，自动提示流程
        /// </summary>
        /// <param name="OpName"></param>
        private void IsNeedRepaire_OK(string OpName)
        {
            // Takes the engine identity from the stored station record through
            // OpName_MIS_Moby_Select instead of from the PLC. PARTPALLET_CODE comes back as text,
            // so Convert.ToInt32 throws FormatException on an empty or non-numeric value. That
            // exception reaches WebSubmit's catch and is logged there.
            string numrealdateTime = "";
            int ENGINETYPEID;
            string ENGINETYPE = "";
            string ENGINEID = "";
            string PARTPALLET_CODE = "";
            int PARTPALLET_TYPE;
            string WORKORDERFORM = "";
            BaseDataSystemMES.OpName_MIS_Moby_Select(OpName, out numrealdateTime, out ENGINETYPEID, out ENGINETYPE, out ENGINEID, out PARTPALLET_CODE, out PARTPALLET_TYPE, out WORKORDERFORM);
            EngineTypeGetOver_PLC_Work(OpName, ENGINETYPEID, ENGINETYPE, ENGINEID, Convert.ToInt32(PARTPALLET_CODE), WORKORDERFORM);
        }

        /// <summary>
        /// Sends one message per character, pairing MessageNumm[i] with Value[i]. For ("24", "11")
        /// it sends MaterialList with 1 and OrderFormList with 1. Value must be at least as long as
        /// MessageNumm, or the indexing throws. Extra characters in Value are ignored, so ("2",
        /// "1111") sends only MaterialList with 1.
        /// </summary>
        private void Sendmessage(string MessageNumm, string Value, string OpName)
        {
            for (int i = 0; i < MessageNumm.Length; i++)
            {

                Sendmessage(MessageNumm[i], Value[i].ToString(), OpName);
            }
        }

        /// <summary>
        /// Maps one code character to a page command and sends "MES|command|OpName|Value". The
        /// characters 1 to 7, 9 and lowercase a are listed; '8' and any unlisted character send
        /// nothing and leave the result empty.
        /// </summary>
        private string Sendmessage(char Num, string Value, string OpName)
        {
            string message;
            string result = "";
            switch (Num)
            {
                case '1':
                    message = "MES|ProcessList|" + OpName + "|" + Value;
                    result = AsyncSendMessage(message);
                    break;
                case '2':
                    message = "MES|MaterialList|" + OpName + "|" + Value;
                    result = AsyncSendMessage(message);
                    break;
                case '3':
                    message = "MES|PicShow|" + OpName + "|" + Value;
                    result = AsyncSendMessage(message);
                    break;
                case '4':
                    message = "MES|OrderFormList|" + OpName + "|" + Value;
                    AsyncSendMessage(message);
                    break;
                case '5':
                    message = "MES|ShowMoby|" + OpName + "|" + Value;
                    result = AsyncSendMessage(message);
                    break;
                case '6':
                    message = "MES|MaterialCheckPosition|" + OpName + "|" + Value;
                    result = AsyncSendMessage(message);
                    break;
                case '7':
                    message = "MES|WorkStart|" + OpName + "|" + Value;
                    result = AsyncSendMessage(message);
                    break;
                case '8':
                    break;
                case '9':
                    message = "MES|ConfirmOkGo|" + OpName + "|" + Value;
                    result = AsyncSendMessage(message);
                    break;
                case 'a':
                    message = "MES|FixAllow|" + OpName + "|" + Value;
                    result = AsyncSendMessage(message);
                    break;
            }
            return result;
        }

        private string SendInfomation(string Command, string Value, string OpName)
        {
            // A generic four-field page message: ("WorkStart", "1", "J07MA010") gives
            // "MES|WorkStart|J07MA010|1".
            string message = "MES|" + Command + "|" + OpName + "|" + Value;
            return AsyncSendMessage(message);
        }

        private void SendActuallyCount(string OpName, int tagValue)
        {
            // Counts are sent only for a tag value of 0, as "plan&actual": plan 120 and actual 45
            // give "MES|ActuallyCount|OpName|120&45". Any failure in the query or the send is
            // swallowed, so it never interrupts the caller.
            if (tagValue == 0)
            {
                try
                {
                    int planCount = 0;
                    int actualCount = 0;
                    BaseDataSystemMES.OpNameCount_New(OpName, out planCount, out actualCount);
                    string message = "MES|ActuallyCount|" + OpName + "|" + planCount.ToString() + "&" + actualCount.ToString();
                    AsyncSendMessage(message);
                }
                catch (Exception)
                {
                }
            }
        }

        #region Map与MES通信-Section
        #region 构造参数传递的线程调用方法-Section
        /// <summary>
        /// 功能执行之
        /// </summary>
        public void FunWork(string recData)
        {
            // CompareExchange installs a new object only while the field is still null. Concurrent
            // first calls therefore agree on one lock object instead of each locking its own.
            Interlocked.CompareExchange(ref lockFunWork, new object(), null);

            // The lock covers parsing, dispatch and the inline cases below. Handlers reached
            // through the fun_ methods are queued to the thread pool, so they run after the lock
            // is released and can overlap each other.
            lock (lockFunWork)
            {
                #region 1、解析收到指命
                // GetCmdStringList must return at least four entries in this order: command name,
                // host, station name and value. Fewer entries throw here, and FunWork has no
                // catch, so the exception goes to its caller.
                List<string> cmdStringList = MessageText.GetCmdStringList(recData);
                string cmdName = cmdStringList[0].ToString();
                string host = cmdStringList[1].ToString();
                string OpName = cmdStringList[2].ToString();
                string TagValue = cmdStringList[3].ToString();
                #endregion

                #region 2、收到指命处理
                CustomeEvetnArgs e = new CustomeEvetnArgs();
                switch (cmdName)
                {
                    case "BarCode":
                        e.OpName = OpName;
                        e.TagValue = TagValue;
                        fun_Barcode(e);
                        break;
                    case "WEB":
                        e.OpName = OpName;
                        // For web input, the host field carries the submit type and is joined to
                        // the value with '|' so that WebSubmit can split them again. A host of
                        // "Barcode" with value "A123" becomes "Barcode|A123". A value that itself
                        // contains '|' splits into more than two parts, and WebSubmit ignores it.
                        e.TagValue = host + "|" + TagValue;
                        fun_WebSubmit(e);
                        break;
                    case "PLC":
                        //获取需要执行功能
                        e = JsonConvert.DeserializeObject<CustomeEvetnArgs>(TagValue);
                        // Boolean text is normalized case-insensitively to "0" and "1" so that
                        // handlers can call Convert.ToInt32; "True" becomes "1". Any other value,
                        // such as "7", passes on as its string form.
                        switch (e.TagValue.ToString().ToLower())
                        {
                            case "false":
                                e.TagValue = (0).ToString();
                                break;
                            case "true":
                                e.TagValue = (1).ToString();
                                break;
                            default:
                                e.TagValue = e.TagValue.ToString();
                                break;
                        }
                        // The tag type code picks the handler. Codes 2, 19, 20, 44, 51, 8, 22, 65
                        // and 14 are queued to the thread pool. Codes 30, 31, 40, 63, 64, 125 and
                        // 126 run here while the lock is held. Unlisted codes are ignored.
                        switch (e.TagTypeCodeID.ToString())
                        {
                            case "2":
                                fun_WorkStart(e);
                                break;
                            case "19":
                                fun_MesRead(e);
                                break;
                            case "20":
                                fun_MesReadOver(e);
                                break;
                            case "44":
                                fun_EngineTypeGetOverPLC(e);
                                break;
                            case "51":
                                fun_ConfirmOkGo(e);
                                break;
                            case "8":
                                fun_FalseGo(e);
                                break;
                            case "22":
                                fun_IsOk(e);
                                break;
                            case "30":
                                // Tag 30 is read again from the PLC rather than taken from the
                                // event value. When it reads 0, tags 77 and 88 are cleared and the
                                // bolt add-work buttons are reset, mirroring remedyWorkEnd in
                                // WebSubmit. remedyWork is what filled those tags and raised tag
                                // 30.
                                int value1235 = Convert.ToInt32(MIS_BASE.ReadPLC(30, OpName));

                                if (value1235 == 0)
                                {
                                    MIS_BASE.WritePLC(77, OpName, 0);
                                    MIS_BASE.WritePLC(88, OpName, 0);
                                    BaseDataSystemMES.SetButtomShouOrHide(OpName, "MES_BoltAddWorkStart", 1, 1, "MES_BoltAddWorkEnd", 0);
                                    SendMessageFun.SendInfomation("SetButtomShouOrHide", "1", OpName);
                                }
                                break;
                            case "31":
                                // Same pattern as code 30, for tag 31, which WebSubmit's
                                // boltSpotCheck raises; only the button names differ.
                                int value1235_2 = Convert.ToInt32(MIS_BASE.ReadPLC(31, OpName));
                                if (value1235_2 == 0)
                                {
                                    MIS_BASE.WritePLC(77, OpName, 0);
                                    MIS_BASE.WritePLC(88, OpName, 0);
                                    BaseDataSystemMES.SetButtomShouOrHide(OpName, "MES_BoltSpotCheckStart", 1, 1, "MES_BoltSpotCheckEnd", 0);
                                    SendMessageFun.SendInfomation("SetButtomShouOrHide", "1", OpName);
                                }
                                break;
                            case "40":
                                // Tag 40 is read for every station but forwarded only at J07MA080,
                                // where Barcode compares scanned codes against the same tag.
                                string value19 = MIS_BASE.ReadPLC(40, OpName).ToString();
                                if (OpName == "J07MA080")
                                {
                                    SendMessageFun.SendInfomation("WatchMA080barCode", value19, OpName);
                                }
                                break;
                            case "65":
                                fun_MesSaveNowData(e);
                                break;
                            case "14":

                                fun_HeartBeatMIS(e);
                                break;
                            case "63":
                                {
                                    // Any nonzero value is reported as PlcStatus 1;
                                    // InitializeSingalToWeb sends the same status when a page is
                                    // initialized.
                                    MIS_BASE.Read_TagTypeID(63, OpName, out string value63);

                                    if (Convert.ToInt32(value63) == 0)
                                    {
                                        SendMessageFun.SendInfomation("PlcStatus", "0", OpName);
                                    }
                                    else
                                    {
                                        SendMessageFun.SendInfomation("PlcStatus", "1", OpName);
                                    }
                                }
                                break;
                            case "64":
                                {
                                    MIS_BASE.Read_TagTypeID(64, OpName, out string value64);

                                    // At J07MA070 and J07ET030, only the exact text "1" opens the
                                    // back-work box; every other value, including "True", sends 0.
                                    if ((OpName == "J07MA070") || (OpName == "J07ET030"))
                                    {
                                        if (value64 == "1")
                                        {
                                            SendMessageFun.SendInfomation("ShowBackWorkBox", "1", OpName);
                                        }
                                        else
                                        {
                                            SendMessageFun.SendInfomation("ShowBackWorkBox", "0", OpName);
                                        }
                                    }
                                    // J07MA050工位如果未刷到脉冲轮吊耳所对应的RFID信号，则会导致该工位和以后的工位均被Map和PLC跳过！
                                    if (OpName == "J07MA050")
                                    {
                                        // The value is parsed with Convert.ToBoolean, so the tip
                                        // appears when the tag text is "True" in any letter case.
                                        if (Convert.ToBoolean(value64))
                                        {

                                            SendMessageFun.SendInfomation("ShowTipBox", "吊耳未装配，或传感器未刷吊耳，请再次刷吊耳", OpName);

                                        }
                                    }

                                    break;
                                }
                            case "125":
                                {
                                    // Codes 125 and 126 forward the event's own value without
                                    // reading the PLC again; againGetWorkPosition in WebSubmit
                                    // reads the same two tags on demand.
                                    string str = e.TagValue.ToString();
                                    SendMessageFun.SendInfomation("CodeNumber", str, OpName);
                                    break;
                                }
                            case "126":
                                {
                                    string str = e.TagValue.ToString();
                                    SendMessageFun.SendInfomation("CodeNumberWorkNumber", str, OpName);
                                    break;
                                }
                        }
                        break;
                }

                #endregion
            }
        }
        #endregion

        #region MAP调用函数-Section

        /// <summary>
        /// 扫码指令
        /// </summary>
        /// <param name="e"></param>
        public void fun_Barcode(CustomeEvetnArgs e)
        {
            // Each fun_ method queues its handler with the event object as state and returns at
            // once, so FunWork holds its lock only for dispatch. Queued items can run in any
            // order, so two events for one station may be handled out of arrival order.
            ThreadPool.QueueUserWorkItem(new WaitCallback(Barcode), e);
        }

        /// <summary>
        /// PLC标识机种读取完成后，通知MES
        /// </summary>
        /// <param name="e"></param>
        public void fun_EngineTypeGetOverPLC(CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(EngineTypeGetOver_PLC), e);
        }

        /// <summary>
        /// Mes确认OK后放行
        /// </summary>
        /// <param name="e"></param>
        public void fun_ConfirmOkGo(CustomeEvetnArgs e)
        {
            // ConfirmOkGo acts only when the normalized value is 1, which is what FunWork turns
            // "true" into.
            ThreadPool.QueueUserWorkItem(new WaitCallback(ConfirmOkGo), e);
        }
        /// <summary>
        /// Mes NG后允许通过
        /// </summary>
        /// <param name="e"></param>
        public void fun_FalseGo(CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(FalseGO), e);
        }

        /// <summary>
        /// Mes读取完成
        /// </summary>
        /// <param name="e"></param>
        public void fun_MesRead(CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(MesRead), e);
        }

        /// <summary>
        /// Mes读取完成
        /// </summary>
        /// <param name="e"></param>
        public void fun_MesReadOver(CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(MesReadOver), e);
        }

        /// <summary>
        /// 工位开始
        /// </summary>
        /// <param name="e"></param>
        public void fun_WorkStart(CustomeEvetnArgs e)
        {
            // WorkStart treats a value above 0 as the start of work, and 0 or below as its end.
            ThreadPool.QueueUserWorkItem(new WaitCallback(WorkStart), e);
        }

        /// <summary>
        /// web端页面提交
        /// </summary>
        /// <param name="e"></param>
        public void fun_WebSubmit(CustomeEvetnArgs e)
        {
            // Receives the combined "type|value" string built in FunWork's WEB case.
            ThreadPool.QueueUserWorkItem(new WaitCallback(WebSubmit), e);
        }
        /// <summary>
        /// 质量值
        /// </summary>
        /// <param name="e"></param>
        public void fun_IsOk(CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(IsOk), e);
        }

        /// <summary>
        /// 心跳
        /// </summary>
        /// <param name="e"></param>
        public void fun_HeartBeatMIS(CustomeEvetnArgs e)
        {
            // HeartBeat acts only for J07MA010.
            ThreadPool.QueueUserWorkItem(new WaitCallback(HeartBeat), e);
        }

        /// <summary>
        /// 保存当前工位质量和物料数据
        /// </summary>
        /// <param name="e"></param>
        public void fun_MesSaveNowData(CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(MesSaveNowData), e);
        }
        #endregion
        #endregion

        #region MAP副作用函数-Section
        /// <summary>
        /// 发送消息（异步）
        /// </summary>
        /// <param name="Message"></param>

        private string AsyncSendMessage(string Message)
        {
            // Passes back what MIS_BASE.asyncSendMessage returns; the Sendmessage overloads and
            // SendInfomation hand that value on to their callers.
            return MIS_BASE.asyncSendMessage(Message);
        }
        private void AsyncSendMessage_Notice(string opname, string notice)
        {
            // The notice text is stored first and only the flag 1 is sent. The message carries no
            // text, and the stored row exists before the signal goes out.
            BaseDataSystemMES.Web_Notice_Insert(opname, notice);
            string message = "MES|Notice|" + opname + "|1";
            MIS_BASE.asyncSendMessage(message);
        }

        /// <summary>
        /// 发送消息给总控 （异步）
        /// </summary>
        /// <param name="Message"></param>
        private void asyncSendMessageToMark(string Message)
        {

            string ss = Message;
        }

        /// <summary>
        /// 当检测完成PLC工位参数，使用该函数发送Led消息（异步）
        /// </summary>
        /// <param name="OpName"></param>
        private void asyncSendMessageLED(string OpName)
        {
            string message = "MIS|" + OpName + "|0" + "|1";
        }
        #endregion

        #region MES函数-Section


        #region J07MA080条码扫描区域-Section
        public void Barcode(object e)
        {
            try
            {
                // Handles a scan. The code is echoed to the page, then the station's pass-through
                // rule and the PLC engine-loaded flag must both allow work. J07MA080 runs
                // nameplate verification and returns. Other stations bind the code as material and
                // release the fixture once the station may work. Any exception is logged rather
                // than left to escape the pool thread.
                CustomeEvetnArgs eArgs = (CustomeEvetnArgs)e;
                string OpName = Convert.ToString(eArgs.OpName);
                string BarCode = Convert.ToString(eArgs.TagValue);

                // The raw code goes to the page before any check, so rejected codes are shown as
                // well.
                SendMessageFun.SendInfomation("BarCodeData", BarCode, OpName);

                string ReplaceBarcode = "";

                bool sendMessage;
                int FixAllow;

                bool IsSleepOnLine = false;

                int EngineTypeID;
                string EngineType;
                string EngineID;
                int PartPallet_Code;

                string OrderForm;
                // The engine identity comes from the PLC here, not from the stored record. It
                // feeds the nameplate comparison and the J07MA110 binding.
                MIS_BASE.GetEngineTypeFromPLC(OpName, out EngineTypeID, out EngineType, out EngineID, out PartPallet_Code, out OrderForm);
                //直通工位过站检测
                DataTable dt_2 = BaseDataSystemMES.OpNameIsAllowWork(OpName);
                // A hint type of 3 in the first row of OpNameIsAllowWork shows the hint text and
                // ends the scan.
                if (Convert.ToInt32(dt_2.Rows[0]["提示类型"]) == 3)
                {
                    SendMessageFun.SendInfomation("ShowTipBox", dt_2.Rows[0]["提示文本"].ToString(), OpName);
                    return;
                }

                bool MIS_Read = false;
                // A scan before the PLC has reported the engine type is rejected.
                // Check_BarCodeNGTemp with 1 runs after each rejected scan, and its result decides
                // whether the repeated-failure tip box is shown as well.
                MIS_BASE.Read_EngineGetOver_PLC(OpName, out MIS_Read);
                if (!MIS_Read)
                {
                    SendMessageFun.AsyncSendMessage_Notice(OpName, "PLC未传递机型");

                    sendMessage = BaseDataSystemMES.Check_BarCodeNGTemp(OpName, 1);
                    if (sendMessage)
                        SendMessageFun.SendInfomation("ShowTipBox", "多次扫描条码失败，请检查扫码位置是否正确！", OpName);
                    return;
                }

                int Isok_MA080 = 0;

                //铭牌校验
                if (OpName == "J07MA080")
                {

                    bool MA080_Read = false;
                    // Once the material-verified flag is set, further nameplate scans are refused
                    // and counted as failures.
                    MIS_BASE.Read_MaterialVerifyOver(OpName, out MA080_Read);
                    if (MA080_Read)
                    {
                        SendMessageFun.AsyncSendMessage_Notice(OpName, "工作已完成，不再校验铭牌内容");

                        sendMessage = BaseDataSystemMES.Check_BarCodeNGTemp(OpName, 1);
                        if (sendMessage)
                            SendMessageFun.SendInfomation("ShowTipBox", "多次扫描条码失败，请检查扫码位置是否正确！", OpName);
                        return;
                    }

                    // Tag 40 holds the code the station expects. When it is empty, acceptance
                    // depends on a stored print record for this EngineID and BarCode, and tag 168
                    // gets 4 or 1. Otherwise the scan is compared with tag 40, and tag 168 gets 2
                    // or 3. Isok_MA080 follows the same outcome, with 2 meaning accepted.
                    string value19 = MIS_BASE.ReadPLC(40, OpName).ToString();
                    if (value19 == null || value19 == "")
                    {
                        DataTable dt = BaseDataSystemMES.Check_MA080BarCode(EngineID, BarCode);

                        if (dt.Rows.Count > 0)
                        {
                            MIS_BASE.WritePLC(168, OpName, 4);
                            Isok_MA080 = 2;
                            SendMessageFun.AsyncSendMessage_Notice(OpName, "存在打印铭牌记录，校验成功！");
                        }
                        else
                        {
                            MIS_BASE.WritePLC(168, OpName, 1);
                            Isok_MA080 = 1;
                            SendMessageFun.AsyncSendMessage_Notice(OpName, "请先打印铭牌后进行校验信息");

                            sendMessage = BaseDataSystemMES.Check_BarCodeNGTemp(OpName, 1);
                            if (sendMessage)
                                SendMessageFun.SendInfomation("ShowTipBox", "多次扫描条码失败，请检查扫码位置是否正确！", OpName);
                        }
                    }
                    else
                    {
                        if (value19 == BarCode)
                        {
                            // The scan must also contain the third '*'-separated field of
                            // EngineID: with EngineID "X*Y*Z9" the scan must contain "Z9". An
                            // EngineID with fewer than two '*' makes Split('*')[2] throw, and the
                            // outer catch logs it.
                            if (BarCode.Contains(EngineID.Split('*')[2]))
                            {
                                MIS_BASE.WritePLC(168, OpName, 2);
                                Isok_MA080 = 2;
                                SendMessageFun.AsyncSendMessage_Notice(OpName, "铭牌二维码信息校验成功");

                                // An accepted nameplate passes 2 to Check_BarCodeNGTemp and
                                // ignores its result.
                                BaseDataSystemMES.Check_BarCodeNGTemp(OpName, 2);
                            }
                            else
                            {
                                MIS_BASE.WritePLC(168, OpName, 3);
                                Isok_MA080 = 3;
                                SendMessageFun.AsyncSendMessage_Notice(OpName, "所扫铭牌二维码中未包含条码序列号，请确认条码是否打印正确！");

                                sendMessage = BaseDataSystemMES.Check_BarCodeNGTemp(OpName, 1);
                                if (sendMessage)
                                    SendMessageFun.SendInfomation("ShowTipBox", "多次扫铭牌二维码失败，请检查扫码位置是否正确！", OpName);
                            }                           
                        }
                        else
                        {
                            MIS_BASE.WritePLC(168, OpName, 3);
                            Isok_MA080 = 3;
                            SendMessageFun.AsyncSendMessage_Notice(OpName, "扫码信息于打印信息不一致！校验失败");

                            sendMessage = BaseDataSystemMES.Check_BarCodeNGTemp(OpName, 1);
                            if (sendMessage)
                                SendMessageFun.SendInfomation("ShowTipBox", "多次扫描铭牌二维码失败，请检查扫码位置是否正确！", OpName);

                        }
                        // Only the branch where tag 40 held a value reaches this point. The scan
                        // is sent to the page here, and again after a successful save below. The
                        // print-record path above stores nothing.
                        SendMessageFun.SendInfomation("J07MA080BarCodeCheckBrushWriting", BarCode, OpName);

                        if (Isok_MA080 == 2)
                        {
                            // The check record is saved only for an accepted scan; a failed save
                            // posts a notice and is counted as a failed scan.
                            bool is_CheckSaveOK = BaseDataSystemMES.BarCodeCheck_Add(OpName, EngineID, EngineType, EngineTypeID, BarCode, Isok_MA080);
                            if (is_CheckSaveOK)
                            {
                                SendMessageFun.SendInfomation("J07MA080BarCodeCheckBrushWriting", BarCode, OpName);
                            }
                            else
                            {
                                SendMessageFun.AsyncSendMessage_Notice(OpName, "铭牌二维码信息保存失败");

                                sendMessage = BaseDataSystemMES.Check_BarCodeNGTemp(OpName, 1);
                                if (sendMessage)
                                    SendMessageFun.SendInfomation("ShowTipBox", "多次扫描铭牌二维码失败，请检查扫码位置是否正确！", OpName);

                            }
                        }
                    }
                    // J07MA080 never reaches the material binding below, whatever the outcome.
                    return;
                }

                //零件与物料绑定 update:新逻辑由原逻辑的调换试，下同
                BaseDataSystemMES.PartMaterial_DM_Update(OpName, BarCode, out IsSleepOnLine);
                if (!IsSleepOnLine)
                {
                    SendMessageFun.AsyncSendMessage_Notice(OpName, "条码无效,请确认");

                    sendMessage = BaseDataSystemMES.Check_BarCodeNGTemp(OpName, 1);
                    if (sendMessage)
                        SendMessageFun.SendInfomation("ShowTipBox", "多次扫描物料码失败，请检查扫码位置是否正确！", OpName);

                    return;
                }
                // Sent for every accepted code, before the check of whether the station may work.
                SendMessageFun.SendInfomation("MaterialList", "1", OpName);


                //----------------5-判断工位是否可以工作
                BaseDataSystemMES.MesServer_Judge_IsCanWork(OpName, out FixAllow);
                //更新时间：20210623物料扫描不再特殊判定校验工件是否完成，在软件内部进行工态判定
                if (FixAllow == 1)
                {
                    // The pair "24" with "11" is the one ConfirmOkGo and FalseGO pass to the
                    // private Sendmessage; here it goes through SendMessageFun before the fixture
                    // release is written.
                    SendMessageFun.SendMessage("24", "11", OpName);
                    MIS_BASE.Write_FixAllow(OpName, true);

                    // At J07MA110, a released scan is also recorded as a bus part line, and the
                    // engine's binding is updated for J07PA050 and then J07PA060.
                    if (OpName == "J07MA110")
                    {
                        BaseDataSystemMES.BusPartLine_Add(EngineID, BarCode, OpName, OrderForm, EngineType);
                        BaseDataSystemMES.Update_DataBaind(EngineID, OpName, "J07PA050");
                        BaseDataSystemMES.Update_DataBaind(EngineID, OpName, "J07PA060");
                    }
                }
                else
                {
                    SendMessageFun.AsyncSendMessage_Notice(OpName, "请扫描物料！");
                }
            }
            catch (Exception ex)
            {
                // Logged with first argument 4 and the original event object;
                // EngineTypeGetOver_PLC and MesRead pass 2 and 3.
                MisDataSaveDate.FuntionMesRead.Alarm_SaveFileLog4Error(4, e, "Fun1052", ex);
            }
        }
        #endregion




        private void ConfirmOkGo(object e)
        {
            try
            {
              // Acts only on value 1. It records the material result with 1, refreshes
              // MaterialList and OrderFormList through the private Sendmessage, then sets the
              // material-verified flag. Other values and any exception do nothing.
              CustomeEvetnArgs eArgs = (CustomeEvetnArgs)e;
                string OpName = Convert.ToString(eArgs.OpName);
                int TagValue = Convert.ToInt32(eArgs.TagValue);
                if (TagValue == 1)
                {
                    BaseDataSystemMES.Material_Insert(OpName, 1);
                    Sendmessage("24", "11", OpName);
                    MIS_BASE.Write_MaterialVerifyOver(OpName, tagValue: true);
                }
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// 发动机机种识别
        /// </summary>
        /// <param name="e"></param>
        private void EngineTypeGetOver_PLC(object e)
        {
            try
            {
                // Handles the PLC's engine-type-ready event. With value 1 it checks the
                // pass-through rule, reads and stores the engine identity, and screens for rework
                // and mixed-line pieces before running the station setup; each screen can end the
                // handler early. Any other value does nothing.
                CustomeEvetnArgs eArgs = (CustomeEvetnArgs)e;
                string OpName = Convert.ToString(eArgs.OpName);
                int TagValue = Convert.ToInt32(eArgs.TagValue);

                if (TagValue == 1)
                {
                    //直通工位过站检测
                    DataTable dt = BaseDataSystemMES.OpNameIsAllowWork(OpName);
                    // Unlike Barcode, this path checks that a row exists before reading hint type
                    // 3.
                    if (dt.Rows.Count > 0)
                    {
                        if (Convert.ToInt32(dt.Rows[0]["提示类型"]) == 3)
                        {
                            SendMessageFun.SendInfomation("ShowTipBox", dt.Rows[0]["提示文本"].ToString(), OpName);
                            return;
                        }
                    }

                    int EngineTypeID;
                    string EngineType;
                    string EngineID;
                    int PartPallet_Code;

                    string OrderForm;
                    MIS_BASE.GetEngineTypeFromPLC(OpName, out EngineTypeID, out EngineType, out EngineID, out PartPallet_Code, out OrderForm);
                    // All four identity values must be present. A type ID of 0 or less, or an
                    // empty EngineID, EngineType or OrderForm, stops with a notice and stores
                    // nothing.
                    if (EngineTypeID <= 0 || EngineID.Length <= 0 || EngineType.Length <= 0 || OrderForm.Length <= 0)
                    {
                        SendMessageFun.AsyncSendMessage_Notice(OpName, "PLC传递机型为空");
                        return;
                    }
                    else
                    {
                        // The five identity values are stored before any screening, so a piece
                        // held for rework or mixed-line handling is still recorded.
                        // IsNeedRepaire_OK later reads station data back through
                        // OpName_MIS_Moby_Select.
                        BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, MobyTagType.EngineTypeID, EngineTypeID.ToString());
                        BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, MobyTagType.EngineType, EngineType);
                        BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, MobyTagType.EngineID, EngineID);
                        BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, MobyTagType.OrderForm, OrderForm);
                        BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, MobyTagType.PartPallet_Code, PartPallet_Code.ToString());
                    }

                    //判定是否为返工工件
                    int judgeIsRepaireValue = 0;
                    DataTable judgeIsRepaire_DataTable = BaseDataSystemMES.Get_IsBackWork(OpName, EngineID);


                    // A result of "1" marks rework. Every station except J07ET040 stops here after
                    // lighting tag 33 and showing the tip, leaving the setup to a later path such
                    // as WebSubmit's IsNeedRepaire with value 1. J07ET040 continues with
                    // judgeIsRepaireValue set to 1.
                    if (judgeIsRepaire_DataTable.Rows[0]["result"].ToString() == "1")
                    {
                        //点亮返工指示灯
                        MIS_BASE.WritePLC(33, OpName, tagValue: true);

                        String message = "MES|ShowTipBox|" + OpName + "|该工件为返工工件！";
                        SendMessage.AsyncSendMessage(message);
                        if (OpName != "J07ET040") { return; }
                        judgeIsRepaireValue = 1;
                    }
                    // J07ET060 has its own rework lookup by EngineID. It only lights tag 33 and
                    // shows the tip, and never stops the setup.
                    if (OpName == "J07ET060")
                    {
                        DataTable judgeIsRepaire_DataTable_ET060 = BaseDataSystemMES.Get_IsET060BackWork(EngineID);
                        if (judgeIsRepaire_DataTable_ET060.Rows[0]["result"].ToString() == "1")
                        {
                            //点亮返工指示灯
                            MIS_BASE.WritePLC(33, OpName, tagValue: true);

                            String message = "MES|ShowTipBox|" + OpName + "|该工件为返工工件！";
                            SendMessage.AsyncSendMessage(message);
                        }

                    }
                    //判定是否为混线工件(A\B线) 
                    DataTable result_DataTable = BaseDataSystemMES.EngineIsTwoWork(OpName, OrderForm, EngineID);
                    // A mixed-line piece that is not rework holds the fixture with FixAllow false
                    // and asks the page to choose. WebSubmit then receives twoWork, which re-reads
                    // the PLC and runs the setup, or twoWorkSkip, which only sets the
                    // material-verified flag. A rework piece at J07ET040 bypasses this hold.
                    if (result_DataTable.Rows[0]["result"].ToString() == "1" && judgeIsRepaireValue == 0)
                    {
                        //屏蔽相应工站的启动信号， 默认不启动，需要点击按钮点击之后才手动启动
                        MIS_BASE.Write_FixAllow(OpName, false);
                        //文字提示提示手动启动还是自动启动
                        String message = "MES|Engine_Is_TwoWork|" + OpName + "|1";
                        SendMessage.AsyncSendMessage(message);
                        return;
                    }
                    else
                    {
                        //--device 1 相应信号写入指令
                        EngineTypeGetOver_PLC_Work(OpName, EngineTypeID, EngineType, EngineID, PartPallet_Code, OrderForm);
                    }
                }

            }
            catch (Exception ex)
            {
                MisDataSaveDate.FuntionMesRead.Alarm_SaveFileLog4Error(2, e, "Fun1052", ex);
            }
        }
        /// <summary>
        /// NG后放行
        /// </summary>
        /// <param name="e"></param>
        private void FalseGO(object e)
        {
            try
            {
                // Mirror of ConfirmOkGo for an NG release: the result is recorded through
                // Material_Insert_NG with 2, and the page refresh and material-verified flag are
                // the same. Exceptions are swallowed.
                CustomeEvetnArgs eArgs = (CustomeEvetnArgs)e;
                string OpName = Convert.ToString(eArgs.OpName);
                int TagValue = Convert.ToInt32(eArgs.TagValue);
                if (TagValue == 1)
                {
                    BaseDataSystemMES.Material_Insert_NG(OpName, 2);
                    Sendmessage("24", "11", OpName);
                    MIS_BASE.Write_MaterialVerifyOver(OpName, tagValue: true);
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// 每当扫完码时需要保存物料区域信息
        /// </summary>
        /// <param name="e"></param>
        private void MesSaveNowData(object e)
        {
            try
            {
                CustomeEvetnArgs eArgs = (CustomeEvetnArgs)e;
                string OpName = Convert.ToString(eArgs.OpName);
                int TagValue = Convert.ToInt32(eArgs.TagValue);

                // Pulls the station's current quality data and pushes it to the page;
                // InitializeSingalToWeb sends the same message when an engine type is already
                // loaded. Exceptions are swallowed.
                string msgInfo = MisDataSaveDateMesRead.Funtion.GetRealTimeQualityData(OpName);
                SendMessage.AsyncSendMessage($"MES|ShowTimelyQuality_Resources|{OpName}|{msgInfo}");
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// 定时获取MIS的温度数值
        /// </summary>
        /// <param name="e"></param>
        private void HeartBeat(object e)
        {
            try
            {
                CustomeEvetnArgs eArgs = (CustomeEvetnArgs)e;
                string OpName = Convert.ToString(eArgs.OpName);
                int TagValue = Convert.ToInt32(eArgs.TagValue);

                // Only J07MA010 acts on a heartbeat. Tag 110 is read and shown as
                // MA010Temperature, then the stored "温度" value from the first row of Get_TempData
                // is written to tag 111. Other stations and any failure do nothing.
                if (OpName == "J07MA010")
                {
                    SendMessageFun.SendInfomation("MA010Temperature", MIS_BASE.ReadPLC(110, OpName).ToString(), OpName);
                    DataTable dt_temp1 = new DataTable();
                    BaseDataSystemMES.Get_TempData(OpName, "温度", ref dt_temp1);
                    MIS_BASE.WritePLC(111, OpName, dt_temp1.Rows[0]["数值"]);
                }

            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Mes读取完成
        /// </summary>
        /// <param name="e"></param>
        private void MesRead(object e)
        {
            try
            {
                CustomeEvetnArgs eArgs = (CustomeEvetnArgs)e;
                string OpName = Convert.ToString(eArgs.OpName);
                int TagValue = Convert.ToInt32(eArgs.TagValue);

                int EngineTypeID;
                string EngineType, EngineID, OrderForm;
                int PartPallet_Code;
                // The engine identity is read before the value is checked, so the read happens for
                // value 0 as well; only J07ET030's back-work save uses it.
                MIS_BASE.GetEngineTypeFromPLC(OpName, out EngineTypeID, out EngineType, out EngineID, out PartPallet_Code, out OrderForm);

                // Value 1 closes out the cycle: quality data is saved, its result is recorded and
                // shown, and MesReadOver and the material-verified flag are set. Any other value
                // only clears MesReadOver.
                if (TagValue == 1)
                {
                    //机种MVD check
                    DataTable dt_MVD = BaseDataSystemMES.WorkOver_IsShowWindow(OpName, EngineTypeID);
                    // When the first row reports 1, its msg column goes to the page; a null or
                    // DBNull msg leaves the text after the last '|' empty.
                    if (Convert.ToInt32(dt_MVD.Rows[0]["result"]) == 1)
                    {
                        String message = "MES|WorkOver_Is_ShowWindow|" + OpName + "|" + dt_MVD.Rows[0]["msg"]?.ToString();
                        SendMessage.AsyncSendMessage(message);
                    }

                    //实时质量数据保存
                    if (OpName == "J07MA080")
                        Function1052.SaveCode.SaveCode_J07MA080.SaveCode(OpName);
                    // At J07MA080 the nameplate code is saved just before this. The integer
                    // returned here is stored by Material_Insert and WorkStartInsert and shown as
                    // "1&result", so a result of 2 reaches the page as "1&2".
                    int result = MisDataSaveDateMesRead.Funtion.MesRead(OpName, TagValue.ToString(), eArgs.TagID.ToString(), false);

                    BaseDataSystemMES.Material_Insert(OpName, result);
                    BaseDataSystemMES.WorkStartInsert(OpName, result, null);

                    SendMessageFun.SendInfomation("ShowTimelyQuality", "1&" + result.ToString(), OpName);
                    // J07ET030 always saves test-stand data, and for a result of 2 also stores
                    // back-work data using the identity read at the top.
                    if (OpName == "J07ET030")
                    {
                        BaseDataSystemMES.TestStandDataSave();

                        if (result == 2)
                        {
                            BaseDataSystemMES.TestStandBackWorkData(EngineID, EngineType, OrderForm);
                        }
                    }
                    // Both flags are set only after every save above has returned; a save that
                    // throws skips them and is logged with first argument 3.
                    MIS_BASE.Write_MesReadOver(OpName, true);
                    MIS_BASE.Write_MaterialVerifyOver(OpName, tagValue: true);
                    SendMessage.SendActuallyCount(OpName, TagValue);
                }
                else
                {
                    MIS_BASE.Write_MesReadOver(OpName, false);
                }
            }
            catch (Exception ex)
            {
                MisDataSaveDate.FuntionMesRead.Alarm_SaveFileLog4Error(3, e, "Fun1052", ex);
            }

        }

        private void MesReadOver(object e)
        {

        }


        private void WebSubmit(object e)
        {
            try
            {
                CustomeEvetnArgs eArgs = (CustomeEvetnArgs)e;
                string OpName = Convert.ToString(eArgs.OpName);
                String TagValue = Convert.ToString(eArgs.TagValue);

                // The combined string must split into exactly two parts, the submit type and the
                // submit value; anything else is ignored. The value is then split on '&' only to
                // count its parts, and several types refuse a value with more than one part.
                string[] Array = TagValue.Split('|');

                if (Array.Length != 2)
                    return;
                string submitType = Array[0].ToString();
                string submitValue = Array[1].ToString();

                string[] value = submitValue.Split('&');
                int valueCount = value.Length;

                string mesServercode = "";
                // The station tables are built lazily when the engine-type-ID table is still null.
                // If it is null after that, no submit type is handled.
                if (MIS_BASE.hashtable_EngineGetOver_EngineTypeID == null)
                {
                    MIS_BASE.InitHashtable_MesServerCode();
                }

                if (MIS_BASE.hashtable_EngineGetOver_EngineTypeID == null)
                {
                    return;
                }
                // The server code is the stored EngineID for this station. With no entry it stays
                // empty, and the NG delete and insert calls below receive an empty string.
                if (MIS_BASE.hashtable_EngineGetOver_EngineID.ContainsKey(OpName))
                {
                    mesServercode = MIS_BASE.hashtable_EngineGetOver_EngineID[OpName].ToString();
                }
                CustomeEvetnArgs e_ = new CustomeEvetnArgs();
                e_.OpName = OpName;
                e_.TagValue = submitValue;
                switch (submitType)
                {
                    case "Barcode":
                        if (valueCount > 1)
                            return;
                        fun_Barcode(e_);
                        break;
                    case "ConfirmOkGo"://自动安装的时候 页面的提交数值value10

                        // Clears any NG record for the piece, then raises ConfirmOkGo, writes
                        // FalseGO low, and lowers ConfirmOkGo again after one second.
                        BaseDataSystemMES.BaseData_tagTable_Engine_IsNG_Delete(OpName, mesServercode);
                        MIS_BASE.Write_ConfirmOkGo(OpName, tagValue: true);
                        MIS_BASE.Write_FalseGO(OpName, tagValue: false);
                        // The sleep holds this pool thread for one second, which sets the pulse
                        // width before the bit returns to false.
                        Thread.Sleep(1000);
                        MIS_BASE.Write_ConfirmOkGo(OpName, tagValue: false);
                        break;
                    case "FalseGO":
                        // FalseGO mirrors ConfirmOkGo with the two bits swapped. NgGO gives the
                        // same pulse as FalseGO but inserts an NG record with empty extra fields
                        // instead of deleting one.
                        BaseDataSystemMES.BaseData_tagTable_Engine_IsNG_Delete(OpName, mesServercode);
                        MIS_BASE.Write_FalseGO(OpName, tagValue: true);
                        MIS_BASE.Write_ConfirmOkGo(OpName, tagValue: false);
                        Thread.Sleep(1000);
                        MIS_BASE.Write_FalseGO(OpName, tagValue: false);
                        break;
                    case "NgGO":
                        BaseDataSystemMES.BaseData_tagTable_Engine_IsNG_Insert(OpName, mesServercode, "", "");
                        MIS_BASE.Write_FalseGO(OpName, tagValue: true);
                        MIS_BASE.Write_ConfirmOkGo(OpName, tagValue: false);
                        Thread.Sleep(1000);
                        MIS_BASE.Write_FalseGO(OpName, tagValue: false);
                        break;
                    case "OnLineState":
                        try
                        {
                            if (valueCount > 1)
                                return;
                            // Numbers up to 2 are stored and written to the PLC, with a notice for
                            // 2 and for 0 and none for 1. A non-numeric value is caught by the
                            // inner catch, and nothing happens.
                            int IsOnLine = Convert.ToInt32(submitValue);
                            if (IsOnLine <= 2)
                            {
                                BaseDataSystemMES.IsOnLine_Update(OpName, submitValue.ToString());
                                MIS_BASE.Write_OnLineState(OpName, Convert.ToInt32(submitValue));

                                if(IsOnLine==2)
                                SendMessage.AsyncSendMessage_Notice(OpName, "屏蔽MES！");

                                if (IsOnLine == 0)
                                    SendMessage.AsyncSendMessage_Notice(OpName, "启用MES！");
                            }

                        }
                        catch
                        { }
                        break;
                    case "Reset":
                        // Reset, SetMoby and Reset_Engine all run the same SetMoby sequence.
                        SetMoby(OpName);
                        break;
                    case "FixAllow":
                        // Writing false and then true gives the PLC a fresh transition even when
                        // the bit was already set.
                        MIS_BASE.Write_FixAllow(OpName, false);
                        MIS_BASE.Write_FixAllow(OpName, tagValue: true);
                        break;
                    case "IsAutoGetEngineID":
                        if (valueCount > 1)
                            return;
                        MIS_BASE.Write_IsAutoGetEngineID(OpName, Convert.ToInt32(submitValue));
                        break;
                    case "PartPalletGoOver":
                        //托盘走出直通工位
                        int TempPartPalletInfo41;
                        // Any read value other than 1 is written back as 0, so the tag ends as 1
                        // or 0.
                        MIS_BASE.Read_PartPalletGoOver(OpName, out TempPartPalletInfo41);
                        if (TempPartPalletInfo41 == 1)
                        {
                            MIS_BASE.Write_PartPalletGoOver(OpName, 1);
                        }
                        else
                        {
                            MIS_BASE.Write_PartPalletGoOver(OpName, 0);
                        }
                        break;
                    case "SetMoby":
                        SetMoby(OpName);
                        break;
                    case "RepairUplineMES":
                        MIS_BASE.Write_RepairUpline_MES(OpName, tagValue: true);
                        break;
                    case "CancelRepair":
                        break;
                    case "PartPalletCode":

                        break;
                    case "WritePartPalletCode":
                        if (valueCount > 1)
                            return;

                        MIS_BASE.Write_PalletCode(OpName, Convert.ToInt32(submitValue));
                        break;
                    case "Normal":
                        //按键触发灯
                        MIS_BASE.Write_Normal(OpName, 1);
                        // Normal and UnNormal always write the pair together, one as 1 and the
                        // other as 0.
                        MIS_BASE.Write_UnNormal(OpName, 0);
                        break;
                    case "UnNormal":
                        MIS_BASE.Write_Normal(OpName, 0);
                        MIS_BASE.Write_UnNormal(OpName, 1);
                        break;
                    case "ResetDevice":
                        // A one-second reset pulse, the same one SetMoby ends with.
                        MIS_BASE.Write_ResetDevice(OpName, tagValue: true);
                        Thread.Sleep(1000);
                        MIS_BASE.Write_ResetDevice(OpName, tagValue: false);
                        break;
                    case "IsNeedRepaire":
                        // Value 1 writes pallet info 3, sets UpdatePalletOK and reruns the setup
                        // from the stored record through IsNeedRepaire_OK. Value 0 sets
                        // UpdatePalletOK and the material-verified flag without any setup. Other
                        // numbers do nothing, and non-numeric text throws to the outer catch.
                        if (Convert.ToInt32(submitValue) == 1)
                        {
                            MIS_BASE.Write_PalletInfo(OpName, 3);
                            MIS_BASE.Write_UpdatePalletOK(OpName, tagValue: true);
                            IsNeedRepaire_OK(OpName);
                        }
                        else if (Convert.ToInt32(submitValue) == 0)
                        {
                            //紧固放行
                            MIS_BASE.Write_UpdatePalletOK(OpName, tagValue: true);
                            //过站放行
                            MIS_BASE.Write_MaterialVerifyOver(OpName, tagValue: true);
                        }
                        break;
                    case "ContinueMatch":
                        BaseDataSystemMES.QualityVerifyStatus_Hash_Write(OpName, tagValue: true);
                        break;
                    case "IniSingalToWeb":
                        InitializeSingalToWeb(OpName);
                        break;
                    case "Reset_Engine":
                        SetMoby(OpName);
                        break;
                    case "twoWorkSkip":

                        EngineTypeGetOver_PLC_Work_Skip(OpName);
                        break;

                    case "twoWork":
                        EngineTypeGetOver_PLC_Work_two(OpName);
                        break;
                    case "WorkOver_Is_ShowWindow":
                        // Only J07MA140 acts, writing 1 to tag 35; WorkStart lowers that tag for
                        // all stations.
                        if (OpName == "J07MA140")
                        {
                            MIS_BASE.WritePLC(35, OpName, tagValue: 1);
                        }
                        break;
                    case "FaultBackWork":
                        //控制灯点亮
                        MIS_BASE.WritePLC(34, OpName, tagValue: true);
                        break;
                    case "FaultBackWorkUnpack":
                        //返修工件拆解
                        MIS_BASE.WritePLC(24, OpName, 1);
                        break;
                    case "FaultBackWorkSelect":
                        //返修工件轮盘检查标志位
                        MIS_BASE.WritePLC(24, OpName, 2);
                        break;
                    case "remedyWork":

                        // The value needs two parts joined by '&', which go to tags 77 and 88
                        // before tag 30 is raised; "5&12" writes 5 and 12. Without an '&', index
                        // [1] throws and the outer catch logs it. FunWork's code 30 clears 77 and
                        // 88 when the PLC later drops tag 30 to 0.
                        string[] value_F0 = submitValue.ToString().Split('&');
                        string F0_value1 = value_F0[0];
                        string F0_value2 = value_F0[1];

                        MIS_BASE.WritePLC(77, OpName, F0_value1);
                        MIS_BASE.WritePLC(88, OpName, F0_value2);
                        MIS_BASE.WritePLC(30, OpName, tagValue: true);
                        break;
                    case "remedyWorkEnd":
                        // Both end commands clear 77 and 88 before lowering their own tag.
                        MIS_BASE.WritePLC(77, OpName, 0);
                        MIS_BASE.WritePLC(88, OpName, 0);
                        MIS_BASE.WritePLC(30, OpName, tagValue: false);
                        break;
                    case "boltSpotCheck":
                        {
                            // Same as remedyWork, with tag 31 in place of tag 30.
                            string[] value_31 = submitValue.ToString().Split('&');
                            string _value1 = value_31[0];
                            string _value2 = value_31[1];

                            MIS_BASE.WritePLC(77, OpName, _value1);
                            MIS_BASE.WritePLC(88, OpName, _value2);
                            MIS_BASE.WritePLC(31, OpName, tagValue: true);
                        }
                        break;
                    case "boltSpotCheckEnd":
                        {
                            MIS_BASE.WritePLC(77, OpName, 0);
                            MIS_BASE.WritePLC(88, OpName, 0);
                            MIS_BASE.WritePLC(31, OpName, tagValue: false);
                        }
                        break;
                    case "againGetNowData":
                        string value19 = MIS_BASE.ReadPLC(40, OpName).ToString();
                        if (OpName == "J07MA080")
                        {
                            SendMessageFun.SendInfomation("WatchMA080barCode", value19, OpName);
                        }
                        break;
                    case "againGetWorkPosition":
                        {
                            // Reads tags 125 and 126 from the PLC and forwards them even when they
                            // are "0", unlike InitializeSingalToWeb, which skips that text.
                            MIS_BASE.Read_TagTypeID(125, OpName, out string value19_1);
                            SendMessageFun.SendInfomation("CodeNumber", value19_1, OpName);
                            MIS_BASE.Read_TagTypeID(126, OpName, out string value19_2);
                            SendMessageFun.SendInfomation("CodeNumberWorkNumber", value19_2, OpName);
                            break;
                        }
                    case "closeWebWindow":
                        // The submitted login state is stored under "登陆状态", and tag 54 is lowered;
                        // InitializeSingalToWeb writes the stored value back to tag 54.
                        BaseDataSystemMES.Set_TempData(OpName, "登陆状态", submitValue);
                        MIS_BASE.WritePLC(54, OpName, tagValue: false);
                        break;
                    case "SkipDiskBearing":
                        // A one-second pulse on tag 32.
                        MIS_BASE.WritePLC(32, OpName, tagValue: true);
                        Thread.Sleep(1000);
                        MIS_BASE.WritePLC(32, OpName, tagValue: false);
                        break;
                    case "QuitEngineTypeCheck":
                        {
                            //机种选型临时变更
                            DataTable dt = BaseDataSystemMES.EngineTypeChange(OpName, submitValue);
                            // The submitted value is used as the engine type for the substitute
                            // lookup. When rows come back, the serialized table is sent and the
                            // same JSON text, not the submitted type, is stored as the station's
                            // EngineType while the stored EngineID is emptied. With no rows,
                            // nothing changes.
                            if (dt.Rows.Count > 0)
                            {
                                string mes = JsonConvert.SerializeObject(dt);
                                String message = "MES|MaterialList_Dif_Resources|" + OpName + "|" + mes;
                                SendMessage.AsyncSendMessage(message);

                                //存储替换后的料号 OP70需要按照指定的替换后的料号激活
                                BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, MobyTagType.EngineType, mes);
                                BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, MobyTagType.EngineID, "");

                                SendMessageFun.SendMessage("5", "1", OpName);
                            }
                        }
                        break;
                    default:
                        break;

                }
            }
            catch (Exception ex)
            {
                // Any failure in a submit type is logged through Alarm_SystemError, without the
                // event object.
                MisDataSaveDate.FuntionMesRead.Alarm_SystemError("Fun1052", ex);
            }
        }

        private void SetMoby(string OpName)
        {
            try
            {
                // Clears the station record held in the PLC and runs the engine-type-over
                // processing. It then refreshes ShowMoby, ProcessList, MaterialList and PicShow,
                // each with 1, and ends with a one-second device reset pulse. Exceptions are
                // swallowed, so a failure partway skips the steps after it.
                MIS_BASE.Write_ClearMesMoby(OpName);
                BaseDataSystemMES.MesServer_Process_EngineTypeOver(OpName);
                Sendmessage("5123", "1111", OpName);

                MIS_BASE.Write_ResetDevice(OpName, tagValue: true);
                Thread.Sleep(1000);
                MIS_BASE.Write_ResetDevice(OpName, tagValue: false);
            }
            catch (Exception ex)
            {

            }
        }

        private void InitializeSingalToWeb(string Opname)
        {
            // Rebuilds a freshly opened page from live PLC state. Four flags are read first, the
            // stored login state is written to tag 54, and lists and status values are pushed.
            // Each flag that is true then sends its matching command with value 1; false flags
            // send nothing.
            bool valueTemp;
            //读取工位开始
            MIS_BASE.Read_WorkStart(Opname, out valueTemp);
            bool value1;
            //读取工位放行允许 注：此放行不多做检测，经输入值判定输出，具体方法在read里
            //它的含义依照下面程序会自动传入相应指令
            MIS_BASE.Read_FixAllow(Opname, out value1);

            //读取墨勺是已经映入的机种
            bool value2;
            MIS_BASE.Read_EngineGetOver_PLC(Opname, out value2);

            bool value3;
            MIS_BASE.Read_MaterialVerifyOver(Opname, out value3);

            // Get_TempData must fill dttemp, which starts as null; an empty table leaves tag 54
            // unchanged.
            DataTable dttemp = null;
            BaseDataSystemMES.Get_TempData(Opname, "登陆状态", ref dttemp);
            if (dttemp.Rows.Count > 0)
                MIS_BASE.WritePLC(54, Opname, dttemp.Rows[0]["数值"]);

            // "135" with "1111" sends ProcessList, PicShow and ShowMoby, each with 1; the extra
            // value character is ignored.
            Sendmessage("135", "1111", Opname);

            MIS_BASE.Read_TagTypeID(63, Opname, out string value63);

            if (Convert.ToInt32(value63) == 0)
            {
                SendMessageFun.SendInfomation("PlcStatus", "0", Opname);
            }
            else
            {
                SendMessageFun.SendInfomation("PlcStatus", "1", Opname);
            }

            string value19 = MIS_BASE.ReadPLC(40, Opname).ToString();
            if (Opname == "J07MA080")
            {
                SendMessageFun.SendInfomation("WatchMA080barCode", value19, Opname);
            }

            // Tags 125 and 126 are forwarded only when their text is not "0".
            MIS_BASE.Read_TagTypeID(125, Opname, out string value19_1);
            if (value19_1 != "0")
            {
                SendMessageFun.SendInfomation("CodeNumber", value19_1, Opname);
            }

            MIS_BASE.Read_TagTypeID(126, Opname, out string value19_2);
            if (value19_2 != "0")
            {
                SendMessageFun.SendInfomation("CodeNumberWorkNumber", value19_2, Opname);
            }

            // Convert.ToInt32 on a true bool gives 1, so each of these commands sends the text
            // "1".
            if (valueTemp)
            {
                //当开始，web页面激活开始按钮
                SendInfomation("WorkStart", Convert.ToString(Convert.ToInt32(valueTemp)), Opname);

            }
            if (value1)//1
            {
                //打开允许刷码窗口，当其无需刷码信息时，设置PLC放行位为true
                SendInfomation("FixAllow", Convert.ToString(Convert.ToInt32(value1)), Opname);

            }
            if (value3)//3
            {//当映入物料时点亮物料区域按钮
                SendInfomation("MaterialVerifyOver", Convert.ToString(Convert.ToInt32(value3)), Opname);
            }
            // An engine that is already loaded also refreshes MaterialList and resends the live
            // quality data, as MesSaveNowData does.
            if (value2)//2
            {
                //发动机机种读取完成指示灯向web端传递信息
                SendInfomation("EngineTypeGetOverPLC", Convert.ToString(Convert.ToInt32(value2)), Opname);
                Sendmessage("2", "1111", Opname);

                string msgInfo = MisDataSaveDateMesRead.Funtion.GetRealTimeQualityData(Opname);
                SendMessage.AsyncSendMessage($"MES|ShowTimelyQuality_Resources|{Opname}|{msgInfo}");
            }

            //initalize 系统告警

            InitAlarm(Opname);
        }

        private void InitAlarm(string Opname)
        {
            // Alarm_InitAlarm_Send fills the table, then each entry goes out as its own alarm
            // message. Hashtable enumeration order is unspecified, so the alarms may be sent in
            // any order.
            Hashtable alarmKeyValuePairs_Info = new Hashtable();
            MisDataSaveDate.FuntionMesRead.Alarm_InitAlarm_Send(Opname, ref alarmKeyValuePairs_Info);
            foreach (DictionaryEntry table_Key in alarmKeyValuePairs_Info)
            {
                string key = table_Key.Key.ToString();
                string value = table_Key.Value.ToString();
                MisDataSaveDate.FuntionMesRead.Send_AlarmMsg(key, value);
            }
        }


        /// <summary>
        /// 工位开始
        /// </summary>
        /// <param name="e"></param>
        private void WorkStart(object e)
        {
            try
            {
                // A value above 0 records the start time and value in the station record. A value
                // of 0 or below records the end time, pauses 500 ms, and then clears the flags and
                // data tags set during the cycle: release bits, tags 77 and 88, tags 33 to 35 and
                // the PBOM blocks. Exceptions are swallowed.
                CustomeEvetnArgs eArgs = (CustomeEvetnArgs)e;
                string OpName = Convert.ToString(eArgs.OpName);
                int TagValue = Convert.ToInt32(eArgs.TagValue);
                if (TagValue > 0)
                {
                    BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, MobyTagType.WorkStartIn, DateTime.Now.ToString());
                    BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, MobyTagType.WorkStart, TagValue.ToString());
                }
                else
                {
                    BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, MobyTagType.WorkStartOut, DateTime.Now.ToString());
                    Thread.Sleep(500);
                    MIS_BASE.Write_MesReadOver(OpName, false);
                    MIS_BASE.Write_ConfirmOkGo(OpName, false);
                    MIS_BASE.Write_FixAllow(OpName, false);
                    MIS_BASE.Write_ConfirmOkGo(OpName, false);
                    MIS_BASE.Write_EngineTypeGetOver_MES(OpName, false);
                    MIS_BASE.Write_MaterialVerifyOver(OpName, false);
                    MIS_BASE.WritePLC(77, OpName, 0);  //data1
                    MIS_BASE.WritePLC(88, OpName, 0);   //data2
                    MIS_BASE.WritePLC(33, OpName, tagValue: false);  /*20210620返修*/
                    MIS_BASE.WritePLC(34, OpName, tagValue: false);  /*20210623返工指示灯*/

                    MIS_BASE.WritePLC(35, OpName, tagValue: false);  /*20230601细一轴面工装指示灯*/



                    if (OpName == "J07MA070")
                    {
                        MIS_BASE.WritePLC(124, OpName, 0); //清零法兰类型
                        MIS_BASE.WritePLC(112, OpName, 0);  //清零机体类型
                    }

                    // k from 1 to 40 clears tags 128 to 167. That covers the three blocks
                    // EngineTypeGetOver_PLC_Work fills at 127+n, 137+n and 147+n for steps 1 to
                    // 10. Tag 168, the nameplate result, is cleared separately below for J07MA080.
                    for (int k = 1; k <= 40; k++)
                    {
                        MIS_BASE.WritePLC(127 + k, OpName, 0);//清零操作类型
                    }

                    //清零铭牌校验厂内使用
                    if (OpName == "J07MA080")
                    {
                        MIS_BASE.WritePLC(168, OpName, 0);
                        MIS_BASE.WritePLC(53, OpName, 0);
                    }

                    if (OpName == "J07ET030")
                    {
                        // J07ET030 clears tags 99, 53 and 114, which its setup wrote.
                        MIS_BASE.WritePLC(99, OpName, 0);//清零脉冲轮计数位
                        MIS_BASE.WritePLC(53, OpName, tagValue: false);
                        MIS_BASE.WritePLC(114, OpName, 0);//气缸压力值传倒PLC
                    }

                    if (OpName == "J07MA140")
                    {
                        // Tag 35 was already lowered above for every station; J07MA140 writes it
                        // once more with 0.
                        MIS_BASE.WritePLC(35, OpName, tagValue: 0); //清零细一轴面工装指示灯
                    }

                }
            }
            catch (Exception ex)
            {

            }
        }

        private void IsOk(object e)
        {
            try
            {
                CustomeEvetnArgs eArgs = (CustomeEvetnArgs)e;
                string OpName = Convert.ToString(eArgs.OpName);
                int TagValue = Convert.ToInt32(eArgs.TagValue);

                int iValue = 0;

                // The PLC quality mask is reduced to 1 or 0: exactly 1 stays 1, and any other
                // value, such as 2, becomes 0. The result goes to the page as QualityMask, and
                // exceptions are swallowed.
                MIS_BASE.Read_QualityMask(OpName, out iValue);
                if (iValue == 1)
                {
                    iValue = 1;
                }
                else
                {
                    iValue = 0;
                }
                string message = "MES|QualityMask|" + OpName + "|" + iValue.ToString();
                SendMessage.AsyncSendMessage(message);


            }
            catch (Exception ex)
            {

            }

        }

        #endregion
    }
}
