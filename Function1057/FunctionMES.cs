/*
 * Takes one incoming command message for a station, routes it by its source (barcode, web page or
 * PLC), and queues the matching handler on the thread pool. The handlers read and write PLC tags
 * through MesServerWork.MIS_BASE, store data through bizFacade.BaseDataSystemMES, and report to
 * the web side with messages shaped "MES|command|station|value". FunWork is the single entry
 * point: it parses and dispatches under a lock, and the queued handlers then run concurrently with
 * each other. Every queued handler that has a body wraps its work in try/catch, so a failure is
 * logged or dropped rather than thrown to the pool. State is shared only through PLC flags
 * (FixAllow, MaterialVerifyOver, MesReadOver, ConfirmOkGo, EngineTypeGetOver) and per-station MOBY
 * records. Barcode treats a scan as the workpiece serial while the PLC's engine-type-over flag is
 * clear, and as a material code once it is set; WorkStart with a value of zero or less clears the
 * flags the other handlers set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using DoWhatPlc;
using MesDataFunction;
using MisDataSaveDate;
using MisDataSaveDateMesRead;
using MIS_BASE;
using MIS_MesFuntion;
using MIS_MOBY_Function;
using MesServerWork;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MesServerFunctions
{
    /// <summary>
    /// Apart from the lock object, the class has no fields. All station state lives in PLC tags,
    /// database rows and the MIS_BASE hashtables, so the handlers see each other's results only
    /// through those stores.
    /// </summary>
    public class FunctionMES
    {
        #region 解析消息
        /// <summary>
        /// Lock object for FunWork. It starts as null and is created on first use by the
        /// CompareExchange in FunWork, not in a constructor.
        /// </summary>
        private object lockFunWork;        
        /// <summary>
        /// Expects the parsed message to have at least four parts: source, command, station name
        /// and value. FunWork has no try/catch, so a short message or bad PLC JSON throws out to
        /// the caller.
        /// </summary>
        public void FunWork(string recData)
        {
            // CompareExchange stores a new object only while the field is still null. Concurrent
            // first calls therefore all end up locking the same instance, and the extra objects
            // made by the losing threads are discarded.
            Interlocked.CompareExchange(ref lockFunWork, new object(), null);
            // The lock covers only parsing and dispatch. The handlers are queued to the thread
            // pool, so they run after the lock is released and are not serialized by it.
            lock (lockFunWork)
            {
                // Indexes 0 to 3 are read below. A list with fewer than four entries causes an
                // ArgumentOutOfRangeException here, before any handler is queued.
                List<string> strList = MessageText.GetCmdStringList(recData);
                string source = strList[0].ToString(); //命令分类      
                string Command = strList[1].ToString();
                string opName = strList[2].ToString();
                string tagValue = strList[3].ToString();
                CustomeEvetnArgs e = new CustomeEvetnArgs();
                // A source other than the three listed is ignored without any reply.
                switch (source)
                {
                    case "BarCode":
                        e.OpName = (object)opName;
                        e.TagValue = (object)tagValue;
                        this.fun_Barcode(e);
                        break;
                    case "WEB":
                        e.OpName = (object)opName;
                        // Packs the command into the value so WebSubmit can recover it. For
                        // example, command "OnLineState" with value "2" becomes "OnLineState|2",
                        // which WebSubmit splits back on '|'.
                        e.TagValue = (object)(Command + "|" + tagValue);
                        this.fun_WebSubmit(e);
                        break;
                    case "PLC":
                        // For PLC messages the fourth part is JSON for a whole CustomeEvetnArgs,
                        // and it replaces e. OpName, TagValue, TagTypeCodeID and TagID all come
                        // from that JSON. The station name taken from the message is used only by
                        // case "63".
                        e = JsonConvert.DeserializeObject<CustomeEvetnArgs>(tagValue);
                        string tagValueText;
                        // Normalizes boolean tag values case-insensitively, so "True" becomes "1"
                        // and "false" becomes "0". The handlers call Convert.ToInt32 on TagValue,
                        // which would throw a FormatException on the text "True".
                        switch (e.TagValue.ToString().ToLower())
                        {
                            case "false":
                                tagValueText = "0";
                                break;
                            case "true":
                                tagValueText = "1";
                                break;
                            default:
                                tagValueText = e.TagValue.ToString();
                                break;
                        }
                        e.TagValue = (object)tagValueText;
                        // The tag type code picks the handler. Codes not listed are ignored. Codes
                        // 63, 125 and 126 are answered inline on the calling thread; all others
                        // are queued.
                        switch (e.TagTypeCodeID.ToString())
                        {
                            case "2":
                                this.fun_WorkStart(e);
                                break;
                            case "19":
                                this.fun_MesRead(e);
                                break;
                            case "20":
                                this.fun_MesReadOver(e);
                                break;
                            case "22":
                                this.fun_IsOk(e);
                                break;
                            case "44":
                                this.fun_EngineTypeGetOverPLC(e);
                                break;
                            case "51":
                                this.fun_ConfirmOkGo(e);
                                break;
                            case "8":
                                this.fun_FalseGo(e);
                                break;
                            case "65":
                                this.fun_MesSaveNowData(e);
                                break;
                            case "63":
                                string tagTypeCodeID;
                                // Re-reads tag type 63 for the station instead of using
                                // e.TagValue. A result of 0 is reported as PlcStatus "0" and any
                                // other number as "1". A non-numeric result throws out of FunWork.
                                MesServerWork.MIS_BASE.Read_TagTypeID(63, opName, out tagTypeCodeID);
                                if (Convert.ToInt32(tagTypeCodeID) == 0)
                                {
                                    SendMessageFun.SendInfomation("PlcStatus", "0", opName);
                                    break;
                                }
                                SendMessageFun.SendInfomation("PlcStatus", "1", opName);
                                break;
                            case "125":
                                // Forwards the tag value unchanged to the web page.
                                // InitializeSingalToWeb sends the same two commands, but skips
                                // them when the value is "0".
                                SendMessageFun.SendInfomation("CodeNumber", e.TagValue.ToString(), opName);
                                break;
                            case "126":
                                SendMessageFun.SendInfomation("CodeNumberWorkNumber", e.TagValue.ToString(), opName);
                                break;
                        }
                        break;
                }
            }

        }

        /// <summary>
        /// Each fun_ wrapper only queues its handler with the event args and returns at once. Two
        /// queued handlers for the same station can therefore run at the same time, in either
        /// order.
        /// </summary>
        public void fun_Barcode(CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(Barcode), e);
        }
        public void fun_EngineTypeGetOverPLC(CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(EngineTypeGetOver_PLC), e);
        }
        public void fun_HeartBeatMIS(CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(HeartBeat), e);
        }
        public void fun_ConfirmOkGo(CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(ConfirmOkGo), e);
        }
        public void fun_FalseGo(CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(FalseGO), e);
        }
        public void fun_MesRead(CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(MesRead), e);
        }
        public void fun_MesReadOver(CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(MesReadOver), e);
        }
        public void fun_WorkStart(CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(WorkStart), e);
        }
        public void fun_WebSubmit(CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(WebSubmit), e);
        }
        public void fun_IsOk(CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(IsOk), e);
        }
        public void fun_MesSaveNowData(CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(MesSaveNowData), e);
        }
        #endregion

        #region 发送消息
        /// <summary>
        /// Returns whatever MIS_BASE.asyncSendMessage returns for the fully built message text.
        /// Callers here either keep that result or drop it.
        /// </summary>
        private string AsyncSendMessage(string Message)
        {
            return MesServerWork.MIS_BASE.asyncSendMessage(Message);
        }
        /// <summary>
        /// The notice row is inserted before the "MES|Notice|station|1" message is sent. When the
        /// web side queries after receiving the message, the row is already stored.
        /// </summary>
        private void AsyncSendMessage_Notice(string opname, string notice)
        {
            //储存提示消息到数据库
            bizFacade.BaseDataSystemMES.Web_Notice_Insert(opname, notice);
            //将MES|Notice|opname|1发送至web端，要求web端查询数据
            string Message_Web_End = "MES|Notice|" + opname + "|" + 1;
            MesServerWork.MIS_BASE.asyncSendMessage(Message_Web_End);
        }
        private void asyncSendMessageToMark(string Message)
        {
            string cc = Message;
        }
        private void asyncSendMessageLED(string OpName)
        {
            string Message = "MIS" + "|"
                            + OpName + "|"
                            + "0" + "|"
                            + "1";
        }
        #endregion

        #region 发送
        /// <summary>
        /// Pairs each character of MessageNumm with the character at the same index of Value. For
        /// example, ("5123", "1111") sends ShowMoby, ProcessList, MaterialList and PicShow, each
        /// with value "1". Value must be at least as long as MessageNumm or the indexing throws;
        /// any extra characters in Value are ignored.
        /// </summary>
        private void Sendmessage(string MessageNumm, string Value, string OpName)
        {
            for (int i = 0; i < MessageNumm.Length; i++)
            {
                // Each Value character is sent as a one-character string, so every command in a
                // batch carries a single-digit value. The string results of the char overload are
                // dropped here.
                Sendmessage(MessageNumm[i], Value[i].ToString(), OpName);
            }
        }
        /// <summary>
        /// Maps one code character to a web command and sends "MES|command|station|value". Digits
        /// '1' to '7', '9' and the letter 'a' are mapped. Any other character leaves the result as
        /// the empty string and sends nothing.
        /// </summary>
        private string Sendmessage(char Num, string Value, string OpName)
        {
            string Message;
            string AsyncSendMessageCopy = "";
            switch (Num)
            {
                case '1'://流程相关
                    {
                        Message = "MES" + "|" + "ProcessList" + "|" + OpName + "|" + Value;
                        AsyncSendMessageCopy = AsyncSendMessage(Message);
                        break;
                    }
                case '2'://物料配置
                    {
                        Message = "MES" + "|" + "MaterialList" + "|" + OpName + "|" + Value;
                        AsyncSendMessageCopy = AsyncSendMessage(Message);
                        break;
                    }
                case '3'://图片索引
                    {
                        Message = "MES" + "|" + "PicShow" + "|" + OpName + "|" + Value;
                        AsyncSendMessageCopy = AsyncSendMessage(Message);
                        break;
                    }
                case '4'://订单号显示
                    {
                        Message = "MES" + "|" + "OrderFormList" + "|" + OpName + "|" + Value;
                        AsyncSendMessage(Message);
                        break;
                    }
                case '5'://无感条码显示
                    {
                        Message = "MES" + "|" + "ShowMoby" + "|" + OpName + "|" + Value;
                        AsyncSendMessageCopy = AsyncSendMessage(Message);
                        break;
                    }
                case '6'://物料的位置
                    {
                        Message = "MES" + "|" + "MaterialCheckPosition" + "|" + OpName + "|" + Value;
                        AsyncSendMessageCopy = AsyncSendMessage(Message);
                        break;
                    }
                case '7'://上料开始
                    {
                        Message = "MES" + "|" + "WorkStart" + "|" + OpName + "|" + Value;
                        AsyncSendMessageCopy = AsyncSendMessage(Message);
                        break;
                    }
                // Code '8' is accepted but sends no message.
                case '8'://查看质量数据
                    {
                        break;
                    }
                case '9'://确认良品放行工位状态
                    {
                        Message = "MES" + "|" + "ConfirmOkGo" + "|" + OpName + "|" + Value;
                        AsyncSendMessageCopy = AsyncSendMessage(Message);
                        break;
                    }
                case 'a'://MES读取变速器动态体号
                    {
                        Message = "MES" + "|" + "FixAllow" + "|" + OpName + "|" + Value;
                        AsyncSendMessageCopy = AsyncSendMessage(Message);
                        break;
                    }

            }
            // This is the send result for the mapped command. It stays the empty string for '4',
            // for '8' and for unmapped characters.
            return AsyncSendMessageCopy;
        }
        /// <summary>
        /// The parameters arrive as Value then OpName, but the message puts the station before the
        /// value. For example, ("WorkStart", "1", "OP10") gives "MES|WorkStart|OP10|1".
        /// </summary>
        private string SendInfomation(string Command, string Value, string OpName)
        {
            string Message = "MES" + "|" + Command + "|" + OpName + "|" + Value;
            return AsyncSendMessage(Message);
        }



        /// <summary>
        /// Acts only when tagValue is 0; any other value does nothing. The two counts from
        /// OpNameCount_New are sent joined by '&amp;', for example "12&amp;3". Any exception from
        /// the lookup or the send is swallowed.
        /// </summary>
        private void SendActuallyCount(string OpName, int tagValue)
        {
            if (tagValue == 0)
            {
                try
                {
                    int a;
                    int b;
                    bizFacade.BaseDataSystemMES.OpNameCount_New(OpName, out a, out b);
                    string Message = "MES" + "|" + "ActuallyCount" + "|" + OpName + "|" + a.ToString() + "&" + b.ToString();
                    AsyncSendMessage(Message);
                }
                catch (Exception)
                {
                }

            }
        }
        #endregion
        #region EngineTypeCheckNeeded
        /// <summary>
        /// Reloads the workpiece data that was stored in the station's MOBY record and replays it
        /// through EngineTypeGetOver_PLC_Work. The web "IsNeedRepaire" command uses it when the
        /// value is 1.
        /// </summary>
        private void IsNeedRepaire_OK(string OpName)
        {
            string OrderForm = "";
            int EngineTypeID;
            string EngineType = "";
            string EngineID = "";
            string PartPallet_Code = "";
            int isRepair;
            string repairCode = "";
            bizFacade.BaseDataSystemMES.OpName_MIS_Moby_Select(OpName, out OrderForm, out EngineTypeID, out EngineType, out EngineID, out PartPallet_Code, out isRepair, out repairCode);
            // The stored pallet code must be numeric. Otherwise Convert.ToInt32 throws, and
            // WebSubmit's catch records the error.
            EngineTypeGetOver_PLC_Work(OpName, EngineTypeID, EngineType, EngineID, Convert.ToInt32(PartPallet_Code), OrderForm);
        }
        #endregion
        #region HandleResult
        /// <summary>
        /// Finishes accepting a workpiece whose engine type is known. Differences in the engine
        /// type are sent to the web page, the process state is updated, the pallet's mark-verify
        /// and repair status are read from the PLC and forwarded, and then FixAllow is set only if
        /// the database judges that the station can work. EngineType is used only for the
        /// difference lookup. EngineTypeID, EngineID, PartPallet_Code and OrderForm are not read in
        /// this method.
        /// </summary>
        private void EngineTypeGetOver_PLC_Work(string OpName, int EngineTypeID, string EngineType, string EngineID, int PartPallet_Code, string OrderForm)
        {

            // b, and the initial values of a and MarkVerify, are replaced by the out parameters of
            // the reads below.
            int b;
            int a = 0;
            int MarkVerify = 1;//标志钩打码防呆，手工录入时修改为2
            // Any rows returned are sent as JSON under MaterialList_Dif_Resources. An empty table
            // sends nothing.
            System.Data.DataTable defaultEngineType = bizFacade.BaseDataSystemMES.EngineTypeChange(OpName, EngineType);
            if (defaultEngineType.Rows.Count > 0)
            {
                string EngineTypeCheckResult = JsonConvert.SerializeObject(defaultEngineType);
                string sendMessage = "MES|MaterialList_Dif_Resources|" + OpName + "|" + EngineTypeCheckResult;
                SendMessage.AsyncSendMessage(sendMessage);
            }
            bizFacade.BaseDataSystemMES.MesServer_Process_EngineTypeOverBQ(OpName);
            SendMessageFun.SendMessage("123", "111", OpName);

            //读持当前托盘动态打码防呆信息
            MesServerWork.MIS_BASE.Read_PalletInfo(OpName, out MarkVerify);
            //等待托盘修补状态信息
            MesServerWork.MIS_BASE.Read_RepairStatus_PLC(OpName, out a);
            //发送打码防呆信息到WEB
            SendMessageFun.SendInfomation("QualityMask", Convert.ToString(MarkVerify), OpName);
            //发送修补状态消息到WEB
            SendMessageFun.SendInfomation("RepairPartStatusPLC", Convert.ToString(a), OpName);

            // Only b == 1 opens the station by writing FixAllow true. Any other value leaves
            // FixAllow as it is and asks the operator to scan materials.
            bizFacade.BaseDataSystemMES.MesServer_Judge_IsCanWork(OpName, out b);
            if (b == 1)
            {
                MesServerWork.MIS_BASE.Write_FixAllow(OpName, true);

            }
            else
            {
                SendMessageFun.AsyncSendMessage_Notice(OpName, "请扫描物料！");

            }
        }
        #endregion

        #region 顺接PLC
        //扫码
        public void Barcode(object e)
        {
            // Handles one scan. It passes four gates in order: the station may work, PLC tag 64 is
            // true, the work-start signal is set, and the upload-pallet-OK signal is set. It then
            // branches on whether the PLC has already accepted an engine type. Each rejection
            // sends a notice and calls Check_BarCodeNGTemp; when that returns true, a tip box
            // about repeated scan failures is also shown.
            CustomeEvetnArgs e1;
            try
            {
                e1 = (CustomeEvetnArgs)e;
                string OpName = Convert.ToString(e1.OpName);
                string tagValue1 = Convert.ToString(e1.TagValue);
                // The raw scan is echoed to the web page before any checks, so even a rejected
                // scan appears there.
                SendMessageFun.SendInfomation("BarCodeData", tagValue1, OpName);
                string tagValue;
                string EngineType;
                string OrderForm;
                string PartPalletCode;
                int tmpMes;
                int EngineTypeID;
                int ret;
                bool IsTrue = false;
                //先判断该工位是否允许开线，如果不允许不再进行扫码操作
                DataTable dtJudge = bizFacade.BaseDataSystemMES.OpNameIsAllowWork(OpName);
                // Assumes OpNameIsAllowWork returns at least one row. A prompt type of 3 blocks
                // the scan and shows that row's prompt text instead.
                if (Convert.ToInt32(dtJudge.Rows[0]["提示类型"]) == 3)
                {
                    SendMessageFun.SendInfomation("ShowTipBox", dtJudge.Rows[0]["提示文本"].ToString(), OpName);
                    return;
                }
                // Tag 64 is the flag that the web "TurnLineWork" command writes. While it is
                // false, every scan is refused here.
                if (Convert.ToBoolean(MesServerWork.MIS_BASE.ReadPLC(64, OpName)) == false)
                {
                    SendMessageFun.AsyncSendMessage_Notice(OpName, "若转线上线工件请在系统选择转线工件选项");
                    // Check_BarCodeNGTemp is called with 1 on every failed scan. Its boolean
                    // result decides whether the repeated-failure tip box is added to the notice.
                    IsTrue = bizFacade.BaseDataSystemMES.Check_BarCodeNGTemp(OpName, 1);
                    if (IsTrue)
                        SendMessageFun.SendInfomation("ShowTipBox", "多次扫描条码失败，请检查扫码位置是否正确！", OpName);
                    return;
                }
                bool scangun_is_work;
                MesServerWork.MIS_BASE.Read_WorkStart(OpName, out scangun_is_work);
                //工位开线信号时，扫码有效；否则扫码无效
                if (!scangun_is_work)
                {
                    SendMessageFun.AsyncSendMessage_Notice(OpName, "请检查设备是否到位（DBX500.1=1）");
                    IsTrue = bizFacade.BaseDataSystemMES.Check_BarCodeNGTemp(OpName, 1);
                    if (IsTrue)
                        SendMessageFun.SendInfomation("ShowTipBox", "多次扫描条码失败，请检查扫码位置是否正确！", OpName);
                    return;
                }
                bool IsInit = false; 
                //获取允许上线信息
                MesServerWork.MIS_BASE.Read_UpdatePalletOK(OpName, out IsInit);
                if (false == IsInit)
                {
                    SendMessageFun.AsyncSendMessage_Notice(OpName, "请检查设备是否申请上线（DBX500.3=1）");
                    IsTrue = bizFacade.BaseDataSystemMES.Check_BarCodeNGTemp(OpName, 1);
                    if (IsTrue)
                        SendMessageFun.SendInfomation("ShowTipBox", "多次扫描条码失败，请检查扫码位置是否正确！", OpName);
                    return;
                }
                //读PLC型号OK信号,判断该变速器是否已获取过型号信息
                bool IsEngineGetOver = false;
                // The PLC's engine-type-over flag chooses the meaning of the scan. When it is
                // clear the scan must be a workpiece serial; when it is set the scan is checked as
                // a material code.
                MesServerWork.MIS_BASE.Read_EngineGetOver_PLC(OpName, out IsEngineGetOver);//用于判断该变速器是否已获取过型号信息
                if (!IsEngineGetOver)//变速器序列号暂未获取过
                {
                    //检查条码有效性

                    if (tagValue1.Split('*').Length > 2)
                    {
                        // Reached only when the scan splits on '*' into more than two parts.
                        // "A*B*C" gives three parts and is accepted; "A*B" gives two and gets the
                        // format notice. The serial is written to the MOBY record before the
                        // duplicate check, so a duplicate serial is still recorded.
                        tagValue = tagValue1;
                        PartPalletCode = tagValue;
                        //保存物料信息至MIS_MOBY_DATA
                        bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.EngineID_MES, PartPalletCode);
                        //检查条码是否重号:系统检测变速器序列码,条码是否重码
                        IsTrue = bizFacade.BaseDataSystemMES.EngineTypeID_IsNotRepeatedNumber(tagValue);
                        // True from EngineTypeID_IsNotRepeatedNumber lets the serial proceed.
                        // False sends the duplicate notice.
                        if (IsTrue)
                        {
                            // Looks up the engine type, type ID and order number for this serial
                            // at this station. UpLoadPTO then turns the engine type into the
                            // recipe values that are written to the PLC.
                            bizFacade.BaseDataSystemMES.GetEngineTypeUpLoadOpName(tagValue, OpName, out EngineTypeID, out EngineType, out OrderForm, out ret, out tmpMes);
                            int DC = 0, QC = 0, JZ_num = 0, JX = 0, CX = 0, FH = 0, num = 0, HH = 0;
                            string Hz_num = null;
                            float PT_num = 0;
                            //输入EngineType，获得相关参数
                            bizFacade.BaseDataSystemMES.UpLoadPTO(EngineType, ref DC, ref QC, ref JZ_num, ref JX, ref Hz_num, ref CX, ref PT_num, ref FH, ref num, ref HH);
                            //写信号
                            MesServerWork.MIS_BASE.WritePLC(115, OpName, DC);
                            // Recipe values go to their PLC tag type IDs one by one. Hz_num is a
                            // string and may still be null if UpLoadPTO does not set it.
                            MesServerWork.MIS_BASE.WritePLC(95, OpName, QC);
                            MesServerWork.MIS_BASE.WritePLC(96, OpName, JZ_num);
                            MesServerWork.MIS_BASE.WritePLC(97, OpName, JX);
                            MesServerWork.MIS_BASE.WritePLC(98, OpName, Hz_num);
                            MesServerWork.MIS_BASE.WritePLC(122, OpName, CX);
                            byte[] numofjiazhuang;
                            string numofjiazhuangtest;
                            // The recipe bytes returned here are decoded as ASCII text and written
                            // to tag type 94 on the next line.
                            bizFacade.BaseDataSystemMES.PLCRcipeCurrent(OpName, out numofjiazhuang, out numofjiazhuangtest);
                            //配料类型
                            DtWebApi.ReadWritePLC.Write_TagValueByTagTypeID("94", OpName, System.Text.Encoding.ASCII.GetString(numofjiazhuang));
                            // Engine type ID, engine type, serial and order number are written to
                            // the PLC's MES-side tags. The same four values are then stored in the
                            // MOBY record.
                            MesServerWork.MIS_BASE.Write_EngineTypeID_MES(OpName, EngineTypeID);
                            MesServerWork.MIS_BASE.Write_EngineType_MES(OpName, EngineType);
                            MesServerWork.MIS_BASE.Write_EngineID_MES(OpName, PartPalletCode);
                            MesServerWork.MIS_BASE.Write_OrderForm_MES(OpName, OrderForm);


                            bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.EngineTypeID_MES, EngineTypeID.ToString());
                            bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.EngineType_MES, EngineType);
                            bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.EngineID_MES, PartPalletCode);
                            bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.OrderForm_MES, OrderForm);
                            SendMessage.ShowMoby(OpName, 1);
                            SendMessageFun.AsyncSendMessage_Notice(OpName, "扫码成功，请开始工作！");
                            // The MES engine-type-over flag is written last, after every tag value
                            // and record above. The PLC therefore sees completion only when the
                            // data is in place. An exception earlier in the sequence leaves the
                            // flag unset.
                            MesServerWork.MIS_BASE.Write_EngineTypeGetOver_MES(OpName, true);
                        }
                        else
                        {
                            // Duplicate serial: nothing is written to the PLC.
                            SendMessageFun.AsyncSendMessage_Notice(OpName, "变速器序列号 重号,请确认！");
                            IsTrue = bizFacade.BaseDataSystemMES.Check_BarCodeNGTemp(OpName, 1);
                            if (IsTrue)
                                SendMessageFun.SendInfomation("ShowTipBox", "多次扫描条码失败，请检查扫码位置是否正确！", OpName);
                        }


                    }
                    else
                    {
                        // Format rejection: the scan did not contain at least two '*' separators.
                        SendMessageFun.AsyncSendMessage_Notice(OpName, "变速器序列号格式不正确,请确认！");
                        IsTrue=bizFacade.BaseDataSystemMES.Check_BarCodeNGTemp(OpName, 1);
                        if (IsTrue)
                        SendMessageFun.SendInfomation("ShowTipBox", "多次扫描条码失败，请检查扫码位置是否正确！", OpName);
                    }
                }
                else//已经获取机型，进行物料验证
                {
                    bool IsOk;
                    // Reads the PLC engine-type-over flag again before material checking. When it
                    // is false, only a notice is sent.
                    MesServerWork.MIS_BASE.Read_EngineGetOver_PLC(OpName, out IsOk);
                    if (IsOk)
                    {
                        //物料信息验证
                        bool IsTurnOver;
                        // IsTurnOver reports whether the scanned code was accepted as a material
                        // of the current workpiece. False ends the scan with an invalid-code
                        // notice.
                        bizFacade.BaseDataSystemMES.PartMaterial_DM_Update(OpName, tagValue1, out IsTurnOver);
                        if (!IsTurnOver)
                        {
                            SendMessageFun.AsyncSendMessage_Notice(OpName, "条码无效,请确认");
                            IsTrue = bizFacade.BaseDataSystemMES.Check_BarCodeNGTemp(OpName, 1);
                            if (IsTrue)
                                SendMessageFun.SendInfomation("ShowTipBox", "多次扫描条码失败，请检查扫码位置是否正确！", OpName);
                            return;
                        }
                        // Tells the web page to refresh the material list after an accepted
                        // material scan.
                        SendMessageFun.SendInfomation("MaterialList", "1", OpName);
                        int b;
                        // b == 1 means every material needed by the station is satisfied. Only
                        // then is FixAllow set; otherwise the operator is asked to keep scanning.
                        bizFacade.BaseDataSystemMES.MesServer_Judge_IsCanWork(OpName, out b);

                        //转序成功，且物料没问题，允许设备工作
                        if (IsTurnOver && b == 1)
                        {
                            // The same "24"/"11" pair that ConfirmOkGo sends locally, passed here
                            // to SendMessageFun.
                            SendMessageFun.SendMessage("24", "11", OpName);
                            MesServerWork.MIS_BASE.Write_FixAllow(OpName, true);
                        }
                        else
                        {
                            SendMessageFun.AsyncSendMessage_Notice(OpName, "请扫描物料！");
                            IsTrue = bizFacade.BaseDataSystemMES.Check_BarCodeNGTemp(OpName, 1);
                            if (IsTrue)
                                SendMessageFun.SendInfomation("ShowTipBox", "多次扫描条码失败，请检查扫码位置是否正确！", OpName);
                            return;
                        }


                    }
                    else
                    {
                        SendMessage.AsyncSendMessage_Notice(OpName, "产品上线后，PLC获得变速器序列号后，再验证物料！");
                    }

                }
            }
            catch (Exception ex)
            {
                // Logs with code 4 and the original event object. Any failure in the chain,
                // including an empty permission table, ends here instead of reaching the thread
                // pool.
                MisDataSaveDate.FuntionMesRead.Alarm_SaveFileLog4Error(4, e, "Fun1057", ex);
            } 
        }




        /// <summary>
        /// 确认良品放行工位  检查状态
        /// </summary>
        /// <param name="e"></param>
        private void ConfirmOkGo(object e)
        {
            // Acts only when the PLC sends 1. It records material detection as status 1, refreshes
            // the web page and sets MaterialVerifyOver. Other values are ignored, and exceptions
            // are swallowed.
            try
            {
                CustomeEvetnArgs e1 = (CustomeEvetnArgs)e;
                string OpName = Convert.ToString(e1.OpName);
                int tagValue = Convert.ToInt32(e1.TagValue);
                if (tagValue == 1)
                {
                    //插入物料检测信息
                    bizFacade.BaseDataSystemMES.Material_Insert(OpName, 1);
                    // "24" with "11" sends MaterialList|1 and OrderFormList|1 to the web page.
                    Sendmessage("24", "11", OpName);
                    MesServerWork.MIS_BASE.Write_MaterialVerifyOver(OpName, true);
                }
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// 当前机型是否选择PLC确认
        /// </summary>
        /// <param name="e"></param>
        private void EngineTypeGetOver_PLC(object e)
        {
            // Runs when the PLC reports an engine type (value 1). It reads the workpiece data from
            // the PLC, checks the station permission, rejects empty fields, stores the data in
            // MOBY, and then takes one of three paths: rework, second pass, or normal acceptance
            // through EngineTypeGetOver_PLC_Work.
            try
            {
                CustomeEvetnArgs e1 = (CustomeEvetnArgs)e;
                string OpName = Convert.ToString(e1.OpName);
                int tagValue = Convert.ToInt32(e1.TagValue);//限定当前机型是否选择    
                if (tagValue == 1)//机型选择了
                {
                    int EngineTypeID;//机型编码ID
                    string EngineType;//机型名
                    string EngineID;//动态体号
                    int PartPallet_Code;//托盘编码
                    string OrderForm;//产品编码
                    // These five out values come from PLC tags. EngineTypeGetOver_PLC_Work_two
                    // reads them again the same way when the operator chooses to continue a second
                    // pass.
                    MesServerWork.MIS_BASE.GetEngineTypeFromPLC(OpName, out EngineTypeID, out EngineType, out EngineID, out PartPallet_Code, out OrderForm);

                    //判断是否允许维修
                    DataTable DtRepaire = bizFacade.BaseDataSystemMES.OpNameIsAllowWork(OpName);
                    // Same permission gate as Barcode, so a blocked station shows the prompt text
                    // and stores nothing.
                    if (Convert.ToInt32(DtRepaire.Rows[0]["提示类型"]) == 3)
                    {
                        SendMessageFun.SendInfomation("ShowTipBox", DtRepaire.Rows[0]["提示文本"].ToString(), OpName);
                        return;
                    }
                    // Rejects an ID of 0 or less and any empty text field. A null string here
                    // throws and is logged by the catch below.
                    if (EngineTypeID <= 0 || EngineType.Length == 0 || EngineID.Length == 0 || OrderForm.Length == 0)
                    {
                        SendMessageFun.AsyncSendMessage_Notice(OpName, "PLC传递机型为空");
                    }
                    else
                    {
                        // Stores the PLC-side values under the non-_MES MOBY tag types, separate
                        // from the _MES entries that Barcode writes.
                        bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.EngineTypeID, EngineTypeID.ToString());
                        bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.EngineType, EngineType);
                        bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.EngineID, EngineID);
                        bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.OrderForm, OrderForm);
                        bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.PartPallet_Code, PartPallet_Code.ToString());
                        SendMessage.ShowMoby(OpName, 1);

                        //返工工件
                        DataTable dtBackWork = bizFacade.BaseDataSystemMES.Get_IsBackWork(OpName, EngineID);
                        // A "result" of "1" marks a rework piece. PLC tag 33 is set and a tip box
                        // is shown, and the normal flow stops. WorkStart clears tag 33 when the
                        // piece leaves.
                        if (dtBackWork.Rows[0]["result"].ToString() == "1")
                        {
                            MesServerWork.MIS_BASE.WritePLC(33, OpName, true);
                            string backWorkMessage = "MES|ShowTipBox|" + OpName + "|该工件为返工工件！";
                            SendMessage.AsyncSendMessage(backWorkMessage);
                            return;
                        }
                        //二次工作
                        DataTable dtTwoWork = bizFacade.BaseDataSystemMES.EngineIsTwoWork(OpName, OrderForm, EngineID);
                        // A second pass clears FixAllow and asks the web page to decide. The web
                        // then sends "twoWork" to continue through EngineTypeGetOver_PLC_Work_two,
                        // or "twoWorkSkip" to mark reading and material verification as done.
                        if (dtTwoWork.Rows[0]["result"].ToString() == "1")
                        {
                            MesServerWork.MIS_BASE.Write_FixAllow(OpName, false);
                            string twoWorkMessage = "MES|Engine_Is_TwoWork|" + OpName + "|1";
                            SendMessage.AsyncSendMessage(twoWorkMessage);
                        }
                        else
                        {
                            EngineTypeGetOver_PLC_Work(OpName, EngineTypeID, EngineType, EngineID, PartPallet_Code, OrderForm);
                        }
                    }


                }
            }
            catch (Exception ex)
            {
                // Logs with code 2 so the log can tell this handler apart from Barcode (4) and
                // MesRead (3).
                MisDataSaveDate.FuntionMesRead.Alarm_SaveFileLog4Error(2, e, "Fun1057", ex);

            }

        }

        /// <summary>
        /// Continues a second-pass workpiece after operator confirmation. The data is read from the
        /// PLC again, not from the MOBY record.
        /// </summary>
        private void EngineTypeGetOver_PLC_Work_two(string OpName)
        {
            int EngineTypeID;
            string EngineType;
            string EngineID;
            int PartPallet_Code;
            string OrderForm;
            MesServerWork.MIS_BASE.GetEngineTypeFromPLC(OpName, out EngineTypeID, out EngineType, out EngineID, out PartPallet_Code, out OrderForm);
            EngineTypeGetOver_PLC_Work(OpName, EngineTypeID, EngineType, EngineID, PartPallet_Code, OrderForm);
        }

        //跳过机型获取流程
        private void EngineTypeGetOver_PLC_Work_Skip(string OpName)
        {
            // Skipping sets both completion flags directly, so the PLC can proceed without
            // scanning or reading.
            MesServerWork.MIS_BASE.Write_MesReadOver(OpName, true);
            MesServerWork.MIS_BASE.Write_MaterialVerifyOver(OpName, true);

        }
        /// <summary>
        /// 确认不良放行工位
        /// </summary>
        /// <param name="e"></param>
        private void FalseGO(object e)
        {
            // Mirror of ConfirmOkGo for the not-good path. On value 1 it records material
            // detection as NG with status 2, refreshes the web page and sets MaterialVerifyOver.
            try
            {
                CustomeEvetnArgs e1 = (CustomeEvetnArgs)e;
                string Opname = Convert.ToString(e1.OpName);
                int tagValue = Convert.ToInt32(e1.TagValue);
                if (tagValue == 1)
                {
                    //插入物料检测信息，条码部分确认 NG
                    bizFacade.BaseDataSystemMES.Material_Insert_NG(Opname, 2);
                    // Sends the same MaterialList|1 and OrderFormList|1 refresh as ConfirmOkGo.
                    Sendmessage("24", "11", Opname);
                    MesServerWork.MIS_BASE.Write_MaterialVerifyOver(Opname, true);

                }
            }
            catch (Exception)
            {

            }
        }
        //监控MIS心跳
        private void HeartBeat(object e)
        {
            return;
        }

        private void MesRead(object e)
        {
            // On value 1 it reads the label data, stores quality and header records, reports
            // real-time quality, saves the leak-test result and sets the read-complete and
            // material-verify flags. Any other value clears the flags listed in the else branch.
            try
            {
                CustomeEvetnArgs e1 = (CustomeEvetnArgs)e;
                string OpName = Convert.ToString(e1.OpName);
                int tagValue = Convert.ToInt32(e1.TagValue);
                if (tagValue == 1)
                {
                    // The returned int is used below as both the quality status stored and the
                    // second field sent to the web page.
                    int answer = MisDataSaveDateMesRead.Funtion.MesRead_J07MA150(OpName, tagValue.ToString(), e1.TagID.ToString());

                    //上传下线实时数据到WEB端
                    bizFacade.BaseDataSystemMES.Material_Insert(OpName, answer);
                    //插入HeaderTable
                    bizFacade.BaseDataSystemMES.WorkStartInsert(OpName, answer, null);

                    // For an answer of 2, the web page receives "1&2".
                    SendMessageFun.SendInfomation("ShowTimelyQuality", "1&" + answer.ToString(), OpName);


                    int amtTypeID;
                    string amtType;
                    string engineType;
                    int ret;
                    string orderForm;
                    // Out values are bound by position. engineType receives the third value, the
                    // one other callers name EngineID, and amtType receives the engine type.
                    MesServerWork.MIS_BASE.GetEngineTypeFromPLC(OpName, out amtTypeID, out amtType, out engineType, out ret, out orderForm);

                    //获取钩打码工位状态（用于区分即将测漏区的变速机打的是哪个工位的码 ）
                    string OpName_MarkOver = MesServerWork.MIS_BASE.ReadPLC(41, OpName).ToString();

                    // Tag 41 (read just above) chooses the station key under which the result is
                    // saved. Tag 64's value is stored along with it.
                    int a = Convert.ToInt32(MesServerWork.MIS_BASE.ReadPLC(64, OpName));
                    bizFacade.BaseDataSystemMES.SLResult_Add(OpName_MarkOver, engineType, amtType, amtTypeID, a);
                    // Completion flags are written only after the records are saved. A failure
                    // above leaves them unset for the PLC.
                    MesServerWork.MIS_BASE.Write_MesReadOver(OpName, true);//告知plc条码标签读取完成
                    MesServerWork.MIS_BASE.Write_MaterialVerifyOver(OpName, true);
                    //发送计数信息
                    SendMessage.SendActuallyCount(OpName, tagValue);

                }
                else
                {

                    // Value 0 or any other value resets the read, release, quality-release and
                    // material-verify flags for the next workpiece.
                    MesServerWork.MIS_BASE.Write_MesReadOver(OpName, false);
                    MesServerWork.MIS_BASE.Write_ConfirmOkGo(OpName, false);

                    //清除质量放行信息
                    MesServerWork.MIS_BASE.Write_FixAllow(OpName, false);
                    //清除人工确认信息标志位
                    MesServerWork.MIS_BASE.Write_ConfirmOkGo(OpName, false);


                    MesServerWork.MIS_BASE.Write_MaterialVerifyOver(OpName, false);


                }



            }
            catch (Exception ex)
            {
                MisDataSaveDate.FuntionMesRead.Alarm_SaveFileLog4Error(3, e, "Fun1057", ex);

            }

        }


        private void MesReadOver(object e)
        {

        }
        //Web实时保存数据按钮
        private void MesSaveNowData(object e)
        {
            // On value 1 it fetches the station's current quality data and sends it unchanged
            // under ShowTimelyQuality_Resources. Other values are ignored.
            try
            {
                CustomeEvetnArgs e1 = (CustomeEvetnArgs)e;
                string OpName = Convert.ToString(e1.OpName);
                int tagValue = Convert.ToInt32(e1.TagValue);
                string TimelyQuality = "";

                if (tagValue == 1)
                {
                    TimelyQuality = MisDataSaveDateMesRead.Funtion.GetRealTimeQualityData(OpName);

                    SendMessage.AsyncSendMessage("MES|ShowTimelyQuality_Resources|" + OpName + "|" + TimelyQuality);

                }


            }
            catch (Exception)
            {

            }

        }
        //实时收集来自web端的人工操作
        private void WebSubmit(object e)
        {
            // Handles operator actions from the web page. Most commands write PLC flags directly,
            // some pulse them for one second, and "Barcode" re-enters the scan flow.
            try
            {
                CustomeEvetnArgs e1 = (CustomeEvetnArgs)e;
                string OpName = Convert.ToString(e1.OpName);
                string NewTagValue = Convert.ToString(e1.TagValue);//传过来的数据为"command|tagValue"
                string[] _tagValueList = NewTagValue.Split('|');
                // The value must contain exactly one '|'. A value such as "A|B|C" splits into
                // three parts and the whole command is dropped.
                if (_tagValueList.Length != 2)
                    return;
                string command = _tagValueList[0].ToString();
                string tagValue = _tagValueList[1].ToString();
                // backInfo counts '&'-separated parameters, for example "3&7" gives 2.
                // Single-value commands return early when it is above 1.
                string[] ouble = tagValue.Split('&');//支持字符串切割多个参数
                int backInfo = ouble.Length;
                var tttt = "";

                // Initializes the MIS_BASE hashtables on first use. The cached serial is then read
                // into tttt, which stays "" when the station has no entry.
                if (MesServerWork.MIS_BASE.hashtable_EngineGetOver_EngineTypeID == null)
                {
                    MesServerWork.MIS_BASE.InitHashtable_MesServerCode();
                }

                //缓存获得动态体号
                if (MesServerWork.MIS_BASE.hashtable_EngineGetOver_EngineID.ContainsKey(OpName))
                {
                    tttt = MesServerWork.MIS_BASE.hashtable_EngineGetOver_EngineID[OpName].ToString();
                }
                // e2 carries only the value part, so Barcode receives the bare scan text and not
                // "command|value".
                CustomeEvetnArgs e2 = new CustomeEvetnArgs();
                e2.OpName = OpName;
                e2.TagValue = tagValue;
                switch (command)
                {
                    #region 扫码
                    case "Barcode":
                        if (backInfo > 1)
                            return;
                        fun_Barcode(e2);
                        break;
                    #endregion
                    #region 人工放行
                    case "ConfirmOkGo": //人工放行
                        // Removes the NG record for the cached serial, then pulses ConfirmOkGo for
                        // one second while FalseGO is held false. The two release flags are never
                        // true together.
                        bizFacade.BaseDataSystemMES.BaseData_tagTable_Engine_IsNG_Delete(OpName, tttt);
                        MesServerWork.MIS_BASE.Write_ConfirmOkGo(OpName, true);
                        MesServerWork.MIS_BASE.Write_FalseGO(OpName, false);
                        // The one-second pulse sleeps on a thread-pool thread, holding it for that
                        // time.
                        System.Threading.Thread.Sleep(1000);
                        MesServerWork.MIS_BASE.Write_ConfirmOkGo(OpName, false);
                        break;
                    #endregion
                    #region 人工放行不合格(有问题的产品)
                    case "FalseGO"://人工放行不合格
                        // Same as ConfirmOkGo, but the pulse goes to FalseGO.
                        bizFacade.BaseDataSystemMES.BaseData_tagTable_Engine_IsNG_Delete(OpName, tttt);
                        MesServerWork.MIS_BASE.Write_FalseGO(OpName, true);
                        MesServerWork.MIS_BASE.Write_ConfirmOkGo(OpName, false);
                        System.Threading.Thread.Sleep(1000);
                        MesServerWork.MIS_BASE.Write_FalseGO(OpName, false);
                        break;
                    #endregion
                    case "NgGO"://清除NG异常
                        // Unlike FalseGO, this inserts an NG record for the cached serial instead
                        // of deleting it, then gives the same FalseGO pulse.
                        bizFacade.BaseDataSystemMES.BaseData_tagTable_Engine_IsNG_Insert(OpName, tttt, "", "");
                        MesServerWork.MIS_BASE.Write_FalseGO(OpName, true);
                        MesServerWork.MIS_BASE.Write_ConfirmOkGo(OpName, false);
                        System.Threading.Thread.Sleep(1000);
                        MesServerWork.MIS_BASE.Write_FalseGO(OpName, false);
                        break;
                    #region 人工下线
                    case "OutLineGo":
                        // Tag 35 is left set. WorkStart clears it when its value is 0 or below.
                        MesServerWork.MIS_BASE.WritePLC(35, OpName, true);
                        break;
                    #endregion
                    #region 联机、脱机状态
                    case "OnLineState":
                        try
                        {
                            if (backInfo > 1)
                                return;
                            // A non-numeric value throws, and this inner catch swallows it. Values
                            // of 2 or less are accepted, including negatives. Only 2 and 0 produce
                            // a notice; 1 is stored and written silently.
                            int a = Convert.ToInt32(tagValue);
                            if (a <= 2)
                            {
                                bizFacade.BaseDataSystemMES.IsOnLine_Update(OpName, tagValue.ToString());
                                MesServerWork.MIS_BASE.Write_OnLineState(OpName, Convert.ToInt32(tagValue));
                                if (a == 2)
                                    SendMessage.AsyncSendMessage_Notice(OpName, "屏蔽MES！");
                                if (a == 0)
                                    SendMessage.AsyncSendMessage_Notice(OpName, "启用MES！");
                            }
                        }
                        catch
                        {
                        }
                        break;
                    #endregion
                    #region 复位
                    case "Reset":
                        SetMoby(OpName);
                        break;
                    #endregion
                    #region 正常工作状态
                    case "TurnLineWork":
                        // The notice is sent before the tag is written, so it appears even if the
                        // write fails. Tag 64 is the gate checked in Barcode and reported as
                        // TurnLineWork by InitializeSingalToWeb.
                        SendMessage.AsyncSendMessage_Notice(OpName, "切换成功！");
                        if (Convert.ToInt32(tagValue) == 1)
                        {
                            // Only "1" sets tag 64. Any other number clears it, and a non-numeric
                            // value throws into the outer catch.
                            MesServerWork.MIS_BASE.WritePLC(64, OpName, true);
                        }
                        else
                        {
                            MesServerWork.MIS_BASE.WritePLC(64, OpName, false);
                        }
                        break;
                    #endregion


                    #region 打码允许(codeok)
                    case "FixAllow":
                        // Writes false and then true, so the tag passes through a change even when
                        // it already held true.
                        MesServerWork.MIS_BASE.Write_FixAllow(OpName, false);
                        MesServerWork.MIS_BASE.Write_FixAllow(OpName, true);
                        break;
                    #endregion
                    #region 获取机型序列(TurnLineGetID)
                    case "IsAutoGetEngineID":
                        if (backInfo > 1)
                            return;
                        // The single integer value is written as given; multi-parameter values are
                        // rejected above.
                        MesServerWork.MIS_BASE.Write_IsAutoGetEngineID(OpName, Convert.ToInt32(tagValue));
                        break;
                    #endregion
                    #region 完成
                    case "PartPalletGoOver":
                        int TempInt;
                        // Writes back 1 only when the PLC already holds 1. Any other value, such
                        // as 5, is normalized to 0.
                        MesServerWork.MIS_BASE.Read_PartPalletGoOver(OpName, out TempInt);
                        if (TempInt == 1)
                        {
                            MesServerWork.MIS_BASE.Write_PartPalletGoOver(OpName, 1);
                        }
                        else
                        {
                            MesServerWork.MIS_BASE.Write_PartPalletGoOver(OpName, 0);
                        }
                        break;
                    #endregion
                    #region 复位(SetMoby)
                    case "SetMoby":
                        SetMoby(OpName);
                        break;
                    #endregion
                    #region 修补上线(Reservation_MES)
                    case "RepairUplineMES":
                        MesServerWork.MIS_BASE.Write_RepairUpline_MES(OpName, true);
                        break;
                    #endregion
                    #region 取消维修（无该tag）
                    case "CancelRepair":
                        break;
                    #endregion
                    #region 托盘编码
                    case "PartPalletCode":
                        break;
                    #endregion
                    #region 托盘编码写
                    case "WritePartPalletCode":
                        if (backInfo > 1)
                            return;
                        // A non-numeric pallet code throws into the outer catch.
                        MesServerWork.MIS_BASE.Write_PalletCode(OpName, System.Convert.ToInt32(tagValue));
                        break;
                    #endregion
                    #region 工位工作类型/正常产品
                    case "Normal":
                        // Normal and UnNormal are always written as a pair of opposite values.
                        MesServerWork.MIS_BASE.Write_Normal(OpName, 1);
                        MesServerWork.MIS_BASE.Write_UnNormal(OpName, 0);
                        break;
                    #endregion
                    #region 工位工作类型/不安全状态
                    case "UnNormal":
                        MesServerWork.MIS_BASE.Write_Normal(OpName, 0);
                        MesServerWork.MIS_BASE.Write_UnNormal(OpName, 1);
                        break;
                    #endregion
                    #region 复位
                    case "ResetDevice":
                        // One-second reset pulse, the same one SetMoby ends with.
                        MesServerWork.MIS_BASE.Write_ResetDevice(OpName, true);
                        System.Threading.Thread.Sleep(1000);
                        MesServerWork.MIS_BASE.Write_ResetDevice(OpName, false);
                        break;
                    #endregion
                    #region 机型校对标志

                    case "IsNeedRepaire":
                        // Value 1 marks the pallet for repair with info 3. Read_PalletInfo in
                        // EngineTypeGetOver_PLC_Work then reads it back and sends it as
                        // QualityMask. Value 0 only allows upload and marks materials verified.
                        // Other values do nothing.
                        if (Convert.ToInt32(tagValue) == 1)
                        {
                            MesServerWork.MIS_BASE.Write_PalletInfo(OpName, 3);
                            MesServerWork.MIS_BASE.Write_UpdatePalletOK(OpName, true);
                            IsNeedRepaire_OK(OpName);
                        }
                        else if (Convert.ToInt32(tagValue) == 0)
                        {
                            MesServerWork.MIS_BASE.Write_UpdatePalletOK(OpName, true);
                            MesServerWork.MIS_BASE.Write_MaterialVerifyOver(OpName, true);
                        }
                        break;
                    #endregion
                    case "ContinueMatch":
                        bizFacade.BaseDataSystemMES.QualityVerifyStatus_Hash_Write(OpName, true);
                        break;
                    #region 初始化网页信号
                    case "IniSingalToWeb":
                        // Lets the web page resend the station's current signals, for example
                        // after it reloads.
                        InitializeSingalToWeb(OpName);
                        break;
                    #endregion
                    #region 画面分离部分
                    case "Reset_Engine":
                        SetMoby(OpName);
                        break;
                    case "twoWorkSkip":
                        EngineTypeGetOver_PLC_Work_Skip(OpName);
                        break;
                    case "twoWork":
                        EngineTypeGetOver_PLC_Work_two(OpName);
                        break;
                    case "FaultBackWork":
                        // Tag 34 is left set. WorkStart clears it when its value is 0 or below.
                        MesServerWork.MIS_BASE.WritePLC(34, OpName, true);
                        break;
                    case "FaultBackWorkUnpack":
                        // Tag 24 takes 1 for the unpack choice and 2 for the select choice.
                        MesServerWork.MIS_BASE.WritePLC(24, OpName, 1);
                        break;
                    case "FaultBackWorkSelect":
                        MesServerWork.MIS_BASE.WritePLC(24, OpName, 2);
                        break;
                    case "remedyWork":
                        // Needs at least two '&' parts, such as "2&5". A value without '&' makes
                        // array[1] throw into the outer catch.
                        string[] array = tagValue.ToString().Split('&');
                        string sortof_QC = array[0];
                        string sortof_DC_QC = array[1];
                        // Writes the second part to tag 88 and the first part to tag 77, then sets
                        // tag 30 to start. remedyWorkEnd zeroes 77 and 88 and clears 30.
                        MesServerWork.MIS_BASE.WritePLC(88, OpName, sortof_DC_QC);
                        MesServerWork.MIS_BASE.WritePLC(77, OpName, sortof_QC);
                        MesServerWork.MIS_BASE.WritePLC(30, OpName, true);
                        break;
                    case "remedyWorkEnd":
                        MesServerWork.MIS_BASE.WritePLC(77, OpName, 0);
                        MesServerWork.MIS_BASE.WritePLC(88, OpName, 0);
                        MesServerWork.MIS_BASE.WritePLC(30, OpName, false);
                        break;
                    case "closeWebWindow":
                        //通知软件关闭页面信号
                        bizFacade.BaseDataSystemMES.Set_TempData(OpName, "登陆状态", tagValue);
                        // The stored login state is written back to tag 54 by
                        // InitializeSingalToWeb, which restores this value later.
                        MesServerWork.MIS_BASE.WritePLC(54, OpName, false);
                        break;
                    case "SkipDiskBearing":
                        // One-second pulse on tag 32.
                        MesServerWork.MIS_BASE.WritePLC(32, OpName, true);
                        System.Threading.Thread.Sleep(1000);
                        MesServerWork.MIS_BASE.WritePLC(32, OpName, false);
                        break;

                    #endregion
                    #region 机型修改部分
                    case "QuitEngineTypeCheck":
                        // Here the value is the engine type to compare. When rows come back, the
                        // JSON result is stored under the EngineType MOBY tag, and the EngineID
                        // entry is cleared.
                        DataTable defaultEngineType = bizFacade.BaseDataSystemMES .EngineTypeChange(OpName, tagValue);
                        if (defaultEngineType.Rows.Count > 0)
                        {
                            string EngineTypeCheckResult = JsonConvert.SerializeObject(defaultEngineType);
                            string sendMessage = "MES|MaterialList_Dif_Resources|" + OpName + "|" + EngineTypeCheckResult;
                            SendMessage.AsyncSendMessage(sendMessage);
                            bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.EngineType, EngineTypeCheckResult);
                            bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.EngineID, "");
                            SendMessageFun.SendMessage("5", "1", OpName);
                        }
                        break;
                        #endregion
                }
            }
            catch (Exception ex)
            {
                // Every exception in the command switch that is not caught inside a case is
                // reported here under "Fun1057".
                MisDataSaveDate.FuntionMesRead.Alarm_SystemError("Fun1057", ex);
            }

        }

        /// <summary>
        /// 清除相应moby信息，并进行打码复位
        /// </summary>
        /// <param name="OpName"></param>
        private void SetMoby(string OpName)
        {
            // Clears the PLC's MES MOBY data, closes the engine type process in the database, and
            // refreshes ShowMoby, ProcessList, MaterialList and PicShow with "1". It then pulses
            // ResetDevice for one second. Any exception is swallowed, which stops the remaining
            // steps.
            try
            {
                MesServerWork.MIS_BASE.Write_ClearMesMoby(OpName);

                bizFacade.BaseDataSystemMES.MesServer_Process_EngineTypeOver(OpName);
                Sendmessage("5123", "1111", OpName);
                // The device reset comes last, after the data is cleared and the web page
                // refreshed.
                MesServerWork.MIS_BASE.Write_ResetDevice(OpName, true);
                System.Threading.Thread.Sleep(1000);
                MesServerWork.MIS_BASE.Write_ResetDevice(OpName, false);
            }
            catch
            {
            }
        }
        //初始化网页信号
        private void InitializeSingalToWeb(string Opname)
        {
            // Sends the web page the station's current state. It restores tag 54 from the stored
            // login state, refreshes ProcessList and PicShow through Sendmessage("13", "1111")
            // (only the first two Value characters are used), and reports codes, the PLC and work
            // mode, each flag that is set, and the alarms. Any exception ends it silently, leaving
            // later messages unsent.
            try
            {
                bool Work_Start;
                bool Fix_Allow;
                bool EngineTypeGetOver_PLC;
                bool MaterialVerify_Over;
                DataTable dtSingalInitialize = null;
                MesServerWork.MIS_BASE.Read_WorkStart(Opname, out Work_Start);
                MesServerWork.MIS_BASE.Read_FixAllow(Opname, out Fix_Allow);
                MesServerWork.MIS_BASE.Read_EngineGetOver_PLC(Opname, out EngineTypeGetOver_PLC);
                MesServerWork.MIS_BASE.Read_MaterialVerifyOver(Opname, out MaterialVerify_Over);
                // If Get_TempData leaves the table null, the Rows access throws and the method
                // stops at this point.
                bizFacade.BaseDataSystemMES.Get_TempData(Opname, "登陆状态", ref dtSingalInitialize);
                if (dtSingalInitialize.Rows.Count > 0)
                    MesServerWork.MIS_BASE.WritePLC(54, Opname, dtSingalInitialize.Rows[0]["数值"]);
                ///软件发送给PLC
                #region SOFTWARE_TO_PLC
                Sendmessage("13", "1111", Opname);

                #region 获取设备的barcode
                string CodeNumber;
                MesServerWork.MIS_BASE.Read_TagTypeID(125, Opname, out CodeNumber);
                // "0" is treated as unset, and no message is sent for it.
                if (CodeNumber != "0")
                {
                    SendMessageFun .SendInfomation("CodeNumber", CodeNumber, Opname);
                }
                #endregion
                #region 获取工位的WebServerCodeNumber
                string CodeNumberWorkNumber;
                MesServerWork.MIS_BASE.Read_TagTypeID(126, Opname, out CodeNumberWorkNumber);
                if (CodeNumberWorkNumber != "0")
                {
                    SendMessageFun.SendInfomation("CodeNumberWorkNumber", CodeNumberWorkNumber, Opname);
                }
                #endregion
                #region 在线按钮
                string Plcstatus;
                MesServerWork.MIS_BASE.Read_TagTypeID(63, Opname, out Plcstatus);
                // Same mapping as case "63" in FunWork: 0 becomes "0" and any other number becomes
                // "1".
                if (Convert.ToInt32(Plcstatus) == 0)
                {
                    SendMessageFun.SendInfomation("PlcStatus", "0", Opname);
                }
                else
                {
                    SendMessageFun.SendInfomation("PlcStatus", "1", Opname);
                }
                #endregion
                #region 正常工作按钮
                MesServerWork.MIS_BASE.Read_TagTypeID(64, Opname, out Plcstatus);
                // Tag 64 comes back as text, and only "false" in any case reports 0.
                if (Plcstatus.ToLower() == "false")
                {
                    SendMessageFun.SendInfomation("TurnLineWork", "0", Opname);
                }
                else
                {
                    SendMessageFun.SendInfomation("TurnLineWork", "1", Opname);
                }
                #endregion
                //StartWork
                if (Work_Start)
                {
                    // Each flag is sent only when it is true. A cleared flag produces no message,
                    // so the page has to assume false.
                    SendInfomation("WorkStart", Convert.ToString(Convert.ToInt32(Work_Start)), Opname);
                }
                //EngineTypeGetOver_PLC
                if (EngineTypeGetOver_PLC)
                {
                    SendInfomation("EngineTypeGetOverPLC", Convert.ToString(Convert.ToInt32(EngineTypeGetOver_PLC)), Opname);
                    // With an engine type accepted, it also refreshes MaterialList and ShowMoby.
                    Sendmessage("25", "1111", Opname);
                }
                //QualityVerifyStatus_Hwork
                if (Fix_Allow)
                {
                    SendInfomation("FixAllow", Convert.ToString(Convert.ToInt32(Fix_Allow)), Opname);
                }
                //MatrialIsCompared
                if (MaterialVerify_Over)
                {
                    SendInfomation("MaterialVerifyOver", Convert.ToString(Convert.ToInt32(MaterialVerify_Over)), Opname);
                }
                #endregion
                //初始化相关报错信息
                InitAlarm(Opname);
            }
            catch (Exception)
            {
            }
        }
        //初始化报警信息
        private void InitAlarm(string Opname)
        {
            // Alarm_InitAlarm_Send fills the hashtable by ref. If it is left null, the foreach
            // throws into the caller's catch.
            Hashtable hashtable = null;
            MisDataSaveDate.FuntionMesRead.Alarm_InitAlarm_Send(Opname, ref hashtable);
            foreach (DictionaryEntry i in hashtable)
            {
                // Each entry is sent as its own alarm message: the key is the physical address id
                // and the value is the alarm text.
                string key = i.Key.ToString(); //物理地址id
                string value = i.Value.ToString();
                MisDataSaveDate.FuntionMesRead.Send_AlarmMsg(key, value);
            }
        }
        /// <summary>
        /// 质量合格标志  MatrialIsOk
        /// </summary>
        /// <param name="e"></param>
        private void IsOk(object e)
        {
            // Reads the pallet's mark-verify value from the PLC and forwards it as QualityMask.
            // The incoming tag value is not used.
            try
            {
                CustomeEvetnArgs e1 = (CustomeEvetnArgs)e;
                string OpName = Convert.ToString(e1.OpName);
                int tagValue= Convert.ToInt32(e1.TagValue);
                //发送当前工位托盘是否需继续打码信息
                int sendMessage;
                MesServerWork.MIS_BASE.Read_QualityMask(OpName, out sendMessage);
         
                // Normalizes to 0 or 1: a PLC value of 3, for example, is sent as 0.
                if (sendMessage == 1)
                {
                    sendMessage = 1;
                }
                else
                {
                    sendMessage = 0;
                }

                SendMessage.AsyncSendMessage("MES|QualityMask|" + OpName + "|" + sendMessage.ToString());
            }
            catch (Exception)
            {

            }
        }

        //上料开始
        private void WorkStart(object e)
        {
            // Records the arrival time on a positive value. On zero or below it records the
            // departure time and clears every release and verification flag, plus tags 33, 34 and
            // 35.
            try
            {
                CustomeEvetnArgs e1 = (CustomeEvetnArgs)e;
                string OpName = Convert.ToString(e1.OpName);
                int tagValue = Convert.ToInt32(e1.TagValue);
                //上料信息反馈
                if (tagValue > 0)
                {
                    // The time is stored as DateTime.Now text in the current culture's format.
                    bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.WorkStartIn, System.DateTime.Now.ToString());
                }
                else
                {
                    bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.WorkStartOut, System.DateTime.Now.ToString());
                    MesServerWork.MIS_BASE.Write_MesReadOver(OpName, false);

                    MesServerWork.MIS_BASE.Write_ConfirmOkGo(OpName, false);

                    MesServerWork.MIS_BASE.Write_FixAllow(OpName, false);

                    MesServerWork.MIS_BASE.Write_EngineTypeGetOver_MES(OpName, false);

                    //处理不合格报警信号
                    MesServerWork.MIS_BASE.Write_MaterialVerifyOver(OpName, false);
                    // Clears the flags set elsewhere for rework (33, in EngineTypeGetOver_PLC),
                    // fault rework (34, "FaultBackWork") and manual off-line (35, "OutLineGo"), so
                    // none of them carries over to the next workpiece.
                    MesServerWork.MIS_BASE.WritePLC(33, OpName, false);
                    MesServerWork.MIS_BASE.WritePLC(34, OpName, false);
                    MesServerWork.MIS_BASE.WritePLC(35, OpName, false);
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion


    }

}
