/*
 * Wraps single stored procedures of the MES database for station and server code. Each method
 * builds a SqlParameter array and passes it to DataAccess. Methods that return bool report whether
 * the call ran, and output parameters are read from the same array afterwards because DataAccess
 * copies output values back into it. Methods that return a DataTable drop the success flag. They
 * hand back an empty table on failure and the first result set otherwise.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using DataLinkMesWork;

namespace bizFacade
{
    /// <summary>
    /// 服务器与工位程序调用、其余各部分没有的成员
    /// </summary>
    public partial class BaseDataSystemMES
    {
        /// <summary>
        /// 零部件追溯记录（带合格标志）
        /// </summary>
        public static bool Material_Insert(string opName, int isGoodBad)
        {
            // isGoodBad is sent as an int. The result only says whether the procedure ran, not
            // whether the part was good.
            string ProcedureName = "MES_装配数据_零部件追溯_增加";
            SqlParameter[] pars = new SqlParameter[2];
            pars[0] = new SqlParameter("@工位号", opName);
            pars[1] = new SqlParameter("@合格标志", isGoodBad);
            return DataAccess.ExecuteStoredProcedure(ProcedureName, ref pars);
        }

        /// <summary>
        /// 工位是否可以工作：待验证物料全部验证完成为 1
        /// </summary>
        public static bool MesServer_Judge_IsCanWork(string opName, out int isCanWork)
        {
            // Set first so that a failed call leaves 0.
            isCanWork = 0;
            string ProcedureName = "电子看板_装配零件_临时表_是否可以工作";
            SqlParameter[] pars = new SqlParameter[2];
            pars[0] = new SqlParameter("@工位号", opName);
            // An output parameter goes in with no value and is sent as DBNull. The procedure's
            // value is copied back into pars[1] after the call.
            pars[1] = new SqlParameter("@是否可以工作", SqlDbType.Int);
            pars[1].Direction = ParameterDirection.Output;
            if (DataAccess.ExecuteStoredProcedure(ProcedureName, ref pars))
            {
                isCanWork = Convert.ToInt32(pars[1].Value);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 物料条码验证：条码对应工位待验证物料时记为已验证
        /// </summary>
        public static bool PartMaterial_DM_Update(string opName, string barCode, out bool isCanMaterial)
        {
            isCanMaterial = false;
            string ProcedureName = "电子看板_装配零件_临时表_条码验证";
            SqlParameter[] pars = new SqlParameter[3];
            pars[0] = new SqlParameter("@工位号", opName);
            pars[1] = new SqlParameter("@条码", barCode);
            pars[2] = new SqlParameter("@是否合格", SqlDbType.Int);
            pars[2].Direction = ParameterDirection.Output;
            // A true return means the call ran. Whether the barcode passed is in isCanMaterial,
            // which is true only for an output of 1.
            if (DataAccess.ExecuteStoredProcedure(ProcedureName, ref pars))
            {
                isCanMaterial = Convert.ToInt32(pars[2].Value) == 1;
                return true;
            }
            return false;
        }

        /// <summary>
        /// 物料拉动：记录工位当前发动机号的状态
        /// </summary>
        public static bool MaterialPush_EngineIDStatus_Insert(string opName)
        {
            string ProcedureName = "物料拉动_发动机号状态_增加";
            SqlParameter[] pars = new SqlParameter[1];
            pars[0] = new SqlParameter("@工位号", opName);
            return DataAccess.ExecuteStoredProcedure(ProcedureName, ref pars);
        }

        /// <summary>
        /// 工位螺栓拧紧 BOM（数量、零件名称、设计参数、主线设备操作类型）
        /// </summary>
        public static DataTable BOMScrewUpSave_Select(string opName, string bomID)
        {
            DataTable dt;
            string ProcedureName = "MES_计划BOM_工位装配零件_螺栓拧紧_查询";
            SqlParameter[] pars = new SqlParameter[2];
            pars[0] = new SqlParameter("@工位号", opName);
            pars[1] = new SqlParameter("@发动机型号", bomID);
            // The success flag is dropped, so on failure dt is an empty table, never null.
            DataAccess.ExecuteStoredProcedure(ProcedureName, ref pars, out dt);
            return dt;
        }

        /// <summary>
        /// 工位是否允许工作：一行（提示类型、提示文本），提示类型 3 为不允许
        /// </summary>
        public static DataTable OpNameIsAllowWork(string opName)
        {
            DataTable dt;
            string ProcedureName = "MES_工位_允许工作_查询";
            SqlParameter[] pars = new SqlParameter[1];
            pars[0] = new SqlParameter("@工位号", opName);
            // An empty table means the call failed or the procedure returned no row.
            DataAccess.ExecuteStoredProcedure(ProcedureName, ref pars, out dt);
            return dt;
        }

        /// <summary>
        /// 工位临时数据（列：数值）
        /// </summary>
        public static bool Get_TempData(string opName, string dataName, out DataTable dt)
        {
            string ProcedureName = "MES_工位_临时数据_查询";
            SqlParameter[] pars = new SqlParameter[2];
            pars[0] = new SqlParameter("@工位号", opName);
            pars[1] = new SqlParameter("@名称", dataName);
            // Returns whether the call ran; dt is empty, not null, on failure.
            return DataAccess.ExecuteStoredProcedure(ProcedureName, ref pars, out dt);
        }

        public static bool Set_TempData(string opName, string dataName, string value)
        {
            string ProcedureName = "MES_工位_临时数据_修改";
            SqlParameter[] pars = new SqlParameter[3];
            pars[0] = new SqlParameter("@工位号", opName);
            pars[1] = new SqlParameter("@名称", dataName);
            pars[2] = new SqlParameter("@数值", value);
            // The value is always sent as text, whatever it stands for.
            return DataAccess.ExecuteStoredProcedure(ProcedureName, ref pars);
        }

        /// <summary>
        /// 条码不合格计数：类型 1 记一次，连续多次时返回 true；类型 2 清零
        /// </summary>
        public static bool Check_BarCodeNGTemp(string opName, int type)
        {
            string ProcedureName = "MES_工位_条码不合格次数_修改";
            SqlParameter[] pars = new SqlParameter[3];
            pars[0] = new SqlParameter("@工位号", opName);
            pars[1] = new SqlParameter("@类型", type);
            pars[2] = new SqlParameter("@是否多次不合格", SqlDbType.Int);
            pars[2].Direction = ParameterDirection.Output;
            // The output is read only after a successful call. False therefore covers both a
            // failed call and a count not yet repeated, and callers cannot tell which.
            return DataAccess.ExecuteStoredProcedure(ProcedureName, ref pars) && Convert.ToInt32(pars[2].Value) == 1;
        }

        /// <summary>
        /// 总成号与零件条码绑定
        /// </summary>
        public static bool BusPartLine_Add(string engineID, string barCode, string opName, string orderForm, string partNumber)
        {
            string ProcedureName = "MES_装配数据_总线零件绑定_增加";
            SqlParameter[] pars = new SqlParameter[5];
            pars[0] = new SqlParameter("@总成号", engineID);
            pars[1] = new SqlParameter("@条码", barCode);
            pars[2] = new SqlParameter("@工位号", opName);
            pars[3] = new SqlParameter("@订单号", orderForm);
            pars[4] = new SqlParameter("@零件号", partNumber);
            // All five values are sent as strings, and the result only says whether the procedure
            // ran.
            return DataAccess.ExecuteStoredProcedure(ProcedureName, ref pars);
        }

        /// <summary>
        /// 机型切换：新机型与工位当前机型不同时，新机型的不同物料
        /// </summary>
        public static DataTable EngineTypeChange(string opName, string engineType)
        {
            DataTable dt;
            string ProcedureName = "MES_计划BOM_工位装配零件_机型切换_查询";
            SqlParameter[] pars = new SqlParameter[2];
            pars[0] = new SqlParameter("@工位号", opName);
            pars[1] = new SqlParameter("@发动机型号", engineType);
            // As with the other table queries, a failed call gives an empty table.
            DataAccess.ExecuteStoredProcedure(ProcedureName, ref pars, out dt);
            return dt;
        }

        /// <summary>
        /// 工位设备配方（OP本工位操作顺序号、主线设备操作类型、拧紧程序号、传递数量）
        /// </summary>
        public static DataTable Get_WorkPositionSizeByPBOM(string opName, string engineType)
        {
            DataTable dt;
            string ProcedureName = "MES_计划BOM_工位装配零件_设备配方_查询";
            SqlParameter[] pars = new SqlParameter[2];
            pars[0] = new SqlParameter("@工位号", opName);
            pars[1] = new SqlParameter("@发动机型号", engineType);
            // The engine type is passed as @发动机型号, and a failed call gives an empty table.
            DataAccess.ExecuteStoredProcedure(ProcedureName, ref pars, out dt);
            return dt;
        }
    }
}
