/*
 * Sends station messages of the form "MES|<command>|<station>|<value>" through
 * MesServerWork.MIS_BASE.asyncSendMessage rather than publishing to MQTT itself. A code string is
 * expanded one character at a time into commands, using the same codes as SendMessage.Sendmessage
 * except that 'c' maps to ShowTimelyQuality. Notices are stored through bizFacade before a fixed
 * "MES|Notice|<station>|1" message goes out.
 */
using System;

namespace MesServerFunctions
{
    public class SendMessageFun
    {
        //发送信息给工位机,OpName=客户机IP（也是工位号）
        public static void SendMessage(string MessageNumm, string Value, string OpName)
        {
            // As in SendMessage.Sendmessage, Value[i] is paired with each code, so Value must be
            // at least as long as MessageNumm.
            for (int i = 0; i < MessageNumm.Length; ++i)
            {
                SendMessage(MessageNumm[i], Value[i].ToString(), OpName);
            }
        }

        /// <summary>
        /// 实时连接控制器的工位号发送消息给[工位机]以显示连接成功信息,注意只有此地方群发,其它没有群发
        /// </summary>
        /// <param name="OpName"></param>
        public static void SendInfomation(string Command, string Value, string OpName)
        {
            string Message = "MES|" + Command + "|" + OpName + "|" + Value;
            AsyncSendMessage(Message);
        }

        /// <summary>
        /// 发送通知
        /// </summary>       
        /// <param name="opname"></param>
        public static void AsyncSendMessage_Notice(string opname, string notice)
        {
            // The notice is stored first, and the message below carries only the flag "1", not the
            // notice text.
            bizFacade.BaseDataSystemMES.Web_Notice_Insert(opname, notice);

            // For station OP10 this is "MES|Notice|OP10|1". It is handed to MIS_BASE rather than
            // built from Notice_String JSON as in SendMessage.
            string mes = "MES|Notice|" + opname + "|1";
            MesServerWork.MIS_BASE.asyncSendMessage(mes);
        }

        //发送信息给工位机,OpName=客户机IP（也是工位号）
        private static void SendMessage(char Num, string Value, string OpName)
        {
            //模拟发送下方消息
            string Message;
            switch (Num)
            {
                case '1'://工艺质量要求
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
                case 'c'://质量要求实时质量
                    // Code 'c' sends ShowTimelyQuality here, not the ShowQuality command used in
                    // SendMessage.
                    Message = "MES|ShowTimelyQuality|" + OpName + "|" + Value;
                    AsyncSendMessage(Message);
                    break;
            }
        }

        /// <summary>
        /// 实时发送工位实际完成数量
        /// </summary>
        /// <param name="OpName"></param>
        /// <param name="tagValue"></param>
        private void SendActuallyCount(string OpName, int tagValue)
        {
            // Counts are sent only when tagValue is 0; any other value does nothing.
            if (tagValue == 0)
            {
                try
                {
                    int carCount = 0;
                    int productionCount = 0;
                    // Uses OpNameCount_New, while SendMessage.SendActuallyCount uses
                    // OpNameCount_BQ. The payload format "carCount&productionCount" is the same.
                    bizFacade.BaseDataSystemMES.OpNameCount_New(OpName, out carCount, out productionCount);
                    SendInfomation("ActuallyCount", carCount.ToString() + "&" + productionCount.ToString(),
                        OpName);
                }
                catch (Exception)
                {
                }
            }
        }

        public static void AsyncSendMessage(string Message)
        {
            // Every message from this class ends here, so delivery depends entirely on
            // MIS_BASE.asyncSendMessage.
            MesServerWork.MIS_BASE.asyncSendMessage(Message);
        }

        private void asyncSendMessageToMark(string Message)
        {
            string temp = Message;
        }

        private void asyncSendMessageLED(string OpName)
        {
            string ledline = "MIS|" + OpName + "|0|1";
        }
    }
}
