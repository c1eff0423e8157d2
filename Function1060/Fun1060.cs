/*
 * Routes station messages from a barcode scanner, a web page and a PLC to handlers that drive the
 * MES side of one assembly station. FunWork splits the raw text into source, code, station name
 * and payload, turns PLC boolean payloads into "0"/"1", and chooses a handler by source and, for
 * PLC messages, by tag type code. The fun_ wrappers queue that handler on the thread pool, so
 * FunWork returns quickly and handlers for different signals can run at the same time. Handlers
 * read and write PLC tags through MIS_BASE, keep station state through
 * bizFacade.BaseDataSystemMES, and push "MES|Command|OpName|Value" messages to the station
 * display. They depend on one another through PLC flags: a scan is refused until the PLC reports
 * the engine type, and a part-unload signal clears the handshake flags that the load, scan and
 * read steps set.
 */
#region
using System;
using System.Collections.Generic;
using DoWhatPlc;
using MesServerWork;
using Newtonsoft.Json;
using System.Data;
using System.Collections;
using System.Threading;
#endregion

namespace MesServerFunctions
{
    public class FunctionMES
    {
        #region 函数区
        /// <summary>
        /// Serialises FunWork calls. Only parsing and queuing happen under this lock; the queued
        /// handlers run later on pool threads outside it, so they are not serialised by it.
        /// </summary>
        private object lockFunWork = new object();
        /// <summary>
        /// Expects recData to split into at least four parts: source, code, station name and
        /// payload. There is no catch here, so a short message or a bad PLC payload throws back to
        /// the caller instead of being logged.
        /// </summary>
        public void FunWork(string recData)
        {
            lock (lockFunWork)
            {
                // Indexing [0] to [3] below throws ArgumentOutOfRangeException when the list has
                // fewer than four entries.
                List<string> cmdSplit = MessageText.GetCmdStringList(recData);
                string cmdSource = cmdSplit[0].ToString();
                string cmdCode = cmdSplit[1].ToString();
                string cmdOpName = cmdSplit[2].ToString();
                string customeEvetnArgs = cmdSplit[3].ToString();
                // Used as-is for BarCode and WEB messages; the PLC branch replaces it with the
                // object deserialised from the payload.
                CustomeEvetnArgs myCustomeEvetnArgs = new CustomeEvetnArgs();
                switch (cmdSource)
                {
                    case "BarCode":
                        #region BarCode
                        // The scanned text is passed through unchanged as TagValue, so Barcode
                        // sees exactly what the scanner sent.
                        myCustomeEvetnArgs.OpName = cmdOpName;
                        myCustomeEvetnArgs.TagValue = customeEvetnArgs;
                        fun_Barcode(myCustomeEvetnArgs);
                        break;
                    #endregion
                    case "WEB":
                        #region WEB
                        myCustomeEvetnArgs.OpName = cmdOpName;
                        // Packs the button type and the payload as "code|payload" because
                        // WebSubmit splits on '|' and acts only when there are exactly two parts.
                        // For example, code "remedyWork" with payload "5&A1" becomes
                        // "remedyWork|5&A1". A payload that itself contains '|' yields three parts
                        // and the request is silently ignored.
                        myCustomeEvetnArgs.TagValue = cmdCode + "|" + customeEvetnArgs;//cmdCode为手动按钮类型--subEvent||

                        fun_WebSubmit(myCustomeEvetnArgs);
                        break;
                    #endregion
                    case "PLC":
                        #region PLC
                        // For PLC messages the payload is a JSON CustomeEvetnArgs that carries its
                        // own OpName, TagValue, TagID and TagTypeCodeID. A null TagValue or
                        // TagTypeCodeID makes the ToString calls below throw.
                        myCustomeEvetnArgs = JsonConvert.DeserializeObject<CustomeEvetnArgs>(customeEvetnArgs);
                        string tagValue = "";
                        // Normalises booleans so the handlers can use Convert.ToInt32. A JSON true
                        // arrives as "True", lower-cases to "true" and becomes "1", and false
                        // becomes "0". Any other value, such as "2", is kept as its string form.
                        switch (myCustomeEvetnArgs.TagValue.ToString().ToLower())
                        {
                            case "false":
                                tagValue = "0";
                                break;
                            case "true":
                                tagValue = "1";
                                break;
                            default:
                                tagValue = myCustomeEvetnArgs.TagValue.ToString();
                                break;
                        }
                        myCustomeEvetnArgs.TagValue = tagValue;
                        // Tag type codes select the handler. Codes not listed here are ignored
                        // without any reply.
                        switch (myCustomeEvetnArgs.TagTypeCodeID.ToString())
                        {
                            case "2":
                                fun_WorkStart(myCustomeEvetnArgs);
                                break;
                            case "19":
                                fun_MesRead(myCustomeEvetnArgs);
                                break;
                            case "20":
                                fun_MesReadOver(myCustomeEvetnArgs);
                                break;
                            case "22":
                                fun_IsOk(myCustomeEvetnArgs);
                                break;
                            case "43":
                                PartLoad(myCustomeEvetnArgs);
                                break;
                            case "44":
                                fun_EngineTypeGetOverPLC(myCustomeEvetnArgs);
                                break;
                            case "51":
                                fun_ConfirmOkGo(myCustomeEvetnArgs);
                                break;
                            case "8":
                                fun_FalseGo(myCustomeEvetnArgs);
                                break;
                            case "65":
                                fun_MesSaveNowData(myCustomeEvetnArgs);
                                break;
                            case "63":
                                string plcStatus;
                                // For code 63 the status is read again from the PLC tag rather
                                // than taken from the payload. Zero is reported as "0" and any
                                // other integer as "1"; a value that is not numeric makes
                                // Convert.ToInt32 throw out of FunWork.
                                MIS_BASE.Read_TagTypeID(63, cmdOpName, out plcStatus);
                                if (Convert.ToInt32(plcStatus) == 0)
                                {
                                    SendMessageFun.SendInfomation("PlcStatus", "0", cmdOpName);
                                }
                                else
                                {
                                    SendMessageFun.SendInfomation("PlcStatus", "1", cmdOpName);
                                }
                                break;
                            case "125":
                                // Codes 125 and 126 forward the normalised payload straight to the
                                // display, with no queuing and no PLC access.
                                SendMessageFun.SendInfomation("CodeNumber", myCustomeEvetnArgs.TagValue.ToString(), cmdOpName);
                                break;
                            case "126":
                                SendMessageFun.SendInfomation("CodeNumberWorkNumber", myCustomeEvetnArgs.TagValue.ToString(), cmdOpName);
                                break;
                        }
                        break;
                        #endregion
                }
            }

        }
        #endregion

        #region 函数入口
        /// <summary>
        /// Each fun_ method queues its handler with the args object as state and returns at once.
        /// The queued work is not awaited and its order is not guaranteed, so two signals arriving
        /// close together can be handled in parallel.
        /// </summary>
        public void fun_Barcode(CustomeEvetnArgs e)
        {

            ThreadPool.QueueUserWorkItem(new WaitCallback(Barcode), e);
        }
        public void fun_EngineTypeGetOverPLC(CustomeEvetnArgs e)
        {

            ThreadPool.QueueUserWorkItem(new WaitCallback(EngineTypeGetOver_PLC), e);
        }
        public void fun_ConfirmOkGo(CustomeEvetnArgs e)
        {

            ThreadPool.QueueUserWorkItem(new WaitCallback(ConfirmOkGo), e);
        }

        public void fun_HeartBeatMIS(CustomeEvetnArgs e)
        {

            ThreadPool.QueueUserWorkItem(new WaitCallback(HeartBeat), e);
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
        public void fun_MesSaveNowData(CustomeEvetnArgs e)
        {

            ThreadPool.QueueUserWorkItem(new WaitCallback(MesSaveNowData), e);
        }
        public void fun_IsOk(CustomeEvetnArgs e)
        {

            ThreadPool.QueueUserWorkItem(new WaitCallback(IsOk), e);
        }
        #endregion

        #region 函数体
        /// <summary>
        /// Runs after the PLC and MES engine data agree, or after a repair request. It reports the
        /// start response, refreshes the station display, forwards pallet quality and repair-mask
        /// values read from the PLC, writes the per-operation parameters from the PBOM to the PLC,
        /// and finally decides whether tightening may start. Nothing runs and a notice is sent
        /// unless the type ID is positive and the engine type, engine ID and order form are all
        /// non-empty.
        /// </summary>
        private void EngineTypeGetOver_PLC_Work(string OpName, int EngineTypeID, string EngineType, string EngineID, int PartPallet_Code, string OrderForm)//机型获取完毕后工作
        {
            int isCanWork = 0;
            int tmpTagQualityMask = 0;
            // The default of 1 is only a placeholder; Read_PalletInfo overwrites it through its
            // out parameter before the value is sent.
            int integratedQuality = 1;//区分是否为返修件，1为合格，2为返修件
            // A null EngineID, EngineType or OrderForm throws here instead of reaching the else
            // branch; the caller's catch handles it.
            if (EngineTypeID > 0 && EngineID.Length > 0 && EngineType.Length > 0 && OrderForm.Length > 0)
            {
                bizFacade.BaseDataSystemMES.MesServer_Process_EngineTypeOverBQ(OpName);//MES服务器流程发工作启动响应

                SendMessageFun.SendMessage("1235", "1111", OpName);//发送工位显示信息，显示mobylist，跳转初始界面

                MIS_BASE.Read_PalletInfo(OpName, out integratedQuality);//PLC发送MES工装板信息
                MIS_BASE.Read_RepairStatus_PLC(OpName, out tmpTagQualityMask);//PLC发送MES返修状态
                SendMessageFun.SendInfomation("QualityMask", Convert.ToString(integratedQuality), OpName);//发送是否为返修品及其检测项目
                SendMessageFun.SendInfomation("RepairPartStatusPLC", Convert.ToString(tmpTagQualityMask), OpName);//发送返修件返修部位信息

                DataTable workPositionSize = bizFacade.BaseDataSystemMES.Get_WorkPositionSizeByPBOM(OpName, EngineType);
                // Each PBOM row's own-station sequence number picks one tag in each of three
                // banks, at base 127, 137 and 147. For example, sequence 2 writes the operation
                // type to tag 129, the tightening program to tag 139 and the transfer quantity to
                // tag 149. The banks are ten tags apart.
                for (int i = 0; i <= workPositionSize.Rows.Count - 1; i++)
                {
                    int opSeriaNumber = Convert.ToInt32(workPositionSize.Rows[i]["OP本工位操作顺序号"]);

                    MIS_BASE.WritePLC(127 + opSeriaNumber, OpName, workPositionSize.Rows[i]["主线设备操作类型"]);
                    MIS_BASE.WritePLC(137 + opSeriaNumber, OpName, workPositionSize.Rows[i]["拧紧程序号"]);
                    MIS_BASE.WritePLC(147 + opSeriaNumber, OpName, workPositionSize.Rows[i]["传递数量"]);
                }
                // isCanWork is 1 only when the MES start judgement passes. Any other value leaves
                // the fix-allow flag untouched and asks the operator to scan material instead.
                bizFacade.BaseDataSystemMES.MesServer_Judge_IsCanWork(OpName, out isCanWork);//MES服务器流程发工作启动判断
                if (isCanWork == 1)
                {
                    MIS_BASE.Write_FixAllow(OpName, true);
                    SendMessageFun.AsyncSendMessage_Notice(OpName, "请开始工作,并留意螺丝紧固情况！");
                }
                else
                {
                    SendMessageFun.AsyncSendMessage_Notice(OpName, "请扫描物料！");
                }
            }
            else
            {
                SendMessageFun.AsyncSendMessage_Notice(OpName, "PLC传递机型为空");
            }
        }
        /// <summary>
        /// 需要返修时，判断返修项目完成零件是否满足开工条件
        /// </summary>
        /// <param name="OpName"></param>
        private void IsNeedRepaire_OK(string OpName)
        {
            // Empty defaults are replaced by the out values of OpName_MIS_Moby_Select, which
            // returns the assembly data stored for this station.
            string OrderForm = "";
            int EngineTypeID;
            string EngineType = "";
            string EngineID = "";
            string PartPallet_Code = "";
            int IntegratedQuality = 0;
            string EnginePartsNum = "";
            // The stored values drive the same work step as a PLC engine-type confirmation. A
            // PartPallet_Code that is empty or not numeric makes Convert.ToInt32 throw
            // FormatException, which reaches WebSubmit's catch.
            bizFacade.BaseDataSystemMES.OpName_MIS_Moby_Select(OpName, out OrderForm, out EngineTypeID, out EngineType, out EngineID, out PartPallet_Code, out IntegratedQuality, out EnginePartsNum);//获取总成工作信息
            EngineTypeGetOver_PLC_Work(OpName, EngineTypeID, EngineType, EngineID, Convert.ToInt32(PartPallet_Code), OrderForm);
        }
        /// <summary>
        /// 发送多个指令
        /// </summary>
        /// <param name="MessageNumm"></param>
        /// <param name="Value"></param>
        /// <param name="OpName"></param>
        private void Sendmessage(string MessageNumm, string Value, string OpName)
        {
            // Pairs each character of MessageNumm with the character at the same index in Value
            // and sends one message per pair. For example, ("5123", "1111") sends ShowMoby,
            // ProcessList, MaterialList and PicShow, each with value "1". Value must be at least
            // as long as MessageNumm or indexing throws.
            for (int key = 0; key < MessageNumm.Length; key++)
            {
                Sendmessage(MessageNumm[key], Value[key].ToString(), OpName);
            }
        }
        /// <summary>
        /// Maps one code character to a display command and sends "MES|Command|OpName|Value". Code
        /// '8' and any unmapped character send nothing and return "". Code '4' sends but also
        /// returns "", because its result is not stored.
        /// </summary>
        private string Sendmessage(char Num, string Value, string OpName)
        {
            string MessageOut = "";
            string tmpMessage;
            switch (Num)
            {
                case '1':
                    tmpMessage = "MES|ProcessList|" + OpName + "|" + Value;
                    MessageOut = AsyncSendMessage(tmpMessage);
                    break;
                case '2':
                    tmpMessage = "MES|MaterialList|" + OpName + "|" + Value;
                    MessageOut = AsyncSendMessage(tmpMessage);
                    break;
                case '3':
                    tmpMessage = "MES|PicShow|" + OpName + "|" + Value;
                    MessageOut = AsyncSendMessage(tmpMessage);
                    break;
                case '4':
                    tmpMessage = "MES|OrderFormList|" + OpName + "|" + Value;
                    AsyncSendMessage(tmpMessage);
                    break;
                case '5':
                    tmpMessage = "MES|ShowMoby|" + OpName + "|" + Value;
                    MessageOut = AsyncSendMessage(tmpMessage);
                    break;
                case '6':
                    tmpMessage = "MES|MaterialCheckPosition|" + OpName + "|" + Value;
                    MessageOut = AsyncSendMessage(tmpMessage);
                    break;
                case '7':
                    tmpMessage = "MES|WorkStart|" + OpName + "|" + Value;
                    MessageOut = AsyncSendMessage(tmpMessage);
                    break;
                case '8':
                    break;
                case '9':
                    tmpMessage = "MES|ConfirmOkGo|" + OpName + "|" + Value;
                    MessageOut = AsyncSendMessage(tmpMessage);
                    break;
                case 'a':
                    tmpMessage = "MES|FixAllow|" + OpName + "|" + Value;
                    MessageOut = AsyncSendMessage(tmpMessage);
                    break;
            }
            return MessageOut;
        }
        /// <summary>
        /// 发送单个指令
        /// </summary>
        /// <param name="Command"></param>
        /// <param name="Value"></param>
        /// <param name="OpName"></param>
        /// <returns></returns>
        private string SendInfomation(string Command, string Value, string OpName)
        {
            // Sends a single display command in the same "MES|Command|OpName|Value" layout and
            // returns whatever the MIS_BASE sender returns.
            string tmpMessage;
            string MessageOut = "";
            tmpMessage = "MES|" + Command + "|" + OpName + "|" + Value;
            MessageOut = AsyncSendMessage(tmpMessage);
            return MessageOut;
        }
        /// <summary>
        /// Does nothing unless tagValue is 0. It then reads the actual output and the order-head
        /// part total for the station and sends them as "actual&amp;total", for example
        /// "12&amp;40". Any failure in the lookup or the send is swallowed.
        /// </summary>
        private void SendActuallyCount(string OpName, int tagValue)//发送当前总成实际产量
        {
            if (tagValue == 0)
            {
                try
                {
                    int totalEnginePart = 0;//订单头零件数量
                    int actuallyCount = 0;
                    bizFacade.BaseDataSystemMES.OpNameCount_New(OpName, out actuallyCount, out totalEnginePart);//根据机型和订单头求订单实际产量
                    string tmsg;
                    tmsg = "MES|ActuallyCount" + "|" + OpName + "|" + actuallyCount + "&" + totalEnginePart.ToString();
                    AsyncSendMessage(tmsg);
                }
                catch (Exception)
                {
                }
            }
        }
        /// <summary>
        /// 异步发送信息
        /// </summary>
        /// <param name="Message"></param>
        /// <returns></returns>
        private string AsyncSendMessage(string Message)
        {
            // All display traffic in this class goes through MIS_BASE.asyncSendMessage; the
            // returned string is passed back unchanged.
            return MIS_BASE.asyncSendMessage(Message);
        }
        /// <summary>
        /// The notice text is stored through Web_Notice_Insert first. The display message then
        /// carries only the flag "1", not the text.
        /// </summary>
        private void AsyncSendMessage_Notice(string opname, string notice)
        {
            bizFacade.BaseDataSystemMES.Web_Notice_Insert(opname, notice);
            string Message = "MES|Notice|" + opname + "|1";
            MIS_BASE.asyncSendMessage(Message);
        }
        private void asyncSendMessageToMark(string Message)
        {
            string tmpMessageMark = Message;
        }
        private void asyncSendMessageLED(string OpName)
        {
            string Message = "MIS|" + OpName + "|0|1";
        }
        #endregion

        #region 函数线程，多线程处理
        /// <summary>
        /// 工件条码
        /// </summary>
        /// <param name="e"></param>
        public void Barcode(object e)
        {
            // The whole handler runs inside one try; any failure, including an empty lookup table,
            // is logged with code 4 together with the args object.
            try
            {
                CustomeEvetnArgs tmpe = (CustomeEvetnArgs)e;
                string OpName = Convert.ToString(tmpe.OpName);
                string TagValue = Convert.ToString(tmpe.TagValue);
                // The raw scan is echoed to the display before any check, so the operator sees it
                // even when it is rejected below.
                SendMessageFun.SendInfomation("BarCodeData", TagValue, OpName);
                string OrderForm = "";
                int EngineTypeID;
                string EngineType, EngineID; //总成号
                int isCanWork = 0;
                bool IsTagNG = false;
                // Row 0 is read without a count check, so an empty result throws into the catch.
                // Prompt type 3 blocks the scan and shows the prompt text instead.
                DataTable NotifyCheck = bizFacade.BaseDataSystemMES.OpNameIsAllowWork(OpName);
                if (Convert.ToInt32(NotifyCheck.Rows[0]["提示类型"]) == 3)
                {
                    SendMessageFun.SendInfomation("ShowTipBox", NotifyCheck.Rows[0]["提示文本"].ToString(), OpName);
                    return;
                }
                bool engineGetOver;
                // A scan is accepted only after the PLC has reported the engine type; otherwise
                // the operator gets a notice and nothing is stored.
                MIS_BASE.Read_EngineGetOver_PLC(OpName, out engineGetOver);
                if (!engineGetOver)
                {
                    SendMessageFun.AsyncSendMessage_Notice(OpName, "PLC未传递机型");
                    return;
                }
                // Accepts a code with at least two separators of one kind, either ASCII ';' or
                // full-width '；'. "A;B;C" splits into three parts and passes, and "A;B" gives two
                // and fails. Mixed "A;B；C" gives two parts under each split and also fails.
                if (TagValue.Split(new char[] { ';' }).Length > 2 || TagValue.Split(new char[] { '；' }).Length > 2)
                {
                    // The start-in time is recorded before the order lookup, so it is stored even
                    // when the order check below rejects the scan.
                    bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.WorkStartIn, DateTime.Now.ToString());//记录开工条件是否满足状态
                    // Operation type 0 is passed here, whereas PartLoad uses the type read from
                    // PLC tag 38 in one of its branches.
                    DataTable WorkOrderData = bizFacade.BaseDataSystemMES.GetNowWorkOrderData(OpName, 0);//获取本线本次工作订单信息
                    if (WorkOrderData.Rows.Count > 0)
                    {
                        // Completion status 4 means the order's assemblies are all finished. Tag
                        // 32 is then set and the scan stops; the same status and tag handling
                        // appears in PartLoad.
                        if (Convert.ToInt32(WorkOrderData.Rows[0]["线首是否完成工作"]) == 4)//总成号已完工
                        {
                            MIS_BASE.WritePLC(32, OpName, true);
                            SendMessage.AsyncSendMessage_Notice(OpName, "该订单所有总成号已在MA110工作完毕，不允许继续工作，请联系班长进行修改完工状态！");
                            return;
                        }
                        EngineTypeID = Convert.ToInt32(WorkOrderData.Rows[0]["机型代码"]);
                        EngineType = WorkOrderData.Rows[0]["零件号"].ToString();
                        EngineID = WorkOrderData.Rows[0]["变速箱总成号"].ToString();
                        OrderForm = WorkOrderData.Rows[0]["订单号"].ToString();
                        // Tag 32 is cleared whenever a usable order is found and set whenever the
                        // order is finished or missing.
                        MIS_BASE.WritePLC(32, OpName, false);//修改非本线工作复位
                    }
                    else
                    {
                        MIS_BASE.WritePLC(32, OpName, true);
                        SendMessage.AsyncSendMessage_Notice(OpName, "该订单已生产完毕或无选中的生产订单，请选择其他订单进行生产！");
                        return;
                    }
                    // Binds the scanned code to the order's assembly number, order form and part
                    // number, and the following message tells the binding screen to refresh.
                    bizFacade.BaseDataSystemMES.BusPartLine_Add(EngineID, TagValue, OpName, OrderForm, EngineType);
                    SendMessageFun.SendInfomation("BindRecordRefresh", "1", OpName);//发送信息采集绑定界面是否刷新信号
                    // The PLC's MES engine-ID tag receives the scanned code itself. The station
                    // record written two lines below stores the assembly number taken from the
                    // order.
                    MIS_BASE.Write_EngineID_MES(OpName, TagValue);
                    MIS_BASE.Write_OrderForm_MES(OpName, OrderForm);
                    bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.EngineID_MES, EngineID);
                    bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.EngineType_MES, EngineType);
                    // Setting the MES engine-type-got-over flag is the last PLC write of a
                    // successful scan and follows the ID and order writes.
                    MIS_BASE.Write_EngineTypeGetOver_MES(OpName, true);
                    SendMessageFun.AsyncSendMessage_Notice(OpName, "扫码完成！");
                    // Called with 2 after a good scan and with 1 after a rejected one. Only the
                    // result of the rejected-scan call is used, to show a tip when scans keep
                    // failing.
                    bizFacade.BaseDataSystemMES.Check_BarCodeNGTemp(OpName, 2);
                }
                else
                {
                    SendMessageFun.AsyncSendMessage_Notice(OpName, "此条码非前壳码，请确认！");
                    IsTagNG = bizFacade.BaseDataSystemMES.Check_BarCodeNGTemp(OpName, 1);
                    if (IsTagNG)
                        SendMessageFun.SendInfomation("ShowTipBox", "多次扫描条码失败，请检查扫码位置是否正确！", OpName);
                }

                //以下代码块用于判断开工条件是否满足
                bizFacade.BaseDataSystemMES.MesServer_Judge_IsCanWork(OpName, out isCanWork);//MES服务器流程发工作启动判断
                // This start judgement runs after both the accepted and the rejected branch, so a
                // rejected scan can still release tightening if the other start conditions are
                // already met.
                if (isCanWork == 1)
                {
                    // Sends display codes '2' and '4' with value '1' each, which are MaterialList
                    // and MaterialCheckPosition in the local code table, and then sets fix-allow.
                    SendMessageFun.SendMessage("24", "11", OpName);//开工条件满足响应，MES->发送原材料安装位置完成sendmessage24和工位显示1111.
                    MIS_BASE.Write_FixAllow(OpName, true);
                }
                else
                {
                    SendMessageFun.AsyncSendMessage_Notice(OpName, "请扫描物料！");
                }
            }
            catch (Exception ex)
            {
                // Log code 4 identifies this handler among the codes used in this class: 1
                // PartLoad, 2 engine-type confirmation, 3 MesRead and 4 Barcode.
                MisDataSaveDate.FuntionMesRead.Alarm_SaveFileLog4Error(4, e, "Fun1060", ex);
            }
        }
        private void ConfirmOkGo(object e)
        {
            try
            {
                // Only converts the payload; a conversion failure is swallowed, and a value of 1
                // leads to no further action in this handler.
                CustomeEvetnArgs tmpe = (CustomeEvetnArgs)e;
                string OpName = Convert.ToString(tmpe.OpName);
                int TagValue = Convert.ToInt32(tmpe.TagValue);
                if (TagValue == 1)
                {
                }
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Handles tag type 44. On value 1 it reads the engine data sent by the PLC and the MES
        /// copy held for the PLC, and then checks the station prompt. Work continues only when type
        /// ID, engine ID and engine type match. Any exception is logged with code 2.
        /// </summary>
        private void EngineTypeGetOver_PLC(object e)
        {
            try
            {
                CustomeEvetnArgs tmpe = (CustomeEvetnArgs)e;
                string OpName = Convert.ToString(tmpe.OpName);
                int TagValue = Convert.ToInt32(tmpe.TagValue);
                if (TagValue == 1)
                {
                    int EngineTypeID, PartPallet_Code;
                    string EngineType, EngineID, OrderForm;
                    // PartPallet_Code and OrderForm come only from the PLC side; the MES read
                    // returns no pallet code, and its order form is not compared.
                    MIS_BASE.GetEngineTypeFromPLC(OpName, out EngineTypeID, out EngineType, out EngineID, out PartPallet_Code, out OrderForm);
                    int EngineTypeID_MES;
                    string EngineType_MES, EngineID_MES, OrderForm_MES;
                    MIS_BASE.GetEngineTypeFromPLC_MES(OpName, out EngineTypeID_MES, out EngineType_MES, out EngineID_MES, out OrderForm_MES);
                    DataTable NotifyCheck = bizFacade.BaseDataSystemMES.OpNameIsAllowWork(OpName);
                    // Prompt type 3 blocks the confirmation in the same way as in Barcode. Row 0
                    // is read without a count check.
                    if (Convert.ToInt32(NotifyCheck.Rows[0]["提示类型"]) == 3)
                    {
                        SendMessageFun.SendInfomation("ShowTipBox", NotifyCheck.Rows[0]["提示文本"].ToString(), OpName);
                        return;
                    }
                    // Uses non-short-circuit '&', so all three comparisons are always evaluated.
                    // String equality is ordinal and case-sensitive, so "ab" and "AB" count as a
                    // mismatch.
                    if (EngineTypeID == EngineTypeID_MES & EngineID_MES == EngineID & EngineType_MES == EngineType)
                    {
                        #region  判断工位是否新上型号，此处不用区分直接更新物料表1384
                        // EngineTypeChange returns the rows that differ for this engine type. When
                        // there are any, the whole table is sent to the display as JSON. An empty
                        // table sends nothing and the flow continues.
                        DataTable dt = bizFacade.BaseDataSystemMES.EngineTypeChange(OpName, EngineType);
                        if (dt.Rows.Count > 0)
                        {
                            string jsonData = JsonConvert.SerializeObject(dt);
                            string messageU = "MES|MaterialList_Dif_Resources|" + OpName + "|" + jsonData;
                            SendMessage.AsyncSendMessage(messageU);
                        }
                        #endregion
                        // Stores the PLC's values as the station's current assembly record.
                        // IsNeedRepaire_OK later reads this record back to repeat the work step.
                        bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.EngineTypeID, EngineTypeID.ToString());//记录信号
                        bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.EngineType, EngineType);
                        bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.EngineID, EngineID);
                        bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.OrderForm, OrderForm);//记录信号
                        bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.PartPallet_Code, PartPallet_Code.ToString());//记录信号
                        // The display switches to the moby view before the work step sends its own
                        // messages.
                        SendMessage.ShowMoby(OpName, 1);
                        EngineTypeGetOver_PLC_Work(OpName, EngineTypeID, EngineType, EngineID, PartPallet_Code, OrderForm);
                    }
                    else
                    {
                        SendMessage.AsyncSendMessage_Notice(OpName, "PLC机型与MES机型不匹配！");
                    }
                }
            }
            catch (Exception ex)
            {
                MisDataSaveDate.FuntionMesRead.Alarm_SaveFileLog4Error(2, e, "Fun1060", ex);
            }
        }
        private void FalseGO(object e)
        {
            try
            {
                CustomeEvetnArgs tmpe = (CustomeEvetnArgs)e;
                string OpName = Convert.ToString(tmpe.OpName);
                int TagValue = Convert.ToInt32(tmpe.TagValue);
                if (TagValue == 1)
                {
                }
            }
            catch (Exception)
            {
            }

        }

        private void HeartBeat(object e)
        {
            try
            {
                CustomeEvetnArgs tmpe = (CustomeEvetnArgs)e;
                string OpName = Convert.ToString(tmpe.OpName);
                int TagValue = Convert.ToInt32(tmpe.TagValue);
                if (TagValue == 1)
                {

                }
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Handles tag type 19. Value 1 means the PLC has finished the cycle and MES should save
        /// its data. Any other value only clears the MES-read-over flag. Failures are logged with
        /// code 3.
        /// </summary>
        private void MesRead(object e)
        {
            try
            {
                CustomeEvetnArgs tmpe = (CustomeEvetnArgs)e;
                string OpName = Convert.ToString(tmpe.OpName);
                int TagValue = Convert.ToInt32(tmpe.TagValue);
                if (TagValue == 1)
                {//PLC发的worksta信号，mes开始读数据
                    int EngineTypeID; string EngineType,EngineID, OrderForm;
                    int PartPallet_Code;
                    MIS_BASE.GetEngineTypeFromPLC(OpName, out EngineTypeID, out EngineType, out EngineID, out PartPallet_Code, out OrderForm);
                    // Saving the upload record gates everything else. If it fails, no data, counts
                    // or flags are written and the operator is notified.
                    if (Db.UpLoadOpNameInsert(EngineID, EngineTypeID, EngineType, OpName))
                    {
                        int materialSuccess = 1;//用于补录产品条码时使用
                        // The initial 1 is replaced by MesRead's result. That value is then used
                        // for the material record, the work-start record and the display value
                        // "1&n", for example "1&1".
                        materialSuccess = MisDataSaveDateMesRead.Funtion.MesRead(OpName, TagValue.ToString(), tmpe.TagID.ToString(), false);//保存MIS_Gatherdata数据
                        bizFacade.BaseDataSystemMES.Material_Insert(OpName, materialSuccess);
                        bizFacade.BaseDataSystemMES.WorkStartInsert(OpName, materialSuccess, null);//保存工作实际数据
                        SendMessageFun.SendInfomation("ShowTimelyQuality", "1" + "&" + materialSuccess.ToString(), OpName);
                        SendMessage.SendActuallyCount(OpName, TagValue);
                        // Tag 38 carries the operation type. Type 2 adds to the order count under
                        // both 0 and 1, for example two calls for one part; any other type adds
                        // once under its own value.
                        int OperType = Convert.ToInt32(MIS_BASE.ReadPLC(38, OpName));
                        if (OperType == 2)
                        {
                            bizFacade.BaseDataSystemMES.newAddOrderCount(OpName, EngineID, OrderForm, 0);
                            bizFacade.BaseDataSystemMES.newAddOrderCount(OpName, EngineID, OrderForm, 1);
                        }
                        else
                        {
                            bizFacade.BaseDataSystemMES.newAddOrderCount(OpName, EngineID, OrderForm, OperType);
                        }

                        //添加是否完工状态
                        SendMessageFun.SendInfomation("FlushOverWorkList", "1", OpName);
                        // The read-over and material-verify flags are set only after the data and
                        // counts are saved, so the PLC never sees completion before the records
                        // exist.
                        MIS_BASE.Write_MesReadOver(OpName, true);
                        MIS_BASE.Write_MaterialVerifyOver(OpName, true);
                        SendMessageFun.SendMessage("1235", "1111", OpName);//发送工位显示信息，显示mobylist，跳转初始界面
                    }
                    else
                    {
                        SendMessage.AsyncSendMessage_Notice(OpName, "保存上线数据失败！");
                    }
                }
                else
                {
                    // Resetting the flag on any value other than 1 lets the PLC begin the next
                    // cycle with a clean read-over signal.
                    MIS_BASE.Write_MesReadOver(OpName, false);
                }
            }
            catch (Exception ex)
            {
                MisDataSaveDate.FuntionMesRead.Alarm_SaveFileLog4Error(3, e, "Fun1060", ex);
            }
        }

        /// <summary>
        /// 无需跟随到期后处理,本方法现已不用
        /// </summary>
        /// <param name="e"></param>
        private void MesReadOver(object e)
        {
        }

        /// <summary>
        /// 实时质量数据
        /// </summary>
        /// <param name="e"></param>
        private void MesSaveNowData(object e)
        {
            try
            {
                // Value 1 pushes the station's current real-time quality data as JSON to the
                // display. Other values and any error, which is swallowed, send nothing.
                CustomeEvetnArgs tmpe = (CustomeEvetnArgs)e;
                string OpName = Convert.ToString(tmpe.OpName);
                int TagValue = Convert.ToInt32(tmpe.TagValue);
                if (TagValue == 1)
                {
                    string jsonData = MisDataSaveDateMesRead.Funtion.GetRealTimeQualityData(OpName);
                    SendMessage.AsyncSendMessage("MES|ShowTimelyQuality_Resources|" + OpName + "|" + jsonData);
                }
            }
            catch (Exception)
            { }
        }
        #region 工件上件
        /// <summary>
        /// Handles tag type 43. A positive value means a part is being loaded: it records the start
        /// time, picks the current work order, writes its data to the PLC and sets the MES
        /// engine-type-got-over flag. Value 0 means unload and clears the handshake flags; negative
        /// values do nothing. Failures are logged with code 1.
        /// </summary>
        private void PartLoad(object e)
        {

            int EngineTypeID; string EngineID, OrderForm;
            CustomeEvetnArgs tmpe;
            string OpName;
            int TagValue;
            DataTable tempTab = null;
            try
            {
                tmpe = (CustomeEvetnArgs)e;
                OpName = Convert.ToString(tmpe.OpName);
                TagValue = Convert.ToInt32(tmpe.TagValue);
                if (TagValue > 0)//上件开始
                {
                    // The start-in time is stored before any order checks, so it is recorded even
                    // when the load is refused below.
                    bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.WorkStartIn, DateTime.Now.ToString());//保存工作开始信号，用于非本线工作判断时刻状态
                    int OperType = Convert.ToInt32(MIS_BASE.ReadPLC(38, OpName));
                    // Reads the station's temp-data entry for off-line work orders. With no row,
                    // the normal order path with operation type 0 is used.
                    bizFacade.BaseDataSystemMES.Get_TempData(OpName, "非本线工作订单", out tempTab);
                    if (tempTab.Rows.Count > 0)
                    {
                        // With the flag "1", placeholder data is built, only tag 32 is cleared,
                        // and the MES engine tags are not written in this branch.
                        if (tempTab.Rows[0]["数值"].ToString() == "1")
                        {
                            #region 数据准备
                            DateTime dt = new DateTime();
                            dt = DateTime.Now;
                            EngineTypeID = 2;
                            EngineID = "1384 033 002";
                            // The order number is built from the current time in general short
                            // format with '/' removed, spaces turned into '-' and ':' removed. The
                            // result therefore depends on the server culture's date and time
                            // pattern.
                            string OrderForm1 = dt.ToString("g").Replace("/", "").Replace(" ", "-").Replace(":", "");
                            OrderForm = OrderForm1;
                            #endregion 数据准备
                            MIS_BASE.WritePLC(32, OpName, false);
                        }
                        else
                        {
                            // With a temp-data row whose value is not "1", the order lookup uses
                            // the operation type from tag 38; the no-row branch below passes 0.
                            DataTable WorkOrderData = bizFacade.BaseDataSystemMES.GetNowWorkOrderData(OpName, OperType);//获取本线本次工作订单信息
                            if (WorkOrderData.Rows.Count > 0)
                            {
                                if (Convert.ToInt32(WorkOrderData.Rows[0]["线首是否完成工作"]) == 4)//总成号已完工
                                {
                                    MIS_BASE.WritePLC(32, OpName, true);
                                    SendMessage.AsyncSendMessage_Notice(OpName, "该订单所有总成号已在MA110工作完毕，不允许继续工作，请联系班长进行修改完工状态！");
                                    return;
                                }

                                EngineTypeID = Convert.ToInt32(WorkOrderData.Rows[0]["机型代码"]);
                                // EngineID here holds the order's part number and EngineID1 the
                                // assembly number. The PLC engine-type tag gets the part number
                                // and the engine-ID tag gets the assembly number.
                                EngineID = WorkOrderData.Rows[0]["零件号"].ToString();
                                string EngineID1 = WorkOrderData.Rows[0]["变速箱总成号"].ToString();
                                string OrderForm1 = WorkOrderData.Rows[0]["订单号"].ToString();
                                OrderForm = OrderForm1;
                                MIS_BASE.WritePLC(32, OpName, false);//修改非本线工作复位
                                MIS_BASE.Write_EngineTypeID_MES(OpName, EngineTypeID);
                                MIS_BASE.Write_EngineType_MES(OpName, EngineID);
                                MIS_BASE.Write_EngineID_MES(OpName, EngineID1);
                                MIS_BASE.Write_OrderForm_MES(OpName, OrderForm);
                                bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.EngineID_MES, EngineID1);
                                MIS_BASE.Write_EngineTypeGetOver_MES(OpName, true);
                            }
                            else
                            {
                                MIS_BASE.WritePLC(32, OpName, true);
                                SendMessage.AsyncSendMessage_Notice(OpName, "该订单已生产完毕或无选中的生产订单，请选择其他订单进行生产！");
                                return;
                            }
                        }
                    }
                    else
                    {
                        // Same order handling as the branch above, except that the operation type
                        // is 0 and the left/right check below is added.
                        DataTable WorkOrderData = bizFacade.BaseDataSystemMES.GetNowWorkOrderData(OpName, 0);//获取本线本次工作订单信息
                        if (WorkOrderData.Rows.Count > 0)
                        {
                            if (Convert.ToInt32(WorkOrderData.Rows[0]["线首是否完成工作"]) == 4)//总成号已完工
                            {
                                MIS_BASE.WritePLC(32, OpName, true);
                                SendMessage.AsyncSendMessage_Notice(OpName, "该订单所有总成号已在MA110工作完毕，不允许继续工作，请联系班长进行修改完工状态！");
                                return;
                            }

                            EngineTypeID = Convert.ToInt32(WorkOrderData.Rows[0]["机型代码"]);
                            EngineID = WorkOrderData.Rows[0]["零件号"].ToString();
                            string EngineID1 = WorkOrderData.Rows[0]["变速箱总成号"].ToString();
                            string OrderForm1 = WorkOrderData.Rows[0]["订单号"].ToString();
                            OrderForm = OrderForm1;
                            MIS_BASE.WritePLC(32, OpName, false);//修改非本线工作复位
                            #region 为跳转2-1
                            // A result of 1 in row 0 sets tag 35; the unload branch clears it
                            // again. An empty result throws into the catch.
                            DataTable dt = bizFacade.BaseDataSystemMES.GetNowWorkLeftRight(EngineID);
                            if (Convert.ToInt32(dt.Rows[0]["result"]) == 1)
                            {
                                MIS_BASE.WritePLC(35, OpName, true);
                            }
                            #endregion
                            MIS_BASE.Write_EngineTypeID_MES(OpName, EngineTypeID);
                            MIS_BASE.Write_EngineType_MES(OpName, EngineID);
                            MIS_BASE.Write_EngineID_MES(OpName, EngineID1);
                            MIS_BASE.Write_OrderForm_MES(OpName, OrderForm);
                            bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.EngineID_MES, EngineID1);
                            MIS_BASE.Write_EngineTypeGetOver_MES(OpName, true);
                        }
                        else
                        {
                            MIS_BASE.WritePLC(32, OpName, true);
                            SendMessage.AsyncSendMessage_Notice(OpName, "该订单已生产完毕或无选中的生产订单，请选择其他订单进行生产！");
                            return;
                        }
                    }
                }
                // Unload resets the fix-allow, confirm, read-over, MES engine-type-got-over, tag
                // 35 and material-verify flags, so the next load starts from a cleared handshake.
                // It also records the start-out time.
                if (TagValue == 0)
                {
                    bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.WorkStartOut, DateTime.Now.ToString());//保存工作开始信号，用于非本线工作判断时刻状态
                    MIS_BASE.Write_MesReadOver(OpName, false);//信号复位
                    MIS_BASE.Write_ConfirmOkGo(OpName, false);//信号复位
                    MIS_BASE.Write_FixAllow(OpName, false);//信号复位
                    MIS_BASE.Write_ConfirmOkGo(OpName, false);//信号复位
                    MIS_BASE.Write_EngineTypeGetOver_MES(OpName, false);
                    MIS_BASE.WritePLC(35, OpName, false);
                    MIS_BASE.Write_MaterialVerifyOver(OpName, false);
                }
            }
            catch (Exception ex)
            {
                MisDataSaveDate.FuntionMesRead.Alarm_SaveFileLog4Error(1, e, "Fun1060", ex);
            }
        }
        private void WorkStart(object e)
        { }
        #endregion
        #region 网页按钮
        private void WebSubmit(object e)
        {
            try
            {
                // The TagValue was packed by FunWork as "event|value".
                CustomeEvetnArgs tmpe = (CustomeEvetnArgs)e;
                string OpName = Convert.ToString(tmpe.OpName);
                string cmdCode = Convert.ToString(tmpe.TagValue);//cmdCode为手动按钮类型||
                string[] strsWeb = cmdCode.Split('|');
                // Exactly two parts are required; anything else does nothing and sends no reply.
                if (strsWeb.Length == 2)
                {
                    //strsWeb[0].ToString() = 总成子事件，strsWeb[1].ToString()=按钮传值
                    string WebEvent = strsWeb[0].ToString();
                    string cmdCodeTagValue = strsWeb[1].ToString();
                    // The value may hold several '&'-separated fields. Barcode, OnLineState,
                    // IsAutoGetEngineID and WritePartPalletCode return early when there is more
                    // than one field, and remedyWork needs at least two.
                    string[] codeValues = cmdCodeTagValue.Split('&');
                    int cmdValueCount = codeValues.Length;
                    string EngineID = "";
                    // Hashtable setup runs only when the type-ID table is null. The engine ID is
                    // then looked up by station and left empty when the station has no entry.
                    if (MIS_BASE.hashtable_EngineGetOver_EngineTypeID == null)
                    {
                        MIS_BASE.InitHashtable_MesServerCode();
                    }
                    if (MIS_BASE.hashtable_EngineGetOver_EngineID.ContainsKey(OpName))
                    {
                        EngineID = MIS_BASE.hashtable_EngineGetOver_EngineID[OpName].ToString();
                    }
                    CustomeEvetnArgs tmpa = new CustomeEvetnArgs();
                    tmpa.OpName = OpName;
                    tmpa.TagValue = cmdCodeTagValue;
                    switch (WebEvent)
                    {
                        case "Barcode":
                            #region barcode
                            // A single-field value is handed to the normal scan path, so it goes
                            // through all of Barcode's checks on a pool thread.
                            if (cmdValueCount > 1)
                                return;
                            fun_Barcode(tmpa);
                            break;
                        #endregion
                        case "ConfirmOkGo":
                            #region
                            // Clears the station's NG record, then holds confirm on with FalseGO
                            // forced off for one second before dropping confirm. Thread.Sleep
                            // blocks this pool thread for that second.
                            bizFacade.BaseDataSystemMES.BaseData_tagTable_Engine_IsNG_Delete(OpName, EngineID);
                            MIS_BASE.Write_ConfirmOkGo(OpName, true);
                            MIS_BASE.Write_FalseGO(OpName, false);
                            Thread.Sleep(1000);
                            MIS_BASE.Write_ConfirmOkGo(OpName, false);
                            break;
                        #endregion
                        case "FalseGO":
                            #region
                            // Same pulse shape as ConfirmOkGo with the two signals swapped:
                            // FalseGO is held on for one second while confirm is forced off.
                            bizFacade.BaseDataSystemMES.BaseData_tagTable_Engine_IsNG_Delete(OpName, EngineID);
                            MIS_BASE.Write_FalseGO(OpName, true);
                            MIS_BASE.Write_ConfirmOkGo(OpName, false);
                            Thread.Sleep(1000);
                            MIS_BASE.Write_FalseGO(OpName, false);
                            break;
                        #endregion
                        case "NgGO":
                            #region
                            // Records the engine as NG with empty detail fields, then pulses
                            // FalseGO exactly as the FalseGO button does.
                            bizFacade.BaseDataSystemMES.BaseData_tagTable_Engine_IsNG_Insert(OpName, EngineID, "", "");
                            MIS_BASE.Write_FalseGO(OpName, true);
                            MIS_BASE.Write_ConfirmOkGo(OpName, false);
                            Thread.Sleep(1000);
                            MIS_BASE.Write_FalseGO(OpName, false);
                            break;
                        #endregion
                        case "OnLineState":
                            #region
                            {
                                try
                                {
                                    if (cmdValueCount > 1)
                                        return;


                                    // Values up to 2, including negatives, are stored and written
                                    // to the PLC. 2 also shows a "MES masked" notice and 0 an "MES
                                    // enabled" notice. A value that is not numeric throws and is
                                    // swallowed by the inner catch.
                                    int checkValue = Convert.ToInt32(cmdCodeTagValue);
                                    if (checkValue <= 2)
                                    {
                                        bizFacade.BaseDataSystemMES.IsOnLine_Update(OpName, cmdCodeTagValue.ToString());
                                        MIS_BASE.Write_OnLineState(OpName, Convert.ToInt32(cmdCodeTagValue));
                                        if (checkValue == 2)
                                            SendMessage.AsyncSendMessage_Notice(OpName, "屏蔽MES！");
                                        if (checkValue == 0)
                                            SendMessage.AsyncSendMessage_Notice(OpName, "启用MES！");
                                    }
                                }
                                catch
                                {
                                }
                                break;
                            }
                        #endregion
                        case "Reset":
                            #region
                            SetMoby(OpName);
                            break;
                        #endregion
                        case "FixAllow":
                            #region
                            // Writing false before true gives the PLC a fresh rising edge on
                            // fix-allow even when it is already on.
                            MIS_BASE.Write_FixAllow(OpName, false);
                            MIS_BASE.Write_FixAllow(OpName, true);//发送允许拧紧信号
                            break;
                        #endregion
                        case "IsAutoGetEngineID":
                            #region
                            if (cmdValueCount > 1)
                                return;
                            MIS_BASE.Write_IsAutoGetEngineID(OpName, Convert.ToInt32(cmdCodeTagValue));
                            break;
                        #endregion
                        #region
                        case "PartPalletGoOver":
                            int tmpPartPalletGoOver = 0;
                            // Writes back 1 when the PLC reports 1 and 0 for any other value.
                            MIS_BASE.Read_PartPalletGoOver(OpName, out tmpPartPalletGoOver);
                            if (tmpPartPalletGoOver == 1)
                            {
                                MIS_BASE.Write_PartPalletGoOver(OpName, 1);
                            }
                            else
                            {
                                MIS_BASE.Write_PartPalletGoOver(OpName, 0);
                            }
                            break;
                        #endregion
                        case "SetMoby":
                            #region
                            SetMoby(OpName);
                            break;
                        #endregion
                        case "RepairUplineMES":
                            #region
                            MIS_BASE.Write_RepairUpline_MES(OpName, true);
                            break;
                        #endregion
                        case "CancelRepair":
                            #region
                            break;
                        #endregion
                        case "PartPalletCode":
                            #region
                            break;
                        #endregion
                        case "WritePartPalletCode":
                            #region

                            if (cmdValueCount > 1)
                                return;
                            MIS_BASE.Write_PalletCode(OpName, Convert.ToInt32(cmdCodeTagValue));
                            break;
                        #endregion
                        case "Normal":
                            #region
                            // Normal and UnNormal are always written as a complementary pair, 1/0
                            // or 0/1.
                            MIS_BASE.Write_Normal(OpName, 1);//无故障
                            MIS_BASE.Write_UnNormal(OpName, 0);
                            break;
                        #endregion
                        case "UnNormal":
                            #region
                            MIS_BASE.Write_Normal(OpName, 0);
                            MIS_BASE.Write_UnNormal(OpName, 1);
                            break;
                        #endregion
                        case "ResetDevice":
                            #region
                            // Holds the device reset signal for one second, the same pulse that
                            // SetMoby uses.
                            MIS_BASE.Write_ResetDevice(OpName, true);//发送设备复位信号
                            System.Threading.Thread.Sleep(1000);
                            MIS_BASE.Write_ResetDevice(OpName, false);
                            break;
                        #endregion
                        case "IsNeedRepaire":
                            #region
                            // Value 1 marks the pallet with info 3, acknowledges the update and
                            // reruns the work step from the stored assembly data. Value 0 only
                            // acknowledges and marks material verification done. Other integers do
                            // nothing, and a value that is not numeric throws into the outer
                            // catch.
                            if (Convert.ToInt32(cmdCodeTagValue) == 1)//需要返修
                            {
                                MIS_BASE.Write_PalletInfo(OpName, 3);
                                #region
                                MIS_BASE.Write_UpdatePalletOK(OpName, true);//发送响应信号
                                IsNeedRepaire_OK(OpName);
                                #endregion
                            }
                            else if (Convert.ToInt32(cmdCodeTagValue) == 0)
                            {
                                MIS_BASE.Write_UpdatePalletOK(OpName, true);//发送响应信号
                                MIS_BASE.Write_MaterialVerifyOver(OpName, true);
                            }
                            break;
                        #endregion
                        case "ContinueMatch":
                            #region
                            // Writes true to the quality-verify status hashtable for this station.
                            bizFacade.BaseDataSystemMES.QualityVerifyStatus_Hash_Write(OpName, true);//告知质量系统
                            break;
                        #endregion
                        case "IniSingalToWeb":
                            #region
                            InitializeSingalToWeb(OpName);
                            break;
                        #endregion
                        case "Reset_Engine":
                            #region
                            SetMoby(OpName);
                            break;
                        #endregion
                        case "remedyWork":
                            #region
                            // Expects "number&order", for example "5&A1", which writes "A1" to tag
                            // 88 and "5" to tag 77 before setting tag 30. A value with no '&'
                            // throws IndexOutOfRangeException into the outer catch. remedyWorkEnd
                            // zeroes the same three tags.
                            string[] webValue = cmdCodeTagValue.ToString().Split('&');
                            string remedyNumber = webValue[0];
                            string remedyOverOrder = webValue[1];
                            MIS_BASE.WritePLC(88, OpName, remedyOverOrder);
                            MIS_BASE.WritePLC(77, OpName, remedyNumber);
                            MIS_BASE.WritePLC(30, OpName, true);
                            break;
                        #endregion
                        case "remedyWorkEnd":
                            #region
                            MIS_BASE.WritePLC(77, OpName, 0);
                            MIS_BASE.WritePLC(88, OpName, 0);
                            MIS_BASE.WritePLC(30, OpName, false);
                            break;
                        #endregion
                        case "closeWebWindow":
                            #region
                            // Stores the login state that InitializeSingalToWeb later copies to
                            // tag 54, and clears tag 54 now.
                            bizFacade.BaseDataSystemMES.Set_TempData(OpName, "登陆状态", cmdCodeTagValue);
                            MIS_BASE.WritePLC(54, OpName, false);
                            break;
                        #endregion
                        case "SkipDiskBearing":
                            #region
                            // Pulses tag 32 for one second.
                            MIS_BASE.WritePLC(32, OpName, true);
                            Thread.Sleep(1000);
                            MIS_BASE.WritePLC(32, OpName, false);
                            break;
                        #endregion
                        case "QuitEngineTypeCheck":
                            #region
                            // Here the button value is the engine type to compare. When rows
                            // differ, the JSON list is sent, also stored as the station's
                            // EngineType record with EngineID blanked, and the display is sent
                            // code '5' (ShowMoby in the local table). With no differences nothing
                            // happens.
                            DataTable dt = bizFacade.BaseDataSystemMES.EngineTypeChange(OpName, cmdCodeTagValue);
                            if (dt.Rows.Count > 0)
                            {
                                string jsonData = JsonConvert.SerializeObject(dt);
                                string messageU = "MES|MaterialList_Dif_Resources|" + OpName + "|" + jsonData;
                                SendMessage.AsyncSendMessage(messageU);
                                bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.EngineType, jsonData);//记录信号
                                bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.EngineID, "");//记录信号
                                SendMessageFun.SendMessage("5", "1", OpName);//发送界面跳转信号
                            }
                            break;
                            #endregion
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures here go to Alarm_SystemError rather than to the coded file log used by
                // the PLC handlers.
                MisDataSaveDate.FuntionMesRead.Alarm_SystemError("Fun1060", ex);
            }
        }


        /// <summary>
        /// 手动设置磨具
        /// </summary>
        /// <param name="OpName"></param>
        private void SetMoby(string OpName)
        {
            // Shared by the Reset, SetMoby and Reset_Engine buttons. It clears the MES moby
            // signals, reports engine type over, refreshes the display and pulses device reset for
            // one second. Any failure is swallowed.
            try
            {
                MIS_BASE.Write_ClearMesMoby(OpName);//清空MOBYMES信号
                bizFacade.BaseDataSystemMES.MesServer_Process_EngineTypeOver(OpName);//MES服务器流程发机型获取完毕

                // Uses the local character-paired sender: ShowMoby, ProcessList, MaterialList and
                // PicShow, each with "1".
                Sendmessage("5123", "1111", OpName);//发送工位显示信息，显示mobylist，跳转初始界面
                MIS_BASE.Write_ResetDevice(OpName, true);//发送设备复位信号
                System.Threading.Thread.Sleep(1000);
                MIS_BASE.Write_ResetDevice(OpName, false);
            }
            catch
            {
            }
        }

        /// <summary>
        /// 刷新Web状态数据
        /// </summary>
        private void InitializeSingalToWeb(string Opname)
        {
            // Replays the current station state to a freshly loaded page: views, alarms, login
            // state, code numbers, PLC status and the start, engine and fix flags. There is no try
            // here, so a failure reaches WebSubmit's catch.
            bool workStart;
            MIS_BASE.Read_WorkStart(Opname, out workStart);//初始化开工状态
            SendMessage.ShowMoby_FirstOpName(Opname);//跳转页面
            SendMessage.PicShow_FirstOpName(Opname);//车辆图片
            SendMessage.ProcessList_FirstOpName(Opname);//工艺列表
            SendMessage.MaterialList_FirstOpName(Opname);
            InitAlarm(Opname);//异常显示
            DataTable dtLoginSta;
            bizFacade.BaseDataSystemMES.Get_TempData(Opname, "登陆状态", out dtLoginSta);
            if (dtLoginSta.Rows.Count > 0)
                MIS_BASE.WritePLC(54, Opname, dtLoginSta.Rows[0]["数值"]);
            string CodeNumber;
            MIS_BASE.Read_TagTypeID(125, Opname, out CodeNumber);
            // A code number or work number of "0" is treated as none and not sent.
            if (CodeNumber != "0")
            {
                SendMessageFun.SendInfomation("CodeNumber", CodeNumber, Opname);//发送号码信号
            }
            string CodeNumberWorkNumber;
            MIS_BASE.Read_TagTypeID(126, Opname, out CodeNumberWorkNumber);
            if (CodeNumberWorkNumber != "0")
            {
                SendMessageFun.SendInfomation("CodeNumberWorkNumber", CodeNumberWorkNumber, Opname);//发送工号
            }
            string PlcStatus;
            MIS_BASE.Read_TagTypeID(63, Opname, out PlcStatus);
            // PLC status is always sent, as "0" or "1". A non-numeric value throws here and stops
            // the remaining replays.
            if (Convert.ToInt32(PlcStatus) == 0)
            {
                SendMessageFun.SendInfomation("PlcStatus", "0", Opname);//发送PLC状态
            }
            else
            {
                SendMessageFun.SendInfomation("PlcStatus", "1", Opname);//发送PLC状态
            }
            // Only flags that are currently true are sent, each as "1". A false flag sends
            // nothing, so the page keeps whatever it showed before.
            if (workStart)
            {
                SendMessageFun.SendInfomation("WorkStart", Convert.ToString(Convert.ToInt32(workStart)), Opname);//发送开工状态
            }
            bool engineGetOver;
            MIS_BASE.Read_EngineGetOver_PLC(Opname, out engineGetOver);
            if (engineGetOver)
            {
                SendMessageFun.SendInfomation("EngineTypeGetOverPLC", Convert.ToString(Convert.ToInt32(engineGetOver)), Opname);//机型获取完成PLC
            }
            bool fixAllow;
            MIS_BASE.Read_FixAllow(Opname, out fixAllow);
            if (fixAllow)
            {
                SendMessageFun.SendInfomation("FixAllow", Convert.ToString(Convert.ToInt32(fixAllow)), Opname);////开始工作
            }
            bool materailVeryfyOver;
            MIS_BASE.Read_MaterialVerifyOver(Opname, out materailVeryfyOver);
            if (materailVeryfyOver)
            {
                SendMessageFun.SendInfomation("MaterialVerifyOver", Convert.ToString(Convert.ToInt32(materailVeryfyOver)), Opname);////开始工作
            }
        }
        /// <summary>
        /// 初始化预警
        /// </summary>
        /// <param name="Opname"></param>
        private void InitAlarm(string Opname)
        {
            // Alarm_InitAlarm_Send fills the table with the station's alarm codes and remarks, and
            // each pair is sent as one alarm message.
            Hashtable ht;
            MisDataSaveDate.FuntionMesRead.Alarm_InitAlarm_Send(Opname, out ht);
            foreach (DictionaryEntry de in ht)
            {
                string alarmCode = de.Key.ToString();
                string alarmRemark = de.Value.ToString();
                MisDataSaveDate.FuntionMesRead.Send_AlarmMsg(alarmCode, alarmRemark);
            }
        }
        #endregion

        private void IsOk(object e)
        {
            try
            {
                // Handles tag type 22. It reads the quality mask from the PLC whatever the payload
                // value is, although a payload that is not numeric still throws at the conversion
                // below and is swallowed.
                CustomeEvetnArgs tmpe = (CustomeEvetnArgs)e;
                string OpName = Convert.ToString(tmpe.OpName);
                int TagValue = Convert.ToInt32(tmpe.TagValue);
                int tmpTagQualityMask = 0;

                MIS_BASE.Read_QualityMask(OpName, out tmpTagQualityMask);
                // Only a mask of exactly 1 is reported as 1. Any other value, for example 2 for a
                // repair that needs tightening, is reported as 0.
                if (tmpTagQualityMask == 1)
                {
                    tmpTagQualityMask = 1;
                }
                else//只要返修要拧紧，都算NG
                {
                    tmpTagQualityMask = 0;
                }
                string messageTagQualityMask = "MES|QualityMask|" + OpName + "|" + tmpTagQualityMask;
                SendMessage.AsyncSendMessage(messageTagQualityMask);
            }
            catch (Exception)
            {
            }
        }
        #endregion


    }
}
