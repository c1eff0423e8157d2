/*
 * Takes messages from PLCs, barcode scanners and the web client, splits each one into a type, a
 * station and a value, and runs the handler that matches. Some PLC tag types are handled at once
 * inside FunWork. The rest, and all barcode and web messages, are queued on the thread pool
 * through the fun_* wrappers. Handlers read and write PLC tags through MIS_BASE, read and update
 * the database through bizFacade.BaseDataSystemMES, and push status strings to the web client
 * through SendMessage and SendMessageFun. Barcode, EngineTypeGetOver_PLC and MesRead each take
 * their own lock, so calls to one of them run one at a time. Shared state is the static sub-line
 * match counter and MIS_BASE hashtables keyed by station name, which several methods create on
 * first use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Threading;
using MesServerWork;
using Newtonsoft.Json;

namespace MesServerFunctions
{
    /// <summary>
    /// An instance keeps the FunWork lock and the lock objects for the barcode, part-off and
    /// MES-read handlers. The two counters below are static, so every instance and every station
    /// uses the same values.
    /// </summary>
    public class FunctionMES
    {
        /// <summary>
        /// Starts as null and is created on the first FunWork call. The CompareExchange below makes
        /// sure every thread ends up locking the same object.
        /// </summary>
        object lockFunWork;
        private void aa()
        {
        }

        //所有PLC传来的信息
        public void FunWork(string recData)
        {
            // CompareExchange stores a new object only while the field is still null. A thread
            // that loses the race drops its own object and locks the one the winner stored. The
            // lock covers parsing and the inline tag-type cases. Queued handlers run after the
            // lock is released, so their order is not kept.
            Interlocked.CompareExchange(ref lockFunWork, new object(), null);
            lock (lockFunWork)
            {
                List<string> cmd;
                // Field 0 is the message type, 1 the PLC id, 2 the tag name and 3 the tag value. A
                // list with fewer than four entries makes the indexer throw, and FunWork has no
                // catch, so the exception reaches the caller.
                cmd = DoWhatPlc.MessageText.GetCmdStringList(recData);
                string str_Type = cmd[0].ToString();
                string str_PlcId = cmd[1].ToString();
                string str_TageName = cmd[2].ToString();
                string str_TageValue = cmd[3].ToString();

                // A fresh args object is used for the BarCode and WEB branches. The PLC branch
                // replaces it with the object deserialized from the value field.
                DoWhatPlc.CustomeEvetnArgs e = new DoWhatPlc.CustomeEvetnArgs();
                switch (str_Type)
                {
                    //扫码
                    case "BarCode":
                        // For scanner messages the tag name field is the station and the tag value
                        // is the raw barcode. Both are handed unchanged to Barcode on the pool.
                        e.OpName = str_TageName;
                        e.TagValue = str_TageValue;
                        fun_Barcode(e);
                        break;
                    case "WEB":
                        e.OpName = str_TageName;
                        // The PLC id field carries the web command name, and it is joined to the
                        // value with '|'. WebSubmit splits on '|' and needs exactly two parts. For
                        // example, fields "WEB", "Reset", station, "1" become "Reset|1", which
                        // WebSubmit sends to SetMoby. A value that itself contains '|' makes three
                        // parts, and WebSubmit then does nothing.
                        e.TagValue = str_PlcId + "|" + str_TageValue;
                        fun_WebSubmit(e);
                        break;
                    case "PLC":

                        // For PLC messages the value field is a JSON copy of the whole args
                        // object. OpName, TagValue, TagTypeCodeID and TagID come from the JSON.
                        // The inline cases below still use str_TageName from field 2 as the
                        // station.
                        e = JsonConvert.DeserializeObject<DoWhatPlc.CustomeEvetnArgs>(str_TageValue);
                        // Boolean tag values are turned into digits so that handlers can use
                        // Convert.ToInt32. "True" or "TRUE" becomes "1" and "false" becomes "0",
                        // and any other value is kept as its string form. A null TagValue throws
                        // here.
                        switch (e.TagValue.ToString().ToLower())
                        {
                            case "false":
                                string falsevalue = "0";
                                e.TagValue = falsevalue;
                                break;
                            case "true":
                                string truevalue = "1";
                                e.TagValue = truevalue;
                                break;
                            default:
                                e.TagValue = e.TagValue.ToString();
                                break;
                        }

                        // Each tag type code maps to one action. Codes 2, 19, 20, 44, 51, 8, 22
                        // and 65 are queued on the pool, code 43 runs at once, and the codes after
                        // that are handled inline under the FunWork lock. Codes not listed are
                        // ignored.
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
                            case "43":
                                // PartLoad is called directly, not queued. It runs on the FunWork
                                // thread while the lock is held.
                                PartLoad(e);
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
                            case "65":
                                fun_MesSaveNowData(e);
                                break;
                            //tagType排除上面case的项组合分条件
                            case "48":
                                string isWRITEPALLET;
                                // The flag is read again from tag type 48 for the station instead
                                // of using e.TagValue. A case-insensitive "true" or "1" sends the
                                // writePallet notice.
                                MesServerWork.MIS_BASE.Read_TagTypeID(48, str_TageName, out isWRITEPALLET);
                                if (isWRITEPALLET.ToLower() == "true" || isWRITEPALLET.ToLower() == "1")
                                {
                                    SendMessageFun.SendInfomation("writePallet", "1", str_TageName);
                                }
                                //写入请求清零
                                MesServerWork.MIS_BASE.WritePLC(70, str_TageName, false);
                                break;
                            case "63":
                                string TagValuePlc;
                                MesServerWork.MIS_BASE.Read_TagTypeID(63, str_TageName, out TagValuePlc);
                                // The value read back is parsed as an integer. "0" gives PlcStatus
                                // 0 and any other number gives 1. A non-numeric string such as
                                // "False" throws out of FunWork.
                                if (Convert.ToInt32(TagValuePlc) == 0)
                                {
                                    SendMessageFun.SendInfomation("PlcStatus", "0", str_TageName);
                                }
                                else
                                {
                                    SendMessageFun.SendInfomation("PlcStatus", "1", str_TageName);
                                }

                                break;
                            case "125":
                                // Types 125, 126 and 143 only pass the normalized tag value on to
                                // the web, each under its own message name.
                                SendMessageFun.SendInfomation("CodeNumber", e.TagValue.ToString(), str_TageName);

                                break;
                            case "126":

                                SendMessageFun.SendInfomation("CodeNumberWorkNumber", e.TagValue.ToString(), str_TageName);

                                break;
                            case "143"://当前上件量
                                SendMessageFun.SendInfomation("NowBoltCount", e.TagValue.ToString(), str_TageName);
                                break;
                            default:

                                break;

                        }

                        break;

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// This is the number of sub-line matches needed before Match grants FixAllow. With the
        /// value 2, the first match raises the counter to 1 and the second raises it to 2. That
        /// equals this field, so FixAllow is written and the counter goes back to 0.
        /// </summary>
        public  static int SubLineLoadPartCount=2;
        /// <summary>
        /// There is one static value for all stations. Match reloads it from the database for the
        /// station it is handling before adding one, so it holds the count of whichever station
        /// Match touched last.
        /// </summary>
        public static int SubLineLoadPartCountMatch = 0;
        /// <summary>
        /// Each fun_* wrapper queues its handler on the thread pool with e as the state and returns
        /// at once. Two messages for the same station can therefore be handled at the same time, or
        /// in a different order from how they arrived.
        /// </summary>
        public void fun_Barcode(DoWhatPlc.CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(Barcode), e);
        }
        public void fun_EngineTypeGetOverPLC(DoWhatPlc.CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(EngineTypeGetOver_PLC), e);
        }
        public void fun_ConfirmOkGo(DoWhatPlc.CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(ConfirmOkGo), e);
        }
        public void fun_FalseGo(DoWhatPlc.CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(FalseGO), e);
        }
        public void fun_IsOk(DoWhatPlc.CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(IsOk), e);
        }
        public void fun_MesReadOver(DoWhatPlc.CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(MesReadOver), e);
        }
        public void fun_MesRead(DoWhatPlc.CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(MesRead), e);
        }
        public void fun_WorkStart(DoWhatPlc.CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(WorkStart), e);
        }
        public void fun_WebSubmit(DoWhatPlc.CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(WebSubmit), e);
        }
        //备注型号信息核对比对数量返回变速线

        public int fun_SubLineLoadPartCountMatch()
        {
            // Returns the static counter without a lock. A Match running on another thread may be
            // changing it at that moment.
            return SubLineLoadPartCountMatch;
        }

        public void fun_HeartBeatMIS(DoWhatPlc.CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(HeartBeatMES), e);
        }
        public void fun_HeartBeatPLC(DoWhatPlc.CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(HeartBeatPLC), e);
        }

        public void fun_MesSaveNowData(DoWhatPlc.CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(MesSaveNowData), e);
        }
        private void asyncSendMessageToMark(string Message)
        {
            string toSendMessage = Message;
        }

        private void asyncSendMessageLED(string OpName)
        {
            string toSendMessage = "MIS|" + OpName + "|0|1";
        }

        /// <summary>
        /// Checks the engine data, refreshes the station's first-operation record and its four
        /// displays, marks the station status, and then decides whether to allow fixing. It is
        /// reached from EngineTypeGetOver_PLC, EngineTypeGetOver_PLC_Work_two and IsNeedRepaire_OK.
        /// </summary>
        private void EngineTypeGetOver_PLC_Work(string OpName, int EngineTypeID, string EngineType, string EngineID, int PartPallet_Code, string OrderForm)
        {
            int EngineTypeChange;
            
            int stationState = 0;
            int VerificationMaterialsStatus = 1;
            // All four values must be present. For example, EngineTypeID 0 or an empty OrderForm
            // leads only to a notice and a return, before any database or PLC write. A null string
            // is not equal to "", so it passes this check.
            if (!(EngineTypeID > 0 && EngineID != "" && EngineType != "" && OrderForm != ""))
            {
                SendMessageFun.AsyncSendMessage_Notice(OpName, "PLC传递机型为空");
                return;
            }
            // The first-operation record in the database is processed before the four display
            // pushes below.
            bizFacade.BaseDataSystemMES.MesServer_Process_EngineTypeOver_BQ_FirstOP(OpName);
            
            SendMessage.ShowMoby_FirstOpName(OpName);
            SendMessage.PicShow_FirstOpName(OpName);
            SendMessage.ProcessList_FirstOpName(OpName);
            SendMessage.MaterialList_FirstOpName(OpName);
            //工位状态,刷新
            SendMessageFun.SendMessage("5", "1", OpName);
            // Only a station state of 1 writes FixAllow true. Any other state asks the operator to
            // scan material and leaves FixAllow as it was, without writing false.
            bizFacade.BaseDataSystemMES.MesServer_Judge_IsCanWork(OpName, out stationState);
            if (stationState == 1)
            {
                MesServerWork.MIS_BASE.Write_FixAllow(OpName, true);
            }
            else {
                SendMessageFun.AsyncSendMessage_Notice(OpName, "请扫描物料！");
            }
        }

        /// <summary>
        /// Reads the engine data again from the PLC and runs the normal work step. It skips the
        /// rework and two-work checks that EngineTypeGetOver_PLC makes first. workNumber is passed
        /// in the PartPallet_Code position.
        /// </summary>
        private void EngineTypeGetOver_PLC_Work_two(string OpName)
        {
            int EngineTypeID, EngineTypeChange, workNumber;
            string EngineType, EngineID, OrderForm;

            MesServerWork.MIS_BASE.GetEngineTypeFromPLC(OpName, out EngineTypeID, out EngineType, out EngineID, out workNumber, out OrderForm);

            EngineTypeGetOver_PLC_Work(OpName, EngineTypeID, EngineType, EngineID, Convert.ToInt32(workNumber), OrderForm);
        }

        /// <summary>
        /// Only sets MaterialVerifyOver for the station. It is reached from the web command
        /// twoWorkSkip.
        /// </summary>
        private void EngineTypeGetOver_PLC_Work_Skip(string OpName)
        {

            MesServerWork.MIS_BASE.Write_MaterialVerifyOver(OpName, true);
        }


        /// <summary>
        /// 更改MIS中机型信息
        /// </summary>
        private  void SaveMobyMessage(string OpName,int engineTypeID,string engineType, string engineID, string orderForm)
        {
            //机型及发动机相关信息
            if (MesServerWork.MIS_BASE.hashtable_EngineGetOver_EngineTypeID == null)
            {
                // All MIS_BASE hashtables are created here when the EngineTypeID table is still
                // null. The other three tables are assumed to exist once that one does.
                MesServerWork.MIS_BASE.InitHashtable_MesServerCode();
            }
            // Each of the four tables is updated only when it already has the station as a key.
            // Stations without a key are not added, and each table is checked on its own.
            if (MesServerWork.MIS_BASE.hashtable_EngineGetOver_EngineTypeID.ContainsKey(OpName))
            {
                MesServerWork.MIS_BASE.hashtable_EngineGetOver_EngineTypeID[OpName] = engineTypeID;
            }
            if (MesServerWork.MIS_BASE.hashtable_EngineGetOver_EngineType.ContainsKey(OpName))
            {
                MesServerWork.MIS_BASE.hashtable_EngineGetOver_EngineType[OpName] = engineType;
            }
            if (MesServerWork.MIS_BASE.hashtable_EngineGetOver_EngineID.ContainsKey(OpName))
            {
                MesServerWork.MIS_BASE.hashtable_EngineGetOver_EngineID[OpName] = engineID;
            }
            if (MesServerWork.MIS_BASE.hashtable_EngineGetOver_OrderForm.ContainsKey(OpName))
            {
                MesServerWork.MIS_BASE.hashtable_EngineGetOver_OrderForm[OpName] = orderForm;
            }
        }

        //返修工件处理
        private void IsNeedRepaire_OK(string OpName)
        {
            int workNumber, engineTypeID;
            string engineTypeName = "", orderForm = "";
            string PLCEngineID = "", PLCOrderForm = "";
            string PartPallet_Code = "";

            // Reads the engine data stored in the database for the station and feeds it into
            // EngineTypeGetOver_PLC_Work. PartPallet_Code arrives as a string, so an empty or
            // non-numeric value makes Convert.ToInt32 throw. The caller WebSubmit catches that and
            // logs it.
            bizFacade.BaseDataSystemMES.OpName_MIS_Moby_Select(OpName, out PLCEngineID, out engineTypeID, out engineTypeName, out orderForm,
                out PartPallet_Code, out workNumber, out PLCOrderForm);
            EngineTypeGetOver_PLC_Work(OpName, engineTypeID, engineTypeName, orderForm, Convert.ToInt32(PartPallet_Code), PLCEngineID);
          
        }


        /// <summary>
        /// Matches a sub-line part at a station against the main-line part at the linked station
        /// found through hashtable_OpNameRepair, and counts matches until SubLineLoadPartCount is
        /// reached. Any exception is discarded.
        /// </summary>
        private void Match(string opName, string engineID, int engineTypeID, string engineType,int PartPallet_Code)
        {
            try
            {
                bool EngineGetOver;

                int EngineTypeChange, isBackWork, workNumber;
                string engineTypeName, engineIDLinking, linkedEngineID;
                workNumber = 1;
                engineIDLinking = "";
                if (MesServerWork.MIS_BASE.hashtable_OpNameRepair == null)
                {
                    MesServerWork.MIS_BASE.InitHashtable_MesServerCode();
                }
                // When the station has no link entry, or the entry is empty, the method returns
                // without writing the Match or MatchingCompleted flags.
                if (MesServerWork.MIS_BASE.hashtable_OpNameRepair.ContainsKey(opName))
                {
                    engineIDLinking = MesServerWork.MIS_BASE.hashtable_OpNameRepair[opName].ToString();
                }
                if (engineIDLinking == "")
                {
                    return;
                }
                MesServerWork.MIS_BASE.Read_EngineGetOver_PLC(engineIDLinking, out EngineGetOver);
                if (!EngineGetOver)
                {
                    return;
                }
                // The linked station's engine-over flag must be true and its pallet info must not
                // be 2. Either failing check ends the method without writing anything.
                MesServerWork.MIS_BASE.Read_PalletInfo(engineIDLinking, out isBackWork);
                if (isBackWork == 2)
                {
                    return;
                }
                string OrderForm;
                // The engine data is read from the linked station. linkedEngineID becomes the
                // main-line ID stored with the sub-line part further down.
                MesServerWork.MIS_BASE.GetEngineTypeFromPLC(engineIDLinking, out EngineTypeChange, out engineTypeName, out linkedEngineID, out workNumber, out OrderForm);

                // Only the type IDs are compared. Engine IDs and order forms may differ and the
                // match still succeeds.
                if (EngineTypeChange == engineTypeID)
                {
                    // The station's stored count is loaded into the static field, increased by one
                    // and written back. For example, stored 0 becomes 1, and that is saved before
                    // the threshold check.
                    bizFacade.BaseDataSystemMES.SubLineLoadPartCountMatch_Select(opName,out SubLineLoadPartCountMatch);
                    SubLineLoadPartCountMatch = SubLineLoadPartCountMatch + 1;
                    
                    bizFacade.BaseDataSystemMES.SubLineLoadPartCountMatch_Update(opName, SubLineLoadPartCountMatch);
                    
                    //保存挂线工位的IDNumber，ID与主线工艺ID对应。
                    bizFacade.BaseDataSystemMES.MailLineAndSubLineData_Insert(engineID, engineTypeID, engineType, linkedEngineID);
                    MesServerWork.MIS_BASE.Write_Match(opName, true);
                    MesServerWork.MIS_BASE.Write_MatchingCompleted(opName, true);
                    // FixAllow is written only on the match that reaches the threshold. The
                    // counter is then reset both in memory and in the database.
                    if (SubLineLoadPartCountMatch == SubLineLoadPartCount)
                    {
                        MesServerWork.MIS_BASE.Write_FixAllow(opName, true);
                        SubLineLoadPartCountMatch = 0;
                        bizFacade.BaseDataSystemMES.SubLineLoadPartCountMatch_Update(opName, SubLineLoadPartCountMatch);
                    }
                    SendMessageFun.SendInfomation("MatchSuccess", "1", opName);
                    sendmessage(opName, 1, "Match");
                }
                else
                {
                    // On a type mismatch MatchingCompleted is still set true while Match is false.
                    // The completion flag is raised on both outcomes, and Match carries the
                    // result.
                    MesServerWork.MIS_BASE.Write_Match(opName, false);
                    MesServerWork.MIS_BASE.Write_MatchingCompleted(opName, true);
                    SendMessageFun.AsyncSendMessage_Notice(opName, "匹配失败，工件型号不匹配！");
                    SendMessageFun.SendInfomation("MatchSuccess", "0", opName);
                    sendmessage(opName, 0, "Match");
                }
            }
            catch (System.Exception)
            {
            }
        }
        /// <summary>
        /// Matches without comparing types, as long as both the linked station and this station
        /// report their engine-over flag. FixAllow is granted at once, and the sub-line counter is
        /// neither read nor changed.
        /// </summary>
        private void ForceMatch(string opName)
        {
            try
            {
                bool ET_pallet, ET_PLC;
                int EngineTypeID_Pallet, EngineTypeID_PLC, isBackWork, workNumber;
                string engineType_Pallet, OrderForm, engineType_PLC, engineID_Pallet, engineID_PLC;
                string engineIDLinking = "";
                if (MesServerWork.MIS_BASE.hashtable_OpNameRepair == null)
                {
                    MesServerWork.MIS_BASE.InitHashtable_MesServerCode();
                }
                if (MesServerWork.MIS_BASE.hashtable_OpNameRepair.ContainsKey(opName))
                {
                    engineIDLinking = MesServerWork.MIS_BASE.hashtable_OpNameRepair[opName].ToString();
                }
                if (engineIDLinking == "")
                {
                    return;
                }
                MesServerWork.MIS_BASE.Read_EngineGetOver_PLC(engineIDLinking, out ET_pallet);
                if (!ET_pallet) return;

                MesServerWork.MIS_BASE.Read_EngineGetOver_PLC(opName, out ET_PLC);
                if (!ET_PLC) return;

                // The first read fills isBackWork and OrderForm from the linked station. The
                // second read writes over OrderForm with this station's value.
                MesServerWork.MIS_BASE.GetEngineTypeFromPLC(engineIDLinking, out EngineTypeID_Pallet,out engineType_Pallet, out engineID_Pallet, out isBackWork, out OrderForm);
                MesServerWork.MIS_BASE.GetEngineTypeFromPLC(opName, out EngineTypeID_PLC, out engineType_PLC, out engineID_PLC, out workNumber,out OrderForm);
                // The record pairs this station's engine ID and type with the linked station's
                // engine ID.
                bizFacade.BaseDataSystemMES.MailLineAndSubLineData_Insert(engineID_PLC, EngineTypeID_PLC, engineType_PLC, engineID_Pallet);
                MesServerWork.MIS_BASE.Write_Match(opName, true);
                MesServerWork.MIS_BASE.Write_MatchingCompleted(opName, true);
                SendMessageFun.SendInfomation("MatchSuccess", "1", opName);
                MesServerWork.MIS_BASE.Write_FixAllow(opName, true);
                // The web receives MatchingComplete and Match, both with value 1.
                sendmessage(opName, 1, "MatchingComplete");
                sendmessage(opName, 1, "Match");
            }
            catch
            {
            }
        }
        
        /// <summary>
        /// 条码数据
        /// </summary>
        /// <param name="e"></param>
        object lockBarcode = new object();
        /// <summary>
        /// This lock is used by EngineTypeGetOver_PLC only. A barcode and a part-off request can
        /// therefore run at the same time, while two of the same kind cannot.
        /// </summary>
        object lockBarcodeEngineTypeGetOver = new object();
        /// <summary>
        /// Handles one scan under lockBarcode, so scans from all stations are handled one at a
        /// time. A station with no engine yet treats the scan as a product serial and writes
        /// product parameters to the PLC. A station that already has an engine treats it as a
        /// material barcode to verify.
        /// </summary>
        public void Barcode(Object e)
        {
            lock (lockBarcode)
            {
                try
                {
                    DoWhatPlc.CustomeEvetnArgs e1 = (DoWhatPlc.CustomeEvetnArgs)e;
                    string OpName = Convert.ToString(e1.OpName);
                    string opName = Convert.ToString(e1.OpName);
                    string barCode = Convert.ToString(e1.TagValue);
                    //条码
                    SendMessageFun.SendInfomation("BarCodeData", barCode, OpName);

                    bool isExistEngine = false;
                    int EngineTypeID, workNumber, PartPallet_Code;
                    string engineType, orderForm;
                    int ID = 0, Code = 0, ValueD2 = 0, ValueD3 = 0;
                    string ValueD4 = null;
                    int State = 0;
                    float UHC = 0;
                    int FrontWheelSteering = 0, PalletCode = 0, PalletCodeCheck = 0;

                    bool EngineTypeGetOverPLC = false;

                    #region 允许作业判断

                    // Rows[0] is read without checking the row count. An empty table throws, and
                    // the exception is logged with code 4. A prompt type of 3 shows the prompt
                    // text and stops the scan.
                    DataTable dtStateTip = bizFacade.BaseDataSystemMES.OpNameIsAllowWork(OpName);
                    if (Convert.ToInt32(dtStateTip.Rows[0]["提示类型"]) == 3)
                    {
                        SendMessageFun.SendInfomation("ShowTipBox", dtStateTip.Rows[0]["提示文本"].ToString(), OpName);
                        return;
                    }

                    #endregion

                    #region 控制器申请上线

                    // Both the WorkStart and the PartLoad PLC flags must be true, and the same
                    // variable is reused for each. Each rejection calls Check_BarCodeNGTemp with
                    // 1. The tip box about repeated failures is shown only when that call returns
                    // true. Mode 2, used after a good scan and on WorkStart, is the other mode
                    // used here.
                    MesServerWork.MIS_BASE.Read_WorkStart(OpName, out EngineTypeGetOverPLC);
                    if (!EngineTypeGetOverPLC)
                    {
                        SendMessageFun.AsyncSendMessage_Notice(OpName, "请检查设备是否到位（DBX500.1=1）");
                        bool BarCodeErrorCount=bizFacade.BaseDataSystemMES.Check_BarCodeNGTemp(OpName, 1);
                        if (BarCodeErrorCount)                        
                            SendMessageFun.SendInfomation("ShowTipBox", "多次扫描条码失败，请检查扫码位置是否正确！", OpName);                        
                        return;
                    }
                    MesServerWork.MIS_BASE.Read_PartLoad(OpName, out EngineTypeGetOverPLC);
                    if (!EngineTypeGetOverPLC)
                    {
                        SendMessageFun.AsyncSendMessage_Notice(OpName, "请检查设备是否申请上线（DBX500.3=1）");
                        bool BarCodeErrorCount = bizFacade.BaseDataSystemMES.Check_BarCodeNGTemp(OpName, 1);
                        if (BarCodeErrorCount)
                            SendMessageFun.SendInfomation("ShowTipBox", "多次扫描条码失败，请检查扫码位置是否正确！", OpName);   
                        return;
                    }
                    #endregion

                    #region 上线工位

                    //查询当前进入工位是否是上线工位
                    bool ET_PCL_E;
                    // This flag chooses the branch. false means no engine is recorded at the
                    // station yet, so the code runs as the loading station. true means the part is
                    // already on the line, so the scan is taken as a material barcode.
                    MesServerWork.MIS_BASE.Read_EngineGetOver_PLC(OpName, out ET_PCL_E);
                    if (!ET_PCL_E)
                    {
                        // The serial must split on '*' into more than two parts, which means at
                        // least two asterisks. "A*B*C" gives 3 parts and passes. "A*B" gives 2 and
                        // is rejected as a bad format.
                        if (barCode.Split('*').Length > 2)
                        {
                            string barCode_original = barCode;
                            string engineID = barCode;
                            // The work-order check runs only for barcodes not counted as rework (a
                            // count of "0") at station J07MA005. Rework barcodes and other
                            // stations go straight on.
                            if (bizFacade.BaseDataSystemMES.Get_IsBarCodeBackWork(OpName, engineID).Rows[0]["Count"].ToString() == "0")
                            {
                                if (OpName == "J07MA005")
                                {
                                    DataTable dtWorkOrder = bizFacade.BaseDataSystemMES.GetMainLineNowWorkOrderData(OpName, engineID, 0);
                                    if (dtWorkOrder.Rows.Count == 0)
                                    {
                                        SendMessageFun.AsyncSendMessage_Notice(OpName, "当前工位订单可上线条码中不存在此条码，请在当前计划模块中查看！");
                                        bool BarCodeErrorCount = bizFacade.BaseDataSystemMES.Check_BarCodeNGTemp(OpName, 1);
                                        if (BarCodeErrorCount)
                                            SendMessageFun.SendInfomation("ShowTipBox", "多次扫描条码失败，请检查扫码位置是否正确！", OpName);   
                                        return;
                                    }
                                }
                            }

                            // The engine ID is written to the station record before the duplicate
                            // check, so a repeated serial is recorded too. After the PLC writes,
                            // the same insert is repeated.
                            bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.EngineID_MES, engineID);
                            // true means no other record has this serial yet. false only sends
                            // EngineIDRepeat and does not count as a scan failure.
                            isExistEngine = bizFacade.BaseDataSystemMES.EngineTypeID_IsNotRepeatedNumber(barCode_original);
                            //此产品信息未领取
                            if (isExistEngine)
                            {
                                bool Have_EngineType = bizFacade.BaseDataSystemMES.GetEngineTypeUpLoadOpName(barCode_original, OpName, out EngineTypeID, out engineType, out orderForm, out workNumber, out PartPallet_Code);
                                if (!Have_EngineType)
                                {
                                    SendMessageFun.AsyncSendMessage_Notice(OpName, "生产订单中无此条码，请在当前计划模块中查看确认！");
                                  bool BarCodeErrorCount= bizFacade.BaseDataSystemMES.Check_BarCodeNGTemp(OpName,1);
                                    if (BarCodeErrorCount)                                        
                                        SendMessageFun.SendInfomation("ShowTipBox", "多次扫描条码失败，请检查扫码位置是否正确！", OpName);
                                    return;
                                }

                                //拧紧定义部分
                                bizFacade.BaseDataSystemMES.UpLoadPTO(engineType, ref ID, ref Code, ref ValueD2, ref ValueD3, ref ValueD4, ref State, ref UHC, ref FrontWheelSteering, ref PalletCode, ref PalletCodeCheck);
                                MesServerWork.MIS_BASE.WritePLC(115, OpName, ID);//ID
                                MesServerWork.MIS_BASE.WritePLC(95, OpName, Code);//Code
                                MesServerWork.MIS_BASE.WritePLC(96, OpName, ValueD2);//Value2
                                MesServerWork.MIS_BASE.WritePLC(97, OpName, ValueD3);//Value3
                                MesServerWork.MIS_BASE.WritePLC(98, OpName, ValueD4);//Value4
                                MesServerWork.MIS_BASE.WritePLC(122, OpName, State);//State
                                MesServerWork.MIS_BASE.WritePLC(123, OpName, UHC);//UHC
                                // The FrontWheelSteering tag and, further down, the torque recipe
                                // side are written only for station J07ET010.
                                if (OpName == "J07ET010")
                                    MesServerWork.MIS_BASE.WritePLC(124, OpName, FrontWheelSteering);//FrontWheelSteering

                                bool Have_ExistPKB = bizFacade.BaseDataSystemMES.Get_IsExistPKB(engineType);
                                MesServerWork.MIS_BASE.WritePLC(64, OpName, Have_ExistPKB);//SpindleDiskBearing
                                MesServerWork.MIS_BASE.WritePLC(17, OpName, PalletCode);
                                MesServerWork.MIS_BASE.WritePLC(35, OpName, PalletCodeCheck);

                                string aa;
                                byte[] buffer;
                                // The recipe bytes are decoded as ASCII and written as text to tag
                                // type 94. A null buffer makes GetString throw, and the exception
                                // is logged with code 4.
                                bizFacade.BaseDataSystemMES.PLCRcipeCurrent(OpName, out buffer,out aa);

                                MesServerWork.MIS_BASE.Write_TagValueByTagTypeID(94, OpName, System.Text.Encoding.ASCII.GetString(buffer));//Desc
                                
                                // The MES copy of type ID, type, engine ID and order form is
                                // written after all the parameters. EngineTypeGetOver_PLC later
                                // compares what GetEngineTypeFromPLC_MES returns against
                                // GetEngineTypeFromPLC.
                                MesServerWork.MIS_BASE.Write_EngineTypeID_MES(OpName, EngineTypeID);
                                MesServerWork.MIS_BASE.Write_EngineType_MES(OpName, engineType);
                                MesServerWork.MIS_BASE.Write_EngineID_MES(OpName, engineID);
                                MesServerWork.MIS_BASE.Write_OrderForm_MES(OpName, orderForm);

                                bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName,bizFacade.MobyTagType.EngineID_MES ,engineID);

                                if (OpName == "J07ET010")
                                {
                                    int TorqueName = 0;
                                    DataTable dtTorqueName = bizFacade.BaseDataSystemMES.Get_IsExistLeftRight(engineType);
                                    // Rows[0]["type"] is read without checking the row count. An
                                    // empty table or a non-numeric value throws before tag 114 is
                                    // written.
                                    TorqueName = Convert.ToInt32(dtTorqueName.Rows[0]["type"]);
                                    MesServerWork.MIS_BASE.WritePLC(114, OpName, TorqueName);//扭矩配方号- 左右边
                                }
                                
                                // The engine-over flag is written only after every parameter and
                                // identity write above has been issued. The failure counter is
                                // then reset with mode 2.
                                MesServerWork.MIS_BASE.Write_EngineTypeGetOver_MES(OpName, true);
                                SendMessageFun.AsyncSendMessage_Notice(OpName, "扫码成功，请开始工作！");
                                bizFacade.BaseDataSystemMES.Check_BarCodeNGTemp(OpName, 2);
                                SendMessage.ShowMoby(OpName, 1);//Mes向PLC发送完参数后，向Web发送参数信息。

                            }
                            else
                            {
                                // A repeated serial only sends EngineIDRepeat with the fixed value
                                // "partSn". No notice is sent and the failure counter is not
                                // changed.
                                SendMessageFun.SendInfomation("EngineIDRepeat", "partSn", OpName);
                            }
                        }
                        else
                        {

                            SendMessageFun.AsyncSendMessage_Notice(OpName, "变速器序列号格式不正确,请确认！");
                            bool BarCodeErrorCount = bizFacade.BaseDataSystemMES.Check_BarCodeNGTemp(OpName, 1);
                            if (BarCodeErrorCount)
                                SendMessageFun.SendInfomation("ShowTipBox", "多次扫描条码失败，请检查扫码位置是否正确！", OpName);  
                        }
                    }

                    #endregion

                    #region 其他工位
                    else
                    {
                        //EngineTypeGetOverPLC为true代表此工件已经处于流水线上。

                        bool EngineTypeGetOver = false;
                        // The flag is read again, and it was true a moment ago. The else branch
                        // below runs only if it changed between the two reads.
                        MesServerWork.MIS_BASE.Read_EngineGetOver_PLC(OpName, out EngineTypeGetOver);
                        if (EngineTypeGetOver)
                        {
                            bool verifyStatus;
                            // verifyStatus comes back from the material update. false rejects the
                            // scan and counts a failure.
                            bizFacade.BaseDataSystemMES.PartMaterial_DM_Update(OpName,barCode,out verifyStatus);
                            if (!verifyStatus)
                            {
                                SendMessageFun.AsyncSendMessage_Notice(OpName, "条码无效,请确认");
                                bool BarCodeErrorCount = bizFacade.BaseDataSystemMES.Check_BarCodeNGTemp(OpName, 1);
                                if (BarCodeErrorCount)
                                    SendMessageFun.SendInfomation("ShowTipBox", "多次扫描条码失败，请检查扫码位置是否正确！", OpName);  
                                return;
                            }

                            SendMessageFun.SendInfomation("MaterialList", "1", OpName);
                            
                            int stateStation;
                            bizFacade.BaseDataSystemMES.MesServer_Judge_IsCanWork(OpName, out stateStation);
                            // verifyStatus is always true here because the false case returned
                            // above. The result depends only on stateStation: 1 sends the status
                            // message and FixAllow, any other value asks for more material.
                            if (verifyStatus)
                            {
                                if (stateStation == 1)
                                {
                                    SendMessageFun.SendMessage("24", "11", OpName);
                                    MesServerWork.MIS_BASE.Write_FixAllow(OpName, true);
                                }
                                else {
                                    SendMessageFun.AsyncSendMessage_Notice(OpName, "请扫描物料！");
                                }
                            }

                        }
                        else
                        {
                            SendMessage.AsyncSendMessage_Notice(OpName, "产品上线后，PLC获得变速器序列号后，再验证物料！");
                            bool BarCodeErrorCount = bizFacade.BaseDataSystemMES.Check_BarCodeNGTemp(OpName, 1);
                            if (BarCodeErrorCount)
                                SendMessageFun.SendInfomation("ShowTipBox", "多次扫描条码失败，请检查扫码位置是否正确！", OpName);
                        }
                    }
                    #endregion;
                }

                catch (Exception ex)
                {
                    // The log entry gets code 4 and the original state object.
                    MisDataSaveDate.FuntionMesRead.Alarm_SaveFileLog4Error(4, e, "Fun1051", ex);
                }
            }
        }

        /// <summary>
        ///保存数据库，供WEB主站展示数据
        /// </summary>
        /// <param name="e"></param>
        
        private void MesSaveNowData(Object e)
        {
            try
            {
                DoWhatPlc.CustomeEvetnArgs e1 = (DoWhatPlc.CustomeEvetnArgs)e;
                string OpName = Convert.ToString(e1.OpName);

                // Only a value of 1, which includes "true" after FunWork's normalization, reads
                // the real-time quality data and sends it as ShowTimelyQuality_Resources. A
                // non-numeric value throws and is discarded.
                int bl = Convert.ToInt32(e1.TagValue);

                if (bl == 1)
                {
                    string data = MisDataSaveDateMesRead.Funtion.GetRealTimeQualityData(OpName);
                    SendMessage.AsyncSendMessage("MES|ShowTimelyQuality_Resources|" + OpName + "|" + data);
                }
            }
            catch (Exception)
            {
            }
        }

        
        /// <summary>
        /// 控制器是否按下
        /// </summary>
        /// <param name="e"></param>
        private void ConfirmOkGo(Object e)
        {
            try
            {
                DoWhatPlc.CustomeEvetnArgs e1 = (DoWhatPlc.CustomeEvetnArgs)e;
                string OpName = Convert.ToString(e1.OpName);

                // A value of 1 sets MaterialVerifyOver and asks the web to refresh its order list.
                // Other values do nothing.
                int isIEF = Convert.ToInt32(e1.TagValue);
                //控制器按下,并且拧紧结果OK。
                if (isIEF == 1)
                {
                    MesServerWork.MIS_BASE.Write_MaterialVerifyOver(OpName, true);
                    SendMessageFun.SendInfomation("OrderFormList", "1", OpName);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 下件请求
        /// </summary>
        /// <param name="e"></param>
        private void EngineTypeGetOver_PLC(Object e)
        {
            // Part-off requests run one at a time under their own lock. Only the value 1 does any
            // work.
            lock (lockBarcodeEngineTypeGetOver)
            {
                try
                {
                    DoWhatPlc.CustomeEvetnArgs e1 = (DoWhatPlc.CustomeEvetnArgs)e;
                    string OpName = Convert.ToString(e1.OpName);
                    int EngineGetOver = Convert.ToInt32(e1.TagValue);
                    //1、控制器申请下线后 申请验证机型 （控制器申请下线，状态信息中更改为false）
                    //满足条件：达到最后一个螺栓
                    if (EngineGetOver == 1)
                    {
                        bool Status = false;
                        // The MES engine-over flag is cleared before any check. Requests that are
                        // rejected further down still leave it false.
                        MesServerWork.MIS_BASE.Write_EngineTypeGetOver_MES(OpName, false);
                        // When this quality flag is true, the web is asked to reset and nothing
                        // else runs.
                        MesServerWork.MIS_BASE.Read_QualityData_Read_CF(OpName, out Status);
                        if (Status)
                        {
                            SendMessageFun.SendInfomation("AskReset", "1", OpName);
                            return;
                        }

                        int EngineTypeID, PartPallet_Code, workNumber;
                        string engineID, engineType, enginer, OrderForm;
                        int EngineTypeID_MES;
                        string engineType_MES, engineID_MES, OrderForm_MES;

                        //读取工件信息
                        MesServerWork.MIS_BASE.GetEngineTypeFromPLC(OpName, out EngineTypeID, out engineType, out engineID, out PartPallet_Code, out OrderForm);

                        //读取PLC挂线工艺信息
                        MesServerWork.MIS_BASE.GetEngineTypeFromPLC_MES(OpName, out EngineTypeID_MES, out engineType_MES, out engineID_MES, out OrderForm_MES);


                        // The allow-work check runs after both reads. Rows[0] is read without
                        // checking the count, so an empty table throws and is logged with code 2.
                        DataTable dtStateTip = bizFacade.BaseDataSystemMES.OpNameIsAllowWork(OpName);
                        if (Convert.ToInt32(dtStateTip.Rows[0]["提示类型"]) == 3)
                        {
                            SendMessageFun.SendInfomation("ShowTipBox", dtStateTip.Rows[0]["提示文本"].ToString(), OpName);
                            return;
                        }

                        //工艺信息一致
                        if (EngineTypeID_MES == EngineTypeID && engineID_MES == engineID && engineType_MES == engineType && OrderForm_MES == OrderForm)
                        {
                           
                            // Any rows of type-change material are sent to the web as JSON under
                            // MaterialList_Dif_Resources. The part-off flow carries on either way.
                            DataTable dtEngineTypeChange = bizFacade.BaseDataSystemMES.EngineTypeChange(OpName, engineID);
                            if (dtEngineTypeChange.Rows.Count > 0)
                            {

                                string jsondtEngineTypeChange = JsonConvert.SerializeObject(dtEngineTypeChange);
                                string aaa = "MES|MaterialList_Dif_Resources|" + OpName + "|" + jsondtEngineTypeChange;
                                SendMessage.AsyncSendMessage(aaa);
                            }

                            //保存流水线上线数据
                            bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.EngineTypeID,EngineTypeID.ToString());
                            bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.EngineType, engineType);
                            bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.EngineID, engineID);
                            bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.OrderForm, OrderForm);
                            bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.PartPallet_Code, PartPallet_Code.ToString());

                            //送返修确认
                            DataTable dtIsBackWork = bizFacade.BaseDataSystemMES.Get_IsBackWork(OpName, engineID);
                            if (dtIsBackWork.Rows[0]["result"].ToString() == "1")
                            {
                                MesServerWork.MIS_BASE.WritePLC(33, OpName, true);

                                string aaa = "MES|ShowTipBox|" + OpName + "|该工件为返工工件！";
                                SendMessage.AsyncSendMessage(aaa);
                                return;
                            }
                            // A result of "1" writes FixAllow false and tells the web the part is
                            // a two-work part. WebSubmit's twoWork case reruns the work step from
                            // fresh PLC reads, and twoWorkSkip only sets MaterialVerifyOver.
                            DataTable dtEngineTwoWork = bizFacade.BaseDataSystemMES.EngineIsTwoWork(OpName, OrderForm, engineID);
                            if(dtEngineTwoWork.Rows[0]["result"].ToString()=="1")
                            {

                                MesServerWork.MIS_BASE.Write_FixAllow(OpName, false);

                                string aaa = "MES|Engine_Is_TwoWork|" + OpName + "|1";
                                SendMessage.AsyncSendMessage(aaa);
                                return;
                            }
                            EngineTypeGetOver_PLC_Work(OpName, EngineTypeID, engineType, engineID, PartPallet_Code, OrderForm);
                        }
                        else
                        {
                            SendMessage.AsyncSendMessage_Notice(OpName, "码块RFID机型与MES机型不匹配！");
                        }
                    }
                }
                catch (Exception ex)
                {
                    MisDataSaveDate.FuntionMesRead.Alarm_SaveFileLog4Error(2, e, "Fun1051", ex);
                }
            }
        }

        /// <summary>
        /// Same effect as ConfirmOkGo: a value of 1 sets MaterialVerifyOver and refreshes the web
        /// order list.
        /// </summary>
        private void FalseGO(Object e)
        {
            try
            {
                DoWhatPlc.CustomeEvetnArgs e1 = (DoWhatPlc.CustomeEvetnArgs)e;
                string OpName = Convert.ToString(e1.OpName);

                int isIEF = Convert.ToInt32(e1.TagValue);
                if (isIEF == 1)
                {
                    MesServerWork.MIS_BASE.Write_MaterialVerifyOver(OpName, true);
                    SendMessageFun.SendInfomation("OrderFormList", "1", OpName);
                }
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// 心跳信号MES
        /// </summary>
        /// <param name="e"></param>
        private void HeartBeatMES(Object e)
        {
            try
            {
                DoWhatPlc.CustomeEvetnArgs e1 = (DoWhatPlc.CustomeEvetnArgs)e;
                string OpName = Convert.ToString(e1.OpName);

                int HeartBeatMES = Convert.ToInt32(e1.TagValue);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 心跳信号PLC
        /// </summary>
        /// <param name="e"></param>
        private void HeartBeatPLC(Object e)
        {
            try
            {
                DoWhatPlc.CustomeEvetnArgs e1 = (DoWhatPlc.CustomeEvetnArgs)e;
                string OpName = Convert.ToString(e1.OpName);
                int HeartBeatPLC = Convert.ToInt32(e1.TagValue);
                // The heartbeat sent to the web is the value read from tag type 14, not the
                // incoming tag value.
                int H_PLC = Convert.ToInt32(MesServerWork.MIS_BASE.ReadPLC(14, OpName));
                string toSendMessagePLC = "MES|HeartBeatPLC|" + OpName + "|" + H_PLC.ToString();
                SendMessage.AsyncSendMessage(toSendMessagePLC);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 上线数据采集，插入Web界面
        /// </summary>
        /// <param name="e"></param>
        object lockMesRead = new object();
        private void MesRead(Object e)
        {
            // Upload handling runs one at a time under its own lock. A value of 1 records the
            // finished part, and any other value clears MesReadOver.
            lock (lockMesRead)
            {
                try
                {
                    DoWhatPlc.CustomeEvetnArgs e1 = (DoWhatPlc.CustomeEvetnArgs)e;
                    string OpName = Convert.ToString(e1.OpName);
                    int tagValue = Convert.ToInt32(e1.TagValue);

                    if (tagValue == 1)
                    {
                        int EngineTypeID, PartPallet_Code;
                        string engineID, engineType, OrderForm;

                        MesServerWork.MIS_BASE.GetEngineTypeFromPLC(OpName, out EngineTypeID, out engineType, out engineID, out PartPallet_Code, out OrderForm);

                        // Every later step depends on this insert succeeding. On failure only a
                        // notice is sent, and MesReadOver stays as it was.
                        if (Db.UpLoadOpNameInsert( engineID,EngineTypeID, engineType, OpName))
                        {
                        
                            // The id returned for the saved quality data is sent as "1&id" and
                            // also passed to WorkStartInsert.
                            int id = MisDataSaveDateMesRead.Funtion.MesRead(OpName, tagValue.ToString(), e1.TagID.ToString(),false);
                            MesServerWork.MIS_BASE.SendInfomation("ShowTimelyQuality", "1&" + id.ToString(), OpName);
                            bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.WorkStartOut, System.DateTime.Now.ToString());
                            // Only station J07MA005 adds to the order count and asks the web to
                            // refresh its finished-work list.
                            if (OpName == "J07MA005")
                            {
                                bizFacade.BaseDataSystemMES.newAddOrderCount(OpName, engineID, OrderForm,0);
                                SendMessageFun.SendInfomation("FlushOverWorkList", "1", OpName);
                            }
                            bizFacade.BaseDataSystemMES.Material_Insert(OpName, tagValue);
                            bizFacade.BaseDataSystemMES.WorkStartInsert(OpName, id, null);
                            SendMessage.SendActuallyCount(OpName, tagValue);
                            // MesReadOver and MaterialVerifyOver are set only after all the
                            // database records above have been written.
                            MesServerWork.MIS_BASE.Write_MesReadOver(OpName, true);
                            MesServerWork.MIS_BASE.Write_MaterialVerifyOver(OpName, true);
                        }
                        else
                        {
                            SendMessage.AsyncSendMessage_Notice(OpName, "保存上线数据失败！");
                        }
                    }
                    else
                    {
                        MesServerWork.MIS_BASE.Write_MesReadOver(OpName, false);
                    }
                }
                catch (Exception ex)
                {
                    MisDataSaveDate.FuntionMesRead.Alarm_SaveFileLog4Error(3, e, "Fun1051", ex);
                }
            }
        }

        /// <summary>
        /// 上件申请，初始化当前工件数据
        /// </summary>
        /// <param name="e"></param>
        private void PartLoad(Object e)
        {
            try
            {
                DoWhatPlc.CustomeEvetnArgs e1 = (DoWhatPlc.CustomeEvetnArgs)e;
                string OpName = Convert.ToString(e1.OpName);
                int tagValue = Convert.ToInt32(e1.TagValue);

                // A value of 1 does nothing. Any other value, including 0, clears the MES
                // engine-over flag.
                if (tagValue == 1)
                {
                }
                else
                {
                    MesServerWork.MIS_BASE.Write_EngineTypeGetOver_MES(OpName, false);
                }
            }
            catch (Exception ex)
            {
                MisDataSaveDate.FuntionMesRead.Alarm_SaveFileLog4Error(1, e, "Fun1060", ex);
            }
        }

        /// <summary>
        /// Mes采集完毕
        /// </summary>
        /// <param name="e"></param>
        private void MesReadOver(Object e)
        {
            try
            {
            }
            catch(Exception)
            {

            }
        }

        /// <summary>
        /// Runs one web command. The value is "command|value", and value may hold several
        /// '&amp;'-separated parts.
        /// </summary>
        private void WebSubmit(Object e)
        {
            try
            {
                DoWhatPlc.CustomeEvetnArgs e1 = (DoWhatPlc.CustomeEvetnArgs)e;
                string OpName = Convert.ToString(e1.OpName);
                string str_TageValue =Convert.ToString(e1.TagValue);
                string aa = "";
                // Anything other than exactly two '|' parts is dropped silently.
                string[] value = str_TageValue.Split('|');
                if(value.Length!=2)return;
                string TagName = value[0].ToString();
                string TagValue = value[1].ToString();

                // bl is the number of '&' parts. The Barcode, OnLineState, IsAutoGetEngineID and
                // WritePartPalletCode cases return when bl is more than 1.
                string[] TagValueArray = TagValue.Split('&');
                int bl = TagValueArray.Length;

                // The existence check uses the EngineTypeID table, but the read below uses the
                // EngineID table. aa stays "" when the station has no entry.
                if (MesServerWork.MIS_BASE.hashtable_EngineGetOver_EngineTypeID == null)
                {
                    MesServerWork.MIS_BASE.InitHashtable_MesServerCode();
                }
                if (MesServerWork.MIS_BASE.hashtable_EngineGetOver_EngineID.ContainsKey(OpName))
                {
                    aa = MesServerWork.MIS_BASE.hashtable_EngineGetOver_EngineID[OpName].ToString();
                }
                if (MesServerWork.MIS_BASE.hashtable_OpNameRepair == null)
                {
                    MesServerWork.MIS_BASE.InitHashtable_MesServerCode();
                }
                // A new args object carries the station and the value part. The Barcode and
                // ContinueMatch cases queue it again on the pool.
                DoWhatPlc.CustomeEvetnArgs eu = new DoWhatPlc.CustomeEvetnArgs();
                eu.OpName = OpName;
                eu.TagValue = TagValue;
                switch (TagName)
                {
                    case "Barcode":
                        if (bl > 1) return;
                        fun_Barcode(eu);
                        break;
                    case "ConfirmOkGo":
                        // The NG record for the current engine is removed. ConfirmOkGo is then
                        // pulsed for one second while FalseGO is held false. The Sleep blocks this
                        // pool thread for that second.
                        bizFacade.BaseDataSystemMES.BaseData_tagTable_Engine_IsNG_Delete(OpName, aa);
                        MesServerWork.MIS_BASE.Write_ConfirmOkGo(OpName, true);
                        MesServerWork.MIS_BASE.Write_FalseGO(OpName, false);
                        Thread.Sleep(1000);
                        MesServerWork.MIS_BASE.Write_ConfirmOkGo(OpName, false);
                        break;
                    case "FalseGO":
                        // This mirrors ConfirmOkGo: FalseGO is pulsed for one second and
                        // ConfirmOkGo is held false.
                        bizFacade.BaseDataSystemMES.BaseData_tagTable_Engine_IsNG_Delete(OpName, aa);
                        MesServerWork.MIS_BASE.Write_FalseGO(OpName, true);
                        MesServerWork.MIS_BASE.Write_ConfirmOkGo(OpName, false);
                        Thread.Sleep(1000);
                        MesServerWork.MIS_BASE.Write_FalseGO(OpName, false);
                        break;
                    case "NgGO":
                        // Like FalseGO, except that an NG record is inserted for the current
                        // engine instead of being deleted.
                        bizFacade.BaseDataSystemMES.BaseData_tagTable_Engine_IsNG_Insert(OpName, aa, "", "");
                        MesServerWork.MIS_BASE.Write_FalseGO(OpName, true);
                        MesServerWork.MIS_BASE.Write_ConfirmOkGo(OpName, false);
                        Thread.Sleep(1000);
                        MesServerWork.MIS_BASE.Write_FalseGO(OpName, false);
                        break;
                    case "OnLineState":
                        
                        try
                        {
                            if (bl > 1) return;//属于3、4位置的参数
                            // Any integer up to 2, negatives included, updates the database and
                            // the PLC. A notice is sent only for 2 and 0. Values above 2 and
                            // non-numeric input are ignored because the inner catch discards the
                            // exception.
                            int aaaa = Convert.ToInt32(TagValue);
                            if (aaaa <= 2)
                            {
                                bizFacade.BaseDataSystemMES.IsOnLine_Update(OpName, TagValue.ToString());
                                MesServerWork.MIS_BASE.Write_OnLineState(OpName, Convert.ToInt32(TagValue));
                                if(aaaa==2)
                                SendMessage.AsyncSendMessage_Notice(OpName, "屏蔽MES！");
                            if (aaaa == 0)
                                SendMessage.AsyncSendMessage_Notice(OpName, "启用MES！");
                            }
                        }
                        catch
                        {
                        }
                        break;
                    //设置是否下线缺件放行。
                    case "NullWorkGo":
                        
                        try
                        {
                            // Any integer is written to the PLC. 1 gives the notice that
                            // empty-pallet release is on, and every other value gives the notice
                            // that it is off.
                            int goOn = Convert.ToInt32(TagValue);
                            MesServerWork.MIS_BASE.Write_PartPalletGoOver(OpName, goOn);
                            if (goOn == 1)
                            {
                                SendMessage.AsyncSendMessage_Notice(OpName, "开启空托盘放行！");
                            }
                            else
                            {
                                SendMessage.AsyncSendMessage_Notice(OpName, "关闭空托盘放行！");
                            }
                        }
                        catch
                        {
                        }
                        break;
                    //停止/启动
                    case "Reset":
                        SetMoby(OpName);
                        break;
                    case "FixAllow":
                        break;
                    case "IsAutoGetEngineID":
                        if (bl > 1) return;
                        MesServerWork.MIS_BASE.Write_IsAutoGetEngineID(OpName,Convert.ToInt32(TagValue));
                        break;
                    case "PartPalletGoOver":
                        MesServerWork.MIS_BASE.Write_RepairUpline_MES(OpName, true);
                        MesServerWork.MIS_BASE.Write_MaterialVerifyOver(OpName, true);
                        break;

                    case "SetMoby":
                        SetMoby(OpName);
                        break;
                    case "RepairUplineMES":
                        MesServerWork.MIS_BASE.Write_RepairUpline_MES(OpName, true);
                        break;
                    case "CancelRepair":
                        break;
                    case "PartPalletCode":
                        break;
                    case "WritePartPalletCode":
                        if (bl > 1) return;
                        // The pallet number is written first. After a 500 ms wait, the request on
                        // tag type 70 is raised. FunWork's case 48 clears tag type 70 again.
                        MesServerWork.MIS_BASE.WritePLC(113, OpName, Convert.ToInt32(TagValue));//托盘号
                        Thread.Sleep(500);
                        MesServerWork.MIS_BASE.WritePLC(70, OpName, true);//下件申请写入  
                        break;
                    case "Normal":
                        // Normal and UnNormal always write opposite values, so only one of them is
                        // 1.
                        MesServerWork.MIS_BASE.Write_Normal(OpName, 1);//正常
                        MesServerWork.MIS_BASE.Write_UnNormal(OpName, 0);//不正常
                        break;
                    case "UnNormal":
                        MesServerWork.MIS_BASE.Write_Normal(OpName, 0);//正常
                        MesServerWork.MIS_BASE.Write_UnNormal(OpName, 1);//不正常
                        break;
                    case "ResetDevice":
                        // This is a one-second pulse on the reset tag, the same one SetMoby sends.
                        MesServerWork.MIS_BASE.Write_ResetDevice(OpName, true);
                        Thread.Sleep(1000);
                        MesServerWork.MIS_BASE.Write_ResetDevice(OpName, false);
                        break;
                    case "IsNeedRepaire":
                        // 1 sets pallet info 3, marks the pallet as updated and reruns the work
                        // step from database data. 0 only sets MaterialVerifyOver. Any other
                        // number does nothing.
                        if (Convert.ToInt32(TagValue) == 1)
                        {
                            MesServerWork.MIS_BASE.Write_PalletInfo(OpName, 3);
                            MesServerWork.MIS_BASE.Write_UpdatePalletOK(OpName, true);
                            IsNeedRepaire_OK(OpName);
                        }
                        else if (Convert.ToInt32(TagValue) == 0)
                        {
                            MesServerWork.MIS_BASE.Write_MaterialVerifyOver(OpName, true);
                        }
                        break;
                    case "ForceMatch":
                        if (Convert.ToInt32(TagValue) == 1)
                        {
                            ForceMatch(OpName);
                        }
                        break;
                    case "PalletGO":
                        if (Convert.ToInt32(TagValue) == 1)
                        {
                            MesServerWork.MIS_BASE.Write_MaterialVerifyOver(OpName, true);
                        }
                        break;
                    case "ContinueMatch":
                        // The quality verify status is set first, then the part-off handler is
                        // queued with this value. Only a value of 1 gets past its first check.
                        bizFacade.BaseDataSystemMES.QualityVerifyStatus_Hash_Write(OpName, true);
                        fun_EngineTypeGetOverPLC(eu);
                        break;
                    case "IniSingalToWeb":
                        InitializeSingalToWeb(OpName);
                        break;
                    case "Write_WorkNumber":
                        break;
                    case "twoWorkSkip":
                        EngineTypeGetOver_PLC_Work_Skip(OpName);
                        break;
                    case "twoWork":
                        EngineTypeGetOver_PLC_Work_two(OpName);
                        break;
                    case "FaultBackWork":
                        MesServerWork.MIS_BASE.WritePLC(34, OpName, true);
                        break;
                    case "FaultBackWorkUnpack":
                        MesServerWork.MIS_BASE.WritePLC(24, OpName, 1);
                        break;
                    case "FaultBackWorkSelect":
                        MesServerWork.MIS_BASE.WritePLC(24, OpName, 2);
                        break;
                    case "closeWebWindow":
                        // The login state is saved before tag type 54 is cleared.
                        // InitializeSingalToWeb writes the saved value back to tag type 54.
                        bizFacade.BaseDataSystemMES.Set_TempData(OpName, "登陆状态", TagValue);
                        MesServerWork.MIS_BASE.WritePLC(54, OpName, false);
                        break;
                    case "SkipDiskBearing":
                        // Tag type 32 is pulsed for one second.
                        MesServerWork.MIS_BASE.WritePLC(32, OpName, true);
                        Thread.Sleep(1000);
                        MesServerWork.MIS_BASE.WritePLC(32, OpName, false);
                        break;
                    case "QuitEngineTypeCheck":
                        // TagValue is used as the engine ID. When there are rows, they are sent to
                        // the web, stored as the station's engine type JSON, and the stored engine
                        // ID is cleared.
                        DataTable dtQuitEngineTypeChange = bizFacade.BaseDataSystemMES.EngineTypeChange(OpName, TagValue);
                        if (dtQuitEngineTypeChange.Rows.Count > 0)
                        {
                            string jsonQuitEngineTypeChange = JsonConvert.SerializeObject(dtQuitEngineTypeChange);
                            string quitMessage = "MES|MaterialList_Dif_Resources|" + OpName + "|" + jsonQuitEngineTypeChange;
                            SendMessage.AsyncSendMessage(quitMessage);
                            bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.EngineType, jsonQuitEngineTypeChange);
                            bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.EngineID, "");
                            SendMessageFun.SendMessage("5", "1", OpName);
                        }
                        break;
                    default:
                        break;

                }
            }
            catch (Exception ex)
            {
                // Any exception from a case, including the helpers that have no catch of their
                // own, is logged here.
                MisDataSaveDate.FuntionMesRead.Alarm_SystemError("Fun1051", ex);
            }
        }

        private void SetMoby(string OpName)
        {
            try
            {

                // Order of the reset: clear the MES data, process the end of the engine type,
                // notify the web, then pulse the device reset for one second.
                MesServerWork.MIS_BASE.Write_ClearMesMoby(OpName);
                bizFacade.BaseDataSystemMES.MesServer_Process_EngineTypeOver(OpName);
                SendMessageFun.SendMessage("5123", "1111", OpName);
                MesServerWork.MIS_BASE.Write_ResetDevice(OpName, true);
                Thread.Sleep(1000);
                MesServerWork.MIS_BASE.Write_ResetDevice(OpName, false);
            }
            catch
            {

            }
        }

        //初始化报警
        private void InitializeSingalToWeb(string Opname)
        {
            Boolean WorkStart;
            Boolean ET_PCL_E;
            Boolean FixAllow;
            Boolean MaterialVerifyOver;
            Boolean StartWork;
            string Alarm;
            int emptyTrayGo = 0, repaireUp_MES = 0, upLine_BQ = 0;
            MesServerWork.MIS_BASE.Read_WorkStart(Opname, out WorkStart);
            System.Data.DataTable dataTable;
            bizFacade.BaseDataSystemMES.Get_TempData(Opname, "登陆状态", out dataTable);
            // Only the tag 54 write depends on a saved login state. The four display pushes below
            // run every time.
            if (dataTable.Rows.Count > 0)
                MesServerWork.MIS_BASE.WritePLC(54, Opname, dataTable.Rows[0]["数值"]);
                SendMessage.ShowMoby_FirstOpName(Opname);
                SendMessage.PicShow_FirstOpName(Opname);
                SendMessage.ProcessList_FirstOpName(Opname);
                SendMessage.MaterialList_FirstOpName(Opname);
            
            InitAlarm(Opname);
            //发送PLCNo
            string pLCNo;
            MesServerWork.MIS_BASE.Read_TagTypeID(6, Opname, out pLCNo);

            string codeNumber;
            MesServerWork.MIS_BASE.Read_TagTypeID(125, Opname, out codeNumber);
            // A value of "0" for the code number or the work number is not sent to the web.
            if (codeNumber != "0")
            {
                SendMessageFun.SendInfomation("CodeNumber", codeNumber, Opname);
            }

            string workNumber;
            MesServerWork.MIS_BASE.Read_TagTypeID(126, Opname, out workNumber);
            if (workNumber != "0")
            {
                SendMessageFun.SendInfomation("CodeNumberWorkNumber", workNumber, Opname);
            }
            string TagValuePlc;
            MesServerWork.MIS_BASE.Read_TagTypeID(63, Opname, out TagValuePlc);
            // A non-numeric PLC status makes this throw. There is no catch here, so every send
            // after this point is skipped and WebSubmit logs the error.
            if (Convert.ToInt32(TagValuePlc) == 0)
            {
                SendMessageFun.SendInfomation("PlcStatus", "0", Opname);
            }
            else
            {
                SendMessageFun.SendInfomation("PlcStatus", "1", Opname);
            }

            string emptyTrayGo_PLC;
            MesServerWork.MIS_BASE.Read_TagTypeID(6, Opname, out emptyTrayGo_PLC);

            // A case-insensitive "false" sends 0, and any other value sends 1.
            if (emptyTrayGo_PLC.ToLower() == "false")
            {
                SendMessageFun.SendInfomation("emptyTrayGo", "0", Opname);
            }
            else
            {
                SendMessageFun.SendInfomation("emptyTrayGo", "1", Opname);
            }


            // Each of these flags is sent only when it is true. The web is never told about a
            // false flag here.
            if (WorkStart)
            {
                SendMessageFun.SendInfomation("WorkStart", Convert.ToInt32(WorkStart).ToString(), Opname);
            }
            MesServerWork.MIS_BASE.Read_EngineGetOver_PLC(Opname, out ET_PCL_E);
            if (ET_PCL_E)
            {
                SendMessageFun.SendInfomation("EngineTypeGetOverPLC", Convert.ToInt32(ET_PCL_E).ToString(), Opname);
            }
            MesServerWork.MIS_BASE.Read_FixAllow(Opname, out FixAllow);
            if (FixAllow)
            {
                SendMessageFun.SendInfomation("FixAllow", Convert.ToInt32(FixAllow).ToString(), Opname);
            }
            MesServerWork.MIS_BASE.Read_MaterialVerifyOver(Opname, out MaterialVerifyOver);
            if (MaterialVerifyOver)
            {
                SendMessageFun.SendInfomation("MaterialVerifyOver", Convert.ToInt32(MaterialVerifyOver).ToString(), Opname);
            }
            MesServerWork.MIS_BASE.Read_PartLoad(Opname, out StartWork);
            if (StartWork)
            {
                SendMessageFun.SendInfomation("WorkOn", Convert.ToInt32(StartWork).ToString(), Opname);
            }
        }

        //发送信息到web缓存 opname是否加载，opname、信息、tagvalue。
        private void sendmessage(string OpName, int tagValue, string Command)
        {
            // Builds "MES|command|station|value". For example, station "S1", value 1 and command
            // "Match" give "MES|Match|S1|1".
            string msg = "MES|" + Command + "|" + OpName + "|" + tagValue.ToString();
            SendMessageFun.AsyncSendMessage(msg);
        }

        //初始化报警信息至Web客户端
        private void InitAlarm(string Opname)
        {
            System.Collections.Hashtable ht;
            // Each key and value from the alarm table is sent on its own. A null table makes the
            // foreach throw.
            MisDataSaveDate.FuntionMesRead.Alarm_InitAlarm_Send(Opname, out ht);
            foreach (System.Collections.DictionaryEntry item in ht)
            {
                string Key = item.Key.ToString();
                string Value = item.Value.ToString();
                MisDataSaveDate.FuntionMesRead.Send_AlarmMsg(Key, Value);
            }
        }

        /// <summary>
        /// 质量判定,
        /// </summary>
        /// <param name="e"></param>
        private void IsOk(Object e)
        {
            try
            {
                DoWhatPlc.CustomeEvetnArgs e1 = (DoWhatPlc.CustomeEvetnArgs)e;
                string OpName = Convert.ToString(e1.OpName);

                int TagValue = Convert.ToInt32(e1.TagValue);
                int QualityMask;
                // The message always carries 1 or 0: a mask of 1 stays 1 and every other value
                // becomes 0. The incoming tag value is not part of it.
                MesServerWork.MIS_BASE.Read_QualityMask(OpName, out QualityMask);
                if (QualityMask == 1)
                {
                    QualityMask = 1;
                }
                else
                {
                    QualityMask = 0;
                }
                string toSendMessage = "MES|QualityMask|" + OpName + "|" + QualityMask.ToString();
                SendMessage.AsyncSendMessage(toSendMessage);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 允许上线(线程)
        /// </summary>
        /// <param name="e"></param>
        private void WorkStart(Object e)
        {
            try
            {
                DoWhatPlc.CustomeEvetnArgs e1 = (DoWhatPlc.CustomeEvetnArgs)e;
                string OpName = Convert.ToString(e1.OpName);

                int tagValue = Convert.ToInt32(e1.TagValue);
                // A value of 1 sets the tightening parameter tags to zero and records the start
                // time. Any other value ends the cycle: it clears the MES flags and identity, sets
                // the parameter tags to zero again, resets the barcode failure counter and clears
                // tag types 33, 34 and 114.
                if (tagValue == 1)
                {
                    MesServerWork.MIS_BASE.Write_TagTypeID(115, OpName, 0);//ID
                    MesServerWork.MIS_BASE.Write_TagTypeID(95, OpName, 0);//Code
                    MesServerWork.MIS_BASE.Write_TagTypeID(96, OpName, 0);//value2
                    MesServerWork.MIS_BASE.Write_TagTypeID(97, OpName, 0);//value3
                    MesServerWork.MIS_BASE.Write_TagTypeID(98, OpName, "");//value4
                    MesServerWork.MIS_BASE.WritePLC(123, OpName, 0);//UHC
                    bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.WorkStartIn, System.DateTime.Now.ToString());
                    bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.WorkStart, tagValue.ToString());
                }
                else
                {
                    bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.WorkStartOut, System.DateTime.Now.ToString());
                    MesServerWork.MIS_BASE.Write_MesReadOver(OpName, false);
                    MesServerWork.MIS_BASE.Write_ConfirmOkGo(OpName, false);
                    MesServerWork.MIS_BASE.Write_FixAllow(OpName, false);
                    MesServerWork.MIS_BASE.Write_EngineTypeGetOver_MES(OpName, false);
                    MesServerWork.MIS_BASE.Write_MaterialVerifyOver(OpName, false);
                    MesServerWork.MIS_BASE.Write_EngineTypeID_MES(OpName, 0);
                    MesServerWork.MIS_BASE.Write_EngineType_MES(OpName, "");
                    MesServerWork.MIS_BASE.Write_EngineID_MES(OpName, "");
                    MesServerWork.MIS_BASE.Write_OrderForm_MES(OpName, "");
                    MesServerWork.MIS_BASE.WritePLC(115, OpName, "0");
                    MesServerWork.MIS_BASE.WritePLC(95, OpName, "0");
                    MesServerWork.MIS_BASE.WritePLC(96, OpName, "0");
                    MesServerWork.MIS_BASE.WritePLC(97, OpName, "0");
                    MesServerWork.MIS_BASE.WritePLC(98, OpName, "");
                    MesServerWork.MIS_BASE.WritePLC(122, OpName, "0");
                    MesServerWork.MIS_BASE.WritePLC(123, OpName, "0");
                    // Tag type 124 is written only for station J07ET010, the same station that
                    // Barcode writes it for.
                    if (OpName == "J07ET010")
                        MesServerWork.MIS_BASE.WritePLC(124, OpName, "0");
                    bizFacade.BaseDataSystemMES.Check_BarCodeNGTemp(OpName, 2);
                    MesServerWork.MIS_BASE.WritePLC(33, OpName, false);
                    MesServerWork.MIS_BASE.WritePLC(34, OpName, false);
                    MesServerWork.MIS_BASE.WritePLC(114, OpName, 0);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
