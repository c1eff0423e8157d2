using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using MesWorkMqtt;
using MQTTnet;
using MQTTnet.Client.Receiving;
using Xunit;

namespace Mes.Tests
{
    public class MqttTests
    {
        /// <summary>An Mqtt2 subscriber on the broker; collects what arrives.</summary>
        internal static async Task<BlockingCollection<string>> Subscribe(string url, string topic)
        {
            var got = new BlockingCollection<string>();
            var sub = new Mqtt2 { MqttUrl = url, topic = topic };
            sub.mqttClient.ApplicationMessageReceivedHandler = new MqttApplicationMessageReceivedHandlerDelegate(
                e => got.Add(e.ApplicationMessage.Topic + " " + e.ApplicationMessage.ConvertPayloadToString()));
            await sub.StartAsync();
            await Task.Delay(1500);
            return got;
        }

        [Fact]
        public async Task Publish_ReachesSubscriber_AndSubscribedTopicReachesHandler()
        {
            await Mqtt.StartAsync();
            var got = await Subscribe("127.0.0.1:1883", "MES/Test/out");
            await Mqtt.Publish("MES/Test/out", "MES|Notice|OP10|扫码");
            Assert.True(got.TryTake(out string msg, 5000));
            Assert.Equal("MES/Test/out MES|Notice|OP10|扫码", msg);

            var received = new BlockingCollection<string>();
            Mqtt.mqttClient.ApplicationMessageReceivedHandler = new MqttApplicationMessageReceivedHandlerDelegate(
                e => received.Add(e.ApplicationMessage.ConvertPayloadToString()));
            var publisher = new Mqtt2 { MqttUrl = "127.0.0.1:1883", topic = "unused" };
            await publisher.StartAsync();
            await publisher.Publish(Mqtt.topic, "BarCode|1|OP10|ABC");
            Assert.True(received.TryTake(out string inbound, 5000));
            Assert.Equal("BarCode|1|OP10|ABC", inbound);
        }

        [Fact]
        public async Task PublishBeforeBrokerAnswers_IsDeliveredOnceItDoes()
        {
            var got = await Subscribe("127.0.0.1:1883", "MES/Test/late");
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            var publisher = new Mqtt2 { MqttUrl = "127.0.0.1:" + port, topic = "MES/Test/none" };
            await publisher.StartAsync();
            await publisher.Publish("MES/Test/late", "queued while offline");
            await Task.Delay(1500);
            Assert.Empty(got);

            // the broker becomes reachable on that port: a forwarder to mosquitto
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            _ = Task.Run(async () =>
            {
                var client = await listener.AcceptTcpClientAsync();
                var broker = new TcpClient("127.0.0.1", 1883);
                _ = client.GetStream().CopyToAsync(broker.GetStream());
                await broker.GetStream().CopyToAsync(client.GetStream());
            });
            Assert.True(got.TryTake(out string msg, 10000));
            Assert.Equal("MES/Test/late queued while offline", msg);
            listener.Stop();
        }
    }
}
