/*
 * A static facade that turns station-keyed requests from the UI into database calls through
 * DataAccess. Most methods pack their arguments into a SqlParameter array named after a stored
 * procedure's parameters, make one DataAccess call and return its success flag or the DataTable it
 * hands back. A few methods build T-SQL text directly, putting string values through EscapeSql.
 * The Moby, output-count and order-completion readers use output parameters and return plain
 * values instead. The class holds no state, so methods can be called in any order. Several pairs
 * work on the same station records: one method writes through a procedure and another reads the
 * matching table or column.
 */
using DataLinkMesWork;
using DoWhatPlc;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
namespace bizFacade
{
    /// <summary>
    /// Has only static methods and no fields, so nothing needs setting up before a call. Each
    /// method does its work through a single DataAccess call.
    /// </summary>
    public class MES
    {
        /// <summary>
        /// Binds the station, the user number and the type to the procedure's three parameters,
        /// then passes back DataAccess's success flag. The if/else below only restates that flag.
        /// </summary>
        public static bool InsertRecord_ComfirmOkGO(string opName, string userName, string type)
        {
            string strProcedure = "电子看板_发动机号_合格放行_记录_增加";
            string strFun;
            SqlParameter[] parms =
            {
                new SqlParameter("@工位号",opName),
                new SqlParameter("@放行者工号",userName),
                  new SqlParameter("@放行类别",type),
            };
            // Input is already SqlParameter's default direction, so these three lines only make it
            // explicit.
            parms[0].Direction = ParameterDirection.Input;
            parms[1].Direction = ParameterDirection.Input;
            parms[2].Direction = ParameterDirection.Input;
            bool b = DataAccess.ExecuteStoredProcedure(strProcedure, ref parms);
            if (b)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public static bool ManualTurnLine_Insert(string opname, int Cbx_ManualTurnLine)
        {
            string strProcedure = "测量数据工位_监控系统_手动转线_增加";
            string strFun;
            SqlParameter[] parms =
            {
                new SqlParameter("@工位号",opname),
                new SqlParameter("@是否启用转线",Cbx_ManualTurnLine),
            };
            parms[0].Direction = ParameterDirection.Input;
            parms[1].Direction = ParameterDirection.Input;
            bool b = DataAccess.ExecuteStoredProcedure(strProcedure, ref parms);
            if (b)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Uses the same procedure and the same two parameters as AskOutLineRepair. The two differ
        /// only in the explicit Input directions set here.
        /// </summary>
        public static bool OutLineRepair_Insert(string opname, int Cbx_OutLineRepair)
        {
            string strProcedure = "测量数据工位_监控系统_离线返修_增加";
            string strFun;
            SqlParameter[] parms =
            {
                new SqlParameter("@工位号",opname),
                new SqlParameter("@离线返修",Cbx_OutLineRepair),
            };
            parms[0].Direction = ParameterDirection.Input;
            parms[1].Direction = ParameterDirection.Input;
            bool b = DataAccess.ExecuteStoredProcedure(strProcedure, ref parms);
            if (b)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// dt and the return value come straight from the DataTable overload of
        /// ExecuteStoredProcedure, so this method adds no checks of its own.
        /// </summary>
        public static bool QualityDataSelect_engineID(string opName, string engineID, out DataTable dt)
        {
            string strProcedure = "显示测量数据_工位号_根据发动机型号_查询";
            SqlParameter[] parms =
            {
                new SqlParameter("@工位号",opName),
                new SqlParameter("@发动机号",engineID)
            };

            return DataAccess.ExecuteStoredProcedure(strProcedure, ref parms, out dt);
        }
        #region MES内部函数 大批生成
        /// <summary>
        /// Station-only lookup whose table is passed through unchanged.
        /// </summary>
        public static bool getopname(string opname, out DataTable dt)
        {
            string strProcedure = "MES_计划BOM_工位与名称_查询_根据工位号";
            SqlParameter[] parms =
            {
                  new SqlParameter("@工位号",opname)
            };
            return DataAccess.ExecuteStoredProcedure(strProcedure, ref parms, out dt);
        }
        /// <summary>
        /// Uses the DataSet overload and returns true only when the call succeeds and yields at
        /// least one table. Only the first table is kept, and any later result sets are dropped.
        /// selectDate goes in as a string rather than a DateTime, so the server does the
        /// conversion.
        /// </summary>
        public static bool GetPlan(string opname, string selectDate, out DataTable tb)
        {
            string strProcedure = "排产计划_查询计划";
            // tb is nulled first, so both false paths below leave it null. For example, success
            // with two tables gives tb as the first table and true; success with zero tables gives
            // false with tb still null.
            tb = null;
            DataSet ds;
            string strFun;
            SqlParameter[] parms =
            {
               new SqlParameter("@转生产订单日期",selectDate),
               new SqlParameter("@工位号",opname)
            };

            bool b = DataAccess.ExecuteStoredProcedure(strProcedure, ref parms, out ds);
            if (b)
            {
                if (ds.Tables.Count > 0)
                {
                    tb = ds.Tables[0];
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Same success-plus-table-count pattern as GetPlan, keyed only by station.
        /// </summary>
        public static bool GetPlan_Cap(string opname, out DataTable tb)
        {
            string strProcedure = "电子看板_发动机号_线首工位_分线订单主表_数据_查询";
            tb = null;
            DataSet ds;
            string strFun;
            SqlParameter[] parms =
            {
               new SqlParameter("@工位号",opname)
            };

            bool b = DataAccess.ExecuteStoredProcedure(strProcedure, ref parms, out ds);
            if (b)
            {
                if (ds.Tables.Count > 0)
                {
                    tb = ds.Tables[0];
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        public static bool GetQueue(string opname, out DataTable tb)
        {
            string strProcedure = "电子看板_发动机号_工位队列表_查询_根据工位号";
            tb = null;
            DataSet ds;
            string strFun;
            SqlParameter[] parms =
            {
               new SqlParameter("@数据源工位",opname)
            };

            bool b = DataAccess.ExecuteStoredProcedure(strProcedure, ref parms, out ds);
            if (b)
            {
                if (ds.Tables.Count > 0)
                {
                    tb = ds.Tables[0];
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        public static bool InsertQueue(string opname, string engineId)
        {
            string strProcedure = "电子看板_发动机号_工位队列表_增加";
            string strFun;
            SqlParameter[] parms =
            {
                new SqlParameter("@数据源工位",opname),
                new SqlParameter("@发动机号",engineId),
            };
            parms[0].Direction = ParameterDirection.Input;
            parms[1].Direction = ParameterDirection.Input;

            bool b = DataAccess.ExecuteStoredProcedure(strProcedure, ref parms);
            if (b)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Takes engineID first and opName second, the reverse of QualitySelect, so check argument
        /// order at call sites. It returns only the first table of the result.
        /// </summary>
        public static bool GetCurrentQuality_Select(string engineID, string opname, out DataTable tb)
        {
            string strProcedure = "测量数据合格_查询_WEB页面显示";
            tb = null;
            DataSet ds;
            string strFun;
            SqlParameter[] parms =
            {
               new SqlParameter("@发动机号",engineID),
               new SqlParameter("@工位号",opname)
            };

            bool b = DataAccess.ExecuteStoredProcedure(strProcedure, ref parms, out ds);
            if (b)
            {
                if (ds.Tables.Count > 0)
                {
                    tb = ds.Tables[0];
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// tb is assigned in each branch instead of up front. On success the first table is taken
        /// with no table-count test, and on failure tb is null.
        /// </summary>
        public static bool MaterialProblemButtons_Select(string opname, string engineId, out DataTable tb)
        {
            string strProcedure = "WEB_安东模块_物料原因按钮基础信息_查询";
            string strFun;
            SqlParameter[] parms =
            {
               new SqlParameter("@工位号",opname),
               new SqlParameter("@发动机号",engineId)
            };
            DataSet ds;
            bool b = DataAccess.ExecuteStoredProcedure(strProcedure, ref parms, out ds);
            if (b)
            {
                tb = ds.Tables[0];
                return true;
            }
            else
            {
                tb = null;
                return false;
            }
        }
        /// <summary>
        /// Sends the station and the material text as two input parameters and returns the call's
        /// success flag.
        /// </summary>
        public static bool MaterialProblemButtons_Insert(string opname, string materialname)
        {
            string strProcedure = "WEB_安东模块_物料ANDON信息_插入";
            string strFun;
            SqlParameter[] parms =
            {
                new SqlParameter("@工位号",opname),
                new SqlParameter("@物料描述",materialname)
            };

            parms[0].Direction = ParameterDirection.Input;
            parms[1].Direction = ParameterDirection.Input;
            bool b = DataAccess.ExecuteStoredProcedure(strProcedure, ref parms);
            if (b)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Follows the same shape as MaterialProblemButtons_Select: on success it takes the first
        /// table directly, and on failure tb is null.
        /// </summary>
        public static bool QualityData_Select(string opname, string engineId, out DataTable tb)
        {
            string strProcedure = "WEB_质量查询模块_测量数据合格_查询";
            string strFun;
            SqlParameter[] parms =
            {
               new SqlParameter("@工位号",opname),
               new SqlParameter("@发动机号",engineId)
            };

            DataSet ds;
            bool b = DataAccess.ExecuteStoredProcedure(strProcedure, ref parms, out ds);
            if (b)
            {
                tb = ds.Tables[0];
                return true;
            }
            else
            {
                tb = null;
                return false;
            }
        }
        /// <summary>
        /// Station-only query; dt and the flag come straight from DataAccess.
        /// </summary>
        public static bool QualityDataButton_bgColor_Select(string opname, out DataTable dt)
        {
            string strProcedure = "显示测量数据_工位号_查询";
            SqlParameter[] parms =
            {
                new SqlParameter("@工位号",opname)
            };

            return DataAccess.ExecuteStoredProcedure(strProcedure, ref parms, out dt);
        }
        /// <summary>
        /// Station-only query against the pop-up message procedure; the table is passed through.
        /// </summary>
        public static bool ShowWindowNotice(string opname, out DataTable dt)
        {
            string strProcedure = "MES界面显示_弹窗消息_查询";
            SqlParameter[] parms =
            {
                new SqlParameter("@工位号",opname)
            };

            return DataAccess.ExecuteStoredProcedure(strProcedure, ref parms, out dt);
        }
        /// <summary>
        /// Same shape as ShowWindowNotice but against the scrolling-message procedure.
        /// </summary>
        public static bool ShowLEDNotice(string opname, out DataTable dt)
        {
            string strProcedure = "MES界面显示_消息滚动_查询";
            SqlParameter[] parms =
            {
                new SqlParameter("@工位号",opname)
            };

            return DataAccess.ExecuteStoredProcedure(strProcedure, ref parms, out dt);
        }
        /// <summary>
        /// Calls an insert procedure but still reads back its first result table. Returns true only
        /// if the call succeeds and at least one table comes back.
        /// </summary>
        public static bool SubOnLoadTemp_Insert(string opName, string orderNum, string engineType,
                                                       string sublineOrderID, out DataTable tb)
        {
            string strProcedure = "电子看板_发动机号_上线临时表_增加";
            tb = null;
            DataSet ds;
            string strFun;
            SqlParameter[] parms =
            {
               new SqlParameter("@工位号",opName),
               new SqlParameter("@订单号",orderNum),
               new SqlParameter("@发动机型号",engineType),
               new SqlParameter("@分线主表数据ID",Convert.ToInt32(sublineOrderID))
            };

            bool b = DataAccess.ExecuteStoredProcedure(strProcedure, ref parms, out ds);
            if (b)
            {
                if (ds.Tables.Count > 0)
                {
                    tb = ds.Tables[0];
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Same success-plus-table-count pattern as GetPlan, with both the engine number and the
        /// station as keys.
        /// </summary>
        public static bool GetEngineIDOpName_Select(string engineID, string opName, out DataTable dt)
        {
            string StoreProName = "";               // 存储过程名
            dt = null;//初始化返回值

            //调用存储过程
            DataSet ds;
            bool bolResult;

            //存储过程
            StoreProName = "电子看板_发动机号_线首工位_查询_根据发动机号和工位号";

            SqlParameter[] parms =
            {
                new SqlParameter("@发动机号",engineID),
                new SqlParameter("@工位号",opName)
            };

            bolResult = DataAccess.ExecuteStoredProcedure(StoreProName, ref parms, out ds);

            //判断是否调用成功
            if (bolResult)
            {
                if (ds.Tables.Count > 0)
                {
                    dt = ds.Tables[0];
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Builds exec text instead of parameters: the string is quoted and escaped, and the int is
        /// appended bare. For example, opName "OP'10" with engineTypeID 3 gives exec … 'OP''10',3.
        /// The method returns nothing, so callers must test dt themselves.
        /// </summary>
        public static void Process_Select(string opName, int engineTypeID, out DataTable dt)
        {
            //初始化返回值
            dt = null;

            //调用存储过程
            string strSQL = "exec 电子看板_工序内容_查询 '" + EscapeSql(opName) + "'," + engineTypeID.ToString();
            DataAccess.ExecuteDataTable(strSQL, out dt);
        }
        /// <summary>
        /// This one-argument overload calls a different procedure from the four-argument
        /// PartMaterialVerify_Select further down, which reads the temporary-table variant.
        /// </summary>
        public static bool PartMaterialVerify_Select(string opName, out DataTable dt)
        {
            string StoreProName = "";               // 存储过程名
            dt = null;//初始化返回值

            //调用存储过程
            DataSet ds;
            bool bolResult;

            //存储过程
            StoreProName = "电子看板_装配零件_物料验证_查询";


            SqlParameter[] parms =
            {
                new SqlParameter("@工位号",opName)
            };

            bolResult = DataAccess.ExecuteStoredProcedure(StoreProName, ref parms, out ds);

            //判断是否调用成功
            if (bolResult)
            {
                if (ds.Tables.Count > 0)
                {
                    dt = ds.Tables[0];
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Station-only lookup that supplies the maintenance types. ShowMaintainData and
        /// GetMaintainImageFile take one of those type codes as MachineType.
        /// </summary>
        public static bool LoadMachineType(string opName, out DataTable dt)
        {
            string StoreProName = "设备管理_设备维护初始化_查询";

            SqlParameter[] parms =
            {
                 new SqlParameter("@工位号",opName)
            };

            return DataAccess.ExecuteStoredProcedure(StoreProName, ref parms, out dt);
        }
        public static bool ShowMaintainData(string opName, string MachineType, out DataTable dt)
        {
            // MachineType is bound to @保养类型代码, so it must be the type code rather than a display
            // name.
            string StoreProName = "设备管理_设备维护内容_查询";

            SqlParameter[] parms =
            {
                new SqlParameter("@工位号",opName),
                new SqlParameter("@保养类型代码",MachineType),
            };

            return DataAccess.ExecuteStoredProcedure(StoreProName, ref parms, out dt);
        }
        /// <summary>
        /// Returns the image bytes from the first row's 保养图片 column. pic stays null when the query
        /// gives no table or no rows.
        /// </summary>
        public static void GetMaintainImageFile(string opName, string MachineType, out byte[] pic)
        {
            pic = null;//初始化返回值

            //调用存储过程
            string strSQL = "exec 设备管理_设备维护图片_查询 '" + EscapeSql(opName) + "','" + EscapeSql(MachineType) + "'";
            DataTable dt;
            DataAccess.ExecuteDataTable(strSQL, out dt);

            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    // The cell is cast directly, so it must hold binary data. Rows after the first
                    // are ignored.
                    pic = (byte[])dt.Rows[0]["保养图片"];
                }
            }
        }
        public static bool QualityDataSelect(string opName, string opname, out DataTable dt)
        {
            string strProcedure = "显示测量数据_工位数据_查询";
            SqlParameter[] parms =
            {
                new SqlParameter("@工位号",opName),
                new SqlParameter("@查询工位号",opname)
            };

            return DataAccess.ExecuteStoredProcedure(strProcedure, ref parms, out dt);
        }
        public static bool MaterialDataSelect(string opName, string opname, out DataTable dt)
        {
            string strProcedure = "显示物料数据_工位数据_查询";
            SqlParameter[] parms =
            {
                new SqlParameter("@工位号",opName),
                new SqlParameter("@查询工位号",opname)
            };

            return DataAccess.ExecuteStoredProcedure(strProcedure, ref parms, out dt);
        }
        public static bool Assembel_RadioNormal_Insert(string opName, int IsNormalOrRepair)
        {
            string strProcedure = "测量数据工位_监控系统_拧紧与返修拧紧_增加";

            SqlParameter[] parms =
            {
                new SqlParameter("@工位号",opName),
                new SqlParameter("@是否启用备用模式",IsNormalOrRepair)
            };

            return DataAccess.ExecuteStoredProcedure(strProcedure, ref parms);
        }
        public static bool AssembelRadioNormalWork_Insert(string opName, int upLine)
        {
            string strProcedure = "测量数据工位_监控系统_返修上下线_上线_增加";

            SqlParameter[] parms =
            {
                new SqlParameter("@工位号",opName),
                new SqlParameter("@是否启用备用模式",upLine)
            };

            return DataAccess.ExecuteStoredProcedure(strProcedure, ref parms);
        }      //返修工位上线呆机
        /// <summary>
        /// Reads the 是否启用备用模式 column by station, the same name that Assembel_RadioNormal_Insert and
        /// IsBackWork_Add bind as a parameter. ExecuteDataTable's flag is dropped, so callers must
        /// inspect tb.
        /// </summary>
        public static void cbx_BakOpNameIsWorkStatus_Select(string opName, out DataTable tb)
        {
            string strFun = "SELECT [是否启用备用模式] FROM [dbo].[测量数据工位_监控系统_拧紧与返修拧紧] WHERE [工位号]='" + EscapeSql(opName) + "'";
            tb = null;
            DataAccess.ExecuteDataTable(strFun, out tb);
        }

        //读取Moby信息
        public static void Moby_Select(string opName, out string orderNum,
        out int EngineTypeID, out string EngineType, out string EngineID, out string PartPallet_Code, out int IsrepairBarcode, out string repairBarcode)
        {
            // Out parameters must be assigned before the method can return. These defaults are
            // also what callers get when the read yields nothing usable.
            orderNum = "";
            EngineTypeID = 0;
            EngineType = "";
            EngineID = "";
            PartPallet_Code = "";
            IsrepairBarcode = 0;
            repairBarcode = "";
            try
            {
                string strProcedure = "测量数据工位_监控系统_MOBY_查询";
                // Each output parameter uses the (name, type, size, source column) constructor.
                // Size 50 on the NVarChar ones limits the returned text to 50 characters, and size
                // 4 matches Int.
                SqlParameter[] parms =
                {
                    new SqlParameter("@工位号",opName),
                    new SqlParameter("@订单号", SqlDbType.NVarChar, 50, "订单号"),
                    new SqlParameter("@产品型号代码", SqlDbType.Int, 4, "产品型号代码"),
                    new SqlParameter("@发动机型号", SqlDbType.NVarChar,50,"发动机型号"),
                    new SqlParameter("@发动机号", SqlDbType.NVarChar,50,"发动机号"),
                    new SqlParameter("@托盘号", SqlDbType.NVarChar,50,"托盘号"),
                    new SqlParameter("@拆解标志", SqlDbType.Int, 4, "拆解标志"),
                    new SqlParameter("@拆解返修条码", SqlDbType.NVarChar, 50,"拆解返修条码")
                };
                // Output direction lets the procedure write into Value. The array goes in by ref,
                // so the values are read from it after the call.
                parms[1].Direction = ParameterDirection.Output;
                parms[2].Direction = ParameterDirection.Output;
                parms[3].Direction = ParameterDirection.Output;
                parms[4].Direction = ParameterDirection.Output;
                parms[5].Direction = ParameterDirection.Output;
                parms[6].Direction = ParameterDirection.Output;
                parms[7].Direction = ParameterDirection.Output;

                bool b = DataAccess.ExecuteStoredProcedure(strProcedure, ref parms);
                // All-or-nothing: values are copied only when all seven outputs are non-null. A
                // single null leaves every out value at its default.
                if (parms[1].Value != null && parms[2].Value != null && parms[3].Value != null
                    && parms[4].Value != null && parms[5].Value != null && parms[6].Value != null && parms[7].Value != null)
                {
                    orderNum = parms[1].Value.ToString();
                    // If a value can't convert, Convert.ToInt32 throws after orderNum is already
                    // set. The catch then resets all seven, so callers never see a partial mix.
                    EngineTypeID = Convert.ToInt32(parms[2].Value);
                    EngineType = parms[3].Value.ToString();
                    EngineID = parms[4].Value.ToString();
                    PartPallet_Code = parms[5].Value.ToString();
                    IsrepairBarcode = Convert.ToInt32(parms[6].Value);
                    repairBarcode = parms[7].Value.ToString();
                }
            }
            catch
            {
                orderNum = "";
                EngineTypeID = 0;
                EngineType = "";
                EngineID = "";
                PartPallet_Code = "";
                IsrepairBarcode = 0;
                repairBarcode = "";
            }
        }

        /// <summary>
        /// Returns the table itself instead of using an out parameter. It gives null only when an
        /// exception is thrown, and otherwise returns whatever the out argument received.
        /// </summary>
        public static DataTable Select_Moby_BeforEngineType(string opName)
        {
            try
            {
                // This empty table is replaced by the out argument of the next call.
                DataTable dt = new DataTable();
                string strProcedure = "测量数据发动机在线状态_上台机型_查询";
                SqlParameter[] parms =
                {
                    new SqlParameter("@工位号",opName)
                };
                DataAccess.ExecuteStoredProcedure(strProcedure, ref parms, out dt);
                return dt;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Same output-parameter pattern as Moby_Select, with five Int outputs keyed by station.
        /// </summary>
        public static void InitOpNameOuputCount(string opName, out int outputValue, out int nowOutputValue, out int opNameBeatValue, out int NowOpNameBeatValue, out int classNumber)
        {
            outputValue = 0;    //初始化产量
            nowOutputValue = 0; //实时产量
            opNameBeatValue = 0;    // 初始化节拍
            NowOpNameBeatValue = 0; // 实时节拍
            classNumber = 0;    // 班次

            try
            {
                string strProcedure = "Web页面显示_计划产量初始化查询";
                SqlParameter[] parms =
                {
                    new SqlParameter("@工位号",opName),
                    new SqlParameter("@工位产量",SqlDbType.Int, 4,"工位产量"),
                    new SqlParameter("@工位节拍",SqlDbType.Int, 4,"工位节拍"),
                    new SqlParameter("@在线产量",SqlDbType.Int, 4,"在线产量"),
                    new SqlParameter("@在线节拍",SqlDbType.Int, 4,"在线节拍"),
                    new SqlParameter("@班次代码",SqlDbType.Int, 4,"班次代码")
                };
                parms[1].Direction = ParameterDirection.Output;
                parms[2].Direction = ParameterDirection.Output;
                parms[3].Direction = ParameterDirection.Output;
                parms[4].Direction = ParameterDirection.Output;
                parms[5].Direction = ParameterDirection.Output;

                DataAccess.ExecuteStoredProcedure(strProcedure, ref parms);
                // As in Moby_Select, values are copied only when all five outputs are non-null.
                // Any conversion failure falls to the catch, which zeroes all five.
                if (parms[1].Value != null && parms[2].Value != null && parms[3].Value != null
                    && parms[4].Value != null && parms[5].Value != null)
                {
                    // Array order is not signature order: [1] goes to outputValue, [2] to
                    // opNameBeatValue, [3] to nowOutputValue and [4] to NowOpNameBeatValue.
                    // Matching by position in the signature would swap output and beat values.
                    outputValue = Convert.ToInt32(parms[1].Value);
                    opNameBeatValue = Convert.ToInt32(parms[2].Value);
                    nowOutputValue = Convert.ToInt32(parms[3].Value);
                    NowOpNameBeatValue = Convert.ToInt32(parms[4].Value);
                    classNumber = Convert.ToInt32(parms[5].Value);
                }
            }
            catch
            {
                outputValue = 0;
                opNameBeatValue = 0;
                nowOutputValue = 0;
                NowOpNameBeatValue = 0;
                classNumber = 0;
            }
        }

        public static bool MaterialsDelete(string engineID, string engineType)
        {
            string strProcedure = "轴系返修零件_删除";
            SqlParameter[] parms =
            {
                new SqlParameter("@工件编号",engineID),
                new SqlParameter("@产品型号",engineType)
            };

            return DataAccess.ExecuteStoredProcedure(strProcedure, ref parms);
        }

        /// <summary>
        /// Writes three flags through the procedure that ManualTurnLine_Insert also calls, using
        /// parameter names that method does not send.
        /// </summary>
        public static bool AskManualTransfer(string opName, int manualTransfer1, int applyOffLine, int updateOptions1)
        {
            string strProcedure = "测量数据工位_监控系统_手动转线_增加";
            SqlParameter[] parms =
            {
                new SqlParameter("@工位号",opName),
                new SqlParameter("@是否启动转线",manualTransfer1),
                new SqlParameter("@是否强制下线",applyOffLine),
                new SqlParameter("@更新项目",updateOptions1),
            };

            return DataAccess.ExecuteStoredProcedure(strProcedure, ref parms);
        }
        /// <summary>
        /// Three-argument overload that appends a quoted, escaped EngineType. For example, ("OP10",
        /// 3, "A'B") gives exec … 'OP10',3,'A''B'.
        /// </summary>
        public static void Process_Select(string opName, int engineTypeID, string EngineType, out DataTable dt)
        {
            //初始化返回值
            dt = null;

            //调用存储过程
            string strSQL = "exec 电子看板_工序内容_查询 '" + EscapeSql(opName) + "'," + engineTypeID.ToString() + ",'" + EscapeSql(EngineType) + "'";
            DataAccess.ExecuteDataTable(strSQL, out dt);
        }

        /// <summary>
        /// Builds exec text with the escaped station and leaves the result in dt. The flag is
        /// dropped.
        /// </summary>
        public static void OrderFormList_Select(string opName, out DataTable dt)
        {
            dt = null;
            //调用存储过程
            string strSQL = "exec 生产计划_派工订单_查询_工位执行 '" + EscapeSql(opName) + "'";
            DataAccess.ExecuteDataTable(strSQL, out dt);
        }
        /// <summary>
        /// dt is nulled here, but the out argument of the call below assigns it again.
        /// </summary>
        public static bool PartMaterialVerify_Select(string opName, int engineTypeID, string engineType, out DataTable dt)
        {
            dt = null;

            string StoreProName = "电子看板_装配零件_临时表_查询";


            SqlParameter[] parms =
            {
                new SqlParameter("@工位号",opName),
                new SqlParameter("@产品型号代码",engineTypeID),
                new SqlParameter("@发动机型号",engineType)
            };

            return DataAccess.ExecuteStoredProcedure(StoreProName, ref parms, out dt);

        }

        /// <summary>
        /// Sends the station and the type code; dt and the flag come straight from DataAccess.
        /// </summary>
        public static bool ShaftPositionSelect(string opNum, int EngineTypeID, out DataTable dt)
        {
            string strProcedure = "电子看板_工位机型_质量数据测量位置_临时表_查询";
            SqlParameter[] parms =
            {
                new SqlParameter("@工位号", opNum),
                new SqlParameter("@产品型号代码", EngineTypeID)
            };

            return DataAccess.ExecuteStoredProcedure(strProcedure, ref parms, out dt);
        }

        public static bool MaterialCheckSelect(string opName, out DataTable dt)
        {
            string strProcedure = "电子看板_工位机型_物料检测测量位置_查询_物料检测";
            SqlParameter[] parms =
            {
                new SqlParameter("@工位号", opName)
            };

            return DataAccess.ExecuteStoredProcedure(strProcedure, ref parms, out dt);
        }
        /// <summary>
        /// Runs a different procedure from GetCurrentQuality_Select and returns dt directly, with
        /// no table-count step.
        /// </summary>
        public static bool QualitySelect(string opName, string engineID, out DataTable dt)
        {
            string strProcedure = "测量数据合格_查询";
            SqlParameter[] parms =
            {
                 new SqlParameter("@工位号",opName),
                 new SqlParameter("@发动机号",engineID)
            };

            return DataAccess.ExecuteStoredProcedure(strProcedure, ref parms, out dt);
        }

        public static bool IsBackWork_Add(string opName, int IsBackWork)
        {
            string strProcedure = "测量数据工位_监控系统_拧紧与返修拧紧_增加";
            SqlParameter[] parms =
            {
                new SqlParameter("@工位号",opName),
                new SqlParameter("@是否启用备用模式",IsBackWork)
            };

            return DataAccess.ExecuteStoredProcedure(strProcedure, ref parms);
        }

        /// <summary>
        /// The array order (offline, repair, manual) differs from the signature order (manual,
        /// outline, repair). Each value is bound to its parameter by name here.
        /// </summary>
        public static bool updataCbxFunction_add(string opName, int manualValue, int outlineValue, int repairVaule)
        {
            string strProcedure = "测量数据工位_监控系统_上线下线转线_增加";
            SqlParameter[] parms =
            {
                new SqlParameter("@工位号",opName),
                new SqlParameter("@申请下线",outlineValue),
                new SqlParameter("@返修上线",repairVaule),
                new SqlParameter("@手动转线",manualValue)
            };

            return DataAccess.ExecuteStoredProcedure(strProcedure, ref parms);
        }

        /// <summary>
        /// Writes the station's order number. OpName_MIS_OrderForm_Select reads 订单号 back from the
        /// table with the matching base name.
        /// </summary>
        public static bool OrderNum_Add(string opName, string orderNum)
        {
            string strProcedure = "测量数据工位_监控系统_订单号_增加";
            SqlParameter[] parms =
            {
                new SqlParameter("@工位号",opName),
                new SqlParameter("@订单号",orderNum)
            };

            return DataAccess.ExecuteStoredProcedure(strProcedure, ref parms);
        }

        public static bool Insert_OnlineOutline(string opName, int orderNum)
        {
            string strProcedure = "测量数据工位_监控系统_在线离线屏蔽_增加";
            SqlParameter[] parms =
            {
                new SqlParameter("@工位号",opName),
                new SqlParameter("@工位状态",orderNum)
            };

            return DataAccess.ExecuteStoredProcedure(strProcedure, ref parms);
        }

        /// <summary>
        /// Plain SELECT with the escaped station; the result is left in tb and the flag is dropped.
        /// </summary>
        public static void Init_OnlineOutline(string opname, out DataTable tb)
        {
            string strProcedure = "SELECT [工位状态] FROM [dbo].[测量数据工位_监控系统_在线离线屏蔽] WHERE [工位号]='" + EscapeSql(opname) + "'";
            tb = null;

            DataAccess.ExecuteDataTable(strProcedure, out tb);
        }

        /// <summary>
        /// Strings are quoted and escaped, while engineTypeId is concatenated bare. For example,
        /// ("OP10", 5, "X") gives …='OP10' and [产品型号代码]=5 and [发动机型号]='X'.
        /// </summary>
        public static void Init_TreeData1(string opName, int engineTypeId, string engineType, out DataTable tb)
        {
            string strProcedure = "SELECT [序号],[说明] FROM [dbo].[电子看板_工位机型_质量数据测量位置] WHERE [工位号]='" + EscapeSql(opName) + "' and [产品型号代码]=" + engineTypeId + " and [发动机型号]='" + EscapeSql(engineType) + "'";
            tb = null;

            DataAccess.ExecuteDataTable(strProcedure, out tb);
        }

        public static bool Init_TreeData(string opName, out DataTable dt)
        {
            string strProcedure = "电子看板_工位机型_质量数据测量位置_查询_返修";
            SqlParameter[] parms =
            {
                 new SqlParameter("@工位号",opName)
            };

            return DataAccess.ExecuteStoredProcedure(strProcedure, ref parms, out dt);
        }

        /// <summary>
        /// Stores the type name and its code for the station. OpName_MIS_EngineType_Select reads
        /// both columns back.
        /// </summary>
        public static bool EngineNum_Add(string opName, string enginetype, int enginetypeID)
        {
            string strProcedure = "测量数据工位_监控系统_发动机型号_增加";
            SqlParameter[] parms =
            {
                new SqlParameter("@工位号",opName),
                new SqlParameter("@发动机型号",enginetype),
                new SqlParameter("@产品型号代码",enginetypeID)
            };

            return DataAccess.ExecuteStoredProcedure(strProcedure, ref parms);
        }

        /// <summary>
        /// The date arrives as three separate ints plus a serial number. No range check happens
        /// here, so for example month 13 reaches the procedure unchanged.
        /// </summary>
        public static bool OpName_MIS_Manual_Insert(string opName, int year, int month, int day, int num)
        {
            string strProcedure = "测量数据工位_监控系统_手动打印_增加";
            SqlParameter[] parms =
            {
                new SqlParameter("@工位号",opName),
                new SqlParameter("@年",year),
                new SqlParameter("@月",month),
                new SqlParameter("@日",day),
                new SqlParameter("@流水号",num)
            };

            return DataAccess.ExecuteStoredProcedure(strProcedure, ref parms);
        }

        /// <summary>
        /// TOP 1 with no ORDER BY: if a station has several rows, the query does not fix which one
        /// comes back.
        /// </summary>
        public static bool OpName_MIS_OrderForm_Select(string opName, out DataTable dt)
        {
            string strProcedure = "select top 1 订单号 from 测量数据工位_监控系统_订单号 where 工位号='" + EscapeSql(opName) + "'";
            return DataAccess.ExecuteDataTable(strProcedure, out dt);
        }

        /// <summary>
        /// Same TOP 1 read, returning the code and type columns that EngineNum_Add supplies.
        /// </summary>
        public static bool OpName_MIS_EngineType_Select(string opName, out DataTable dt)
        {
            string strProcedure = "select top 1 产品型号代码,发动机型号 from 测量数据工位_监控系统_发动机型号 where 工位号='" + EscapeSql(opName) + "'";
            return DataAccess.ExecuteDataTable(strProcedure, out dt);
        }

        /// <summary>
        /// Calls the station initialisation procedure with only the station and returns its flag.
        /// </summary>
        public static bool WebLoginIn(string opName)
        {
            string strProcedure = "测量数据工位_监控系统_系统初始化";
            SqlParameter[] parms =
            {
                new SqlParameter("@工位号",opName),
            };

            return DataAccess.ExecuteStoredProcedure(strProcedure, ref parms);
        }
        /// <summary>
        /// Reads the repair station mapped to this station from the view. The flag is dropped and
        /// tb carries the result.
        /// </summary>
        public static void GetopRepairName(string opname, out DataTable tb)
        {
            string strProcedure = "SELECT TOP 1 [返修工位号] FROM [dbo].[MES_计划BOM_工位与名称_视图] WHERE [工位号]='" + EscapeSql(opname) + "'";
            tb = null;

            DataAccess.ExecuteDataTable(strProcedure, out tb);
        }

        public static bool AskOutLineRepair(string opName, int outLineRepair1)
        {
            string strProcedure = "测量数据工位_监控系统_离线返修_增加";
            SqlParameter[] parms =
            {
                new SqlParameter("@工位号",opName),
                new SqlParameter("@离线返修",outLineRepair1)
            };

            return DataAccess.ExecuteStoredProcedure(strProcedure, ref parms);
        }
        public static bool Material_Betch_Update(string opName, string engineType, DataTable dt)
        {
            string strProcedure = "电子看板_装配零件_修改_零件批号";
            SqlParameter[] parms =
            {
                new SqlParameter("@工位号",opName),
                new SqlParameter("@零件图号", SqlDbType.NVarChar, 50, "零件图号"),
                new SqlParameter("@零件批号", SqlDbType.NVarChar,50,"零件批号"),
                new SqlParameter("@生产厂家", SqlDbType.NVarChar,50,"生产厂家"),
                 new SqlParameter("@发动机型号",engineType)
            };

            return DataAccess.ExecuteStoredProcedure(strProcedure, ref parms, dt);
        }

        /// <summary>
        /// All three parameters take their values from dt columns named 工位号, 产品型号代码 and 序号, so dt
        /// must have those columns.
        /// </summary>
        public static bool Insert_selectTreeData(DataTable dt)
        {
            string strProcedure = "电子看板_工位机型_质量数据测量位置_临时表_修改_返修";
            SqlParameter[] parms =
            {
                new SqlParameter("@工位号", SqlDbType.NVarChar, 50, "工位号"),
                new SqlParameter("@产品型号代码", SqlDbType.Int, 4, "产品型号代码"),
                new SqlParameter("@序号", SqlDbType.Int, 4, "序号")
            };

            return DataAccess.ExecuteStoredProcedure(strProcedure, ref parms, dt);
        }

        /// <summary>
        /// Updates four line columns for one station in a single statement, each value escaped and
        /// quoted. Select_RepairLoadBtn reads the same four columns back.
        /// </summary>
        public static bool Insert_RepairPartLoad_OpInfo(string opname, string zbz_parameter, string csq_parameter, string zzx_parameter, string jcx_parameter)
        {
            string strProcedure = "UPDATE [电子看板_发动机号_线首工位_工位合格标志] SET [轴部装线]='" + EscapeSql(zbz_parameter) + "' ,[差速器线]='" + EscapeSql(csq_parameter) + "' ,[总装线]='" + EscapeSql(zzx_parameter) + "' ,[检测线]='" + EscapeSql(jcx_parameter) + "' WHERE [工位号]='" + EscapeSql(opname) + "'";

            return DataAccess.ExecuteSQL(strProcedure);
        }
        public static bool Select_RepairLoadBtn(string opname, out DataTable dt)
        {
            string strProcedure = "SELECT [轴部装线],[差速器线],[总装线],[检测线] FROM [电子看板_发动机号_线首工位_工位合格标志] WHERE 工位号='" + EscapeSql(opname) + "'";

            return DataAccess.ExecuteDataTable(strProcedure, out dt);
        }
        /// <summary>
        /// Reads the set count and the current count for the station. Insert_RepiareNum supplies
        /// the count through its procedure.
        /// </summary>
        public static bool OpName_MIS_RepiareNum_Select(string opName, out DataTable dt)
        {
            string strProcedure = "select top 1 设置数量,当前数量 from 测量数据工位_监控系统_批量返修 where 工位号='" + EscapeSql(opName) + "'";

            return DataAccess.ExecuteDataTable(strProcedure, out dt);
        }
        public static bool Insert_RepiareNum(string opName, int RepiareNum)
        {
            string strProcedure = "测量数据工位_监控系统_批量返修_增加";
            SqlParameter[] parms =
            {
                new SqlParameter("@工位号",opName),
                new SqlParameter("@返修数量",RepiareNum)
            };

            return DataAccess.ExecuteStoredProcedure(strProcedure, ref parms);
        }

        /// <summary>
        /// Output-parameter read with three Int results. All three stay 0 unless every output is
        /// non-null and converts.
        /// </summary>
        public static void Select_OrderFormList_OrderComplete(string opName, out int isCompleted, out int num_plan, out int num_complete)
        {
            isCompleted = 0;
            num_plan = 0;
            num_complete = 0;

            try
            {
                string strProcedure = "生产计划_派工订单_查询_工位执行_完工判断";
                SqlParameter[] parms =
                {
                    new SqlParameter("@工位号",opName),
                    new SqlParameter("@ISCOMPLETE", SqlDbType.Int, 4, "ISCOMPLETE"),
                    new SqlParameter("@NUM_PLAN", SqlDbType.Int, 4, "NUM_PLAN"),
                    new SqlParameter("@NUM_COMPLETE", SqlDbType.Int, 4,"NUM_COMPLETE")
                };
                // Output direction on the three trailing parameters; @工位号 stays Input by default.
                parms[1].Direction = ParameterDirection.Output;
                parms[2].Direction = ParameterDirection.Output;
                parms[3].Direction = ParameterDirection.Output;

                DataAccess.ExecuteStoredProcedure(strProcedure, ref parms);
                if (parms[1].Value != null && parms[2].Value != null && parms[3].Value != null)
                {
                    isCompleted = Convert.ToInt32(parms[1].Value);
                    num_plan = Convert.ToInt32(parms[2].Value);
                    num_complete = Convert.ToInt32(parms[3].Value);
                }
            }
            catch
            {
                isCompleted = 0;
                num_plan = 0;
                num_complete = 0;
            }
        }

        public static bool QualityDataButton_bgColor_alert_Select(string opname, out DataTable dt)
        {
            string strProcedure = "显示测量数据_工位号_根据线外工位验证_查询";
            SqlParameter[] parms =
            {
                new SqlParameter("@工位号",opname)
            };

            return DataAccess.ExecuteStoredProcedure(strProcedure, ref parms, out dt);
        }
        public static bool MaterialDataSelect_F_EnergineID(string opname, string energineID, out DataTable dt)
        {
            string strProcedure = "显示物料数据_根据_工位号_发动机型号_查询_分线数据";
            SqlParameter[] parms =
            {
                new SqlParameter("@工位号",opname),
                new SqlParameter("@发动机号",energineID)
            };

            return DataAccess.ExecuteStoredProcedure(strProcedure, ref parms, out dt);
        }
        #endregion

        /// <summary>
        /// Doubles each single quote so a value can sit inside a T-SQL '...' literal. For example,
        /// A'B becomes A''B. null stays null, and concatenation turns it into an empty string, so a
        /// null station yields =''. Int values are appended without it and unquoted.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
