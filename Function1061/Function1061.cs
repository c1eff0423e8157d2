/*
 * Routes incoming MES command strings for production stations to handlers that read and write PLC
 * tags, update MES database records and push "MES|command|station|value" messages to the station's
 * web page. FunWork parses each command under a lock. For barcode, web and most PLC events it
 * fills a CustomeEvetnArgs and calls a fun_ method that queues the matching handler on the thread
 * pool, so handlers run after FunWork returns and may overlap. PLC events are chosen by tag type
 * code. Web events carry their own command name, which WebSubmit switches on to pulse PLC flags,
 * change the online state or reload station data. Stations are identified by the OpName string
 * passed to the PLC, database and message calls, and several flows reuse
 * EngineTypeGetOver_PLC_Work and SetMoby to refresh material and process resources.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Threading;
using DoWhatPlc;
using WebApiCall;
using MesServerWork;
using System.Data;


using SendMessageToWebMqtt;
using bizFacade;
using BaseDataFun;
using DataBase.BaseData;
using Newtonsoft.Json;

namespace MesServerFunctions
{
	public class FunctionMES
	{

        /// <summary>
        /// Guards FunWork. Only the parsing and the dispatch run under it: every queued handler
        /// runs on a pool thread after the lock is released, so two handlers for the same station
        /// can run at the same time.
        /// </summary>
        object lockFunWork = new object();
        //分类和控制方法，注册
        public void FunWork(string recData)
        {
            lock (lockFunWork)
            {
                // Needs at least four fields, read by position as command type, a second field,
                // station name and value. Fewer fields make the indexing below throw, and FunWork
                // has no catch of its own.
                List<string> strmsg = MessageText.GetCmdStringList(recData);
                string cmdType = strmsg[0].ToString();
                string addressIp = strmsg[1].ToString();
                string op = strmsg[2].ToString();
                string opValue = strmsg[3].ToString();
                CustomeEvetnArgs e = new CustomeEvetnArgs();
                switch (cmdType)
                {
                    case "BarCode":
                        e.OpName = op;
                        e.TagValue = opValue;
                        fun_Barcode(e);
                        break;
                    case "WEB":
                        e.OpName = op;
                        // The second field and the value are packed as "second|value", and
                        // WebSubmit splits them back apart. For example, fields "WEB",
                        // "OnLineState", "OP10", "2" give TagValue "OnLineState|2", so WebSubmit
                        // sees command "OnLineState" with text "2" for station OP10.
                        e.TagValue = addressIp + "|" + opValue;
                        fun_WebSubmit(e);
                        break;
                    case "PLC":
                        // For PLC events the value field is a JSON CustomeEvetnArgs that replaces
                        // e. The handlers take the station from e.OpName, while the inline tag 63
                        // case below uses the op field instead.
                        e = JsonConvert.DeserializeObject<CustomeEvetnArgs>(opValue);
                        string plcData ="";
                        // Booleans are turned into digits so the handlers can Convert.ToInt32 the
                        // value: "True" becomes "true" and then "1", "False" becomes "0", and any
                        // other text such as "3" passes through unchanged.
                        switch (e.TagValue.ToString().ToLower())
                        {
                            case "false":
                                plcData = "0";
                                break;
                            case "true":
                                plcData = "1";
                                break;
                            default:
                                plcData = e.TagValue.ToString();
                                break;
                        }
                        e.TagValue = plcData.ToString();
                        // Dispatches on the tag type code compared as a string. Codes not listed
                        // here fall through, and nothing is done for them.
                        switch (e.TagTypeCodeID.ToString())
                        {
                            case "2":
                                //工位开工或停线
                                fun_WorkStart(e);
                                break;
                            case "19":
                                //MES读取开始命令
                                fun_MesRead(e);
                                break;
                            case "20":
                                //MES读取完成命令
                                fun_MesReadOver(e);
                                break;
                            case "22":
                                //品质
                                fun_IsOk(e);
                                break;
                            case "44":
                                //MES已获得机型命令
                                fun_EngineTypeGetOverPLC(e);
                                break;
                            case "51":
                                //供料确认OK过站
                                fun_ConfirmOkGo(e);
                                break;
                            case "8":
                                //供料品质不符合
                                fun_FalseGo(e);
                                break;
                            case "65":
                                //保存实时数据
                                fun_MesSaveNowData(e);
                                break;
                            case "63":
                                //PLC通讯状态
                                string plcStatus;
                                // Tag 63 is handled inline on the calling thread while the lock is
                                // held. Its stored value is parsed as an integer, so non-numeric
                                // text throws out of FunWork. A 0 reports status "0" and any other
                                // number, for example 2, reports "1".
                                MIS_BASE.Read_TagTypeID(63, op, out  plcStatus);
                                int plc_Status= Convert.ToInt32(plcStatus);
                                if (plc_Status==0)
                                {
                                    SendMessageFun.SendInfomation("PlcStatus", "0",op);
                                    return;
                                }
                                else
                                {
                                    SendMessageFun.SendInfomation("PlcStatus", "1", op);
                                    return;
                                }
                            case "125":
                                //返修进去好数量
                                SendMessageFun.SendInfomation("CodeNumber", e.TagValue.ToString(), op);
                                break;
                            case "126":
                                //已开启或已关闭此功能

                                SendMessageFun.SendInfomation("CodeNumberWorkNumber", e.TagValue.ToString(), op);
                                break;

                        }
                        break;
                    default:
                        break;
                }
            }
        }
        #region 启动线程

        

        //条码扫描
        public void fun_Barcode(CustomeEvetnArgs e)
        {
            // Each fun_ method queues its handler with e as the state object and returns at once.
            // Exceptions inside a handler therefore never reach FunWork; each handler catches them
            // itself.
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
            // WebSubmit can sleep for a second while pulsing flags. Queuing it keeps that wait off
            // FunWork and its lock.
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

        /// <summary>
        /// Shared by EngineTypeGetOver_PLC and IsNeedRepaire_OK. It loads repair resources for the
        /// engine, reports pallet quality and repair state, and then sets FixAllow if the database
        /// judges the station ready to work.
        /// </summary>
        private void EngineTypeGetOver_PLC_Work(string OpName, int EngineTypeID, string EngineType, string EngineID, int PartPallet_Code, string OrderForm)
        {
            int a=0;
            int isRepaire_int = 0, QualityMask = 1;
            // Repeats the check done by EngineTypeGetOver_PLC because IsNeedRepaire_OK passes
            // values read from the database rather than from the PLC. Any zero or negative type
            // ID, or any empty string, stops here with a notice.
            if (EngineTypeID <= 0 || EngineID.Length == 0 || EngineType.Length == 0 || OrderForm.Length == 0)
            {
                SendMessageFun.AsyncSendMessage_Notice(OpName, "PLC传递机型为空");
                return;
            }
            DataTable dt;
            // Only the station named "J07MA115" gets this extra tip box before the normal flow.
            if (OpName=="J07MA115")
            {
                string str = "MES|ShowTipBox|" + OpName + "|请注意刮胶！";
                SendMessage.AsyncSendMessage(str);
            }
            dt = new DataTable();
            // A row in the back-work data means a failed station was recorded for this engine. Its
            // station number selects which material list and process pictures are fetched.
            dt = BaseDataSystemMES.Get_BackWorkData(EngineID);
            if (dt.Rows.Count > 0)
            {
                // Uses the first row only. Both resources are requested through MesWebFun_base for
                // that station number and relayed to this station's page under the *_Resources
                // message names.
                string SwitchStationNumber = dt.Rows[0]["工位号"].ToString();
                MesWebFun_base.MesWebFun_base mesfun = new MesWebFun_base.MesWebFun_base();
                //获取物料
                string strMaterialList_Resources = mesfun.ProcessRequest("MaterialList", SwitchStationNumber);
                string sendmessgae = "MES|MaterialList_Resources|" + OpName + "|" + strMaterialList_Resources;
                SendMessage.AsyncSendMessage(sendmessgae);
                //获取工艺
                string strPicShow_Resources = mesfun.ProcessRequest("PictureShow", SwitchStationNumber);
                sendmessgae = "MES|PicShow_Resources|" + OpName + "|" + strPicShow_Resources;
                SendMessage.AsyncSendMessage(sendmessgae);
            }
            else
            {
                SendMessageFun.AsyncSendMessage_Notice(OpName, "该返修件故障工位未记录！请注意！");
            }
            // Runs whether or not back-work data was found, so the page refresh below happens in
            // both branches.
            SendMessageFun.SendMessage("1235", "1111", OpName);
            //获取在线状态
            MIS_BASE.Read_PalletInfo(OpName, out QualityMask);//2019-02-21  无返修（半自动）模式以及农机模式下管控品质 
            MIS_BASE.Read_RepairStatus_PLC(OpName, out isRepaire_int);
            SendMessageFun.SendInfomation("QualityMask", Convert.ToString(QualityMask), OpName);
            SendMessageFun.SendInfomation("RepairPartStatusPLC", Convert.ToString(isRepaire_int), OpName);
            // A result of 1 grants FixAllow on the PLC. Any other value leaves FixAllow as it was
            // and asks the operator to scan material, and Barcode later repeats the same judgement
            // after each scan.
            bizFacade.BaseDataSystemMES.MesServer_Judge_IsCanWork(OpName, out a);
            if (a == 1)
            {
                MIS_BASE.Write_FixAllow(OpName, true);
            }
            else
            {
                SendMessageFun.AsyncSendMessage_Notice(OpName, "请扫描物料！");
                return;
            }
        }

        private void IsNeedRepaire_OK(string OpName)
        {
           string OrderFormData;
            int EngineID;
            string EngineType;
            string EngineTypeLast;
            string EngineID_Last;
            int mode;
            string DownTime;
            // Reads the station's stored order, engine and mode data so the repair path can rerun
            // the engine-type flow without a fresh PLC read. Convert.ToInt32 throws on a
            // non-numeric EngineID_Last, and the exception reaches WebSubmit's catch.
            bizFacade.BaseDataSystemMES.OpName_MIS_Moby_Select(OpName, out OrderFormData, out EngineID,out EngineType, out EngineTypeLast, out EngineID_Last,out mode,out DownTime );
            EngineTypeGetOver_PLC_Work(OpName, EngineID, EngineType, EngineTypeLast, Convert.ToInt32(EngineID_Last), OrderFormData);
        }

        void Sendmessage(string MessageNumm, string Value, string OpName)
        {
            // Pairs each character of MessageNumm with the character at the same index in Value,
            // so Value needs at least as many characters as MessageNumm. For example, ("513",
            // "1111") sends ShowMoby with "1", then ProcessList with "1", then PicShow with "1".
            int length = MessageNumm.Length;
            for (int index = 0; index < length; index++)
            {
                Sendmessage(MessageNumm[index], Value[index].ToString(), OpName);
            }
        }

        string Sendmessage(char Num, string Value, string OpName)
        {
            //Num_1工序流程、Num_2物料、Num_3图片
            string responseData;
            var str = "";
            // Each digit or letter selects one page message name. The station name and the
            // single-character value are appended as "MES|name|station|value".
            switch (Num)
            {
                case '1':
                    responseData = "MES|ProcessList|" + OpName + "|" + Value;
                    str = AsyncSendMessage(responseData);
                    break;
                case '2':
                    responseData = "MES|MaterialList|" + OpName + "|" + Value;
                    str = AsyncSendMessage(responseData);
                    break;
                case '3':
                    responseData = "MES|PicShow|" + OpName + "|" + Value;
                    str = AsyncSendMessage(responseData);
                    break;
                case '4':
                    responseData = "MES|OrderFormList|" + OpName + "|" + Value;
                    AsyncSendMessage(responseData);
                    break;
                case '5':
                    responseData = "MES|ShowMoby|" + OpName + "|" + Value;
                    str = AsyncSendMessage(responseData);
                    break;
                case '6':
                    responseData = "MES|MaterialCheckPosition|" + OpName + "|" + Value;
                    str = AsyncSendMessage(responseData);
                    break;
                case '7':
                    responseData = "MES|WorkStart|" + OpName + "|" + Value;
                    str = AsyncSendMessage(responseData);
                    break;
                case '8':
                    break;
                case '9':
                    responseData = "MES|ConfirmOkGo|" + OpName + "|" + Value;
                    str = AsyncSendMessage(responseData);
                    break;
                case 'a':
                    responseData = "MES|FixAllow|" + OpName + "|" + Value;
                    str = AsyncSendMessage(responseData);
                    break;
            }
            // Characters without a case leave str as "", and that empty string is the result.
            return str;
        }

        string SendInfomation(string Command, string Value, string OpName)
        {
            string responseData;
            // For example, ("WorkStart", "1", "OP10") sends "MES|WorkStart|OP10|1" and returns
            // whatever MIS_BASE.asyncSendMessage returns.
            responseData = "MES|" + Command + "|" + OpName + "|" + Value;
            return AsyncSendMessage(responseData);
        }
        void SendActuallyCount(string OpName, int  tagValue)
        {
            // Only a zero tag value triggers the count report. Errors from the count query are
            // swallowed, and no message is sent in that case.
            if (tagValue == 0)
            {
                try
                {
                    int OpName_Count=0;
                    int OpName_Count_Reparied=0;
                    bizFacade.BaseDataSystemMES.OpNameCount_New(OpName, out OpName_Count,out OpName_Count_Reparied);
                    // Sends both counts joined by '&'. For example, 12 pieces done and 3 repaired
                    // give "MES|ActuallyCount|OP10|12&3".
                    string responseData = "MES|ActuallyCount|" + OpName + "|" + OpName_Count.ToString()+"&"+ OpName_Count_Reparied.ToString();
                    AsyncSendMessage(responseData);
                }
                catch (Exception ex)
                {

                }
            }
        }

        string AsyncSendMessage(string Message)
        {
            return MIS_BASE.asyncSendMessage(Message);
        }

        //发送消息短信
        private void AsyncSendMessage_Notice(string opname, string notice)
        {
            // The notice text is stored through Web_Notice_Insert. The message itself carries only
            // "1" as its value, so the page must fetch the text from that stored record.
            bizFacade.BaseDataSystemMES.Web_Notice_Insert(opname, notice);
            string Message = "MES|Notice|" + opname + "|1";
            MIS_BASE.asyncSendMessage(Message);
        }

        private void asyncSendMessageToMark(string Message)
        {
            string responseData = Message;
        }

        private void asyncSendMessageLED(string OpName)
        {
            string responseData = "MIS|" + OpName + "|0|1";
        }



        //条码扫描，结果处理界面
        public void Barcode(object e)
        {
            try
            {
                CustomeEvetnArgs en = (CustomeEvetnArgs)e;
                string OpName = Convert.ToString(en.OpName);

                string tagvalue = Convert.ToString(en.TagValue);
                // Echoes the scanned code to the page before any checks, so the operator sees it
                // even when it is rejected.
                SendMessageFun.SendInfomation("BarCodeData", tagvalue, OpName);
                int result;
                bool MaterialResult = false;
                bool craftIsRead; 
                // A scan is refused until the PLC's engine-type-received flag is set, because
                // material matching needs the current engine type.
                MIS_BASE.Read_EngineGetOver_PLC(OpName, out craftIsRead);
                if (!craftIsRead)
                {
                    SendMessageFun.AsyncSendMessage_Notice(OpName, "PLC未传递机型");
                    return;

                }
                // MaterialResult stays false unless the update reports a match, and a false result
                // ends the scan with an invalid-barcode notice.
                bizFacade.BaseDataSystemMES.PartMaterial_DM_Update(OpName, tagvalue, out MaterialResult);
                if (!MaterialResult)
                {
                    SendMessageFun.AsyncSendMessage_Notice(OpName, "条码无效,请确认");
                    return;
                }
                SendMessageFun.SendInfomation("MaterialList", "1", OpName);
                // After each accepted scan the station is judged again. The result is 1 once the
                // required materials are complete, and only then is FixAllow written.
                bizFacade.BaseDataSystemMES.MesServer_Judge_IsCanWork(OpName, out result);
                if (result == 1)
                {
                    // Sends the pair "24"/"11" through SendMessageFun before FixAllow is written
                    // to the PLC.
                    SendMessageFun.SendMessage("24", "11", OpName);
                    MIS_BASE.Write_FixAllow(OpName, true);
                }
                else
                {
                    SendMessageFun.AsyncSendMessage_Notice(OpName, "请扫描物料！");
                    return;
                }
            }
            catch (Exception ex)
            {
                // Logs the failure with the raw event object and the "Fun1061" tag, for example
                // when the cast or the conversions above fail.
                MisDataSaveDate.FuntionMesRead.Alarm_SaveFileLog4Error(4, e, "Fun1061", ex);
            }
        }


        //工站确认OK按钮（条码扫描）
        private void ConfirmOkGo(object e)
        {
            try
            {
                CustomeEvetnArgs en = (CustomeEvetnArgs)e;
                string OpName = Convert.ToString(en.OpName);

                int tagvalue = Convert.ToInt32(en.TagValue);
                if (tagvalue == 1)
                {
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// 已获取机型
        /// </summary>
        private void EngineTypeGetOver_PLC(object e)
        {
            try
            {


                CustomeEvetnArgs en = (CustomeEvetnArgs)e;
                string OpName = Convert.ToString(en.OpName);

                // Only a tag value of 1 starts the engine-type flow. A 0, for example after the
                // PLC resets the flag, does nothing.
                int tagvalue = Convert.ToInt32(en.TagValue);
                if (tagvalue == 1)
                {
                    int EngineTypeID, PartPallet_Code;
                    string EngineType;
                    string EngineID;
                    string OrderForm;
                    // Reads the engine type ID, type, engine ID, pallet code and order form that
                    // the PLC holds for this station.
                    MIS_BASE.GetEngineTypeFromPLC(OpName, out EngineTypeID, out EngineType, out EngineID, out PartPallet_Code,out OrderForm);
                    if (EngineTypeID <= 0 || EngineID.Length == 0 || EngineType.Length == 0 || OrderForm.Length == 0)
                    {
                        SendMessageFun.AsyncSendMessage_Notice(OpName, "PLC传递机型为空");
                        return;
                    }
                    // Stores the five PLC values in the station's MOBY record before the shared
                    // work runs. Later paths such as IsNeedRepaire_OK and SetMoby read the station
                    // data back from the database.
                    bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, MobyTagType.EngineTypeID, EngineTypeID.ToString());
                    bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, MobyTagType.EngineType, EngineType);
                    bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, MobyTagType.EngineID, EngineID);
                    bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, MobyTagType.OrderForm, OrderForm);
                    bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, MobyTagType.PartPallet_Code, PartPallet_Code.ToString());

                    EngineTypeGetOver_PLC_Work(OpName, EngineTypeID, EngineType, EngineID, PartPallet_Code, OrderForm);

                }
            }
            catch (Exception ex)
            {
                MisDataSaveDate.FuntionMesRead.Alarm_SaveFileLog4Error(4, e, "Fun1061", ex);
            }
        }

        /**
        * 供料放行false按钮
        * @param e
        */
        private void FalseGO(object e)
        {
            try
            {
                CustomeEvetnArgs en = (CustomeEvetnArgs)e;
                string OpName = Convert.ToString(en.OpName);

                int tagvalue = Convert.ToInt32(en.TagValue);
                if (tagvalue == 1)
                {
                }

            }
            catch (Exception)
            {

            }

        }

        /**
         * 心跳
         * @param e
         */
        private void HeartBeat(object e)
        {
            try
            {
                CustomeEvetnArgs en = (CustomeEvetnArgs)e;
                string OpName = Convert.ToString(en.OpName);
                int tagvalue = Convert.ToInt32(en.TagValue);
                if (tagvalue == 1)
                {

                }
            }
            catch (Exception)
            {

            }
        }

        /**
        * MES读取开始命令
        * @param e
        */
        private void MesRead(object e)
        {
            try
            {
                int EngineTypeID, PartPallet_Code;
                string EngineType, EngineID;
                CustomeEvetnArgs en = (CustomeEvetnArgs)e;
                string OpName = Convert.ToString(en.OpName);
               
                // A value of 1 runs the upload. Any other value clears the MesReadOver flag so the
                // PLC sees no completed read.
                int tagvalue = Convert.ToInt32(en.TagValue);
                if (tagvalue == 1)
                {
                    MIS_BASE.GetEngineTypeFromPLC(OpName, out EngineTypeID, out EngineType, out EngineID, out PartPallet_Code, out string OrderForm);
                    // The insert must succeed before counts are saved or flags are set. On failure
                    // the station gets a notice and the PLC flags stay untouched.
                    if (Db.UpLoadOpNameInsert(EngineID, EngineTypeID, EngineType, OpName))
                    {
                        // The material count returned by the data read is used three times: it is
                        // saved as the material record, saved as the work-start record, and sent
                        // as "1&count" to the quality display.
                        int MaterialCount = MisDataSaveDateMesRead.Funtion.MesRead(OpName, tagvalue.ToString(), en.TagID.ToString(), false);
                        BaseDataSystemMES.Material_Insert(OpName, MaterialCount);
                        BaseDataSystemMES.WorkStartInsert(OpName, MaterialCount, null);
                        SendMessageFun.SendInfomation("ShowTimelyQuality", "1&" + MaterialCount.ToString(), OpName);
                        SendMessage.SendActuallyCount(OpName, tagvalue);
                        // MesReadOver and MaterialVerifyOver are written true only after the data
                        // and counts have been saved. Tag type 4 is then written empty as the last
                        // step.
                        MIS_BASE.Write_MesReadOver(OpName, true);
                        MIS_BASE.Write_MaterialVerifyOver(OpName, true);
                        SendMessageFun.SendMessage("1235", "1111", OpName);
                        MIS_BASE.WritePLC(4, OpName, "");
                    }
                    else
                    {
                        SendMessage.AsyncSendMessage_Notice(OpName, "保存上线数据失败！");
                    }
                }
                else
                {
                    MIS_BASE.Write_MesReadOver(OpName, false);
                }
            }
            catch (Exception ex)
            {
                MisDataSaveDate.FuntionMesRead.Alarm_SaveFileLog4Error(4, e, "Fun1061", ex);
            }
        }
        
        private void MesReadOver(object e)
        {
        }

        /**
        * 保存实时数据
        * @param e
        */
        private void MesSaveNowData(object e)
        {
            try
            {
                CustomeEvetnArgs en = (CustomeEvetnArgs)e;
                string OpName = Convert.ToString(en.OpName);
                int tagvalue = Convert.ToInt32(en.TagValue);
                if (tagvalue == 1)
                {
                    // On a value of 1, fetches the current quality curve text and pushes it to the
                    // page unchanged. Any other value and any exception are ignored.
                    string QualityCurve = MisDataSaveDateMesRead.Funtion.GetRealTimeQualityData(OpName);
                    SendMessage.AsyncSendMessage("MES|ShowTimelyQuality_Resources|" + OpName + "|" + QualityCurve);
                }

            }
            catch (Exception)
            {

            }
        }


        //置放订单
        private void PartLoad(object e)
        {
        }

        /**
        * web同步过来的数据解析
        * @param e
        */
        private void WebSubmit(object e)
        {
            try
            {
                CustomeEvetnArgs en = (CustomeEvetnArgs)e;
                string OpName = Convert.ToString(en.OpName);

                string tagvalue = Convert.ToString(en.TagValue);
                // Expects exactly "command|text". Extra '|' characters inside the text give more
                // than two parts, and then the whole command is dropped without notice.
                string[] strmeg = tagvalue.Split('|');
                if (strmeg.Length != 2)
                {
                    return;
                }
                string typeWeb = strmeg[0].ToString();
                string Text_Web = strmeg[1].ToString();
                // WebNum counts the '&'-separated fields. Barcode, OnLineState, IsAutoGetEngineID
                // and WritePartPalletCode accept only a single field, and remedyWork needs at
                // least two.
                string[] strWeb = Text_Web.Split('&');
                int WebNum = strWeb.Length;
                string EngineID= "";
                // Initializes the shared hashtables when the EngineTypeID table is still null. The
                // EngineID table is then looked up, and EngineID stays "" for a station with no
                // entry.
                if (MIS_BASE.hashtable_EngineGetOver_EngineTypeID==null)
                {
                    MIS_BASE.InitHashtable_MesServerCode();
                }
                if ( MIS_BASE.hashtable_EngineGetOver_EngineID.ContainsKey(OpName))
                {
                    EngineID= MIS_BASE.hashtable_EngineGetOver_EngineID[OpName].ToString();
                }
                CustomeEvetnArgs WebEvent = new CustomeEvetnArgs();
                WebEvent.OpName = OpName;
                WebEvent.TagValue = Text_Web;
                switch (typeWeb)
                {
                    case "Barcode":
                        if (WebNum > 1)
                        {
                            return;
                        }
                       
                        fun_Barcode(WebEvent);
                        
                        break;
                    case "ConfirmOkGo":
                        //工站确认提交按钮此按钮为OK按钮  当返修物料是完好件时点击此按钮为OK过站
                        //分目检、音检
                        BaseDataSystemMES.BaseData_tagTable_Engine_IsNG_Delete(OpName, EngineID);
                        MIS_BASE.Write_ConfirmOkGo(OpName, true);
                        MIS_BASE.Write_FalseGO(OpName, false);
                        Thread.Sleep(1000);
                        MIS_BASE.Write_ConfirmOkGo(OpName, false);
                        break;
                    case "FalseGO":
                        BaseDataSystemMES.BaseData_tagTable_Engine_IsNG_Delete(OpName, EngineID);
                        MIS_BASE.Write_FalseGO(OpName, true);
                        MIS_BASE.Write_ConfirmOkGo(OpName, false);
                        Thread.Sleep(1000);
                        MIS_BASE.Write_FalseGO(OpName, false);
                        break;
                    case "NgGO":
                        // Same one-second FalseGO pulse as the FalseGO case, but it inserts an NG
                        // record for the engine instead of deleting one.
                        BaseDataSystemMES.BaseData_tagTable_Engine_IsNG_Insert(OpName, EngineID, "","");
                        MIS_BASE.Write_FalseGO(OpName, true);
                        MIS_BASE.Write_ConfirmOkGo(OpName, false);
                        Thread.Sleep(1000);
                        MIS_BASE.Write_FalseGO(OpName, false);
                        break;
                    case "OnLineState":
                        //{4：新品MES试pro(为了区分MES上线状态，可以添加这样一个状态)，

                        //3：新品首件MES上线，
                        //2：专机程序运行，MES在线，Mes不管控；
                        //1：下线，
                        //0：正常生产   MES+PLC 以及期管站必须设置为这个状态
                        try
                        {
                            // A value with '&' returns from WebSubmit entirely, not just from this
                            // case.
                            if (WebNum > 1)
                            {
                                return;
                            }
                            int OnLineState = Convert.ToInt32(Text_Web);
                            // Applies any value up to 2 to both the database and the PLC. Higher
                            // values are ignored, and non-numeric text throws into the inner
                            // catch. For example, "2" also sends a notice that MES is masked, and
                            // "0" sends a notice that MES is enabled.
                            if (OnLineState <= 2)
                            {
                                BaseDataSystemMES.IsOnLine_Update(OpName, Text_Web.ToString());
                                MIS_BASE.Write_OnLineState(OpName, Convert.ToInt32(Text_Web));
                                if (OnLineState == 2)
                                    SendMessage.AsyncSendMessage_Notice(OpName, "屏蔽MES！");
                                if (OnLineState == 0)
                                    SendMessage.AsyncSendMessage_Notice(OpName, "启用MES！");
                            }


                        }
                        catch
                        {

                        }

                        break;
                    case "Reset":
                        // Reset, SetMoby and Reset_Engine all run the same SetMoby routine.
                        SetMoby(OpName);
                        break;
                    case "FixAllow":
                        // Writes false before true so the flag goes through a change even when it
                        // was already set.
                        MIS_BASE.Write_FixAllow(OpName, false);
                        MIS_BASE.Write_FixAllow(OpName, true);
                        break;
                    case "IsAutoGetEngineID":
                        if (WebNum > 1)
                        {
                            return;
                        }
                        MIS_BASE.Write_IsAutoGetEngineID(OpName, Convert.ToInt32(Text_Web));

                        break;
                    case "PartPalletGoOver":
                        // Writes the value that was just read back to the PLC, reduced to 1 when
                        // mode is 1 and to 0 for any other mode.
                        MIS_BASE.Read_PartPalletGoOver(OpName, out int mode);
                        if (mode == 1)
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
                        MIS_BASE.Write_RepairUpline_MES(OpName, true);
                        break;
                    case "CancelRepair":
                        break;
                    case "PartPalletCode":
                        break;
                    case "WritePartPalletCode":
                        //写入工装板号
                        if (WebNum > 1)
                        {
                            return;
                        }
                        MIS_BASE.Write_PalletCode(OpName, Convert.ToInt32(Text_Web));
                        break;
                    case "Normal":

                        // Normal and UnNormal are written as a complementary pair, so one is 1 and
                        // the other 0 after either command.
                        MIS_BASE.Write_Normal(OpName, 1);
                        MIS_BASE.Write_UnNormal(OpName, 0);
                        break;
                    case "UnNormal":
                        MIS_BASE.Write_Normal(OpName, 0);
                        MIS_BASE.Write_UnNormal(OpName, 1);
                        break;
                    case "ResetDevice":
                        // One-second reset pulse, the same sequence SetMoby ends with.
                        MIS_BASE.Write_ResetDevice(OpName, true);
                        Thread.Sleep(1000);
                        MIS_BASE.Write_ResetDevice(OpName, false);
                        break;
                    case "IsNeedRepaire":
                        // A value of 1 marks the pallet for repair (pallet info 3), confirms the
                        // pallet update and reruns the engine-type flow from stored data. A value
                        // of 0 confirms the pallet and marks materials verified. Other numbers do
                        // nothing, and non-numeric text throws into the outer catch.
                        if (Convert.ToInt32(Text_Web) == 1)
                        {
                            MIS_BASE.Write_PalletInfo(OpName, 3);
                            MIS_BASE.Write_UpdatePalletOK(OpName, true);
                            IsNeedRepaire_OK(OpName);
                        }
                        else if (Convert.ToInt32(Text_Web) == 0)
                        {
                            MIS_BASE.Write_UpdatePalletOK(OpName, true);
                            MIS_BASE.Write_MaterialVerifyOver(OpName, true);
                        }

                        break;
                    case "ContinueMatch":
                        //继续核对
                        BaseDataSystemMES.QualityVerifyStatus_Hash_Write(OpName, true);
                        break;
                    case "IniSingalToWeb":
                        InitializeSingalToWeb(OpName);
                        break;
                    case "Reset_Engine":
                        SetMoby(OpName);
                        break;
                    case "BackWorkGo":
                        //工位命令
                        //['A27_Z1_1', 'A27_Z2_2', 'A27_Z3', 'A27_Z4', 'A27_Z5', 'A27_Z6', 'A27_Z7', 'A27_Z8', 'A28', 'A29', 'A30', 'A31', 'A32', 'A33', 'A34', 'A35',
                        // 'A47', 'A48', 'A50', 'A51', 'A52', 'A62', 'A66', 'A84', 'A85', 'A86', 'A87', 'J07A07', 'J07A08', 'J07A09', 'J07A10', 'J07A11', 'J07A12', 'J07A13',
                        // 'J07A19', 'J07A20', 'J07A21', 'J07A22', 'J07A23', 'J07A24', 'J07A25', 'J07A26', 'J07A28', 'J07A29', 'J07A33', 'J07A34', 'J07A35', 'J07A36', 'J07A37', 
                        //'J07A39', 'J07A46', '[J07A47', 'J07A50', 'J07A101', 'J07A103', 'J07A106', 'J07A107', 'J07A109', 'J07A111']：
                        //不跳盘，入到返工转台中
                        //其余工站：继续返修流程，跳转到下一工位，可继续做此流程。
                        MIS_BASE.WritePLC(4, OpName, Text_Web);
                        // The target text is written to tag type 4 first. Tag 28 is then pulsed
                        // true for one second so the PLC acts on a value that is already in place.
                        MIS_BASE.WritePLC(28, OpName, true);
                        Thread.Sleep(1000);
                        MIS_BASE.WritePLC(28, OpName, false);
                        break;
                    case "remedyWork":
                        // Expects "failureMode&timeCount". For example, "F1&30" writes 30 to tag
                        // 88 and F1 to tag 77 before tag 30 is set true. A value without '&'
                        // throws on the second index and is logged by the outer catch.
                        string[] strremedyWork = Text_Web.ToString().Split('&');
                        string FailureMode = strremedyWork[0];
                        string TimeCount = strremedyWork[1];
                        MIS_BASE.WritePLC(88, OpName, TimeCount);
                        MIS_BASE.WritePLC(77, OpName, FailureMode);                     
                        MIS_BASE.WritePLC(30, OpName, true);
                        break;
                    case "remedyWorkEnd":
                        // Clears both values and the flag that remedyWork set. Unlike the pulsed
                        // commands, tag 30 stays set from remedyWork until this command arrives.
                        MIS_BASE.WritePLC(77, OpName, 0);
                        MIS_BASE.WritePLC(88, OpName, 0);                      
                        MIS_BASE.WritePLC(30, OpName, false);
                        break;
                    case "closeWebWindow":
                        // Saves the login state under "登陆状态" so that InitializeSingalToWeb can
                        // write it back to tag 54 when the page reloads, then clears tag 54 now.
                        BaseDataSystemMES.Set_TempData(OpName, "登陆状态", Text_Web);
                        MIS_BASE.WritePLC(54, OpName, false);
                        break;
                    case "FaultBackWorkType":
                        MIS_BASE.WritePLC(24, OpName, Text_Web);
                        break;
                    case "SkipDiskBearing":
                        MIS_BASE.WritePLC(32, OpName, true);
                        Thread.Sleep(1000);
                        MIS_BASE.WritePLC(32, OpName, false);
                        break;
                    case "QuitEngineTypeCheck":
                        // Returns rows only when the requested type differs in material. With no
                        // rows nothing is sent or stored.
                        DataTable dt= BaseDataSystemMES.EngineTypeChange(OpName, Text_Web);
                        if (dt.Rows.Count>0)
                        {
                            // The rows are serialized to JSON once. That same JSON is sent to the
                            // page and stored as the station's EngineType, while the stored
                            // EngineID is cleared to "".
                            string OrderForm = JsonConvert.SerializeObject(dt);
                            string responseData = "MES|MaterialList_Dif_Resources|" + OpName + "|" + OrderForm;
                            SendMessage.AsyncSendMessage(responseData);
                            BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, MobyTagType.EngineType, OrderForm);
                            BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, MobyTagType.EngineID, "");
                            SendMessageFun.SendMessage("5", "1", OpName);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any failure in the web commands, such as a conversion of non-numeric text, is
                // logged once under "Fun1061" and the command is dropped.
                MisDataSaveDate.FuntionMesRead.Alarm_SystemError("Fun1061", ex);
            }
        }



        private void SetMoby(string OpName)
        {
            try
            {
                // Clears the PLC's MES data for the station before ending the engine-type process
                // in the database, so later reads start from an empty state.
                MIS_BASE.Write_ClearMesMoby(OpName);
                BaseDataSystemMES.MesServer_Process_EngineTypeOver(OpName);
                // Uses this class's own Sendmessage, so "513" with "1111" sends ShowMoby,
                // ProcessList and PicShow, each with value "1".
                Sendmessage("513", "1111", OpName);
                string OrderForm_;
                int a;
                string EngineType_;
                string EngineID_;
                string CraftPictureID_;
                int LineCount;
                string PartPallet_Code;
                // Only EngineID_ from this read is used below, to look up back-work data for the
                // engine.
                bizFacade.MES.Moby_Select(OpName, out OrderForm_, out a, out EngineType_, out EngineID_, out CraftPictureID_, out LineCount, out PartPallet_Code);
                //获取返修工站等信息
                DataTable dtDT = new DataTable();
                dtDT = BaseDataSystemMES.Get_BackWorkData(EngineID_);
                if (dtDT.Rows.Count > 0)
                {
                    string SwitchStationNumber = dtDT.Rows[0]["工位号"].ToString();
                    MesWebFun_base.MesWebFun_base mesfun = new MesWebFun_base.MesWebFun_base();
                    //获取物料
                    string strMaterialList_Resources = mesfun.ProcessRequest("MaterialList", SwitchStationNumber);
                    string sendmessgae = "MES|MaterialList_Resources|" + OpName + "|" + strMaterialList_Resources;
                    SendMessage.AsyncSendMessage(sendmessgae);
                    //获取工艺
                    string strPicShow_Resources = mesfun.ProcessRequest("PictureShow", SwitchStationNumber);
                    sendmessgae = "MES|PicShow_Resources|" + OpName + "|" + strPicShow_Resources;
                    SendMessage.AsyncSendMessage(sendmessgae);
                }
                // Ends with a one-second reset pulse. Any exception before this point skips the
                // pulse, and the empty catch hides the error.
                MIS_BASE.Write_ResetDevice(OpName, true);
                Thread.Sleep(1000);
                MIS_BASE.Write_ResetDevice(OpName, false);
            }
            catch
            {
            }
        }



        /// <summary>
        /// 初始化信号点
        /// </summary>
        /// <param name="Opname"></param>
        private void InitializeSingalToWeb(string Opname)
        {
            #region basetagvalue

            
            // Reads the four PLC flags first. Each one is later sent to the page only when it is
            // true, so a page that reloads keeps its default for false flags.
            bool workStart;
            MIS_BASE.Read_WorkStart(Opname, out workStart);
            bool FixAllow;
            MIS_BASE.Read_FixAllow(Opname, out FixAllow);
            bool EngineTypeGetOverPLC;
            MIS_BASE.Read_EngineGetOver_PLC(Opname, out EngineTypeGetOverPLC);
            bool MaterialVerifyOver;
            MIS_BASE.Read_MaterialVerifyOver(Opname, out MaterialVerifyOver);

            DataTable dt = null;
            // Restores the stored login state to tag 54, using column "数值" of the first row when
            // any row exists.
            BaseDataSystemMES.Get_TempData(Opname, "登陆状态", ref dt);
            if (dt.Rows.Count > 0) MIS_BASE.WritePLC(54, Opname, dt.Rows[0]["数值"]);
            // "135" with "1111" sends ProcessList, PicShow and ShowMoby, each with value "1".
            Sendmessage("135", "1111", Opname);

            string ik;
            // Same status rule as the tag 63 case in FunWork: 0 reports "0" and any other number
            // reports "1".
            MIS_BASE.Read_TagTypeID(63, Opname, out ik);

            if (Convert.ToInt32(ik) == 0)
            {
                SendMessageFun.SendInfomation("PlcStatus", "0", Opname);
            }
            else
            {
                SendMessageFun.SendInfomation("PlcStatus", "1", Opname);
            }
                        
            string RepairStatus = MIS_BASE.ReadPLC(40, Opname).ToString();




            string CodeNumber;
            MIS_BASE.Read_TagTypeID(125, Opname, out CodeNumber);
                           
            // Counts of "0" are not sent, so the page keeps its own default for them.
            if (CodeNumber != "0")
            {
                SendMessageFun.SendInfomation("CodeNumber", CodeNumber, Opname);
            }
            string CodeNumberWorkNumber;
            MIS_BASE.Read_TagTypeID(126, Opname, out CodeNumberWorkNumber);
            if (CodeNumberWorkNumber!="0")
            {
                SendMessageFun.SendInfomation("CodeNumberWorkNumber", CodeNumberWorkNumber, Opname);
            }




            if (workStart)
            {
                SendInfomation("WorkStart", Convert.ToString(Convert.ToInt32(workStart)), Opname);
            }
            if (FixAllow)
            {
                SendInfomation("FixAllow", Convert.ToString(Convert.ToInt32(FixAllow)), Opname);
            }
            if (MaterialVerifyOver)
            {
                SendInfomation("MaterialVerifyOver", Convert.ToString(Convert.ToInt32(MaterialVerifyOver)), Opname);
            }
            // When the engine type has been received, the page also gets the material list flag
            // (digit 2 with "1") and the current quality curve, the same data MesSaveNowData
            // pushes.
            if (EngineTypeGetOverPLC)
            {

                SendInfomation("EngineTypeGetOverPLC", Convert.ToString(Convert.ToInt32(EngineTypeGetOverPLC)), Opname);
                Sendmessage("2", "1111", Opname);
                string QualityCurve = MisDataSaveDateMesRead.Funtion.GetRealTimeQualityData(Opname);
                SendMessage.AsyncSendMessage("MES|ShowTimelyQuality_Resources|" + Opname + "|" + QualityCurve);
            }
            #endregion

            // Alarm configuration is sent last, after the flags and resources.
            InitAlarm(Opname);
        }
        /// <summary>
        /// 这个跟前端打印报警的事情  相关的报警配置 发送相关 消息
        /// </summary>
        /// <param name="Opname"></param>
        private void InitAlarm(string Opname)
        {
            Hashtable hsm_Alarm = null;
            // The hashtable is filled through the ref parameter. Each key and value pair is sent
            // as one alarm message, in hashtable order.
            MisDataSaveDate.FuntionMesRead.Alarm_InitAlarm_Send(Opname, ref hsm_Alarm);
            foreach (DictionaryEntry dr in hsm_Alarm)
            {
                string key = dr.Key.ToString();
                string value = dr.Value.ToString();

                MisDataSaveDate.FuntionMesRead.Send_AlarmMsg(key, value);
            }
        }

        /**
         * 品质
         * @param e
         */
        private void IsOk(object e)
        {
            try
            {
                CustomeEvetnArgs en = (CustomeEvetnArgs)e;
                string OpName = Convert.ToString(en.OpName);

                int tagvalue = Convert.ToInt32(en.TagValue);
                int QualityMask;




                // Any mask other than 1 is reported as 0. For example, a PLC value of 2 becomes
                // "MES|QualityMask|OP10|0".
                MIS_BASE.Read_QualityMask(OpName, out QualityMask);
                if (QualityMask == 1)
                {
                    QualityMask = 1;
                }
                else
                {
                    QualityMask = 0;
                }

                string responseData = "MES|QualityMask|" + OpName + "|" + QualityMask.ToString();
                SendMessage.AsyncSendMessage(responseData);

            }
            catch (Exception)
            {

            }
        }

        /**
        * 开始工作按钮
        * @param e
        */
        private void WorkStart(object e)
        {

            try
            {
                string DataDate;
                CustomeEvetnArgs en = (CustomeEvetnArgs)e;
                string OpName = Convert.ToString(en.OpName);

                int tagvalue = Convert.ToInt32(en.TagValue);
                // A positive value means the station started. It loads the MES order and writes
                // engine data and the recipe to the PLC. A 0 means it stopped, and the station's
                // MES flags are cleared.
                if (tagvalue > 0)
                {
                    // The start time is stored before the order lookup, so it is recorded even
                    // when no order row exists.
                    bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, MobyTagType.WorkStartIn,DateTime.Now.ToString());
                    DataTable dt = bizFacade.BaseDataSystemMES.DownOrderToOpNameMobyList(OpName, 0);
                    if (dt != null)
                    {
                        // Clears tags 73 to 75 whenever a table comes back, even when it has no
                        // rows.
                        MIS_BASE.WritePLC(73, OpName, "");
                        MIS_BASE.WritePLC(74, OpName, "");
                        MIS_BASE.WritePLC(75, OpName, "");
                        int EngineTypeID_MES;
                        if (dt.Rows.Count > 0)
                        {
                            // Uses the first order row only. Its type ID and recipe number must be
                            // numeric or Convert.ToInt32 throws, and the exception is swallowed
                            // below with no PLC write done.
                            EngineTypeID_MES = Convert.ToInt32(dt.Rows[0][MobyTagType.EngineTypeID_MES]);

                            string EngineType_MES = dt.Rows[0][MobyTagType.EngineType_MES].ToString();
                            string OrderForm_MES = dt.Rows[0][MobyTagType.OrderForm_MES].ToString();
                            int PLCRcipe = Convert.ToInt32(dt.Rows[0][MobyTagType.PLCRcipe]);
                            // Builds a generated engine ID from the current time and the type. The
                            // timestamp "yyyy-MM-dd HH:mm:ss" with '-', ' ' and ':' removed gives
                            // 14 digits, and the engine type is appended after '_'.
                            DataDate= System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss").Replace("-", "").Replace(" ", "").Replace(":", "");
                            DataDate = DataDate + "_" + EngineType_MES;
                            MIS_BASE.Write_EngineTypeID_MES(OpName, EngineTypeID_MES);
                            MIS_BASE.Write_EngineType_MES(OpName, EngineType_MES);
                            MIS_BASE.Write_EngineID_MES(OpName, DataDate);
                            MIS_BASE.Write_OrderForm_MES(OpName, OrderForm_MES);

                            // The generated engine ID is also stored in the station's MOBY record,
                            // so the database and the PLC carry the same value.
                            bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, MobyTagType.EngineID_MES, DataDate);
                            byte[] array;
                            string strMes;
                            // The recipe bytes chosen by the order's recipe number are decoded as
                            // ASCII and written to tag type 94 as text.
                            bizFacade.BaseDataSystemMES.PLCRcipeByOpName(OpName,out array,out strMes,PLCRcipe);
                            DtWebApi.ReadWritePLC.Write_TagValueByTagTypeID("94", OpName, Encoding.ASCII.GetString(array));
                            // EngineTypeGetOver_MES is set last, after every engine field and the
                            // recipe have been written.
                            MIS_BASE.Write_EngineTypeGetOver_MES(OpName, true);

                        }
                    }
                    return;
                }
                else
                {
                    // Stores the stop time, then resets the read, confirm, fix, engine-type and
                    // material flags and tags 4, 33, 34 and 24 so the next start begins from a
                    // cleared state.
                    bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, MobyTagType.WorkStartOut, DateTime.Now.ToString());
                    MIS_BASE.Write_MesReadOver(OpName, false);
                    MIS_BASE.Write_ConfirmOkGo(OpName, false);
                    MIS_BASE.Write_FixAllow(OpName, false);
                    MIS_BASE.Write_ConfirmOkGo(OpName, false);
                    MIS_BASE.Write_EngineTypeGetOver_MES(OpName, false);
                    MIS_BASE.Write_MaterialVerifyOver(OpName, false);
                    MIS_BASE.WritePLC(4, OpName, "");
                    MIS_BASE.WritePLC(33, OpName, false);
                    MIS_BASE.WritePLC(34, OpName, false);
                    MIS_BASE.WritePLC(24, OpName, 0);
                }
            }
            catch (Exception ex)
            {

            }
        }




    }
}
