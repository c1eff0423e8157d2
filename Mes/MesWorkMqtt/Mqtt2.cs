/*
 * Instance-based MQTT wrapper. The constructor creates the managed client, and the caller sets
 * MqttUrl ("host:port") and topic before calling StartAsync. Each start uses a new random client
 * id with a clean session, so the broker carries no state between runs. No receive handler is
 * attached in this class; callers reach the public mqttClient field directly.
 */
using MQTTnet;
using MQTTnet.Extensions.ManagedClient;
using MQTTnet.Formatter;
using System;
using System.Text;
using System.Threading.Tasks;

namespace MesWorkMqtt
{
    public class Mqtt2
    {        
        public string MqttUrl;//mqtt的IP地址、端口 订阅主题
        public IManagedMqttClient mqttClient = null;
        public string topic = "";

        public Mqtt2()
        {
            mqttClient = new MqttFactory().CreateManagedMqttClient();
        }


        public async Task StartAsync()
        {
            var uri = MqttUrl;
            // Only array[0] and array[1] are read, so anything after a ',' is ignored; the
            // subscription topic comes from the topic field instead.
            var array = uri.Split(':',',');
            string mqttUser = ""; //mqtt用户名
            string mqttPassword = ""; //mqtt密码
            var options = new MQTTnet.Client.Options.MqttClientOptions()
            {
                ClientId = Guid.NewGuid().ToString(),
                ProtocolVersion = MqttProtocolVersion.V500,
                ChannelOptions = new MQTTnet.Client.Options.MqttClientTcpOptions()
                {
                    Server = array[0],
                    Port = Convert.ToInt32(array[1])
                },
                CleanSession = true,
                KeepAlivePeriod = TimeSpan.FromSeconds(100),
                Credentials = new MQTTnet.Client.Options.MqttClientCredentials()
                {
                    Username = mqttUser,
                    Password = Encoding.UTF8.GetBytes(mqttPassword)
                },
            };
            await mqttClient.StartAsync(new ManagedMqttClientOptions
            {
                ClientOptions = options
            });
            // Uses whatever topic holds at this moment, so it must be assigned before StartAsync.
            await mqttClient.SubscribeAsync(new MqttTopicFilter
            {
                Topic = topic,
            });
        }
        // 发布
        public async Task Publish(string publish_topic, string publish_msg)
        {
            // The constructor always sets mqttClient, so this check only matters if a caller
            // clears the field; QoS 2 is used, and errors are dropped.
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

        public  async Task StopAsync()
        {
            if (mqttClient != null)
            {
                // Unsubscribes the current value of topic; if it changed after StartAsync, the
                // original filter stays subscribed until StopAsync.
                await mqttClient.UnsubscribeAsync(new[] { topic });
                await mqttClient.StopAsync();
            }
        }
    }
}
