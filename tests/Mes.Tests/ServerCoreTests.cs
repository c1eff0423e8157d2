/*
 * Tests of the server core beneath the station plug-ins: the startup lookup tables, named PLC
 * writes and coded reads through the PLC simulator, change events, ShowMoby publishing, and
 * MesRead's saving of quality data. Each test starts from Line.Start and checks the static tables,
 * the simulator or the database.
 */
using System.Collections.Concurrent;
using System.Data;
using bizFacade;
using DataLinkMesWork;
using DoWhatPlc;
using MesDataFunction;
using MesServerFunctions;
using MesServerWork;
using MisDataSaveDateMesRead;
using Xunit;

namespace Mes.Tests
{
    public class ServerCoreTests
    {
        /// <summary>
        /// Startup maps TS01 to Function1060 and server code 1060, and the tag type name FixAllow
        /// to code 66. The key "TS01_66" maps to tag 60101, and tag 60102 maps back to its station.
        /// InitTagValueListData is built explicitly here. Its item table is keyed by the raw cell
        /// value, hence the int 70102, and item 扭矩 at 列位置 1 shows as 扭矩(1).
        /// </summary>
        [Fact]
        public void StartUp_LoadsStationDllAndTagMaps()
        {
            Line.Start();
            Assert.Equal("Function1060", MIS_BASE.hashtable_MesDll["TS01"]);
            Assert.Equal("1060", MIS_BASE.hashtable_MesServerCode["TS01"]);
            Assert.Equal("66", MIS_BASE.hashtable_TagType["FixAllow"]);
            Assert.Equal("60101", MIS_BASE.hashtable_TagTypeID_OpName_ToTagID["TS01_66"]);
            Assert.Equal("TS01", MIS_BASE.hashtableTagID_OpName["60102"]);
            new InitTagValueListData();
            Assert.Equal("60110", InitTagValueListData.MesReadTagKey_Hash["TS01"]);
            Assert.Equal("扭矩(1)", InitTagValueListData.ItemValue_Hash[70102]);
        }

        /// <summary>
        /// Write_FixAllow true and false land as 1 and 0 at DB601.0. Reading type code 21 returns
        /// the 7 written at DB601.2, while type 999 has no tag and gives -3 through the object
        /// overload.
        /// </summary>
        [Fact]
        public void NamedWriteAndCodeRead_GoThroughPlcSim_UnknownTagGivesMinus3()
        {
            Line.Start();
            MIS_BASE.Write_FixAllow("TS01", true);
            Assert.Equal("1", Line.Plc("R DB601.0"));
            MIS_BASE.Write_FixAllow("TS01", false);
            Assert.Equal("0", Line.Plc("R DB601.0"));

            Line.Plc("W DB601.2 7");
            MIS_BASE.Read_TagTypeID(21, "TS01", out string value);
            Assert.Equal("7", value);
            MIS_BASE.Read_TagTypeID(999, "TS01", out object missing);
            Assert.Equal("-3", missing);
        }

        /// <summary>
        /// The static dispatch delegate is swapped to capture events and is restored in finally, so
        /// later tests keep the real handler. Writing 0, waiting 500 ms and then writing 1 gives a
        /// change from false to true, reported for TS01, type 14 and tag 60103.
        /// </summary>
        [Fact]
        public void PlcValueChange_RaisesTagDataOnChangeMIS()
        {
            Line.Start();
            var got = new BlockingCollection<CustomeEvetnArgs>();
            var dispatch = MesWorkPlc.D_OPCTagData_TagDataOnChangeMIS;
            MesWorkPlc.D_OPCTagData_TagDataOnChangeMIS = e => got.Add(e);
            try
            {
                Line.Plc("W DB601.4 0");
                System.Threading.Thread.Sleep(500);
                Line.Plc("W DB601.4 1");
                Assert.True(got.TryTake(out CustomeEvetnArgs e, 5000));
                Assert.Equal(("TS01", 14, "60103", true, false), (e.OpName, e.TagTypeCodeID, e.TagID, e.TagValue, e.TagValueBefore));
            }
            finally
            {
                MesWorkPlc.D_OPCTagData_TagDataOnChangeMIS = dispatch;
            }
        }

        [Fact]
        public void ShowMoby_PublishesStationStateFromDatabase()
        {
            Line.Start();
            var got = Line.Listen("MES/Station/TS01");
            string engine = "ENG-601-" + System.DateTime.Now.Ticks;
            BaseDataSystemMES.OpName_MIS_MOBY_Insert("TS01", "ORD-601", 3, "E4T15", engine, 5, 0, 0, "");
            // The insert's trailing 5, 0, 0 and empty string appear after the engine number as
            // &5&0&&&.
            SendMessage.ShowMoby("TS01");
            Assert.StartsWith("MES|ShowMoby_Resources|TS01|ORD-601&3&E4T15&" + engine + "&5&0&&&", Line.Next(got, "MES|ShowMoby_Resources"));
        }

        [Fact]
        public void MesRead_SavesQualityDataReadFromPlc()
        {
            Line.Start();
            DataAccess.ExecuteSQL("DELETE FROM 测量数据合格索引 WHERE EngineID = 'ENG-MR1'");
            foreach (string w in new[] { "DB601.2 1", "DB601.6 3", "DB601.8 ENG-MR1", "DB601.10 E4T15", "DB601.12 12",
                                         "DB601.20 1", "DB601.22 35.456", "DB601.24 90" })
                Line.Plc("W " + w);
            // MesRead returns 1 and stores one index row and two detail rows, read here in TagID
            // order. The 35.456 from DB601.22 is kept as "35.46", and the 90 from DB601.24 stays
            // "90".
            Assert.Equal(1, Funtion.MesRead("TS01", "1", "60105"));

            DataAccess.ExecuteDataTable("SELECT i.EngineType, i.EngineTypeID, i.托盘编号, i.合格标志, d.TagID, d.TagValue, d.IsGoodBad, d.测量项目, d.测量单位 " +
                "FROM 测量数据合格索引 i JOIN 测量数据合格 d ON d.Id_tagCF = i.Id_tagCF WHERE i.EngineID = 'ENG-MR1' ORDER BY d.TagID", out DataTable dt);
            Assert.Equal(2, dt.Rows.Count);
            Assert.Equal(new object[] { "E4T15", 3, "12", 1, 70102, "35.46", 1, "扭矩", "Nm" }, dt.Rows[0].ItemArray);
            Assert.Equal("90", dt.Rows[1]["TagValue"]);
        }
    }
}
