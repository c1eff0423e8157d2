/*
 * Receives workstation command strings and reacts by reading and writing PLC tags, calling
 * bizFacade database procedures and pushing "MES|command|station|value" messages to the station
 * display. FunWork is the single entry point: under a lock it splits the text and hands BarCode,
 * WEB and PLC commands to fun_ methods, which queue the real handler on the thread pool, so
 * handlers run concurrently and outside the lock. Handlers coordinate through PLC flags such as
 * fix-allow, MES-read-over and material-verify-over, which later handlers or web commands set,
 * pulse or clear. A cycle runs from engine-type arrival through barcode scan, MES read and
 * confirm, and ends when WorkStart falls and the flags are cleared.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Data;
using Newtonsoft.Json;
using DoWhatPlc;

using bizFacade;
using MesServerWork;
using MisDataSaveDate;
using MesServerFunctions;
using MisDataSaveDateMesRead;

namespace MesServerFunctions
{
    public class FunctionMES
    {
        /// <summary>
        /// Guards FunWork only; the handlers it queues run on pool threads after the lock is
        /// released, so two events for the same station can still overlap.
        /// </summary>
        object lockFunWork = new object();

        /// <summary>
        /// Loads the engine type into the station. When EngineTypeChange returns rows, it pushes
        /// them as JSON. It then stores the five part values in the station's MOBY record and marks
        /// the process. Finally it reads the quality mask and repair step back from the PLC and
        /// tells the operator to scan the front-shell code. Called from the engine-type event, from
        /// a twoWork web reply and from a repair re-judge.
        /// </summary>
        private void EngineTypeGetOver_PLC_Work(string OpName, int EngineTypeID, string EngineType, string EngineID, int PartPallet_Code, string OrderForm)
        {
            int Stepp = 0;

            int Quality = 1;


            //设置发动机
            DataTable dt = bizFacade.BaseDataSystemMES.EngineTypeChange(OpName, EngineType);
            if (dt.Rows.Count > 0)
            {
                // Json.NET serializes the whole table as an array of row objects, one per DataRow,
                // sent as the MaterialList_Dif_Resources payload.
                string Str = JsonConvert.SerializeObject(dt);

                string Message = "MES|MaterialList_Dif_Resources|" + OpName + "|" + Str;

                SendMessage.AsyncSendMessage(Message);

                //科都警示
                if (EngineTypeID == 4 || EngineTypeID == 8)
                {
                    // Extra check only for engine type IDs 4 and 8; row 0 is read without a count
                    // check, so an empty result throws out to the caller's catch.
                    DataTable dt_MA020_KeDu = bizFacade.BaseDataSystemMES.EngineTypeChange_MA020_KeDu(OpName, EngineType);

                    if (Convert.ToInt32(dt_MA020_KeDu.Rows[0]["result"]) != 1)
                    {
                        // On a failed check, the station's tag 70 is raised and the returned msg
                        // is shown in a tip box; processing still continues below.
                        MesServerWork.MIS_BASE.WritePLC(70, OpName, true);
                        string Message_KeDu = "MES|ShowTipBox|" + OpName + "|" + dt_MA020_KeDu.Rows[0]["msg"].ToString();
                        SendMessage.AsyncSendMessage(Message_KeDu);
                    }
                }
            }


            // The five values are stored one tag at a time; IsNeedRepaire_OK reads them back with
            // OpName_MIS_Moby_Select to replay this method.
            bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.EngineTypeID, EngineTypeID.ToString());
            bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.EngineType, EngineType);
            bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.EngineID, EngineID);
            bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.OrderForm, OrderForm);
            bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.PartPallet_Code, PartPallet_Code.ToString());

            bizFacade.BaseDataSystemMES.MesServer_Process_EngineTypeOverBQ(OpName);

            SendMessageFun.SendMessage("123", "111", OpName);


            {

                // Both reads overwrite the initial values of Quality and Stepp through their out
                // parameters; the results are forwarded unchanged as QualityMask and
                // RepairPartStatusPLC.
                MIS_BASE.Read_PalletInfo(OpName, out Quality);

                MIS_BASE.Read_RepairStatus_PLC(OpName, out Stepp);//读 返修步骤

                SendMessageFun.SendInfomation("QualityMask", Convert.ToString(Quality), OpName);
                //返修步骤
                SendMessageFun.SendInfomation("RepairPartStatusPLC", Convert.ToString(Stepp), OpName);

                if (Quality == 2)
                {

                }
            }
            SendMessageFun.AsyncSendMessage_Notice(OpName, "工件到位，请扫描前壳码进行工作！");

        }


        /// <summary>
        /// Replays the engine-type load from the values saved in the MOBY record; used by the
        /// IsNeedRepaire web command with value 1. PartPallet_Code goes through Convert.ToInt32, so
        /// a stored non-numeric code throws FormatException to WebSubmit's catch, while null
        /// becomes 0.
        /// </summary>
        private void IsNeedRepaire_OK(string OpName)
        {
            string OrderForm = "";

            int EngineTypeID;
            string EngineType = "";
            string EngineID = "";
            string PartPallet_Code = "";
            int TTTMM;
            string TTMM = "";
            bizFacade.BaseDataSystemMES.OpName_MIS_Moby_Select(OpName, out OrderForm, out EngineTypeID, out EngineType, out EngineID, out PartPallet_Code, out TTTMM, out TTMM);

            EngineTypeGetOver_PLC_Work(OpName, EngineTypeID, EngineType, EngineID, Convert.ToInt32(PartPallet_Code), OrderForm);
        }

        /// <summary>
        /// Sends one display message per character of MessageNumm, pairing character i with
        /// Value[i] as its value. Value must be at least as long as MessageNumm, or indexing
        /// throws. Example: ("24","11") sends MaterialList|1 then OrderFormList|1; extra characters
        /// in Value are ignored.
        /// </summary>
        private void Sendmessage(string MessageNumm, string Value, string OpName)
        {
            for (int i = 0; i < MessageNumm.Length; i++)
            {

                Sendmessage(MessageNumm[i], Value[i].ToString(), OpName);

            }
        }

        /// <summary>
        /// Maps a single command code to its MES message: '1' to '7', '9' and 'a' each pick a
        /// command name, while '8' and any other character send nothing and return the empty
        /// string. The returned string is what asyncSendMessage gave back, for the cases that keep
        /// it.
        /// </summary>
        private string Sendmessage(char Num, string Value, string OpName)
        {

            string Message;
            string SendMes = "";
            switch (Num)
            {
                case '1':

                    Message = "MES|ProcessList|" + OpName + "|" + Value;

                    SendMes = AsyncSendMessage(Message);

                    break;


                case '2':

                    Message = "MES|MaterialList|" + OpName + "|" + Value;

                    SendMes = AsyncSendMessage(Message);

                    break;

                case '3':

                    Message = "MES|PicShow|" + OpName + "|" + Value;

                    SendMes = AsyncSendMessage(Message);

                    break;


                case '4':

                    Message = "MES|OrderFormList|" + OpName + "|" + Value;

                    AsyncSendMessage(Message);

                    break;

                case '5':

                    Message = "MES|ShowMoby|" + OpName + "|" + Value;

                    SendMes = AsyncSendMessage(Message);

                    break;

                case '6':

                    Message = "MES|MaterialCheckPosition|" + OpName + "|" + Value;

                    SendMes = AsyncSendMessage(Message);

                    break;

                case '7':

                    Message = "MES|WorkStart|" + OpName + "|" + Value;

                    SendMes = AsyncSendMessage(Message);

                    break;


                case '8':

                    break;

                case '9':

                    Message = "MES|ConfirmOkGo|" + OpName + "|" + Value;

                    SendMes = AsyncSendMessage(Message);
                    break;



                case 'a':

                    Message = "MES|FixAllow|" + OpName + "|" + Value;

                    SendMes = AsyncSendMessage(Message);

                    break;
            }
            return SendMes;
        }

        /// <summary>
        /// Builds the message form used throughout: "MES|" + command + "|" + station + "|" + value,
        /// so ("PlcStatus","1","OP10") gives "MES|PlcStatus|OP10|1".
        /// </summary>
        private string SendInfomation(string Command, string Value, string OpName)
        {
            string Message = "";

            Message = "MES|" + Command + "|" + OpName + "|" + Value;

            return AsyncSendMessage(Message);
        }

        /// <summary>
        /// Only a value of 0 triggers the count. OpNameCount_New returns the OK and NG totals,
        /// which are sent as "OK&amp;NG", such as "12&amp;3"; any failure is swallowed.
        /// </summary>
        private  void SendActuallyCount(string OpName, int tagValue)
        {
            if (tagValue == 0)
            {
                try
                {
                    int OK = 0;
                    int NG = 0;
                    bizFacade.BaseDataSystemMES.OpNameCount_New(OpName, out OK, out NG);

                    string Message = "MES|ActuallyCount|" + OpName + "|" + OK.ToString() + "&" + NG.ToString();
                    AsyncSendMessage(Message);
                }
                catch (Exception ex)
                {
                }
            }
        }

        /// <summary>
        /// 解析收取的数据，执行相应的方法
        /// </summary>
        /// <param name="recData">数据</param>
        public void FunWork(string recData)
        {
            lock (lockFunWork)
            {
                //解析工控机发送过来的指令为
                List<string> cmdAyyar = MessageText.GetCmdStringList(recData);
                // Entries are taken by position: 0 flag, 1 source, 2 station, 3 text. A list
                // shorter than four throws ArgumentOutOfRangeException out of FunWork, which has
                // no catch of its own.
                string cmdFlag = cmdAyyar[0].ToString();
                string cmdOpName = cmdAyyar[2].ToString();
                string cmdText = cmdAyyar[3].ToString();
                string cmdFrom = cmdAyyar[1].ToString();
                CustomeEvetnArgs EventArgs = new CustomeEvetnArgs();

                switch (cmdFlag)
                {
                    case "BarCode":

                        EventArgs.OpName = cmdOpName;
                        EventArgs.TagValue = cmdText;

                        fun_Barcode(EventArgs);

                        break;

                    case "WEB":
                        EventArgs.OpName = cmdOpName;
                        // Web commands keep both parts as "source|text"; WebSubmit splits them
                        // again, so the source becomes the command name and the text its value.
                        EventArgs.TagValue = cmdFrom + "|" + cmdText;

                        fun_WebSubmit(EventArgs);

                        break;

                    case "PLC":

                        // For PLC events the whole argument object, including TagTypeCodeID and
                        // TagID, comes from the JSON text and replaces the object made above.
                        EventArgs = JsonConvert.DeserializeObject<CustomeEvetnArgs>(cmdText);
                        // Boolean tags become "1" or "0" so handlers can Convert.ToInt32 them: a
                        // JSON true gives "True", lowercased to "true", stored as "1". Other
                        // values keep their string form.
                        switch (EventArgs.TagValue.ToString().ToLower())
                        {
                            case "false":
                                var TagValue2 = "0";
                                EventArgs.TagValue = TagValue2;
                                break;
                            case "true":
                                var TagValue1 = "1";
                                EventArgs.TagValue = TagValue1;
                                break;
                            default:
                                var TagValue = EventArgs.TagValue.ToString();
                                EventArgs.TagValue = TagValue;
                                break;
                        }
                        // The tag type code chooses the handler, and unknown codes are ignored.
                        // Codes 63, 125 and 126 are answered inline rather than on the pool.
                        switch (EventArgs.TagTypeCodeID.ToString())
                        {
                            case "2":

                                fun_WorkStart(EventArgs);

                                break;
                            case "3":

                                WorkStartOutSide(EventArgs);

                                break;

                            case "19":

                                fun_MesRead(EventArgs);

                                break;

                            case "20":

                                fun_MesReadOver(EventArgs);

                                break;

                            case "22":
                                fun_IsOk(EventArgs);

                                break;

                            case "44":

                                fun_EngineTypeGetOverPLC(EventArgs);

                                break;

                            case "51":

                                fun_ConfirmOkGo(EventArgs);

                                break;

                            case "8":
                                fun_FalseGo(EventArgs);

                                break;

                            case "65":
                                fun_MesSaveNowData(EventArgs);

                                break;

                            case "63":
                                string TagValue111 = "";
                                // Tag 63 is read fresh from the PLC rather than taken from the
                                // event, and reduced to PlcStatus 0 or 1; a non-numeric reading
                                // throws out of FunWork.
                                MesServerWork.MIS_BASE.Read_TagTypeID(63, cmdOpName, out TagValue111);
                                if (Convert.ToInt32(TagValue111) == 0)
                                {
                                    SendMessageFun.SendInfomation("PlcStatus", "0", cmdOpName);
                                }
                                else
                                {
                                    SendMessageFun.SendInfomation("PlcStatus", "1", cmdOpName);
                                }
                                break;

                            case "125":
                                // Codes 125 and 126 forward the event value directly;
                                // InitializeSingalToWeb reads the same tags when a page
                                // initializes.
                                SendMessageFun.SendInfomation("CodeNumber", EventArgs.TagValue.ToString(), cmdOpName);
                                break;
                            case "126":
                                SendMessageFun.SendInfomation("CodeNumberWorkNumber", EventArgs.TagValue.ToString(), cmdOpName);
                                break;

                        }
                        break;



                }

            }

        }



        //条码扫描事件
        public void fun_Barcode(CustomeEvetnArgs e)
        {
            // Each fun_ method only queues its handler with the event object as state and returns
            // at once, so errors inside handlers never reach FunWork.
            ThreadPool.QueueUserWorkItem(new WaitCallback(Barcode), e);
        }
        //机型获取完成

        public void fun_EngineTypeGetOverPLC(CustomeEvetnArgs e)
        {
          ThreadPool.QueueUserWorkItem(new WaitCallback(EngineTypeGetOver_PLC), e);

        }
        //发送心跳

        public void fun_HeartBeatMIS(CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(HeartBeat), e);
        }

        //服务器确认OK，通知PLC执行

        public void fun_ConfirmOkGo(CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(ConfirmOkGo), e);
        }

        //服务器确认NG，通知PLC执行
        public void fun_FalseGo(CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(FalseGO), e);
        }

        //MES允许读值

        public void fun_MesRead(CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(MesRead), e);

        }

        //MES读值完成发出信号
        public void fun_MesReadOver(CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(MesReadOver), e);
        }



        //WorkStart信息
        public void fun_WorkStart(CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(WorkStart), e);
        }


        /// <summary>
        /// 服务器接收网页信息
        /// </summary>
        /// <param name="e"></param>
        public void fun_WebSubmit(CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(WebSubmit), e);
        }


        /// <summary>
        /// 服务器保存实时数据
        /// </summary>
        /// <param name="e"></param>
        public void fun_MesSaveNowData(CustomeEvetnArgs e)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(MesSaveNowData), e);
        }




        //文件图片处理完成信号  ok                         

        public void fun_IsOk(CustomeEvetnArgs e)
        {


            ThreadPool.QueueUserWorkItem(new WaitCallback(IsOk), e);

        }


        /// <summary>
        /// Every message sent through this class's own helpers goes out via
        /// MIS_BASE.asyncSendMessage, and its return string is passed back.
        /// </summary>
        private string AsyncSendMessage(string Message)
        {
            return MesServerWork.MIS_BASE.asyncSendMessage(Message);
        }


        /// <summary>
        /// 发送消息通知到工位
        /// </summary>
        /// <param name="opname"></param>
        /// <param name="notice"></param>
        private void AsyncSendMessage_Notice(string opname, string notice)
        {
            // Stores the notice text in the database first; the message itself carries only the
            // value 1.
            bizFacade.BaseDataSystemMES.Web_Notice_Insert(opname, notice);
            string Message = "MES|Notice|" + opname + "|1";
            MesServerWork.MIS_BASE.asyncSendMessage(Message);
        }


        /// <summary>
        /// 发送信息到Mark
        /// </summary>
        /// <param name="Message"></param>
        private void asyncSendMessageToMark(string Message)
        {

            string SendMessageToMark = Message;


        }


        /// <summary>
        /// 发送信息到LED
        /// </summary>
        /// <param name="Message"></param>
        private void asyncSendMessageLED(string OpName)
        {

            string SendMessageToMark = "MIS|" + OpName + "|0|1";


        }





        /// <summary>
        /// Handles a front-shell barcode from a scanner or the web page. Gates run in order, and
        /// each failure returns early: allow-work check, engine-type-arrived flag, length, and for
        /// engine types 2 and 4 the separator format. The code is then checked and bound to the
        /// pallet in the database. On success, fix-allow and tag 64 are raised. Failures of the
        /// early gates are recorded through Check_BarCodeNGTemp with mode 1.
        /// </summary>
        public void Barcode(object e)
        {

            try
            {
                CustomeEvetnArgs EventArgs = (CustomeEvetnArgs)e;

                string OpName = Convert.ToString(EventArgs.OpName);
                string DataMatrix = Convert.ToString(EventArgs.TagValue);




                // Echoed to the display before any checks, so rejected codes are shown too.
                SendMessageFun.SendInfomation("BarCodeData", DataMatrix, OpName);




                string Message = "";



                bool BadScan = false;

                //条码校验异常
                DataTable dtAllowWork = bizFacade.BaseDataSystemMES.OpNameIsAllowWork(OpName);
                // A prompt type of 3 in the first row blocks the scan and shows the prompt text;
                // row 0 is read without a count check.
                if (Convert.ToInt32(dtAllowWork.Rows[0]["提示类型"]) == 3)
                {
                    SendMessageFun.SendInfomation("ShowTipBox", dtAllowWork.Rows[0]["提示文本"].ToString(), OpName);

                    return;
                }

                //PLC是否给弹号
                bool RealGetPart;
                MIS_BASE.Read_EngineGetOver_PLC(OpName, out RealGetPart);
                if (!RealGetPart)
                {
                    SendMessageFun.AsyncSendMessage_Notice(OpName, "PLC未传递机型");
                    // Mode 1 records a failed scan, and a true result adds a tip box about
                    // repeated scan failures; mode 2 is used after a successful bind.
                    BadScan = bizFacade.BaseDataSystemMES.Check_BarCodeNGTemp(OpName, 1);
                    if (BadScan) SendMessageFun.SendInfomation("ShowTipBox", "多次扫描条码失败，请检查扫码位置是否正确！", OpName);
                    return;
                }


                // Codes of five characters or fewer are rejected; the length test already covers
                // the empty string.
                if (DataMatrix == "" || DataMatrix.Length <= 5)
                {
                    SendMessageFun.AsyncSendMessage_Notice(OpName, "前壳码内容不能为空,请重试");
                    BadScan = bizFacade.BaseDataSystemMES.Check_BarCodeNGTemp(OpName, 1);
                    if (BadScan) SendMessageFun.SendInfomation("ShowTipBox", "多次扫描条码失败，请检查扫码位置是否正确！", OpName);
                    return;
                }
                else
                {
                    //中重技前壳码限制
                    int EngineTypeID;
                    MIS_BASE.Read_EngineTypeID(OpName, out EngineTypeID);
                    if (EngineTypeID == 2 || EngineTypeID == 4)
                    {
                        // For these types the code must contain at least two of one separator:
                        // ASCII ';', full-width '；' or '*'. "A;B;C" splits into 3 and passes;
                        // "A;B" splits into 2 and, with no other separator repeated, is rejected.
                        if (DataMatrix.Split(';').Length <= 2 && DataMatrix.Split('；').Length <= 2 && DataMatrix.Split('*').Length <= 2)
                        {
                            SendMessageFun.AsyncSendMessage_Notice(OpName, "请扫描正确的前壳码");
                            BadScan = bizFacade.BaseDataSystemMES.Check_BarCodeNGTemp(OpName, 1);
                            if (BadScan) SendMessageFun.SendInfomation("ShowTipBox", "多次扫描条码失败，请检查扫码位置是否正确！", OpName);
                            return;
                        }
                    }
                }


                // Order form, pallet and engine type come straight from PLC tags 39, 10 and 11 at
                // scan time, not from the MOBY record.
                string OrderForm = MIS_BASE.ReadPLC(39, OpName).ToString();
                string PartPallt = MIS_BASE.ReadPLC(10, OpName).ToString();
                string EngineType = MIS_BASE.ReadPLC(11, OpName).ToString();



                DataTable datable = bizFacade.BaseDataSystemMES.BusPartLine_BarCodeCheck(PartPallt, DataMatrix, OpName);

                // On a check failure, the database msg and the four values are joined with '&' for
                // BarCodeCheckNG, and tag 35 is raised; the web commands barCodeCheckNGEnd and
                // barCodeCheckNGReset clear it.
                if (Convert.ToInt32(datable.Rows[0]["result"]) != 1)
                {

                    SendMessageFun.SendInfomation("BarCodeCheckNG", datable.Rows[0]["msg"].ToString() + "&" + PartPallt + "&" + DataMatrix + "&" + OrderForm + "&" + EngineType, OpName);
                    MIS_BASE.WritePLC(35, OpName, true);
                    return;

                }

                // The code is stored as station temp data before the bind is attempted, so it
                // stays stored even if BusPartLine_Add reports failure.
                bizFacade.BaseDataSystemMES.Set_TempData(OpName, "码值", DataMatrix);

                DataTable dt = bizFacade.BaseDataSystemMES.BusPartLine_Add(PartPallt, DataMatrix, OpName, OrderForm, EngineType);
                // A failed bind reports BarCodeCheckNG and stops without raising tag 35.
                if (Convert.ToInt32(dt.Rows[0]["result"]) != 1)
                {
                    SendMessageFun.SendInfomation("BarCodeCheckNG", datable.Rows[0]["msg"].ToString() + "&" + PartPallt + "&" + DataMatrix + "&" + OrderForm + "&" + EngineType, OpName);
                    return;
                }

                // Success path: fix-allow and tag 64 go high together, the same pair that
                // barCodeCheckNGEnd writes when an operator overrides a failed check.
                MIS_BASE.Write_FixAllow(OpName, true);
                MIS_BASE.WritePLC(64, OpName, true);
                SendMessageFun.AsyncSendMessage_Notice(OpName, "前壳扫码完成，请开始工作");
                bizFacade.BaseDataSystemMES.Check_BarCodeNGTemp(OpName, 2);

                SendMessageFun.SendInfomation("BindRecordRefresh", "1", OpName);
            }
            catch (Exception ex)
            {
                // Errors are logged with the event object and code 4; the engine-type and MES-read
                // handlers log with 2 and 3.
                MisDataSaveDate.FuntionMesRead.Alarm_SaveFileLog4Error(4, e, @"Fun1054", ex);
            }
        }


        //复位信号
        private void ConfirmOkGo(object e)
        {
            // Runs when PLC tag 51 reports 1: records the material check with value 1, refreshes
            // MaterialList and OrderFormList, then sets material-verify-over. Any other value does
            // nothing, and errors are dropped without logging.
            try
            {
                CustomeEvetnArgs EventArgs = (CustomeEvetnArgs)e;

                string OpName = Convert.ToString(EventArgs.OpName);

                int TagValue = Convert.ToInt32(EventArgs.TagValue);

                if (TagValue == 1)
                {
                    bizFacade.BaseDataSystemMES.Material_Insert(OpName, 1);

                    Sendmessage("24", "11", OpName);

                    MesServerWork.MIS_BASE.Write_MaterialVerifyOver(OpName, true);
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Engine-type-arrived event (tag 44), acting only on value 1. The station must be allowed
        /// to work, and the PLC values must be present. A rework part raises tag 33 and stops. A
        /// part the database reports as a second pass drops fix-allow and sends Engine_Is_TwoWork;
        /// the page's twoWork or twoWorkSkip reply continues in WebSubmit. Any other part is loaded
        /// at once.
        /// </summary>
        private void EngineTypeGetOver_PLC(object e)
        {
            try
            {
                CustomeEvetnArgs EventArgs = (CustomeEvetnArgs)e;

                string OpName = Convert.ToString(EventArgs.OpName);

                int TagValue = Convert.ToInt32(EventArgs.TagValue);


                if (TagValue == 1)
                {

                    int TTT;
                    string OrderForm;
                    string TTTMM;
                    int TTTMMM;
                    string EngineType;

                    MesServerWork.MIS_BASE.GetEngineTypeFromPLC(OpName, out TTT, out EngineType, out OrderForm, out TTTMMM, out TTTMM);



                    //条码校验异常
                    DataTable dtAllowWork = bizFacade.BaseDataSystemMES.OpNameIsAllowWork(OpName);
                    if (Convert.ToInt32(dtAllowWork.Rows[0]["提示类型"]) == 3)
                    {
                        SendMessageFun.SendInfomation("ShowTipBox", dtAllowWork.Rows[0]["提示文本"].ToString(), OpName);

                        return;
                    }

                    // A zero type ID or any empty string stops here with a notice, and nothing is
                    // stored.
                    if (TTT > 0 && OrderForm.Length > 0 && EngineType.Length > 0 && TTTMM.Length > 0)
                    {


                        // ShowMoby is sent before the rework check, so the display updates even
                        // for parts that stop below.
                        SendMessage.ShowMoby(OpName, 1);

                        DataTable dt = bizFacade.BaseDataSystemMES.Get_IsBackWork(OpName, OrderForm);

                        if (dt.Rows[0]["result"].ToString() == "1")
                        {
                            MesServerWork.MIS_BASE.WritePLC(33, OpName, true);

                            string Message;

                            Message = "MES|ShowTipBox|" + OpName + "|该工件为返工工件！";

                            SendMessage.AsyncSendMessage(Message);
                            return;
                        }
                        else
                        {

                            DataTable dtEngineIsTwoWork = bizFacade.BaseDataSystemMES.EngineIsTwoWork(OpName, TTTMM, OrderForm);
                            if (dtEngineIsTwoWork.Rows[0]["result"].ToString() == "1")
                            {

                                MesServerWork.MIS_BASE.Write_FixAllow(OpName, false);

                                string Message = "MES|Engine_Is_TwoWork|" + OpName + "|1";

                                SendMessage.AsyncSendMessage(Message);
                            }
                            else
                            {
                                EngineTypeGetOver_PLC_Work(OpName, TTT, EngineType, OrderForm, TTTMMM, TTTMM);
                            }
                        }



                    }
                    else
                    {
                        SendMessageFun.AsyncSendMessage_Notice(OpName, "PLC传递机型为空");
                    }
                }
            }
            catch (Exception ex)
            {
                MisDataSaveDate.FuntionMesRead.Alarm_SaveFileLog4Error(2, e, @"Fun1054", ex);
            }

        }

        /// <summary>
        /// Reply to twoWork: re-reads the engine data from the PLC, since nothing was kept from the
        /// earlier event, and loads it without repeating the rework or second-pass checks.
        /// </summary>
        private void EngineTypeGetOver_PLC_Work_two(string OpName)
        {
            int TTT;
            string OrderForm;
            string TTTMM;
            int TTTMMM;
            string EngineType;

            MesServerWork.MIS_BASE.GetEngineTypeFromPLC(OpName, out TTT, out EngineType, out OrderForm, out TTTMMM, out TTTMM);

            EngineTypeGetOver_PLC_Work(OpName, TTT, EngineType, OrderForm, TTTMMM, TTTMM);
        }

        /// <summary>
        /// Reply to twoWorkSkip: sets MES-read-over and material-verify-over directly, without
        /// loading the engine type.
        /// </summary>
        private void EngineTypeGetOver_PLC_Work_Skip(string OpName)
        {
            MesServerWork.MIS_BASE.Write_MesReadOver(OpName, true);
            MesServerWork.MIS_BASE.Write_MaterialVerifyOver(OpName, true);

        }



        //NG信号

        private void FalseGO(object e)
        {
            // Mirror of ConfirmOkGo for tag 8: records the material check as NG with value 2,
            // sends the same display refresh and sets material-verify-over.
            try
            {
                CustomeEvetnArgs EventArgs = (CustomeEvetnArgs)e;

                string OpName = Convert.ToString(EventArgs.OpName);

                int TagValue = Convert.ToInt32(EventArgs.TagValue);

                if (TagValue == 1)
                {
                    bizFacade.BaseDataSystemMES.Material_Insert_NG(OpName, 2);

                    Sendmessage("24", "11", OpName);

                    MesServerWork.MIS_BASE.Write_MaterialVerifyOver(OpName, true);
                }
            }
            catch (Exception ex)
            {

            }
        }



        //发送心跳
        private void HeartBeat(object e)
        {
            try
            {
                CustomeEvetnArgs EventArgs = (CustomeEvetnArgs)e;

                string OpName = Convert.ToString(EventArgs.OpName);

                int TagValue = Convert.ToInt32(EventArgs.TagValue);

                if (TagValue == 1)
                {

                }

            }
            catch (Exception ex)
            {

            }
        }

        //协作机器人发送准备就绪信号
        private void MesRead(object e)
        {
            // MES read event (tag 19). A value of 1 takes the station's readings through
            // MisDataSaveDateMesRead, which returns the pallet number used for the material and
            // work-start records. It shows that number as "1&number", sets MES-read-over and
            // updates counts and data binding. Any other value lowers the handshake flags and tag
            // 34.
            try
            {
                CustomeEvetnArgs EventArgs = (CustomeEvetnArgs)e;

                string OpName = Convert.ToString(EventArgs.OpName);

                int TagValue = Convert.ToInt32(EventArgs.TagValue);



                if (TagValue == 1)
                {

                    string OrderForm = MIS_BASE.ReadPLC(39, OpName).ToString();
                    string EngineType = MIS_BASE.ReadPLC(11, OpName).ToString();
                    string PartPallt = MIS_BASE.ReadPLC(10, OpName).ToString();
                    int PartPalltNum;
                    // The tag value "1" and the event's TagID are passed as strings, with false as
                    // the last argument.
                    PartPalltNum = MisDataSaveDateMesRead.Funtion.MesRead(OpName, TagValue.ToString(), EventArgs.TagID.ToString(), false);



                    bizFacade.BaseDataSystemMES.Material_Insert(OpName, PartPalltNum);

                    bizFacade.BaseDataSystemMES.WorkStartInsert(OpName, PartPalltNum, null);

                    SendMessageFun.SendInfomation("ShowTimelyQuality", "1" + "&" + PartPalltNum.ToString(), OpName);
                    MesServerWork.MIS_BASE.Write_MesReadOver(OpName, true);

                    SendMessage.SendActuallyCount(OpName, TagValue);

                    // The binding update uses the pallet read from tag 10 and a fixed process
                    // code.
                    bizFacade.BaseDataSystemMES.Update_DataBaind(PartPallt, OpName, "J07PA070");
                }
                else
                {

                    // Clears MES-read-over, confirm, fix-allow and material-verify-over, and
                    // clears tag 34, which FaultBackWork raises.
                    MesServerWork.MIS_BASE.Write_MesReadOver(OpName, false);
                    MesServerWork.MIS_BASE.Write_ConfirmOkGo(OpName, false);
                    MesServerWork.MIS_BASE.Write_FixAllow(OpName, false);
                    MesServerWork.MIS_BASE.Write_ConfirmOkGo(OpName, false);

                    MesServerWork.MIS_BASE.Write_MaterialVerifyOver(OpName, false);
                    MesServerWork.MIS_BASE.WritePLC(34, OpName, false);
                }


            }
            catch (Exception ex)
            {
                MisDataSaveDate.FuntionMesRead.Alarm_SaveFileLog4Error(3, e, @"Fun1054", ex);
            }
        }

        //协作机器人发送数据读取完成信号
        private void MesReadOver(object e)
        {



        }

        /// <summary>
        /// 服务端保存实时数据
        /// </summary>
        /// <param name="e"></param>
        private void MesSaveNowData(object e)
        {
            // Tag 65 with value 1 fetches the station's real-time quality data as a string and
            // pushes it unchanged as ShowTimelyQuality_Resources; errors are dropped.
            try
            {
                CustomeEvetnArgs EventArgs = (CustomeEvetnArgs)e;

                string OpName = Convert.ToString(EventArgs.OpName);

                int TagValue = Convert.ToInt32(EventArgs.TagValue);
                if (TagValue == 1)
                {
                    //结果
                    string QualityData = MisDataSaveDateMesRead.Funtion.GetRealTimeQualityData(OpName);

                    SendMessage.AsyncSendMessage("MES|ShowTimelyQuality_Resources|" + OpName + "|" + QualityData);


                }
            }
            catch (Exception ex)
            {

            }
        }

        //WebSubmit信号
        private void WebSubmit(object e)
        {
            // Runs one web page command; the value arrives as "name|value", and the name picks the
            // case. Commands that pulse a PLC flag hold this pool thread for one second. Errors
            // from any case are logged through Alarm_SystemError.
            try
            {
                CustomeEvetnArgs EventArgs = (CustomeEvetnArgs)e;

                string OpName = Convert.ToString(EventArgs.OpName);
                string TagValue = Convert.ToString(EventArgs.TagValue);


                string[] TagValueList = TagValue.Split('|');

                // Exactly two parts are required; a value containing another '|' is ignored
                // silently.
                if (TagValueList.Length != 2) return;

                string WebValueName = TagValueList[0].ToString();
                string WebValue = TagValueList[1].ToString();

                ///字符串分割后 长度不等于2则不再处理数据
                var ayyar = WebValue.Split('&');
                // The '&' part count lets single-value commands refuse compound values: Barcode,
                // OnLineState, IsAutoGetEngineID and WritePartPalletCode return when it is above
                // 1, as for "12&3".
                var ayyarLength = ayyar.Length;

                string EngineID = "";
                // The station tables are built when the type-ID table is null; the engine ID stays
                // empty if the station has no entry.
                if (MesServerWork.MIS_BASE.hashtable_EngineGetOver_EngineTypeID == null)
                {
                    MesServerWork.MIS_BASE.InitHashtable_MesServerCode();
                }
                if (MesServerWork.MIS_BASE.hashtable_EngineGetOver_EngineID.ContainsKey(OpName))
                {
                    EngineID = MesServerWork.MIS_BASE.hashtable_EngineGetOver_EngineID[OpName].ToString();
                }

                CustomeEvetnArgs EventArgsFun = new CustomeEvetnArgs();
                EventArgsFun.OpName = OpName;
                EventArgsFun.TagValue = WebValue;
                switch (WebValueName)
                {
                    case "Barcode":

                        // Takes the same path as a scanned code, so a manually entered code passes
                        // every gate in Barcode.
                        if (ayyarLength > 1) return;


                        fun_Barcode(EventArgsFun);
                        break;
                    case "ConfirmOkGo":
                        // Clears any NG record for the current engine, then pulses confirm high
                        // for one second while FalseGO is held low.
                        bizFacade.BaseDataSystemMES.BaseData_tagTable_Engine_IsNG_Delete(OpName, EngineID);
                        MesServerWork.MIS_BASE.Write_ConfirmOkGo(OpName, true);
                        MesServerWork.MIS_BASE.Write_FalseGO(OpName, false);
                        Thread.Sleep(1000);
                        MesServerWork.MIS_BASE.Write_ConfirmOkGo(OpName, false);
                        break;
                    case "FalseGO":
                        // Same NG-record clearing as ConfirmOkGo, but pulses FalseGO instead.
                        bizFacade.BaseDataSystemMES.BaseData_tagTable_Engine_IsNG_Delete(OpName, EngineID);
                        MesServerWork.MIS_BASE.Write_FalseGO(OpName, true);
                        MesServerWork.MIS_BASE.Write_ConfirmOkGo(OpName, false);
                        Thread.Sleep(1000);
                        MesServerWork.MIS_BASE.Write_FalseGO(OpName, false);
                        break;
                    case "NgGO":
                        // Unlike FalseGO, this stores an NG record for the engine, with empty
                        // third and fourth values, before pulsing FalseGO.
                        bizFacade.BaseDataSystemMES.BaseData_tagTable_Engine_IsNG_Insert(OpName, EngineID, "", "");
                        MesServerWork.MIS_BASE.Write_FalseGO(OpName, true);
                        MesServerWork.MIS_BASE.Write_ConfirmOkGo(OpName, false);
                        Thread.Sleep(1000);
                        MesServerWork.MIS_BASE.Write_FalseGO(OpName, false);
                        break;
                    case "OnLineState":
                        try
                        {
                            int OnLineState = 0;

                            if (ayyarLength > 1) return;

                            // Values up to 2, negatives included, are saved to the database and
                            // the PLC. A value of 2 or 0 also posts a notice, while 1 posts none.
                            // Larger values are ignored, and a non-numeric value is swallowed by
                            // the inner catch.
                            OnLineState = Convert.ToInt32(WebValue);

                            if (OnLineState <= 2)
                            {
                                bizFacade.BaseDataSystemMES.IsOnLine_Update(OpName, WebValue.ToString());
                                MesServerWork.MIS_BASE.Write_OnLineState(OpName, Convert.ToInt32(WebValue));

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
                        SetMoby(OpName);
                        break;
                    case "FixAllow":

                        // Written low then high, leaving fix-allow set whatever its previous
                        // state.
                        MesServerWork.MIS_BASE.Write_FixAllow(OpName, false);
                        MesServerWork.MIS_BASE.Write_FixAllow(OpName, true);
                        break;
                    case "IsAutoGetEngineID":
                        if (ayyarLength > 1) return;

                        MesServerWork.MIS_BASE.Write_IsAutoGetEngineID(OpName, Convert.ToInt32(WebValue));
                        break;
                    case "PartPalletGoOver":

                        // Reads the flag and writes it back, collapsing any value other than 1 to
                        // 0.
                        MesServerWork.MIS_BASE.Read_PartPalletGoOver(OpName, out int PartPalletGoOver);

                        if (PartPalletGoOver == 1)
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

                    //服务器发给扫描电脑，返修扫描OK信号， 请求PLC传输模板机型
                    case "RepairUplineMES":
                        MesServerWork.MIS_BASE.Write_RepairUpline_MES(OpName, true);
                        break;

                    case "CancelRepair":
                        break;

                    case "PartPalletCode":
                        break;


                    case "WritePartPalletCode":

                        if (ayyarLength > 1) return;

                        MesServerWork.MIS_BASE.Write_PalletCode(OpName, Convert.ToInt32(WebValue));
                        break;


                    case "Normal":
                        // Normal and UnNormal are always written as a complementary pair, 1/0 or
                        // 0/1.
                        MesServerWork.MIS_BASE.Write_Normal(OpName, 1);
                        MesServerWork.MIS_BASE.Write_UnNormal(OpName, 0);
                        break;

                    case "UnNormal":

                        MesServerWork.MIS_BASE.Write_Normal(OpName, 0);
                        MesServerWork.MIS_BASE.Write_UnNormal(OpName, 1);

                        break;

                    case "ResetDevice":
                        // The same one-second reset pulse that SetMoby ends with.
                        MesServerWork.MIS_BASE.Write_ResetDevice(OpName, true);
                        Thread.Sleep(1000);
                        MesServerWork.MIS_BASE.Write_ResetDevice(OpName, false);
                        break;

                    //返修复判信号
                    case "IsNeedRepaire":
                        // A value of 1 sets pallet info to 3, confirms the pallet update and
                        // replays the stored engine-type load. A value of 0 confirms the pallet
                        // and sets material-verify-over. Other numbers do nothing, and a
                        // non-numeric value throws to the outer catch.
                        if (Convert.ToInt32(WebValue) == 1)
                        {
                            MesServerWork.MIS_BASE.Write_PalletInfo(OpName, 3);
                            MesServerWork.MIS_BASE.Write_UpdatePalletOK(OpName, true);

                            IsNeedRepaire_OK(OpName);

                        }
                        else if (Convert.ToInt32(WebValue) == 0)
                        {
                            MesServerWork.MIS_BASE.Write_UpdatePalletOK(OpName, true);

                            MesServerWork.MIS_BASE.Write_MaterialVerifyOver(OpName, true);


                        }
                        else
                        {

                        }
                        break;

                    case "ContinueMatch":
                        bizFacade.BaseDataSystemMES.QualityVerifyStatus_Hash_Write(OpName, true);

                        break;

                    //初始化信息到网页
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

                    case "FaultBackWork":
                        // Tag 34 stays high until the falling edge in MesRead or WorkStart clears
                        // it.
                        MesServerWork.MIS_BASE.WritePLC(34, OpName, true);
                        break;
                    case "FaultBackWorkUnpack":
                        // Tag 24 is written as a number: 1 for unpack, 2 for select.
                        MesServerWork.MIS_BASE.WritePLC(24, OpName, 1);
                        break;
                    case "FaultBackWorkSelect":
                        MesServerWork.MIS_BASE.WritePLC(24, OpName, 2);
                        break;
                    case "remedyWork":
                        // Needs at least two '&'-separated parts, since fewer throws
                        // IndexOutOfRangeException to the outer catch. Both values are written
                        // before tag 30 is raised; remedyWorkEnd zeroes them and lowers it.
                        string[] data = WebValue.ToString().Split('&');
                        string value1 = data[0];
                        string value2 = data[1];
                        MesServerWork.MIS_BASE.WritePLC(77, OpName, value1);
                        MesServerWork.MIS_BASE.WritePLC(88, OpName, value2);
                        MesServerWork.MIS_BASE.WritePLC(30, OpName, true);
                        break;
                    case "remedyWorkEnd":
                        MesServerWork.MIS_BASE.WritePLC(77, OpName, 0);
                        MesServerWork.MIS_BASE.WritePLC(88, OpName, 0);
                        MesServerWork.MIS_BASE.WritePLC(30, OpName, false);
                        break;
                    case "barCodeCheckNGEnd":
                        // Overrides a failed check by writing the same fix-allow and tag 64 pair
                        // as a successful scan and clearing tag 35; barCodeCheckNGReset clears tag
                        // 35 only.
                        MesServerWork.MIS_BASE.Write_FixAllow(OpName, true);
                        MesServerWork.MIS_BASE.WritePLC(64, OpName, true);
                        MesServerWork.MIS_BASE.WritePLC(35, OpName, false);
                        break;
                    case "barCodeCheckNGReset":
                        MesServerWork.MIS_BASE.WritePLC(35, OpName, false);
                        break;

                    case "closeWebWindow":
                        // The value is kept as station temp data; InitializeSingalToWeb writes it
                        // back to tag 54 when the page next initializes.
                        bizFacade.BaseDataSystemMES.Set_TempData(OpName, "登陆状态", WebValue);
                        MesServerWork.MIS_BASE.WritePLC(54, OpName, false);
                        break;
                    case "SkipDiskBearing":
                        MesServerWork.MIS_BASE.WritePLC(32, OpName, true);
                        Thread.Sleep(1000);
                        MesServerWork.MIS_BASE.WritePLC(32, OpName, false);
                        break;
                    case "QuitEngineTypeCheck":
                      // The web value is used as the engine type. When rows come back, the
                      // serialized table itself is stored in the EngineType MOBY slot, the engine
                      // ID is cleared and the moby view is refreshed.
                      DataTable dt= bizFacade.BaseDataSystemMES.EngineTypeChange(OpName, WebValue);
                        if (dt.Rows.Count > 0)
                        {
                            string Str = JsonConvert.SerializeObject(dt);

                            string Message = "MES|MaterialList_Dif_Resources|" + OpName + "|" + Str;

                            SendMessage.AsyncSendMessage(Message);
                            bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.EngineType, Str);
                            bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.EngineID, "");
                            SendMessageFun.SendMessage("5", "1", OpName);
                        }

                        break;

                }
            }
            catch (Exception ex)
            {
                MisDataSaveDate.FuntionMesRead.Alarm_SystemError("Fun1054", ex);
            }


        }

        /// <summary>
        /// 完成工件后的复位，等待下一个弹回工件
        /// </summary>
        /// <param name="OpName"></param>
        private void SetMoby(string OpName)
        {
            // Resets the station for the next part. It clears the MOBY data on the PLC, closes the
            // process in the database and refreshes ShowMoby, ProcessList, MaterialList and
            // PicShow from the codes "5123", each with value "1". It then pulses reset for one
            // second. Errors are swallowed without logging.
            try
            {
                MesServerWork.MIS_BASE.Write_ClearMesMoby(OpName);
                bizFacade.BaseDataSystemMES.MesServer_Process_EngineTypeOver(OpName);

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
        /// 初始化信息到web
        /// </summary>
        /// <param name="Opname"></param>
        private void InitializeSingalToWeb(string Opname)
        {
            // Rebuilds web page state: reads four PLC flags, restores tag 54 from the stored login
            // state, and pushes code numbers and PLC status. It then sends each flag only when it
            // is set, and finally sends the station's alarms.
            bool StartWork;

            MesServerWork.MIS_BASE.Read_WorkStart(Opname, out StartWork);
            bool FixAllow;
            MesServerWork.MIS_BASE.Read_FixAllow(Opname, out FixAllow);


            bool EngineTypeGetOver_PLC;
            MesServerWork.MIS_BASE.Read_EngineGetOver_PLC(Opname, out EngineTypeGetOver_PLC);


            bool MaterialVerifyOver;
            MesServerWork.MIS_BASE.Read_MaterialVerifyOver(Opname, out MaterialVerifyOver);

            DataTable StatusDataTable = null;
            // Restores only when a stored row exists; the row's value column is written as it is.
            bizFacade.BaseDataSystemMES.Get_TempData(Opname, "登陆状态", ref StatusDataTable);
            if (StatusDataTable.Rows.Count > 0)
                MesServerWork.MIS_BASE.WritePLC(54, Opname, StatusDataTable.Rows[0]["数值"]);


            // Sends ProcessList|1 and PicShow|1; only the first two characters of "1111" are used.
            Sendmessage("13", "1111", Opname);


            //读取大组装号进行推送
            string CodeNumber = "";
            MesServerWork.MIS_BASE.Read_TagTypeID(125, Opname, out CodeNumber);
            // A reading of "0" sends nothing; any other reading, including an empty one, is sent.
            if (CodeNumber != "0")
            {
                SendMessageFun.SendInfomation("CodeNumber", CodeNumber, Opname);
            }

            string CodeNumberWorkNumber = "";
            MesServerWork.MIS_BASE.Read_TagTypeID(126, Opname, out CodeNumberWorkNumber);
            if (CodeNumberWorkNumber != "0")
            {
                SendMessageFun.SendInfomation("CodeNumberWorkNumber", CodeNumberWorkNumber, Opname);
            }

            string ConCodeNumberPlc = "";
            MesServerWork.MIS_BASE.Read_TagTypeID(63, Opname, out ConCodeNumberPlc);
            // Same reduction of tag 63 as in FunWork; a non-numeric reading throws out of this
            // method to WebSubmit's catch.
            if (Convert.ToInt32(ConCodeNumberPlc) == 0)
            {
                SendMessageFun.SendInfomation("PlcStatus", "0", Opname);
            }
            else
            {
                SendMessageFun.SendInfomation("PlcStatus", "1", Opname);
            }


            // False flags send nothing; a true flag sends "1" through Convert.ToInt32(true).
            if (StartWork)
            {
                SendInfomation("WorkStart", Convert.ToString(Convert.ToInt32(StartWork)), Opname);
            }


            if (EngineTypeGetOver_PLC)
            {
                SendInfomation("EngineTypeGetOverPLC", Convert.ToString(Convert.ToInt32(EngineTypeGetOver_PLC)), Opname);

                // Sends MaterialList|1 and ShowMoby|1, then the current real-time quality data.
                Sendmessage("25", "1111", Opname);

                {
                    string QualityData = MisDataSaveDateMesRead.Funtion.GetRealTimeQualityData(Opname);

                    SendMessage.AsyncSendMessage("MES|ShowTimelyQuality_Resources|" + Opname + "|" + QualityData);

                }
            }

            if (FixAllow)
            {
                SendInfomation("FixAllow", Convert.ToString(Convert.ToInt32(FixAllow)), Opname);
            }



            if (MaterialVerifyOver)
            {
                SendInfomation("MaterialVerifyOver", Convert.ToString(Convert.ToInt32(MaterialVerifyOver)), Opname);
            }

            InitAlarm(Opname);
        }

        /// <summary>
        /// Alarm_InitAlarm_Send fills the table for the station, and each entry is sent as its key
        /// and value strings. The order follows Hashtable enumeration, which is not insertion
        /// order.
        /// </summary>
        private void InitAlarm(string Opname)
        {
            Hashtable hashtable = null;
            MisDataSaveDate.FuntionMesRead.Alarm_InitAlarm_Send(Opname, ref hashtable);

            foreach (DictionaryEntry item in hashtable)
            {
                string message_key = item.Key.ToString();
                string message_value = item.Value.ToString();
                MisDataSaveDate.FuntionMesRead.Send_AlarmMsg(message_key, message_value);
            }
        }

        private void IsOk(object e)
        {
            try
            {
                CustomeEvetnArgs EventArgs = (CustomeEvetnArgs)e;

                string OpName = Convert.ToString(EventArgs.OpName);

                int TagValue = Convert.ToInt32(EventArgs.TagValue);

                int TTT;
                // Any mask other than 1, such as 2, is sent as 0, so the page only receives 0 or
                // 1. The event's own value is parsed but does not affect the result.
                MesServerWork.MIS_BASE.Read_QualityMask(OpName, out TTT);
                if (TTT == 1)
                {
                    TTT = 1;
                }
                else
                {
                    TTT = 0;
                }
                string Message;

                Message = "MES|QualityMask|" + OpName + "|" + TTT.ToString();

                SendMessage.AsyncSendMessage(Message);


            }
            catch (Exception ex)
            {

            }
        }


        /// <summary>
        /// Tag 3 stamps WorkStartOutSideIn for positive values and WorkStartOutSideOut otherwise;
        /// DateTime.Now.ToString uses the server culture's format.
        /// </summary>
        private void WorkStartOutSide(object e)
        {
            try
            {
                CustomeEvetnArgs EventArgs = (CustomeEvetnArgs)e;

                string OpName = Convert.ToString(EventArgs.OpName);

                int TagValue = Convert.ToInt32(EventArgs.TagValue);

                if (TagValue > 0)
                {
                    bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.WorkStartOutSideIn, DateTime.Now.ToString());
                }
                else
                {
                    bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.WorkStartOutSideOut, DateTime.Now.ToString());

                }
            }
            catch (Exception ex)
            {

            }
        }

        //开始执行工作
        private void WorkStart(object e)
        {



            // Tag 2 with a positive value stamps WorkStartIn. Zero or below ends a part's work:
            // the handshake flags are lowered, along with tags 33 (raised by the rework check), 34
            // (FaultBackWork) and 35 (barcode check NG), and then WorkStartOut is stamped.
            try
            {
                CustomeEvetnArgs EventArgs = (CustomeEvetnArgs)e;

                string OpName = Convert.ToString(EventArgs.OpName);

                int TagValue = Convert.ToInt32(EventArgs.TagValue);

                if (TagValue > 0)
                {
                    bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.WorkStartIn, DateTime.Now.ToString());
                }
                else
                {
                    MesServerWork.MIS_BASE.Write_MesReadOver(OpName, false);
                    MesServerWork.MIS_BASE.Write_ConfirmOkGo(OpName, false);
                    MesServerWork.MIS_BASE.Write_FixAllow(OpName, false);
                    MesServerWork.MIS_BASE.Write_ConfirmOkGo(OpName, false);
                    MesServerWork.MIS_BASE.Write_EngineTypeGetOver_MES(OpName, false);
                    MesServerWork.MIS_BASE.Write_MaterialVerifyOver(OpName, false);
                    MesServerWork.MIS_BASE.WritePLC(33, OpName, false);
                    MesServerWork.MIS_BASE.WritePLC(34, OpName, false);
                    MesServerWork.MIS_BASE.WritePLC(35, OpName, false);


                    bizFacade.BaseDataSystemMES.OpName_MIS_MOBY_Insert(OpName, bizFacade.MobyTagType.WorkStartOut, DateTime.Now.ToString());


                }
            }
            catch (Exception ex)
            {

            }
        }
    }
}
