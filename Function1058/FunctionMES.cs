/*
 * Turns station messages from barcode scanners, web pages and PLC tag changes into MES actions:
 * PLC handshake writes, database records and pushes to the station's web display. FunWork parses
 * each message under a per-instance lock and dispatches it. Most branches hand a CustomeEvetnArgs
 * to a fun_* wrapper, which queues the matching private handler on the thread pool and returns at
 * once. The handlers share PLC state through MesServerWork.MIS_BASE and its per-station
 * hashtables, and shared records through bizFacade.BaseDataSystemMES. A station first scans the
 * assembly code, which writes type data to the PLC and sets the type-received flag, and then scans
 * materials until the station may work.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using DoWhatPlc;
using Newtonsoft.Json;
using bizFacade;
using System.Threading;
using MIS_FuntionSaveData;
using DtWapiTest;
using System.Data;
using System.Collections;

namespace MesServerFunctions
{
    /// <summary>
    /// Holds a static sub-line match counter that is shared by every instance and station, and one
    /// lazily created lock object per instance for FunWork. It also holds one lock per instance for
    /// each of the Barcode, EngineTypeGetOver_PLC and MesRead handlers.
    /// </summary>
    public class FunctionMES 
    {
        /// <summary>
        /// Number of successful sub-line matches after which Match writes FixAllow and resets the
        /// counter; with 2, every second matching part releases the fixture.
        /// </summary>
        public static int SubLineLoadPartCount = 2;
        /// <summary>
        /// Working copy of the match counter. Match reloads it from the database for the station,
        /// increments it and writes it back, so its value between calls reflects the last station
        /// matched on any instance.
        /// </summary>
        public static int SubLineLoadPartCountMatch = 0;
        /// <summary>
        /// Created on first use by FunWork through Interlocked.CompareExchange rather than by a
        /// field initializer.
        /// </summary>
        private object lockFunWork;
        #region 构造函数
        public FunctionMES()
        {
        }
        #endregion 构造函数
        /// <summary>
        /// 工位方法入口 ---
        /// </summary>
        /// <param name="recData">工位发来的数据格式为：信息主体|内容主题|OpName|TagValue</param>
        public void FunWork(string recData)
        {
            // CompareExchange installs a new object only while the field is still null, so two
            // threads entering together for the first time both end up locking the same object.
            Interlocked.CompareExchange(ref lockFunWork, new object(), null);
            // Serialises only parsing and dispatch on this instance; the queued handlers run later
            // on pool threads outside this lock.
            lock (lockFunWork)
            {
                #region 1 解析返回数据
                // recData is expected to split into at least four entries (body, title, station
                // name, tag value). With fewer, the list indexing below throws, and FunWork has no
                // catch, so the exception reaches the caller.
                List<String> serverMessageList = MessageText.GetCmdStringList(recData);
                string infoBody = serverMessageList[0].ToString();
                string infoTitle = serverMessageList[1].ToString();
                string opName = serverMessageList[2].ToString();
                string tagValue = serverMessageList[3].ToString();

                CustomeEvetnArgs eVPara = new CustomeEvetnArgs();
                switch (infoBody)
                {
                    case "BarCode":
                        eVPara.OpName = opName;
                        eVPara.TagValue = tagValue;
                        fun_Barcode(eVPara);
                        break;
                    case "WEB":
                        eVPara.OpName = opName;
                        // Rebuilds "command|parameters" for WebSubmit, which requires exactly two
                        // '|'-separated parts. For example, title "OnLineState" and value "2"
                        // become "OnLineState|2", so a tag value containing '|' would be rejected
                        // there.
                        eVPara.TagValue = infoTitle + "|" + tagValue;
                        fun_WebSubmit(eVPara);
                        break;
                    case "PLC":
                        // For PLC messages the fourth field is JSON for the whole event argument
                        // object, which replaces the one built above and supplies OpName,
                        // TagValue, TagTypeCodeID and TagID.
                        eVPara = JsonConvert.DeserializeObject<CustomeEvetnArgs>(tagValue);
                        // Normalises boolean tag values to digits so the handlers can run
                        // Convert.ToInt32 on them: "True" or "true" becomes "1", "False" becomes
                        // "0", and any other value passes through unchanged.
                        switch (eVPara.TagValue.ToString().ToLower())
                        {
                            case "false":
                                tagValue = "0";
                                break;
                            case "true":
                                tagValue = "1";
                                break;
                            default:
                                tagValue = eVPara.TagValue.ToString();
                                break;
                        }
                        eVPara.TagValue = tagValue;
                        #region PLC触发的Tag命令
                        // Dispatch is by tag type code compared as a string. Codes not listed here
                        // fall through and are ignored.
                        switch (eVPara.TagTypeCodeID.ToString())
                        {
                            case "2":       //工位开始工作触发MES程序
                                fun_WorkStart(eVPara);
                                break;
                            #region case "19"
                            case "19":      //PLC完成得到码块实体ID，产品型号和数量后，触发MES读取信息,此函数内部要更新上线工位实体
                                fun_MesRead(eVPara);
                                break;
                            #endregion case "19"
                            #region case "20"
                            case "20":      //产品匹配准备结束，触发制单完成状态，并判断下线工位制单状态，制单完成同时向PLC发送待扫物料表、制单表等信息
                                fun_MesReadOver(eVPara);
                                break;
                            #endregion case "20"
                            #region case "22"
                            case "22":      //产品质量状态，用于除油机、主线等，上传MES产品OK状态
                                fun_IsOk(eVPara);
                                break;
                            #endregion case "22"
                            #region case "44"
                            case "44":      //副线工位上线后传递发动机型号，用于副线拦截
                                fun_EngineTypeGetOverPLC(eVPara);
                                break;
                            #endregion case "44"
                            #region case "51"
                            case "51":      //上线确认OK
                                fun_ConfirmOkGo(eVPara);
                                break;
                            #endregion case "51"
                            #region case "8"
                            case "8":       //上线,类型ID=1051前置判断，如果，此工位能放行，则使放行失败信号 ID =8 置为0值
                                fun_FalseGo(eVPara);
                                break;
                            #endregion case "8"
                            case "63":
                                {
                                    string PlcStatus;
                                    // Unlike the other codes, this one is handled synchronously
                                    // inside the lock. It reads tag type 63 for the station from
                                    // the PLC and reports "0" to the display when the value is 0
                                    // and "1" for any other number; a non-numeric reading throws
                                    // out of FunWork.
                                    MesServerWork.MIS_BASE.Read_TagTypeID(63, opName, out PlcStatus);
                                    if (Convert.ToInt32(PlcStatus) == 0)
                                    {
                                        SendMessageFun.SendInfomation("PlcStatus", "0", opName);//信息采集工位PLC在线状态， 信息汇总到前台 工位上线信号 PLC在线不在线
                                    }
                                    else
                                    {
                                        SendMessageFun.SendInfomation("PlcStatus", "1", opName);
                                    }
                                }
                                break;
                            // 电子检具的显示
                            case "125":
                                // Tags 125 and 126 are forwarded to the display as they arrive.
                                // InitializeSingalToWeb replays the same two tags on page
                                // initialisation, skipping the value "0".
                                SendMessageFun.SendInfomation("CodeNumber", eVPara.TagValue.ToString(), opName);
                                break;
                            case "126":
                                SendMessageFun.SendInfomation("CodeNumberWorkNumber", eVPara.TagValue.ToString(), opName);
                                break;
                        }
                        #endregion PLC触发的Tag命令
                        break;
                    default:
                        break;
                }
                #endregion 1 解析返回数据
            }
        }
        #region 1 工位命令主要函数及子函数
        #region 【0】功能函数
        #region 扫码操作函数
        /// <summary>
        /// 收到扫码枪给的工位条码后  多线程方法
        /// </summary>
        /// <param name="e"></param>
        public void fun_Barcode(CustomeEvetnArgs e)
        {
            // Every fun_* wrapper works the same way: it queues the handler and returns at once,
            // so the caller never sees the handler's result or its exceptions, and two queued
            // handlers may run in any order.
            ThreadPool.QueueUserWorkItem(new WaitCallback(Barcode), e);
        }
        #endregion 扫码操作函数
        #region 【11】上线三个字段，用于返给PLC型号判断
        public void fun_EngineTypeGetOverPLC(CustomeEvetnArgs e)
        {
            // Queues EngineTypeGetOver_PLC, which compares the carrier's type data with the MES
            // record before any work starts. It is also re-queued by the web command ContinueMatch
            // with the web parameters as TagValue.
            ThreadPool.QueueUserWorkItem(new WaitCallback(EngineTypeGetOver_PLC), e);
        }
        #endregion 【11】上线三个字段，用于返给PLC型号判断
        #region 【51】询问是否上线后，响应上线
        public void fun_ConfirmOkGo(CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(ConfirmOkGo), e);
        }
        #endregion 【51】询问是否上线后，响应上线
        #region 【59】 PLC心跳信号ID，用于PLC在线监控
        public void fun_HeartBeatMIS(CustomeEvetnArgs e)
        {
            // Queues the HeartBeat handler for a PLC heartbeat event.
            ThreadPool.QueueUserWorkItem(new WaitCallback(HeartBeat), e);
        }
        #endregion 【59】 PLC心跳信号ID，用于PLC在线监控 
        #region 【8】 PLC响应工厂准许上线信号后，产品此信号发送给MES用于不允许上线的判断
        public void fun_FalseGo(CustomeEvetnArgs e)
        {
            // Queues FalseGO, which for a tag value of 1 has the same effect as ConfirmOkGo.
            ThreadPool.QueueUserWorkItem(new WaitCallback(FalseGO), e);
        }
        #endregion 【8】 PLC响应工厂准许上线信号后，产品此信号发送给MES用于不允许上线的判断
        #region 【20】 PLC上送，工位制单完成，准备读取数据
        public void fun_MesReadOver(CustomeEvetnArgs e)
        {
            // Queues MesReadOver for the station's order-completion event.
            ThreadPool.QueueUserWorkItem(new WaitCallback(MesReadOver), e);
        }
        #endregion 【20】 PLC上送，工位制单完成，准备读取数据 
        #region 【19】 PLC发送工件码到上位机
        public void fun_MesRead(CustomeEvetnArgs e)
        {
            // Queues MesRead, which stores the finished part's upload data when the tag value is 1
            // and clears the handshake flags otherwise.
            ThreadPool.QueueUserWorkItem(new WaitCallback(MesRead), e);
        }
        #endregion 【19】 PLC发送工件码到上位机
        #region 【2】 工位开始工作后触发功能
        public void fun_WorkStart(CustomeEvetnArgs e)
        {
            // Queues WorkStart, which clears or resets the station's PLC type tags depending on
            // the tag value.
            ThreadPool.QueueUserWorkItem(new WaitCallback(WorkStart), e);
        }
        #endregion 【2】 工位开始工作后触发功能
        #region 网页提交括号内为提交网页携带的参数构成不同则为不同的方法
        public void fun_WebSubmit(CustomeEvetnArgs e)
        {
            // Queues WebSubmit, which parses "command|parameters" and runs the matching station
            // command.
            ThreadPool.QueueUserWorkItem(new WaitCallback(WebSubmit), e);
        }
        #endregion 网页点击
        #region 【207】 副线装配匹配数量
        public int fun_SubLineLoadPartCountMatch()
        {
            // Returns the static counter as last loaded or updated by Match, whichever station
            // that was.
            return SubLineLoadPartCountMatch;
        }
        #endregion  
        #region 【22】 合格品质量数据
        public void fun_IsOk(CustomeEvetnArgs e)
        {
            // Queues IsOk, which reads the station's quality mask and broadcasts a release
            // decision.
            ThreadPool.QueueUserWorkItem(new WaitCallback(IsOk), e);
        }
        #endregion 【22】 合格品质量数据
        #endregion 【0】功能函数
        #region 【1】 发送消息程序区
        #region 发送Web动态网页
        private void asyncSendMessageToMark(string Message)
        {
            string serverD = Message;
        }
        private void asyncSendMessageLED(string OpName)
        {
            string serverD = "MIS|" + OpName + "|0|1";
        }
        #endregion 发送Web动态网页
        #endregion 【1】 发送消息程序区
        #region 【3】 PLC得到总成ID的逻辑处理
        /// <summary>
        /// Common step after a station has its product type: it rejects missing type data and
        /// pushes the first-station displays. It then asks the database whether all required
        /// materials are satisfied, prompting for materials otherwise. The pallet code parameter
        /// does not affect the result.
        /// </summary>
        private void EngineTypeGetOver_PLC_Work(string OpName, int EngineTypeID, string EngineType, string EngineID, int PartPallet_Code, string OrderForm)
        {
            int ackProcess = 0;
            //判断
            if (EngineTypeID <= 0 || EngineID.Length == 0 || EngineType.Length == 0 || OrderForm.Length == 0)
            {
                SendMessageFun.AsyncSendMessage_Notice(OpName, "PLC传递机型为空");
                return;
            }
            //工位首次信息发送，只发送给此工位自己
            bizFacade.BaseDataSystemMES.MesServer_Process_EngineTypeOver_BQ_FirstOP(OpName);
            SendMessage.ShowMoby_FirstOpName(OpName);
            SendMessage.PicShow_FirstOpName(OpName);
            SendMessage.ProcessList_FirstOpName(OpName);
            SendMessage.MaterialList_FirstOpName(OpName);
            // ackProcess 1 means the station may work. Any other value leaves the operator with a
            // prompt to scan materials.
            bizFacade.BaseDataSystemMES.MesServer_Judge_IsCanWork(OpName, out ackProcess);
            if (ackProcess != 1)
            {
                SendMessageFun.AsyncSendMessage_Notice(OpName, "请扫描物料！");
            }
        }
        #endregion      
        #region 【4】保存Moby信息
        /// <summary>
        /// Copies the product's type ID, type, engine ID and order form into the station's entries
        /// of the four shared hashtables.
        /// </summary>
        private void SaveMobyMessage(string OpName, int engineTypeID, string engineType, string engineID, string orderForm)
        {
            // Only the type-ID table is checked for null; the lookups below assume
            // InitHashtable_MesServerCode creates all four tables together.
            if (MesServerWork.MIS_BASE.hashtable_EngineGetOver_EngineTypeID == null)
            {
                MesServerWork.MIS_BASE.InitHashtable_MesServerCode();
            }
            // A station key missing from a table is not added, so a station absent at
            // initialisation never has its values stored by this method.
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
        #endregion 【4】保存Moby信息
        #region 【6】判断变速器是否到达返修工站，确认OK
        /// <summary>
        /// Handles the web command IsNeedRepaire with value 1. It reads the station's last stored
        /// Moby record and reruns the common type step with it.
        /// </summary>
        private void IsNeedRepaire_OK(string OpName)
        {
            int engineTypeID, PartPallet_Code;
            string engineType = "";
            string engineID = "";
            string suffixID_LM = "";
            string orderForm = "";
            string Engine_Type_hope = "";
            bizFacade.BaseDataSystemMES.OpName_MIS_Moby_Select(OpName, out orderForm, out engineTypeID, out engineType, out engineID, out suffixID_LM, out PartPallet_Code, out Engine_Type_hope);

            // suffixID_LM is converted to the pallet code. A non-numeric or empty string throws a
            // FormatException, which WebSubmit catches and logs.
            EngineTypeGetOver_PLC_Work(OpName, engineTypeID, engineType, engineID, Convert.ToInt32(suffixID_LM), orderForm);
        }
        #endregion 【6】判断变速器是否到达返修工站，确认OK
        #region 匹配
        /// <summary>
        /// Pairs a main-line part with the part at the station's linked repair station. It returns
        /// silently without a linked station, without type data there, or when that station marks
        /// the pallet as nonconforming.
        /// </summary>
        private void Match(string opName, string engineID, int engineTypeID, string engineType, int PartPallet_Code)
        {
            bool valueBool;
            int packageValue;
            int MachingType;//0为正常处理 1为强制放行且此主线工位是强制放行模式  2为此主线允许不合格件进入副线终检工位
            string OpNameRepair;
            try
            {
                MachingType = 1;
                OpNameRepair = "";
                if (MesServerWork.MIS_BASE.hashtable_OpNameRepair == null)
                {
                    MesServerWork.MIS_BASE.InitHashtable_MesServerCode();
                }
                if (MesServerWork.MIS_BASE.hashtable_OpNameRepair.ContainsKey(opName))
                {
                    // The repair station for each station comes from the shared hashtable. An
                    // empty result means no link, and nothing is matched.
                    OpNameRepair = MesServerWork.MIS_BASE.hashtable_OpNameRepair[opName].ToString();
                }
                //无关联 返修工位
                if (OpNameRepair == "")
                {
                    return;
                }
                MesServerWork.MIS_BASE.Read_EngineGetOver_PLC(OpNameRepair, out valueBool);
                // 如果返修工位没有上送机型，则提示返修工位先准备机型，代替延时
                if (!valueBool)
                {
                    return;
                }
                MesServerWork.MIS_BASE.Read_PalletInfo(OpNameRepair, out packageValue);
                // 如果返修工站判断为不合格托盘，此托盘不用匹配，机型同步完成，交予返修工位匹配
                if (packageValue == 2)
                {
                    return;
                }
                //如果返修工位判断为合格托盘，此托盘执行匹配
                int mpuEngineTypeID;
                string strippedEngineID, mpuEngineType, orderForm;
                int mpuPartPallet_Code;
                MesServerWork.MIS_BASE.GetEngineTypeFromPLC(OpNameRepair, out mpuEngineTypeID, out mpuEngineType, out strippedEngineID, out mpuPartPallet_Code, out orderForm);
                // Only the type IDs are compared, not the type names or engine IDs.
                if (mpuEngineTypeID == engineTypeID)
                {
                    // The count goes from database to static field to database. For example,
                    // stored 1 becomes 2, which equals SubLineLoadPartCount, so FixAllow is
                    // written and 0 is stored; stored 0 becomes 1, and FixAllow is not written.
                    bizFacade.BaseDataSystemMES.SubLineLoadPartCountMatch_Select(opName, out SubLineLoadPartCountMatch);
                    SubLineLoadPartCountMatch++;
                    bizFacade.BaseDataSystemMES.SubLineLoadPartCountMatch_Update(opName, SubLineLoadPartCountMatch);
                    // Records the main-line engine and the repair station's engine ID as one pair
                    // before the PLC is told that the match succeeded.
                    bizFacade.BaseDataSystemMES.MailLineAndSubLineData_Insert(engineID, engineTypeID, engineType, strippedEngineID);
                    //给下序工位发送信号 ==》动力总成后盖匹配工位动作
                    MesServerWork.MIS_BASE.Write_Match(opName, true);
                    // MatchingCompleted is set on success and on failure alike, so the PLC learns
                    // that a decision exists; Match carries the result.
                    MesServerWork.MIS_BASE.Write_MatchingCompleted(opName, true);
                    if (SubLineLoadPartCountMatch == SubLineLoadPartCount)
                    {
                        MesServerWork.MIS_BASE.Write_FixAllow(opName, true);
                        SubLineLoadPartCountMatch = 0;
                        bizFacade.BaseDataSystemMES.SubLineLoadPartCountMatch_Update(opName, SubLineLoadPartCountMatch);
                    }
                    SendMessageFun.SendInfomation("MatchSuccess", "1", opName);
                    // Broadcasts "MES|Match|<station>|1" so other stations that compare
                    // sub-processes can react.
                    sendmessage(opName, 1, "Match");
                }
                else
                {
                    MesServerWork.MIS_BASE.Write_Match(opName, false);
                    // Matching is finished but negative, so FixAllow stays unset and the counter
                    // does not change.
                    MesServerWork.MIS_BASE.Write_MatchingCompleted(opName, true);
                    SendMessageFun.AsyncSendMessage_Notice(opName, "匹配失败，工件型号不匹配！");
                    SendMessageFun.SendInfomation("MatchSuccess", "0", opName);
                    sendmessage(opName, 0, "Match");
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Operator-forced pairing. It needs type data at both the linked repair station and this
        /// station, records the pair, and sets Match, MatchingCompleted and FixAllow without
        /// comparing types or touching the counter.
        /// </summary>
        private void ForceMatch(string opName)
        {
            try
            {
                bool valueBool;
                bool valueQualityBool;
                int engineTypeID, mpuEngineTypeID;
                string engineType = "";
                string mpuEngineType = "";
                string mpuEngineID = "";
                int PartPallet_CodeSQ = 0;
                int mpuPartPallet_CodeSQ = 0;
                string OpNameRepair = "";
                string engineID = "";
                if (MesServerWork.MIS_BASE.hashtable_OpNameRepair == null)
                {
                    MesServerWork.MIS_BASE.InitHashtable_MesServerCode();
                }
                if (MesServerWork.MIS_BASE.hashtable_OpNameRepair.ContainsKey(opName))
                {
                    OpNameRepair = MesServerWork.MIS_BASE.hashtable_OpNameRepair[opName].ToString();
                }
                if (OpNameRepair == "")
                {
                    return;
                }
                MesServerWork.MIS_BASE.Read_EngineGetOver_PLC(OpNameRepair, out valueBool);
                if (!valueBool)
                {
                    return;
                }
                // This station's own type-received flag must also be set, because its engine data
                // is read from the PLC below.
                MesServerWork.MIS_BASE.Read_EngineGetOver_PLC(opName, out valueQualityBool);
                if (!valueQualityBool)
                {
                    return;
                }

                MesServerWork.MIS_BASE.GetEngineTypeFromPLC(OpNameRepair, out mpuEngineTypeID, out mpuEngineType, out mpuEngineID, out mpuPartPallet_CodeSQ, out string orderForm);
                // The second read overwrites orderForm, so the value from the repair station is
                // not kept.
                MesServerWork.MIS_BASE.GetEngineTypeFromPLC(opName, out engineTypeID, out engineType, out engineID, out PartPallet_CodeSQ, out orderForm);
                bizFacade.BaseDataSystemMES.MailLineAndSubLineData_Insert(engineID, engineTypeID, engineType, mpuEngineID);
                MesServerWork.MIS_BASE.Write_Match(opName, true);
                MesServerWork.MIS_BASE.Write_MatchingCompleted(opName, true);
                SendMessageFun.SendInfomation("MatchSuccess", "1", opName);
                //让工位不用匹配直接通过，
                MesServerWork.MIS_BASE.Write_FixAllow(opName, true);
                // Sends "MatchingComplete" and then "Match", both with value 1, to the other
                // stations.
                sendmessage(opName, 1, "MatchingComplete");
                //给下序工位发送信号
                sendmessage(opName, 1, "Match");
            }
            catch
            {
            }
        }
        #endregion
        #region 【7】条码触发扫描动作
        /// <summary>
        /// 总成扫码主函数
        /// </summary>
        /// <param name="e"></param>
        public void Barcode(object e)
        {
            // 接口输入 
            lock (lockBarcode)
            {
                try
                {
                    CustomeEvetnArgs e1 = (CustomeEvetnArgs)e;
                    string opName = Convert.ToString(e1.OpName);
                    string TagValue = Convert.ToString(e1.TagValue);
                    // The raw scan is echoed to the display before any check, so rejected codes
                    // are shown as well.
                    SendMessageFun.SendInfomation("BarCodeData", TagValue, opName);

                    DataTable dt_open = bizFacade.BaseDataSystemMES.OpNameIsAllowWork(opName);
                    // Prompt type 3 puts the station in maintenance mode: only the tip text is
                    // shown and nothing is recorded. An empty result table throws and ends in the
                    // catch below.
                    if (Convert.ToInt32(dt_open.Rows[0]["提示类型"]) == 3)//工位维护模式
                    {
                        //发送到工位
                        SendMessageFun.SendInfomation("ShowTipBox", dt_open.Rows[0]["提示文本"].ToString(), opName);
                        return;
                    }

                    //=========================工站条件判读=========================
                    //双控设备触发条件  DB500.1是到位,DB500.3是上线信号
                    bool is_ok = false;
                    // Both PLC conditions must hold before a scan is accepted: the device is in
                    // position, and it has requested to go online.
                    MesServerWork.MIS_BASE.Read_WorkStart(opName, out is_ok);
                    if (!is_ok)
                    {
                        SendMessageFun.AsyncSendMessage_Notice(opName, "请检查设备是否到位（DBX500.1=1）");
                        return;
                    }
                    MesServerWork.MIS_BASE.Read_UpdatePalletOK(opName, out is_ok);
                    if (!is_ok)
                    {
                        SendMessageFun.AsyncSendMessage_Notice(opName, "请检查设备是否申请上线（DBX500.3=1）");
                        return;
                    }

                    //==============上线辨码区，读到的信息为总成码值===============
                    //机型序列号获取成功，需要保存在内存中
                    bool valueBool = false;
                    // The PLC's type-received flag chooses the branch: not yet set means this scan
                    // is the assembly serial, set means it is a material code.
                    MesServerWork.MIS_BASE.Read_EngineGetOver_PLC(opName, out valueBool);
                    if (!valueBool)
                    {
                        //=================机型附加判断====================
                        if (TagValue.Split('*').Length > 2)
                        {
                            bool valueEngineID;      //机型序列号是否不重号
                            string EngineType;
                            int EngineTypeID;
                            string serialNumber = TagValue;
                            //实际机型序列号
                            string objectID = TagValue;
                            // The serial must appear among the codes the station's current work
                            // order allows to go online.
                            DataTable DTworkOrderData = bizFacade.BaseDataSystemMES.GetMainLineNowWorkOrderData(opName, objectID, 0);
                            if (DTworkOrderData.Rows.Count == 0)
                            {
                                SendMessageFun.AsyncSendMessage_Notice(opName, "当前工位订单可上线条码中不存在此条码，请在当前计划模块中查看！");
                                return;
                            }
                            // The serial is written to the Moby record and shown before the
                            // duplicate check, so a repeated serial is still displayed.
                            bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(opName, MobyTagType.EngineID_MES, objectID);
                            SendMessage.ShowMoby(opName, 1);
                            valueEngineID = bizFacade.BaseDataSystemMES.EngineTypeID_IsNotRepeatedNumber(serialNumber);
                            if (valueEngineID)
                            {
                                bizFacade.BaseDataSystemMES.GetEngineTypeUpLoadOpName(serialNumber, opName, out EngineTypeID, out EngineType, out string orderForm, out int PartPallet_Code, out int Engine_Type_hope);
                                #region PTO种类输出给PLC
                                int fisrt = 0, second = 0, third = 0, fouth = 0;
                                string fifth = null;
                                int packageValue = 0;
                                float eight = 0;
                                int nine = 0, tenth = 0, eleventh = 0;
                                // Loads the PTO values for the serial. Only the first five and the
                                // package value are written to the PLC below; the same tags 115
                                // and 95 to 98 are zeroed again by WorkStart.
                                bizFacade.BaseDataSystemMES.UpLoadPTO(serialNumber, ref fisrt, ref second, ref third, ref fouth, ref fifth, ref packageValue, ref eight, ref nine, ref tenth, ref eleventh);
                                //工位发送总成型号等信息
                                //=============== PLC写入数据区更新动力总成型号后续等信息===============
                                MesServerWork.MIS_BASE.WritePLC(115, opName, fisrt);
                                MesServerWork.MIS_BASE.WritePLC(95, opName, second);
                                MesServerWork.MIS_BASE.WritePLC(96, opName, third);
                                MesServerWork.MIS_BASE.WritePLC(97, opName, fouth);
                                MesServerWork.MIS_BASE.WritePLC(98, opName, fifth);
                                MesServerWork.MIS_BASE.WritePLC(122, opName, packageValue);
                                #endregion

                                #region 判断是否存在PKB和特殊处理的壳
                                bool resultPKB = bizFacade.BaseDataSystemMES.Get_IsExistPKB(EngineType);
                                // Tags 64 and 35 carry whether the type has a PKB part and a
                                // special shell. WorkStart clears tag 35 when the station goes
                                // offline.
                                MesServerWork.MIS_BASE.WritePLC(64, opName, resultPKB);

                                bool resultPKC = bizFacade.BaseDataSystemMES.Get_IsExistSpecialShell(EngineType);
                                MesServerWork.MIS_BASE.WritePLC(35, opName, resultPKC);
                                #endregion

                                //当前主线工位配方名称，HoneyWell 写给PLC
                                bizFacade.BaseDataSystemMES.PLCRcipeCurrent(opName, out byte[] HoneyWell, out string Reciep);
                                // The recipe bytes are decoded as ASCII and written to tag type 94
                                // through the web API path instead of MIS_BASE.
                                DtWebApi.ReadWritePLC.Write_TagValueByTagTypeID("94", opName, System.Text.Encoding.ASCII.GetString(HoneyWell));
                                MesServerWork.MIS_BASE.Write_EngineTypeID_MES(opName, EngineTypeID);
                                MesServerWork.MIS_BASE.Write_EngineType_MES(opName, EngineType);
                                MesServerWork.MIS_BASE.Write_EngineID_MES(opName, objectID);
                                MesServerWork.MIS_BASE.Write_OrderForm_MES(opName, orderForm);
                                bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(opName, MobyTagType.EngineID_MES, objectID);
                                SendMessage.ShowMoby(opName, 1);
                                SendMessageFun.AsyncSendMessage_Notice(opName, "总成码扫码完成，请扫描后壳码！");
                                // The type-received flag is written last, after the type data
                                // tags, so the next scan at this station is handled as a material
                                // code.
                                MesServerWork.MIS_BASE.Write_EngineTypeGetOver_MES(opName, true);
                            }
                            else
                            {
                                //机型序列重复
                                SendMessageFun.AsyncSendMessage_Notice(opName, "变速器序列号 重号,请确认！");
                            }
                        }
                        else
                        {
                            //机型序列号格式不正确
                            SendMessageFun.AsyncSendMessage_Notice(opName, "变速器序列号格式不正确,请确认！");
                        }
                    }
                    else
                    {
                        //==================物料码核对=====================
                        bool dbEngineType;
                        // Re-reads the same flag as the branch test, so a reset between the two
                        // reads leads to the notice in the else branch.
                        MesServerWork.MIS_BASE.Read_EngineGetOver_PLC(opName, out dbEngineType);
                        if (dbEngineType)
                        {
                            MesServerWork.MIS_BASE.GetEngineTypeFromPLC(opName, out int engineTypeID, out string suffixID_LM, out string engineID, out int packageValue, out string orderForm);
                            //======================== 物料码值存入数据库中 ==========================
                            bizFacade.BaseDataSystemMES.BusPartLine_Add(engineID, TagValue, opName, orderForm, suffixID_LM);

                            bool is_pass;
                            int value;
                            // When the station is already complete (1), further scans pass without
                            // validation. Otherwise the code is checked against the material list,
                            // and the station state is asked for again.
                            bizFacade.BaseDataSystemMES.MesServer_Judge_IsCanWork(opName, out value);
                            if (value == 1)
                            {
                                is_pass = true;
                            }
                            else
                            {
                                bizFacade.BaseDataSystemMES.PartMaterial_DM_Update(opName, TagValue, out is_pass);
                                if (!is_pass)
                                {
                                    SendMessageFun.AsyncSendMessage_Notice(opName, "条码无效,请确认");
                                    return;
                                }
                                SendMessageFun.SendInfomation("MaterialList", "1", opName);
                                bizFacade.BaseDataSystemMES.MesServer_Judge_IsCanWork(opName, out value);
                            }
                            if (is_pass)
                            {
                                // Only a complete station gets FixAllow and the "start work"
                                // notice; a partial one is asked for more materials.
                                if (value == 1)
                                {
                                    SendMessageFun.SendMessage("245", "111", opName);
                                    SendMessage.ShowMoby(opName, 1);
                                    SendMessageFun.AsyncSendMessage_Notice(opName, "扫码完成，请开始工作！");
                                    MesServerWork.MIS_BASE.Write_FixAllow(opName, true);
                                }
                                else
                                {
                                    SendMessageFun.AsyncSendMessage_Notice(opName, "请扫描物料！");
                                }
                            }
                            else
                            {
                                SendMessageFun.AsyncSendMessage_Notice(opName, "PLC未传递机型");
                            }
                        }
                        else
                        {
                            SendMessage.AsyncSendMessage_Notice(opName, "产品上线后，PLC获得变速器序列号后，再验证物料！");
                        }

                    }
                }
                catch (Exception ex)
                {
                    // Logged with code 4 together with the original event arguments. The lock is
                    // released as the method exits.
                    MisDataSaveDate.FuntionMesRead.Alarm_SaveFileLog4Error(4, e, "Fun1058", ex);
                    return;
                }
            }
        }
        #endregion 条码处理函数
        #region  【51】询问是否上线后，响应上线
        /// <summary>
        /// PLC上线判断，上位机响应以上动作
        /// </summary>
        /// <param name="e"></param>
        private void ConfirmOkGo(object e)
        {
            try
            {
                CustomeEvetnArgs e1 = (CustomeEvetnArgs)e;
                string OpName = Convert.ToString(e1.OpName);
                int TagValue = Convert.ToInt32(e1.TagValue);
                if (TagValue == 1)
                {
                    MesServerWork.MIS_BASE.Write_MaterialVerifyOver(OpName, true);
                    SendMessageFun.SendInfomation("OrderFormList", "1", OpName);//允许上线之后请求 刷新制单工序列表
                }
            }
            catch
            {
            }
        }
        #endregion  【51】询问是否上线后，响应上线
        #region  【11】副线上线后，取消扫码动作，直接读取主线机型
        /// <summary>
        /// 副线装配上线后，取消扫码动作  直接读取主线 产品信息
        /// </summary>
        /// <param name="e"></param>
        private void EngineTypeGetOver_PLC(object e)
        {
            lock (lockBarcodeEngineTypeGetOver)
            {
                try
                {
                    CustomeEvetnArgs e1 = (CustomeEvetnArgs)e;
                    string OpName = Convert.ToString(e1.OpName);
                    int TagValue = Convert.ToInt32(e1.TagValue);
                    if (TagValue == 1)
                    {
                        bool is_cf = false;
                        // Clears the MES type-received flag first, so the PLC does not act on the
                        // previous product while this check runs.
                        MesServerWork.MIS_BASE.Write_EngineTypeGetOver_MES(OpName, false);
                        MesServerWork.MIS_BASE.Read_QualityData_Read_CF(OpName, out is_cf);
                        // A set quality flag stops the check and asks the display to offer a
                        // reset; the flag is read through Read_QualityData_Read_CF.
                        if (is_cf)
                        {
                            SendMessageFun.SendInfomation("AskReset", "1", OpName);
                            return;
                        }
                        int TypeId;
                        int MobyEngineTypeID;
                        string EngineName;
                        string MobyEngineType;
                        // The fourth output, the pallet code in other calls, is kept as TypeId and
                        // later stored and passed on as the pallet code.
                        MesServerWork.MIS_BASE.GetEngineTypeFromPLC(OpName, out MobyEngineTypeID, out MobyEngineType, out EngineName, out TypeId, out string OrderForm);
                        //读取主线的机型和ID信息
                        MesServerWork.MIS_BASE.GetEngineTypeFromPLC_MES(OpName, out int mesEngineTypeID, out string mesEngineType, out string mesEngineID, out string orderForm);
                        DataTable dt_open = bizFacade.BaseDataSystemMES.OpNameIsAllowWork(OpName);
                        // The maintenance check comes after the PLC reads but before the
                        // comparison, so in maintenance mode nothing is stored.
                        if (Convert.ToInt32(dt_open.Rows[0]["提示类型"]) == 3)//工位维护模式
                        {
                            //发送到工位
                            SendMessageFun.SendInfomation("ShowTipBox", dt_open.Rows[0]["提示文本"].ToString(), OpName);
                            return;
                        }
                        // All three values must be equal: type ID, engine ID and type name.
                        if (mesEngineTypeID == MobyEngineTypeID && mesEngineID == EngineName && mesEngineType == MobyEngineType)
                        {
                            DataTable dt = bizFacade.BaseDataSystemMES.EngineTypeChange(OpName, MobyEngineType);
                            if (dt.Rows.Count > 0)
                            {
                                // The rows listing material differences for the type are
                                // serialised to JSON and sent as
                                // "MES|MaterialList_Dif_Resources|<station>|<json>".
                                string strjson = JsonConvert.SerializeObject(dt);
                                string b_str = "MES|MaterialList_Dif_Resources|" + OpName + "|" + strjson;
                                SendMessage.AsyncSendMessage(b_str);
                            }
                            bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, MobyTagType.EngineTypeID, MobyEngineTypeID.ToString());
                            bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, MobyTagType.EngineType, MobyEngineType);
                            bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, MobyTagType.EngineID, EngineName);
                            bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, MobyTagType.OrderForm, OrderForm);
                            bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, MobyTagType.PartPallet_Code, TypeId.ToString());
                            EngineTypeGetOver_PLC_Work(OpName, MobyEngineTypeID, MobyEngineType, EngineName, TypeId, OrderForm);
                        }
                        else
                        {
                            SendMessage.AsyncSendMessage_Notice(OpName, "码块RFID机型与MES机型不匹配！");
                        }
                    }
                }
                catch (Exception ex)
                {
                    MisDataSaveDate.FuntionMesRead.Alarm_SaveFileLog4Error(2, e, "Fun1058", ex);
                }
            }
        }

        /// <summary>
        /// Handles the web command twoWork. It reruns the common type step with the carrier data,
        /// without the comparison or the maintenance check done in EngineTypeGetOver_PLC.
        /// </summary>
        private void EngineTypeGetOver_PLC_Work_two(string OpName)
        {
            int TypeId,PartPallet_Code;
            string MobyEngineType;
            string MobyEngineTypeID;
            string orderForm;
            MesServerWork.MIS_BASE.GetEngineTypeFromPLC(OpName, out TypeId, out MobyEngineType, out MobyEngineTypeID, out PartPallet_Code, out orderForm);
            EngineTypeGetOver_PLC_Work(OpName, TypeId, MobyEngineType, MobyEngineTypeID, Convert.ToInt32(PartPallet_Code), orderForm);
        }
        /// <summary>
        /// Handles the web command twoWorkSkip. It sets the read-over and material-verified flags
        /// so the station proceeds without the type step.
        /// </summary>
        private void EngineTypeGetOver_PLC_Work_Skip(string OpName)
        {
            MesServerWork.MIS_BASE.Write_MesReadOver(OpName, true);
            MesServerWork.MIS_BASE.Write_MaterialVerifyOver(OpName, true);
        }
        #endregion
        #region 【8】PLC响应工厂准许上线信号后，产品此信号发送给MES用于不允许上线的判断
        /// <summary>
        /// PLC放行信号，上位机写入物料验证完成并刷新制单工序列表
        /// </summary>
        /// <param name="e"></param>
        private void FalseGO(object e)
        {
            try
            {
                CustomeEvetnArgs e1 = (CustomeEvetnArgs)e;
                string OpName = Convert.ToString(e1.OpName);
                int TagValue = Convert.ToInt32(e1.TagValue);
                if (TagValue == 1)
                {
                    MesServerWork.MIS_BASE.Write_MaterialVerifyOver(OpName, true);
                    SendMessageFun.SendInfomation("OrderFormList", "1", OpName);//允许上线之后请求 刷新制单工序列表
                }
            }
            catch
            {
            }
        }
        #endregion 【8】PLC响应工厂准许上线信号后，产品此信号发送给MES用于不允许上线的判断
        #region 【59】 PLC心跳信号ID，用于PLC在线监控
        private void HeartBeat(object e)
        {
            try
            {
                CustomeEvetnArgs e1 = (CustomeEvetnArgs)e;
                string OpName = Convert.ToString(e1.OpName);
                int TagValue = Convert.ToInt32(e1.TagValue);
                if (TagValue == 1)
                {
                }

            }
            catch
            {
            }
        }
        #endregion 【59】 PLC心跳信号ID，用于PLC在线监控
        #region 【20】 PLC上送，工位制单完成，准备读取数据
        /// <summary>
        /// PLC上送工位制单完成信号
        /// </summary>
        /// <param name="e"></param>
        private void MesReadOver(object e)
        {
            try
            {
            }
            catch
            {
            }
        }
        #endregion
        #region 【19】 PLC发送工件码到上位机
        /// <summary>
        /// PLC完成得到码块实体ID，产品型号和数量后，触发MES读取信息
        /// 此函数内部要更新上线工位实体
        /// </summary>
        /// <param name="e"></param>
        private void MesRead(object e)
        {
            lock (lockMesRead)
            {
                try
                {
                    CustomeEvetnArgs e1 = (CustomeEvetnArgs)e;
                    string OpName = Convert.ToString(e1.OpName);
                    int TagValue = Convert.ToInt32(e1.TagValue);
                    if (TagValue == 1)
                    {

                        // Reads type ID, type, engine ID, pallet code and order form from the
                        // station's carrier through the PLC.
                        MesServerWork.MIS_BASE.GetEngineTypeFromPLC(OpName, out int engineTypeID, out string engineType, out string engineId, out int suffixIDLM, out string orderForm);
                        // The follow-up steps run only when the upload record is inserted; a false
                        // result gives a notice and leaves the flags unchanged.
                        if (Db.UpLoadOpNameInsert(engineId, engineTypeID, engineType, OpName))
                        {
                            // The returned number is shown as "1&<number>" on the quality display
                            // and passed to WorkStartInsert.
                            int valueNumber = MisDataSaveDateMesRead.Funtion.MesRead(OpName, TagValue.ToString(), e1.TagID.ToString(), false);
                            MesServerWork.MIS_BASE.SendInfomation("ShowTimelyQuality", "1&" + valueNumber.ToString(), OpName);
                            bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, MobyTagType.WorkStartOut, DateTime.Now.ToString());
                            bizFacade.BaseDataSystemMES.newAddOrderCount(OpName, engineId, orderForm, 0);
                            SendMessageFun.SendInfomation("FlushOverWorkList", "1", OpName);
                            bizFacade.BaseDataSystemMES.Material_Insert(OpName, TagValue);
                            bizFacade.BaseDataSystemMES.WorkStartInsert(OpName, valueNumber, null);
                            // The read-over and verified flags are written only after every
                            // database step succeeds. An exception before them leaves the flags
                            // unset and is logged with code 3.
                            MesServerWork.MIS_BASE.Write_MesReadOver(OpName, true);
                            MesServerWork.MIS_BASE.Write_MaterialVerifyOver(OpName, true);
                            SendMessage.SendActuallyCount(OpName, TagValue);
                        }
                        else
                        {
                            SendMessage.AsyncSendMessage_Notice(OpName, "保存上线数据失败！");
                        }
                    }
                    else
                    {
                        // Clears the read-over, verified, confirm and fixture flags so the next
                        // product starts from a clean handshake.
                        MesServerWork.MIS_BASE.Write_MesReadOver(OpName, false);
                        MesServerWork.MIS_BASE.Write_MaterialVerifyOver(OpName, false);
                        MesServerWork.MIS_BASE.Write_ConfirmOkGo(OpName, false);
                        MesServerWork.MIS_BASE.Write_FixAllow(OpName, false);
                        MesServerWork.MIS_BASE.Write_ConfirmOkGo(OpName, false);
                        MesServerWork.MIS_BASE.Write_ConfirmOkGo(OpName, false);
                    }
                }
                catch (Exception ex)
                {
                    MisDataSaveDate.FuntionMesRead.Alarm_SaveFileLog4Error(3, e, "Fun1058", ex);
                }
            }
        }
        #endregion
        #region 【2】 工位开始工作后触发功能
        /// <summary>
        /// PLC写入5类型Tag名称中的2,允许生产判断，上位机响应以下动作
        /// </summary>
        /// <param name="e"></param>
        private void WorkStart(object e)
        {
            try
            {
                CustomeEvetnArgs e1 = (CustomeEvetnArgs)e;
                string OpName = Convert.ToString(e1.OpName);
                int TagValue = Convert.ToInt32(e1.TagValue);
                if (TagValue == 1)//工位开始工作
                {
                    // Zeroes tags 115 and 95 to 97 and empties tag 98, the same tags Barcode
                    // writes with PTO values, so stale type data is not carried to the next
                    // product.
                    MesServerWork.MIS_BASE.Write_TagTypeID(115, OpName, 0);
                    MesServerWork.MIS_BASE.Write_TagTypeID(95, OpName, 0);
                    MesServerWork.MIS_BASE.Write_TagTypeID(96, OpName, 0);
                    MesServerWork.MIS_BASE.Write_TagTypeID(97, OpName, 0);
                    MesServerWork.MIS_BASE.Write_TagTypeID(98, OpName, "");
                    //保存Moby数据
                    bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, MobyTagType.WorkStartIn, DateTime.Now.ToString());
                    // Records the start time first and then the start value itself.
                    bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, MobyTagType.WorkStart, TagValue.ToString());
                }
                else//工位上线完成
                {
                    bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, MobyTagType.WorkStartOut, DateTime.Now.ToString());
                    MesServerWork.MIS_BASE.Write_MesReadOver(OpName, false);
                    MesServerWork.MIS_BASE.Write_ConfirmOkGo(OpName, false);
                    MesServerWork.MIS_BASE.Write_FixAllow(OpName, false);
                    MesServerWork.MIS_BASE.Write_ConfirmOkGo(OpName, false);
                    MesServerWork.MIS_BASE.Write_MaterialVerifyOver(OpName, false);
                    //PLC 一体化任务改变标志位
                    MesServerWork.MIS_BASE.WritePLC(35, OpName, false);
                }
            }
            catch
            {
            }
        }
        #endregion
        #region 网页提交的点击主函数
        /// <summary>
        /// 网页提交主函数  接收网页发来的命令数据，格式为：命令|参数
        /// </summary>
        /// <param name="e"></param>
        private void WebSubmit(object e)
        {
            try
            {
                CustomeEvetnArgs e1 = (CustomeEvetnArgs)e;
                string OpName = Convert.ToString(e1.OpName);
                string originalMessage = Convert.ToString(e1.TagValue);
                string repairOpName = "";
                string engineID = "";
                #region unknown
                //=============================解析网页数据================================
                string[] mesMessageList = originalMessage.Split('|');
                // Anything other than exactly two '|' parts is ignored.
                if (mesMessageList.Length != 2)
                {
                    return;
                }
                string serverMessage = mesMessageList[0].ToString();
                string serverMessageList = mesMessageList[1].ToString();
                // Only the count of '&' fields is used for most commands. For example, "1&2" gives
                // a count of 2, which commands such as Barcode reject.
                String[] serMsgLenth = serverMessageList.Split('&');
                int serMsgLen = serMsgLenth.Length;

                //=================================业务部分==================================
                if (MesServerWork.MIS_BASE.hashtable_EngineGetOver_EngineTypeID == null)
                {
                    MesServerWork.MIS_BASE.InitHashtable_MesServerCode();
                }
                // The engine ID and the linked repair station come from the shared hashtables;
                // each stays "" when the station has no entry.
                if (MesServerWork.MIS_BASE.hashtable_EngineGetOver_EngineID.ContainsKey(OpName))
                {
                    engineID = MesServerWork.MIS_BASE.hashtable_EngineGetOver_EngineID[OpName].ToString();
                }
                if (MesServerWork.MIS_BASE.hashtable_OpNameRepair == null)
                {
                    MesServerWork.MIS_BASE.InitHashtable_MesServerCode();
                }
                if (MesServerWork.MIS_BASE.hashtable_OpNameRepair.ContainsKey(OpName))
                {
                    repairOpName = MesServerWork.MIS_BASE.hashtable_OpNameRepair[OpName].ToString();
                }
                #region Moby赋值
                CustomeEvetnArgs e2 = new CustomeEvetnArgs();
                e2.OpName = OpName;
                // e2 carries the raw parameters, so a command forwarded to another handler
                // receives them as its tag value.
                e2.TagValue = serverMessageList;
                //网页处理工位发来的命令
                switch (serverMessage)
                {
                    case "Barcode":     //扫码枪读取条码后触发功能方法
                        {
                            if (serMsgLen > 1)
                            {
                                return;
                            }
                            // Re-queues the scan, so it runs in Barcode on another pool thread
                            // under Barcode's own lock.
                            fun_Barcode(e2);
                            break;
                        }
                    case "ConfirmOkGo": //返工上线
                        {
                            // Deletes the nonconforming record for the current engine, then pulses
                            // ConfirmOkGo high for one second with FalseGO low. The Sleep holds
                            // this pool thread for that second.
                            bizFacade.BaseDataSystemMES.BaseData_tagTable_Engine_IsNG_Delete(OpName, engineID);
                            MesServerWork.MIS_BASE.Write_ConfirmOkGo(OpName, true);
                            MesServerWork.MIS_BASE.Write_FalseGO(OpName, false);
                            Thread.Sleep(1000);
                            MesServerWork.MIS_BASE.Write_ConfirmOkGo(OpName, false);
                            break;
                        }
                    case "FalseGO":     //不合格上线
                        {
                            // Deletes the nonconforming record and pulses FalseGO; NgGO below
                            // sends the same pulse but inserts the record instead.
                            bizFacade.BaseDataSystemMES.BaseData_tagTable_Engine_IsNG_Delete(OpName, engineID);
                            MesServerWork.MIS_BASE.Write_FalseGO(OpName, true);
                            MesServerWork.MIS_BASE.Write_ConfirmOkGo(OpName, false);
                            Thread.Sleep(1000);
                            MesServerWork.MIS_BASE.Write_FalseGO(OpName, false);
                            break;
                        }
                    case "NgGO":        //返工上线
                        {
                            bizFacade.BaseDataSystemMES.BaseData_tagTable_Engine_IsNG_Insert(OpName, engineID, "", "");
                            MesServerWork.MIS_BASE.Write_FalseGO(OpName, true);
                            MesServerWork.MIS_BASE.Write_ConfirmOkGo(OpName, false);
                            Thread.Sleep(1000);
                            MesServerWork.MIS_BASE.Write_FalseGO(OpName, false);
                            break;
                        }
                    case "OnLineState": //MES在线或者离线
                        {
                            try
                            {
                                if (serMsgLen > 1)
                                {
                                    return;
                                }
                                // Values up to 2 are accepted, including negatives. For example,
                                // "2" is stored, written to the PLC and announced as MES being
                                // masked, "0" is announced as MES enabled, and "1" is stored
                                // without a notice.
                                int tempOnLineState = Convert.ToInt32(serverMessageList);
                                if (tempOnLineState <= 2)
                                {
                                    bizFacade.BaseDataSystemMES.IsOnLine_Update(OpName, serverMessageList.ToString());
                                    MesServerWork.MIS_BASE.Write_OnLineState(OpName, Convert.ToInt32(serverMessageList));
                                    if (tempOnLineState == 2)
                                        SendMessage.AsyncSendMessage_Notice(OpName, "屏蔽MES！");
                                    if (tempOnLineState == 0)
                                        SendMessage.AsyncSendMessage_Notice(OpName, "启用MES！");
                                }
                            }
                            catch { }
                            break;
                        }
                    case "Reset":       //网页触发在合格品工站工位，弹出确认框，手工刷新
                        {
                            // Reset and SetMoby both run SetMoby.
                            SetMoby(OpName);
                            break;
                        }
                    case "FixAllow":    //合格品不允许上线操作，是否需上线判断
                        {
                            break;
                        }
                    case "IsAutoGetEngineID":
                        {
                            if (serMsgLen > 1)
                            {
                                return;
                            }
                            // Writes the parameter as an integer; a non-numeric parameter throws
                            // and is logged by the outer catch.
                            MesServerWork.MIS_BASE.Write_IsAutoGetEngineID(OpName, Convert.ToInt32(serverMessageList));
                            break;
                        }
                    case "PartPalletGoOver":
                        {
                            // Writes to the linked repair station, not to this station. Without a
                            // link, repairOpName is "".
                            MesServerWork.MIS_BASE.Write_RepairUpline_MES(repairOpName, true);
                            MesServerWork.MIS_BASE.Write_MaterialVerifyOver(repairOpName, true);
                            break;
                        }
                    case "SetMoby":     //当屏蔽MES工站执行此动作
                        {
                            SetMoby(OpName);
                            break;
                        }
                    case "RepairUplineMES":   //反修工站发起，不匹配数，发送给合格工位工控机ip，返修工控机接收
                        {
                            MesServerWork.MIS_BASE.Write_RepairUpline_MES(OpName, true);
                            break;
                        }
                    case "CancelRepair":   //反修系统发起停止匹配
                        {
                            break;

                        }
                    case "PartPalletCode":
                        {
                            break;
                        }
                    case "WritePartPalletCode":
                        {
                            if (serMsgLen > 1)
                            {
                                return;
                            }
                            // Writes the parameter to the station's pallet code tag.
                            MesServerWork.MIS_BASE.Write_PalletCode(OpName, Convert.ToInt32(serverMessageList));
                            break;
                        }
                    //工位复位操作
                    case "Normal":
                        {
                            // Normal and UnNormal write the same two tags with opposite values.
                            MesServerWork.MIS_BASE.Write_Normal(OpName, 1);
                            MesServerWork.MIS_BASE.Write_UnNormal(OpName, 0);
                            break;
                        }
                    case "UnNormal":
                        {
                            MesServerWork.MIS_BASE.Write_Normal(OpName, 0);
                            MesServerWork.MIS_BASE.Write_UnNormal(OpName, 1);
                            break;
                        }
                    case "ResetDevice":
                        {
                            // Pulses the device reset high for one second, the same pulse SetMoby
                            // sends.
                            MesServerWork.MIS_BASE.Write_ResetDevice(OpName, true);
                            Thread.Sleep(1000);
                            MesServerWork.MIS_BASE.Write_ResetDevice(OpName, false);
                            break;
                        }
                    //内部进行扭矩状态判断 field2：是否返修
                    case "IsNeedRepaire":
                        {
                            // 1 marks a repair pallet (pallet info 3), sets the pallet-OK flag and
                            // reruns the type step from the stored Moby record. 0 sets
                            // MaterialVerifyOver so no further serial scan is asked for. Other
                            // values do nothing.
                            if (Convert.ToInt32(serverMessageList) == 1)//返修机标记
                            {
                                //托盘类型
                                MesServerWork.MIS_BASE.Write_PalletInfo(OpName, 3);
                                MesServerWork.MIS_BASE.Write_UpdatePalletOK(OpName, true);
                                IsNeedRepaire_OK(OpName);
                            }
                            else if (Convert.ToInt32(serverMessageList) == 0)//不扫描了变速器码了
                            {
                                MesServerWork.MIS_BASE.Write_MaterialVerifyOver(OpName, true);//扫码隐藏
                            }
                            break;
                        }
                    case "ForceMatch":
                        {
                            // Only the value 1 forces a match; other values are ignored.
                            if (Convert.ToInt32(serverMessageList) == 1)//强制匹配成功，由匹配工位点击
                            {
                                ForceMatch(OpName);
                            }
                            break;
                        }
                    case "PalletGO":
                        {
                            if (Convert.ToInt32(serverMessageList) == 1)//允许放行
                            {
                                // Releases the pallet at the linked repair station, not at this
                                // one.
                                MesServerWork.MIS_BASE.Write_MaterialVerifyOver(repairOpName, true);//扫码隐藏
                            }
                            break;
                        }
                    #region "状态置为true 允许报工，正在生产"
                    case "ContinueMatch":   //继续等待
                        {
                            // Sets the quality status and re-queues the carrier check.
                            // EngineTypeGetOver_PLC receives the raw parameters as its tag value,
                            // so it proceeds only when they are exactly "1".
                            bizFacade.BaseDataSystemMES.QualityVerifyStatus_Hash_Write(OpName, true);
                            fun_EngineTypeGetOverPLC(e2);
                            break;
                        }
                    case "IniSingalToWeb":
                        {
                            // Replays the station's current PLC and display state to the web page.
                            InitializeSingalToWeb(OpName);
                            break;
                        }
                    case "twoWorkSkip":
                        {
                            EngineTypeGetOver_PLC_Work_Skip(OpName);
                            break;
                        }
                    case "twoWork":
                        {
                            EngineTypeGetOver_PLC_Work_two(OpName);
                            break;
                        }
                    #endregion
                    case "FaultBackWork":
                        {
                            //执行故障返线为TRUE,一秒后置为false
                            MesServerWork.MIS_BASE.WritePLC(33, OpName, true);
                            Thread.Sleep(1000);
                            MesServerWork.MIS_BASE.WritePLC(33, OpName, false);
                            break;
                        }
                    //在故障工位上点击补料  要发送执行补料 并记录故障工位的执行物料 tag88自行物料数  tag87为故障位置
                    //执行补料17.5 为TRUE
                    case "remedyWork":
                        {
                            //"错误编号"&"错误物料号"
                            string[] errorMessageList = serverMessageList.ToString().Split('&');
                            // Expects "errorCode&materialNumber"; with no '&' the second index
                            // throws and the outer catch logs it.
                            string tagResult = errorMessageList[0];
                            string field3 = errorMessageList[1];
                            //name: "RecordMaterialNumber,type:DInt"; 记录物料号
                            MesServerWork.MIS_BASE.WritePLC(88, OpName, field3);
                            //name: "ErrorCode,type:DInt";错误编号 
                            MesServerWork.MIS_BASE.WritePLC(77, OpName, tagResult);
                            //执行补料17.5 为TRUE,写入true之后会在PLC CPU点自动写为false
                            MesServerWork.MIS_BASE.WritePLC(30, OpName, true);
                            break;
                        }
                    //故障工位下线，写入MES上线工位的故障故障代码 为0 物料号为0，
                    case "remedyWorkEnd":
                        {
                            // Zeroes the error code and material number and clears tag 30, ending
                            // the refill started by remedyWork.
                            MesServerWork.MIS_BASE.WritePLC(77, OpName, 0);
                            MesServerWork.MIS_BASE.WritePLC(88, OpName, 0);
                            MesServerWork.MIS_BASE.WritePLC(30, OpName, false);
                            break;
                        }
                    case "closeWebWindow":
                        {
                            // Stores the login state for the station. InitializeSingalToWeb later
                            // writes this stored value back to tag 54.
                            bizFacade.BaseDataSystemMES.Set_TempData(OpName, "登陆状态", serverMessageList);
                            MesServerWork.MIS_BASE.WritePLC(54, OpName, false);
                            break;
                        }
                    case "SkipDiskBearing":
                        {
                            // Pulses tag 32 high for one second.
                            MesServerWork.MIS_BASE.WritePLC(32, OpName, true);
                            Thread.Sleep(1000);
                            MesServerWork.MIS_BASE.WritePLC(32, OpName, false);
                            break;
                        }
                    case "QuitEngineTypeCheck":
                        {
                            // Here the parameter is a type name. When the material differences are
                            // not empty, their JSON is sent, stored in the Moby type slot, and the
                            // engine ID slot is cleared.
                            DataTable dt = bizFacade.BaseDataSystemMES.EngineTypeChange(OpName, serverMessageList);
                            if (dt.Rows.Count > 0)
                            {
                                string strjson = JsonConvert.SerializeObject(dt);
                                string b_str = "MES|MaterialList_Dif_Resources|" + OpName + "|" + strjson;
                                SendMessage.AsyncSendMessage(b_str);
                                bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, MobyTagType.EngineType, strjson);
                                bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, MobyTagType.EngineID, "");
                                SendMessageFun.SendMessage("5", "1", OpName);
                            }
                            break;
                        }
                }
                #endregion
                #endregion
            }
            catch (Exception ex)
            {
                // Errors from any command are logged through Alarm_SystemError under the fixed
                // name "Fun1058".
                MisDataSaveDate.FuntionMesRead.Alarm_SystemError("Fun1058", ex);
            }
        }
        //工站初始化，清除Moby最后一组
        private void SetMoby(string OpName)
        {
            try
            {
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
        #endregion
        #region 缩减通讯判断代码段
        /// <summary>
        /// 初始化网页信号
        /// </summary>
        private void InitializeSingalToWeb(string Opname)
        {
            MesServerWork.MIS_BASE.Read_WorkStart(Opname, out bool workStart);
            SendMessage.ShowMoby_FirstOpName(Opname);
            SendMessage.PicShow_FirstOpName(Opname);
            SendMessage.ProcessList_FirstOpName(Opname);
            SendMessage.MaterialList_FirstOpName(Opname);
            //初始化报警信息
            InitAlarm(Opname);
            DataTable dtInfo = null;
            bizFacade.BaseDataSystemMES.Get_TempData(Opname, "登陆状态", ref dtInfo);
            if (dtInfo.Rows.Count > 0)
                MesServerWork.MIS_BASE.WritePLC(54, Opname, dtInfo.Rows[0]["数值"]);
            //工位连接状态
            string plc_value;
            MesServerWork.MIS_BASE.Read_TagTypeID(63, Opname, out plc_value);
            if (Convert.ToInt32(plc_value) == 0)
            {
                SendMessageFun.SendInfomation("PlcStatus", "0", Opname);
            }//信息采集工位PLC在线状态， 信息汇总到前台 工位上线信号 PLC在线不在线
            else
            {
                SendMessageFun.SendInfomation("PlcStatus", "1", Opname);
            }
            //电子检具的显示
            string plc_value125;
            MesServerWork.MIS_BASE.Read_TagTypeID(125, Opname, out plc_value125);
            // A value of "0" is not sent, so the display keeps its previous gauge text.
            if (plc_value125 != "0")
            {
                SendMessageFun.SendInfomation("CodeNumber", plc_value125, Opname);
            }
            //电子检具的显示
            string plc_value126;
            MesServerWork.MIS_BASE.Read_TagTypeID(126, Opname, out plc_value126);
            if (plc_value126 != "0")
            {
                SendMessageFun.SendInfomation("CodeNumberWorkNumber", plc_value126, Opname);
            }
            if (workStart)
            {
                // Flags are sent only when set, as "1" (Convert.ToInt32(true) is 1); a cleared
                // flag sends nothing.
                SendMessageFun.SendInfomation("WorkStart", Convert.ToString(Convert.ToInt32(workStart)), Opname);
            }
            MesServerWork.MIS_BASE.Read_EngineGetOver_PLC(Opname, out bool engineTypeGetOver);
            if (engineTypeGetOver)
            {
                SendMessageFun.SendInfomation("EngineTypeGetOverPLC", Convert.ToString(Convert.ToInt32(engineTypeGetOver)), Opname);
            }
            MesServerWork.MIS_BASE.Read_FixAllow(Opname, out bool fixAllow);
            if (fixAllow)
            {
                SendMessageFun.SendInfomation("FixAllow", Convert.ToString(Convert.ToInt32(fixAllow)), Opname);
            }
            MesServerWork.MIS_BASE.Read_MaterialVerifyOver(Opname, out bool materialVerifyOver);
            if (materialVerifyOver)
            {
                SendMessageFun.SendInfomation("MaterialVerifyOver", Convert.ToString(Convert.ToInt32(materialVerifyOver)), Opname);
            }
        }
        /// <summary>
        /// 发送此消息给其他工位，主要用于分工序对照==》匹配工位根据字段传来的信息，去判断
        /// </summary>
        /// <param name="OpName"></param>
        /// <param name="tagValue"></param>
        /// <param name="Command"></param>
        private void sendmessage(string OpName, int tagValue, string Command)
        {
            string message_match = "MES|" + Command + "|" + OpName + "|" + tagValue.ToString();
            SendMessageFun.AsyncSendMessage(message_match);

        }

        #region 报警信息下发
        /// <summary>
        /// 初始化报警信息
        /// </summary>
        private void InitAlarm(string Opname)
        {
            Hashtable table = null;
            MisDataSaveDate.FuntionMesRead.Alarm_InitAlarm_Send(Opname, ref table);
            foreach (DictionaryEntry de in table)
            {
                string tagID = de.Key.ToString();
                string value = de.Value.ToString();
                MisDataSaveDate.FuntionMesRead.Send_AlarmMsg(tagID, value);
            }
        }
        #endregion
        #endregion
        #region 【207】副线产品质量判断，返工 or OK，即放行！
        /// <summary>
        /// 读取工位质量屏蔽状态，向合格品工站发送是否允许放行
        /// </summary>
        /// <param name="e"></param>
        private void IsOk(object e)
        {
            try
            {
                CustomeEvetnArgs e1 = (CustomeEvetnArgs)e;
                string OpName = Convert.ToString(e1.OpName);
                // The tag value itself does not change the decision; a non-integer value throws,
                // and then nothing is sent.
                int TagValue = Convert.ToInt32(e1.TagValue);

                int masterLineIsNormal;
                //向指定主线工站告知放行。
                MesServerWork.MIS_BASE.Read_QualityMask(OpName, out masterLineIsNormal);
                // Only a mask value of exactly 1 releases the product. For example, 2 or -1 is
                // sent as 0.
                if (masterLineIsNormal==1)
                {
                    //产品合格或强制放行（MES屏蔽）
                    masterLineIsNormal = 1;
                } else
                {
                    //产品不合格
                    masterLineIsNormal = 0;
                }

                string aaa = "MES|QualityMask|" + OpName + "|" + masterLineIsNormal.ToString();
                SendMessage.AsyncSendMessage(aaa);
            }
            catch
            {
            }
        }
        #endregion
        /// <summary>
        /// Field initialisers run before the constructor, so these locks exist before any handler
        /// can be queued. Each lock serialises one handler kind per instance, so Barcode,
        /// EngineTypeGetOver_PLC and MesRead can still run at the same time as each other.
        /// </summary>
        private object lockBarcode = new object();
        private object lockBarcodeEngineTypeGetOver = new object();
        private object lockMesRead = new object();

        #endregion 【1】工位命令主要函数及子函数
    }




}
