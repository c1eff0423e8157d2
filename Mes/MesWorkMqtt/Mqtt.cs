/*
 * Wraps one process-wide MQTT connection in static state. StartAsync reads host, port and a
 * subscription topic from the "MqttUrl" app setting and starts a managed MQTTnet client with a
 * fixed client id and a kept session. It then subscribes and hands each received payload, as a
 * string, to MesServerWork.MIS_BASE.FunWork. Publish and PublishQos0 do nothing until StartAsync
 * has set mqttClient. StopAsync undoes the subscription that StartAsync recorded and then stops
 * the client.
 */
using MQTTnet;
using MQTTnet.Client.Receiving;
using MQTTnet.Extensions.ManagedClient;
using MQTTnet.Formatter;
using System;
using System.Configuration;
using System.Text;
using System.Threading.Tasks;

namespace MesWorkMqtt
{
    public class Mqtt
    {
        public static string MqttUrl = ConfigurationManager.AppSettings["MqttUrl"];        // MQTT服务器IP地址和端口,订阅主题以','区分
        public static IManagedMqttClient mqttClient = null;
        public static string topic = "";
        public static async Task StartAsync()
        {
            var uri = MqttUrl;
            // Splitting on both ':' and ',' turns "host:1883,work" into ["host","1883","work"];
            // fewer than three parts throws on the indexing below, and a topic containing ':' or
            // ',' is cut at that character.
            var array = uri.Split(':', ',');
            string mqttUser = "DataClient"; //mqtt用户名
            string mqttPassword = ""; //mqtt密码
            // The fixed ClientId is what lets the broker match the kept session (CleanSession
            // false) when this client reconnects.
            var options = new MQTTnet.Client.Options.MqttClientOptions()
            {
                ClientId = "DataClient-000000001",
                ProtocolVersion = MqttProtocolVersion.V500,
                ChannelOptions = new MQTTnet.Client.Options.MqttClientTcpOptions()
                {
                    Server = array[0],
                    Port = Convert.ToInt32(array[1])
                },
                CleanSession = false,
                SessionExpiryInterval = 300,//等级1+会话不清除时 当设为 300 秒时，客户端断开连接后，代理将保留会话状态长达 5 分钟。
                KeepAlivePeriod = TimeSpan.FromSeconds(20), //心跳 
                Credentials = new MQTTnet.Client.Options.MqttClientCredentials()
                {
                    Username = mqttUser,
                    Password = Encoding.UTF8.GetBytes(mqttPassword)
                },
            };
            mqttClient = new MqttFactory().CreateManagedMqttClient();
            // The handler is attached before StartAsync so messages from a resumed session that
            // arrive right after connecting already have a receiver.
            mqttClient.ApplicationMessageReceivedHandler = new MqttApplicationMessageReceivedHandlerDelegate(OnSubscriberMessageReceived);
            await mqttClient.StartAsync(new ManagedMqttClientOptions
            {
                ClientOptions = options
            });
            // Kept in the static field so StopAsync can unsubscribe the same filter.
            topic = array[2];
            await mqttClient.SubscribeAsync(new MqttTopicFilter
            {
                Topic = topic,
            });
        }
        // 发布
        public static async Task Publish(string publish_topic, string publish_msg)
        {
            // Sends with QoS 2; any exception from PublishAsync is caught and dropped, so callers
            // never see a failure.
            if (mqttClient != null)
            {
                try
                {
                    await mqttClient.PublishAsync(new MqttApplicationMessageBuilder()
                        .WithTopic(publish_topic)
                        .WithPayload(publish_msg)
                        .WithExactlyOnceQoS()
                        .Build());
                }
                catch (Exception ex)
                {

                }
            }
        }
        // 发布 Qos为1 代理至少应将应用程序消息发送给订阅用户1次
        public static async Task PublishQos0(string publish_topic, string publish_msg)
        {
            // No try/catch here, so publish exceptions reach the caller.
            if (mqttClient != null)
            {
                await mqttClient.PublishAsync(new MqttApplicationMessageBuilder()
                    .WithTopic(publish_topic)
                    .WithPayload(publish_msg)
                    .WithAtLeastOnceQoS()
                    .Build());
            }
        }

        // 收到的消息交给工位程序分发
        private static void OnSubscriberMessageReceived(MqttApplicationMessageReceivedEventArgs x)
        {
            // Only the payload text is passed on; the topic is not, so FunWork cannot tell which
            // topic a message came from.
            MesServerWork.MIS_BASE.FunWork(x.ApplicationMessage.ConvertPayloadToString());
        }

        public static async Task StopAsync()
        {
            if (mqttClient != null)
            {
                // Unsubscribes before stopping the client; if StartAsync never ran, mqttClient is
                // null and the method does nothing.
                await mqttClient.UnsubscribeAsync(new[] { topic });
                await mqttClient.StopAsync();
            }
        }
    }
}
