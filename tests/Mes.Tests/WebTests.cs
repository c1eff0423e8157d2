/*
 * Tests the MesWeb handler WebFun.ashx by hosting the site once on a free loopback port and
 * sending GET queries with a fun class and a type. Each test seeds database rows directly, then
 * checks the returned HTML or JSON text or the rows written back. A 404 reaches the tests as an
 * empty string.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using bizFacade;
using DataLinkMesWork;
using MesWebFun_base;
using Xunit;

namespace Mes.Tests
{
    public class WebTests
    {
        private static readonly Lazy<string> Site = new Lazy<string>(() =>
        {
            // Binds port 0 to get a free port number, then releases it for the host to use.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "Mes.sln"))) root = Path.GetDirectoryName(root.TrimEnd('/'));
            AspNetHost.Program.Start(Path.Combine(root, "MesWeb"), "127.0.0.1", port);
            return "http://127.0.0.1:" + port + "/";
        });

        /// <summary>GET WebFun.ashx?query from the site (MesWeb in its host); returns the response text, "" for a 404.</summary>
        internal static string Get(string query)
        {
            try
            {
                // Responses are decoded as UTF-8, and the first call starts the site through
                // Site.Value.
                return new WebClient { Encoding = Encoding.UTF8 }.DownloadString(Site.Value + "WebFun.ashx?" + query);
            }
            catch (WebException ex) when ((ex.Response as HttpWebResponse)?.StatusCode == HttpStatusCode.NotFound)
            {
                // Only a 404 becomes an empty string. Other HTTP or connection errors still fail
                // the test.
                return "";
            }
        }

        [Fact]
        public void Repair_SaveStatusThenInitShowsStationButtons()
        {
            string engine = "E-R" + DateTime.Now.Ticks;
            // The configuration lists RP01's stations separated by ^, and REPLACE overwrites any
            // earlier row for RP01.
            DataAccess.ExecuteSQL("REPLACE INTO 返修上线_返修工位_返修上线点及返修路径_基础配置 (工位号, 待返修工位, 返修路径数目) VALUES ('RP01','OP10^OP20^OP30',1)");
            DataAccess.ExecuteSQL("DELETE FROM 测量数据_返修工位 WHERE 工位号='OP20'");
            // The status string pairs each station with a flag as station^flag, with pairs
            // separated by |. OP20 gets 0, and the call answers True.
            Assert.Equal("True", Get("fun=11&type=SaveRepairStatus&str_value=OP10^1|OP20^0|OP30^1|&engineID=" + engine + "&RepairMethod=1&engineType=T1&OpName=RP01"));
            DataAccess.ExecuteDataTable("SELECT 返修状态 FROM 测量数据_返修工位 WHERE 工位号='OP20'", out var dt);
            Assert.Equal("0", dt.Rows[0][0]);

            string html = Get("fun=11&type=RepairStatusInit&value=RP01&text_selectByID=" + engine);
            // Stations saved with 1 get green buttons, while OP20, saved with 0, gets gray.
            Assert.Contains("id=\"Btn_OP10\" type=\"button\" style=\"width:98%;height:98%;font-family:微软雅黑;font-size:15px;border-color: #99CCFF;background-color: green\"", html);
            Assert.Contains("background-color: gray\" value=\"OP20\"", html);
            Assert.Contains("background-color: green\" value=\"OP30\"", html);

            // OP40 is added to the configuration with no saved status, and its button is expected
            // to be green.
            DataAccess.ExecuteSQL("REPLACE INTO 返修上线_返修工位_返修上线点及返修路径_基础配置 (工位号, 待返修工位, 返修路径数目) VALUES ('RP01','OP10^OP20^OP30^OP40',1)");
            Assert.Contains("background-color: green\" value=\"OP40\"", Get("fun=11&type=RepairStatusInit&value=RP01&text_selectByID=" + engine));
        }

        [Fact]
        public void EngineType_ByEngineID()
        {
            DataAccess.ExecuteSQL("DELETE FROM 电子看板_发动机号_线首工位 WHERE 发动机号='E-T1'");
            DataAccess.ExecuteSQL("INSERT INTO 电子看板_发动机号_线首工位 (工位号, 发动机号, 发动机型号) VALUES ('OP10','E-T1','E4T15B')");
            Assert.Equal("{\"engineType\":\"E4T15B\"}", Get("fun=11&type=Select_engineType_ByEnergineID&value=OP10&energineID=E-T1"));
        }

        [Fact]
        public void QualityData_ButtonsAndStationRows()
        {
            string engine = "E-Q" + DateTime.Now.Ticks;
            // QA10 gets an index row flagged 1 and QA20 one flagged 0. The out values are their
            // index ids, and the measurement row is attached to QA20's.
            BaseDataSystemMES.BaseData_tagTable_QualityData_B5A_IndexInsert(engine, 0, "T", 1, "QA10", 1, "1", out int ok);
            BaseDataSystemMES.BaseData_tagTable_QualityData_B5A_IndexInsert(engine, 0, "T", 1, "QA20", 0, "1", out int nok);
            BaseDataSystemMES.BaseData_tagTable_QualityData_B5A_Insert(nok, 1, engine, 7101, "55.5", 0);

            string html = Get("fun=11&type=QualityDataButton_bgColor_Select_ByEnergineID&energineID=" + engine + "&value=QA20");
            // Flag 1 shows as green and flag 0 as red.
            Assert.Contains("id=\"button_OPsQA10\" type=\"button\" style=\"height:98%;width:98%;font-family:微软雅黑;font-size:15px;border-color: #99CCFF;background-color: green\"", html);
            Assert.Contains("background-color: red\" value=\"QA20\"", html);

            string json = Get("fun=11&type=QualityDataSelectByEnergineID&value=" + engine + "&opname=QA20");
            Assert.StartsWith("[{\"工位号\":\"QA20\",\"TagID\":7101,", json);
            Assert.Contains("\"测量值\":\"55.5\"", json);
            // In the JSON, flag 0 appears as NOK.
            Assert.Contains("\"合格标志\":\"NOK\"", json);
        }

        [Fact]
        public void SavingEngineIDShift_RecordsDateAndSerial_BadDateFails()
        {
            DataAccess.ExecuteSQL("DELETE FROM 测量数据工位_监控系统_手动打印 WHERE 工位号='PR01'");
            // A dashed date is stored as separate year, month and day columns along with the
            // serial number, and flag 1 is returned.
            Assert.Equal("{\"flag\":\"1\"}", Get("fun=11&type=SavingEngineIDShift&value=PR01&date=2026-12-10&num=42"));
            DataAccess.ExecuteDataTable("SELECT 年, 月, 日, 流水号 FROM 测量数据工位_监控系统_手动打印 WHERE 工位号='PR01' ORDER BY ID DESC", out var dt);
            Assert.Equal(new object[] { 2026, 12, 10, 42 }, dt.Rows[0].ItemArray);
            // A date without dashes is refused with flag 0.
            Assert.Equal("{\"flag\":\"0\"}", Get("fun=11&type=SavingEngineIDShift&value=PR01&date=20261210&num=1"));
        }

        [Fact]
        public void SubLineAndMainLinePairing_QueueAndMatchingLists()
        {
            DataAccess.ExecuteSQL("DELETE FROM 分线上总线_总成编号匹配 WHERE 总装线总成编号='A-1' OR 轴系线总成编号='S-1'");
            DataAccess.ExecuteSQL("DELETE FROM 轴承外圈轴系追踪号排队 WHERE 追踪号='TR-1'");
            DataAccess.ExecuteSQL("INSERT INTO 分线上总线_总成编号匹配 (总装线总成编号, 总装线托盘号, 轴系线总成编号, 轴系线托盘号) VALUES ('A-1',3,'S-1',7)");
            DataAccess.ExecuteSQL("INSERT INTO 轴承外圈轴系追踪号排队 (追踪号) VALUES ('TR-1')");
            // Each lookup answers the other line's assembly number and pallet joined by &: A-1
            // gives S-1&7, and S-1 gives A-1&3.
            Assert.Equal("S-1&7", Get("fun=08&type=SelectSublineStatus&EngineID=A-1"));
            Assert.Equal("A-1&3", Get("fun=08&type=SelectAssemblylineStatus&EngineID=S-1"));
            Assert.Contains("\"追踪号\":\"TR-1\"", Get("fun=08&type=QueueListDataSelect"));
            Assert.Contains("{\"轴系线总成编号\":\"S-1\",\"轴系线托盘号\":7,\"总装线总成编号\":\"A-1\",\"总装线托盘号\":3,", Get("fun=08&type=MatchingListDataSelect"));
        }

        [Fact]
        public void UnknownTypeEchoesClassMarker_UnknownFunIsNotFound()
        {
            // An unknown type echoes a class code: fun 11 answers 05 and fun 08 answers 08. An
            // unknown fun value is a 404 and so comes back as an empty string.
            Assert.Equal("05", Get("fun=11&type=NoSuchType"));
            Assert.Equal("08", Get("fun=08&type=NoSuchType"));
            Assert.Equal("", Get("fun=99&type=RepairStatusInit"));
        }

        [Fact]
        public void Hub_RoutesOtherCommandsToSpecial()
        {
            // A ShowMoby message passed straight to WebSocket_Function returns an empty string.
            Assert.Equal("", new MisWebInterface().WebSocket_Function("MES|ShowMoby|OP10|1"));
        }
    }
}
