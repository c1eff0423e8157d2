using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using DataLinkMesWork;
using MesDataFunction;
using PlcSim;

namespace Mes.Tests
{
    /// <summary>
    /// The test line: its stations and PLC tags in the database, PlcSim on PlcAddress (127.0.0.1:9601),
    /// the server started as MesServer's Program starts it, and its PLC window.
    /// </summary>
    internal static class Line
    {
        // TagID, station, type code, PLC address, monitored, column, item order, position, item, unit
        private static readonly object[][] Tags =
        {
            new object[] { 60101, "TS01", 66, "DB601.0", 0 },
            new object[] { 60102, "TS01", 21, "DB601.2", 0 },
            new object[] { 60103, "TS01", 14, "DB601.4", 1 },
            new object[] { 60104, "TS01", 9, "DB601.6", 0 },
            new object[] { 60105, "TS01", 10, "DB601.8", 0 },
            new object[] { 60106, "TS01", 11, "DB601.10", 0 },
            new object[] { 60107, "TS01", 80, "DB601.12", 0 },
            new object[] { 70101, "TS01", 101, "DB601.20", 0, 1, 1, "M1", "结果", "" },
            new object[] { 70102, "TS01", 102, "DB601.22", 0, 1, 1, "M1", "扭矩", "Nm" },
            new object[] { 70103, "TS01", 102, "DB601.24", 0, 1, 2, "M1", "角度", "Deg" },
        };

        private static readonly Lazy<MesWorkPlc> Server = new Lazy<MesWorkPlc>(() =>
        {
            DataAccess.ExecuteSQL("DELETE FROM MES_计划BOM_工位与名称 WHERE 工位号 LIKE 'TS%'");
            DataAccess.ExecuteSQL("DELETE FROM MES_基本变量_原始数据 WHERE 工位号 LIKE 'TS%'");
            DataAccess.ExecuteSQL("INSERT INTO MES_计划BOM_工位与名称 (工位号, 工位名称, MesServerCode, MesDll) VALUES ('TS01','测试工位1','1060','Function1060')");
            foreach (object[] t in Tags)
            {
                DataAccess.ExecuteSQL("INSERT INTO MES_基本变量_原始数据 (TagID, TagName, 工位号, 变量类型代码, TagAdr, 是否监控, 列位置, 变量排序, 测量位置, 测量项目, 测量单位) VALUES (" +
                    t[0] + ",'T" + t[0] + "','" + t[1] + "'," + t[2] + ",'" + t[3] + "'," + t[4] + "," + (t.Length > 5 ? t[5] : 0) + "," +
                    (t.Length > 5 ? t[6] : 0) + ",'" + (t.Length > 5 ? t[7] : "") + "','" + (t.Length > 5 ? t[8] : "") + "','" + (t.Length > 5 ? t[9] : "") + "')");
            }
            new PlcSimServer(new IPEndPoint(IPAddress.Loopback, 9601)).Start();
            MesServer.Program.Start();
            return new MesWorkPlc();
        });

        /// <summary>The started server's PLC window.</summary>
        public static MesWorkPlc Start() => Server.Value;

        /// <summary>One request to PlcSim, as anyone can send it ("R addr" / "W addr value").</summary>
        public static string Plc(string request)
        {
            using (var client = new TcpClient("127.0.0.1", 9601))
            {
                var writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\n" };
                writer.WriteLine(request);
                return new StreamReader(client.GetStream()).ReadLine();
            }
        }

        /// <summary>Everything published on topic (on broker url) from now on, by an Mqtt2 subscriber.</summary>
        public static BlockingCollection<string> Listen(string topic, string url = "127.0.0.1:1883")
        {
            var got = new BlockingCollection<string>();
            var sub = new MesWorkMqtt.Mqtt2 { MqttUrl = url, topic = topic };
            sub.mqttClient.ApplicationMessageReceivedHandler = new MQTTnet.Client.Receiving.MqttApplicationMessageReceivedHandlerDelegate(
                e => got.Add(MQTTnet.MqttApplicationMessageExtensions.ConvertPayloadToString(e.ApplicationMessage)));
            sub.StartAsync().Wait();
            System.Threading.Thread.Sleep(1500);
            return got;
        }

        /// <summary>The next message that starts with prefix, within the timeout.</summary>
        public static string Next(BlockingCollection<string> got, string prefix, int milliseconds = 8000)
        {
            DateTime until = DateTime.Now.AddMilliseconds(milliseconds);
            while (got.TryTake(out string msg, Math.Max(0, (int)(until - DateTime.Now).TotalMilliseconds)))
                if (msg.StartsWith(prefix)) return msg;
            return null;
        }
    }
}
