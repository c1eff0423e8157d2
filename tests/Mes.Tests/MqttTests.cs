/*
 * Tests publishing over MQTT. A direct publish reaches a Line.Listen subscriber, and a message
 * published while the broker port is unreachable arrives once a connection on that port forwards
 * to the broker on 1883.
 */
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using MesWorkMqtt;
using Xunit;

namespace Mes.Tests
{
    public class MqttTests
    {
        [Fact]
        public async Task Publish_ReachesSubscriber()
        {
            Line.Start();
            var got = Line.Listen("MES/Test/out");
            await Mqtt.Publish("MES/Test/out", "MES|Notice|OP10|扫码");
            Assert.Equal("MES|Notice|OP10|扫码", Line.Next(got, "MES|"));
        }

        [Fact]
        public async Task PublishBeforeBrokerAnswers_IsDeliveredOnceItDoes()
        {
            var got = Line.Listen("MES/Test/late");
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // Binding port 0 picks a free port, which is then released so nothing is listening
            // there while the publisher starts.
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            var publisher = new Mqtt2 { MqttUrl = "127.0.0.1:" + port, topic = "MES/Test/none" };
            await publisher.StartAsync();
            await publisher.Publish("MES/Test/late", "queued while offline");
            await Task.Delay(1500);
            // Nothing may arrive while the port is closed.
            Assert.Empty(got);

            // the broker becomes reachable on that port: a forwarder to mosquitto
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            // Accepts a single connection and copies bytes both ways between it and the broker.
            _ = Task.Run(async () =>
            {
                var client = await listener.AcceptTcpClientAsync();
                var broker = new TcpClient("127.0.0.1", 1883);
                _ = client.GetStream().CopyToAsync(broker.GetStream());
                await broker.GetStream().CopyToAsync(client.GetStream());
            });
            // Gives the publisher up to 10 s to reconnect and deliver the queued message.
            Assert.Equal("queued while offline", Line.Next(got, "queued", 10000));
            listener.Stop();
        }
    }
}
