using System.Data;
using bizFacade;
using DataLinkMesWork;
using Xunit;

namespace Mes.Tests
{
    public class DataAccessTests
    {
        [Fact]
        public void StoredProcedure_OutputParametersComeBack()
        {
            DataAccess.ExecuteSQL("DELETE FROM 北汽福田工位状态监控MOBY WHERE 工位号='DA01'");
            Assert.True(BaseDataSystemMES.OpName_MIS_MOBY_Insert("DA01", "ORD-7", 3, "E4T15", "ENG-0001", 12, 0, 1, "R-9"));
            Assert.True(BaseDataSystemMES.OpName_MIS_Moby_Select("DA01", out string order, out int typeId, out string type,
                out string engineId, out string pallet, out int isRepair, out string repairCode));
            Assert.Equal(("ORD-7", 3, "E4T15", "ENG-0001", "12", 1, "R-9"), (order, typeId, type, engineId, pallet, isRepair, repairCode));
        }

        [Fact]
        public void StoredProcedure_ReturnsTable()
        {
            DataAccess.ExecuteSQL("DELETE FROM MES界面显示_弹窗消息 WHERE 工位号='DA02'");
            Assert.True(BaseDataSystemMES.Web_Notice_Insert("DA02", "扫码错误"));
            Assert.True(MES.ShowWindowNotice("DA02", out DataTable dt));
            Assert.Equal("扫码错误", dt.Rows[0]["Notice"]);
        }

        [Fact]
        public void RawSelectTopWithBrackets()
        {
            DataAccess.ExecuteSQL("DELETE FROM [MES_基本变量变量类型代码] WHERE TagName='DA_Tag'");
            DataAccess.ExecuteSQL("INSERT INTO [MES_基本变量变量类型代码] ([TagName],[变量类型代码],[TagTypeDataType]) VALUES ('DA_Tag',9001,'Int16')");
            DataTable dt = BaseDataSystemMES.dt_TagTypeDataType();
            Assert.Contains(dt.Select("TagName='DA_Tag'"), r => (int)r["变量类型代码"] == 9001 && (string)r["TagTypeDataType"] == "Int16");
        }

        [Fact]
        public void ExecString_CallsProcedure()
        {
            DataAccess.ExecuteSQL("DELETE FROM MES_计划BOM_工位与名称 WHERE 工位号='DA03'");
            DataAccess.ExecuteSQL("INSERT INTO MES_计划BOM_工位与名称 (工位号, MesServerCode, MesDll) VALUES ('DA03','1060','Function1060')");
            DataTable dt = BaseDataSystemMES.GetMesServerCodeFromMIS();
            Assert.Equal("Function1060", dt.Select("工位号='DA03'")[0]["MesDll"]);
        }

        [Fact]
        public void BatchForm_RunsOncePerRow_AndNewIdComesBack()
        {
            Assert.True(BaseDataSystemMES.BaseData_tagTable_QualityData_B5A_IndexInsert("ENG-B", 7001, "E4T15", 3, "DA04", 1, "5", out int id));
            Assert.True(id > 0);
            DataTable rows = new DataTable();
            rows.Columns.Add("TagID", typeof(int));
            rows.Columns.Add("TagValue");
            rows.Columns.Add("IsGoodBad", typeof(int));
            rows.Rows.Add(7001, "12.5", 1);
            rows.Rows.Add(7002, "99", 0);
            Assert.True(BaseDataSystemMES.BaseData_tagTable_QualityData_B5A_Insert(id, 3, "ENG-B", "DA04", rows));
            DataAccess.ExecuteDataTable("SELECT TagID, TagValue, IsGoodBad FROM 测量数据合格 WHERE Id_tagCF=" + id + " ORDER BY TagID", out DataTable saved);
            Assert.Equal(2, saved.Rows.Count);
            Assert.Equal("99", saved.Rows[1]["TagValue"]);
            Assert.Equal(0, saved.Rows[1]["IsGoodBad"]);
        }
    }
}
