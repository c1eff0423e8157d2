/*
 * Keeps a table of PLC tags loaded from the database and reads and writes them over one line-based
 * TCP connection. A background thread polls the monitored tags and reports changes. Tag lookup,
 * reading and writing are static and shared by every instance. Each request is one text line
 * answered by one line, and a lock serializes them. The poll thread compares each monitored tag
 * with the last reading it kept. It calls the virtual OPCTagData_TagDataOnChangeMIS when a value
 * changes and PlcStateEvent when reachability flips, so subclasses override these to react.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using DoWhatPlc;
using OpcData;

namespace MesWork
{
    /// <summary>
    /// PLC 连接窗体：从数据库加载变量表（MES_基本变量_原始数据），经 PlcAddress 读写 PLC，
    /// 定时轮询监控变量，值变化时触发 OPCTagData_TagDataOnChangeMIS，连接变化时触发 PlcStateEvent
    /// </summary>
    public class PlcLinkForm : Form
    {
        /// <summary>
        /// Distinct station names of the loaded tags in sorted order; each LoadTagList replaces the
        /// list.
        /// </summary>
        public static List<string> opNameList = new List<string>();
        /// <summary>
        /// Built in full before it is assigned, so readers see either the old set or the new one,
        /// never a partial one.
        /// </summary>
        private static ConcurrentDictionary<string, TagFormat> tagList;
        /// <summary>
        /// Guards the shared connection and keeps each request paired with its own reply line.
        /// </summary>
        private static readonly object plcLocker = new object();
        private static TcpClient plcClient;
        private static StreamReader plcReader;
        private static StreamWriter plcWriter;

        /// <summary>
        /// Last kept reading per tag ID; only the poll thread touches it.
        /// </summary>
        private readonly Dictionary<string, TagFormat> lastValues = new Dictionary<string, TagFormat>();
        private readonly Thread pollThread;
        private volatile bool polling = true;
        /// <summary>
        /// Null until the first pass, so the first poll always raises PlcStateEvent.
        /// </summary>
        private bool? connected;

        public PlcLinkForm()
        {
            Text = "MES PLC";
            // Loads tags from the database on the calling thread before polling starts. The poll
            // thread is a background thread and does not keep the process alive.
            LoadTagList();
            pollThread = new Thread(PollLoop) { IsBackground = true, Name = "PLC poll" };
            pollThread.Start();
        }

        /// <summary>
        /// Both handlers run on the poll thread, not the UI thread, so an override that updates
        /// controls must marshal with Invoke.
        /// </summary>
        public virtual void OPCTagData_TagDataOnChangeMIS(object sender, CustomeEvetnArgs e)
        {
        }

        public virtual void PlcStateEvent(object sender, PlcStateEvetnArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            // The poll loop exits after it finishes its current pass and sleep.
            polling = false;
            base.Dispose(disposing);
        }

        #region 变量表

        /// <summary>
        /// 加载启用的变量（地址、工位号、变量类型代码、数据类型、排序列）
        /// </summary>
        public static void LoadTagList()
        {
            var dataTypes = new Dictionary<string, string>();
            // Maps a tag type code to a data type name. A tag whose code has no entry gets
            // "String" and keeps the raw reply text.
            foreach (DataRow row in bizFacade.BaseDataSystemMES.dt_TagTypeDataType().Rows)
                dataTypes[row["变量类型代码"].ToString()] = row["TagTypeDataType"].ToString();

            var tags = new ConcurrentDictionary<string, TagFormat>();
            foreach (DataRow row in bizFacade.BaseDataSystemMES.dt_Signal().Rows)
            {
                // Only rows whose enabled column reads exactly "1" are loaded.
                if (Convert.ToString(row["是否启用"]) != "1") continue;
                string code = row["变量类型代码"].ToString();
                TagFormat tf = new TagFormat
                {
                    TagID = row["TagID"].ToString(),
                    TagName = row["TagName"].ToString(),
                    OpName = row["工位号"].ToString(),
                    DataSources = row["数据来源"].ToString(),
                    IP = row["IP"].ToString(),
                    Group = row["监控组"].ToString(),
                    TagDbAndStartAdr = row["TagAdr"].ToString(),
                    TagDbAndStartAdrWrite = row["TagAdr"].ToString(),
                    TagTypeID = ToInt(row["TagTypeID"]),
                    TagTypeCodeID = ToInt(code),
                    TagType = dataTypes.TryGetValue(code, out string dataType) ? dataType : "String",
                    IsMonitor = ToInt(row["是否监控"]),
                    ShaftID = row["测量位置"].ToString(),
                    ItemName = row["测量项目"].ToString(),
                    Unit = row["测量单位"].ToString(),
                    TagValueUp = row["上限值"].ToString(),
                    TagValueDown = row["下限值"].ToString(),
                    TagValeNormal = row["理论值"].ToString(),
                    IsGoodBad = row["IsGoodBad"].ToString(),
                    TagOrderBy = row["列位置"].ToString(),
                    TagItemOrderBy = row["变量排序"].ToString(),
                    TagProperty = ToInt(row["变量特点"]),
                    IsSaveToSql = ToInt(row["IsSaveToSql"]),
                    IsWebSocket = ToInt(row["IsWebSocket"]),
                    TagQuality = "192"
                };
                // A repeated TagID keeps the later row.
                tags[tf.TagID] = tf;
            }
            tagList = tags;
            opNameList = tags.Values.Select(t => t.OpName).Distinct().OrderBy(o => o).ToList();
        }

        private static ConcurrentDictionary<string, TagFormat> Tags
        {
            get
            {
                if (tagList == null) LoadTagList();
                return tagList;
            }
        }

        private static int ToInt(object value)
        {
            // Null, DBNull or non-numeric text gives 0.
            int.TryParse(Convert.ToString(value), out int i);
            return i;
        }

        private static TagFormat FindTag(int tagTypeCodeID, string opName)
        {
            // Linear scan that returns the first match; if a station has several tags with this
            // code, dictionary order decides which one. When nothing matches it throws. ReadPLC
            // lets that through, and WritePLC turns it into false.
            foreach (TagFormat tf in Tags.Values)
                if (tf.TagTypeCodeID == tagTypeCodeID && tf.OpName == opName) return tf;
            throw new KeyNotFoundException("工位 " + opName + " 没有变量类型代码 " + tagTypeCodeID);
        }

        private static TagFormat FindTag(string tagID)
        {
            if (Tags.TryGetValue(tagID, out TagFormat tf)) return tf;
            throw new KeyNotFoundException("没有变量 " + tagID);
        }

        #endregion

        #region PLC 读写

        /// <summary>
        /// 一条请求一行：R 地址 / W 地址 值
        /// </summary>
        private static string Request(string line)
        {
            lock (plcLocker)
            {
                try
                {
                    if (plcClient == null)
                    {
                        // The address comes from appSettings "PlcAddress" as host:port, and the
                        // connection is opened lazily on first use.
                        string[] address = ConfigurationManager.AppSettings["PlcAddress"].Split(':');
                        plcClient = new TcpClient(address[0], Convert.ToInt32(address[1]));
                        plcReader = new StreamReader(plcClient.GetStream());
                        // AutoFlush sends each request at once, ended by "\n".
                        plcWriter = new StreamWriter(plcClient.GetStream()) { AutoFlush = true, NewLine = "\n" };
                    }
                    plcWriter.WriteLine(line);
                    string answer = plcReader.ReadLine();
                    // A null line means the peer closed the stream.
                    if (answer == null) throw new IOException("PLC 连接已断开");
                    return answer;
                }
                catch (Exception)
                {
                    // Any failure drops the connection so the next request reconnects, and the
                    // exception still reaches the caller.
                    plcClient?.Close();
                    plcClient = null;
                    throw;
                }
            }
        }

        private static object ToValue(string text, string dataType)
        {
            // Type names match case-insensitively. Text that does not parse gives false or 0.
            // Floats parse with invariant culture, so "1.5" becomes 1.5f. Unknown types keep the
            // text.
            switch (dataType.ToLower())
            {
                case "bool":
                case "boolean":
                    return text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase);
                case "int16":
                case "short":
                    short.TryParse(text, out short s);
                    return s;
                case "int32":
                case "int":
                case "dint":
                    int.TryParse(text, out int i);
                    return i;
                case "real":
                case "float":
                    float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float f);
                    return f;
                default:
                    return text;
            }
        }

        private static TagFormat Read(TagFormat tf)
        {
            tf.TagValue = ToValue(Request("R " + tf.TagDbAndStartAdr), tf.TagType);
            tf.TimeStamp = DateTime.Now;
            return tf;
        }

        private static bool Write(TagFormat tf, object value)
        {
            // Booleans go out as 1 or 0 and other values as invariant-culture text, so 2.5f sends
            // "W <address> 2.5". Only a reply of exactly "OK" counts as success.
            string text = value is bool b ? (b ? "1" : "0") : Convert.ToString(value, CultureInfo.InvariantCulture);
            return Request("W " + tf.TagDbAndStartAdrWrite + " " + text) == "OK";
        }

        public static object ReadPLC(int tagTypeCodeID, string opName)
        {
            // Lookup and connection failures propagate to the caller.
            return Read(FindTag(tagTypeCodeID, opName)).TagValue;
        }

        public static object ReadPLC(string tagID)
        {
            return Read(FindTag(tagID)).TagValue;
        }

        public static bool WritePLC(string tagID, object tagValue)
        {
            try
            {
                return Write(FindTag(tagID), tagValue);
            }
            catch (Exception)
            {
                // Any failure, including an unknown tag or a lost connection, gives false.
                return false;
            }
        }

        public static bool WritePLC(int tagTypeCodeID, string opName, object tagValue)
        {
            try
            {
                return Write(FindTag(tagTypeCodeID, opName), tagValue);
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static ConcurrentDictionary<string, object> ReadGroup(Func<TagFormat, bool> which)
        {
            var data = new ConcurrentDictionary<string, object>();
            foreach (TagFormat tf in Tags.Values.Where(which))
                data[tf.TagID] = Read(tf);
            return data;
        }

        /// <summary>
        /// 工位的全部变量
        /// </summary>
        public static ConcurrentDictionary<string, object> ReadPLC_GroupData(string opName)
        {
            return ReadGroup(tf => tf.OpName == opName);
        }

        /// <summary>
        /// 工位的质量数据变量（变量号首位为质量数据段 7）
        /// </summary>
        public static ConcurrentDictionary<string, object> ReadPLC_GroupData_Qd(string opName)
        {
            return ReadGroup(tf => tf.OpName == opName && IsQualityData(tf));
        }

        /// <summary>
        /// 工位的监控变量
        /// </summary>
        public static ConcurrentDictionary<string, object> ReadPLC_GroupMonitor(string opName)
        {
            return ReadGroup(tf => tf.OpName == opName && tf.IsMonitor == 1);
        }

        private static bool IsQualityData(TagFormat tf)
        {
            // Quality tags are those whose ID text starts with "7": "7012" counts, "1701" does
            // not.
            return tf.TagID.StartsWith(((int)EnumSectionType.质量数据).ToString());
        }

        private static string DataBlock(TagFormat tf)
        {
            // Text before the first dot of the read address, so "DB10.4" gives "DB10".
            return tf.TagDbAndStartAdr.Split('.')[0];
        }

        /// <summary>
        /// 工位质量数据所在的数据块及其变量数
        /// </summary>
        public static void GetDbAndMaxLengthByOpName(string opName, out string db, out ushort maxLength)
        {
            // Uses the block of the station's quality tag with the lowest ID in string order, and
            // First throws if the station has none. The count covers every station tag in that
            // block, quality or not.
            TagFormat first = Tags.Values.Where(tf => tf.OpName == opName && IsQualityData(tf)).OrderBy(tf => tf.TagID).First();
            string block = DataBlock(first);
            db = block;
            maxLength = (ushort)Tags.Values.Count(tf => tf.OpName == opName && DataBlock(tf) == block);
        }

        /// <summary>
        /// 读取工位在数据块 db 中的变量（至多 maxLength 个，按变量号）
        /// </summary>
        public static ConcurrentDictionary<string, object> ReadQualityDataList(string opName, string db, ushort maxLength)
        {
            var data = new ConcurrentDictionary<string, object>();
            // IDs sort as strings, so "710" comes before "72".
            foreach (TagFormat tf in Tags.Values.Where(tf => tf.OpName == opName && DataBlock(tf) == db).OrderBy(tf => tf.TagID).Take(maxLength))
                data[tf.TagID] = Read(tf);
            return data;
        }

        #endregion

        #region 轮询

        private void PollLoop()
        {
            while (polling)
            {
                bool ok = true;
                try
                {
                    // One failed read abandons the rest of the pass and counts as disconnected. An
                    // empty monitor set counts as connected.
                    foreach (TagFormat tf in Tags.Values.Where(t => t.IsMonitor == 1))
                        Changed(Read(tf));
                }
                catch (Exception)
                {
                    ok = false;
                }
                // The state event fires only when reachability changes, not on every pass.
                if (connected != ok)
                {
                    connected = ok;
                    PlcStateEvent(this, new PlcStateEvetnArgs { IsConnected = ok });
                }
                Thread.Sleep(100);
            }
        }

        private void Changed(TagFormat now)
        {
            // The first reading of a tag only sets its baseline and raises nothing.
            if (!lastValues.TryGetValue(now.TagID, out TagFormat before))
            {
                lastValues[now.TagID] = now;
                return;
            }
            // Equals compares boxed values, so two reads of int 5 are equal and raise nothing.
            if (Equals(before.TagValue, now.TagValue)) return;
            // Stored before the handler runs, so a handler that throws does not make the same
            // change report again.
            lastValues[now.TagID] = now;
            // TagKeepTime is the whole seconds since the previously kept reading, truncated:
            // 12:00:00.000 to 12:00:03.900 gives 3.
            CustomeEvetnArgs e = new CustomeEvetnArgs
            {
                TagID = now.TagID,
                TagName = now.TagName,
                OpName = now.OpName,
                TagTypeID = now.TagTypeID,
                TagTypeCodeID = now.TagTypeCodeID,
                TagValueType = now.TagType,
                TagValue = now.TagValue,
                TagValueBefore = before.TagValue,
                TimeStamp = now.TimeStamp.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                TimeStampBefore = before.TimeStamp.ToString("yyyy-MM-dd HH:mm:ss.fff"),
                TagKeepTime = (int)(now.TimeStamp - before.TimeStamp).TotalSeconds,
                TagQuality = now.TagQuality,
                IsMonitor = now.IsMonitor,
                ShaftID = now.ShaftID,
                ItemName = now.ItemName,
                TagOrderBy = now.TagOrderBy,
                TagItemOrderBy = now.TagItemOrderBy,
                TagProperty = now.TagProperty
            };
            try
            {
                OPCTagData_TagDataOnChangeMIS(this, e);
            }
            catch (Exception ex)
            {
                // Handler failures go to the console and polling carries on.
                Console.WriteLine("变量 " + now.TagID + " 变化处理失败：" + ex);
            }
        }

        #endregion
    }
}
