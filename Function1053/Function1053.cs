/*
 * Routes delimited command strings to workstation handlers that drive PLC tags, MES records and
 * web-page refreshes on an assembly line. FunWork splits each incoming text into a command kind, a
 * value, a station name and a parameter. It normalises PLC payloads and hands most work to
 * thread-pool items through the fun_ wrappers, so those handlers run after FunWork has released
 * its lock. Handlers share no state inside this class. They meet only through PLC tags written via
 * MIS_BASE, per-station moby records in BaseDataSystemMES, and messages of the form
 * "MES|Command|Station|Value" sent to the web pages. Handlers cover part arrival and departure,
 * engine-type takeover, barcode scans, the MES read and save, heartbeat and web-button
 * submissions.
 */
using System;
using System.Collections.Generic;
using DoWhatPlc;
using Newtonsoft.Json;
using MesServerWork;
using System.Threading;
using System.Data;
using bizFacade;
using System.Collections;

namespace MesServerFunctions
{
    /// <summary>
    /// Keeps no per-part data of its own beyond a lock object. Every handler takes the station name
    /// from its arguments and reads or writes that station's data through MIS_BASE and
    /// BaseDataSystemMES, so one instance can serve several stations.
    /// </summary>
    public class FunctionMES
    {
        /// <summary>
        /// FunWork holds this for the whole parse-and-dispatch step, so incoming texts are decoded
        /// one at a time. It does not cover the queued handlers, which run on thread-pool threads
        /// after the lock is released.
        /// </summary>
        private object lockFunWork = new object();

        /// <summary>
        /// 等线首工作完成后切割出mes工作流程
        /// </summary>
        /// <param name="OpName"></param>
        private void EngineTypeGetOver_PLC_Work(string OpName,int EngineTypeID, string EngineType, string EngineID,int PartPallet_Code, string OrderForm)
        {
            // Neither initial value is ever sent, because both Read_ calls below take these
            // variables as out parameters and must assign them.
            int iverify = 0,IsRepair=1;
            // Checks the caller's values before anything is written. A non-positive type ID or an
            // empty engine ID, engine type or order number stops the flow with a web notice, and
            // no PLC or MES state changes. A null string throws from Length instead, and the
            // exception goes to the caller's catch.
            if (EngineTypeID <= 0 || EngineID.Length==0 || EngineType.Length==0 || OrderForm.Length==0) 
            {
                // 机型不匹配
                SendMessageFun.AsyncSendMessage_Notice(OpName, "PLC传递机型为空");
                return;
            }


            // 锁死机型
            BaseDataSystemMES.MesServer_Process_EngineTypeOverBQ(OpName);
            // 屏幕显示操作稿
            SendMessageFun.SendMessage("1235", "1111", OpName);

            // 读取机近总成工艺是否为返修工艺
            MesServerWork.MIS_BASE.Read_PalletInfo(OpName,out IsRepair);
            // 读取线旁总成工艺类型
            MesServerWork.MIS_BASE.Read_RepairStatus_PLC(OpName,out iverify);
            
            // 发送信号到web页面
                SendMessageFun.SendInfomation("QualityMask",Convert.ToString(IsRepair), OpName);
                SendMessageFun.SendInfomation("RepairPartStatusPLC", Convert.ToString(iverify), OpName);
            int iScanMaterial;
            // Material completeness decides the last step. A result of 1 raises the PLC FixAllow
            // flag. Any other value leaves FixAllow untouched and only asks the operator to scan.
            // Barcode runs the same check after each scan, so FixAllow is raised by whichever path
            // first sees the material set complete.
            BaseDataSystemMES.MesServer_Judge_IsCanWork(OpName, out iScanMaterial);
            if (iScanMaterial == 1)
            {
                // 物料齐全
                // 发命令到PLC 
                MIS_BASE.Write_FixAllow(OpName, true);
            }
            else
            {
                // 物料不齐全
                SendMessageFun.AsyncSendMessage_Notice(OpName, "请扫描物料！");
            }
        }

        /// <summary>
        /// 当收到机型变化信号，并成功切换机型时，调用这个方法，将主流程继续执行
        /// </summary>
        /// <param name="OpName"></param>
        private void EngineTypeGetOver_PLC_Work_two(string OpName)
        {
           
            //EngineTypeID  机型编码1：e21A，2e22A，3e22B，4e36
            //EngineType 机型1e21A，2e22A，33中发机型3e36
            //EngineID 变速箱总成号
            //PartPallet_Code  按钮  1 返修 0 新件
            //OrderForm 对话框单号

            int EngineTypeID;
            string EngineType, EngineID;
            int PartPallet_Code;
            string OrderForm;
            // Re-reads the engine type ID, type, engine ID, pallet code and order number from the
            // PLC instead of from MES records. It then runs the same follow-up flow as a PLC
            // engine-type signal, but skips the PLC/MES match check and the moby writes that
            // EngineTypeGetOver_PLC does first.
            MesServerWork.MIS_BASE.GetEngineTypeFromPLC(OpName, out EngineTypeID, out EngineType, out EngineID, out PartPallet_Code, out OrderForm);
            EngineTypeGetOver_PLC_Work(OpName, EngineTypeID, EngineType, EngineID, Convert.ToInt32(PartPallet_Code), OrderForm);
        }

        /// <summary>
        /// 当屏蔽物料时，线首读码完成时加载过
        /// </summary>
        /// <param name="OpName"></param>
        private void EngineTypeGetOver_PLC_Work_Skip(string OpName)
        {
        
            // Raises MaterialVerifyOver directly, bypassing the empty-value check, the engine-type
            // lock and the material-completeness check that EngineTypeGetOver_PLC_Work performs.
            MesServerWork.MIS_BASE.Write_MaterialVerifyOver(OpName, true);
         
        }

        /// <summary>
        /// Rebuilds the work flow from values already stored for the station, read back through
        /// OpName_MIS_Moby_Select, rather than from PLC tags. WebSubmit calls it for IsNeedRepaire
        /// with value 1, after marking the pallet.
        /// </summary>
        private void IsNeedRepaire_OK(string OpName)
        {
            string OrderForm = "";
            int EngineTypeID = 0;
            string EngineType = "";
            string EngineID = "";
            string PartPallet_Code = "";
            int IsRepair = 0;
            string RepairCode = "";
            // PartPallet_Code comes back as text and is converted at the call below. An empty
            // string makes Convert.ToInt32 throw FormatException, which ends in WebSubmit's catch;
            // a null string converts to 0.
            BaseDataSystemMES.OpName_MIS_Moby_Select(OpName, out OrderForm,
                out EngineTypeID, out EngineType, out EngineID,
                out PartPallet_Code, out IsRepair, out RepairCode);
            EngineTypeGetOver_PLC_Work(OpName, EngineTypeID, EngineType, EngineID, Convert.ToInt32(PartPallet_Code), OrderForm);
        }




        /// <summary>
        /// 发消息
        /// </summary>
        /// <param name="MessageNumm"></param>
        /// <param name="Value"></param>
        /// <param name="OpName"></param>
        private void Sendmessage(string MessageNumm, string Value,string OpName)
        {
           // Value 为对应的字符串，查看string命令所表示的意思见pdf，长度为字符串长度
            for (int i = 0; i < MessageNumm.Length; i++)
            {
                // Pairs the two strings by position, so the n-th message code takes the n-th value
                // character. For example, "5123" with "1111" sends ShowMoby, ProcessList,
                // MaterialList and PicShow, each with value "1". Value must be at least as long as
                // MessageNumm or the index throws. Extra value characters are ignored, as with "2"
                // and "1111".
                Sendmessage(MessageNumm[i], Value[i].ToString(), OpName);
            }
        }

        /// <summary>
        /// 发送消息 返回异步调用方法返回字符串
        /// 表刷新指令：
        ///MES|ProcessList|生产工序|1       //加载生产工序信息
        ///MES|MaterialList|生产工序|1       //加载物料状态
        ///MES|PicShow|生产工序|1            //加载图片
        ///MES|OrderFormList|生产工序|1      //订单完成情况
        ///MES|ShowMoby|生产工序|1           //网页信息填充
        ///MES|MaterialCheckPosition|生产工序|1       //扫描仪提示
        ///MES|WorkStart|生产工序|1          //按开始按钮后网页变化
        ///MES|ConfirmOkGo|生产工序|1        //线首阻止工作PLC完成
        ///MES|FixAllow|生产工序|1           //判断是否返修//只是用来刷新氦检机室
        /// </summary>
        /// <param name="Num"></param>
        /// <param name="Value"></param>
        /// <param name="OpName"></param>
        /// <returns></returns>
        private string Sendmessage(char Num, string Value,string OpName)
        {
            string Message;
            string s = "";
            // Recognised codes build "MES|<command>|<OpName>|<Value>" and send it through
            // AsyncSendMessage. Code '8' and unlisted characters send nothing and return the empty
            // string. Lowercase 'a' is matched, uppercase 'A' is not.
            switch (Num)
            {
                //工序状态列表
                case '1':
                    Message = "MES|ProcessList|" + OpName + "|" + Value;
                    s = AsyncSendMessage(Message);
                    break;
                //物料状态列表
                case '2':
                    Message = "MES|MaterialList|" + OpName + "|" + Value;
                    s = AsyncSendMessage(Message);
                    break;
                //图片显示
                case '3':
                    Message = "MES|PicShow|" + OpName + "|" + Value;
                    s = AsyncSendMessage(Message);
                    break;
                //订单完成情况
                case '4':
                    Message = "MES|OrderFormList|" + OpName + "|" + Value;
                    AsyncSendMessage(Message);
                    break;
                //网页信息填充
                case '5':
                    Message = "MES|ShowMoby|" + OpName + "|" + Value;
                    s = AsyncSendMessage(Message);
                    break;
                // 左侧箭头
                case '6':
                    Message = "MES|MaterialCheckPosition|" + OpName + "|" + Value;
                    s = AsyncSendMessage(Message);
                    break;
                //工作开始指示灯
                case '7':
                    Message = "MES|WorkStart|" + OpName + "|" + Value;
                    s = AsyncSendMessage(Message);
                    break;
                case '8':
                    break;
                //网页工作中信息列表刷新
                case '9':
                    Message = "MES|ConfirmOkGo|" + OpName + "|" + Value;
                    s = AsyncSendMessage(Message);
                    break;
                case 'a':
                    Message = "MES|FixAllow|" + OpName + "|" + Value;
                    s = AsyncSendMessage(Message);
                    break;
            }
            return s;
        }


        /// <summary>
        /// 发送显示信息到web
        /// </summary>
        /// <param name="Command"></param>
        /// <param name="Value"></param>
        /// <param name="OpName"></param>
        /// <returns></returns>
        private string SendInfomation(string Command, string Value, string OpName)
        {
            // Uses the same message layout as Sendmessage, but takes the command name directly, so
            // it covers commands outside the one-character table. It returns whatever
            // AsyncSendMessage returns.
            string Message = "MES|" + Command + "|" + OpName + "|" + Value;
            return AsyncSendMessage(Message);
        }


        /// <summary>
        /// 发送完成率信号
        /// MES|ActuallyCount|GJMA030|507&32
        /// </summary>
        /// <param name="OpName"></param>
        /// <param name="tagValue"></param>
        private void SendActuallyCount(string OpName, int tagValue)
        {
            // Sends only when tagValue is 0; any other value does nothing. The two counts are
            // joined with '&', so 100 parts with 40 done gives the value "100&40".
            if (tagValue == 0)
            {
                // A failure while reading the counts or sending is swallowed, and no count message
                // goes out.
                try
                {
                    int PartSum;
                    int DoneCount;
                    BaseDataSystemMES.OpNameCount_New(OpName, out PartSum, out DoneCount);

                    string s = "MES|ActuallyCount|" + OpName + "|" + PartSum.ToString() + "&" + DoneCount.ToString();
                    AsyncSendMessage(s);
                }
                catch (Exception)
                {
                }
            }
        }

        #region

        /// <summary>
        /// 功能方法  处理自定义CustomeEvetnArgs类，获取TagTyppCodeID数值
        /// 进入不同方法
        /// </summary>
        /// <param name="recData"></param>
        public void FunWork(string recData)
        {
            lock (lockFunWork)
            {
                // Positions 0 to 3 of the split list are read without a length check. A text with
                // fewer than four fields throws inside the lock, and the exception leaves FunWork
                // to its caller.
                List<string> recDataList = MessageText.GetCmdStringList(recData);
//收到PC端字符，处理。
    string typeOfMaterial = recDataList[0].ToString(); //功能命令
    string tagValue = recDataList[1].ToString(); //0扫码服务器提供Barcode,1web页面提供WEB,2PLC提供PLC
    string opName = recDataList[2].ToString();//工位名
    string paraValue= recDataList[3].ToString();//具体参数值
    // The arguments are filled differently per kind. BarCode keeps only the parameter as TagValue.
    // WEB joins the value field and the parameter with '|' so WebSubmit can split them again. PLC
    // replaces the object entirely with the one deserialised from the parameter's JSON.
    CustomeEvetnArgs e= new CustomeEvetnArgs();
    switch (typeOfMaterial)
                {
                    case "BarCode":
e.OpName = opName;
e.TagValue = paraValue;                      
fun_Barcode(e);    
                        break;

                      case "WEB":
e.OpName = opName;
// Example: value field "Barcode" with parameter "ABC123" gives TagValue "Barcode|ABC123".
// WebSubmit then treats "Barcode" as the command and "ABC123" as its data. A parameter that itself
// contains '|' splits into more than two parts, and WebSubmit drops it.
e.TagValue = tagValue + "|" + paraValue;
fun_WebSubmit(e);
                        break;
              
                      case "PLC":
                        e = JsonConvert.DeserializeObject<CustomeEvetnArgs>(paraValue);
//解析PC过来的PLC数据
//{"ConnectorID":"PLC01","TagTypeCode":"43","TagTypeCodeID":1,"TagTypeCodeValue":true}
                        string plcValue;
                        // Turns PLC booleans into digits so handlers can call Convert.ToInt32 on
                        // TagValue. "True" or "false" in any casing become "1" or "0"; numbers and
                        // other text pass through unchanged.
                        switch (e.TagValue.ToString().ToLower())
                        {
                            case "false":
                                plcValue = "0";
                                break;
                            case "true":
                                plcValue = "1";
                                break;
                            default:
                                plcValue = e.TagValue.ToString();
                                break;
                        }
                        e.TagValue = plcValue;
// Dispatches on the tag code; codes not listed leave the switch with no action. Most cases only
// queue a handler, while codes 30, 63, 125 and 126 act inline while the lock is still held.
switch (e.TagTypeCodeID.ToString())
                        {
//PLC工作开始标志
case "2":
                                fun_WorkStart(e);
                                break;
                            case "43"://件号到料信号
                                fun_PartLoad(e);
                                break;
//MES扫码请求
                            case "19":
                                fun_MesRead(e);
                                break;
// PLC读码中
                            case "20":
                                fun_MesReadOver(e);
                                break;
                            case "22":
                                fun_IsOk(e);
                                break;
//===================MA010工序===================
                            case "25":
                                // Codes 25 to 29 and 35 act only for station J07PA010 and are
                                // ignored elsewhere. Before queueing J07PA010WorkStart, they set
                                // TagTypeID and TagTypeCodeID. TagTypeID selects the work-order
                                // data and is stored as the pallet code. TagTypeCodeID is the
                                // button code that J07PA010WorkStart checks against the engine
                                // type.
                                if (opName == "J07PA010") // MA010 工作开始信号
                                {
                                    // Example: code 25 becomes TagTypeID 0 with button 30, which
                                    // J07PA010WorkStart rejects when the engine type code is 1 or
                                    // 2. Code 28 becomes button 33, which it rejects when the type
                                    // code is 4 or 8.
                                    e.TagTypeID = 0;
                                    e.TagTypeCodeID = 30;
                                    fun_J07PA010_WorkStart(e);
                                }
                                break;
                            case "26":
                                if (opName == "J07PA010")  // MA010 工作结束信号
                                {
                                   e.TagTypeID = 1;
                                    e.TagTypeCodeID = 31;
                                  
                                }
                                break;
                            case "27":
                                if (opName == "J07PA010")  // MA010 备件工作开始信号
                                {
                                  e.TagTypeID = 1;
                                    e.TagTypeCodeID = 31;
                                    fun_J07PA010_WorkStart(e);
                                  
                                }
                                break;
                            case "28":
                                if (opName == "J07PA010")  // MA010 R45上线
                                {
                                   e.TagTypeID = 0;
                                    e.TagTypeCodeID = 33;
                                    fun_J07PA010_WorkStart(e);
                                   
                                }
                                break;
                            case "29":
                                if (opName == "J07PA010")  // MA010 R45关联
                                {
                                  e.TagTypeID = 1;
                                    e.TagTypeCodeID = 34;
                                    fun_J07PA010_WorkStart(e);                                   
                                }
                                break;
                            case "35":
                                if (opName == "J07PA010")  // MF014 上线
                                {
                                  e.TagTypeID = 2;
                                    e.TagTypeCodeID = 36;
                                    fun_J07PA010_WorkStart(e);
                                }
                                break;
                            // MA010 螺栓加紧边工成结束
                            case "30":

                                // Reads tag 30 back from the PLC rather than using the event
                                // value. When it reads 0, it clears tags 77 and 88, which
                                // WebSubmit's remedyWork fills, and switches the start/end buttons
                                // through SetButtomShouOrHide before telling the page.
                                int ib = Convert.ToInt32(MIS_BASE.ReadPLC(30, opName));
                                if (ib == 0) 
                                {

                                MIS_BASE.WritePLC(77, opName, 0);
                                MIS_BASE.WritePLC(88, opName, 0);
                                BaseDataSystemMES.SetButtomShouOrHide(opName, "MES_BoltAddWorkStart", 1, 1, "MES_BoltAddWorkEnd", 0);
                                SendMessageFun.SendInfomation("SetButtomShouOrHide", "1", opName);
                                }
                                break;
                           
//===================MF017预压工序===================
//线首工作完成信号
                            case "44":
                                fun_EngineTypeGetOverPLC(e);
                                break;
                            case "51":
                                fun_ConfirmOkGo(e);
                                break;
                            case "8":
                                fun_FalseGo(e);
                                break;
                            case "65":
                                fun_MesSaveNowData(e);
                                break;
//MIS心跳POP判断
                            case "14":
                                fun_HeartBeatMIS(e);
                                break;
                            case "63":
                                string myData;
                                // Reports PLC status from tag 63, read directly: 0 sends "0" and
                                // any other number sends "1". Non-numeric text throws from
                                // Convert.ToInt32. InitializeSingalToWeb runs the same check when
                                // a page asks for its state.
                                MesServerWork.MIS_BASE.Read_TagTypeID(Convert.ToInt32("63"), opName, out myData);
                                if (Convert.ToInt32(myData) == 0)
                                {
                                    SendMessageFun.SendInfomation("PlcStatus", "0", opName);
                                
                                }
                                else
                                { 
                                    SendMessageFun.SendInfomation("PlcStatus", "1", opName); 
                                }
                                break;
                            // Codes 125 and 126 forward the tag value unchanged to the page.
                            // InitializeSingalToWeb reads the same two tags to restore these
                            // fields, but skips any that reads "0".
                            case "125":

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

//MA010热缩

        public void fun_J07PA010_WorkStart(CustomeEvetnArgs e)
        {
            // Each fun_ wrapper queues its handler on the thread pool and returns at once, so
            // FunWork's lock covers only dispatch. Queued handlers may run in parallel and in any
            // order, including two for the same station.
            ThreadPool.QueueUserWorkItem(J07PA010WorkStart, e);
        }
        public void fun_Barcode(CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(Barcode, e);
        }
        public void fun_EngineTypeGetOverPLC(CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(EngineTypeGetOver_PLC, e);
        }
        public void fun_HeartBeatMIS(CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(HeartBeat, e);
        }
        public void fun_ConfirmOkGo(CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(ConfirmOkGo, e);
        }
        public void fun_FalseGo(CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(FalseGO, e);
        }
        public void fun_MesRead(CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(MesRead, e);
        }
        public void fun_MesReadOver(CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(MesReadOver, e);
        }
        // PLC发过来 工作开始信号处理方法
        public void fun_WorkStart(CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(WorkStart, e);
        }
        // PLC发过来 件号到料信号处理方法
        public void fun_PartLoad(CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(PartLoad, e);
        }
        public void fun_WebSubmit(CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(WebSubmit, e);
        }
        public void fun_MesSaveNowData(CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(MesSaveNowData, e);
        }
        public void fun_IsOk(CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(IsOk, e);
        }

        /// <summary>
        /// 调用线程处理方法，发送信号到电脑
        /// </summary>
        /// <param name="Message"></param>
        /// <returns></returns>
        private string AsyncSendMessage(string Message)
        {
                // Messages built by Sendmessage and SendInfomation go out through
                // MIS_BASE.asyncSendMessage, and the text it returns is passed back unchanged.
                return MIS_BASE.asyncSendMessage(Message);
        }
        void AsyncSendMessage_Notice(string opname, string notice)
        {
            // The notice text is not part of the message. It is saved by Web_Notice_Insert, and
            // the message carries only the station and the value 1.
            BaseDataSystemMES.Web_Notice_Insert(opname, notice);//保存
            string Message = "MES|Notice|" + opname + "|1";//发送通知命令
            MesServerWork.MIS_BASE.asyncSendMessage(Message);//作业员显示通知界面
        }

        private void asyncSendMessageToMark(string Message)
        {
            string s = Message;
        }
        private void asyncSendMessageLED(string OpName)
        {
            string Message = "MIS|" + OpName + "|0|1";

        }
        #endregion

        #region

        /// <summary>
        /// Plc消息 扫码完成
        /// </summary>
        /// <param name="e"></param>
        public void Barcode(Object e)
        {
            // Handles barcodes from the scanner and Barcode submissions from the web. It stops at
            // the first failing check: a blocking prompt, no engine type from the PLC, an invalid
            // barcode, or incomplete material. The last three count a failure through
            // Check_BarCodeNGTemp mode 1 and show a warning box when that call returns true; a
            // complete set clears the count with mode 2.
            try
            {
                CustomeEvetnArgs ce = (CustomeEvetnArgs)e;
                string OpName = Convert.ToString(ce.OpName);
                string sData = Convert.ToString(ce.TagValue);
                //发消息显示条码
                SendMessageFun.SendInfomation("BarCodeData", sData, OpName);

                string stemp = "";
                bool bAlarmTipNotice;
                int iScanMater;
                bool bOk = false;
                bool bEngineGetOver;

                DataTable dt1 = BaseDataSystemMES.OpNameIsAllowWork(OpName);
                // Rows[0] is read without a row check, so an empty table throws into the catch
                // below. Prompt type 3 shows the stored prompt text and discards the barcode
                // without counting a failure.
                if (Convert.ToInt32(dt1.Rows[0]["提示类型"]) == 3)
                {
                    SendMessageFun.SendInfomation("ShowTipBox", dt1.Rows[0]["提示文本"].ToString(), OpName);
                    return;
                }

                // A barcode that arrives before the PLC engine-type flag is set is not recorded;
                // only the notice and the failure count happen.
                MesServerWork.MIS_BASE.Read_EngineGetOver_PLC(OpName, out bEngineGetOver);
                if (bEngineGetOver == false)
                {
                    SendMessageFun.AsyncSendMessage_Notice(OpName, "PLC未传递机型");
                    bAlarmTipNotice=BaseDataSystemMES.Check_BarCodeNGTemp(OpName, 1);
                    if(bAlarmTipNotice)SendMessageFun.SendInfomation("ShowTipBox", "多次扫描条码失败，请检查扫码位置是否正确！", OpName);
                    return;
                }

                // PartMaterial_DM_Update both checks and records the barcode and reports the
                // result in bOk. The material list is refreshed only after it succeeds.
                BaseDataSystemMES.PartMaterial_DM_Update(OpName, sData, out bOk);
                if (!bOk)
                {
                    SendMessageFun.AsyncSendMessage_Notice(OpName, "条码无效,请确认");
                    bAlarmTipNotice = BaseDataSystemMES.Check_BarCodeNGTemp(OpName, 1);//记录错误次数
                    if (bAlarmTipNotice) SendMessageFun.SendInfomation("ShowTipBox", "多次扫描条码失败，请检查扫码位置是否正确！", OpName);
                    return;
                }
                SendMessageFun.SendInfomation("MaterialList", "1", OpName);

                // A result of 1 means the material set is complete, and only then are FixAllow
                // raised and the failure count cleared. An incomplete set also counts as a
                // failure, so repeated partial scans can bring up the warning box.
                BaseDataSystemMES.MesServer_Judge_IsCanWork(OpName, out iScanMater);
                if (iScanMater == 1)
                {
                    //物料分配界面
                    SendMessageFun.SendMessage("24", "11", OpName);
                    MIS_BASE.Write_FixAllow(OpName, true);
                    SendMessageFun.AsyncSendMessage_Notice(OpName, "扫码完成，请开始工作！");
                    BaseDataSystemMES.Check_BarCodeNGTemp(OpName, 2);//清空错误次数
                }
                else
                {
                    // 物料不齐全
                    SendMessageFun.AsyncSendMessage_Notice(OpName, "请扫描物料！");
                    bAlarmTipNotice = BaseDataSystemMES.Check_BarCodeNGTemp(OpName, 1);//记录错误次数
                    if (bAlarmTipNotice) SendMessageFun.SendInfomation("ShowTipBox", "多次扫描条码失败，请检查扫码位置是否正确！", OpName);
                }

            }
            catch (Exception ex)
            {

                   // Logs with code 4. This is also reached when the argument is not a
                   // CustomeEvetnArgs, because the cast is inside the try.
                   MisDataSaveDate.FuntionMesRead.Alarm_SaveFileLog4Error(4,e, "Fun1053", ex);
            }
        }
        /// <summary>
        /// Plc消息 确认零件
        /// </summary>
        /// <param name="e"></param>
        private void ConfirmOkGo(Object e)
        {
            try
            {
                CustomeEvetnArgs ce = (CustomeEvetnArgs)e;
                string OpName = Convert.ToString(ce.OpName);
                int iTagValue = Convert.ToInt32(ce.TagValue);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Plc消息 机型获取完成
        /// </summary>
        /// <param name="e"></param>
        private void EngineTypeGetOver_PLC(Object e)
        {
            try
            {
                CustomeEvetnArgs ce = (CustomeEvetnArgs)e;
                string OpName = Convert.ToString(ce.OpName);
                // Only value 1 does anything; 0 or any other number ends the handler silently.
                int iTagValue = Convert.ToInt32(ce.TagValue);

                // PLC发送机型信息 获取plc机型到moby
                if (iTagValue == 1)
                {
                    int EngineTypeID;
                    string EngineType, EngineID;
                    int PartPallet_Code;
                    string OrderForm; ;
                    MesServerWork.MIS_BASE.GetEngineTypeFromPLC(OpName, out EngineTypeID, out EngineType, out EngineID, out PartPallet_Code, out OrderForm);

                    int mesEngineTypeID;
                    string mesEngineType, mesEngineID;
                    string mesOrderForm;
                    // Two sets of engine data are read: the PLC's set and the MES-side set. Only
                    // EngineID and EngineType are compared below; the type ID and order number are
                    // not.
                    MesServerWork.MIS_BASE.GetEngineTypeFromPLC_MES(OpName, out mesEngineTypeID, out mesEngineType, out mesEngineID, out mesOrderForm); ;
                    
                    // Runs the same prompt-type-3 check as Barcode, after both reads, so a blocked
                    // station gets no moby writes and no flow.
                    DataTable dt1 = BaseDataSystemMES.OpNameIsAllowWork(OpName);
                    if (Convert.ToInt32(dt1.Rows[0]["提示类型"]) == 3)
                    {
                        SendMessageFun.SendInfomation("ShowTipBox", dt1.Rows[0]["提示文本"].ToString(), OpName);
                        return;
                    }

                    //当判断PLC传过来的数据与MES中的相同才允许机型切换
                    if (mesEngineID == EngineID && mesEngineType == EngineType)
                    {
                        #region 推送生产信息到后续该大件会流经的工站显示

                        // Sends the material list of the new engine type as JSON under
                        // MaterialList_Dif_Resources. An empty table sends nothing.
                        DataTable repairTooldt = BaseDataSystemMES.EngineTypeChange(OpName, EngineType);
                        if (repairTooldt.Rows.Count > 0)
                        {
                            string sub = JsonConvert.SerializeObject(repairTooldt);
                            string myMessage = "MES|MaterialList_Dif_Resources|" + OpName + "|" + sub;//发送刷新物料列表命令
                            SendMessage.AsyncSendMessage(myMessage);
                        }
                        #endregion

                        //记录变速箱型号 ("1:e21a,2:e22a,3:e22b,4:e36")
                        BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.EngineTypeID, EngineTypeID.ToString());
                        //记录变速箱型号  E21A,E22A,E22B
                        BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.EngineType, EngineType);

                        //记录总成号，MA040与MA030的总成号由mes添加-2
                        if ((OpName == "J07PA040" && Convert.ToBoolean(MIS_BASE.ReadPLC(64, OpName))) || OpName == "J07PA030")
                        {
                            // Stores the engine ID with "-2" appended for J07PA030 in every case,
                            // and for J07PA040 when PLC tag 64 reads true. For example, "X100" is
                            // stored as "X100-2". Other stations store it unchanged.
                            BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.EngineID, EngineID + "-2");
                        }
                        else 
                        {
                            BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.EngineID, EngineID);
                        }
                        //记录订单
                        BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.OrderForm, OrderForm);
                        //PartPallet_Code  按钮  1 返修 0 新件
                        BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.PartPallet_Code, PartPallet_Code.ToString());

                        // All moby fields are written before ShowMoby refreshes the page.
                        // EngineTypeGetOver_PLC_Work then gets the PLC values as arguments and
                        // does not read the moby records back.
                        SendMessage.ShowMoby(OpName, 1);
                        EngineTypeGetOver_PLC_Work(OpName, EngineTypeID, EngineType, EngineID, PartPallet_Code, OrderForm);
                    }
                    else //机型变化不是按线旁拉取机型
                    {
                        //线首机型与实际机型不匹配
                        SendMessage.AsyncSendMessage_Notice(OpName, "PLC机型与MES机型不匹配！");
                    }
                }
            }
            catch (Exception ex) 
            {
                // Logs with code 2, which separates these failures from Barcode, MesRead and
                // PartLoad in the log.
                MisDataSaveDate.FuntionMesRead.Alarm_SaveFileLog4Error(2, e, "Fun1053", ex);
            }
        }

        private void FalseGO(Object e)
        {
            try
            {
                CustomeEvetnArgs ce = (CustomeEvetnArgs)e;
                string OpName = Convert.ToString(ce.OpName);
                int iTagValue = Convert.ToInt32(ce.TagValue);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Plc消息 心跳
        /// </summary>
        /// <param name="e"></param>
        private void HeartBeat(Object e)
        {
            try
            {
                CustomeEvetnArgs ce = (CustomeEvetnArgs)e;
                string OpName = Convert.ToString(ce.OpName);
                int iTagValue = Convert.ToInt32(ce.TagValue);

                #region
                // Only J07PA010 does work on a heartbeat; for other stations the handler just
                // parses its argument.
                if (OpName == "J07PA010")
                {
                    DataTable dtNowWorderOrder;
                    BaseDataSystemMES.Get_NowWorkOrder(OpName, out dtNowWorderOrder);
                    // Both tags are cleared before at most one is set again, so after each
                    // heartbeat no more than one of them is 1. With no current work order, both
                    // stay 0.
                    MIS_BASE.WritePLC(71,OpName,0);
                    MIS_BASE.WritePLC(72, OpName, 0);
                    if(dtNowWorderOrder.Rows.Count>0)
                    {  
                        // An engine type code of 1 or 2 sets tag 71; any other code sets tag 72.
                        if(Convert.ToInt32(dtNowWorderOrder.Rows[0]["机型代码"]) == 1 || Convert.ToInt32(dtNowWorderOrder.Rows[0]["机型代码"]) == 2)
                            {
                                MIS_BASE.WritePLC(71,OpName,1);
                            }
                        else
                            {
                                MIS_BASE.WritePLC(72, OpName, 1);
                            }
                    }
                   
                }
          #endregion


            }
            catch (Exception e1)
            {

            }


        }


        //MA010热缩
        private void J07PA010WorkStart(Object e) 
        {
            int iEngineTypeID;
            string EngineType, EngineID;            
            string OrderForm;
            // Exceptions in this handler are dropped without logging, unlike PartLoad, MesRead and
            // Barcode.
            try
            {
                CustomeEvetnArgs ce = (CustomeEvetnArgs)e;
                string OpName = Convert.ToString(ce.OpName);
                int iTagValue = Convert.ToInt32(ce.TagValue);

                int TagTypeID = Convert.ToInt32(ce.TagTypeID);
                int TagTypeCodeID = Convert.ToInt32(ce.TagTypeCodeID); 
                // Value 1 starts the flow; any other value clears MaterialVerifyOver and ends.
                if (iTagValue == 1)
                {
                    // All six button tags are reset before the order lookup, so of these six, only
                    // a tag rewritten in the no-order branch is true when the handler ends.
                    List<int> TagTypeCodeIDList = new List<int>();
                    TagTypeCodeIDList.Add(30);
                    TagTypeCodeIDList.Add(31);
                    TagTypeCodeIDList.Add(32);
                    TagTypeCodeIDList.Add(33);
                    TagTypeCodeIDList.Add(34);
                    TagTypeCodeIDList.Add(36);
                    for (int i = 0; i <TagTypeCodeIDList.Count;i++)
                    {
                        int Num= TagTypeCodeIDList[i];
                        MIS_BASE.WritePLC(Num, OpName, false);
                    }                   
                    // TagTypeID, set by FunWork from the button pressed, picks the work-order data
                    // returned here. It is later saved as PartPallet_Code and passed to
                    // newAddOrderCount.
                    DataTable dtNowWorderOrder = BaseDataSystemMES.GetNowWorkOrderData(OpName, TagTypeID);
                    if (dtNowWorderOrder.Rows.Count > 0)
                    {

                    iEngineTypeID = Convert.ToInt32(dtNowWorderOrder.Rows[0]["机型代码"]);
                    EngineType = dtNowWorderOrder.Rows[0]["零件号"].ToString(); //A,B两种零件号
                    EngineID = dtNowWorderOrder.Rows[0]["变速箱总成号"].ToString();
                    OrderForm = dtNowWorderOrder.Rows[0]["订单号"].ToString();
                    //TagTypeID传过来第一次工作还是返修，TagTypeCodeID关联点击的是第几个按钮
                    if(iEngineTypeID==1 || iEngineTypeID==2)
                    {
                        // Checks the button against the engine type code. Codes 1 and 2 accept
                        // buttons 33, 34 and 36; codes 4 and 8 accept 30, 31 and 32; other codes
                        // accept any button. A mismatch only sends a notice, and nothing is
                        // written.
                        if (!(TagTypeCodeID == 33 || TagTypeCodeID == 34 || TagTypeCodeID == 36))
                        {
                            SendMessage.AsyncSendMessage_Notice(OpName, "请选择与机型相对应的按钮进行操作！");                            
                            return;
                        }
                    }
                    if (iEngineTypeID == 4 || iEngineTypeID == 8)
                    {
                        if (!(TagTypeCodeID == 30 || TagTypeCodeID == 31 || TagTypeCodeID == 32))
                        {
                            SendMessage.AsyncSendMessage_Notice(OpName, "请选择与机型相对应的按钮进行操作！");                            
                            return;
                        }
                    }
                    // The order's engine data goes to the PLC's MES tags before the moby records,
                    // engine-type lock, page refreshes and work record. MaterialVerifyOver is
                    // raised last, after all of them.
                    MesServerWork.MIS_BASE.Write_EngineTypeID_MES(OpName, iEngineTypeID);
                    MesServerWork.MIS_BASE.Write_EngineType_MES(OpName,EngineType);
                    MesServerWork.MIS_BASE.Write_EngineID_MES(OpName,EngineID);
                    MesServerWork.MIS_BASE.Write_OrderForm_MES(OpName,OrderForm);

                        //记录工作开始时间
                    BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, 
                        MobyTagType.WorkStartIn, System.DateTime.Now.ToString());
                    BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, 
                        MobyTagType.EngineType,EngineType);
                    BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, 
                        MobyTagType.EngineID,EngineID);
                    BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, 
                        MobyTagType.OrderForm,OrderForm);
                    //PartPallet_Code  按钮  1 返修 0 新件
                    BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName,
                        MobyTagType.PartPallet_Code, TagTypeID.ToString());
                    BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName,
                        MobyTagType.EngineID_MES, EngineID);

                    BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName,
                        MobyTagType.EngineType_MES, EngineType);

                    BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName,
                        MobyTagType.OrderForm_MES, OrderForm);
                    BaseDataSystemMES.MesServer_Process_EngineTypeOverBQ(OpName);

                    //发消息到工作列表界面
                    SendMessage.ShowMoby(OpName, 1);
                    SendMessageFun.SendMessage("12345", "11111", OpName);

                    //添加工作记录
                    BaseDataSystemMES.WorkStartInsert(OpName, 1, null);
                    // newAddOrderCount gets TagTypeID as its last argument. MesRead passes the
                    // tag-64 pallet code there for J07PA040 and 0 for other stations.
                    BaseDataSystemMES.newAddOrderCount(OpName, EngineID, OrderForm, TagTypeID);

                        //消息到任务列表
                    BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName,
                        MobyTagType.WorkStartOut, System.DateTime.Now.ToString());
                    SendMessageFun.SendInfomation("FlushOverWorkList", "1", OpName);

                    MesServerWork.MIS_BASE.Write_MaterialVerifyOver(OpName, true);
                    }
                    else
                    {
                        // With no current order, the pressed button's tag is written true and a
                        // notice is sent; no engine data or records are written.
                        MesServerWork.MIS_BASE.WritePLC(TagTypeCodeID, OpName, true);
                        SendMessage.AsyncSendMessage_Notice(OpName, "该订单已生产完毕或无选中的生产订单，请选择其他订单进行生产！");
                        return;
                    }
                }
                else
                {

                    MesServerWork.MIS_BASE.Write_MaterialVerifyOver(OpName, false);
                }
            }
            catch (Exception ex)
            {
            }
        }

        private void MesRead(Object e)
        {
            
            try
            {
                CustomeEvetnArgs ce = (CustomeEvetnArgs)e;
                string OpName = Convert.ToString(ce.OpName);
                int iTagValue = Convert.ToInt32(ce.TagValue);
                // Value 1 saves the part's data; any other value only clears MesReadOver.
                if (iTagValue == 1)
                {
                    int EngineTypeID;
                    string EngineType, EngineID;
                    int PartPallet_Code;
                    string WorkOrder; ;
                    // WorkOrder is the PLC's order number and is used here only for the order
                    // count.
                    MesServerWork.MIS_BASE.GetEngineTypeFromPLC(OpName, out EngineTypeID, out EngineType, out EngineID, out PartPallet_Code, out WorkOrder);

                        // 存盘条件
                        if (Db.UpLoadOpNameInsert(EngineID, EngineTypeID, EngineType, OpName))
                        {
                            //发条码号等给mes返回1成功 0失败
                            int MaterialsID = MisDataSaveDateMesRead.Funtion.MesRead(OpName, iTagValue.ToString(), ce.TagID.ToString(), false);
                            //将条码信息插入到数据库
                            BaseDataSystemMES.Material_Insert(OpName, MaterialsID);
                            // The MaterialsID returned by MesRead ties together the material row,
                            // the work record and the ShowTimelyQuality message.
                            BaseDataSystemMES.WorkStartInsert(OpName, MaterialsID, null);
                            //添加工作记录
                            int PalletCode = 0;
                            // Only J07PA040 reads a pallet code, from PLC tag 64; other stations
                            // count the order with 0.
                            if (OpName == "J07PA040")
                            {
                                PalletCode = Convert.ToInt32(MIS_BASE.ReadPLC(64, OpName));
                            }
                            
                            BaseDataSystemMES.newAddOrderCount(OpName, EngineID, WorkOrder, PalletCode);
                           
                            SendMessageFun.SendInfomation("FlushOverWorkList", "1", OpName);

                            // The value is "1&" followed by the material ID, so ID 57 gives
                            // "1&57".
                            SendMessageFun.SendInfomation("ShowTimelyQuality", "1&" + MaterialsID.ToString(), OpName);

                            SendMessage.SendActuallyCount(OpName, iTagValue);
                            // Both completion flags are raised only after every record and message
                            // above. If UpLoadOpNameInsert fails, neither is raised and only a
                            // notice goes out.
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
                // Logs with code 3, including cast failures of the argument.
                MisDataSaveDate.FuntionMesRead.Alarm_SaveFileLog4Error(3, e, "Fun1053", ex);
            }
        }
        private void MesReadOver(Object e)
        {
        }
        private void PartLoad(Object e)
        {
            // 件号到料信号
            int iEngineTypeID;
            string EngineType, EngineID, OrderForm;            

            try
            {
                CustomeEvetnArgs ce = (CustomeEvetnArgs)e;
                string OpName = Convert.ToString(ce.OpName);
                int iTagValue = Convert.ToInt32(ce.TagValue);
                int twoEngine=0;
                // Any positive value means a part has arrived; 0 or a negative value runs the
                // departure branch.
                if (iTagValue > 0)
                {

                    // twoEngine becomes 1 only on J07PA040 when tag 64 reads true. It selects the
                    // work-order data fetched below, as TagTypeID does in J07PA010WorkStart.
                    if (OpName == "J07PA040")
                    {
                        if (Convert.ToBoolean(MIS_BASE.ReadPLC(64, OpName)))
                        {
                            twoEngine = 1;
                        }
                    }
                    //记录工作开始时间
                    BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName,
                        MobyTagType.WorkStartIn, System.DateTime.Now.ToString());

                    // Clears the previous part's flags before any lookup, so each early return
                    // below leaves them all false.
                    MesServerWork.MIS_BASE.Write_MesReadOver(OpName, false);
                    MesServerWork.MIS_BASE.Write_ConfirmOkGo(OpName, false);
                    MesServerWork.MIS_BASE.Write_FixAllow(OpName, false);
                    MesServerWork.MIS_BASE.Write_ConfirmOkGo(OpName, false);
                    MesServerWork.MIS_BASE.Write_EngineTypeGetOver_MES(OpName, false);
                    MesServerWork.MIS_BASE.Write_MaterialVerifyOver(OpName, false);
                    //获取对云端后台里数据
                    
                    DataTable dtNowWorderOrder = BaseDataSystemMES.GetNowWorkOrderData(OpName, twoEngine);
                    if (dtNowWorderOrder.Rows.Count > 0)
                    {
                        //申请完工暂停
                        if (Convert.ToInt32(dtNowWorderOrder.Rows[0]["线首是否完成工作"]) == 4)
                        {
                            // Finish state 4 in "线首是否完成工作" refuses the part: tag 32 is set true, a
                            // notice is sent and no engine data is written. Tag 32 is also set
                            // true when no order exists, and false when a usable order is found.
                            MIS_BASE.WritePLC(32, OpName, true);
                            SendMessage.AsyncSendMessage_Notice(OpName, "该订单所有总成号已在MA010工作完毕，不允许继续工作，请联系班长进行修改完工状态！");
                            return;
                        }
                        iEngineTypeID = Convert.ToInt32(dtNowWorderOrder.Rows[0]["机型代码"]);
                        EngineType = dtNowWorderOrder.Rows[0]["零件号"].ToString(); //A,B两种零件号
                        EngineID = dtNowWorderOrder.Rows[0]["变速箱总成号"].ToString();
                        OrderForm = dtNowWorderOrder.Rows[0]["订单号"].ToString();
                        MIS_BASE.WritePLC(32, OpName, false);
                    }
                    else
                    {
                        MIS_BASE.WritePLC(32, OpName, true);
                        SendMessage.AsyncSendMessage_Notice(OpName, "该订单已生产完毕或无选中的生产订单，请选择其他订单进行生产！");
                        return;
                    }
                    // EngineTypeGetOver_MES is raised only after the engine ID record and the four
                    // MES engine fields are written, so anything waiting on that flag finds them
                    // filled.
                    BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, 
                        MobyTagType.EngineID_MES, EngineID);
                    MesServerWork.MIS_BASE.Write_EngineTypeID_MES(OpName,iEngineTypeID);
                    MesServerWork.MIS_BASE.Write_EngineType_MES(OpName,EngineType);
                    MesServerWork.MIS_BASE.Write_EngineID_MES(OpName, EngineID);
                    MesServerWork.MIS_BASE.Write_OrderForm_MES(OpName, OrderForm);

                    MesServerWork.MIS_BASE.Write_EngineTypeGetOver_MES(OpName, true);
                }
                else
                {
                    // The departure branch stamps WorkStartOut and clears the same flags as the
                    // arrival branch. It also empties the MES engine fields with 0 or an empty
                    // string and zeroes PLC tags 115, 95 to 98, 122 and 123.
                    BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, 
                        MobyTagType.WorkStartOut, 
                        System.DateTime.Now.ToString());
                    MesServerWork.MIS_BASE.Write_MesReadOver(OpName, false);
                    MesServerWork.MIS_BASE.Write_ConfirmOkGo(OpName, false);
                    MesServerWork.MIS_BASE.Write_FixAllow(OpName, false);
                    MesServerWork.MIS_BASE.Write_ConfirmOkGo(OpName, false);

                    MesServerWork.MIS_BASE.Write_EngineTypeGetOver_MES(OpName, false);
                    MesServerWork.MIS_BASE.Write_MaterialVerifyOver(OpName, false);

                    MesServerWork.MIS_BASE.Write_EngineTypeID_MES(OpName, 0);
                    MesServerWork.MIS_BASE.Write_EngineType_MES(OpName, "");
                    MesServerWork.MIS_BASE.Write_EngineID_MES(OpName, "");
                    MesServerWork.MIS_BASE.Write_OrderForm_MES(OpName, "");
                    //ID-0
                    MIS_BASE.WritePLC(115, OpName, "");
                    //EngineType-0
                    MIS_BASE.WritePLC(95, OpName, 0);

                    MIS_BASE.WritePLC(96, OpName, 0);//脚白色灭
                    MIS_BASE.WritePLC(97, OpName, 0);//脚绿色灭
                    MIS_BASE.WritePLC(98, OpName, 0);//脚红色灭

                    //正在生产中（======工作状态====绿色亮等待中=====
                    MIS_BASE.WritePLC(122, OpName, 0);
                    MIS_BASE.WritePLC(123, OpName, 0);

                }
            }
            catch (Exception ex)
            {
                // Logs with code 1 together with the original argument.
                MisDataSaveDate.FuntionMesRead.Alarm_SaveFileLog4Error(1,e, "Fun1053", ex);
            }
        }
        private void MesSaveNowData(Object e)
        {
            try
            {
                CustomeEvetnArgs ce = (CustomeEvetnArgs)e;
                string OpName = Convert.ToString(ce.OpName);
                int iType = Convert.ToInt32(ce.TagValue);
                // Only type 1 sends the station's real-time quality data; other values and any
                // failure send nothing.
                if (iType == 1)
                {
                    string sData = MisDataSaveDateMesRead.Funtion.GetRealTimeQualityData(OpName);
                    SendMessage.AsyncSendMessage("MES|ShowTimelyQuality_Resources|" + OpName + "|" + sData);
                }
            }
            catch (Exception ex)
            {
                return;
            }
        }
        private void WebSubmit(Object e)
        {
            try
            {
                CustomeEvetnArgs ce = (CustomeEvetnArgs)e;
                string OpName = Convert.ToString(ce.OpName);
          
                //获取web提交的信息
                string StrTagValue = Convert.ToString(ce.TagValue);
                //将提交的信息拆分开
                string[] Array = StrTagValue.Split('|');
                // TagValue must contain exactly one '|', as FunWork's WEB case builds it; anything
                // else is dropped.
                if (Array.Length != 2) return;
                string stData = Array[0].ToString();
                string strDataMatrix = Array[1].ToString();
                // The data part is split on '&' only to count values. For example, "5&12" gives
                // iSubmitNumber 2, and commands that take one value return when the count is above
                // 1.
                string[] strArraydataMatrix = strDataMatrix.Split('&');
                //将按钮传过来的信息切出来
                int iSubmitNumber = strArraydataMatrix.Length;
                string EngineNumer="";
                // The hashtables are initialised when the EngineTypeID table is still null.
                // EngineNumer stays empty when the EngineID table has no entry for this station,
                // and the NG delete and insert calls below then get an empty engine number.
                if (MIS_BASE.hashtable_EngineGetOver_EngineTypeID == null)
                {
                    MIS_BASE.InitHashtable_MesServerCode();
                }
                if (MIS_BASE.hashtable_EngineGetOver_EngineID.ContainsKey(OpName))
                {
                    EngineNumer = MIS_BASE.hashtable_EngineGetOver_EngineID[OpName].ToString();
                }
                DoWhatPlc.CustomeEvetnArgs s = new CustomeEvetnArgs();

                s.OpName = OpName;
                s.TagValue = strDataMatrix;
                switch (stData)
                {
                    case "Barcode":
                        //判断提交次数
                        if (iSubmitNumber > 1) { return; }
                        // Resubmits through fun_Barcode, which queues a new thread-pool item
                        // instead of running Barcode inside this handler.
                        this.fun_Barcode(s);
                        break;
   
                    // ConfirmOkGo, FalseGO and NgGO each send a one-second pulse: the chosen flag
                    // goes true and the other false, then the chosen flag drops after the sleep.
                    // The sleep blocks only this thread-pool thread, not FunWork.
                    case "ConfirmOkGo":
                        //清缓存数据，总成号
                        BaseDataSystemMES.BaseData_tagTable_Engine_IsNG_Delete(OpName, EngineNumer);
                        MIS_BASE.Write_ConfirmOkGo(OpName, true);
                        MIS_BASE.Write_FalseGO(OpName, false);
                        Thread.Sleep(1000);
                        MIS_BASE.Write_ConfirmOkGo(OpName, false);
                        break;
                    case "FalseGO":
                        BaseDataSystemMES.BaseData_tagTable_Engine_IsNG_Delete(OpName, EngineNumer);
                        MIS_BASE.Write_FalseGO(OpName, true);
                        MIS_BASE.Write_ConfirmOkGo(OpName, false);
                        Thread.Sleep(1000);
                        MIS_BASE.Write_FalseGO(OpName, false);

                        break;
                    case "NgGO":
                        // NgGO records the engine as NG before pulsing FalseGO, whereas
                        // ConfirmOkGo and FalseGO delete any NG record for it.
                        BaseDataSystemMES.BaseData_tagTable_Engine_IsNG_Insert(OpName, EngineNumer, "", "");
                        MIS_BASE.Write_FalseGO(OpName, true);
                        MIS_BASE.Write_ConfirmOkGo(OpName, false);
                        Thread.Sleep(1000);
                        MIS_BASE.Write_FalseGO(OpName, false);
                        break;
                    case "OnLineState":
                            try
                            {
                                if (iSubmitNumber > 1)
                                {
                                    return;
                                }
                                // Any number up to 2, negatives included, is saved and written to
                                // the PLC. The value 2 also sends the MES-shield notice and 0 the
                                // enable notice. Non-numeric text is swallowed by the inner catch.
                                int states = Convert.ToInt32(strDataMatrix);
                                if (states <= 2)
                                {
                                    BaseDataSystemMES.IsOnLine_Update(OpName, strDataMatrix);
                                    MIS_BASE.Write_OnLineState(OpName, Convert.ToInt32(strDataMatrix));
                                    if (states == 2)
                                        SendMessage.AsyncSendMessage_Notice(OpName, "屏蔽MES！");
                                    if (states == 0)
                                        SendMessage.AsyncSendMessage_Notice(OpName, "启用MES！");
                                }

                            }
                            catch
                            {

                            }
                        break;
                    // Reset, SetMoby and Reset_Engine all lead to the same SetMoby call.
                    case "Reset":
                        SetMoby(OpName);
                        break;
                    case "FixAllow":
                        // Writing false before true gives the PLC a fresh false-to-true change
                        // even when FixAllow was already true.
                        MIS_BASE.Write_FixAllow(OpName, false);
                        MIS_BASE.Write_FixAllow(OpName, true);
                        break;
                    case "IsAutoGetEngineID":
                        if (iSubmitNumber > 1) { return; }
                        MIS_BASE.Write_IsAutoGetEngineID(OpName, Convert.ToInt32(strDataMatrix));
                    break;
                    case "PartPalletGoOver":
                         int ispack;
                         MIS_BASE.Read_PartPalletGoOver(OpName, out ispack);
                        // Writes back 1 when the read value is 1 and 0 for anything else, so the
                        // tag ends as either 0 or 1.
                        if (ispack == 1)
                        {
                            MesServerWork.MIS_BASE.Write_PartPalletGoOver(OpName, 1);
                        }
                        else
                        {
                            MesServerWork.MIS_BASE.Write_PartPalletGoOver(OpName, 0);
                        }
                        break;

                    case "SetMoby":
                        SetMoby(OpName);
                        break;
                    case "RepairUplineMES"://返修件上线
                        MesServerWork.MIS_BASE.Write_RepairUpline_MES(OpName, true);
                        break;
                    case "CancelRepair":
                        break;
                    case "PartPalletCode":
                        break;
                    case "WritePartPalletCode":
                            if (iSubmitNumber > 1) { return; }
                            // Array[1] is the whole data part, the same text as strDataMatrix,
                            // which the check above limits to one value.
                            MesServerWork.MIS_BASE.Write_PalletCode(OpName, Convert.ToInt32(Array[1]));
                        break;
                    // Normal and UnNormal are always written as a pair, so after either command
                    // exactly one of them is 1.
                    case "Normal":
                        MIS_BASE.Write_Normal(OpName, 1);
                        MIS_BASE.Write_UnNormal(OpName, 0);
                        break;
                    case "UnNormal":
                        MIS_BASE.Write_Normal(OpName, 0);
                        MIS_BASE.Write_UnNormal(OpName, 1);
                        break;
                    // Pulses ResetDevice for one second, the same pulse SetMoby ends with.
                    case "ResetDevice":
                        MesServerWork.MIS_BASE.Write_ResetDevice(OpName, true);
                        Thread.Sleep(1000);
                        MesServerWork.MIS_BASE.Write_ResetDevice(OpName, false);
                        break;


                    case "IsNeedRepaire":
                        // Value 1 marks the pallet with 3, confirms it and reruns the work flow
                        // from stored MES data. Value 0 confirms the pallet and raises
                        // MaterialVerifyOver without that flow. Other numbers do nothing.
                        if (Convert.ToInt32(Array[1]) == 1)
                        {
                            MIS_BASE.Write_PalletInfo(OpName, 3);
                            MIS_BASE.Write_UpdatePalletOK(OpName, true);
                            IsNeedRepaire_OK(OpName);
                        }
                        else if (Convert.ToInt32(Array[1]) == 0)
                        {
                            MIS_BASE.Write_UpdatePalletOK(OpName, true);
                            MIS_BASE.Write_MaterialVerifyOver(OpName, true);
                        }
                        break;
                    case "ContinueMatch":
                        bizFacade.BaseDataSystemMES.QualityVerifyStatus_Hash_Write(OpName, true);
                        break;
                    case "IniSingalToWeb":
                        InitializeSingalToWeb(OpName);
                        break;

                    case "Reset_Engine":
                        SetMoby(OpName);
                        break;

                    // twoWorkSkip raises MaterialVerifyOver straight away, while twoWork rereads
                    // the PLC engine data and runs the full follow-up flow.
                    case "twoWorkSkip":
                        EngineTypeGetOver_PLC_Work_Skip(OpName);
                        break;
                    case "twoWork":
                        EngineTypeGetOver_PLC_Work_two(OpName);
                        break;

                    // Pulses tag 33 true for one second.
                    case "FaultBackWork":
                        MesServerWork.MIS_BASE.WritePLC(33, OpName, true);

                        Thread.Sleep(1000);
                        MesServerWork.MIS_BASE.WritePLC(33, OpName, false);
                        break;


                    case "remedyWork":
                        // Expects two values as "n&y", writes them to tags 77 and 88 and sets tag
                        // 30; for example, "5&12" writes "5" and "12". Without '&', ny[1] throws
                        // and the outer catch logs it.
                        string[] ny = strDataMatrix.ToString().Split('&');
                        string n = ny[0];
                        string y = ny[1];
                        MesServerWork.MIS_BASE.WritePLC(77, OpName, n);
                        MesServerWork.MIS_BASE.WritePLC(88, OpName, y);
                        MesServerWork.MIS_BASE.WritePLC(30, OpName, true);
                        break;
                    // Undoes remedyWork by zeroing tags 77 and 88 and clearing tag 30. FunWork's
                    // tag-30 case zeroes the same two tags when it reads tag 30 as 0.
                    case "remedyWorkEnd":
                        MesServerWork.MIS_BASE.WritePLC(77, OpName, 0);
                        MesServerWork.MIS_BASE.WritePLC(88, OpName, 0);
                        MesServerWork.MIS_BASE.WritePLC(30, OpName, false);
                        break;
                    case "closeWebWindow":
                        // The saved login state is what InitializeSingalToWeb later writes back to
                        // tag 54.
                        BaseDataSystemMES.Set_TempData(OpName, "登陆状态", strDataMatrix);//保管状态
                        MesServerWork.MIS_BASE.WritePLC(54, OpName, false);//防止画面闪烁
                        break;
                    case "QuitEngineTypeCheck":
                        // Loads the material list for the engine type named in the data. When it
                        // has rows, the list is sent, its JSON is stored as the EngineType moby
                        // value, the EngineID moby value is emptied and refresh code "5" is sent.
                        // An empty list changes nothing.
                        DataTable repairTooldt = BaseDataSystemMES.EngineTypeChange(OpName, strDataMatrix);
                        if (repairTooldt.Rows.Count > 0)
                        {
                            string sub = JsonConvert.SerializeObject(repairTooldt);
                            string myMessage = "MES|MaterialList_Dif_Resources|" + OpName + "|" + sub;//发送刷新物料列表命令
                            SendMessage.AsyncSendMessage(myMessage);
                            BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName,
                                MobyTagType.EngineType, sub);
                            BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName,
                                MobyTagType.EngineID, "");
                            SendMessageFun.SendMessage("5", "1", OpName);
                        }
                        break;
                }
              
            }
            catch (Exception ex)

            {
                // Unlike the PLC handlers, failures here are logged through Alarm_SystemError
                // without the event data.
                MisDataSaveDate.FuntionMesRead.Alarm_SystemError("Fun1053", ex);
            }
        }
        /// <summary>
        /// Clears the station's MES moby data, ends the engine-type processing, refreshes four page
        /// panels and pulses ResetDevice for one second. The steps run in this order, and an
        /// exception silently skips whatever steps remain.
        /// </summary>
        private void SetMoby(string OpName)
        {
            try
            {
                MesServerWork.MIS_BASE.Write_ClearMesMoby(OpName);
                BaseDataSystemMES.MesServer_Process_EngineTypeOver(OpName);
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
        /// Replays the station's current state to the page. It has no try block, so exceptions
        /// reach WebSubmit's catch.
        /// </summary>
        private void InitializeSingalToWeb(string Opname)
        {
            //工作开始是否开始
            bool RtnBool;
            // The four PLC flags are read up front. Below, each one is sent to the page only when
            // it is true, so a false flag produces no message.
            MesServerWork.MIS_BASE.Read_WorkStart(Opname, out RtnBool);
            bool FixAllow;
            MesServerWork.MIS_BASE.Read_FixAllow(Opname, out FixAllow);
            bool PlcEngine;
            MesServerWork.MIS_BASE.Read_EngineGetOver_PLC(Opname, out PlcEngine);
            bool Material;
            MesServerWork.MIS_BASE.Read_MaterialVerifyOver(Opname, out Material);


            //检查plc状态
            string TagTypeIDValue;
            MesServerWork.MIS_BASE.Read_TagTypeID(Convert.ToInt32("63"), Opname, out TagTypeIDValue);
            if (Convert.ToInt32(TagTypeIDValue) == 0)
            {
                SendMessageFun.SendInfomation("PlcStatus", "0", Opname);

            }
            else
            {
                SendMessageFun.SendInfomation("PlcStatus", "1", Opname);
            }
            DataTable dtEngineType;
            // Restores tag 54 from the "登陆状态" value saved by closeWebWindow; with no saved row,
            // tag 54 is left alone.
            BaseDataSystemMES.Get_TempData(Opname, "登陆状态", out dtEngineType);
            //前端界面恢复正常操作画面
            if (dtEngineType.Rows.Count > 0)
                MesServerWork.MIS_BASE.WritePLC(54, Opname, dtEngineType.Rows[0]["数值"]);
            // "135" with "1111" refreshes ProcessList, PicShow and ShowMoby; the fourth value
            // character is ignored.
            Sendmessage("135", "1111", Opname);

            //最后的总成号
            string TagTypeID_125;
            MesServerWork.MIS_BASE.Read_TagTypeID(125, Opname, out TagTypeID_125);
            // A tag reading "0" counts as having no code, so nothing is sent for it.
            if (TagTypeID_125!="0")
            {
                SendMessageFun.SendInfomation("CodeNumber", TagTypeID_125, Opname);
            }
            string TagTypeID_126;
            MesServerWork.MIS_BASE.Read_TagTypeID(126, Opname, out TagTypeID_126);
            if (TagTypeID_126 != "0")
            {
                SendMessageFun.SendInfomation("CodeNumberWorkNumber", TagTypeID_126, Opname);
            }
            //工作开始
            if (RtnBool == true)
            {
                SendInfomation("WorkStart", Convert.ToString(Convert.ToInt32(RtnBool)), Opname);   //PLC给出的工作开始标志

            }
            //PLC机型获取完成标志
            if (PlcEngine == true)
            {
                // When the PLC engine flag is true, the material list is also refreshed through
                // code "2".
                SendInfomation("EngineTypeGetOverPLC", Convert.ToString(Convert.ToInt32(PlcEngine)), Opname); //重新登陆后加载图片需要
                Sendmessage("2", "1111", Opname);
            }

            if (FixAllow == true)
            {
                SendInfomation("FixAllow", Convert.ToString(Convert.ToInt32(FixAllow)), Opname);
            }
            if (Material == true)
            {
                SendInfomation("MaterialVerifyOver", Convert.ToString(Convert.ToInt32(Material)), Opname);
            }
            // Pending alarms are sent last, after all state messages.
            InitAlarm(Opname);
        }
        private void InitAlarm(string Opname)
        {
            Hashtable hash;
            // Alarm_InitAlarm_Send fills a Hashtable keyed by repair zone with the alarm content.
            // Entries are sent in Hashtable enumeration order, which has no defined sequence.
            MisDataSaveDate.FuntionMesRead.Alarm_InitAlarm_Send(Opname, out hash);
            //将报警利用循环，逐个推送到pda（web）
            foreach (DictionaryEntry dicEntry in hash)
            {
                string sendRepairZone = dicEntry.Key.ToString();
                string Content = dicEntry.Value.ToString();

                MisDataSaveDate.FuntionMesRead.Send_AlarmMsg(sendRepairZone, Content);
            }
        }
        private void IsOk(Object e)
        {
            try
            {
                CustomeEvetnArgs ce = (CustomeEvetnArgs)e;
                
                string OpName = Convert.ToString(ce.OpName);
                int iTagValue = Convert.ToInt32(ce.TagValue);
                int IsOk;
                MesServerWork.MIS_BASE.Read_QualityMask(OpName, out IsOk);

                // Any QualityMask value other than 1 is reported as 0, so a read of 2 is sent as
                // "0".
                if (IsOk == 1)
                {
                    IsOk = 1;
                }
                else
                {
                    IsOk = 0;
                }

                string message = "MES|QualityMask|" + OpName + "|" + IsOk.ToString();
                SendMessage.AsyncSendMessage(message);
            }
            catch (Exception ex)
            {
                return;
            }
        }
        private void WorkStart(Object e)
        {
            try
            {
                CustomeEvetnArgs ce = (CustomeEvetnArgs)e;
                string OpName = Convert.ToString(ce.OpName);
                int iTagValue = Convert.ToInt32(ce.TagValue);
                // Zeroes 40 consecutive PLC tags, 128 through 167. A failed write is swallowed and
                // leaves the later tags unwritten.
                for (int i = 1; i <= 40; i++)
                {
                    MesServerWork.MIS_BASE.WritePLC(127 + i, OpName, 0);
                }
            }
            catch { }
        }
        #endregion


    }
}
