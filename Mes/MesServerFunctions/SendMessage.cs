/*
 * Publishes MES messages over MQTT, mostly to a per-station topic made of the MqttTargetTopic
 * setting, a '/' and the station name, with separate configured topics for BAR and WEB traffic.
 * Most broadcast methods pair a private *_String helper with a command name. The helper reads the
 * station's current vehicle record through bizFacade.MES1.Moby_Select or Moby_Select_FirstOpName,
 * uses its fields to query a table or image, and turns the result into JSON, base64 or an
 * '&'-joined string. A helper returns an empty string when there is no data or on any exception,
 * and its caller then publishes nothing; otherwise the caller sends
 * "MES|<command>_Resources|<station>|<payload>". Code-driven and plain commands go through
 * AsyncSendMessage as "MES|<command>|<station>|<value>", and every publish is queued with
 * Task.Run, so the methods return before the message is sent.
 */
using MesWorkMqtt;
using System;
using System.Configuration;
using System.Threading.Tasks;

namespace MesServerFunctions
{
    /// <summary>
    /// Every member is static. The topic fields are read from appSettings when the type is first
    /// used, and a key that is absent from the config leaves its field null.
    /// </summary>
    public class SendMessage
    {
        //mqtt用于MES与BAR通讯
        public static string MqttTargetTopicBAR = ConfigurationManager.AppSettings["MqttTargetTopicBAR"];

        /// <summary>
        /// MES向工位机发消息
        /// </summary>
        /// <param name="opName"></param>
        /// <param name="msgText"></param>
        public static void SendMessageBARToMES(string opName, string msgText)
        {
            // The ?? turns an absent MqttTargetTopicBAR setting into an empty topic string, so
            // Publish is never handed a null topic from here.
            string topic = MqttTargetTopicBAR ?? "";

            // msgText must not be null because .Length is read. An empty text skips this publish,
            // and the broadcast below also skips it, so nothing at all is sent.
            if(msgText.Length > 0)
            {                
                // Fire-and-forget: the method does not wait for Publish, and any exception it
                // throws stays inside the returned task, which nobody observes.
                Task.Run(() => Mqtt.Publish(topic, msgText));
            }
            //广播消息
            SendMessageMESToWEB(opName, msgText);
        }


        /// <summary>
        /// Base of every per-station topic. For example, a setting of T and station OP10 give
        /// T/OP10. There is no ?? here, and string concatenation treats a null setting as empty, so
        /// an absent key yields "/OP10".
        /// </summary>
        public static string MqttTargetTopic = ConfigurationManager.AppSettings["MqttTargetTopic"];

        //mqtt用于MES与WEB通讯
        public static string MqttTargetTopicWEB = ConfigurationManager.AppSettings["MqttTargetTopicWEB"];
             

        /// <summary>
        /// MES向WEB广播发消息
        /// </summary>
        /// <param name="opName"></param>
        /// <param name="msgText"></param>
        public static void SendMessageMESToWEB(string opName, string msgText)
        {
            //WEB主题
            string topic = MqttTargetTopic + "/" + opName;

            // The text is published exactly as given, without the "MES|<command>|" prefix that the
            // other station methods add.
            if (msgText.Length > 0)
            {
                Task.Run(() => Mqtt.Publish(topic, msgText));
            }
        }

        /// <summary>
        /// WEB向MES发消息
        /// </summary>
        /// <param name="msgText"></param>
        public static void SendMessageWEBToMES(string msgText)
        {
            // Same null handling as the BAR topic above. The message goes to one fixed configured
            // topic with no station suffix.
            string topic = MqttTargetTopicWEB ?? "";

            if (msgText.Length > 0)
            {                
                Task.Run(() => Mqtt.Publish(topic, msgText));
            }
        }


        /// <summary>
        /// 刷新车型基本信息
        /// </summary>
        /// <param name="opName"></param>
        public static void ShowMoby_FirstOpName(string opName)
        {
            //WEB主题
            string topic = MqttTargetTopic + "/" + opName;

            // Uses the _FirstOpName lookup. Its string still has nine '&' fields, but the last one
            // (next station) is always empty.
            string responseStr = ShowMoby_String_FirstOpName(opName);
            string cmd = "ShowMoby";//8位长度

            //发送刷新车型工位机信息消息
            if (responseStr.Length > 0)
            {
                // Resulting message for station OP10: "MES|ShowMoby_Resources|OP10|" followed by
                // the nine '&'-joined vehicle fields.
                Task.Run(() => Mqtt.Publish(topic, "MES|" + cmd + "_Resources|" + opName + "|" + responseStr));
            }
        }
        /// <summary>
        /// 刷新车型基本信息
        /// </summary>
        /// <param name="opName"></param>
        /// <param name="type"></param>
        public static void ShowMoby(string opName, int type = 1)
        {
            //WEB主题
            string topic = MqttTargetTopic + "/" + opName;

            // type is passed through as the last argument of Moby_Select. The other helpers always
            // pass 1, which is also this method's default.
            string responseStr = ShowMoby_String(opName, type);
            string cmd = "ShowMoby";//8位长度

            //发送刷新车型工位机信息消息
            if (responseStr.Length > 0)
            {              
                // Same message layout as ShowMoby_FirstOpName. Only the lookup behind responseStr
                // differs.
                Task.Run(() => Mqtt.Publish(topic, "MES|" + cmd + "_Resources|" + opName + "|" + responseStr));
            }
        }

        /// <summary>
        /// 发送物料差异
        /// </summary>
        /// <param name="opName"></param>
        public static void MaterialList_Dif(string opName, string msgText)
        {
            //WEB主题
            string topic = MqttTargetTopic + "/" + opName;

            // No lookup is done here. The caller supplies the finished difference text, which
            // becomes the payload after "MES|MaterialList_Dif_Resources|<station>|".
            string cmd = "MaterialList_Dif";

            //发送物料差异
            if (msgText.Length > 0)
            { 
                 Task.Run(() => Mqtt.Publish(topic, "MES|" + cmd + "_Resources|" + opName + "|" + msgText));
            }
        }

        /// <summary>
        /// 发送通知
        /// </summary>       
        /// <param name="opname"></param>
        public static void AsyncSendMessage_Notice(string opname, string notice)
        {
            // The notice is inserted first, so the table read that Notice performs through
            // ShowWindowNotice runs after the insert. The insert is not wrapped in a try, so a
            // failure there stops the broadcast.
            bizFacade.BaseDataSystemMES.Web_Notice_Insert(opname, notice);

            //通知广播给所有客户端
            Notice(opname);
        }

        /// <summary>
        /// 通知广播给所有客户端
        /// </summary>
        /// <param name="opName"></param>
        public static void Notice(string opName)
        {
            //WEB主题
            string topic = MqttTargetTopic + "/" + opName;

            // JSON of the notice rows for this station, or "" when there are no rows or the read
            // fails, in which case nothing is published.
            string responseStr = Notice_String(opName);
            string cmd = "Notice";

            //发送通知
            if (responseStr.Length > 0)
            {
                Task.Run(() => Mqtt.Publish(topic, "MES|" + cmd + "_Resources|" + opName + "|" + responseStr));
            }
        }

        /// <summary>
        /// 广播更新工艺广播列表
        /// </summary>
        /// <param name="opName"></param>
        public static void ProcessList(string opName)
        {
            //WEB主题
            string topic = MqttTargetTopic + "/" + opName;

            // JSON of the process rows that match the station's current precedence and status, or
            // "" when there are none.
            string responseStr = ProcessList_String(opName);
            string cmd = "ProcessList";

            //发送工艺任务书
            if (responseStr.Length > 0)
            {
                // Message: "MES|ProcessList_Resources|<station>|<json>".
                Task.Run(() => Mqtt.Publish(topic, "MES|" + cmd + "_Resources|" + opName + "|" + responseStr));
            }
        }

        /// <summary>
        /// 广播更新工艺广播列表
        /// </summary>
        /// <param name="opName"></param>
        public static void ProcessList_FirstOpName(string opName)
        {
            //WEB主题
            string topic = MqttTargetTopic + "/" + opName;

            // Same query as ProcessList, but precedence and status come from
            // Moby_Select_FirstOpName instead of Moby_Select.
            string responseStr = ProcessList_String_FirstOpName(opName);
            string cmd = "ProcessList";

            //发送工艺任务书
            if (responseStr.Length > 0)
            {
                Task.Run(() => Mqtt.Publish(topic, "MES|" + cmd + "_Resources|" + opName + "|" + responseStr));
            }
        }



        /// <summary>
        /// 广播更新物料校验列表内容
        /// </summary>
        /// <param name="opName"></param>
        public static void MaterialList(string opName)
        {
            //WEB主题
            string topic = MqttTargetTopic + "/" + opName;

            // JSON of the material-verification rows for the station's current precedence and
            // status, or "" when there are none.
            string responseStr = MaterialList_String(opName);
            string cmd = "MaterialList";

            //发送物料校验列表
            if (responseStr.Length > 0)
            {
                Task.Run(() => Mqtt.Publish(topic, "MES|" + cmd + "_Resources|" + opName + "|" + responseStr));
            }
        }

        public static void MaterialList_FirstOpName(string opName)
        {
            //WEB主题
            string topic = MqttTargetTopic + "/" + opName;

            // The _FirstOpName lookup supplies precedence and status. The command name stays
            // "MaterialList", so receivers cannot tell the two variants apart.
            string responseStr = MaterialList_String_FirstOpName(opName);
            string cmd = "MaterialList";

            //发送物料校验列表
            if (responseStr.Length > 0)
            {
                Task.Run(() => Mqtt.Publish(topic, "MES|" + cmd + "_Resources|" + opName + "|" + responseStr));
            }
        }


        /// <summary>
        /// 广播更新工艺图片
        /// </summary>
        /// <param name="opName"></param>
        public static void PicShow(string opName)
        {
            //WEB主题
            string topic = MqttTargetTopic + "/" + opName;

            // Base64 text of the stored process image. Sent as
            // "MES|PicShow_Resources|<station>|<base64>".
            string responseStr = PicShow_String(opName);
            string cmd = "PicShow";

            //发送工艺图片
            if (responseStr.Length > 0)
            {
                Task.Run(() => Mqtt.Publish(topic, "MES|" + cmd + "_Resources|" + opName + "|" + responseStr));
            }
        }
        public static void PicShow_FirstOpName(string opName)
        {
            //WEB主题
            string topic = MqttTargetTopic + "/" + opName;

            // Same image lookup, keyed by the precedence from Moby_Select_FirstOpName.
            string responseStr = PicShow_String_FirstOpName(opName);
            string cmd = "PicShow";

            //发送工艺图片
            if (responseStr.Length > 0)
            {
                Task.Run(() => Mqtt.Publish(topic, "MES|" + cmd + "_Resources|" + opName + "|" + responseStr));
            }
        }

        /// <summary>
        /// 广播更新生产订单消息
        /// </summary>
        /// <param name="opName"></param>
        public static void OrderFormList(string opName)
        {
            //WEB主题
            string topic = MqttTargetTopic + "/" + opName;

            // The order list is read without any station filter, so every station gets the same
            // JSON. Only the topic and the station field differ.
            string responseStr = OrderFormList_String();
            string cmd = "OrderFormList";

            //发送生产订单
            if (responseStr.Length > 0)
            {
                Task.Run(() => Mqtt.Publish(topic, "MES|" + cmd + "_Resources|" + opName + "|" + responseStr));
            }
        }

        /// <summary>
        /// 实时显示质量要求值
        /// </summary>
        /// <param name="opName"></param>
        public static void ShowTimelyQuality(string opName)
        {
        }

        /// <summary>
        /// 实时发送工位实际完成数量
        /// </summary>
        /// <param name="OpName"></param>
        /// <param name="tagValue"></param>
        public static void SendActuallyCount(string OpName, int tagValue)
        {
            // Any exception from the count query or the send is caught and dropped, so callers
            // never see a failure.
            try
            {
                int carCount = 0;
                int productionCount = 0;
                // OpNameCount_BQ fills both counts through out parameters. They start at 0, but
                // the out contract overwrites them on success.
                bizFacade.BaseDataSystemMES.OpNameCount_BQ(OpName, out carCount, out productionCount);
                // Payload is "carCount&productionCount". For example, 3 and 12 give "3&12", sent
                // as "MES|ActuallyCount|<station>|3&12".
                SendInfomation("ActuallyCount", carCount.ToString() + "&" + productionCount.ToString(),
                    OpName);
            }
            catch (Exception)
            {
            }

        }


        /// <summary>
        /// 实时连接控制器的工位号发送消息给[工位机]以显示连接成功信息,注意只有此地方群发,其它没有群发
        /// </summary>
        /// <param name="OpName"></param>
        public static void SendInfomation(string Command, string Value, string OpName)
        {
            // The command is used without the "_Resources" suffix that the broadcast methods add,
            // e.g. "MES|WorkStart|OP10|1".
            string Message = "MES|" + Command + "|" + OpName + "|" + Value;
            AsyncSendMessage(Message);
        }

        /// <summary>
        /// Gets the topic by parsing the message itself rather than taking a station argument. The
        /// message must therefore keep the MES|command|station|value layout.
        /// </summary>
        public static void AsyncSendMessage(string Message)
        {
            {
                // Needs at least three '|'-separated fields; with fewer, reading _Message[2]
                // throws IndexOutOfRangeException, and nothing here catches it. A station name
                // that itself contains '|' would change which field is used.
                string[] _Message = Message.Split('|');
                string command = _Message[1];
                string opName = _Message[2];

                // For "MES|PicShow|OP10|1", opName is "OP10" and the topic is the base topic
                // followed by "/OP10".
                string topic = MqttTargetTopic + "/" + opName;
                Task.Run(() => Mqtt.Publish(topic, Message));
            }
        }

        /// <summary>
        /// 获取工艺任务书json
        /// </summary>
        /// <returns></returns>
        static string ProcessList_String(string OpName)
        {
            // Remains "" unless every step succeeds and the table has rows. This empty string is
            // the signal the caller checks before publishing.
            string retuVal = "";
            try
            {
                string carSerial;
                int precedence;
                string status;
                string engineSerial;
                string jobContent;
                int TheBatch;
                string startDate;
                string buildNum;
                string nextOpName;

                //获取车型基本信息，便捷选择使用
                bizFacade.MES1.Moby_Select(OpName, out carSerial, out precedence, out status,
                 out engineSerial, out jobContent, out TheBatch, out startDate, out buildNum, out nextOpName, 1);

                // Assigned only by Process_Select. The null check below covers a lookup that
                // leaves it null.
                System.Data.DataTable tb;

                //更新工艺任务书
                {
                    // precedence and status from the vehicle record select which process rows
                    // apply. If Moby_Select throws, the catch returns "".
                    bizFacade.MES.Process_Select(OpName, precedence, status, out tb);

                    if (tb != null)
                    {
                        if (tb.Rows.Count > 0)
                        {
                            // Serialised with CreateJsonParameters. The order and notice helpers
                            // use DataTableToJson instead, so the JSON shapes may differ between
                            // commands.
                            retuVal = JsonHelper.CreateJsonParameters(tb);
                        }
                    }
                }

            }
            catch (Exception)
            {
            }
            return retuVal;
        }

        /// <summary>
        /// Same steps as ProcessList_String. Moby_Select_FirstOpName takes no type argument and
        /// returns no next-station value.
        /// </summary>
        static string ProcessList_String_FirstOpName(string OpName)
        {
            string retuVal = "";
            try
            {
                string carSerial;
                int precedence;
                string status;
                string engineSerial;
                string jobContent;
                int TheBatch;
                string startDate;
                string buildNum;

                //获取车型基本信息，便捷选择使用
                bizFacade.MES1.Moby_Select_FirstOpName(OpName, out carSerial, out precedence, out status,
                 out engineSerial, out jobContent, out TheBatch, out startDate, out buildNum);

                System.Data.DataTable tb;

                //更新工艺任务书
                {
                    bizFacade.MES.Process_Select(OpName, precedence, status, out tb);

                    if (tb != null)
                    {
                        if (tb.Rows.Count > 0)
                        {
                            retuVal = JsonHelper.CreateJsonParameters(tb);
                        }
                    }
                }

            }
            catch (Exception)
            {
            }
            return retuVal;
        }

        /// <summary>
        /// 获取工艺图片base64编码
        /// </summary>
        /// <param name="OpName"></param>
        static string PicShow_String(string OpName)
        {
            // Returns "" for a missing image as well as for any failure, so callers cannot tell
            // the two apart.
            string retuVal = "";
            try
            {

                string carSerial;
                int precedence;
                string status;
                string engineSerial;
                string jobContent;
                int TheBatch;
                string startDate;
                string buildNum;
                string nextOpName;


                //获取车型基本信息，便捷选择使用
                bizFacade.MES1.Moby_Select(OpName, out carSerial, out precedence, out status,
                 out engineSerial, out jobContent, out TheBatch, out startDate, out buildNum, out nextOpName, 1);


                //获取工艺图片
                {
                    byte[] ImageDB;
                    // The image is keyed by station name plus the precedence converted to text,
                    // e.g. "OP10" and "5".
                    bizFacade.BaseDataSystemMES.GetImageFile(OpName, precedence.ToString(), out ImageDB);

                    // A null image ends the method early with "", so no PicShow message is sent.
                    if (ImageDB == null)
                    {
                        return retuVal;
                    }

                    // Standard base64 of the raw bytes. For example, bytes 1, 2, 3 become "AQID".
                    retuVal = Convert.ToBase64String(ImageDB);
                }
            }
            catch (Exception)
            {
            }
            return retuVal;
        }

        /// <summary>
        /// Same as PicShow_String, with precedence taken from Moby_Select_FirstOpName.
        /// </summary>
        static string PicShow_String_FirstOpName(string OpName)
        {
            string retuVal = "";
            try
            {

                string carSerial;
                int precedence;
                string status;
                string engineSerial;
                string jobContent;
                int TheBatch;
                string startDate;
                string buildNum;


                //获取车型基本信息，便捷选择使用
                bizFacade.MES1.Moby_Select_FirstOpName(OpName, out carSerial, out precedence, out status,
                 out engineSerial, out jobContent, out TheBatch, out startDate, out buildNum);


                //获取工艺图片
                {
                    byte[] ImageDB;
                    bizFacade.BaseDataSystemMES.GetImageFile(OpName, precedence.ToString(), out ImageDB);

                    if (ImageDB == null)
                    {
                        return retuVal;
                    }

                    retuVal = Convert.ToBase64String(ImageDB);
                }
            }
            catch (Exception)
            {
            }
            return retuVal;
        }




        /// <summary>
        /// 获取当前车型的基本信息
        /// </summary>
        /// <param name="OpName"></param>
        static string ShowMoby_String(string OpName, int type = 1)
        {
            // Builds the vehicle summary as nine '&'-joined fields. On any exception it returns
            // "", and ShowMoby then sends nothing.
            string retuVal = "";
            try
            {
                string carSerial;
                int precedence;
                string status;
                string engineSerial;
                string jobContent;
                int TheBatch;
                string startDate;
                string buildNum;
                string nextOpName;

                //获取车型基本信息，便捷选择使用
                bizFacade.MES1.Moby_Select(OpName, out carSerial, out precedence, out status,
                 out engineSerial, out jobContent, out TheBatch, out startDate, out buildNum, out nextOpName, type);

                // Field order: carSerial, precedence, status, engineSerial, jobContent, TheBatch,
                // startDate, buildNum, nextOpName. For example, it gives "C1&5&S&E1&J&2&D&B&OP20".
                // A null string field becomes an empty field, so the field count stays nine.
                retuVal = carSerial + "&" + precedence.ToString() + "&" + status + "&" + engineSerial + "&" + jobContent + "&" + TheBatch.ToString() + "&" + startDate + "&" + buildNum + "&" + nextOpName;

            }
            catch (Exception)
            {
            }

            return retuVal;
        }

        /// <summary>
        /// Matches ShowMoby_String, but the lookup has no type argument and no next-station output.
        /// </summary>
        static string ShowMoby_String_FirstOpName(string OpName)
        {
            string retuVal = "";
            try
            {
                string carSerial;
                int precedence;
                string status;
                string engineSerial;
                string jobContent;
                int TheBatch;
                string startDate;
                string buildNum;
                string nextOpName;

                //获取车型基本信息，便捷选择使用
                bizFacade.MES1.Moby_Select_FirstOpName(OpName, out carSerial, out precedence, out status,
                 out engineSerial, out jobContent, out TheBatch, out startDate, out buildNum);
                // Set to "" so the string keeps the same nine-field layout as ShowMoby_String,
                // ending in a trailing '&' (e.g. "...&B&").
                nextOpName = "";

                retuVal = carSerial + "&" + precedence.ToString() + "&" + status + "&" + engineSerial + "&" + jobContent + "&" + TheBatch.ToString() + "&" + startDate + "&" + buildNum + "&" + nextOpName;

            }
            catch (Exception)
            {
            }

            return retuVal;
        }
        /// <summary>
        /// 获取物料校对内容
        /// </summary>
        /// <param name="OpName"></param>
        static string MaterialList_String(string OpName)
        {
            // Material rows are filtered by the station and by the precedence and status of its
            // current vehicle. The next-station output is fetched but not part of the result.
            string retuVal = "";
            try
            {
                string carSerial;
                int precedence;
                string status;
                string engineSerial;
                string jobContent;
                int TheBatch;
                string startDate;
                string buildNum;
                string NextOpName;

                bizFacade.MES1.Moby_Select(OpName, out carSerial, out precedence, out status,
                   out engineSerial, out jobContent, out TheBatch, out startDate, out buildNum, out NextOpName, 1);


                System.Data.DataTable tb;

                //更新物料校验表 

                bizFacade.MES.PartMaterialVerify_Select(OpName, precedence, status, out tb);

                if (tb != null)

                {
                    if (tb.Rows.Count > 0)
                    {
                        {
                            retuVal = JsonHelper.CreateJsonParameters(tb);
                        }
                    }
                }

            }
            catch (Exception)
            {
            }
            return retuVal;
        }
        /// <summary>
        /// Same as MaterialList_String, with precedence and status taken from the _FirstOpName
        /// lookup.
        /// </summary>
        static string MaterialList_String_FirstOpName(string OpName)
        {
            string retuVal = "";
            try
            {
                string carSerial;
                int precedence;
                string status;
                string engineSerial;
                string jobContent;
                int TheBatch;
                string startDate;
                string buildNum;

                bizFacade.MES1.Moby_Select_FirstOpName(OpName, out carSerial, out precedence, out status,
                   out engineSerial, out jobContent, out TheBatch, out startDate, out buildNum);


                System.Data.DataTable tb;

                //更新物料校验表 

                bizFacade.MES.PartMaterialVerify_Select(OpName, precedence, status, out tb);

                if (tb != null)

                {
                    if (tb.Rows.Count > 0)
                    {
                        {
                            retuVal = JsonHelper.CreateJsonParameters(tb);
                        }
                    }
                }

            }
            catch (Exception)
            {
            }
            return retuVal;
        }


        /// <summary>
        /// 质量要求实时显示
        /// </summary>
        /// <param name="OpName"></param>
        static string ShowTimelyQuality_String(string OpName)
        {
            // Unlike the other helpers, this one filters by engineSerial rather than by precedence
            // and status.
            string retuVal = "";
            try
            {
                string carSerial;
                int precedence;
                string status;
                string engineSerial;
                string jobContent;
                int TheBatch;
                string startDate;
                string buildNum;
                string NextOpName;

                bizFacade.MES1.Moby_Select(OpName, out carSerial, out precedence, out status,
                   out engineSerial, out jobContent, out TheBatch, out startDate, out buildNum, out NextOpName, 1);


                System.Data.DataTable tb;

                //获取质量要求

                bizFacade.MES.QualitySelect(OpName, engineSerial, out tb);

                if (tb != null)

                {
                    if (tb.Rows.Count > 0)
                    {
                        {
                            retuVal = JsonHelper.CreateJsonParameters(tb);
                        }
                    }
                }

            }
            catch (Exception)
            {
            }
            return retuVal;
        }

        /// <summary>
        /// engineSerial comes from Moby_Select_FirstOpName. The result is "" when no quality rows
        /// exist.
        /// </summary>
        static string ShowTimelyQuality_String_FirstOpName(string OpName)
        {
            string retuVal = "";
            try
            {
                string carSerial;
                int precedence;
                string status;
                string engineSerial;
                string jobContent;
                int TheBatch;
                string startDate;
                string buildNum;


                bizFacade.MES1.Moby_Select_FirstOpName(OpName, out carSerial, out precedence, out status,
                   out engineSerial, out jobContent, out TheBatch, out startDate, out buildNum);


                System.Data.DataTable tb;

                //获取质量要求

                bizFacade.MES.QualitySelect(OpName, engineSerial, out tb);

                if (tb != null)

                {
                    if (tb.Rows.Count > 0)
                    {
                        {
                            retuVal = JsonHelper.CreateJsonParameters(tb);
                        }
                    }
                }

            }
            catch (Exception)
            {
            }
            return retuVal;
        }
        /// <summary>
        /// 获取生产订单json
        /// </summary>
        /// <returns></returns>
        static string OrderFormList_String()
        {
            // Takes no station argument. The same engine-type table is read for every caller.
            string retuVal = "";
            try
            {
                System.Data.DataTable tb = null;
                bizFacade.ShaftPosition.EngineType_Select(out tb);

                if (tb != null)
                {
                    if (tb.Rows.Count > 0)
                    {
                        retuVal = JsonHelper.DataTableToJson(tb);
                    }
                }
            }
            catch (Exception)
            {
            }
            return retuVal;
        }

        static string Notice_String(string opname)
        {
            // The station name is the only filter for the notice rows read here.
            string retuVal = "";
            try
            {
                System.Data.DataTable tb = null;
                bizFacade.MES.ShowWindowNotice(opname, out tb);

                if (tb != null)
                {
                    if (tb.Rows.Count > 0)
                    {
                        retuVal = JsonHelper.DataTableToJson(tb);
                    }
                }
            }
            catch (Exception)
            {
            }
            return retuVal;
        }

        /// <summary>
        /// Pairs MessageNumm[i] with Value[i], so each value is one character. For example, codes
        /// "13" and value "10" send "MES|ProcessList|OP10|1" and "MES|PicShow|OP10|0". Value must
        /// be at least as long as MessageNumm, or Value[i] throws IndexOutOfRangeException.
        /// </summary>
        public static void Sendmessage(string MessageNumm, string Value, string OpName)
        {
            for (int i = 0; i < MessageNumm.Length; ++i)
            {
                // MessageNumm[i] is a char, so this call resolves to the private char overload
                // below, not to this method.
                Sendmessage(MessageNumm[i], Value[i].ToString(), OpName);
            }
        }

        //发送信息给工位机,OpName=客户机IP（也是工位号）
        private static void Sendmessage(char Num, string Value, string OpName)
        {
            //模拟发送下方消息
            string Message;
            // The codes are case-sensitive. Any character not listed, such as 'A' or '0', sends
            // nothing. Codes '4' and '8' produce the same OrderFormList message.
            switch (Num)
            {
                case '1'://工艺质量要求
                    // Code '1' sends the ProcessList command with the bare one-character value.
                    // The process JSON itself goes out only through ProcessList.
                    Message = "MES|ProcessList|" + OpName + "|" + Value;
                    AsyncSendMessage(Message);
                    break;
                case '2'://物料校验
                    Message = "MES|MaterialList|" + OpName + "|" + Value;
                    AsyncSendMessage(Message);
                    break;
                case '3'://工艺图片
                    Message = "MES|PicShow|" + OpName + "|" + Value;
                    AsyncSendMessage(Message);
                    break;
                case '4'://工位生产订单
                    Message = "MES|OrderFormList|" + OpName + "|" + Value;
                    AsyncSendMessage(Message);
                    break;
                case '5'://读取车辆相关内容
                    // Code '5' sends ShowMoby without the "_Resources" suffix, so receivers get
                    // the trigger and not the vehicle fields.
                    Message = "MES|ShowMoby|" + OpName + "|" + Value;
                    AsyncSendMessage(Message);
                    break;
                case '6':
                    Message = "MES|MaterialCheckPosition|" + OpName + "|" + Value;
                    AsyncSendMessage(Message);
                    break;
                case '7':
                    Message = "MES|WorkStart|" + OpName + "|" + Value;
                    AsyncSendMessage(Message);
                    break;
                case '8':
                    //下发工位生产订单
                    Message = "MES|OrderFormList|" + OpName + "|" + Value;
                    AsyncSendMessage(Message);
                    break;
                case '9':
                    Message = "MES|ConfirmOkGo|" + OpName + "|" + Value;
                    AsyncSendMessage(Message);
                    break;
                case 'a':
                    Message = "MES|FixAllow|" + OpName + "|" + Value;
                    AsyncSendMessage(Message);
                    break;
                case 'b':
                    Message = "MES|ShaftPosition|" + OpName + "|" + Value;//曲轴状态
                    AsyncSendMessage(Message);
                    break;
                case 'c':
                    // Here code 'c' maps to ShowQuality. SendMessageFun maps the same code to
                    // ShowTimelyQuality.
                    Message = "MES|ShowQuality|" + OpName + "|" + Value;
                    AsyncSendMessage(Message);
                    break;
            }
        }





    }
}
