/*
 * Links a production-line station's PLC and its web page to the MES database for changeover, part
 * scanning, material checks and quality checks. FunWork is the single entry point: it splits an
 * incoming "head|type|station|value" text, converts PLC payloads from JSON, and routes each
 * request by head and tag-type code. Most handlers are queued on the thread pool through the fun_*
 * wrappers, so they run after FunWork's lock is released and may overlap. The handlers read
 * station state from the PLC through MIS_BASE, query or record it through BaseDataSystemMES, and
 * push "MES|Command|station|value" messages to the web page. The changeover path stores engine
 * data in the station's MOBY slots; later web actions read those slots back, and WorkStart's stop
 * branch resets the PLC tags the changeover path writes.
 */
using System;
using System.Collections;
using System.Threading;
using System.Data;
using System.Threading.Tasks;
using DoWhatPlc;
using Newtonsoft.Json;

namespace MesServerFunctions
{
    /// <summary>
    /// MES Web Function模块
    /// </summary>
    public class FunctionMES
    {
        /// <summary>
        /// Serialises only FunWork's parsing and dispatch; work queued on the thread pool runs
        /// outside this lock.
        /// </summary>
        private readonly Object lockFunWork = new Object();//线程锁
        /// <summary>
        /// 工件获取完成后——换型完成动作(非字符串，阻塞线程)
        /// </summary>
        /// <param name="OpName"></param>
        /// <param name="EngineTypeID"></param>
        /// <param name="EngineType"></param>
        /// <param name="EngineID"></param>
        /// <param name="PartPallet_Code"></param>
        /// <param name="OrderForm"></param>
        private void EngineTypeGetOver_PLC_Work(string OpName, int EngineTypeID, string EngineType, string EngineID, int PartPallet_Code, string OrderForm)
        {
            // Filled by MesServer_Judge_IsCanWork below; 1 means the station may go on to the
            // quality check.
            int IsAllowVerify = 0;

			//工位安全状态
            int SafetyManage_Pallet_Upline = 0;
            //工位判定延时状态
            int RepairStatus = 0;

            //是否换型
            System.Data.DataTable dt = bizFacade.BaseDataSystemMES.EngineTypeChange(OpName, EngineType);
            // Any returned row marks a material difference for the new engine type; the whole
            // table goes to the web page as JSON.
            if (dt.Rows.Count > 0)
            {
                string messagejson = JsonConvert.SerializeObject(dt);
                string message = "MES|MaterialList_Dif_Resources|" + OpName + "|" + messagejson;
                SendMessage.AsyncSendMessage(message);
            }

            // Row 0 must exist; an empty table throws here, and every caller's catch block logs
            // the exception.
            System.Data.DataTable dt_IsWork = bizFacade.BaseDataSystemMES.ToDayIsWork(OpName);
            // "1" shows a reminder box on the station page; other results just move on.
            if (dt_IsWork.Rows[0]["result"].ToString() == "1")
            {
                SendMessageFun.SendInfomation("ShowTipBox", "请注意检查油箱剩余油量！", OpName);
            }
            //----------------
            bizFacade.BaseDataSystemMES.MesServer_Process_EngineTypeOverBQ(OpName);
            // The first two arguments pair up character by character, as in this class's own
            // Sendmessage: codes 1, 2, 3 and 5 each with value 1.
            SendMessageFun.SendMessage("1235", "1111", OpName);
            //--通知获取户型码安全状态（MES确认工件前）
            MesServerWork.MIS_BASE.Read_PalletInfo(OpName, out SafetyManage_Pallet_Upline);
            //--通知检查类型
            //工位判定延时安全状态(读取2017-12-20)
            MesServerWork.MIS_BASE.Read_RepairStatus_PLC(OpName, out RepairStatus);
            // Forwards the pallet safety state read just above so the page can show the quality
            // mask.
            SendMessageFun.SendInfomation("QualityMask", Convert.ToString(SafetyManage_Pallet_Upline), OpName);

            // Forwards the repair-delay state read from the PLC as a number string.
            SendMessageFun.SendInfomation("RepairPartStatusPLC", Convert.ToString(RepairStatus), OpName);
            // Tag 112 is set to 1 only when this lookup is true; WorkStart's stop branch writes it
            // back to 0.
            if (bizFacade.BaseDataSystemMES.Get_IsExistPKB(EngineType))
            {
                MesServerWork.MIS_BASE.WritePLC(112, OpName, 1);
            }
            //Write操作类型，拧紧程序号，传递数量
            System.Data.DataTable dt_EngineTypeStepBarInfo = bizFacade.BaseDataSystemMES.Get_WorkPositionSizeByPBOM(OpName, EngineType);
            // An empty table writes nothing and leaves the step tags as they were.
            for (int i = 0; i <= dt_EngineTypeStepBarInfo.Rows.Count - 1; i++)
            {
                // Step number used as an offset into three tag blocks; for example step 3 writes
                // tags 130, 140 and 150.
                int index = Convert.ToInt32(dt_EngineTypeStepBarInfo.Rows[i]["OP本工位操作顺序号"]); ;
                // Block starting at 127: operation type for this step.
                MesServerWork.MIS_BASE.WritePLC(127 + index, OpName, dt_EngineTypeStepBarInfo.Rows[i]["主线设备操作类型"]);
                // Block starting at 137: tightening program number for this step.
                MesServerWork.MIS_BASE.WritePLC(137 + index, OpName, dt_EngineTypeStepBarInfo.Rows[i]["拧紧程序号"]);
                // Block starting at 147: transfer quantity for this step; WorkStart clears tags
                // 128 to 167, which covers all three blocks for steps 1 to 10.
                MesServerWork.MIS_BASE.WritePLC(147 + index, OpName, dt_EngineTypeStepBarInfo.Rows[i]["传递数量"]);
            }
            //写售后机型
            System.Data.DataTable dt_EngineAftermarketType = bizFacade.BaseDataSystemMES.Get_EngineAftermarketType(EngineType);
            // Row 0 must exist; the flag, 0 or 1, goes to tag 53, which WorkStart's stop branch
            // zeroes.
            int iRes = Convert.ToInt32(dt_EngineAftermarketType.Rows[0]["是否售后机型"]);
            MesServerWork.MIS_BASE.WritePLC(53, OpName, iRes);

            // The allow decision is made last, after every changeover tag has been written, so
            // FixAllow is raised only once the station data is in place.
            bizFacade.BaseDataSystemMES.MesServer_Judge_IsCanWork(OpName, out IsAllowVerify);
            if (IsAllowVerify == 1)
            {
                //允许进行质量判定
                MesServerWork.MIS_BASE.Write_FixAllow(OpName, true);
            }
            else
            {
                // When the check is refused the PLC flag is left unchanged and the operator is
                // told to scan material instead.
                SendMessageFun.AsyncSendMessage_Notice(OpName, "请扫描物料！");
            }
        }
        /// <summary>
        /// 确认是否返修,返修写该有动作，不返修则判定工件
        /// </summary>
        /// <param name="OpName"></param>
        private void IsNeedRepaire_OK(string OpName)
        {
            // Defaults for the out parameters; the select call below fills them from the station's
            // stored MOBY values.
            string orderForm = "";
            int EngineTypeID = 0;
            string EngineType = "";
            string EngineID = "";
            string MesMoby1 = "";
            int PalletCode = 0;
            string OrderForm1 = "";
            // Reads back the values EngineTypeGetOver_PLC stored with OpName_MIS_MOBY_Insert, so
            // the changeover can be replayed without reading the PLC again.
            bizFacade.BaseDataSystemMES.OpName_MIS_Moby_Select(OpName, out orderForm, out EngineTypeID, out EngineType, out EngineID, out MesMoby1, out PalletCode, out OrderForm1);
            // MesMoby1 is converted to the pallet code; a non-numeric value makes Convert.ToInt32
            // throw, and WebSubmit's catch logs it.
            EngineTypeGetOver_PLC_Work(OpName, EngineTypeID, EngineType, EngineID, Convert.ToInt32(MesMoby1), orderForm);
        }

        /// <summary>
        /// 发送多种消息
        /// </summary>
        /// <param name="MessageNumm"></param>
        /// <param name="Value"></param>
        private void Sendmessage(string MessageNumm, string Value, string OpName)
        {
            // Pairs each code character with the character at the same index in Value, so Value
            // must be at least as long as MessageNumm; "24" with "11" sends MaterialList|1 then
            // OrderFormList|1.
            for (int i = 0; i < MessageNumm.Length; i++)
            {
                // Calls the char overload below once per pair, in order from left to right.
                Sendmessage(MessageNumm[i], Value[i].ToString(), OpName);
            }
        }
        /// <summary>
        /// 发送消息（具体实现功能）
        /// </summary>
        /// <param name="Num"></param>
        /// <param name="Value"></param>
        /// <returns></returns>
        private string Sendmessage(char Num, string Value, string OpName)
        {
            // Stays empty for '8' and for any unlisted character, so those send nothing and return
            // an empty string.
            string message = "";
            string ReturnMessage = "";
            // Each case builds "MES|<Command>|<station>|<value>" and sends it through
            // AsyncSendMessage.
            switch (Num)
            {
                case '1':

                    message = "MES|ProcessList|" + OpName + "|" + Value;
                    ReturnMessage = AsyncSendMessage(message);
                    break;
                case '2':
                    message = "MES|MaterialList|" + OpName + "|" + Value;
                    ReturnMessage = AsyncSendMessage(message);
                    break;
                case '3':
                    message = "MES|PicShow|" + OpName + "|" + Value;
                    ReturnMessage = AsyncSendMessage(message);
                    break;
                case '4':
                    message = "MES|OrderFormList|" + OpName + "|" + Value;
                    AsyncSendMessage(message);
                    break;
                case '5':
                    message = "MES|ShowMoby|" + OpName + "|" + Value;
                    ReturnMessage = AsyncSendMessage(message);
                    break;
                case '6':
                    message = "MES|MaterialCheckPosition|" + OpName + "|" + Value;
                    ReturnMessage = AsyncSendMessage(message);
                    break;
                case '7':
                    message = "MES|WorkStart|" + OpName + "|" + Value;
                    ReturnMessage = AsyncSendMessage(message);
                    break;
                case '8':
                    break;
                case '9':
                    message = "MES|ConfirmOkGo|" + OpName + "|" + Value;
                    ReturnMessage = AsyncSendMessage(message);
                    break;
                case 'a':
                    message = "MES|FixAllow|" + OpName + "|" + Value;
                    ReturnMessage = AsyncSendMessage(message);
                    break;
            }
            // Returns the reply of the last send, or an empty string when nothing was captured.
            return ReturnMessage;
        }
        /// <summary>
        /// 发送指令
        /// </summary>
        /// <param name="Command">指示，如：Barcode，WorkStart</param>
        /// <param name="Value">传递值，若干个合并为string[]传递</param>
        private string SendInfomation(string Command, string Value, string OpName)
        {
            // Same message layout as the char switch in Sendmessage, but with any command name the
            // caller supplies.
            string message = "MES|" + Command + "|" + OpName + "|" + Value;
            return AsyncSendMessage(message);
        }
        /// <summary>
        /// 发送实际产量
        /// </summary>
        /// <param name="OpName"></param>
        private void SendActuallyCount(string OpName, int tagValue)
        {

            // Only a zero tag value triggers the count message; any other value does nothing.
            if (tagValue == 0)
            {
                try
                {
                    int EngineHour = 0;
                    int EngineHour_32IEA = 0;
                    // Both counters come back as out parameters from the database query.
                    bizFacade.BaseDataSystemMES.OpNameCount_New(OpName, out EngineHour, out EngineHour_32IEA);  //发动机工位，4H工位
                    // Value is the two counts joined by '&', for example 12 and 3 give "12&3".
                    string message = "MES|ActuallyCount|" + OpName + "|" + EngineHour.ToString() + "&" + EngineHour_32IEA.ToString();//各种统计 机加计数，装配计数，
                    AsyncSendMessage(message);
                }
                catch (Exception)
                {
                }
            }
        }
        private void aa()
        {
        }
        /// <summary>
        /// MES方法集合处理类
        /// </summary>
        /// <param name="recData"></param>
        public void FunWork(string recData)
        {
            // Held only while the request is parsed and routed; queued handlers finish after it is
            // released.
            lock (lockFunWork)
            {
                // Expects at least four fields; fewer makes the indexing below throw, and the
                // exception leaves FunWork because it has no catch.
                var CmdList = DoWhatPlc.MessageText.GetCmdStringList(recData);
                var head = CmdList[0].ToString();  //请求类型
                var tagtype = CmdList[1].ToString();  //请求类型
                var OpName = CmdList[2].ToString();  //指令名称 
                var value = CmdList[3].ToString(); //传输内容
                DoWhatPlc.CustomeEvetnArgs e1 = new DoWhatPlc.CustomeEvetnArgs();
                // Heads other than BarCode, WEB and PLC are ignored.
                switch (head)
                {
                    case "BarCode":
                        e1.OpName = OpName;
                        e1.TagValue = value;
                        fun_Barcode(e1);
                        break;
                    case "WEB":
                        e1.OpName = OpName;
                        // Type and value are joined again with '|' so WebSubmit can split them
                        // back into command and argument.
                        e1.TagValue = tagtype + "|" + value;
                        fun_WebSubmit(e1);
                        break;
                    case "PLC":
                        // For PLC requests the value field is a JSON copy of the event arguments,
                        // carrying the tag value and tag-type code.
                        var PlcEvent = JsonConvert.DeserializeObject<DoWhatPlc.CustomeEvetnArgs>(value);
                        // Normalises boolean tag values to "0" or "1" so handlers can use
                        // Convert.ToInt32; any other value is kept as its string form.
                        switch (Convert.ToString(PlcEvent.TagValue).ToLower())
                        {
                            case "false":
                                {
                                    string data2 = "0";
                                    PlcEvent.TagValue = data2;
                                }
                                break;
                            case "true":
                                {
                                    string data2 = "1";
                                    PlcEvent.TagValue = data2;
                                }
                                break;
                            default:
                                {
                                    string data2 = Convert.ToString(PlcEvent.TagValue);
                                    PlcEvent.TagValue = data2;
                                }
                                break;
                        }
                        // Routes by tag-type code; codes not listed here are dropped without a
                        // reply.
                        switch (Convert.ToString(PlcEvent.TagTypeCodeID))
                        {
                            ///开始工作
                            case "2":
                                {
                                    fun_WorkStart(PlcEvent);
                                }
                                break;
                            //请求判定
                            case "19":
                                {
                                    fun_MesRead(PlcEvent);
                                }
                                break;
                            //工件获取完成
                            case "20":
                                {
                                    fun_MesReadOver(PlcEvent);
                                }
                                break;
                            //检查OK
                            case "22":
                                {
                                    fun_IsOk(PlcEvent);
                                }
                                break;
                            //PLC确认接收换型完成
                            case "44":
                                {
                                    fun_EngineTypeGetOverPLC(PlcEvent);
                                }
                                break;
                            //模拟是否 OK
                            case "51":
                                {
                                    fun_ConfirmOkGo(PlcEvent);
                                }
                                break;
                            //NG放行执行
                            case "8":
                                {
                                    fun_FalseGo(PlcEvent);
                                }
                                break;
                            case "65":
                                {
                                    fun_MesSaveNowData(PlcEvent);
                                }
                                break;
                            //请求PLC设备状态
                            case "63":
                                {
                                    // Answered inline under the lock instead of being queued; any
                                    // non-zero status is reported to the page as 1.
                                    string E_Status;
                                    MesServerWork.MIS_BASE.Read_TagTypeID(63, OpName, out E_Status);
                                    // A non-numeric status makes Convert.ToInt32 throw, and the
                                    // exception leaves FunWork.
                                    if (Convert.ToInt32(E_Status) == 0)
                                    {
                                        SendMessageFun.SendInfomation("PlcStatus", "0", OpName);
                                    }
                                    else
                                    {
                                        SendMessageFun.SendInfomation("PlcStatus", "1", OpName);
                                    }
                                }
                                break;
                            //PLC请求结果卡片工号
                            case "125":
                                {
                                    // Passes the PLC value straight to the page; codes 125 and 126
                                    // are also read back by the againGetWorkPosition web action
                                    // and on page refresh.
                                    SendMessageFun.SendInfomation("CodeNumber", PlcEvent.TagValue.ToString(),OpName);
                                }
                                break;
                            case "126":
                                {
                                    SendMessageFun.SendInfomation("CodeNumberWorkNumber", PlcEvent.TagValue.ToString(), OpName);
                                }
                                break;
                                //泄漏油测试请求
                            case "64":
                                { SendMessageFun.SendInfomation("OilTestEnd", PlcEvent.TagValue.ToString(), OpName);
                                    // Undoes the oilTestStart web action: tag 73 goes back to 0
                                    // and tag 35 is cleared once the PLC reports the end of the
                                    // test.
                                    MesServerWork.MIS_BASE.WritePLC(73, OpName,0);
                                    MesServerWork.MIS_BASE.WritePLC(35, OpName, false);
                                } break;
                            case "111":
                                { SendMessageFun.SendInfomation("OilTestResult", PlcEvent.TagValue.ToString(), OpName);
                                    
                                } break;
                            case "71":
                                {
                                    SendMessageFun.SendInfomation("PlcIsManual", PlcEvent.TagValue.ToString(), OpName);
                                }
                                break;
                        }
                        break;
                }
            }

        }
        //把里面的数据交给不同的方法实现
        #region
        /// <summary>
        /// 工位申请,每次扫码前要检查 Writestatus中123456是否连续OK
        /// 检查1234开机自检状态，5不可工作，3140=网络状态 0断网 1正常 2信号 6工件需要检查
        /// </summary>
        /// <param name="e"></param>
        /// 
        public void fun_Barcode(DoWhatPlc.CustomeEvetnArgs e)
        {
            // Returns at once; two scans for the same station can be processed at the same time on
            // different pool threads.
            ThreadPool.QueueUserWorkItem(Barcode, e);
        }
        /// <summary>
        /// MIS与机床心跳
        /// </summary>
        /// <param name="e"></param>
        public void fun_HeartBeatMIS(DoWhatPlc.CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(HeartBeat, e);
        }
        /// <summary>
        /// 重置设备状态
        /// </summary>
        /// <param name="e"></param>
        public void fun_WritePLC(DoWhatPlc.CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(WritePLC, e);
        }
        /// <summary>
        /// 工件获取完成换型文件
        /// </summary>
        /// <param name="e"></param>
        public void fun_EngineTypeGetOverPLC(DoWhatPlc.CustomeEvetnArgs e)
        {
            // Queued like the others, so the changeover runs outside FunWork's lock and can
            // overlap a web action for the same station.
            ThreadPool.QueueUserWorkItem(EngineTypeGetOver_PLC, e);
        }
        /// <summary>
        /// 工件放行
        /// </summary>
        /// <param name="e"></param>
        public void fun_ConfirmOkGo(DoWhatPlc.CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(ConfirmOkGo, e);
        }
        /// <summary>
        /// NG工件放行
        /// </summary>
        /// <param name="e"></param>
        public void fun_FalseGo(DoWhatPlc.CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(FalseGO, e);
        }
        //   PLC请求获取零件数据
        public void fun_MesRead(DoWhatPlc.CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(MesRead, e);
        }
        //机床返回工件获取完成
        public void fun_MesReadOver(DoWhatPlc.CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(MesReadOver, e);
        }
        //开始工作
        public void fun_WorkStart(DoWhatPlc.CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(WorkStart, e);
        }
        /// <summary>
        ///  WEB系统点击按钮最终实现动作//各种动作执行函数入口
        /// </summary>
        /// <param name="e"></param>
        public void fun_WebSubmit(DoWhatPlc.CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(WebSubmit, e);
        }
        /// <summary>
        /// 保存实时质量数据
        /// </summary>
        /// <param name="e"></param>
        public void fun_MesSaveNowData(DoWhatPlc.CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(MesSaveNowData, e);
        }
        public void fun_IsOk(DoWhatPlc.CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(IsOk, e);
        }


        #endregion

        #region 函数集合
        /// <summary>
        /// 向web发送指令
        /// </summary>
        /// <param name="Message"></param>
        private string AsyncSendMessage(string Message)
        {
            // Returns whatever reply MIS_BASE gives for the sent message.
            return MesServerWork.MIS_BASE.asyncSendMessage(Message);
        }
        //发送notice
        private void AsyncSendMessage_Notice(string opname, string notice)
        {
            // The notice text is stored in the database; the web message only signals that a
            // notice exists, with value 1.
            bizFacade.BaseDataSystemMES.Web_Notice_Insert(opname, notice);
            string message1 = "MES|Notice|" + opname + "|" + 1;
            MesServerWork.MIS_BASE.asyncSendMessage(message1);
        }
        /// <summary>
        /// 标记机通信消息方法，详细格式参考消息集合表格，在详细功能集合的底部添加功能
        /// </summary>
        /// <param name="Message"></param>
        private void asyncSendMessageToMark(string Message)
        {

            string message = Message;
        }
        /// <summary>
        /// 标记机标记成功信号发送给LED屏
        /// </summary>
        /// <param name="OpName"></param>
        private void asyncSendMessageLED(string OpName)
        {
            string message = "MIS|" + OpName + "|0|1";
        }
        #endregion
        //分功能函数
        #region
        void HeartBeat(object e)
        {
            try
            {
                var evt = (DoWhatPlc.CustomeEvetnArgs)e;
                string WorkName = Convert.ToString(evt.OpName);
                int temp = Convert.ToInt32(evt.TagValue);
                if (temp == 1)
                {
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Sends the station's real-time quality data when the PLC tag is 1; a non-numeric tag
        /// throws inside the try and is silently dropped.
        /// </summary>
        void MesSaveNowData(object e)
        {
            try
            {
                var evt = (DoWhatPlc.CustomeEvetnArgs)e;
                string WorkName = Convert.ToString(evt.OpName);
                int temp = Convert.ToInt32(evt.TagValue);
                if (temp == 1)
                {
                    string Data = MisDataSaveDateMesRead.Funtion.GetRealTimeQualityData(WorkName);
                    SendMessage.AsyncSendMessage("MES|ShowTimelyQuality_Resources|" + WorkName + "|" + Data);
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Reports the PLC quality mask to the page as 0 or 1.
        /// </summary>
        void IsOk(object e)
        {
            try
            {
                var evt = (DoWhatPlc.CustomeEvetnArgs)e;
                string WorkName = Convert.ToString(evt.OpName);
                int temp = Convert.ToInt32(evt.TagValue);
                int F_Status;
                MesServerWork.MIS_BASE.Read_QualityMask(WorkName, out F_Status);
                // Any state other than 1 is reported as 0; for example a read value of 2 is sent
                // as "0".
                if (F_Status == 1)
                {
                    F_Status = 1;
                }
                else
                {
                    F_Status = 0;
                }
                string message = "MES|QualityMask|" + WorkName + "|" + F_Status.ToString();
                SendMessage.AsyncSendMessage(message);
            }
            catch (Exception)
            {
            }


        }
        //写入实现方法
        public void WritePLC(object e)
        {
        }
        /// <summary>
        /// 扫描一维码申请工作
        /// </summary>
        /// <param name="e"></param>
        public void Barcode(object e)
        {
            // Errors anywhere in the scan path are logged with code 4 together with the event
            // arguments.
            try
            {

                var evt = (DoWhatPlc.CustomeEvetnArgs)e;
                string WorkName = Convert.ToString(evt.OpName);
                string BarCodeData = Convert.ToString(evt.TagValue);
                // Echoes the raw scan to the page before any checks, so the operator sees it even
                // when it is rejected.
                SendMessageFun.SendInfomation("BarCodeData", BarCodeData, WorkName);
                string Engine_Code = "";

                //** 获取 PLC 设备状态信息 做拼本合格证条码
                int EngineTypeID;
                string EngineID, EngineType;
                int PartPallet_Code;
                string OrderForm;
                // Engine type is read from the PLC here because the aftermarket check below needs
                // it.
                MesServerWork.MIS_BASE.GetEngineTypeFromPLC(WorkName, out EngineTypeID, out EngineType, out EngineID, out PartPallet_Code, out OrderForm);

                bool Engine_Success = false;
                DataTable dt = bizFacade.BaseDataSystemMES.OpNameIsAllowWork(WorkName);
                // Prompt type 3 blocks work at this station: the stored prompt text is shown and
                // the scan is ignored.
                if (Convert.ToInt32(dt.Rows[0]["提示类型"]) == 3)
                {
                    SendMessageFun.SendInfomation("ShowTipBox", dt.Rows[0]["提示文本"].ToString(), WorkName);
                    return;
                }
                // At least two '*' characters mark an assembly barcode; for example "A*B*C" splits
                // into 3 parts and takes this branch.
                if (BarCodeData.Split('*').Length > 2)  //总成条码，含多个*分隔
                {

                    System.Data.DataTable dt_EngineAftermarketType = bizFacade.BaseDataSystemMES.Get_EngineAftermarketType(EngineType);
                    int iRes = Convert.ToInt32(dt_EngineAftermarketType.Rows[0]["是否售后机型"]);
                    // Aftermarket engines need no printed label, so the scan stops after the tip
                    // box.
                    if (iRes == 1)
                    {
                        string message_ShowTip = "MES|ShowTipBox|" + WorkName + "|" + "该工件为售后机型，无需打印条码";
                        SendMessage.AsyncSendMessage(message_ShowTip);
                        return;
                    }
                    //检测零件装配状态  POP
                    DataTable dt_BarCode = bizFacade.BaseDataSystemMES.J07ET050_BarCode_Check(BarCodeData, 2);
                    // Only a result of 1 raises tag 69 and sends the print job; the notice below
                    // is sent either way.
                    if (Convert.ToInt32(dt_BarCode.Rows[0]["result"]) == 1)
                    {
                        MesServerWork.MIS_BASE.WritePLC(69, WorkName, true);
                        //标记机打标 
                        string barcodeprint = $"J07ET050~01~BRAMEREN_BarCode_J07ET050|DataMartix^Code3^{dt_BarCode.Rows[0]["铭牌码"]}|TEXT^TEXT3^{dt_BarCode.Rows[0]["零件号"]}|TEXT^TEXT2^{dt_BarCode.Rows[0]["福田零件号"]}|TEXT^TEXT4^{dt_BarCode.Rows[0]["序列号"]}"; ;
                        // The print job goes out over MQTT on the "MesPrint" topic in a separate
                        // task, so the handler does not wait for the publish.
                        Task.Run(() => MesWorkMqtt.Mqtt.Publish("MesPrint", $"J07ET050~01~BRAMEREN_BarCode_J07ET050|DataMartix^Code3^{dt_BarCode.Rows[0]["铭牌码"]}|TEXT^TEXT3^{dt_BarCode.Rows[0]["零件号"]}|TEXT^TEXT2^{dt_BarCode.Rows[0]["福田零件号"]}|TEXT^TEXT4^{dt_BarCode.Rows[0]["序列号"]}"));

                    }
                    // Shows the database's message for the check, whether it passed or not.
                    SendMessageFun.AsyncSendMessage_Notice(WorkName, dt_BarCode.Rows[0]["msg"].ToString());
                }
                else if (BarCodeData.Split(')').Length > 3)//铭牌条码
                {
                    //扫铭牌条码 告诉页面 铭牌条码是否合格
                    DataTable dt_BarCode = bizFacade.BaseDataSystemMES.J07ET050_BarCode_Check(BarCodeData, 1);
                    SendMessageFun.AsyncSendMessage_Notice(WorkName, dt_BarCode.Rows[0]["msg"].ToString());
                }
                else
                {
                    // Scans matching neither pattern only produce a prompt to scan a valid
                    // nameplate or assembly barcode.
                    SendMessageFun.AsyncSendMessage_Notice(WorkName, "请扫描正确的铭牌码或总成条码！");
                }
            }


            catch (Exception ex)
            {
                // Logs the failure with code 4, the event arguments and the exception.
                MisDataSaveDate.FuntionMesRead.Alarm_SaveFileLog4Error(4, e, "Fun1056", ex);

            }
        }

        void ConfirmOkGo(object e)
        {
            try
            {
                var evt = (DoWhatPlc.CustomeEvetnArgs)e;
                string WorkName = Convert.ToString(evt.OpName);
                int temp = Convert.ToInt32(evt.TagValue);
                // Acts only on a tag value of 1; other values, such as a reset to 0, change
                // nothing.
                if (temp == 1)
                {
                    // Records the material check as passed (1), sends MaterialList|1 and
                    // OrderFormList|1, then tells the PLC the material check is over.
                    bizFacade.BaseDataSystemMES.Material_Insert(WorkName, 1);
                    Sendmessage("24", "11", WorkName);
                    MesServerWork.MIS_BASE.Write_MaterialVerifyOver(WorkName, true);
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 工位机获取 发动机型号，编码，工件数量
        /// </summary>
        /// <param name="e"></param>
        void EngineTypeGetOver_PLC(object e)
        {
            try
            {
                var evt = (DoWhatPlc.CustomeEvetnArgs)e;
                string WorkName = Convert.ToString(evt.OpName);
                int temp = Convert.ToInt32(evt.TagValue);
                // Only a rising signal of 1 starts the changeover; a value of 0 is ignored.
                if (temp == 1)
                {
                    //从PLC获取发动机型号、编码、工件数量、序列号、订单号
                    int EngineTypeID;
                    string EngineID, EngineType, OrderForm;
                    int PartPallet_Code;
                    MesServerWork.MIS_BASE.GetEngineTypeFromPLC(WorkName, out EngineTypeID, out EngineType, out EngineID, out PartPallet_Code, out OrderForm);
                    DataTable dt = bizFacade.BaseDataSystemMES.OpNameIsAllowWork(WorkName);
                    // Same blocking rule as Barcode: prompt type 3 shows the text and stops the
                    // changeover.
                    if (Convert.ToInt32(dt.Rows[0]["提示类型"]) == 3)
                    {
                        SendMessageFun.SendInfomation("ShowTipBox", dt.Rows[0]["提示文本"].ToString(), WorkName);
                        return;
                    }
                    //from plc to mes
                    if (EngineTypeID <= 0 || EngineType.Length == 0 || EngineID.Length == 0 || OrderForm.Length == 0)
                    {
                        SendMessageFun.AsyncSendMessage_Notice(WorkName, "PLC传递机型为空");
                        return;
                    }
                    // The five values are saved to the station's MOBY slots; IsNeedRepaire_OK
                    // later reads them back from there.
                    bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(WorkName, bizFacade.MobyTagType.EngineTypeID, EngineTypeID.ToString());
                    bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(WorkName, bizFacade.MobyTagType.EngineType, EngineType);
                    bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(WorkName, bizFacade.MobyTagType.EngineID, EngineID);
                    bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(WorkName, bizFacade.MobyTagType.OrderForm, OrderForm);
                    bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(WorkName, bizFacade.MobyTagType.PartPallet_Code, PartPallet_Code.ToString());
                    //---是否返工
                    DataTable dt_IsBack = bizFacade.BaseDataSystemMES.Get_IsBackWork(WorkName, EngineID);
                    // A rework part gets tag 33 set and a tip box, and the normal changeover is
                    // skipped; WorkStart's stop branch clears tag 33.
                    if (dt_IsBack.Rows[0]["result"].ToString() == "1")
                    {
                        //发对返工工艺
                        MesServerWork.MIS_BASE.WritePLC(33, WorkName, true);
                        string message = "MES|ShowTipBox|" + WorkName + "|" + "该工件为返工工件！";
                        SendMessage.AsyncSendMessage(message);
                        return;
                    }

                    //---处理两次工作
                    DataTable dt_IsTwo = bizFacade.BaseDataSystemMES.EngineIsTwoWork(WorkName, OrderForm, EngineID);
                    // A part already worked once turns off FixAllow and asks the page to decide;
                    // the page answers with the twoWork or twoWorkSkip web action.
                    if (dt_IsTwo.Rows[0]["result"].ToString() == "1")
                    {
                        MesServerWork.MIS_BASE.Write_FixAllow(WorkName, false);
                        string message = "MES|Engine_Is_TwoWork|" + WorkName + "|" + "1";
                        SendMessage.AsyncSendMessage(message);
                        return;
                    }
                    //--继续读取工件信息
                    EngineTypeGetOver_PLC_Work(WorkName, EngineTypeID, EngineType, EngineID, PartPallet_Code, OrderForm);

                }
            }
            catch (Exception ex)
            {
                // Logs the failure with code 2 with the event arguments.
                MisDataSaveDate.FuntionMesRead.Alarm_SaveFileLog4Error(2, e, "Fun1056", ex);

            }
        }
        /// <summary>
        /// Handles the page's "twoWork" answer: rereads the engine data from the PLC and runs the
        /// full changeover without the allow, rework and repeat checks.
        /// </summary>
        void EngineTypeGetOver_PLC_Work_two(string OpName)
        {
            int EngineTypeID;
            string EngineID, EngineType, OrderForm;
            int PartPallet_Code;
            MesServerWork.MIS_BASE.GetEngineTypeFromPLC(OpName, out EngineTypeID, out EngineType, out EngineID, out PartPallet_Code, out OrderForm);
            EngineTypeGetOver_PLC_Work(OpName, EngineTypeID, EngineType, EngineID, Convert.ToInt32(PartPallet_Code), OrderForm);
        }

        /// <summary>
        /// PLC直接跳过两次工作检查，处理返修工件
        /// </summary>
        /// <param name="OpName"></param>
        void EngineTypeGetOver_PLC_Work_Skip(string OpName)
        {
            // Sets both completion flags directly, so the part goes on without any changeover
            // writes or material check.
            MesServerWork.MIS_BASE.Write_MesReadOver(OpName, true);
            MesServerWork.MIS_BASE.Write_MaterialVerifyOver(OpName, true);
        }
        /// <summary>
        /// NG物料确认处理
        /// </summary>
        /// <param name="e"></param>
        void FalseGO(object e)
        {
            try
            {
                var evt = (DoWhatPlc.CustomeEvetnArgs)e;
                string WorkName = Convert.ToString(evt.OpName);
                int temp = Convert.ToInt32(evt.TagValue);
                // Mirrors ConfirmOkGo, except the material record is saved as NG with result 2.
                if (temp == 1)
                {
                    bizFacade.BaseDataSystemMES.Material_Insert_NG(WorkName, 2);
                    Sendmessage("24", "11", WorkName);
                    MesServerWork.MIS_BASE.Write_MaterialVerifyOver(WorkName, true);
                }
            }
            catch (Exception)
            {
            }
        }
        void MesRead(object e)
        {
            try
            {

                var evt = (DoWhatPlc.CustomeEvetnArgs)e;
                string WorkName = Convert.ToString(evt.OpName);
                int temp = Convert.ToInt32(evt.TagValue);
                // A tag value of 1 records the part; any other value takes the else branch and
                // lowers the handshake flags.
                if (temp == 1)
                {
                    // Returns the ID of the material-list judgement that the inserts and page
                    // message below all share.
                    int JudgeResult_MaterialList_ID = MisDataSaveDateMesRead.Funtion.MesRead(WorkName, temp.ToString(), ((object)evt.TagID).ToString(), false);
                    bizFacade.BaseDataSystemMES.Material_Insert(WorkName, JudgeResult_MaterialList_ID);
                    bizFacade.BaseDataSystemMES.WorkStartInsert(WorkName, JudgeResult_MaterialList_ID, null);
                    // Value is "1&" followed by the ID, for example "1&57".
                    SendMessageFun.SendInfomation("ShowTimelyQuality", "1&" + JudgeResult_MaterialList_ID.ToString(), WorkName);

                    // Raised only after both inserts succeed; if one throws, the flag stays down
                    // and the error is logged with code 3.
                    MesServerWork.MIS_BASE.Write_MesReadOver(WorkName, true);
                    SendMessage.SendActuallyCount(WorkName, temp);
                }
                else
                {
                    // Clears the read, release, allow and material flags so the next part starts
                    // from a clean handshake.
                    MesServerWork.MIS_BASE.Write_MesReadOver(WorkName, false);
                    MesServerWork.MIS_BASE.Write_ConfirmOkGo(WorkName, false);
                    MesServerWork.MIS_BASE.Write_FixAllow(WorkName, false);
                    MesServerWork.MIS_BASE.Write_ConfirmOkGo(WorkName, false);
                    MesServerWork.MIS_BASE.Write_MaterialVerifyOver(WorkName, false);
                }
            }
            catch (Exception ex)
            {
                // Logs the failure with code 3 with the event arguments.
                MisDataSaveDate.FuntionMesRead.Alarm_SaveFileLog4Error(3, e, "Fun1056", ex);

            }
        }
        /// <summary>
        /// 读取完成
        /// </summary>
        /// <param name="e"></param>
        void MesReadOver(object e)
        {

        }

        /// <summary>
        /// web动作集合
        /// </summary>
        /// <param name="e"></param>
        void WebSubmit(object e)
        {
            try
            {
                // TagValue arrives as "command|argument" from FunWork's WEB branch.
                var evt = (DoWhatPlc.CustomeEvetnArgs)e;
                string WorkName = Convert.ToString(evt.OpName);
                string tagvalue = Convert.ToString(evt.TagValue);
                var CmdList = tagvalue.Split('|');
                // Exactly one '|' is required; an argument that itself contains '|' makes the
                // request be ignored.
                if (CmdList.Length != 2) return;
                var paramValue = CmdList[0].ToString();  //请求类型
                var value = CmdList[1].ToString(); //传输内容
                // Arguments are '&'-separated, and len counts them; for example "OnLineState|2"
                // gives command "OnLineState", value "2" and len 1.
                var valuelist = value.Split('&'); //传输参数集合，&为分隔
                int len = valuelist.Length;
                string EngineType_HashID = "";
                // Sets up the shared MIS_BASE hashtables if they are not yet there, before reading
                // one of them below.
                if (MesServerWork.MIS_BASE.hashtable_EngineGetOver_EngineTypeID == null)
                {
                    MesServerWork.MIS_BASE.InitHashtable_MesServerCode();
                }

                if (MesServerWork.MIS_BASE.hashtable_EngineGetOver_EngineID.ContainsKey(WorkName))
                {
                    // Engine ID held for this station, or an empty string if none; the NG record
                    // actions below use it as their key.
                    EngineType_HashID = MesServerWork.MIS_BASE.hashtable_EngineGetOver_EngineID[WorkName].ToString();
                }
                DoWhatPlc.CustomeEvetnArgs e1 = new DoWhatPlc.CustomeEvetnArgs();
                e1.OpName = WorkName;
                e1.TagValue = value;
                switch (paramValue)
                {
                    case "WritePLC":
                        {
                            // Single-value commands reject a value with more than one '&' part and
                            // return without doing anything.
                            if (len > 1)
                                return;
                            fun_WritePLC(e1); //机床 使用
                            break;
                        };
                    case "Barcode":
                        {
                            if (len > 1)
                                return;
                            fun_Barcode(e1);
                            break;
                        };
                    case "ConfirmOkGo":
                        {

                            // Clears any NG record for this engine, then sends a one-second
                            // ConfirmOkGo pulse with FalseGO held low; the sleep blocks this pool
                            // thread.
                            bizFacade.BaseDataSystemMES.BaseData_tagTable_Engine_IsNG_Delete(WorkName, EngineType_HashID);
                            MesServerWork.MIS_BASE.Write_ConfirmOkGo(WorkName, true);
                            MesServerWork.MIS_BASE.Write_FalseGO(WorkName, false);
                            Thread.Sleep(1000);
                            MesServerWork.MIS_BASE.Write_ConfirmOkGo(WorkName, false);
                        }; break;
                    case "FalseGO":
                        {
                            // Same pulse shape as ConfirmOkGo but on FalseGO, after clearing the
                            // NG record.
                            bizFacade.BaseDataSystemMES.BaseData_tagTable_Engine_IsNG_Delete(WorkName, EngineType_HashID);
                            MesServerWork.MIS_BASE.Write_FalseGO(WorkName, true);
                            MesServerWork.MIS_BASE.Write_ConfirmOkGo(WorkName, false);
                            Thread.Sleep(1000);
                            MesServerWork.MIS_BASE.Write_FalseGO(WorkName, false);
                        }; break;
                    case "NgGO":
                        {
                            // Unlike FalseGO, this records the engine as NG before sending the
                            // FalseGO pulse.
                            bizFacade.BaseDataSystemMES.BaseData_tagTable_Engine_IsNG_Insert(WorkName, EngineType_HashID, "", "");
                            MesServerWork.MIS_BASE.Write_FalseGO(WorkName, true);
                            MesServerWork.MIS_BASE.Write_ConfirmOkGo(WorkName, false);
                            Thread.Sleep(1000);
                            MesServerWork.MIS_BASE.Write_FalseGO(WorkName, false);
                        }; break;
                    case "OnLineState":
                        {

                            try
                            {
                                if (len > 1)
                                    return;
                                int online = Convert.ToInt32(value);
                                // Values 0, 1 and 2 are stored and written to the PLC; 2 adds a
                                // notice that MES is blocked, 0 a notice that it is back on, and 1
                                // no notice.
                                if (online <= 2)
                                {
                                    bizFacade.BaseDataSystemMES.IsOnLine_Update(WorkName, value.ToString());
                                    MesServerWork.MIS_BASE.Write_OnLineState(WorkName, Convert.ToInt32(value));
                                    if (online == 2) SendMessage.AsyncSendMessage_Notice(WorkName, "屏蔽MES！");
                                    if (online == 0) SendMessage.AsyncSendMessage_Notice(WorkName, "启用MES！");
                                }
                            }
                            catch { };
                            break;
                        }
                    case "Reset":
                        {
                            SetMoby(WorkName);
                        }; break;
                    case "FixAllow":
                        {
                            // Drives the flag low and then high, so it changes from false to true
                            // even if it was already true.
                            MesServerWork.MIS_BASE.Write_FixAllow(WorkName, false);
                            MesServerWork.MIS_BASE.Write_FixAllow(WorkName, true);
                        }; break;
                    case "IsAutoGetEngineID":
                        {
                            if (len > 1)
                                return;
                            MesServerWork.MIS_BASE.Write_IsAutoGetEngineID(WorkName, Convert.ToInt32(value));
                        }; break;
                    case "PartPalletGoOver"://新增加工位小车完成清零信号
                        {
                            int PartPallet_Go_Over;
                            MesServerWork.MIS_BASE.Read_PartPalletGoOver(WorkName, out PartPallet_Go_Over);
                            // Writes back what was read, reduced to 1 or 0; any value other than 1
                            // becomes 0.
                            if (PartPallet_Go_Over == 1)
                            {
                                MesServerWork.MIS_BASE.Write_PartPalletGoOver(WorkName, 1);
                            }
                            else
                            {
                                MesServerWork.MIS_BASE.Write_PartPalletGoOver(WorkName, 0);
                            }
                            ; break;
                        }
                    case "SetMoby":
                        {
                            SetMoby(WorkName);
                            break;
                        }
                    case "RepairUplineMES":  //通知PLC所有工件上料，请求MES清线
                        {
                            MesServerWork.MIS_BASE.Write_RepairUpline_MES(WorkName, true);
                            break;
                        }
                    case "CancelRepair"://红绿灯放行
                        {
                            break;
                        }
                    case "PartPalletCode"://放行  
                        {
                            break;
                        }
                    case "WritePartPalletCode":
                        {
                            if (len > 1)
                                return;
                            MesServerWork.MIS_BASE.Write_PalletCode(WorkName, Convert.ToInt32(value));
                            break;

                        }
                    case "Normal":
                        {
                            MesServerWork.MIS_BASE.Write_Normal(WorkName, 1);
                            MesServerWork.MIS_BASE.Write_UnNormal(WorkName, 0);
                            break;

                        }
                    case "UnNormal":
                        {
                            MesServerWork.MIS_BASE.Write_Normal(WorkName, 0);
                            MesServerWork.MIS_BASE.Write_UnNormal(WorkName, 1);
                            break;

                        }
                    case "ResetDevice":
                        {
                            MesServerWork.MIS_BASE.Write_ResetDevice(WorkName, true);
                            Thread.Sleep(1000);
                            MesServerWork.MIS_BASE.Write_ResetDevice(WorkName, false);
                            break;
                        }
                    case "IsNeedRepaire":
                        {

                            // 1 marks the pallet as in repair (state 3), confirms the pallet and
                            // replays the changeover from the stored MOBY values.
                            if (Convert.ToInt32(value) == 1)  //需要判定
                            {
                                //工位起动后需要判定
                                MesServerWork.MIS_BASE.Write_PalletInfo(WorkName, 3);//写修理中，不报警
                                MesServerWork.MIS_BASE.Write_UpdatePalletOK(WorkName, true);
                                IsNeedRepaire_OK(WorkName);
                            }
                            else if (Convert.ToInt32(value) == 0) //不需要判定
                            {
                                MesServerWork.MIS_BASE.Write_UpdatePalletOK(WorkName, true);
                                MesServerWork.MIS_BASE.Write_MaterialVerifyOver(WorkName, true); //PLC 接收到该数据，直接OK放行，工件1已判定OK
                            }
                            break;
                        }
                    case "ContinueMatch"://可视化跳过激活
                        {
                            bizFacade.BaseDataSystemMES.QualityVerifyStatus_Hash_Write(WorkName, true);
                            break;
                        }
                    case "IniSingalToWeb"://晚8小时，白8小时初始化后，重置web信号
                        {
                            // Resends the current PLC and session state to a page that was just
                            // reloaded.
                            InitializeSingalToWeb(WorkName);
                            break;
                        }
                    case "Reset_Engine":
                        {
                            SetMoby(WorkName);
                            break;
                        }

                    case "twoWorkSkip":
                        {
                            //忽略工件
                            EngineTypeGetOver_PLC_Work_Skip(WorkName);
                            break;
                        }
                    case "twoWork":
                        {
                            // Page answer to the same prompt that runs the changeover anyway.
                            EngineTypeGetOver_PLC_Work_two(WorkName);
                            break;
                        }
                    case "FaultBackWork":
                        {
                            //请求返工状态
                            MesServerWork.MIS_BASE.WritePLC(34, WorkName, true);
                            break;

                        }
                    case "FaultBackWorkUnpack":
                        {
                            //请求返工状态
                            MesServerWork.MIS_BASE.WritePLC(24, WorkName, 1);
                            break;

                        }
                    case "FaultBackWorkSelect":
                        {
                            //请求返工状态
                            MesServerWork.MIS_BASE.WritePLC(24, WorkName, 2);
                            break;

                        }
                    case "againGetWorkPosition":  //在4h工位报出故障后重新切换工位 重新读取底盘条码和 卡片编号
                        {
                            string CodeNumber, CodeNumberWorkNumber;
                            // Reads tags 125 and 126 from the PLC and sends them to the page, the
                            // same data the PLC pushes with codes 125 and 126.
                            MesServerWork.MIS_BASE.Read_TagTypeID(125, WorkName, out CodeNumber);
                            SendMessageFun.SendInfomation("CodeNumber", CodeNumber, WorkName);
                            MesServerWork.MIS_BASE.Read_TagTypeID(126, WorkName, out CodeNumberWorkNumber);
                            SendMessageFun.SendInfomation("CodeNumberWorkNumber", CodeNumberWorkNumber, WorkName);
                            break;
                        }
                    case "remedyWork":
                        {
                            // Value must be "barcode&typecode"; fewer than two parts throws and is
                            // logged by the outer catch.
                            string[] EngineType = value.ToString().Split('&');
                            string BarCode = EngineType[0];
                            string EngineTypecode = EngineType[1];
                            // Type code goes to tag 88 and barcode to tag 77 before tag 30 is
                            // raised, so both are in place when it goes high.
                            MesServerWork.MIS_BASE.WritePLC(88, WorkName, EngineTypecode);
                            MesServerWork.MIS_BASE.WritePLC(77, WorkName, BarCode);
                            MesServerWork.MIS_BASE.WritePLC(30, WorkName, true);
                            break; 
                        }
                    case "remedyWorkEnd":
                        {
                            // Reverses remedyWork: tags 77 and 88 are zeroed and tag 30 is
                            // lowered.
                            MesServerWork.MIS_BASE.WritePLC(77, WorkName, 0);
                            MesServerWork.MIS_BASE.WritePLC(88, WorkName,0);
                            MesServerWork.MIS_BASE.WritePLC(30, WorkName, false);
                            break;
                        }
                    case "closeWebWindow":
                        {
                            // Stores the login state so InitializeSingalToWeb can write it back to
                            // tag 54 after a page reload.
                            bizFacade.BaseDataSystemMES.Set_TempData(WorkName, "登陆状态", value);
                            MesServerWork.MIS_BASE.WritePLC(54, WorkName, false);
                            break;
                        }
                    case "SkipDiskBearing":
                        {
                            // One-second pulse on tag 32.
                            MesServerWork.MIS_BASE.WritePLC(32, WorkName, true);
                            Thread.Sleep(1000);
                            MesServerWork.MIS_BASE.WritePLC(32, WorkName, false);
                            break;

                        }
                    case"oilTestStart":  //系统主页面确认  发送温度
                        {
                            // Value goes to tag 73 before tag 35 is raised; PLC code 64 later
                            // zeroes 73 and lowers 35.
                            MesServerWork.MIS_BASE.WritePLC(73, WorkName, value);
                            MesServerWork.MIS_BASE.WritePLC(35, WorkName, true);
                            MesServerWork.MIS_BASE.WritePLC(64, WorkName, false);

                            break;
                        }
                    case"QuitEngineTypeCheck":
                        {
                            // Value is the engine type to compare against the station's current
                            // material.
                            DataTable dt = bizFacade.BaseDataSystemMES.EngineTypeChange(WorkName, value);
                            if (dt.Rows.Count > 0)
                            {
                                string messagejson = JsonConvert.SerializeObject(dt);
                                string message = "MES|MaterialList_Dif_Resources|" + WorkName + "|" + messagejson;
                                SendMessage.AsyncSendMessage(message);
                                // When differences exist, the difference JSON is stored in the
                                // EngineType slot and the EngineID slot is emptied.
                                bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(WorkName, bizFacade.MobyTagType.EngineType, messagejson);
                                bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(WorkName, bizFacade.MobyTagType.EngineID, "");
                                SendMessageFun.SendMessage("5", "1", WorkName);
                            }
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                // All web-action errors not handled inside a case are logged here, without the
                // event arguments.
                MisDataSaveDate.FuntionMesRead.Alarm_SystemError("Fun1056", ex);
            }
        }
        /// <summary>
        /// Clears the station's MOBY data in the PLC and in the database, resets the page lists,
        /// then sends a one-second device-reset pulse.
        /// </summary>
        private void SetMoby(string OpName)
        {
            try
            {
                MesServerWork.MIS_BASE.Write_ClearMesMoby(OpName);
                bizFacade.BaseDataSystemMES.MesServer_Process_EngineTypeOver(OpName);
                // Sends ShowMoby, ProcessList, MaterialList and PicShow, each with value 1.
                Sendmessage("5123", "1111", OpName);
                MesServerWork.MIS_BASE.Write_ResetDevice(OpName, true);
                Thread.Sleep(1000);
                MesServerWork.MIS_BASE.Write_ResetDevice(OpName, false);
            }
            catch
            {
            }
        }
        /// <summary>
        /// 刷新时初始化信号
        /// </summary>
        /// <param name="Opname"></param>
        private void InitializeSingalToWeb(string Opname)
        {
            //开始工作
            bool WorkStart;
            // All four PLC flags are read before any message is sent, so the page gets the state
            // as it was at one moment.
            MesServerWork.MIS_BASE.Read_WorkStart(Opname, out WorkStart);
            //允许工作
            bool FixAllow;
            MesServerWork.MIS_BASE.Read_FixAllow(Opname, out FixAllow);
            //料型检查完成
            bool EngineGetOver_PLC;
            MesServerWork.MIS_BASE.Read_EngineGetOver_PLC(Opname, out EngineGetOver_PLC);
           //红绿灯OK
            bool MaterialVerifyOver;
            MesServerWork.MIS_BASE.Read_MaterialVerifyOver(Opname, out MaterialVerifyOver);
            //读取登陆状态
            System.Data.DataTable dt_LogsState;
            // Restores the login state stored by the closeWebWindow action to tag 54, if a stored
            // row exists.
            bizFacade.BaseDataSystemMES.Get_TempData(Opname, "登陆状态", out dt_LogsState);
            if (dt_LogsState.Rows.Count>0) 
            MesServerWork.MIS_BASE.WritePLC(54, Opname, dt_LogsState.Rows[0]["数值"]);  //动态验证密码

            // Sends ProcessList, MaterialList, PicShow and ShowMoby, each with value 1.
            Sendmessage("1235", "1111", Opname);
            //Web卡片编号 
            string CodeNumber;
            MesServerWork.MIS_BASE.Read_TagTypeID(125, Opname, out CodeNumber);
            // A value of "0" means no card has been read, so nothing is sent for it.
            if (CodeNumber != "0")
            {
                SendMessageFun.SendInfomation("CodeNumber", CodeNumber, Opname);
            }
            //Web卡片工号 
            string CodeNumberWorkNumber;
            MesServerWork.MIS_BASE.Read_TagTypeID(126, Opname, out CodeNumberWorkNumber);
            if (CodeNumberWorkNumber != "0")
            {
                SendMessageFun.SendInfomation("CodeNumberWorkNumber", CodeNumberWorkNumber, Opname);
            }
            //采集PLC连接状态
            string E_Status;
            MesServerWork.MIS_BASE.Read_TagTypeID(63, Opname, out E_Status);
            // Any non-zero PLC status is reported as 1; a non-numeric value throws and WebSubmit's
            // catch logs it.
            if (Convert.ToInt32(E_Status) == 0)
            {
                SendMessageFun.SendInfomation("PlcStatus", "0", Opname);
            }
            else
            {
                SendMessageFun.SendInfomation("PlcStatus", "1", Opname);
            }
            //开始工作
            if (WorkStart)
            {
                SendInfomation("WorkStart", Convert.ToString(Convert.ToInt32(WorkStart)), Opname);
            }
            //允许工作
            if (FixAllow)
            {
                SendInfomation("FixAllow", Convert.ToString(Convert.ToInt32(FixAllow)), Opname);
            }
            if (MaterialVerifyOver)
            {
                SendInfomation("MaterialVerifyOver", Convert.ToString(Convert.ToInt32(MaterialVerifyOver)), Opname);
            }
            //换型完成及工件数据
            if (EngineGetOver_PLC)
            {
                SendInfomation("EngineTypeGetOverPLC", Convert.ToString(Convert.ToInt32(EngineGetOver_PLC)), Opname);
                Sendmessage("2", "1111", Opname);
                string Data = MisDataSaveDateMesRead.Funtion.GetRealTimeQualityData(Opname);
                SendMessage.AsyncSendMessage("MES|ShowTimelyQuality_Resources|" + Opname + "|" + Data);
            }
            //初始化报警
            InitAlarm(Opname);
        }
        /// <summary>
        /// 通知Web端初始化报警信息
        /// </summary>
        /// <param name="Opname"></param>
        void InitAlarm(string Opname)
        {
            Hashtable alarmMsg;
            MisDataSaveDate.FuntionMesRead.Alarm_InitAlarm_Send(Opname, out alarmMsg);
            // Each alarm entry is forwarded as an alarm ID and value pair.
            foreach (DictionaryEntry i in alarmMsg)
            {
                string alarmID=i.Key.ToString ();
                string alarmValue=i.Value.ToString ();
                MisDataSaveDate.FuntionMesRead.Send_AlarmMsg(alarmID, alarmValue);
            }
        }
        /// <summary>
        /// 开始工作
        /// </summary>
        /// <param name="e"></param>
        void WorkStart(object e)
        {
            try
            {
                var evt = (DoWhatPlc.CustomeEvetnArgs)e;
                string WorkName = Convert.ToString(evt.OpName);
                int temp = Convert.ToInt32(evt.TagValue);
                // Any positive value records a start time in the WorkStartIn slot; zero or less
                // records the stop time and resets the station.
                if (temp > 0)
                {
                    bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(WorkName, bizFacade.MobyTagType.WorkStartIn, DateTime.Now.ToString());
                }
                else
                {
                    bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(WorkName, bizFacade.MobyTagType.WorkStartOut, DateTime.Now.ToString());
                    // Lowers every handshake flag raised during a cycle so the next part starts
                    // clean.
                    MesServerWork.MIS_BASE.Write_MesReadOver(WorkName, false);
                    MesServerWork.MIS_BASE.Write_ConfirmOkGo(WorkName, false);
                    MesServerWork.MIS_BASE.Write_FixAllow(WorkName, false);
                    MesServerWork.MIS_BASE.Write_ConfirmOkGo(WorkName, false);
                    MesServerWork.MIS_BASE.Write_EngineTypeGetOver_MES(WorkName, false);
                    MesServerWork.MIS_BASE.Write_MaterialVerifyOver(WorkName, false);
                    // Zeroes the tags the changeover path writes: 112, the rework tags 33 and 34,
                    // and the aftermarket flag 53.
                    MesServerWork.MIS_BASE.WritePLC(112, WorkName, 0);
                    MesServerWork.MIS_BASE.WritePLC(33, WorkName, false);
                    MesServerWork.MIS_BASE.WritePLC(34, WorkName, false);
                    MesServerWork.MIS_BASE.WritePLC(53, WorkName, 0);
                    // Clears tags 128 to 167, covering the step blocks written by
                    // EngineTypeGetOver_PLC_Work.
                    for (int i = 1; i <= 40; i = i + 1)
                    {
                        MesServerWork.MIS_BASE.WritePLC(127 + i, WorkName,0);
                    }

                }
            }
            catch (Exception)
            {
            }
        }
        #endregion
    }
}
