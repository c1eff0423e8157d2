/*
 * Turns pipe-separated messages from the PLC, the web client and the scanner into PLC tag writes,
 * database calls and web messages for one station, named by OpName. FunWork parses each message
 * under a lock. It then handles the tag inline or queues a handler on the thread pool, so most
 * work runs after FunWork has returned. Handlers share station state in three places: PLC tags,
 * the MIS_BASE hashtables keyed by OpName, and a static match counter. Separate lock objects
 * serialize barcode scans, engine-type confirmation and upload handling. One path through them: a
 * scan writes the MES-side engine fields and raises the MES confirm flag. Tag 44 then compares the
 * PLC and MES fields and checks materials, and tag 19 records the upload and sets the read-over
 * and material-verified flags. A start or part-load tag with a value other than 1 clears those
 * flags again.
 */
using System;
using DoWhatPlc;
using System.Collections.Generic;
using System.Data;
using MesServerWork;
using MisDataSaveDate;
using bizFacade;
using MisDataSaveDateMesRead;
using System.Threading;
using IDM_SendMsg;
using Newtonsoft.Json;
using System.Collections;
using MIS_FuntionSaveData;

namespace MesServerFunctions
{
    /// <summary>
    /// FunctionMES 的摘要说明
    /// </summary>
    public class FunctionMES
    {
        /// <summary>
        /// Created on the first FunWork call and shared by every later call on this instance. It
        /// serializes parsing and dispatch only, because most handlers run later on thread-pool
        /// threads outside it.
        /// </summary>
        private object lockFunWork = null;
        private void aa()
        {
        }

        /// <summary>
        /// plc传来的内容
        /// </summary>
        /// <param name="recData">MIS_BARCODE|IN|MA020|完整条码/PLC|TAGTYPEID|1（OP|机型类型|机型号|机型品序|零件路径|备份|备份|线首的型号/PLC机型代码/UP etc）</param>
        public void FunWork(string recData)
        {
            // CompareExchange installs a new object only while the field is still null. Threads
            // racing on the first call therefore all lock the same instance, and the losers'
            // objects are discarded.
            Interlocked.CompareExchange(ref lockFunWork, new object(), null);//初始化
            lock (lockFunWork)
            {
                // Entries 0 to 3 are indexed without a count check, so recData must split into at
                // least four parts. Fewer parts throw out of FunWork, which has no try block.
                List<string> listrecdata = MessageText.GetCmdStringList(recData);
                // Entry 0 selects the branch and entry 1 is used only by the WEB branch. In the
                // PLC branch, queued handlers take OpName from the JSON, while cases 30 and 63 use
                // entry 2.
                string CmdName = listrecdata[0].ToString();
                string Dir = listrecdata[1].ToString();
                string OpName = listrecdata[2].ToString();
                string recStr = listrecdata[3].ToString();
                CustomeEvetnArgs args = new CustomeEvetnArgs();
                // Matching is case-sensitive, and any other command name is dropped without
                // effect.
                switch (CmdName)
                {
                    case "BarCode":
                        args.OpName = OpName;
                        args.TagValue = recStr;
                        this.fun_Barcode(args);
                        break;
                    case "WEB":
                        args.OpName = OpName;
                        // WebSubmit splits this value on '|' and requires exactly two parts, so
                        // Dir becomes its command and recStr its value. For example, Dir
                        // 'ResetDevice' and recStr '1' give 'ResetDevice|1'. If recStr contains a
                        // '|', the request is ignored there.
                        args.TagValue = Dir + "|" + recStr;
                        this.fun_WebSubmit(args);
                        break;
                    case "PLC":
                        // The whole args object is replaced by the deserialized one, so OpName,
                        // TagID, TagTypeCodeID and TagValue all come from the JSON.
                        args = JsonConvert.DeserializeObject<CustomeEvetnArgs>(recStr);

                        string TagValue;
                        // Boolean tag values are turned into '0' or '1', ignoring case, so
                        // handlers can Convert.ToInt32 them. For example, 'True' becomes '1',
                        // while '5' or 'abc' pass through unchanged. A null TagValue throws here.
                        switch (args.TagValue.ToString().ToLower())
                        {
                            case "false":
                                TagValue = "0";
                                break;
                            case "true":
                                TagValue = "1";
                                break;
                            default:
                                TagValue = args.TagValue.ToString();
                                break;
                        }

                        args.TagValue = TagValue;
                        // Dispatch is on the tag type code as text, and codes not listed are
                        // dropped. Codes 30, 63, 125 and 126 are handled inline while the lock is
                        // held; the rest are queued and return at once.
                        switch (args.TagTypeCodeID.ToString())
                        {

                            case "2":

                                this.fun_WorkStart(args);
                                break;

                            case "19":

                                this.fun_MesRead(args);
                                break;

                            case "20":
                                this.fun_MesReadOver(args);
                                break;

                            case "22":
                                this.fun_IsOk(args);
                                break;

                            case "30":
                                // The tag is read again from the PLC rather than taken from the
                                // event value. When it reads 0, tags 77 and 88 are zeroed and the
                                // web is told to switch its buttons back. This matches the zeroing
                                // done by WebSubmit's remedyWorkEnd.
                                int c30 = Convert.ToInt32(MIS_BASE.ReadPLC(30, OpName));
                                if (c30 == 0)
                                {
                                    MIS_BASE.WritePLC(77, OpName, 0);
                                    MIS_BASE.WritePLC(88, OpName, 0);
                                    bizFacade.BaseDataSystemMES.SetButtomShouOrHide(OpName, "MES_BoltAddWorkStart", 1, 1, "MES_BoltAddWorkEnd", 0);
                                    IDM_SendMsg.SendMessageFun.SendInfomation("SetButtomShouOrHide", "1", OpName);
                                }
                                break;
                            case "43":
                                // Tag 43 queues PartLoad directly through its fun_ wrapper
                                // name-free path: PartLoad is called here on the lock-holding
                                // thread, not queued.
                                this.PartLoad(args);
                                break;

                            case "44":
                                this.fun_EngineTypeGetOverPLC(args);
                                break;

                            case "51":
                                this.fun_ConfirmOkGo(args);
                                break;

                            case "8":
                                this.fun_FalseGo(args);
                                break;

                            case "65":
                                this.fun_MesSaveNowData(args);
                                break;

                            case "63":
                                string PlcStatus;
                                // A non-numeric status string makes Convert.ToInt32 throw out of
                                // FunWork. Any non-zero number is reported to the web as '1'.
                                MIS_BASE.Read_TagTypeID(63, OpName, out PlcStatus);
                                if (Convert.ToInt32(PlcStatus) == 0)
                                {
                                    IDM_SendMsg.SendMessageFun.SendInfomation("PlcStatus", "0", OpName);
                                }
                                else
                                {
                                    IDM_SendMsg.SendMessageFun.SendInfomation("PlcStatus", "1", OpName);
                                }
                                break;

                            case "125":
                                // Codes 125 and 126 are forwarded to the web as they are.
                                // InitializeSingalToWeb reads the same tags again to replay them
                                // when a client reinitializes.
                                IDM_SendMsg.SendMessageFun.SendInfomation("CodeNumber", args.TagValue.ToString(), OpName);
                                break;
                            case "126":
                                IDM_SendMsg.SendMessageFun.SendInfomation("CodeNumberWorkNumber", args.TagValue.ToString(), OpName);
                                break;

                        }


                        break;

                }

            }
        }

        /// <summary>
        /// 处理扫码 
        /// </summary>
        /// <param name="e"></param>
        public void fun_Barcode(CustomeEvetnArgs e)
        {
            // Like the other fun_ wrappers, this returns immediately. The handler runs later on a
            // thread-pool thread with the same args object and casts it back. The thread pool does
            // not guarantee the order in which queued items run.
            ThreadPool.QueueUserWorkItem(new WaitCallback(this.Barcode), e);
        }

        /// <summary>
        /// 心跳
        /// </summary>
        /// <param name="e"></param>
        public void fun_HeartBeatMIS(CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(this.HeartBeat), e);
        }
        /// <summary>
        /// 手机端换产确认
        /// </summary>
        /// <param name="e"></param>
        public void fun_EngineTypeGetOverPLC(CustomeEvetnArgs e)
        {
            // Queued from tag 44 and from WebSubmit's ContinueMatch. The handler acts only when
            // TagValue converts to 1.
            ThreadPool.QueueUserWorkItem(new WaitCallback(this.EngineTypeGetOver_PLC), e);
        }

        /// <summary>
        /// 物料齐套确认
        /// </summary>
        /// <param name="e"></param>
        public void fun_ConfirmOkGo(CustomeEvetnArgs e)
        {
            // Queued from tag 51.
            ThreadPool.QueueUserWorkItem(new WaitCallback(this.ConfirmOkGo), e);
        }
        public void fun_FalseGo(CustomeEvetnArgs e)
        {
            // Tag 8 gets the same behaviour as tag 51: FalseGO and ConfirmOkGo both set the
            // material-verified flag when the value is 1.
            ThreadPool.QueueUserWorkItem(new WaitCallback(this.FalseGO), e);
        }
        /// <summary>
        /// 机型确认文件完成确认
        /// </summary>
        /// <param name="e"></param>
        public void fun_MesReadOver(CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(this.MesReadOver), e);
        }



        /// <summary>
        /// 上线完成确认
        /// </summary>
        /// <param name="e"></param>
        public void fun_MesRead(CustomeEvetnArgs e)
        {
            // Queued from tag 19; the handler serializes on lockMesRead.
            ThreadPool.QueueUserWorkItem(new WaitCallback(this.MesRead), e);
        }
        /// <summary>
        /// 工作开始信号
        /// </summary>
        /// <param name="e"></param>
        public void fun_WorkStart(CustomeEvetnArgs e)
        {
            // Queued from tag 2; WorkStart acts only when the value is not 1.
            ThreadPool.QueueUserWorkItem(new WaitCallback(this.WorkStart), e);
        }
        /// <summary>
        /// 处理web端传来的值
        /// </summary>
        /// <param name="e"></param>
        public void fun_WebSubmit(CustomeEvetnArgs e)
        {
            // WebSubmit takes no lock, so web commands can overlap each other and the PLC
            // handlers. Each of its one-second pulses holds a thread-pool worker for that second.
            ThreadPool.QueueUserWorkItem(new WaitCallback(this.WebSubmit), e);
        }

        /// <summary>
        /// Number of successful matches after which Match writes FixAllow and starts counting again
        /// from 0.
        /// </summary>
        public static int SubLineLoadPartCount = 2;
        /// <summary>
        /// Static, so every instance and every station shares it. Match reloads it from the
        /// database for the station before incrementing, so between calls it holds only the last
        /// station's count.
        /// </summary>
        public static int SubLineLoadPartCountMatch = 0;

        /// <summary>
        /// Returns the shared counter as Match last left it, not a per-station value.
        /// </summary>
        public int fun_SubLineLoadPartCountMatch()
        {
            return MesServerFunctions.FunctionMES.SubLineLoadPartCountMatch;
        }

        /// <summary>
        /// 发送实时质量数据
        /// </summary>
        /// <param name="e"></param>
        public void fun_MesSaveNowData(CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(this.MesSaveNowData), e);
        }

        /// <summary>
        /// Queued from tag 22; IsOk forwards the PLC quality mask as 0 or 1.
        /// </summary>
        public void fun_IsOk(CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(this.IsOk), e);
        }
        #region 换型功能块

        /// <summary>
        /// 以PLC机型判断是否缺料
        /// </summary>
        /// <param name="OpName"></param>
        /// <param name="EngineTypeID"></param>
        /// <param name="EngineType"></param>
        /// <param name="EngineID"></param>
        /// <param name="PartPallet_Code"></param>
        /// <param name="OrderForm"></param>
        private void EngineTypeGetOver_PLC_Work(string OpName, int EngineTypeID, string EngineType, string EngineID, int PartPallet_Code, string OrderForm)
        {
            // Shared final step of engine-type confirmation. It is called after PLC and MES agree
            // in EngineTypeGetOver_PLC, from EngineTypeGetOver_PLC_Work_two, and from
            // IsNeedRepaire_OK.
            int IsCanWork; int IsCanWork_NoType = 0; int IsManager = 1;
            // An ID of 0 or below, or any empty string, stops here with a notice. The strings must
            // not be null, since .Length on null throws to the caller.
            if (EngineTypeID <= 0 || EngineID.Length == 0 || EngineType.Length == 0 || OrderForm.Length == 0)
            {
                SendMessageFun.AsyncSendMessage_Notice(OpName, "PLC传递机型为空");
                return;
            }

            // When EngineTypeChange returns rows, the first row of the MA020 query is read. That
            // query must therefore return at least one row whenever this one does.
            DataTable dt_IsHaveMaterialChange = bizFacade.BaseDataSystemMES.EngineTypeChange(OpName, EngineType);
            if (dt_IsHaveMaterialChange.Rows.Count > 0)
            {
                DataTable dt_MA020 = bizFacade.BaseDataSystemMES.EngineTypeChange_MA020(OpName, EngineType);
                // Tag 70 is set true before the tip box text is sent. The ?. guards only a null
                // cell, not a missing row.
                MIS_BASE.WritePLC(70, OpName, true);
                String notices = "MES|ShowTipBox|" + OpName + "|该工件为换型首台工件，一轴零件编号为：" + dt_MA020.Rows[0]["一轴零件号"]?.ToString() + ",请确认设备参数是否正确！";
                SendMessage.AsyncSendMessage(notices);
            }
            // For J07PA080 only, the first row's result column decides: 1 sets tag 35. An empty
            // result throws at Rows[0].
            if (OpName == "J07PA080")
            {
                DataTable dtEngineOneAxle = BaseDataSystemMES.Get_EngineOneAxle(EngineType);
                if (Convert.ToInt32(dtEngineOneAxle.Rows[0]["result"]) == 1)
                {
                    MIS_BASE.WritePLC(35, OpName, true);
                }
            }

            // The database decides readiness. A result of 1 writes FixAllow true; anything else
            // sends the scan-materials notice and leaves FixAllow unchanged.
            bizFacade.BaseDataSystemMES.MesServer_Judge_IsCanWork(OpName, out IsCanWork);
            if (IsCanWork == 1)
            {
                MIS_BASE.Write_FixAllow(OpName, true);
            }
            else
            {
                SendMessageFun.AsyncSendMessage_Notice(OpName, "请扫描物料！");
            }
        }
        /// <summary>
        /// 保存mes机型
        /// </summary>
        /// <param name="OpName"></param>
        /// <param name="engineTypeID"></param>
        /// <param name="engineType"></param>
        /// <param name="engineID"></param>
        /// <param name="orderForm"></param>
        private void SaveMobyMessage(string OpName, int engineTypeID, string engineType, string engineID, string orderForm)
        {
            // Initialization is checked only against the EngineTypeID table; the other three
            // tables are used directly afterwards.
            if (MIS_BASE.hashtable_EngineGetOver_EngineTypeID == null)
            {
                MIS_BASE.InitHashtable_MesServerCode();
            }
            // Existing keys are overwritten, but stations without a key are never added, so such a
            // station stores nothing here.
            if (MIS_BASE.hashtable_EngineGetOver_EngineTypeID.ContainsKey(OpName))
            {
                MIS_BASE.hashtable_EngineGetOver_EngineTypeID[OpName] = engineTypeID;
            }
            if (MIS_BASE.hashtable_EngineGetOver_EngineType.ContainsKey(OpName))
            {
                MIS_BASE.hashtable_EngineGetOver_EngineType[OpName] = engineType;
            }
            if (MIS_BASE.hashtable_EngineGetOver_EngineID.ContainsKey(OpName))
            {
                MIS_BASE.hashtable_EngineGetOver_EngineID[OpName] = engineID;
            }
            if (MIS_BASE.hashtable_EngineGetOver_OrderForm.ContainsKey(OpName))
            {
                MIS_BASE.hashtable_EngineGetOver_OrderForm[OpName] = orderForm;
            }
        }
        /// <summary>
        /// 是否确认缺陷
        /// </summary>
        /// <param name="OpName"></param>
        private void IsNeedRepaire_OK(string OpName)
        {
            // Reloads the station's stored record and reruns the shared confirmation step on it.
            int PartPallet_Code; int EngineTypeID;
            string EngineType = ""; string EngineNumber = ""; string EngineNumber_MIS = ""; string DriverDescription = ""; string partCode;
            bizFacade.BaseDataSystemMES.OpName_MIS_Moby_Select(OpName, out partCode, out EngineTypeID, out EngineType, out EngineNumber, out EngineNumber_MIS, out PartPallet_Code, out DriverDescription);
            // The arguments are remapped: EngineNumber_MIS is parsed to an int and passed as
            // PartPallet_Code, and partCode is passed as OrderForm. A non-numeric EngineNumber_MIS
            // throws, and WebSubmit's catch logs it.
            EngineTypeGetOver_PLC_Work(OpName, EngineTypeID, EngineType, EngineNumber, Convert.ToInt32(EngineNumber_MIS), partCode);
        }
        /// <summary>
        /// 1061匹配功能
        /// </summary>
        /// <param name="opName"></param>
        /// <param name="engineID"></param>
        /// <param name="engineTypeID"></param>
        /// <param name="engineType"></param>
        /// <param name="PartPallet_Code"></param>
        private void Match(string opName, string engineID, int engineTypeID, string engineType, int PartPallet_Code)
        {
            // Matching runs only when hashtable_OpNameRepair maps this station to a repair
            // station. A missing or empty mapping returns without any writes. Any exception is
            // caught and discarded.
            try
            {
                int AftPartPalletCode = 1;
                string OpName_RepairMachines = "";
                bool EngineTypeGetOver_PLC;
                if (MIS_BASE.hashtable_OpNameRepair == null)
                {
                    MIS_BASE.InitHashtable_MesServerCode();
                }
                if (MIS_BASE.hashtable_OpNameRepair.ContainsKey(opName))
                {
                    OpName_RepairMachines = MIS_BASE.hashtable_OpNameRepair[opName].ToString();
                }
                if (OpName_RepairMachines == "")
                {
                    return;
                }
                MIS_BASE.Read_EngineGetOver_PLC(OpName_RepairMachines, out EngineTypeGetOver_PLC);//补焊工位是否机型确认
                if (EngineTypeGetOver_PLC)
                {
                    MIS_BASE.Read_PalletInfo(OpName_RepairMachines, out AftPartPalletCode);
                    // Pallet code 2 at the repair station ends matching with no PLC writes or
                    // messages.
                    if (AftPartPalletCode == 2) { return; }
                    int PreEngineTypeID;
                    string PreEngineNumber;
                    int PreEngineNumber_MIS;
                    string PreEngineType;
                    string DriverDescription;
                    MIS_BASE.GetEngineTypeFromPLC(OpName_RepairMachines, out PreEngineTypeID, out PreEngineType, out PreEngineNumber, out PreEngineNumber_MIS, out DriverDescription);//成品机机型
                    // Only the type IDs are compared. On a match, the counter is reloaded for
                    // opName, incremented and saved, the line pair is inserted, and Match and
                    // MatchingCompleted are set. For example, a stored 0 becomes 1 with no
                    // FixAllow. Next time the stored 1 becomes 2, which equals
                    // SubLineLoadPartCount, so FixAllow is written and 0 is saved.
                    if (PreEngineTypeID == engineTypeID)
                    {
                        bizFacade.BaseDataSystemMES.SubLineLoadPartCountMatch_Select(opName, out MesServerFunctions.FunctionMES.SubLineLoadPartCountMatch);
                        MesServerFunctions.FunctionMES.SubLineLoadPartCountMatch++;
                        bizFacade.BaseDataSystemMES.SubLineLoadPartCountMatch_Update(opName, MesServerFunctions.FunctionMES.SubLineLoadPartCountMatch);
                        bizFacade.BaseDataSystemMES.MailLineAndSubLineData_Insert(engineID, engineTypeID, engineType, PreEngineNumber);
                        MIS_BASE.Write_Match(opName, true);
                        MIS_BASE.Write_MatchingCompleted(opName, true);
                        if (MesServerFunctions.FunctionMES.SubLineLoadPartCountMatch == SubLineLoadPartCount)
                        {
                            MIS_BASE.Write_FixAllow(opName, true);
                            MesServerFunctions.FunctionMES.SubLineLoadPartCountMatch = 0;
                            bizFacade.BaseDataSystemMES.SubLineLoadPartCountMatch_Update(opName, MesServerFunctions.FunctionMES.SubLineLoadPartCountMatch);
                        }
                        IDM_SendMsg.SendMessageFun.SendInfomation("MatchSuccess", "1", opName);
                        sendmessage(opName, 1, "Match");

                    }
                    else
                    {
                        // On a mismatch MatchingCompleted is still set true, with Match false.
                        MIS_BASE.Write_Match(opName, false);
                        MIS_BASE.Write_MatchingCompleted(opName, true);
                        SendMessageFun.AsyncSendMessage_Notice(opName, "匹配失败，工件型号不匹配！");
                        IDM_SendMsg.SendMessageFun.SendInfomation("MatchSuccess", "0", opName);
                        sendmessage(opName, 0, "Match");
                    }

                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// 强制匹配（多种类同线）
        /// </summary>
        /// <param name="opName"></param>
        private void ForceMatch(string opName)
        {
            // Unlike Match, no type IDs are compared and the counter is not touched. Once the
            // repair station and opName both report a confirmed type, their PLC data is linked and
            // the match flags and FixAllow are set together. If either is unconfirmed, nothing
            // happens, and exceptions are discarded.
            try
            {
                bool EngineTypeGetOver_PLC;
                bool EngineTypeGetOverPLC_FinalMotor;
                int EngineTypeID;
                string EngineType;
                string EngineNumber;
                int EngineNumber_MIS;
                int EngineTypeID_FinalMotor;
                string EngineType_FinalMotor;
                string EngineNumber_FinalMotor;
                int EngineNumber_MIS_FinalMotor;
                string DriverDescription;
                string OpName_RepairMachines = "";
                if (MIS_BASE.hashtable_OpNameRepair == null)
                {
                    MIS_BASE.InitHashtable_MesServerCode();
                }
                if (MIS_BASE.hashtable_OpNameRepair.ContainsKey(opName))
                {
                    OpName_RepairMachines = MIS_BASE.hashtable_OpNameRepair[opName].ToString();
                }
                if (OpName_RepairMachines == "")
                {
                    return;
                }
                MIS_BASE.Read_EngineGetOver_PLC(OpName_RepairMachines, out EngineTypeGetOver_PLC);//补焊工位是否机型确认
                if (EngineTypeGetOver_PLC)
                {
                    MIS_BASE.Read_EngineGetOver_PLC(opName, out EngineTypeGetOverPLC_FinalMotor);//成品机是否机型确认
                    if (EngineTypeGetOverPLC_FinalMotor)
                    {
                        // The second read overwrites DriverDescription. Only the repair station's
                        // engine number and opName's three values are stored.
                        MIS_BASE.GetEngineTypeFromPLC(OpName_RepairMachines, out EngineTypeID, out EngineType, out EngineNumber, out EngineNumber_MIS, out DriverDescription);
                        MIS_BASE.GetEngineTypeFromPLC(opName, out EngineTypeID_FinalMotor, out EngineType_FinalMotor, out EngineNumber_FinalMotor, out EngineNumber_MIS_FinalMotor, out DriverDescription);
                        bizFacade.BaseDataSystemMES.MailLineAndSubLineData_Insert(EngineNumber_FinalMotor, EngineTypeID_FinalMotor, EngineType_FinalMotor, EngineNumber);
                        MIS_BASE.Write_Match(opName, true);
                        MIS_BASE.Write_MatchingCompleted(opName, true);
                        IDM_SendMsg.SendMessageFun.SendInfomation("MatchSuccess", "1", opName);
                        MIS_BASE.Write_FixAllow(opName, true);
                        sendmessage(opName, 1, "MatchingComplete");
                        sendmessage(opName, 1, "Match");
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// 发送消息通知web端
        /// </summary>
        /// <param name="MessageNumm"></param>
        /// <param name="Value"></param>
        /// <param name="OpName"></param>
        private void Sendmessage(string MessageNumm, string Value, string OpName)
        {
            // Each code character is paired with the character at the same index in Value, so
            // Value must be at least as long as MessageNumm. For example, ('135', '1111') sends
            // ProcessList, PicShow and ShowMoby, each with '1'. The per-message IDs are dropped.
            for (int i = 0; i < MessageNumm.Length; i++)
            {
                Sendmessage(MessageNumm[i], Value[i].ToString(), OpName);
            }

        }
        private string Sendmessage(char Num, string Value, string OpName)
        {
            string Message;
            string MessageID = "";
            // Each code maps to one 'MES|<name>|OpName|Value' message. Characters without a case
            // send nothing and return an empty ID.
            switch (Num)
            {
                case '1'://ProcessList:工艺文件名
                    Message = "MES|ProcessList|" + OpName + "|" + Value;
                    MessageID = AsyncSendMessage(Message);
                    break;
                case '2'://MaterialList:物料文件文件名
                    Message = "MES|MaterialList|" + OpName + "|" + Value;
                    MessageID = AsyncSendMessage(Message);
                    break;
                case '3'://PicShow：零件体图片名
                    Message = "MES|PicShow|" + OpName + "|" + Value;
                    MessageID = AsyncSendMessage(Message);
                    break;
                case '4'://OrderFormList:订单号
                    Message = "MES|OrderFormList|" + OpName + "|" + Value;
                    AsyncSendMessage(Message);
                    break;
                case '5'://ShowMoby:工艺文件加载
                    Message = "MES|ShowMoby|" + OpName + "|" + Value;
                    MessageID = AsyncSendMessage(Message);
                    break;
                case '6'://零件摆放位置
                    Message = "MES|MaterialCheckPosition|" + OpName + "|" + Value;
                    MessageID = AsyncSendMessage(Message);
                    break;
                case '7': //WorkStart:工作开始状态/WebIn：web登录状态
                    Message = "MES|WorkStart|" + OpName + "|" + Value;
                    MessageID = AsyncSendMessage(Message);
                    break;
                case '8': //机型名(机型代号-机型描述)
                    break;
                case '9'://物料齐套确认
                    Message = "MES|ConfirmOkGo|" + OpName + "|" + Value;
                    MessageID = AsyncSendMessage(Message);
                    break;
                case 'a':
                    Message = "MES|FixAllow|" + OpName + "|" + Value;
                    MessageID = AsyncSendMessage(Message);
                    break;
            }
            return MessageID;
        }

        /// <summary>
        /// 发信息操作
        /// </summary>
        /// <param name="Command">CodeNumber/ DriverFlowID/DriverNumber  </param>
        /// <param name="Value">mes</param>
        /// <param name="OpName">web</param>
        private string SendInfomation(string Command, string Value, string OpName)
        {
            // For example, ('PlcStatus', '1', 'S1') gives 'MES|PlcStatus|S1|1'.
            string message = "MES|" + Command + "|" + OpName + "|" + Value;
            return AsyncSendMessage(message);
        }
        /// <summary>
        /// (1059)订单招工个数统计
        /// </summary>
        /// <param name="tagValue"></param>
        private void SendActuallyCount(string OpName, int tagValue)
        {
            // Counts are sent only when tagValue is 0; any other value does nothing. The two
            // counts are joined with '&', so 12 actual of 50 ordered gives
            // 'MES|ActuallyCount|OpName|12&50'. Database errors are discarded.
            if (tagValue == 0)
            {
                try
                {
                    int ActuallyCount;
                    int OrderCount;
                    bizFacade.BaseDataSystemMES.OpNameCount_New(OpName, out ActuallyCount, out OrderCount);
                    string message = "MES|ActuallyCount|" + OpName + "|" + ActuallyCount.ToString() + "&" + OrderCount.ToString();
                    AsyncSendMessage(message);
                }
                catch (Exception ex)
                {
                }
            }
        }
        /// <summary>
        /// 异步发送信息
        /// </summary>
        /// <param name="Message"></param>
        private string AsyncSendMessage(string Message)
        {
            return MIS_BASE.asyncSendMessage(Message);
        }
        /// <summary>
        /// 异步发送警告框信息
        /// </summary>
        /// <param name="Message"></param>
        private void AsyncSendMessage_Notice(string opname, string notice)
        {
            // The notice text goes only to Web_Notice_Insert; the web message carries just '1',
            // not the text.
            bizFacade.BaseDataSystemMES.Web_Notice_Insert(opname, notice);
            string message = "MES|Notice|" + opname + "|1";
            MIS_BASE.asyncSendMessage(message);
        }

        /// <summary>
        /// 滤波模块发送信息
        /// </summary>
        /// <param name="Message"></param>
        private void asyncSendMessageToMark(string Message)
        {
            string a = Message;
        }
        /// <summary>
        /// 异步发送LED屏信息
        /// </summary>
        /// <param name="Message"></param>
        private void asyncSendMessageLED(string OpName)
        {
            string a = "MIS|" + OpName + "|0|1";
        }
        #endregion
        /// <summary>
        /// Serializes barcode handling on this instance, so two scans cannot interleave their
        /// checks and PLC writes.
        /// </summary>
        private object lockBarcode = new object();
        /// <summary>
        /// Checks a scanned code for the station and resolves it to an engine type, an assembly
        /// number and an order. It binds the scan to that assembly and writes the MES-side fields
        /// to the PLC before raising the MES confirm flag. Each rejection after the prompt check
        /// records a failure through Check_BarCodeNGTemp with 1 and shows a repeated-failure tip
        /// when that call returns true. The success path calls it with 2.
        /// </summary>
        public void Barcode(object e)
        {
            lock (lockBarcode)
            {
                try
                {
                    DoWhatPlc.CustomeEvetnArgs args = (CustomeEvetnArgs)e;
                    string OpName = System.Convert.ToString(args.OpName);
                    string Barcode = System.Convert.ToString(args.OpName);
                    string value = System.Convert.ToString(args.TagValue);
                    // The raw scan is echoed to the web before any check, so refused codes are
                    // shown too.
                    IDM_SendMsg.SendMessageFun.SendInfomation("BarCodeData", value, OpName);
                    int EngineTypeID;
                    string EngineType;
                    string OrderForm;
                    string EngineID;

                    bool IsCanBarcode = false;

                    bool isReadWorkStart;
                    DataTable dtTemp1 = bizFacade.BaseDataSystemMES.OpNameIsAllowWork(OpName);
                    // Prompt type 3 blocks the station: its text is shown and processing stops
                    // without recording a failure. The query must return at least one row.
                    if (Convert.ToInt32(dtTemp1.Rows[0]["提示类型"]) == 3)
                    {
                        IDM_SendMsg.SendMessageFun.SendInfomation("ShowTipBox", dtTemp1.Rows[0]["提示文本"].ToString(), OpName);
                        return;
                    }
                    // The PLC's work-start flag must already be true, or the scan is refused.
                    MIS_BASE.Read_WorkStart(OpName, out isReadWorkStart);
                    if (!isReadWorkStart)
                    {
                        SendMessageFun.AsyncSendMessage_Notice(OpName, "请检查设备是否到位（DBX500.1=1）");
                        bool IsAD = bizFacade.BaseDataSystemMES.Check_BarCodeNGTemp(OpName, 1);
                        if (IsAD) SendMessageFun.SendInfomation("ShowTipBox", "多次扫描条码失败，请检查扫码位置是否正确！", OpName);
                        return;
                    }
                    MIS_BASE.Read_EngineTypeID(OpName, out EngineTypeID);
                    // For type IDs 2 and 4, the code is refused only when ';', the full-width '；'
                    // and '*' each split it into at most two parts. So 'A;B;C' passes and 'A;B' is
                    // refused.
                    if (EngineTypeID == 2 || EngineTypeID == 4)
                    {
                        if (value.Split(';').Length <= 2 && value.Split('；').Length <= 2 && value.Split('*').Length <= 2)
                        {
                            SendMessageFun.AsyncSendMessage_Notice(OpName, "此条码非前壳码，请确认！");
                            bool IsAD = bizFacade.BaseDataSystemMES.Check_BarCodeNGTemp(OpName, 1);
                            if (IsAD) SendMessageFun.SendInfomation("ShowTipBox", "多次扫描条码失败，请检查扫码位置是否正确！", OpName);
                            return;
                        }
                    }
                    // The start time is recorded even if a later check refuses the scan.
                    bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.WorkStartIn, DateTime.Now.ToString());
                    if (OpName == "J07PA080")
                    {
                        // J07PA080 resolves the scan through the J07MA020 work-order lookup. It
                        // takes type ID, model, main-line assembly number and order from the first
                        // row.
                        DataTable dt_EngineRelationship_MA040 = BaseDataSystemMES.newSelectWorkOrder("J07MA020", value);
                        if (dt_EngineRelationship_MA040.Rows.Count > 0)
                        {
                            EngineTypeID = Convert.ToInt32(dt_EngineRelationship_MA040.Rows[0]["机型代码"]);
                            EngineType = dt_EngineRelationship_MA040.Rows[0]["机型号"].ToString();
                            EngineID = dt_EngineRelationship_MA040.Rows[0]["主线总成号"].ToString();
                            OrderForm = dt_EngineRelationship_MA040.Rows[0]["订单号"].ToString();

                            DataTable dt = BaseDataSystemMES.Get_IsBarCodeBackWork(OpName, EngineID);
                            // When the back-work count is 0, the assembly number must also appear
                            // in the station's current main-line order data. A non-zero count
                            // skips that check.
                            if (Convert.ToInt32(dt.Rows[0]["Count"])== 0)
                            {
                                DataTable dtEngineRelationship_MA040 = bizFacade.BaseDataSystemMES.GetMainLineNowWorkOrderData(OpName, EngineID, 0);
                                if (dtEngineRelationship_MA040.Rows.Count == 0)
                                {
                                    SendMessageFun.AsyncSendMessage_Notice(OpName, "当前工位订单可上线条码中不存在此条码，请在当前计划模块中查看！");
                                    bool IsAD = bizFacade.BaseDataSystemMES.Check_BarCodeNGTemp(OpName, 1);
                                    if (IsAD) SendMessageFun.SendInfomation("ShowTipBox", "多次扫描条码失败，请检查扫码位置是否正确！", OpName);
                                    return;
                                        
                                }
                            }
                           
                            // Tag 32 is written false on acceptance and true on each order-based
                            // refusal below. The earlier checks leave it untouched.
                            MIS_BASE.WritePLC(32, OpName, false);//报警
                        }
                        else
                        {
                            MIS_BASE.WritePLC(32, OpName, true);//报警
                            SendMessage.AsyncSendMessage_Notice(OpName, "当前前壳未与装配线订单绑定！请绑定后再进行工作");
                            bool IsAD = bizFacade.BaseDataSystemMES.Check_BarCodeNGTemp(OpName, 1);
                            if (IsAD) SendMessageFun.SendInfomation("ShowTipBox", "多次扫描条码失败，请检查扫码位置是否正确！", OpName);
                            return;
                        }
                    }
                    else
                    {

                        // Other stations do not use the scan for the lookup. The fields come from
                        // the first row of the current order, called with 0 where PartLoad passes
                        // tag 38's reading.
                        DataTable dtEngineRelationship_MA040 = BaseDataSystemMES.GetNowWorkOrderData(OpName, 0);

                        if (dtEngineRelationship_MA040.Rows.Count > 0)
                        {
                            // A 线首是否完成工作 value of 4 refuses any more work on this order.
                            if (Convert.ToInt32(dtEngineRelationship_MA040.Rows[0]["线首是否完成工作"]) == 4)
                            {
                                MIS_BASE.WritePLC(32, OpName, true);//报警
                                SendMessage.AsyncSendMessage_Notice(OpName, "该订单所有总成号已在MA040工作完毕，不允许继续工作，请联系班长进行修改完工状态！");
                                bool IsAD = bizFacade.BaseDataSystemMES.Check_BarCodeNGTemp(OpName, 1);
                                if (IsAD) SendMessageFun.SendInfomation("ShowTipBox", "多次扫描条码失败，请检查扫码位置是否正确！", OpName);
                                return;
                            }
                            EngineTypeID = Convert.ToInt32(dtEngineRelationship_MA040.Rows[0]["机型代码"]);
                            EngineType = dtEngineRelationship_MA040.Rows[0]["零件号"].ToString();
                            EngineID = dtEngineRelationship_MA040.Rows[0]["变速箱总成号"].ToString();
                            OrderForm = dtEngineRelationship_MA040.Rows[0]["订单号"].ToString();
                            MIS_BASE.WritePLC(32, OpName, false);//报警
                        }
                        else
                        {
                            MIS_BASE.WritePLC(32, OpName, true);//报警
                            SendMessage.AsyncSendMessage_Notice(OpName, "该订单已生产完毕或无选中的生产订单，请选择其他订单进行生产！");
                            bool IsAD = bizFacade.BaseDataSystemMES.Check_BarCodeNGTemp(OpName, 1);
                            if (IsAD) SendMessageFun.SendInfomation("ShowTipBox", "多次扫描条码失败，请检查扫码位置是否正确！", OpName);
                            return;
                        }
                    }

                    // Binds the assembly number to the scanned code under the resolved order and
                    // type, then tells the web to refresh its binding list.
                    bizFacade.BaseDataSystemMES.BusPartLine_Add(EngineID, value, OpName, OrderForm, EngineType);
                    IDM_SendMsg.SendMessageFun.SendInfomation("BindRecordRefresh", "1", OpName);
                    MIS_BASE.Write_EngineTypeID_MES(OpName, EngineTypeID);
                    MIS_BASE.Write_EngineType_MES(OpName, EngineType);
                    // J07PA080 writes the looked-up assembly number as the engine ID; every other
                    // station writes the scanned code.
                    if (OpName == "J07PA080")
                    {
                        MIS_BASE.Write_EngineID_MES(OpName, EngineID);
                    }
                    else
                    {
                        MIS_BASE.Write_EngineID_MES(OpName, value);
                    }

                    MIS_BASE.Write_OrderForm_MES(OpName, OrderForm);

                    bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.EngineID_MES, EngineID);
                    bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.EngineType_MES, EngineType.ToString());
                    // Written after every MES field above, so by the time the flag turns true the
                    // fields hold this scan's values. EngineTypeGetOver_PLC clears the flag again
                    // when it handles tag 44.
                    MIS_BASE.Write_EngineTypeGetOver_MES(OpName, true);//ENGINESN通知线体机型确认开始工作

                    SendMessageFun.AsyncSendMessage_Notice(OpName, "扫码完成！");
                    bizFacade.BaseDataSystemMES.Check_BarCodeNGTemp(OpName, 2);
                }
                catch (Exception ex)
                {
                    // Any failure is logged with code 4 and the scan is dropped without a notice.
                    // This includes a lookup that returns no rows and throws at Rows[0].
                    MisDataSaveDate.FuntionMesRead.Alarm_SaveFileLog4Error(4, e, "Fun1059", ex);
                }
            }
        }
        /// <summary>
        /// A value of 1 sets material-verified and tells the web to refresh OrderFormList. Other
        /// values, and conversion errors, are ignored.
        /// </summary>
        private void ConfirmOkGo(object e)
        {
            try
            {
                CustomeEvetnArgs args = (CustomeEvetnArgs)e;
                string OpName = System.Convert.ToString(args.OpName);
                int value = System.Convert.ToInt32(args.TagValue);
                if (value == 1)
                {
                    MIS_BASE.Write_MaterialVerifyOver(OpName, true);
                    IDM_SendMsg.SendMessageFun.SendInfomation("OrderFormList", "1", OpName);
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Serializes engine-type confirmations, so concurrent tag-44 events and ContinueMatch
        /// requests run one at a time.
        /// </summary>
        private object lockBarcodeEngineTypeGetOver = new object();
        /// <summary>
        /// 机型确认上线
        /// </summary>
        /// <param name="e"></param>
        private void EngineTypeGetOver_PLC(object e)
        {
            lock (lockBarcodeEngineTypeGetOver)
            {
                try
                {
                    CustomeEvetnArgs args = (CustomeEvetnArgs)e;
                    string OpName = System.Convert.ToString(args.OpName);
                    // Only a value of 1 starts confirmation; 0 and other numbers do nothing.
                    int value = System.Convert.ToInt32(args.TagValue);
                    if (value == 1)
                    {
                        bool IsOK_ARB = false;
                        // The MES confirm flag raised by Barcode or PartLoad is cleared first,
                        // even when a later check stops the confirmation.
                        MIS_BASE.Write_EngineTypeGetOver_MES(OpName, false);
                        int EngineTypeID_PLC;
                        int PartPallet_Code;
                        string EngineType_PLC;
                        string EngineNumber;
                        int EngineTypeID_MES;
                        string EngineType_MES;
                        string EngineNumber_MES;
                        DataTable dtTemp1 = bizFacade.BaseDataSystemMES.OpNameIsAllowWork(OpName);
                        if (Convert.ToInt32(dtTemp1.Rows[0]["提示类型"]) == 3)
                        {
                            IDM_SendMsg.SendMessageFun.SendInfomation("ShowTipBox", dtTemp1.Rows[0]["提示文本"].ToString(), OpName);
                            return;
                        }

                        // A true reading asks the web for a reset and stops before any comparison.
                        MIS_BASE.Read_QualityData_Read_CF(OpName, out IsOK_ARB);
                        if (IsOK_ARB)
                        {
                            IDM_SendMsg.SendMessageFun.SendInfomation("AskReset", "1", OpName);
                            return;
                        }
                        string MotorNumber_PLC;
                        // The fifth PLC value is compared with the MES motor number, then stored
                        // and passed on as the order form.
                        MIS_BASE.GetEngineTypeFromPLC(OpName, out EngineTypeID_PLC, out EngineType_PLC, out EngineNumber, out PartPallet_Code, out MotorNumber_PLC);//PLC机型
                        string MotorNumber_MES;
                        MIS_BASE.GetEngineTypeFromPLC_MES(OpName, out EngineTypeID_MES, out EngineType_MES, out EngineNumber_MES, out MotorNumber_MES);//MES机型
                        // ID, assembly number, type and motor number must all match exactly. Any
                        // difference sends the mismatch notice and records nothing.
                        if (EngineTypeID_MES == EngineTypeID_PLC && EngineNumber_MES == EngineNumber && EngineType_MES == EngineType_PLC && MotorNumber_MES == MotorNumber_PLC)
                        {
                            // If the PLC type has rows in EngineTypeChange, the whole table is
                            // sent to the web as JSON before anything is recorded.
                            DataTable dt_IsHaveMaterialChange_PLC = bizFacade.BaseDataSystemMES.EngineTypeChange(OpName, EngineType_PLC);
                            if (dt_IsHaveMaterialChange_PLC.Rows.Count > 0)
                            {
                                string eftModal = JsonConvert.SerializeObject(dt_IsHaveMaterialChange_PLC);
                                string Message = "MES|MaterialList_Dif_Resources|" + OpName + "|" + eftModal;
                                SendMessage.AsyncSendMessage(Message);
                            }

                            // The PLC-side values are stored per station, before the shared step
                            // runs, as the confirmed type ID, type, assembly number, order form
                            // and pallet code.
                            bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.EngineTypeID, EngineTypeID_PLC.ToString());
                            bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.EngineType, EngineType_PLC);
                            bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.EngineID, EngineNumber);
                            bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.OrderForm, MotorNumber_PLC);
                            bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.PartPallet_Code, PartPallet_Code.ToString());
                            bizFacade.BaseDataSystemMES.MesServer_Process_EngineTypeOverBQ(OpName);//清除表中的数据
                            SendMessageFun.SendMessage("1235", "1111", OpName);
                            // Hands off to the shared step, which either writes FixAllow or asks
                            // for materials.
                            EngineTypeGetOver_PLC_Work(OpName, EngineTypeID_PLC, EngineType_PLC, EngineNumber, PartPallet_Code, MotorNumber_PLC);

                        }
                        else
                        {
                            SendMessage.AsyncSendMessage_Notice(OpName, "码块RFID机型与MES机型不匹配！");
                        }
                    }
                }
                catch (Exception ex1)
                {
                    // Errors are logged with code 2. The MES flag cleared above stays cleared
                    // after a failure.
                    MisDataSaveDate.FuntionMesRead.Alarm_SaveFileLog4Error(2, e, "Fun1059", ex1);
                }
            }
        }
        /// <summary>
        ///  通过PLC机型确认可上线信号
        /// </summary>
        /// <param name="OpName"></param>
        private void EngineTypeGetOver_PLC_Work_two(string OpName)
        {
            // Runs the shared step straight from the PLC's values, skipping the reset check and
            // the PLC-versus-MES comparison. Reached from WebSubmit's twoWork.
            int EngineTypeID;
            int PartPallet_Code;
            string EngineType;
            string EngineNumber;
            string MotorNumber_PLC;
            MIS_BASE.GetEngineTypeFromPLC(OpName, out EngineTypeID, out EngineType, out EngineNumber, out PartPallet_Code, out MotorNumber_PLC);//PLC机型
            EngineTypeGetOver_PLC_Work(OpName, EngineTypeID, EngineType, EngineNumber, PartPallet_Code, MotorNumber_PLC);
        }
        private void EngineTypeGetOver_PLC_Work_Skip(string OpName)
        {
            // twoWorkSkip sets read-over and material-verified directly, without any confirmation
            // checks.
            MIS_BASE.Write_MesReadOver(OpName, true);
            MIS_BASE.Write_MaterialVerifyOver(OpName, true);
        }
        private void FalseGO(object e)
        {
            try
            {
                CustomeEvetnArgs args = (CustomeEvetnArgs)e;
                string OpName = System.Convert.ToString(args.OpName);
                int value = System.Convert.ToInt32(args.TagValue);
                if (value == 1)
                {
                    MIS_BASE.Write_MaterialVerifyOver(OpName, true);
                    IDM_SendMsg.SendMessageFun.SendInfomation("OrderFormList", "1", OpName);
                }
            }
            catch (Exception ex)
            {
            }
        }
        private void HeartBeat(object e)
        {
            try
            {
                CustomeEvetnArgs args = (CustomeEvetnArgs)e;
                string OpName = System.Convert.ToString(args.OpName);
                int value = System.Convert.ToInt32(args.TagValue);
                if (value == 1)
                {
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Serializes upload handling on this instance, so two tag-19 events cannot record at the
        /// same time.
        /// </summary>
        private object lockMesRead = new object();
        private void MesRead(object e)
        {
            lock (lockMesRead)
            {
                try
                {
                    CustomeEvetnArgs args = (CustomeEvetnArgs)e;
                    string OpName = Convert.ToString(args.OpName);
                    int Value = Convert.ToInt32(args.TagValue);
                    if (Value == 1)
                    {
                        // Tag 38 is read before the upload and later passed to newAddOrderCount.
                        int CopyPermit = Convert.ToInt32(MIS_BASE.ReadPLC(38, OpName));
                        int PartPallet_Code;
                        string EngineNumber;
                        string EngineType;
                        int EngineTypeID;
                        string DriverDescription;                      
                        MIS_BASE.GetEngineTypeFromPLC(OpName, out EngineTypeID, out EngineType, out EngineNumber, out PartPallet_Code, out DriverDescription);
                        // Everything below runs only when Db.UpLoadOpNameInsert returns true.
                        // False sends a save-failed notice and leaves the flags as they were.
                        if (Db.UpLoadOpNameInsert(EngineNumber, EngineTypeID, EngineType, OpName))
                        {
                            // The returned ID ties the recorded data to this upload: it is sent to
                            // the web as '1&ID' and stored by WorkStartInsert.
                            int ID = MisDataSaveDateMesRead.Funtion.MesRead(OpName, Value.ToString(), args.TagID.ToString(), false);
                            MIS_BASE.SendInfomation("ShowTimelyQuality", "1" + "&" + ID.ToString(), OpName);
                            bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.WorkStartOut, DateTime.Now.ToString());//缺陷清零
                            bizFacade.BaseDataSystemMES.Material_Insert(OpName, Value);
                            bizFacade.BaseDataSystemMES.WorkStartInsert(OpName, ID, null);
                            SendMessage.SendActuallyCount(OpName, Value);
                            // Read-over and material-verified are set only after the upload is
                            // stored.
                            MIS_BASE.Write_MesReadOver(OpName, true);

                            MIS_BASE.Write_MaterialVerifyOver(OpName, true);
                            // For J07PA080 with type 2 or 4, the count goes to the main-line
                            // assembly number found for EngineNumber. The lookup's first row is
                            // read, so an empty result throws and is logged with code 3.
                            if (OpName == "J07PA080" && (EngineTypeID == 2 || EngineTypeID == 4))
                            {
                                DataTable dt = BaseDataSystemMES.newSelectWorkOrder(OpName, EngineNumber);
                                bizFacade.BaseDataSystemMES.newAddOrderCount(OpName, dt.Rows[0]["主线总成号"].ToString(), DriverDescription, CopyPermit);
                            }
                            else
                            {
                                bizFacade.BaseDataSystemMES.newAddOrderCount(OpName, EngineNumber, DriverDescription, CopyPermit);
                            }
                            IDM_SendMsg.SendMessageFun.SendInfomation("FlushOverWorkList", "1", OpName);
                        }
                        else
                        {
                            SendMessage.AsyncSendMessage_Notice(OpName, "保存上线数据失败！");
                        }
                    }
                    else
                    {
                        // Any value other than 1 clears the read-over flag.
                        MIS_BASE.Write_MesReadOver(OpName, false);
                    }
                }
                catch (Exception ex1)
                {
                    MisDataSaveDate.FuntionMesRead.Alarm_SaveFileLog4Error(3, e, "Fun1059", ex1);
                }
            }
        }
        private void MesReadOver(object e)
        {
            try
            {
            }
            catch (Exception ex)
            {
            }
        }
        private void MesSaveNowData(object e)
        {
            try
            {
                CustomeEvetnArgs args = (CustomeEvetnArgs)e;
                string OpName = System.Convert.ToString(args.OpName);
                int value = System.Convert.ToInt32(args.TagValue);
                if (value == 1)
                {
                    // With value 1, the current quality data string is forwarded unchanged. Other
                    // values do nothing, and errors are discarded.
                    string eftModal = MisDataSaveDateMesRead.Funtion.GetRealTimeQualityData(OpName);
                    SendMessage.AsyncSendMessage("MES|ShowTimelyQuality_Resources|" + OpName + "|" + eftModal);
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Handles tag 43. A value of 1 clears several tags and checks the station's current order;
        /// any other value clears the same five flags as WorkStart.
        /// </summary>
        private void PartLoad(object e)
        {
            try
            {
                CustomeEvetnArgs args = (CustomeEvetnArgs)e;
                string OpName = Convert.ToString(args.OpName);
                int TagValue = Convert.ToInt32(args.TagValue);
                if (TagValue == 1)
                {
                    // Tags 115, 95, 96 and 97 are zeroed and 98 is emptied before the order check,
                    // so they are cleared even when the order is refused.
                    MIS_BASE.Write_TagTypeID(115, OpName, 0);

                    MIS_BASE.Write_TagTypeID(95, OpName, 0);
                    MIS_BASE.Write_TagTypeID(96, OpName, 0);
                    MIS_BASE.Write_TagTypeID(97, OpName, 0);
                    MIS_BASE.Write_TagTypeID(98, OpName, "");
                    int EngineTypeID;
                    string EngineType;
                    string EngineNumber;
                    string OrderForm;

                    int CopyPermit = Convert.ToInt32(MIS_BASE.ReadPLC(38, OpName));

                    // Unlike Barcode, which passes 0, the tag 38 reading is passed to the order
                    // lookup.
                    DataTable dtEngineRelationship_MA040 = bizFacade.BaseDataSystemMES.GetNowWorkOrderData(OpName, CopyPermit);

                    if (dtEngineRelationship_MA040.Rows.Count > 0)
                    {
                        if (Convert.ToInt32(dtEngineRelationship_MA040.Rows[0]["线首是否完成工作"]) == 4)
                        {
                            MIS_BASE.WritePLC(32, OpName, true);//报警
                            SendMessage.AsyncSendMessage_Notice(OpName, "该订单所有总成号已在MA040工作完毕，不允许继续工作，请联系班长进行修改完工状态！");
                            return;
                        }
                        EngineTypeID = Convert.ToInt32(dtEngineRelationship_MA040.Rows[0]["机型代码"]);
                        EngineType = dtEngineRelationship_MA040.Rows[0]["零件号"].ToString();
                        EngineNumber = dtEngineRelationship_MA040.Rows[0]["变速箱总成号"].ToString();
                        OrderForm = dtEngineRelationship_MA040.Rows[0]["订单号"].ToString();
                        MIS_BASE.WritePLC(32, OpName, false);//报警
                        // Only J07PA070 with type ID 4 or 8 writes the MES fields and raises the
                        // MES confirm flag here. Other stations get only the tag 32 update.
                        if (OpName == "J07PA070" && (EngineTypeID == 4 || EngineTypeID == 8))
                        {
                            MIS_BASE.Write_EngineTypeID_MES(OpName, EngineTypeID);
                            MIS_BASE.Write_EngineType_MES(OpName, EngineType);
                            MIS_BASE.Write_EngineID_MES(OpName, EngineNumber);
                            MIS_BASE.Write_OrderForm_MES(OpName, OrderForm);
                            bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.EngineID_MES, EngineNumber);
                            bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.EngineType_MES, EngineType.ToString());
                            MIS_BASE.Write_EngineTypeGetOver_MES(OpName, true);//ENGINESN通知线体机型确认开始工作
                        }
                    }
                    else
                    {
                        MIS_BASE.WritePLC(32, OpName, true);//报警
                        SendMessage.AsyncSendMessage_Notice(OpName, "该订单已生产完毕或无选中的生产订单，请选择其他订单进行生产！");
                        return;
                    }
                }
                else
                {
                    // Matches WorkStart's reset: the stop time is recorded and read-over,
                    // ConfirmOkGo, FixAllow, the MES confirm flag and material-verified are all
                    // cleared.
                    bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.WorkStartOut, DateTime.Now.ToString());
                    MIS_BASE.Write_MesReadOver(OpName, false);
                    MIS_BASE.Write_ConfirmOkGo(OpName, false);
                    MIS_BASE.Write_FixAllow(OpName, false);
                    MIS_BASE.Write_EngineTypeGetOver_MES(OpName, false);//信号清零
                    MIS_BASE.Write_MaterialVerifyOver(OpName, false);
                }



            }
            catch (Exception ex1)
            {
                // Failures are logged with code 1; the refusal branches above return without
                // logging.
                MisDataSaveDate.FuntionMesRead.Alarm_SaveFileLog4Error(1, e, "Fun1059", ex1);
            }
        }
        /// <summary>
        /// Runs a web command that arrives through FunWork's WEB branch, with TagValue shaped
        /// 'command|value'. Commands match case-sensitively and unknown ones do nothing. Any
        /// exception not caught inside a case is logged through Alarm_SystemError.
        /// </summary>
        private void WebSubmit(object e)
        {
            try
            {
                CustomeEvetnArgs args = (CustomeEvetnArgs)e;
                string OpName = Convert.ToString(args.OpName);
                string Message = Convert.ToString(args.TagValue);
                string OpName_EngineGetOver_PLC = "";
                string SN = "";

                string[] strSplit = Message.Split('|');
                // Exactly one '|' is required; none, or more than one, drops the request.
                if (strSplit.Length != 2) //判断关键字详细内容是否存在是否只有两个分割
                {
                    return;
                }
                string Command = strSplit[0].ToString();
                string value = strSplit[1].ToString();
                // Paracount counts the '&'-separated parameters. Single-value commands return when
                // it is above 1, so 'Barcode|A&B' is ignored.
                string[] valuess = value.Split('&');
                int Paracount = valuess.Length;
                if (MIS_BASE.hashtable_EngineGetOver_EngineTypeID == null)
                {
                    MIS_BASE.InitHashtable_MesServerCode();
                }
                // SN is the station's last confirmed engine ID from the shared hashtable, or empty
                // when the station has no entry.
                if (MIS_BASE.hashtable_EngineGetOver_EngineID.ContainsKey(OpName))
                {
                    SN = MIS_BASE.hashtable_EngineGetOver_EngineID[OpName].ToString();
                }
                if (MIS_BASE.hashtable_OpNameRepair == null)
                {
                    MIS_BASE.InitHashtable_MesServerCode();
                }
                // Stations without a repair mapping leave this empty, so PartPalletGoOver and
                // PalletGO then pass an empty station name.
                if (MIS_BASE.hashtable_OpNameRepair.ContainsKey(OpName))
                {
                    OpName_EngineGetOver_PLC = MIS_BASE.hashtable_OpNameRepair[OpName].ToString();
                }
                // Newargs carries the raw value on to commands that requeue a handler.
                DoWhatPlc.CustomeEvetnArgs Newargs = new CustomeEvetnArgs();
                Newargs.OpName = OpName;
                Newargs.TagValue = value;
                switch (Command)
                {
                    case "Barcode":
                        if (Paracount > 1) { return; }
                        Newargs.OpName = OpName;
                        Newargs.TagValue = value;
                        this.fun_Barcode(Newargs);
                        break;
                    case "ConfirmOkGo":
                        // Clears any NG record for SN, then pulses ConfirmOkGo for one second
                        // while FalseGO is held false, so this path never sets both together. The
                        // sleep blocks this thread-pool worker.
                        bizFacade.BaseDataSystemMES.BaseData_tagTable_Engine_IsNG_Delete(OpName, SN);
                        MIS_BASE.Write_ConfirmOkGo(OpName, true);//物料齐套确认
                        MIS_BASE.Write_FalseGO(OpName, false);
                        Thread.Sleep(1000);
                        MIS_BASE.Write_ConfirmOkGo(OpName, false);
                        break;
                    case "FalseGO":
                        // The reverse pulse: FalseGO is true for one second while ConfirmOkGo is
                        // cleared.
                        bizFacade.BaseDataSystemMES.BaseData_tagTable_Engine_IsNG_Delete(OpName, SN);
                        MIS_BASE.Write_FalseGO(OpName, true);//不允许上线
                        MIS_BASE.Write_ConfirmOkGo(OpName, false);
                        Thread.Sleep(1000);
                        MIS_BASE.Write_FalseGO(OpName, false);
                        break;
                    case "NgGO":
                        // Same pulse as FalseGO, but an NG record for SN is inserted instead of
                        // deleted.
                        bizFacade.BaseDataSystemMES.BaseData_tagTable_Engine_IsNG_Insert(OpName, SN, "", "");
                        MIS_BASE.Write_FalseGO(OpName, true);//不允许上线
                        MIS_BASE.Write_ConfirmOkGo(OpName, false);
                        Thread.Sleep(1000);
                        MIS_BASE.Write_FalseGO(OpName, false);
                        break;
                    case "OnLineState":
                        try
                        {

                            if (Paracount > 1) { return; }
                            // Numbers up to 2, negatives included, are stored and written to the
                            // PLC; 2 and 0 also post notices. For example, '1' updates silently
                            // and '3' is ignored. A non-numeric value is caught here and ends the
                            // command.
                            int IsOnLine = Convert.ToInt32(value);

                            if (IsOnLine <= 2)
                            {
                                bizFacade.BaseDataSystemMES.IsOnLine_Update(OpName, value.ToString());
                                MIS_BASE.Write_OnLineState(OpName, Convert.ToInt32(value));
                                if (IsOnLine == 2)
                                {
                                    SendMessage.AsyncSendMessage_Notice(OpName, "屏蔽MES！");
                                }
                                if (IsOnLine == 0)
                                {
                                    SendMessage.AsyncSendMessage_Notice(OpName, "启用MES！");
                                }
                            }
                        }
                        catch
                        {

                        }
                        break;
                    case "Reset":
                        // Reset and SetMoby run the same clearing sequence.
                        SetMoby(OpName);
                        break;
                    case "FixAllow":
                        break;
                    case "IsAutoGetEngineID":
                        if (Paracount > 1) { return; }
                        MIS_BASE.Write_IsAutoGetEngineID(OpName, Convert.ToInt32(value));
                        break;
                    case "PartPalletGoOver"://线下缺陷料盘确认“继续看方”
                        // Both writes go to the mapped repair station, not to the sending station.
                        MIS_BASE.Write_RepairUpline_MES(OpName_EngineGetOver_PLC, true);
                        MIS_BASE.Write_MaterialVerifyOver(OpName_EngineGetOver_PLC, true);
                        break;
                    case "SetMoby":
                        SetMoby(OpName);
                        break;
                    case "RepairUplineMES":
                        MIS_BASE.Write_RepairUpline_MES(OpName, true);
                        break;
                    case "CancelRepair":
                        //用于取消补焊
                        break;
                    case "PartPalletCode":
                        //用于工位过滤后发送值给web并且平板机盘动画
                        break;
                    case "WritePartPalletCode":
                        if (Paracount > 1) { return; }
                        // A non-numeric value throws, and the outer catch logs it.
                        MIS_BASE.Write_PalletCode(OpName, Convert.ToInt32(value));
                        break;
                    case "Normal":
                        // Normal and UnNormal are written as a complementary pair, so after either
                        // command exactly one of them is 1.
                        MIS_BASE.Write_Normal(OpName, 1);
                        MIS_BASE.Write_UnNormal(OpName, 0);
                        break;
                    case "UnNormal":
                        MIS_BASE.Write_Normal(OpName, 0);
                        MIS_BASE.Write_UnNormal(OpName, 1);
                        break;
                    case "ResetDevice":
                        // One-second device reset pulse, the same one that ends SetMoby.
                        MIS_BASE.Write_ResetDevice(OpName, true);
                        Thread.Sleep(1000);
                        MIS_BASE.Write_ResetDevice(OpName, false);
                        break;
                    case "IsNeedRepaire":
                        // 1 marks the pallet with info 3, confirms the pallet update and reruns
                        // the shared confirmation from stored data. 0 only sets material-verified,
                        // and other numbers do nothing.
                        if (Convert.ToInt32(value) == 1)
                        {
                            MIS_BASE.Write_PalletInfo(OpName, 3);
                            MIS_BASE.Write_UpdatePalletOK(OpName, true);
                            IsNeedRepaire_OK(OpName);
                        }
                        else if (Convert.ToInt32(value) == 0)
                        {
                            MIS_BASE.Write_MaterialVerifyOver(OpName, true);
                        }
                        break;
                    case "ForceMatch":
                        if (Convert.ToInt32(value) == 1)
                        {
                            ForceMatch(OpName);
                        }
                        break;
                    case "PalletGO":
                        if (Convert.ToInt32(value) == 1)
                        {
                            // With value 1, material-verified is set on the mapped repair station.
                            MIS_BASE.Write_MaterialVerifyOver(OpName_EngineGetOver_PLC, true);
                        }
                        break;
                    case "ContinueMatch":
                        // Records quality verification as passed, then queues the tag-44 handler
                        // with this value. Confirmation therefore proceeds only when value is '1'.
                        bizFacade.BaseDataSystemMES.QualityVerifyStatus_Hash_Write(OpName, true);
                        fun_EngineTypeGetOverPLC(Newargs);
                        break;
                    case "IniSingalToWeb":
                        InitializeSingalToWeb(OpName);
                        break;
                    case "twoWorkSkip":
                        EngineTypeGetOver_PLC_Work_Skip(OpName);
                        break;
                    case "twoWork":
                        EngineTypeGetOver_PLC_Work_two(OpName);
                        break;
                    case "FaultBackWork":      //20180410  给plc发信号代表故障补作业         
                        // One-second pulse on tag 33.
                        MIS_BASE.WritePLC(33, OpName, true);
                        Thread.Sleep(1000);
                        MIS_BASE.WritePLC(33, OpName, false);
                        break;
                    case "remedyWork":          //20180416     线上工位补作业
                        // value must contain at least one '&'. 'A&B' writes A to tag 77 and B to
                        // tag 88 and sets tag 30. Without '&', indexing [1] throws and the outer
                        // catch logs it.
                        string[] cardNumBack = value.ToString().Split('&');
                        string cardNum_Cod = cardNumBack[0];
                        string cardNum_Rot = cardNumBack[1];
                        MIS_BASE.WritePLC(77, OpName, cardNum_Cod);
                        MIS_BASE.WritePLC(88, OpName, cardNum_Rot);
                        MIS_BASE.WritePLC(30, OpName, true);
                        break;
                    case "remedyWorkEnd":          //20180416     线上工位补作业结束
                        // Undoes remedyWork. FunWork's tag-30 case does the same zeroing of 77 and
                        // 88 when the PLC reports tag 30 as 0.
                        MIS_BASE.WritePLC(77, OpName, 0);
                        MIS_BASE.WritePLC(88, OpName, 0);
                        MIS_BASE.WritePLC(30, OpName, false);
                        break;
                    case "closeWebWindow":    //20180618     更改登录状态信息
                        // The stored login state is what InitializeSingalToWeb later writes back
                        // to tag 54.
                        bizFacade.BaseDataSystemMES.Set_TempData(OpName, "登陆状态", value);
                        MIS_BASE.WritePLC(54, OpName, false);
                        break;
                    case "SkipDiskBearing":    //20180620    白名单功能
                        // One-second pulse on tag 32, the tag the order checks set when they
                        // refuse.
                        MIS_BASE.WritePLC(32, OpName, true);
                        Thread.Sleep(1000);
                        MIS_BASE.WritePLC(32, OpName, false);
                        break;
                    case "QuitEngineTypeCheck":
                        // Here value is treated as an engine type. When it has rows, the JSON is
                        // sent to the web and stored as the station's EngineType record in place
                        // of a type name. The stored EngineID is then emptied and the web is
                        // signalled. With no rows nothing changes.
                        DataTable dt_IsHaveMaterialChange = bizFacade.BaseDataSystemMES.EngineTypeChange(OpName, value);
                        if (dt_IsHaveMaterialChange.Rows.Count > 0)
                        {
                            string eftModal = JsonConvert.SerializeObject(dt_IsHaveMaterialChange);
                            string sendMessage = "MES|MaterialList_Dif_Resources|" + OpName + "|" + eftModal;
                            SendMessage.AsyncSendMessage(sendMessage);

                            bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.EngineType, eftModal);
                            bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.EngineID, "");
                            SendMessageFun.SendMessage("5", "1", OpName);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                MisDataSaveDate.FuntionMesRead.Alarm_SystemError("Fun1059", ex);
            }
        }
        /// <summary>
        /// Clears the station's stored MES data in the PLC and the database, notifies the web and
        /// pulses a device reset. Exceptions are discarded, so a failure partway through leaves the
        /// earlier steps applied.
        /// </summary>
        private void SetMoby(string OpName)
        {
            try
            {
                MIS_BASE.Write_ClearMesMoby(OpName);//缺陷清零
                bizFacade.BaseDataSystemMES.MesServer_Process_EngineTypeOver(OpName);//清除表中的数据
                SendMessageFun.SendMessage("5123", "1111", OpName);
                MIS_BASE.Write_ResetDevice(OpName, true);
                Thread.Sleep(1000);
                MIS_BASE.Write_ResetDevice(OpName, false);
            }
            catch
            {

            }
        }
        /// <summary>
        /// 重新初始化
        /// </summary>
        /// <param name="OpName"></param>
        private void InitializeSingalToWeb(string Opname)
        {
            // Replays the station's current state to a web client that reinitializes. It restores
            // tag 54 from the stored login state, reloads the file and picture views, and resends
            // codes, alarms, PLC status and any flags that are currently true.
            DataTable dataTableOnlyUpline;
            bizFacade.BaseDataSystemMES.Get_TempData(Opname, "登陆状态", out dataTableOnlyUpline);
            // Without a stored row, tag 54 is left unchanged.
            if (dataTableOnlyUpline.Rows.Count > 0) MIS_BASE.WritePLC(54, Opname, dataTableOnlyUpline.Rows[0]["数值"]);
            bool isReadWorkStart;
            bool EngineTypeGetOverPLC;
            bool FixAllow;
            bool MaterialVerifyOver;
            // Sends ProcessList, PicShow and ShowMoby, each with '1', through the character-code
            // sender.
            Sendmessage("135", "1111", Opname);
            MIS_BASE.Read_WorkStart(Opname, out isReadWorkStart);
            string CodeNumber_MES;
            MIS_BASE.Read_TagTypeID(125, Opname, out CodeNumber_MES);
            // '0' counts as no code, so nothing is sent for it; tag 126 below is handled the same
            // way.
            if (CodeNumber_MES != "0")
            {
                SendMessageFun.SendInfomation("CodeNumber", CodeNumber_MES, Opname);
            }
            string OnlineOperator_MES;
            MIS_BASE.Read_TagTypeID(126, Opname, out OnlineOperator_MES);
            if (OnlineOperator_MES != "0")
            {
                SendMessageFun.SendInfomation("CodeNumberWorkNumber", OnlineOperator_MES, Opname);
            }
            MesServerFunctions.send_mes.ShowMoby_FirstOpName(Opname);
            MesServerFunctions.send_mes.PicShow_FirstOpName(Opname);
            MesServerFunctions.send_mes.ProcessList_FirstOpName(Opname);
            MesServerFunctions.send_mes.MaterialList_FirstOpName(Opname);
            InitAlarm(Opname);
            string PlcStatus;
            MIS_BASE.Read_TagTypeID(63, Opname, out PlcStatus);
            // A non-numeric status throws. This method has no try, so WebSubmit's catch logs it
            // and the remaining steps are skipped.
            if (Convert.ToInt32(PlcStatus) == 0)
            {
                IDM_SendMsg.SendMessageFun.SendInfomation("PlcStatus", "0", Opname);
            }
            else
            {
                IDM_SendMsg.SendMessageFun.SendInfomation("PlcStatus", "1", Opname);
            }
            // Only flags that read true are sent, as '1'. False flags send no clearing message.
            if (isReadWorkStart)
            {
                IDM_SendMsg.SendMessageFun.SendInfomation("WorkStart", Convert.ToString(Convert.ToInt32(isReadWorkStart)), Opname);
            }
            MIS_BASE.Read_EngineGetOver_PLC(Opname, out EngineTypeGetOverPLC);
            if (EngineTypeGetOverPLC)
            {
                IDM_SendMsg.SendMessageFun.SendInfomation("EngineTypeGetOverPLC", Convert.ToString(Convert.ToInt32(EngineTypeGetOverPLC)), Opname);
            }
            MIS_BASE.Read_FixAllow(Opname, out FixAllow);
            if (FixAllow)
            {
                IDM_SendMsg.SendMessageFun.SendInfomation("FixAllow", Convert.ToString(Convert.ToInt32(FixAllow)), Opname);
            }
            MIS_BASE.Read_MaterialVerifyOver(Opname, out MaterialVerifyOver);
            if (MaterialVerifyOver)
            {
                IDM_SendMsg.SendMessageFun.SendInfomation("MaterialVerifyOver", Convert.ToString(Convert.ToInt32(MaterialVerifyOver)), Opname);
            }
        }
        /// <summary>
        /// 发送消息通知web端
        /// </summary>
        /// <param name="OpName"></param>
        /// <param name="tagValue"></param>
        /// <param name="Command"></param>
        private void sendmessage(string OpName, int tagValue, string Command)
        {
            string Message;
            string value = tagValue.ToString();
            // For example, ('S1', 0, 'Match') gives 'MES|Match|S1|0'.
            Message = "MES|" + Command + "|" + OpName + "|" + value;
            SendMessageFun.AsyncSendMessage(Message);
        }

        private void InitAlarm(string Opname)
        {
            System.Collections.Hashtable hash;
            MisDataSaveDate.FuntionMesRead.Alarm_InitAlarm_Send(Opname, out hash);
            // Hashtable enumeration order is unspecified, so alarms may be resent in any order.
            foreach (DictionaryEntry de in hash)
            {
                string Num = de.Key.ToString();
                string Value = de.Value.ToString();
                MisDataSaveDate.FuntionMesRead.Send_AlarmMsg(Num, Value);
            }
        }
        private void IsOk(object e)
        {
            try
            {
                CustomeEvetnArgs args = (CustomeEvetnArgs)e;
                string OpName = System.Convert.ToString(args.OpName);
                int value = System.Convert.ToInt32(args.TagValue);
                int QualityMask;
                MIS_BASE.Read_QualityMask(OpName, out QualityMask);
                // Any mask other than exactly 1 is reported as 0, so 2 becomes 0. The event value
                // must still be numeric, or the catch discards the call.
                if (QualityMask == 1)
                {
                    QualityMask = 1;
                }
                else
                {
                    QualityMask = 0;
                }
                string Message = "MES|QualityMask|" + OpName + "|" + QualityMask.ToString();
                SendMessage.AsyncSendMessage(Message);
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// 工作开始信号处理 功能： 
        /// </summary>
        /// <param name="e"></param>
        private void WorkStart(object e)
        {
            // Handles tag 2. A value of 1 does nothing; any other number clears the five flags and
            // records the stop time. This handler has no try, so a conversion or write failure
            // escapes the thread-pool work item.
            CustomeEvetnArgs args = (CustomeEvetnArgs)e;
            string OpName = System.Convert.ToString(args.OpName);
            int value = System.Convert.ToInt32(args.TagValue);
            if (value == 1)
            {
                return;
            }
            bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.WorkStartOut, DateTime.Now.ToString());//缺陷清零
            MIS_BASE.Write_MesReadOver(OpName, false);//反信号
            MIS_BASE.Write_ConfirmOkGo(OpName, false);//反信号
            MIS_BASE.Write_FixAllow(OpName, false);
            MIS_BASE.Write_EngineTypeGetOver_MES(OpName, false);//信号清零
            MIS_BASE.Write_MaterialVerifyOver(OpName, false);
        }
    }
}
