/*
 * Handles messages from barcode scanners, PLC tag changes and a web page for a station. FunWork
 * parses each pipe-delimited message under a lock and hands it to a worker queued on the thread
 * pool. Workers read and write PLC tags through MIS_BASE, keep station records through
 * bizFacade.BaseDataSystemMES, and push "MES|command|station|value" strings to the web page. A
 * part typically runs through engine type received, barcode scanned, then MES read, which records
 * quality and releases the pallet. Web commands drive flag pulses, resets and the two-work
 * continuation. Station state lives in PLC tags, the database and MIS_BASE hashtables; the class
 * itself holds only the lock.
 */
using bizFacade;
using DoWhatPlc;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Newtonsoft.Json;
using System.Threading;
using MesServerWork;
using SendMessageToWebMqtt;
using MisDataSaveDate;
using MisDataSaveDateMesRead;
namespace MesServerFunctions
{
   /// <summary>
   /// Entry object for this station's messages; FunWork is the public entry point, and the public
   /// fun_ methods only queue work, so callers return before any PLC or database work has run.
   /// </summary>
   public class FunctionMES
    {
        #region  以变量为单位
        /// <summary>
        /// Stays null until the first FunWork call, which installs one instance with
        /// Interlocked.CompareExchange so that racing first calls still agree on a single lock
        /// object.
        /// </summary>
        private object lockFunWork;

        #endregion 以变量为单位

        #region 自定义函数
        /// <summary>
        /// Second half of engine-type handling, reached either directly from EngineTypeGetOver_PLC
        /// or later from EngineTypeGetOver_PLC_Work_two and IsNeedRepaire_OK. It pushes any
        /// material-list differences for the new engine type, finishes engine-type processing in
        /// the database, reports pallet and repair state read from the PLC, and stops the line when
        /// the one-axle check reports a match.
        /// </summary>
        private void  EngineTypeGetOver_PLC_Work(string OpName, int EngineTypeID, string EngineType, string EngineID, int PartPallet_Code, string OrderForm)
        {
            // Both initial values are replaced, because the MIS_BASE readers below return them
            // through out parameters.
            int RepairStatus = 0;

            int PlatCode = 1;

            //首先根据机型类型和机型号 处理不同设备的物料清单（物料清单改变移动至此处以防止手工输入缺件没有更改物料清单）



            DataTable dtResult= bizFacade.BaseDataSystemMES.EngineTypeChange(OpName, EngineType);
            // The material list is sent only when the type change yields rows; an empty table
            // leaves the web page's list as it is.
            if (dtResult.Rows.Count>0)
            {
                // The whole DataTable is serialized to JSON, which becomes the fourth pipe field,
                // so the web side must parse everything after the third '|' as one JSON value.
                string tableJson = JsonConvert.SerializeObject(dtResult);
                string SendMsg = "MES" + "|" + "MaterialList_Dif_Resources" + "|" + OpName + "|" + tableJson;
                SendMessage.AsyncSendMessage(SendMsg);
            }

            bizFacade.BaseDataSystemMES.MesServer_Process_EngineTypeOverBQ(OpName);//为了兼容BQ设备，专门重写了此方法
            SendMessageFun.SendMessage("123", "111", OpName);//123

            

            //判断料件是否需要返修,
            MesServerWork.MIS_BASE.Read_PalletInfo(OpName, out PlatCode);
            // The pallet value is sent under the command name QualityMask, and the repair status
            // under RepairPartStatusPLC, both as plain decimal strings.
            MesServerWork.MIS_BASE.Read_RepairStatus_PLC(OpName, out RepairStatus);
            SendMessageFun.SendInfomation("QualityMask", Convert.ToString(PlatCode), OpName);
            SendMessageFun.SendInfomation("RepairPartStatusPLC", Convert.ToString(RepairStatus), OpName);


            // The table is expected to hold at least one row with a "result" column; an empty
            // table throws, and the exception goes to the caller's catch block.
            DataTable dt= bizFacade.BaseDataSystemMES.Get_EngineOneAxle(EngineType);
            // Only a result of 1 raises the notice and sets tag 35; WorkStart clears tag 35 again
            // when the station stops.
            if (Convert.ToInt32(dt.Rows[0]["result"])==1)
            {
                SendMessageFun.AsyncSendMessage_Notice(OpName,"该工位存在细一轴物料，请注意！" );
                //强制停线
                MesServerWork.MIS_BASE.WritePLC(35, OpName, true);
            }
         
        }
        /// <summary>
        /// Continues engine-type handling after the operator answers yes to the repair question,
        /// using the values saved earlier in the station's MOBY record rather than reading the PLC
        /// again.
        /// </summary>
        private void IsNeedRepaire_OK(string OpName)
        {
            string OrderForm = "";
            int EngineTypeID=0;
            string EngineType="";
            string EngineID = "";
            string PartPallet_Code = "";
            int MesServerCode = 1;
            string LineName = "";
            // All seven values come back through out parameters; MesServerCode and LineName are
            // read but not passed on.
            bizFacade.BaseDataSystemMES.OpName_MIS_Moby_Select(OpName, out OrderForm, out EngineTypeID, out EngineType, out EngineID, out PartPallet_Code, out MesServerCode, out LineName);
            // PartPallet_Code is stored as text, so a non-numeric value throws FormatException
            // here, which the catch block in WebSubmit logs.
            EngineTypeGetOver_PLC_Work(OpName, EngineTypeID, EngineType, EngineID, Convert.ToInt32(PartPallet_Code),OrderForm);
           
        }
        /// <summary>
        /// Sends one web message per character of MessageNumm, pairing the character at each
        /// position with the character at the same position of Value, so Value must be at least as
        /// long as MessageNumm. For example, "24" with "11" sends MaterialList with value "1" and
        /// then MaterialCheckPosition with value "1".
        /// </summary>
        private void Sendmessage(string MessageNumm, string Value, string OpName)
        {
            for (int i = 0; i < MessageNumm.Length; i++)
            {
                // Each value is a single character, so this overload can only send one-character
                // payloads.
                this.Sendmessage(MessageNumm[i], Value[i].ToString(), OpName);
            }
        }
        /// <summary>
        /// Maps a one-character code to a web command name and sends "MES|command|station|value";
        /// codes '8' and anything not listed send nothing and return an empty string.
        /// </summary>
        private string Sendmessage(char Num, string Value, string OpName)
        {
            string SendMsg;
            string returnstr = "";
            switch (Num)
            {
                case '1':
                    SendMsg = "MES" + "|" + "ProcessList" + "|" + OpName + "|" + Value;

                    returnstr = AsyncSendMessage(SendMsg);
                    break;
                case '2':
                    SendMsg = "MES" + "|" + "MaterialList" + "|" + OpName + "|" + Value;
                    returnstr = AsyncSendMessage(SendMsg);
                    break;
                case '3':
                    SendMsg = "MES" + "|" + "PicShow" + "|" + OpName + "|" + Value;
                    returnstr = AsyncSendMessage(SendMsg);
                    break;
                case '4':
                    SendMsg = "MES" + "|" + "OrderFormList" + "|" + OpName + "|" + Value;
                    AsyncSendMessage(SendMsg);
                    break;
                case '5':
                    SendMsg = "MES" + "|" + "ShowMoby" + "|" + OpName + "|" + Value;
                    returnstr = AsyncSendMessage(SendMsg);
                    break;
                case '6':
                    SendMsg = "MES" + "|" + "MaterialCheckPosition" + "|" + OpName + "|" + Value;
                    returnstr = AsyncSendMessage(SendMsg);
                    break;
                case '7':
                    SendMsg = "MES" + "|" + "WorkStart" + "|" + OpName + "|" + Value;
                    returnstr = AsyncSendMessage(SendMsg);
                    break;
                case '8':
                    break;
                case '9':
                    SendMsg = "MES" + "|" + "ConfirmOkGo" + "|" + OpName + "|" + Value;
                    returnstr = AsyncSendMessage(SendMsg);
                    break;
                case 'a':
                    SendMsg = "MES" + "|" + "FixAllow" + "|" + OpName + "|" + Value;
                    returnstr = AsyncSendMessage(SendMsg);
                    break;
                default:
                    break;
            }
            return returnstr;
        }
        /// <summary>
        /// Same message layout as Sendmessage, but the caller passes the command name directly, so
        /// any command can be sent.
        /// </summary>
        private string SendInfomation( string Command, string Value, string OpName)
        {

            string SendMsg = "MES" + "|" + Command + "|" + OpName + "|" + Value;
            return AsyncSendMessage(SendMsg);
        }

        /// <summary>
        /// Sends "ActualCount&amp;SumCount" for the station, for example "12&amp;40", but only when
        /// tagValue is 0; any database or send failure is swallowed, so the page just keeps its old
        /// count.
        /// </summary>
        private void SendActuallyCount(string OpName, int tagValue)
        {
            if (tagValue == 0)
                try
                {
                    int ActualCount = 0;
                    int SumCount = 0;
                    bizFacade.BaseDataSystemMES.OpNameCount_New(OpName, out ActualCount, out SumCount);
                    string SendMsg = "MES" + "|" + "ActuallyCount" + "|" + OpName + "|" + ActualCount.ToString() + "&" + SumCount.ToString();
                    AsyncSendMessage(SendMsg);
                }
                catch (Exception)
                {
                }
        }
        private void aa()
        {
         

        }
        #endregion
        #region 功能模块
        /// <summary>
        /// Expects recData to split into at least four fields: message type, sub-type, station name
        /// and value. BarCode and WEB messages are repackaged into CustomeEvetnArgs, PLC messages
        /// carry a JSON CustomeEvetnArgs in the value field, and other types are ignored.
        /// </summary>
        public void FunWork(string recData)
        {
            //处理PLC和WEB消息

         

            Interlocked.CompareExchange(ref lockFunWork, new object(), null);
            // The lock covers only parsing and dispatch, plus the few PLC cases handled inline;
            // work handed to fun_ methods runs afterwards on pool threads and is not serialized by
            // it.
            lock (lockFunWork)
            {

                // Fewer than four fields makes the indexing below throw, and nothing in this
                // method catches that.
                List<string> strCMDList = MessageText.GetCmdStringList(recData);
                #region 读取数据
                string MessageType = strCMDList[0].ToString();
                string MessageTypeChild = strCMDList[1].ToString();
                string OPname = strCMDList[2].ToString();
                string Value = strCMDList[3].ToString();
                #endregion

                #region 数据包类型判定
                CustomeEvetnArgs cea = new CustomeEvetnArgs();
                switch (MessageType)
                {
                    case "BarCode":
                        cea.OpName = OPname;
                        cea.TagValue = Value;
                        fun_Barcode(cea);
                        break;
                    case "WEB":
                        
                        cea.OpName = OPname;
                        // WebSubmit splits this back on '|', so a web value that itself contains
                        // '|' is rejected there.
                        cea.TagValue = MessageTypeChild + "|" + Value;

                        fun_WebSubmit(cea);
                        break;
                    case "PLC":
                        // The deserialized object replaces the empty one created above, so OpName
                        // and the tag ID come from the JSON rather than from the third field.
                        cea = JsonConvert.DeserializeObject<CustomeEvetnArgs>(Value);
                        //PLC写入bool都按int型转换
                        //布尔型true也可读作1
                        //布尔型false也可读作0
                        string dv = "";
                        // Normalizes booleans so the workers' Convert.ToInt32 calls succeed: a
                        // TagValue of true becomes "true" after ToLower and is stored as "1", and
                        // false becomes "0"; any other value keeps its text.
                        string tv = ((object)cea.TagValue).ToString().ToLower();
                        switch (tv)
                        {
                            case "false":
                                dv = "0";
                                break;
                            case "true":
                                dv = "1";
                                break;
                            default:
                                dv = ((object)cea.TagValue).ToString();
                                break;
                        }

                        cea.TagValue = dv;

                        // Dispatch is on the tag type code as text; codes not listed are dropped
                        // without a reply.
                        switch (((object)cea.TagTypeCodeID).ToString())
                        {
                            case "2":
                                fun_WorkStart(cea);//工位开工检测
                                break;
                            case "19":
                                fun_MesRead(cea);//MES启动触发
                                break;
                            case "22":
                                fun_IsOk(cea);//过站确认
                                break;
                            case "30":
                                // Tag 30 is read back rather than taken from the message. When it
                                // reads 0, tags 77 and 88 are zeroed, the same reset remedyWorkEnd
                                // performs, and the button visibility is updated in the database
                                // and on the page.
                                int value = Convert.ToInt32(MIS_BASE.ReadPLC(30, OPname));
                                if (value == 0)
                                {
                                    MIS_BASE.WritePLC(77, OPname, 0);
                                    MIS_BASE.WritePLC(88, OPname, 0);
                                    bizFacade.BaseDataSystemMES.SetButtomShouOrHide(OPname, "MES_BoltAddWorkStart",1, 1, "MES_BoltAddWorkEnd",0);
                                    SendMessageFun.SendInfomation("SetButtomShouOrHide", "1", OPname);
                                }
                                    
                                break;
                            case "44":
                                fun_EngineTypeGetOverPLC(cea);//条码获取完成
                                break;
                            case "51":
                                fun_ConfirmOkGo(cea);//确认物料正确
                                break;
                            case "8":
                                fun_FalseGo(cea);//不良物料触发
                                break;
                            case "63":
                                //光栅信号ID用于查询光栅通讯状态，页面没有调用
                                string Status;
                                 // Status must be numeric; a non-numeric value throws here, inside
                                 // the lock, with no catch in this method.
                                 MIS_BASE.Read_TagTypeID(63, OPname, out Status);
                                if (Convert.ToInt32(Status) == 0)
                                {
                                    SendMessageFun.SendInfomation("PlcStatus", "0", OPname);
                                }
                                else
                               {
                                    SendMessageFun.SendInfomation("PlcStatus", "1", OPname);
                                }
                                break;
                            case "64":
                                //返工提示框
                                SendMessageFun.SendInfomation("ShowBackWorkBox", "1", OPname);
                                break;
                            case "125":
                                // Values of tag types 125 and 126 are forwarded unchanged;
                                // InitializeSingalToWeb sends the same commands when the page asks
                                // for its starting state.
                                SendMessageFun.SendInfomation("CodeNumber", ((object)cea.TagValue).ToString(), OPname);
                                break;
                            case "126":
                                 SendMessageFun.SendInfomation("CodeNumberWorkNumber", ((object)cea.TagValue).ToString(), OPname);
                                break;
                            default:
                                break;
                        }
                        break;
                    default:

                        break;
                }
                #endregion

            }
        }


        #endregion


        #region  线程调用

        //扫描机型条码
        public void fun_Barcode(CustomeEvetnArgs e)
        {
            //在扫描类创建消息事件
            //在PLCFun创建消息处理函数

            //触发消息调用PLCFun消息处理函数
            ThreadPool.QueueUserWorkItem(new WaitCallback(Barcode), e);

        }

        //心跳包
        public void fun_HeartBeatMIS(CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(HeartBeat), e);
        }

        //条码获取完成
        public void fun_EngineTypeGetOverPLC(CustomeEvetnArgs e)
        {
            // Each fun_ method queues its worker with the event arguments as state and returns at
            // once, so several workers for the same station can run at the same time, and
            // exceptions stay inside each worker's own catch block.
            ThreadPool.QueueUserWorkItem(new WaitCallback(EngineTypeGetOver_PLC), e);
        }

        //确认物料正确
        public void fun_ConfirmOkGo(CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(ConfirmOkGo), e);
        }

        //不良物料触发
        public void fun_FalseGo(CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(FalseGO), e);
        }

        //MES启动触发
        public void fun_MesRead(CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(MesRead), e);
        }

        //MES启动触发
        public void fun_MesReadOver(CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(MesReadOver), e);
        }

        //工位开工
        public void fun_WorkStart(CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(WorkStart), e);
        }

        //网页添加件触发
        public void fun_WebSubmit(CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(WebSubmit), e);
        }

        //过站确认触发
        public void fun_IsOk(CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(IsOk), e);
        }

        //发送数据到mes(异步发送,优点是不使用Thread创新线程，每个需要创建2个线程，一个待发送，一个发送完成)
        private string AsyncSendMessage(string Message)
        {
            // Returns whatever MIS_BASE.asyncSendMessage returns; the Sendmessage overloads pass
            // that value back to their callers.
            return MIS_BASE.asyncSendMessage(Message);

        }
        //发送数据到mes(异步发送,优点是不使用Thread创新线程，每个需要创建2个线程，一个待发送，一个发送完成)
        private void AsyncSendMessage_Notice(string opname,string notice)
        {
            // The notice text goes to the database first, and the web message that follows carries
            // only the flag 1 with the station name.
            bizFacade.BaseDataSystemMES.Web_Notice_Insert(opname, notice);
            string Message = "MES|Notice|"+ opname+"|1";
            MIS_BASE.asyncSendMessage(Message);
        }
        private void asyncSendMessageToMark(string Message)
        {
            string a = Message;

        }
        private void asyncSendMessageLED(string OpName)
        {
            string Message = "MIS" + "|" + OpName + "|0|1";
            
        }
        //扫描机型条码
        public void Barcode(object e)
        {
            // Validates a scanned front-housing barcode in a fixed order: station allowed, engine
            // type received from the PLC, barcode not empty, separator format for some engine
            // types, then the business check. Each rejection posts a notice, and when
            // Check_BarCodeNGTemp reports repeated failures, it also shows a tip box before
            // returning.
            try
            {
                CustomeEvetnArgs cea = (CustomeEvetnArgs)e;
                string Opname = Convert.ToString(cea.OpName);
                string tagValue = Convert.ToString(cea.TagValue);
                // The raw barcode is echoed to the page before any checks, so rejected scans are
                // displayed too.
                SendMessageFun.SendInfomation("BarCodeData", tagValue, Opname);
                string EngineType = "";
                bool BarCodeTempOk = false;

                DataTable DtMESSwitch= bizFacade.BaseDataSystemMES.OpNameIsAllowWork(Opname);
                // A tip type of 3 in the first row blocks the station and shows the configured tip
                // text; the table must have at least one row.
                if (Convert.ToInt32(DtMESSwitch.Rows[0]["提示类型"]) == 3)
                {
                    SendMessageFun.SendInfomation("ShowTipBox", DtMESSwitch.Rows[0]["提示文本"].ToString(), Opname);
                    return;
                }

                bool EngineGetOver;
                // Without the engine type from the PLC, a scan cannot be linked to an engine, so
                // it is counted as a failed scan.
                MesServerWork.MIS_BASE.Read_EngineGetOver_PLC(Opname, out EngineGetOver);
                //判断：确认非此工序，当此工位扫描到条码时
                if (!EngineGetOver)
                {
                    SendMessageFun.AsyncSendMessage_Notice(Opname, "PLC未传递机型");
                    BarCodeTempOk = bizFacade.BaseDataSystemMES.Check_BarCodeNGTemp(Opname, 1);//检查到问题件需要马上弹窗提示
                    if (BarCodeTempOk)
                        SendMessageFun.SendInfomation("ShowTipBox", "多次扫描条码失败，请检查扫码位置是否正确！", Opname);
                    return;
                }
                if (tagValue == "")
                {
                    SendMessageFun.AsyncSendMessage_Notice(Opname, "前壳码内容不能为空,请重试");
            
                    BarCodeTempOk = bizFacade.BaseDataSystemMES.Check_BarCodeNGTemp(Opname, 1);//检查到问题件需要马上弹窗提示
                    if (BarCodeTempOk)
                        SendMessageFun.SendInfomation("ShowTipBox", "多次扫描条码失败，请检查扫码位置是否正确！", Opname);
                    return;
                }

                int EngineTypeID;
                MIS_BASE.Read_EngineTypeID(Opname, out EngineTypeID);
                // For engine type IDs 2 and 4, the barcode must contain at least two of the same
                // separator, either ';', full-width '；' or '*'. For example, "A;B" splits into two
                // parts and is rejected, while "A;B;C" splits into three and passes.
                if (EngineTypeID == 2 || EngineTypeID == 4)
                {
                    if (tagValue.Split(';').Length <= 2 && tagValue.Split('；').Length <= 2 && tagValue.Split('*').Length <= 2)
                    {
                        SendMessageFun.AsyncSendMessage_Notice(Opname, "请扫描正确的前壳码");
                          BarCodeTempOk = bizFacade.BaseDataSystemMES.Check_BarCodeNGTemp(Opname, 1);//检查到问题件需要马上弹窗提示
                        if (BarCodeTempOk)
                            SendMessageFun.SendInfomation("ShowTipBox", "多次扫描条码失败，请检查扫码位置是否正确！", Opname);
                        return;
                    }
                }





                // PLC tags 39, 10 and 11 supply the pallet code, engine ID and work order that are
                // stored with the barcode on success.
                string PartPallet_Code = ((object)MIS_BASE.ReadPLC(39, Opname)).ToString();
                //发送的是这台设备的ID码  工单条码
                string EngineID = ((object)MIS_BASE.ReadPLC(10, Opname)).ToString();
                string OrderForm = ((object)MIS_BASE.ReadPLC(11, Opname)).ToString();

                // BarCodeTempOk is reused: here it receives the business check result, and in the
                // failure branch it is overwritten with the repeated-failure flag.
                bizFacade.BaseDataSystemMES.BusPartLine_Check(tagValue, "J07MA020", EngineID, out BarCodeTempOk);
                if (!BarCodeTempOk)
                {
                    SendMessageFun.AsyncSendMessage_Notice(Opname, "前壳条码无效,请确认");
                 BarCodeTempOk = bizFacade.BaseDataSystemMES.Check_BarCodeNGTemp(Opname, 1);//检查到问题件需要马上弹窗提示
                    if (BarCodeTempOk)
                        SendMessageFun.SendInfomation("ShowTipBox", "多次扫描条码失败，请检查扫码位置是否正确！", Opname);

                    return;
                }
                else
                {
                    // A valid scan sets FixAllow, records the barcode against the engine, and
                    // tells the operator to start.
                    MIS_BASE.Write_FixAllow(Opname,true);
                    //当电池产线最后一个工序扫描条码时，插入缸体条码数据表
                    bizFacade.BaseDataSystemMES.BusPartLine_Add(EngineID, tagValue, Opname, PartPallet_Code, OrderForm);

                    SendMessageFun.AsyncSendMessage_Notice(Opname, "扫码成功，请开始工作！");
                }

            }
            catch (Exception ex)
            {
                // Any exception, including a bad cast or a missing row, is logged with code 4
                // together with the original event arguments.
                FuntionMesRead.Alarm_SaveFileLog4Error(4, e, "Fun1055", ex);
            }
        }
        //确认物料返回控制
        private void ConfirmOkGo(object e)
        {
            //往数据库插入条码信息


            try
            {
                CustomeEvetnArgs cea = (CustomeEvetnArgs)e;
                string Opname = Convert.ToString(cea.OpName);
                // A non-numeric TagValue throws here and is swallowed by the empty catch, so the
                // PLC gets no answer.
                int tagValue = Convert.ToInt32(cea.TagValue);
                //插入信息成功
                if (tagValue == 1)
                {

                    // Records the material as good, with status 1, then refreshes the MaterialList
                    // and MaterialCheckPosition views with "1" before signalling to the PLC that
                    // material verification is over.
                    bizFacade.BaseDataSystemMES.Material_Insert(Opname, 1);

                    Sendmessage("24", "11", Opname);
                    MIS_BASE.Write_MaterialVerifyOver(Opname, true );
                 
                }

            }
            catch (Exception ex)
            {

            }
        }

        //PLC扫描条码结束，条码PLC传输结束
        private void EngineTypeGetOver_PLC(object e)
        {
            //往数据库插入条码信息


            try
            {
                // Runs when the PLC reports that the engine type has been transferred. It reads
                // the type data from the PLC, stores it in the station's MOBY record, flags rework
                // parts, and then either finishes engine-type handling or, for the two-work case,
                // hands the decision to the web page.
                CustomeEvetnArgs cea = (CustomeEvetnArgs)e;
                string Opname = Convert.ToString(cea.OpName);
                int tagValue = Convert.ToInt32(cea.TagValue);
                //插入信息成功
                if (tagValue == 1)
                {
                     int  EngineTypeID;
                     string EngineType;
                     string EngineID;
                     int PartPallet_Code; 
                    string OrderForm;
                    //从plc把机型读出
                    MIS_BASE.GetEngineTypeFromPLC(Opname, out EngineTypeID, out EngineType, out EngineID, out PartPallet_Code, out OrderForm);

                    //判断小屏幕该工位是否允许工作
                    DataTable DtMESSwitch = bizFacade.BaseDataSystemMES.OpNameIsAllowWork(Opname);

                    // Same station-allowed gate as in Barcode, applied before anything is stored.
                    if (Convert.ToInt32(DtMESSwitch.Rows[0]["提示类型"]) == 3)
                    {
                        SendMessageFun.SendInfomation("ShowTipBox", DtMESSwitch.Rows[0]["提示文本"].ToString(), Opname);
                        return;
                    }
                    // All four values must be present and the type ID positive; a null string from
                    // the PLC reader throws here, and the exception is logged with code 2.
                    if (!(EngineTypeID > 0 && OrderForm.Length !=0 && EngineType.Length != 0 && EngineID.Length != 0))
                  
                    {
                       
                        SendMessageFun.AsyncSendMessage_Notice(Opname, "PLC传递机型为空");

                        return;
                    }
 
                    // These five MOBY entries are what IsNeedRepaire_OK reads back later, so they
                    // must be written before that path can run.
                    bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(Opname, bizFacade.MobyTagType.EngineTypeID, EngineTypeID.ToString());
                    bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(Opname, bizFacade.MobyTagType.EngineType, EngineType);
                    bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(Opname, bizFacade.MobyTagType.EngineID, EngineID);
                    bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(Opname, bizFacade.MobyTagType.OrderForm, OrderForm);
                    bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(Opname, bizFacade.MobyTagType.PartPallet_Code,PartPallet_Code.ToString());
                    SendMessage.ShowMoby(Opname, 1);
                    // A rework part sets PLC tag 33 and shows a tip, but processing continues;
                    // WorkStart clears tag 33 when the station stops.
                    DataTable dtIF = bizFacade.BaseDataSystemMES.Get_IsBackWork(Opname, EngineID);
                    if (dtIF.Rows[0]["result"].ToString() == "1")
                    {
                        MIS_BASE.WritePLC(33, Opname, true);
                        string SendMsg = "MES" + "|" + "ShowTipBox" + "|" + Opname + "|" + "该工件为返工工件！";
                        SendMessage.AsyncSendMessage(SendMsg);
                    }

                    
                    /*****************机型下发成功后，通过前壳码和工单号判断车辆2轴2泥线情况******************/
                    DataTable dtResult = bizFacade.BaseDataSystemMES.EngineIsTwoWork(Opname, OrderForm , EngineID);
                    // In the two-work case, FixAllow is cleared and the page is asked to choose. A
                    // "twoWork" reply runs EngineTypeGetOver_PLC_Work_two, and a "twoWorkSkip"
                    // reply runs EngineTypeGetOver_PLC_Work_Skip.
                    if (dtResult.Rows[0]["result"].ToString() == "1")
                    {

                        //2轴2泥线，工序未泥孔防呆未开放
                        MIS_BASE.Write_FixAllow(Opname,false);
                        string SendMsg = "MES" + "|" + "Engine_Is_TwoWork" + "|" + Opname + "|" + "1";
                        SendMessage.AsyncSendMessage(SendMsg);
                    }
                    else
                    {
                        EngineTypeGetOver_PLC_Work(Opname, EngineTypeID, EngineType, EngineID, PartPallet_Code, OrderForm);

                    }

                   
                }


            }
            catch (Exception ex)
            {
                // Errors in this path are logged with code 2 and the original event arguments.
                FuntionMesRead.Alarm_SaveFileLog4Error(2, e, "Fun1055", ex);
            }
        }
        /*****************机型2轴2泥线二次打开开关时，在执行此代码*******************/
        private void EngineTypeGetOver_PLC_Work_two(string OpName)
        {
            int EngineTypeID=0;
            string EngineType;
            string EngineID;
            int PartPallet_Code = 1;
            string OrderForm;
            // Reads the engine data from the PLC again instead of using the MOBY record stored in
            // the first pass, then runs the same second half as the direct path.
            MIS_BASE.GetEngineTypeFromPLC(OpName, out EngineTypeID, out EngineType, out EngineID, out PartPallet_Code, out OrderForm);
            EngineTypeGetOver_PLC_Work(OpName, EngineTypeID, EngineType, EngineID, Convert.ToInt32(PartPallet_Code), OrderForm);
        }
        //泥线跳过第二次机型下发，ok
        private void EngineTypeGetOver_PLC_Work_Skip(string OpName)
        {
            // Sets MesReadOver and MaterialVerifyOver together, as a completed MES read would,
            // without running the engine-type steps.
            MIS_BASE.Write_MesReadOver(OpName, true);
            MIS_BASE.Write_MaterialVerifyOver(OpName, true);//跳过机型识别后开放转空板
        }

        //不良物料返回控制
        private void FalseGO(object e)
        {
            //往数据库插入条码信息


            try
            {
                CustomeEvetnArgs cea = (CustomeEvetnArgs)e;
                string Opname = Convert.ToString(cea.OpName);
                int tagValue = Convert.ToInt32(cea.TagValue);
                //插入信息成功
                if (tagValue == 1)
                {

                    // Mirrors ConfirmOkGo, except that the material is recorded as NG with status
                    // 2; the view refresh and verification flag are the same.
                    bizFacade.BaseDataSystemMES.Material_Insert_NG(Opname, 2);

                    Sendmessage("24", "11", Opname);
                    MIS_BASE.Write_MaterialVerifyOver(Opname, true);
                }

            }
            catch (Exception ex)
            {

            }
        }
         //MIS_LY传来的心跳包信号
        private void HeartBeat(object e)
        {
            try
            {
                CustomeEvetnArgs cea = (CustomeEvetnArgs)e;
                string Opname= Convert.ToString(cea.OpName);
                int tagValue = Convert.ToInt32(cea.TagValue);
                if (tagValue==1)
                {
                   
                }
            }
            catch (Exception ex)
            {
            }
        }


        //MES启动触发
        private void MesRead(object e)
        {
         
          
            try
            {
              
                CustomeEvetnArgs cea = (CustomeEvetnArgs)e;
                string Opname = Convert.ToString(cea.OpName);
                int tagValue = Convert.ToInt32(cea.TagValue);
                if (tagValue == 1)
                {
                    // The MES read returns the quality status that is then stored with both the
                    // material record and the work-start record.
                    int QualityStatus = MisDataSaveDateMesRead.Funtion.MesRead(Opname, tagValue.ToString(), cea.TagID.ToString(), false);


                    bizFacade.BaseDataSystemMES.Material_Insert(Opname, QualityStatus);
                    bizFacade.BaseDataSystemMES.WorkStartInsert(Opname, QualityStatus, null);

                    // The value sent is "1&" followed by the status, for example "1&0" for status
                    // 0.
                    SendMessageFun.SendInfomation("ShowTimelyQuality", "1" + "&" + QualityStatus.ToString(), Opname);
                    //往PLC通知mes已完成把料件信息上传，可以启动过站，防止PLC出现问题，过站出现问题
                    MIS_BASE.Write_MesReadOver(Opname, true);
                    MIS_BASE.Write_MaterialVerifyOver(Opname, true);
                   
                    // Sends the count through the SendMessage class with tagValue 1, not through
                    // this class's SendActuallyCount.
                    SendMessage.SendActuallyCount(Opname, tagValue);
                    
                }
                else
                {
                    // Any value other than 1, including 0, clears the MES read, confirm, fix-allow
                    // and material-verify flags, so the next part starts from a reset state.
                    MIS_BASE.Write_MesReadOver(Opname, false);
                    MIS_BASE.Write_ConfirmOkGo(Opname, false);
                    MIS_BASE.Write_FixAllow(Opname, false);
                    MIS_BASE.Write_ConfirmOkGo(Opname, false);
                    MIS_BASE.Write_MaterialVerifyOver(Opname, false);
            
                }
            }
            catch (Exception ex)
            {
                FuntionMesRead.Alarm_SaveFileLog4Error(3, e, "Fun1055", ex);
            }
        }

        //MES启动触发
        private void MesReadOver(object e)
        {
        }
        //工位开工
        private void WorkStart(object e)
        {
            try
            {
                CustomeEvetnArgs cea = (CustomeEvetnArgs)e;
                string Opname = Convert.ToString(cea.OpName);
                // Values above 0 mean work has started; 0 or negative values mean the station has
                // stopped.
                int tagValue = Convert.ToInt32(cea.TagValue);

                //点击开工
                if (tagValue > 0)
                {

                    // Only the start time is recorded; no PLC flags change when work starts.
                    bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(Opname, bizFacade.MobyTagType.WorkStartIn, DateTime.Now.ToString());


                }
                else
                {
                    MIS_BASE.Write_MesReadOver(Opname, false);
                    MIS_BASE.Write_ConfirmOkGo(Opname, false);
                    MIS_BASE.Write_FixAllow(Opname, false);
                    MIS_BASE.Write_ConfirmOkGo(Opname, false);
                    MIS_BASE.Write_MaterialVerifyOver(Opname, false);
                    // Besides the common flags, stopping clears tags 33, 34 and 35, which are set
                    // by the rework check, the FaultBackWork command and the one-axle stop
                    // respectively.
                    MIS_BASE.WritePLC(33, Opname, false);
                    MIS_BASE.WritePLC(34, Opname, false);
                    MIS_BASE.WritePLC(35, Opname, false);
                    //点击停工
                    bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(Opname, bizFacade.MobyTagType.WorkStartOut, DateTime.Now.ToString());
                }



            }
            catch (Exception ex)
            {

            }
        }
        //网页添加件触发
        private void WebSubmit(object e)
        {
            try
            {
                CustomeEvetnArgs cea = (CustomeEvetnArgs)e;
                string Opname = Convert.ToString(cea.OpName);
                string tagValue = Convert.ToString(cea.TagValue);
                
                // TagValue arrives from FunWork as "subtype|data"; anything that does not split
                // into exactly two parts is dropped.
                string[] str = tagValue.Split('|');
                if (str.Length != 2)
                    return;
                string strMessageTypeChild = str[0].ToString();
                string tagData =str[1].ToString();
                // Len counts the '&'-separated items; several commands accept only a single item
                // and return when Len is above 1.
                string[] strData = tagData.Split('&');
           
                int Len = strData.Length;
                string Ord = "";
                // When the MIS_BASE engine-ID tables have not been built yet, they are initialized
                // before the lookup.
                if (MIS_BASE.hashtable_EngineGetOver_EngineTypeID == null)
                {
                    MIS_BASE.InitHashtable_MesServerCode();
                }


              

                // Ord is the station's current engine ID, or an empty string if the station is not
                // in the table; the NG record calls below use it as their key.
                if (MIS_BASE.hashtable_EngineGetOver_EngineID.ContainsKey(Opname))
                {
                    Ord = MIS_BASE.hashtable_EngineGetOver_EngineID[Opname].ToString();
                }
                CustomeEvetnArgs cea2 = new CustomeEvetnArgs();
                cea2.OpName = Opname;
                cea2.TagValue = tagData;
                switch (strMessageTypeChild)
                {
                    case "Barcode":
                        // Barcode scans entered on the page go through the same queued Barcode
                        // worker as scanner input.
                        if (Len > 1)
                            return;
                        fun_Barcode(cea2);
                        break;
                    case "ConfirmOkGo":
                        // The confirm and NG commands pulse their PLC flag: they set it, clear the
                        // opposite flag, wait one second on this pool thread, then clear it again,
                        // giving the PLC a fixed one-second window to see the edge.
                        bizFacade.BaseDataSystemMES.BaseData_tagTable_Engine_IsNG_Delete(Opname, Ord);
                        MIS_BASE.Write_ConfirmOkGo(Opname, true);
                        MIS_BASE.Write_FalseGO(Opname, false);
                        Thread.Sleep(1000);
                        MIS_BASE.Write_ConfirmOkGo(Opname, false);

                        break;
                    case "FalseGO":
                        bizFacade.BaseDataSystemMES.BaseData_tagTable_Engine_IsNG_Delete(Opname, Ord);
                        MIS_BASE.Write_FalseGO(Opname, true);
                        MIS_BASE.Write_ConfirmOkGo(Opname, false);
                        Thread.Sleep(1000);
                        MIS_BASE.Write_FalseGO(Opname, false);
                        break;
                    case "NgGO":
                        // NgGO differs from FalseGO only in adding an NG record for the engine
                        // instead of deleting it.
                        bizFacade.BaseDataSystemMES.BaseData_tagTable_Engine_IsNG_Insert(Opname, Ord, "", "");
                        MIS_BASE.Write_FalseGO(Opname, true);
                        MIS_BASE.Write_ConfirmOkGo(Opname, false);
                        Thread.Sleep(1000);
                        MIS_BASE.Write_FalseGO(Opname, false);
                        break;
                    case "OnLineState":
                        try
                        {

                            if (Len > 1)
                                return;
                            // A non-numeric value throws and is swallowed by the inner catch.
                            // Values of 2 or less, including negatives, are stored in the database
                            // and written to the PLC, and values above 2 are ignored.
                            int onlinestate = Convert.ToInt32(tagData);
                            if (onlinestate <= 2 )
                             {
                                  bizFacade.BaseDataSystemMES.IsOnLine_Update(Opname, tagData.ToString());

                                  MIS_BASE.Write_OnLineState(Opname, Convert.ToInt32(tagData));
                                 // Only 2 and 0 post a notice; 1 and negative values are stored
                                 // without one.
                                 if (onlinestate == 2)
                                      SendMessage.AsyncSendMessage_Notice(Opname, "屏蔽MES！");
                                  if (onlinestate == 0)
                                      SendMessage.AsyncSendMessage_Notice(Opname, "启用MES！");
                             }
                            else
                            {

                            }

                        }
                        catch
                        {
                        }

                        break;
                    case "Reset":
                        SetMoby(Opname);
                        break;
                    case "FixAllow":
                        // Clearing and then setting the flag produces a fresh rising edge even
                        // when FixAllow was already true.
                        MIS_BASE.Write_FixAllow(Opname, false);
                        MIS_BASE.Write_FixAllow(Opname, true);
                        break;
                    case "IsAutoGetEngineID":
                        if (Len > 1)
                            return;
                        MIS_BASE.Write_IsAutoGetEngineID(Opname, Convert.ToInt32(tagData));
                        break;
                    case "PartPalletGoOver":
                        int s;
                        // The value read is written back as 1 when it is 1 and as 0 otherwise, so
                        // any other reading, for example 2, is reset to 0.
                        MIS_BASE.Read_PartPalletGoOver(Opname, out s);
                        if (s == 1)
                        {
                            MIS_BASE.Write_PartPalletGoOver(Opname, 1);
                        }
                        else
                        {
                            MIS_BASE.Write_PartPalletGoOver(Opname, 0);
                        }
                        break;
                    case "SetMoby":
                        SetMoby(Opname);
                        break;
                    case "RepairUplineMES":

                        MIS_BASE.Write_RepairUpline_MES(Opname, true);

                        break;
                    case "CancelRepair":
                        break;
                    case "PartPalletCode":
                        break;
                    case "WritePartPalletCode":
                        if (Len > 1)
                            return;
                        MIS_BASE.Write_PalletCode(Opname, Convert.ToInt32(tagData));

                        break;
                    case "Normal":
                        MIS_BASE.Write_Normal(Opname, 1);
                        MIS_BASE.Write_UnNormal(Opname, 0);
                        break;
                    case "UnNormal":
                        MIS_BASE.Write_Normal(Opname, 0);
                        MIS_BASE.Write_UnNormal(Opname,1 );
                        break;
                    case "ResetDevice":
                        MIS_BASE.Write_ResetDevice(Opname, true);
                        System.Threading.Thread.Sleep(1000);
                        MIS_BASE.Write_ResetDevice(Opname, false);
                        break;
                    case "IsNeedRepaire":
                        //PLC点击是之后传值
                        if (Convert.ToInt32(tagData) == 1)
                        {
                            // A yes answer writes pallet info 3, confirms the pallet update, and
                            // reruns the engine-type steps from the stored MOBY data. A no answer
                            // confirms the pallet and releases material verification directly;
                            // other values do nothing.
                            MIS_BASE.Write_PalletInfo(Opname, 3);


                            MIS_BASE.Write_UpdatePalletOK(Opname, true);
                            IsNeedRepaire_OK(Opname);

                        }
                        else if (Convert.ToInt32(tagData) == 0)
                        {
                            MIS_BASE.Write_UpdatePalletOK(Opname, true);
                            MIS_BASE.Write_MaterialVerifyOver(Opname, true);
                        }
                        else
                        {

                        }

                        break;
                    case "ContinueMatch":
                        bizFacade.BaseDataSystemMES.QualityVerifyStatus_Hash_Write(Opname, true);
                        break;
                    case "IniSingalToWeb":
                        InitializeSingalToWeb(Opname);
                        break;
                    case "Reset_Engine":
                        SetMoby(Opname);
                        break;
                    case "twoWorkSkip":
                        EngineTypeGetOver_PLC_Work_Skip(Opname);
                        break;
                    case "twoWork":
                        EngineTypeGetOver_PLC_Work_two(Opname);//2轴2泥线
                        break;
                    case "FaultBackWork":
                        MIS_BASE.WritePLC(34, Opname, true);
                        break;
                    case "FaultBackWorkUnpack":
                        MIS_BASE.WritePLC(24, Opname,1);
                        break;
                    case "FaultBackWorkSelect":
                        MIS_BASE.WritePLC(24, Opname, 2);
                        break;
                    case "remedyWork":
                        // Expects "dowelPin&oring": the first part goes to tag 77 and the second
                        // to tag 88 before tag 30 is set. With fewer than two parts, the index
                        // throws and the outer catch logs it. remedyWorkEnd and the PLC case "30"
                        // in FunWork reset tags 77 and 88.
                        string[] daArr= tagData.ToString().Split('&');
                        string RepairDowelPinGo = daArr[0];
                        string RepairOringGo = daArr[1];
                        MIS_BASE.WritePLC(88, Opname, RepairOringGo);
                        MIS_BASE.WritePLC(77, Opname, RepairDowelPinGo);
                        MIS_BASE.WritePLC(30, Opname, true);
                        break;
                    case "remedyWorkEnd":
                        MIS_BASE.WritePLC(77, Opname, 0);
                        MIS_BASE.WritePLC(88, Opname, 0);
                        MIS_BASE.WritePLC(30, Opname, false);
                        break;
                    case "closeWebWindow":
                        // The stored login state is written back to tag 54 by
                        // InitializeSingalToWeb when the page next asks for its starting state.
                        bizFacade.BaseDataSystemMES.Set_TempData(Opname, "登陆状态", tagData);

                        MIS_BASE.WritePLC(54, Opname, false);
                        break;
                    case "QuitEngineTypeCheck":
                        // Here tagData is an engine type. When the type change yields rows, the
                        // JSON table is sent, stored as the station's EngineType entry, and the
                        // EngineID entry is cleared.
                        DataTable dt = bizFacade.BaseDataSystemMES.EngineTypeChange(Opname, tagData);
                        if (dt.Rows.Count > 0)
                        {
                            string tableJson = JsonConvert.SerializeObject(dt);
                            string SendMsg = "MES" + "|" + "MaterialList_Dif_Resources" + "|" + Opname + "|" + tableJson;
                            SendMessage.AsyncSendMessage(SendMsg);
                            bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(Opname, bizFacade.MobyTagType.EngineType, tableJson);
                            bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(Opname, bizFacade.MobyTagType.EngineID, "");

                            SendMessageFun.SendMessage("5", "1", Opname);//114
                        }

                        break;
                    default:

                        break;
                }
            }
            catch (Exception ex)
            {
                FuntionMesRead.Alarm_SystemError("Fun1055", ex);
            }

        }

        private void SetMoby(string OpName)
        {

            try
            {
                // Clears the station's stored record first, so the engine-type processing and view
                // messages that follow act on an empty station.
                MIS_BASE.Write_ClearMesMoby(OpName);//清除网址值

              
                    

                bizFacade.BaseDataSystemMES.MesServer_Process_EngineTypeOver(OpName);
                // Sends ShowMoby, ProcessList, MaterialList and PicShow, each with value "1".
                Sendmessage("5123", "1111", OpName);//发动机清空，取消当前机型显示，相应的按照机型隐藏
                // Pulses the device reset for one second; any exception in the sequence is
                // swallowed, so a failure leaves the flag in whatever state it had reached.
                MIS_BASE.Write_ResetDevice(OpName, true);
                System.Threading.Thread.Sleep(1000);
                MIS_BASE.Write_ResetDevice(OpName, false);

            }
            catch
            {
            }
        }
        //初始化信息
        private void InitializeSingalToWeb(string Opname)
        {
            // Rebuilds the page's view of the station from live PLC flags and stored data; a flag
            // is sent only when it is true, so a freshly loaded page treats an unsent flag as off.
            bool WorkStart;
            MIS_BASE.Read_WorkStart(Opname, out WorkStart);
            //FixAllow：工位允许工作
            //MaterialVerifyOver：物料验证
            //QualityMask：质量屏蔽防错
            //EngineGetOver_PLC：机型读取
            bool FixAllow;
            MIS_BASE.Read_FixAllow(Opname, out FixAllow);


            bool EngineGetOver_PLC;
            MIS_BASE.Read_EngineGetOver_PLC(Opname, out EngineGetOver_PLC);
            bool MaterialVerifyOver;
            MIS_BASE.Read_MaterialVerifyOver(Opname, out MaterialVerifyOver);
            DataTable dt;
            bizFacade.BaseDataSystemMES.Get_TempData(Opname, "登陆状态", out dt);
            // Tag 54 is restored from the first row's "数值" column only when a stored login state
            // exists.
            if(dt.Rows.Count>0)
            MIS_BASE.WritePLC(54, Opname, dt.Rows[0]["数值"]);
            SendMessageFun.SendMessage("135", "1111", Opname);
            string Status;
            MIS_BASE.Read_TagTypeID(63, Opname, out Status);
            // A non-numeric status throws here; the exception reaches the catch block in
            // WebSubmit, and the remaining steps, including alarms, are skipped.
            if (Convert.ToInt32(Status) == 0)
            {
                SendMessageFun.SendInfomation("PlcStatus", "0", Opname);
            }
            else
            {
                SendMessageFun.SendInfomation("PlcStatus", "1", Opname);
            }

            string CodeNumber;
            MIS_BASE.Read_TagTypeID(125, Opname, out CodeNumber);
            // A reading of "0" is not forwarded, so the page keeps whatever it shows for these
            // numbers.
            if (CodeNumber != "0")
            {
                SendMessageFun.SendInfomation("CodeNumber", CodeNumber, Opname);
            }

            string CodeNumberWorkNumber;
            MIS_BASE.Read_TagTypeID(126, Opname, out CodeNumberWorkNumber);
            if (CodeNumberWorkNumber != "0")
            {
                SendMessageFun.SendInfomation("CodeNumberWorkNumber", CodeNumberWorkNumber, Opname);
            }

            if (WorkStart)
            {
                // Converting true through Convert.ToInt32 yields "1", the only value these flag
                // messages ever carry.
                SendInfomation("WorkStart", Convert.ToString(Convert.ToInt32(WorkStart)), Opname);
            }

            if (FixAllow)
            {
                SendInfomation("FixAllow", Convert.ToString(Convert.ToInt32(FixAllow)), Opname);
            }
            if (MaterialVerifyOver)
            {
                SendInfomation("MaterialVerifyOver", Convert.ToString(Convert.ToInt32(MaterialVerifyOver)), Opname);
            }
            // Quality data is pushed only when the PLC has already delivered the engine type,
            // since it relates to the current engine.
            if (EngineGetOver_PLC)
            {
                SendInfomation("EngineTypeGetOverPLC", Convert.ToString(Convert.ToInt32(EngineGetOver_PLC)), Opname);
                SendMessageFun.SendMessage("2", "1111", Opname);
                string TimelyQualityData = FuntionMesRead.GetRealTimeQualityData(Opname);
                SendMessage.AsyncSendMessage("MES" + "|" + "ShowTimelyQuality_Resources" + "|" + Opname + "|" +TimelyQualityData);
                
            }
            // Alarms are sent last, after all state messages.
            InitAlarm(Opname);
        }

        private void InitAlarm(string Opname)
        {
            Hashtable ht;

            // The hashtable maps alarm serial numbers to alarm texts, and each entry is sent as
            // its own alarm message; a null table makes the loop throw.
            FuntionMesRead.Alarm_InitAlarm_Send(Opname, out ht);
            foreach (DictionaryEntry de in ht)
            {
                string AlarmSN = de.Key.ToString();
                string AlarmText = de.Value.ToString();
                FuntionMesRead.Send_AlarmMsg(AlarmSN, AlarmText);
            }
        }

        //MES获取数据

        private void IsOk(object e)
        {
            try
            {
                CustomeEvetnArgs cea = (CustomeEvetnArgs)e;
                string Opname = Convert.ToString(cea.OpName);
                int tagValue = Convert.ToInt32(cea.TagValue);
                //判断质量是否合格
                //获取质量情况时将质量设置为1，设备自动开始工作
                //为保证启动前是合格的质量再启动，设置为false
                int var;
                // Any mask value other than 1 is sent as 0, so a reading of 2 is reported as "0".
                MIS_BASE.Read_QualityMask(Opname, out var);
                if (var == 1)
                {
                    var = 1;
                }
                else
                {
                    var = 0;
                }
                // tagValue is converted only as a check: a non-numeric value throws before
                // anything is sent, and the empty catch drops it.
                string SendMsg = "MES" + "|" + "QualityMask" + "|" +Opname + "|" + var.ToString();
                SendMessage.AsyncSendMessage(SendMsg);

            }
            catch (Exception ex)
            {

            }
        }
        #endregion
    }
}
