/*
 * Sets up and drives one shared test line for the other test classes. On first use it rewrites the
 * TS stations' rows in the database, starts the PLC simulator on loopback port 9601 and then the
 * MES server, and keeps one MQTT station client for publishing. The helpers here reach the PLC
 * through one-line text requests over TCP, and watch for results by polling the simulator, the
 * notice table or an MQTT collection until a deadline. Start must run before anything that needs
 * the server or these database rows, because its lazy initializer is what inserts and loads them.
 * Every test in the process shares that one setup.
 */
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
        // TS01: TagID, station, type code, PLC address (all in data block DB601), monitored[, column, item order, position, item, unit]
        internal static readonly object[][] Tags =
        {
            new object[] { 60101, "TS01", 66, "DB601.0", 0 },
            new object[] { 60102, "TS01", 21, "DB601.2", 0 },
            new object[] { 60103, "TS01", 14, "DB601.4", 1 },
            new object[] { 60104, "TS01", 9, "DB601.6", 0 },
            new object[] { 60105, "TS01", 10, "DB601.8", 0 },
            new object[] { 60106, "TS01", 11, "DB601.10", 0 },
            new object[] { 60107, "TS01", 80, "DB601.12", 0 },
            new object[] { 60108, "TS01", 63, "DB601.14", 1 },
            new object[] { 60109, "TS01", 44, "DB601.16", 1 },
            new object[] { 60110, "TS01", 19, "DB601.18", 1 },
            new object[] { 60111, "TS01", 22, "DB601.26", 1 },
            new object[] { 60112, "TS01", 43, "DB601.28", 1 },
            new object[] { 60113, "TS01", 65, "DB601.30", 1 },
            new object[] { 60114, "TS01", 125, "DB601.32", 1 },
            new object[] { 60115, "TS01", 126, "DB601.34", 1 },
            new object[] { 60116, "TS01", 7, "DB601.36", 0 },
            new object[] { 60117, "TS01", 20, "DB601.38", 0 },
            new object[] { 60118, "TS01", 51, "DB601.40", 0 },
            new object[] { 60119, "TS01", 8, "DB601.42", 0 },
            new object[] { 60120, "TS01", 5, "DB601.44", 0 },
            new object[] { 60121, "TS01", 73, "DB601.46", 0 },
            new object[] { 60122, "TS01", 74, "DB601.48", 0 },
            new object[] { 60123, "TS01", 75, "DB601.50", 0 },
            new object[] { 60124, "TS01", 116, "DB601.52", 0 },
            new object[] { 60125, "TS01", 39, "DB601.54", 0 },
            new object[] { 60126, "TS01", 23, "DB601.56", 0 },
            new object[] { 60127, "TS01", 32, "DB601.58", 0 },
            new object[] { 60128, "TS01", 35, "DB601.60", 0 },
            new object[] { 60129, "TS01", 38, "DB601.62", 0 },
            new object[] { 60130, "TS01", 54, "DB601.64", 0 },
            new object[] { 60131, "TS01", 30, "DB601.66", 0 },
            new object[] { 60132, "TS01", 77, "DB601.68", 0 },
            new object[] { 60133, "TS01", 88, "DB601.70", 0 },
            new object[] { 60134, "TS01", 79, "DB601.72", 0 },
            new object[] { 60135, "TS01", 27, "DB601.74", 0 },
            new object[] { 60136, "TS01", 234, "DB601.76", 0 },
            new object[] { 60137, "TS01", 217, "DB601.78", 0 },
            new object[] { 60138, "TS01", 233, "DB601.80", 0 },
            new object[] { 60139, "TS01", 128, "DB601.82", 0 },
            new object[] { 60140, "TS01", 138, "DB601.84", 0 },
            new object[] { 60141, "TS01", 148, "DB601.86", 0 },
            new object[] { 60142, "TS01", 129, "DB601.88", 0 },
            new object[] { 60143, "TS01", 139, "DB601.90", 0 },
            new object[] { 60144, "TS01", 149, "DB601.92", 0 },
            new object[] { 60145, "TS01", 72, "DB601.94", 0 },
            new object[] { 70101, "TS01", 101, "DB601.20", 0, 1, 1, "M1", "结果", "" },
            new object[] { 70102, "TS01", 102, "DB601.22", 0, 1, 1, "M1", "扭矩", "Nm" },
            new object[] { 70103, "TS01", 102, "DB601.24", 0, 1, 2, "M1", "角度", "Deg" },
            new object[] { 90101, "TS01", 1002, "DB601.200", 0, 0, 0, "液压站", "压力低", "" },
        };

        /// <summary>
        /// Runs once per test process, on the first Start call. Later calls return the same
        /// MesWorkPlc without touching the database or restarting anything.
        /// </summary>
        private static readonly Lazy<MesWorkPlc> Server = new Lazy<MesWorkPlc>(() =>
        {
            // Every station row matching TS is cleared before the inserts, so a rerun does not add
            // a second copy of the station and tag rows.
            DataAccess.ExecuteSQL("DELETE FROM MES_计划BOM_工位与名称 WHERE 工位号 LIKE 'TS%'");
            DataAccess.ExecuteSQL("DELETE FROM MES_基本变量_原始数据 WHERE 工位号 LIKE 'TS%'");
            // TS01 is registered with server code 1060 and station library Function1060, which the
            // start-up maps are expected to expose.
            DataAccess.ExecuteSQL("INSERT INTO MES_计划BOM_工位与名称 (工位号, 工位名称, MesServerCode, MesDll) VALUES ('TS01','测试工位1','1060','Function1060')");
            foreach (object[] t in Tags)
            {
                // TagName is T plus the TagID, so 60101 becomes T60101. A five-entry row gets 0 in
                // the two numeric extra columns and empty text in the three text ones, while a
                // ten-entry row such as 70102 supplies all of them.
                DataAccess.ExecuteSQL("INSERT INTO MES_基本变量_原始数据 (TagID, TagName, 工位号, 变量类型代码, TagAdr, 是否监控, 列位置, 变量排序, 测量位置, 测量项目, 测量单位) VALUES (" +
                    t[0] + ",'T" + t[0] + "','" + t[1] + "'," + t[2] + ",'" + t[3] + "'," + t[4] + "," + (t.Length > 5 ? t[5] : 0) + "," +
                    (t.Length > 5 ? t[6] : 0) + ",'" + (t.Length > 5 ? t[7] : "") + "','" + (t.Length > 5 ? t[8] : "") + "','" + (t.Length > 5 ? t[9] : "") + "')");
            }
            // The simulator is listening on loopback 9601 before the server starts, and this is
            // the same endpoint that Plc and Trigger talk to.
            new PlcSimServer(new IPEndPoint(IPAddress.Loopback, 9601)).Start();
            // The station and tag rows are inserted before this call, so whatever the server loads
            // at start-up already includes TS01.
            MesServer.Program.Start();
            return new MesWorkPlc();
        });

        /// <summary>
        /// A single station client, created and connected on the first Send.
        /// </summary>
        private static readonly Lazy<MesWorkMqtt.Mqtt2> Station = new Lazy<MesWorkMqtt.Mqtt2>(() =>
        {
            var station = new MesWorkMqtt.Mqtt2 { MqttUrl = "127.0.0.1:1883", topic = "MES/Test/station" };
            // Waits for StartAsync to complete before the client is handed out.
            station.StartAsync().Wait();
            return station;
        });

        /// <summary>Publishes a message to the server's topic (MqttUrl) as a station would.</summary>
        public static void Send(string message) => Station.Value.Publish("MES/Server", message).Wait();

        /// <summary>TS01's PLC address of a tag-type code.</summary>
        public static string Adr(int code)
        {
            // Scans Tags in order and returns the first match. Code 102 appears twice, so Adr(102)
            // gives DB601.22 and never DB601.24.
            foreach (object[] t in Tags)
                if ((int)t[2] == code) return (string)t[3];
            // A code that is not in Tags, such as 999, throws instead of returning an address.
            throw new ArgumentException("no tag for code " + code);
        }

        /// <summary>Sets a TS01 PLC value so that the PLC window sees it change to value.</summary>
        public static void Trigger(int code, string value)
        {
            // Reads the current value first, because writing a value the PLC already holds would
            // not be a change.
            string now = Plc("R " + Adr(code));
            // An empty read is treated as 0, so setting 0 on a never-written address also takes
            // the extra step.
            if (now == value || now == "" && value == "0")
            {
                // Writes the opposite value first: a target of 1 over a current 1 writes 0, and a
                // target of 0 writes 1. That intermediate value stands for 400 ms before the real
                // one is written.
                Plc("W " + Adr(code) + " " + (value == "0" ? "1" : "0"));
                System.Threading.Thread.Sleep(400);
            }
            Plc("W " + Adr(code) + " " + value);
            // Also pauses after the final write, so the caller continues only after the value has
            // stood for 400 ms.
            System.Threading.Thread.Sleep(400);
        }

        /// <summary>Waits until TS01's PLC value of a code is expected; returns the last value read.</summary>
        public static string WaitPlc(int code, string expected, int milliseconds = 5000)
        {
            // The deadline is wall-clock time. The default gives five seconds of reads spaced
            // about 50 ms apart.
            DateTime until = DateTime.Now.AddMilliseconds(milliseconds);
            string value;
            while ((value = Plc("R " + Adr(code))) != expected && DateTime.Now < until)
                System.Threading.Thread.Sleep(50);
            // On timeout this is the last value read rather than expected, so callers must compare
            // it themselves.
            return value;
        }

        /// <summary>The newest notice id, to look for notices after it.</summary>
        public static int NoticeMark()
        {
            // IFNULL turns an empty table into 0, so the mark is 0 before any notice exists and
            // every later id is above it.
            DataAccess.ExecuteDataTable("SELECT IFNULL(MAX(ID), 0) FROM MES界面显示_弹窗消息", out System.Data.DataTable dt);
            return Convert.ToInt32(dt.Rows[0][0]);
        }

        /// <summary>Whether TS01 gets the notice text (stored for the station's pop-up) after mark, within the timeout.</summary>
        public static bool WaitNotice(string text, int mark, int milliseconds = 8000)
        {
            DateTime until = DateTime.Now.AddMilliseconds(milliseconds);
            // The do-while runs the query at least once, even with a zero or negative timeout.
            do
            {
                // Only TS01 rows with an ID above mark and exactly this text count, so notices
                // stored before NoticeMark was taken are ignored.
                DataAccess.ExecuteDataTable("SELECT COUNT(*) FROM MES界面显示_弹窗消息 WHERE 工位号 = 'TS01' AND ID > " + mark +
                    " AND Notice = '" + text + "'", out System.Data.DataTable dt);
                if (Convert.ToInt32(dt.Rows[0][0]) > 0) return true;
                System.Threading.Thread.Sleep(100);
            } while (DateTime.Now < until);
            return false;
        }

        /// <summary>One row of a query, or null.</summary>
        public static object[] Row(string sql)
        {
            DataAccess.ExecuteDataTable(sql, out System.Data.DataTable dt);
            // Returns only the first row. An empty result gives null rather than throwing.
            return dt.Rows.Count > 0 ? dt.Rows[0].ItemArray : null;
        }

        /// <summary>The started server's PLC window.</summary>
        public static MesWorkPlc Start() => Server.Value;

        /// <summary>One request to PlcSim, as anyone can send it ("R addr" / "W addr value").</summary>
        public static string Plc(string request)
        {
            // Each request opens its own connection to the simulator and closes it once the reply
            // has been read.
            using (var client = new TcpClient("127.0.0.1", 9601))
            {
                // AutoFlush sends the line at once and NewLine is a bare LF, so the whole request
                // reaches the simulator before the blocking read below.
                var writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\n" };
                writer.WriteLine(request);
                // Returns the simulator's single reply line. ReadLine gives null if the connection
                // closes before a line arrives.
                return new StreamReader(client.GetStream()).ReadLine();
            }
        }

        /// <summary>Everything published on topic (on broker url) from now on, by an Mqtt2 subscriber.</summary>
        public static BlockingCollection<string> Listen(string topic, string url = "127.0.0.1:1883")
        {
            var got = new BlockingCollection<string>();
            var sub = new MesWorkMqtt.Mqtt2 { MqttUrl = url, topic = topic };
            // The handler is replaced before StartAsync, so every payload received on topic is
            // added to the collection as a string.
            sub.mqttClient.ApplicationMessageReceivedHandler = new MQTTnet.Client.Receiving.MqttApplicationMessageReceivedHandlerDelegate(
                e => got.Add(MQTTnet.MqttApplicationMessageExtensions.ConvertPayloadToString(e.ApplicationMessage)));
            sub.StartAsync().Wait();
            // Waits 1.5 s after starting so the subscription is in place before the caller
            // publishes anything it expects to catch.
            System.Threading.Thread.Sleep(1500);
            return got;
        }

        /// <summary>The next message that starts with prefix, within the timeout.</summary>
        public static string Next(BlockingCollection<string> got, string prefix, int milliseconds = 8000)
        {
            DateTime until = DateTime.Now.AddMilliseconds(milliseconds);
            // Waits only for the time left until the deadline. Math.Max keeps the timeout from
            // going negative, which TryTake would reject, or treat as infinite at -1.
            while (got.TryTake(out string msg, Math.Max(0, (int)(until - DateTime.Now).TotalMilliseconds)))
                if (msg.StartsWith(prefix)) return msg;
            // Messages that do not start with prefix are taken and dropped, so a later Next on the
            // same collection will not see them. Null means nothing matched in time.
            return null;
        }
    }
}
