/*
 * Wraps one process-wide managed MQTT client held in static fields and configured from the MqttUrl
 * app setting. StartAsync parses that setting into broker host, port and topic, creates and starts
 * the client, then subscribes to the topic. Publish and StopAsync reuse the same static client and
 * topic, so StartAsync must run first. Publish sends text payloads with exactly-once QoS and does
 * nothing while no client exists.
 */
using MQTTnet;
using MQTTnet.Client.Connecting;
using MQTTnet.Client.Disconnecting;
using MQTTnet.Client.Options;
using MQTTnet.Client.Receiving;
using MQTTnet.Extensions.ManagedClient;
using MQTTnet.Formatter;
using System;
using System.Configuration;
using System.Text;
using System.Threading.Tasks;

namespace MesWorkMqtt1
{
    public class Mqtt
    {
        public static IManagedMqttClient mqttClient = null;
        public static string MqttUrl = ConfigurationManager.AppSettings["MqttUrl"];
        /// <summary>
        /// Set by StartAsync so that StopAsync unsubscribes from the same topic.
        /// </summary>
        public static string topic = "";

        public static async Task StartAsync()
        {
            string uri = MqttUrl;

            // Expects host, port and topic in that order, e.g. "broker:1883,line1" gives
            // ["broker", "1883", "line1"]; fewer than three parts or a non-numeric port throws
            // further down.
            var arr = uri.Split(':', ',');  //使用：或 ，分割


            var mqttUser = "";//用户名

            var mqttPassword = "";//密码

            var options = new MqttClientOptions
            {
                ClientId = Guid.NewGuid().ToString(),
                ProtocolVersion = MqttProtocolVersion.V311,
                ChannelOptions = new MqttClientTcpOptions
                {
                    Server = arr[0],
                    Port = Convert.ToInt32(arr[1]),
                },
                CleanSession = true,
                KeepAlivePeriod = TimeSpan.FromSeconds(100),
                Credentials = new MqttClientCredentials
                {
                    Username = mqttUser,
                    Password = Encoding.UTF8.GetBytes(mqttPassword)
                }
            };

            mqttClient = new MqttFactory().CreateManagedMqttClient();


            // The handlers are attached before StartAsync, so events from the first connection
            // attempt reach them.
            mqttClient.ConnectedHandler = new MqttClientConnectedHandlerDelegate(OnSubscriberConnected);
            mqttClient.DisconnectedHandler = new MqttClientDisconnectedHandlerDelegate(OnSubscriberDisconnected);
            mqttClient.ApplicationMessageReceivedHandler = new MqttApplicationMessageReceivedHandlerDelegate(OnSubscriberMessageReceived);



            await mqttClient.StartAsync(
              new ManagedMqttClientOptions
              {
                  ClientOptions = options
              });

            // The topic is stored only after the client has started, so StopAsync unsubscribes
            // from whatever topic the last start used.
            topic = arr[2];

            await mqttClient.SubscribeAsync(new MqttTopicFilter() { Topic = topic });


        }
        /// <summary>
        /// 发布消息
        /// </summary>
        /// <param name="publish_topic"></param>
        /// <param name="publish_msg"></param>
        /// <returns></returns>
        public static async Task Publish(string publish_topic, string publish_msg)
        {
            // Null until StartAsync has created the client, so calls made before then send
            // nothing.
            if (mqttClient != null)
            {
                try
                {
                    string topic = publish_topic;
                    string msg = publish_msg;
                    await mqttClient.PublishAsync(new MqttApplicationMessageBuilder()
                        .WithTopic(topic)
                        .WithPayload(msg)
                        .WithExactlyOnceQoS()
                        .Build());
                }
                catch (Exception)
                {

                }
            }

        }

        /// <summary>
        /// 停止指定订阅者
        /// </summary>
        /// <returns></returns>
        public static async Task StopAsync()
        {
            if (mqttClient != null)
            {
                await mqttClient.UnsubscribeAsync(new string[] { topic });
                await mqttClient.StopAsync();
            }
        }

        private static void OnSubscriberConnected(MqttClientConnectedEventArgs x)
        {
            string msg = x.AuthenticateResult.ResultCode.ToString();

        }
        private static void OnSubscriberDisconnected(MqttClientDisconnectedEventArgs x)
        {
        }
        private static void OnSubscriberMessageReceived(MqttApplicationMessageReceivedEventArgs x)
        {
            string msg = x.ApplicationMessage.ConvertPayloadToString();
        }
    }
}
