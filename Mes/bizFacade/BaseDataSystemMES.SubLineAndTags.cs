/*
 * Static helpers that read and write a production line's MES data in SQL Server: most methods
 * build a SqlParameter array from their arguments and run a named stored procedure through
 * DataAccess.ExecuteStoredProcedure, and the rest build a SELECT string and run it through
 * DataAccess.ExecuteDataTable. Results come back as a DataTable, as out values copied from output
 * parameters, or as the bool that DataAccess returns. The methods share no fields, so each call
 * stands alone. GetEngineIDFromFirstOpName_Auto runs no query: it unpacks the first row of a table
 * the caller passes in. Where a station number is put into SQL text, null becomes an empty string
 * and single quotes are doubled first.
 */
using DataLinkMesWork;
using System;
using System.Data;
using System.Data.SqlClient;


namespace bizFacade
{
    /***************************
    MES系统基本数据应用方法
    *****************************/

    public partial class BaseDataSystemMES
    {
        /***************************
        灵活 -  线首工位 发动机号
        ****************************/

        /// <summary>
        /// 创建线首发动机号后，向表中添加源数据
        /// </summary>
        /// <param name="engineID">发动机号</param>
        /// <param name="engineTypeID">发动机型号代码</param>
        /// <param name="engineType">发动机型号</param>
        /// <param name="engineID_SubLine">发动机号_分线</param>
        public static void MailLineAndSubLineData_Insert(string engineID, int engineTypeID, string engineType, string engineID_SubLine)
        {
            // Links the sub-line engine number to the main engine number, its type code and its
            // type in one procedure call. The bool from ExecuteStoredProcedure is not passed back,
            // so callers get no signal of success or failure.
            string procName = "电子看板_发动机号_分线组件装配关系_增加";
            SqlParameter[] param = new SqlParameter[4];
            param[0] = new SqlParameter("@发动机号_分线", engineID_SubLine);
            param[1] = new SqlParameter("@发动机号", engineID);
            param[2] = new SqlParameter("@机型代码", engineTypeID);
            param[3] = new SqlParameter("@发动机型号", engineType);

            // The array is passed by ref, so DataAccess may hand back the parameters. No output
            // parameters are declared here, so nothing is read afterwards.
            DataAccess.ExecuteStoredProcedure(procName, ref param);
        }

        /// <summary>
        /// 通过输入的发动机号 得到关联的发动机号数据
        /// </summary>
        /// <param name="opName"></param>
        /// <param name="engineID"></param>
        /// <param name="dt"></param>
        public static void GetEngineID_Select(string opName, string engineID, out DataTable dt)
        {
            // Looks up the engine data linked to the given engine number at the given station. The
            // procedure needs both values, and dt is whatever table DataAccess hands back through
            // its out parameter.
            string procName = "电子看板_发动机号_线首工位_查询_根据发动机号";
            SqlParameter[] param = new SqlParameter[2];
            param[0] = new SqlParameter("@工位号", opName);
            param[1] = new SqlParameter("@发动机号", engineID);

            DataAccess.ExecuteStoredProcedure(procName, ref param, out dt);
        }


        /// <summary>
        /// 通过 工位号 确认是否需要登录
        /// </summary>
        /// <param name="opName"></param>
        /// <param name="dt"></param>
        public static void CheckUser_IsLogin(string opName, out DataTable dt)
        {
            // Sends only the station number. Whether an operator login is needed is left for the
            // caller to read from the rows in dt.
            string procName = "测量数据工位_监控系统_操作者工号_是否登录";
            SqlParameter[] param = new SqlParameter[1];
            param[0] = new SqlParameter("@工位号", opName);

            DataAccess.ExecuteStoredProcedure(procName, ref param, out dt);
        }

        /// <summary>
        /// 分线需要加的读数处理
        /// </summary>
        /// <param name="opName"></param>
        /// <param name="SubLineLoadPartCountMatch"></param>
        public static void SubLineLoadPartCountMatch_Update(string opName, int SubLineLoadPartCountMatch)
        {
            // Writes the integer step attribute for one station. SubLineLoadPartCountMatch_Select
            // reads the same attribute back through a different procedure.
            string procName = "MES_计划BOM_工位与名称_工步属性修改";
            SqlParameter[] param = new SqlParameter[2];
            param[0] = new SqlParameter("@工位号", opName);
            param[1] = new SqlParameter("@工步属性", SubLineLoadPartCountMatch);

            DataAccess.ExecuteStoredProcedure(procName, ref param);
        }

        /// <summary>
        /// 分线需要加的读数处理
        /// </summary>
        /// <param name="opName"></param>
        /// <param name="SubLineLoadPartCountMatch"></param>
        public static void SubLineLoadPartCountMatch_Select(string opName, out int SubLineLoadPartCountMatch)
        {
            // Reads the step attribute for a station. Only the first column of the first row is
            // used, and any further rows or columns are ignored.
            string procName = "MES_计划BOM_工位与名称_工步属性查询";
            DataTable dt;
            SqlParameter[] param = new SqlParameter[1];
            param[0] = new SqlParameter("@工位号", opName);

            DataAccess.ExecuteStoredProcedure(procName, ref param, out dt);

            // An empty result gives 0 rather than an error, so a station with no record behaves
            // like one whose attribute is 0. For example, a single row holding 3 gives 3, and no
            // rows gives 0.
            if (dt.Rows.Count > 0)
            {
                // Convert.ToInt32 turns a numeric or numeric-string cell into an int. A DBNull
                // cell makes it throw InvalidCastException instead of falling back to 0.
                SubLineLoadPartCountMatch = Convert.ToInt32(dt.Rows[0][0]);
            }
            else
            {
                SubLineLoadPartCountMatch = 0;
            }
        }


        /// <summary>
        /// 通过工位号得到 工位从mis还是手动打印条码的值
        /// </summary>
        /// <param name="opName"></param>
        /// <returns></returns>
        public static DataTable OpName_MIS_AutoOrMaunal_Select(string opName)
        {
            DataTable dt = null;

            // Builds the query text by hand. The station number is made non-null and has each
            // single quote doubled, so "OP'1" becomes 工位号='OP''1'. TOP 1 returns at most one row,
            // even if a station has several entries.
            string sql = "SELECT top 1 " +
                " 自动手动 " +
                " from " +
                " 测量数据工位_监控系统_自动手动   " +
                " where   " +
                " 工位号='" + (opName ?? "").Replace("'", "''") + "' ";

            // The bool from ExecuteDataTable is discarded, so callers must check the returned
            // table itself.
            DataAccess.ExecuteDataTable(sql, out dt);
            return dt;
        }

        /// <summary>
        /// 线首工位订单下达
        /// </summary>
        /// <returns></returns>
        public static void OrderWorkStartToOpName(string opName, string orderForm)
        {
            // Passes the station number and order number to the line-start order procedure and
            // keeps no result.
            string procName = "北汽福田工位状态监控MOBY_增加_线首工位订单下达";
            SqlParameter[] param = new SqlParameter[3];
            param[0] = new SqlParameter("@工位号", opName);
            param[1] = new SqlParameter("@订单号", orderForm);

            DataAccess.ExecuteStoredProcedure(procName, ref param);
        }

        /// <summary>
        /// 流水号走另外的妥userid 收录   托盘号
        /// </summary>
        /// <param name="opName"></param>
        /// <param name="engineID"></param>
        /// <param name="partcode"></param>
        /// <returns></returns>
        public static bool FirstOpName_Code_Update(string opName, string engineID, string partcode)
        {
            // The partcode argument is sent as the pallet-number parameter @托盘号, together with the
            // station and engine number.
            string procName = "电子看板_发动机号_线首工位_流水号_修改";
            SqlParameter[] param = new SqlParameter[3];
            param[0] = new SqlParameter("@工位号", opName);
            param[1] = new SqlParameter("@发动机号", engineID);
            param[2] = new SqlParameter("@托盘号", partcode);
            // The if/else only forwards the bool from ExecuteStoredProcedure, so true means the
            // procedure call succeeded.
            if (DataAccess.ExecuteStoredProcedure(procName, ref param))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 确认工位的情况
        /// </summary>
        /// <param name="opName"></param>
        /// <returns></returns>
        public static bool OpName_MIS_AutoOrMaunal_Insert(string opName, int isAutoOrManul)
        {
            // Stores an integer auto/manual mode for a station and returns whether the procedure
            // call succeeded.
            string procName = "测量数据工位_监控系统_自动手动_增加";
            SqlParameter[] param = new SqlParameter[2];
            param[0] = new SqlParameter("@工位号", opName);
            param[1] = new SqlParameter("@自动手动", isAutoOrManul);
            return DataAccess.ExecuteStoredProcedure(procName, ref param);
        }

        /// <summary>
        /// MES不合格记录调用存储过程 2021-1-30
        /// </summary>
        /// <param name="opName"></param>
        /// <param name="m_ConfirmOkGo"></param>
        public static bool Material_Insert_NG(string opName, int m_ConfirmOkGo)
        {
            // Records a non-conforming part for the station. m_ConfirmOkGo is passed through
            // unchanged as the release-mode integer @放行方式.
            string procName = "MES_装配数据_零部件追溯_增加_不合格";
            SqlParameter[] param = new SqlParameter[2];
            param[0] = new SqlParameter("@工位号", opName);
            param[1] = new SqlParameter("@放行方式", m_ConfirmOkGo);
            return DataAccess.ExecuteStoredProcedure(procName, ref param);
        }

        /// <summary>
        /// 通过工位名称得到 是否自动打印
        /// </summary>
        /// <param name="opName"></param>
        /// <returns></returns>
        public static bool OpName_MIS_MaualPrint_Select(string opName, out DataTable dt)
        {
            // Reads the whole first matching row from the manual-print table for the station. The
            // quote doubling matches OpName_MIS_AutoOrMaunal_Select, and the bool reports whether
            // the query ran.
            string sql = "SELECT top 1 * FROM [测量数据工位_监控系统_手动打印] where  工位号='" + (opName ?? "").Replace("'", "''") + "'";
            return DataAccess.ExecuteDataTable(sql, out dt);
        }

        /// <summary>
        /// 手动扫描发动机托盘号
        /// </summary>
        /// <param name="opName"></param>
        /// <param name="orderForm"></param>
        /// <param name="engineTypeID"></param>
        /// <param name="engineType"></param>
        /// <param name="engineID"></param>
        /// <param name="palletCode"></param>
        /// <param name="isRepair"></param>
        /// <param name="repairCode"></param>
        /// <returns></returns>
        public static bool OpName_MIS_CreateMoby_Select(string opName,
            out string orderForm, out int engineTypeID,
            out string engineType, 
            out string engineID, out string palletCode, out int isRepair, out string repairCode)
        {
            // Every out value gets a default first, so a failed procedure call still returns empty
            // strings and zeros alongside false.
            orderForm = "";
            engineTypeID = 0;
            engineType = "";
            engineID = "";
            palletCode = "";
            isRepair = 0;
            repairCode = "";

            string procName = "测量数据工位_监控系统_创建发动机号_扫描方式";
            // One input and seven output parameters. The Size of 50 on each NVarChar output limits
            // how many characters SqlClient returns for it.
            SqlParameter[] param = new SqlParameter[8];
            param[0] = new SqlParameter("@工位号", opName);
            param[1] = new SqlParameter("@订单号", SqlDbType.NVarChar, 50);
            param[1].Direction = ParameterDirection.Output;
            param[2] = new SqlParameter("@产品型号代码", SqlDbType.Int, 4);
            param[2].Direction = ParameterDirection.Output;
            param[3] = new SqlParameter("@发动机型号", SqlDbType.NVarChar, 50);
            param[3].Direction = ParameterDirection.Output;
            param[4] = new SqlParameter("@发动机号", SqlDbType.NVarChar, 50);
            param[4].Direction = ParameterDirection.Output;
            param[5] = new SqlParameter("@托盘号", SqlDbType.NVarChar, 50);
            param[5].Direction = ParameterDirection.Output;
            param[6] = new SqlParameter("@拆解标志", SqlDbType.Int, 4);
            param[6].Direction = ParameterDirection.Output;
            param[7] = new SqlParameter("@拆解返修条码", SqlDbType.NVarChar, 50);
            param[7].Direction = ParameterDirection.Output;


            // Outputs are read only after a successful call. String outputs left unset arrive as
            // DBNull, whose ToString() is an empty string.
            if (DataAccess.ExecuteStoredProcedure(procName, ref param))
            {
                orderForm = param[1].Value.ToString();
                // The two integer outputs, the type code here and the teardown flag below, must be
                // set by the procedure on success, because Convert.ToInt32 throws on DBNull.
                engineTypeID = Convert.ToInt32(param[2].Value);
                engineType = param[3].Value.ToString();
                engineID = param[4].Value.ToString();
                palletCode = param[5].Value.ToString();
                isRepair = Convert.ToInt32(param[6].Value);
                repairCode = param[7].Value.ToString();
                return true;
            }
            else return false;

        }

        /// <summary>
        /// 发送装配 完毕值没值
        /// </summary>
        /// <param name="opName"></param>
        /// <returns></returns>
        public static bool MesServer_ShaftPosition_Select_FinishResult(string opName,
            out int ProcessCode, out int BoltCode, out int workStepProperty, out bool sn_WorkingStepIsOver)
        {
            // These defaults are what the caller sees when the procedure call fails: ProcessCode
            // 512, BoltCode and workStepProperty 0, and sn_WorkingStepIsOver true.
            BoltCode = 0;
            ProcessCode =512;
            workStepProperty=0;
            sn_WorkingStepIsOver = true;

            string procName = "电子看板_工位机型_质量数据测量位置_临时表_查询_完成情况";
            // Four integer outputs follow the station input: tightening sequence, socket number,
            // step attribute and an all-done flag.
            SqlParameter[] param = new SqlParameter[5];
            param[0] = new SqlParameter("@工位号", opName);
            param[1] = new SqlParameter("@拧紧序号", SqlDbType.Int, 4);
            param[1].Direction = ParameterDirection.Output;
            param[2] = new SqlParameter("@套筒号", SqlDbType.Int, 4);
            param[2].Direction = ParameterDirection.Output;
            param[3] = new SqlParameter("@工步属性", SqlDbType.Int, 4);
            param[3].Direction = ParameterDirection.Output;
            param[4] = new SqlParameter("@是否全部完成", SqlDbType.Int, 4);
            param[4].Direction = ParameterDirection.Output;

            if (DataAccess.ExecuteStoredProcedure(procName, ref param))
            {
                ProcessCode =Convert.ToInt32( param[1].Value);
                BoltCode = Convert.ToInt32(param[2].Value);
                workStepProperty = Convert.ToInt32(param[3].Value);
                // The all-done flag comes back as an int, and Convert.ToBoolean maps 0 to false
                // and any other value to true. For example, 1 gives true and 0 gives false.
                sn_WorkingStepIsOver = Convert.ToBoolean(param[4].Value);
                return true;
            }
            else return false;
        }

        /// <summary>
        /// 发送到工位
        /// </summary>
        /// <param name="opName"></param>
        /// <param name="dt"></param>
        public static void GetEngineID_Auto(string opName, string engineType,string palletCode, out DataTable dt)
        {
            // Creates a line-start engine number from the station, engine type and pallet code.
            // Any exception is caught, so this method never throws.
            try
            {
                string procName = "电子看板_发动机号_线首工位_创建线首发动机号_根据输入机型代码";
                SqlParameter[] param = new SqlParameter[3];
                param[0] = new SqlParameter("@工位号", opName);
                param[1] = new SqlParameter("@发动机型号", engineType);
                param[2] = new SqlParameter("@托盘号", palletCode);
              

                DataAccess.ExecuteStoredProcedure(procName, ref param, out dt);
            }
            catch (Exception)
            {
                // On any exception dt is set to null, so callers must test for null before reading
                // rows. This differs from GetEngineID_Auto_branch, which lets exceptions
                // propagate.
                dt = null;
            }
        }

      

        /// <summary>
        /// 发送到工位
        /// </summary>
        /// <param name="opName"></param>
        /// <param name="dt"></param>
        public static void GetEngineID_Auto_branch(string opName, string engineType, string partcode, out DataTable dt)
        {
            // Sub-line version of GetEngineID_Auto with the same three inputs. It has no
            // try/catch, so a database error reaches the caller.
            string procName = "电子看板_发动机号_线首工位_创建线首发动机号_根据输入机型代码_分线";
            SqlParameter[] param = new SqlParameter[3];
            param[0] = new SqlParameter("@工位号", opName);
            param[1] = new SqlParameter("@发动机型号", engineType);
            param[2] = new SqlParameter("@托盘号", partcode);

            DataAccess.ExecuteStoredProcedure(procName, ref param, out dt);
        }

        /// <summary>
        /// Creates an engine number from parts the operator enters. Year, month and day are passed
        /// as strings, the serial number as an int, and isSubLine as a bool, which SqlClient infers
        /// as a bit parameter.
        /// </summary>
        public static void GetEngineID_Manual_branch(string opName, string engineType,
            string engineYear, string engineMoon, string engineDay, int engineNumber, bool  isSubLine, out DataTable dt)
        {
            string procName = "电子看板_发动机号_线首工位_创建线首发动机号_根据输入机型代码_分线_手动方式";
            SqlParameter[] param = new SqlParameter[7];
            param[0] = new SqlParameter("@工位号", opName);
            param[1] = new SqlParameter("@发动机型号", engineType);
            param[2] = new SqlParameter("@年份", engineYear);
            param[3] = new SqlParameter("@月份", engineMoon);
            param[4] = new SqlParameter("@日期", engineDay);
            param[5] = new SqlParameter("@流水号", engineNumber);
            param[6] = new SqlParameter("@是否分线", isSubLine);

            DataAccess.ExecuteStoredProcedure(procName, ref param, out dt);
        }

        /// <summary>
        /// 生成发动机号 保存到数据库
        /// </summary>
        /// <param name="opName"></param>
        public static bool GetEngineID_Save_Outline(string opName, string orderForm,
            string PartPalletCode,
            string engineType, int engineTypeID, string engineID, string barCodeType)
        {
            try
            {
                // Saves a newly created engine number in a single procedure call. Many of the 19
                // parameters repeat the same two inputs.
                string procName = "电子看板_发动机号_线首工位_增加";
                SqlParameter[] param = new SqlParameter[19];
                param[0] = new SqlParameter("@工位号", opName);
                param[1] = new SqlParameter("@订单号", orderForm);
                param[2] = new SqlParameter("@发动机号", engineID);
                param[3] = new SqlParameter("@发动机型号", engineType);

                param[4] = new SqlParameter("@基本机型", engineType);
                param[5] = new SqlParameter("@机型代码", engineTypeID);
                param[6] = new SqlParameter("@托盘号", PartPalletCode);
                param[7] = new SqlParameter("@条码类型", barCodeType);

                // engineID is reused for the part serial, the spaced part serial, the QR code, the
                // serial text and the serial barcode. engineType fills the base type, both
                // shell-number fields, the type text and the type barcode.
                param[8] = new SqlParameter("@零件流水号", engineID);
                param[9] = new SqlParameter("@零件流水号带空格", engineID);
                param[10] = new SqlParameter("@壳体编号型号", engineType);
                param[11] = new SqlParameter("@壳体编号型号带空格", engineType);
                param[12] = new SqlParameter("@QR码", engineID);


                // The base serial number is always sent as the constant 1, whatever engine number
                // is being saved.
                param[13] = new SqlParameter("@基本流水号", 1);
                param[14] = new SqlParameter("@流水号文本", engineID);
                param[15] = new SqlParameter("@流水号条码", engineID);
                param[16] = new SqlParameter("@型号文本", engineType);
                param[17] = new SqlParameter("@型号条码", engineType);
                // The creation time is today's local date as a short date string. Its format
                // follows the current thread culture, and it carries no time of day.
                param[18] = new SqlParameter("@条码创建时间", DateTime.Now.ToShortDateString());


                return DataAccess.ExecuteStoredProcedure(procName, ref param);
            }
            catch (Exception)
            {
                return false;
            }
        }


        /// <summary>
        /// 查询拧紧工位 对应的装配零件
        /// </summary>
        /// <param name="opName"></param>
        /// <param name="engineID"></param>
        /// <returns></returns>
        public static DataTable WorkPlatePartSelect(string opName, string engineID)
        {
            // Looks up the parts fitted at a tightening station. The engineID argument is sent as
            // the parameter named @发动机型号.
            try
            {

                // This new table is replaced by the out assignment inside ExecuteStoredProcedure,
                // because an out argument must be assigned by the callee.
                DataTable dt = new DataTable();
                string procName = "电子看板_装配零件_盆子类型_查询";
                SqlParameter[] param = new SqlParameter[2];
                param[0] = new SqlParameter("@工位号", opName);
                param[1] = new SqlParameter("@发动机型号", engineID);
                DataAccess.ExecuteStoredProcedure(procName, ref param, out dt);
                return dt;
            }
            catch (Exception)
            {
                // Errors give a null table instead of an exception, so callers must handle null as
                // well as an empty table.
                return null;
            }

        }


        /// <summary>
        /// 得到发动机号
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static void GetEngineIDFromFirstOpName_Auto(
            out string engineID, out int engineTypeID,
            out string partCode_Space, out string partCode,
            out string shellCode, out string shellCode_Space, 
            out string QR_Code, out int engineCount, 
            out int barCodeType, out string engineTypeBase,
            out string partCode_Text, out string partCode_BarCode,
            out string engineType_Text, out string engineType_BarCode, out string CodeCreatetime,
            out string a_code,out string b_code,out string c_code, out string d_code,
            DataTable dt)
        {
            // Unpacks row 0 of dt into out values. dt must be non-null, hold at least one row, and
            // contain every column named below. Otherwise the row or column indexer throws, and
            // only the first row is read.
            engineID = "";
            engineTypeID = 0;
            partCode_Space = "";
            partCode = "";
            shellCode = "";
            shellCode_Space = "";
            QR_Code = "";
            engineCount = 0;
            barCodeType = 0;
            engineTypeBase = "";
            partCode_Text = "";
            partCode_BarCode = "";
            engineType_Text = "";
            engineType_BarCode = "";

            // The defaults above are overwritten at once. CodeCreatetime and the four code outputs
            // get no default, because they are assigned only here.
            engineID = dt.Rows[0]["发动机号"].ToString();
            // 机型代码, 基本流水号 and 条码类型 go through Convert.ToInt32, so a DBNull in any of them throws.
            // String columns holding DBNull become empty strings.
            engineTypeID = Convert.ToInt32(dt.Rows[0]["机型代码"]);
            shellCode = dt.Rows[0]["壳体编号型号"].ToString();
            shellCode_Space = dt.Rows[0]["壳体编号型号带空格"].ToString();
            partCode = dt.Rows[0]["零件流水号"].ToString();
            partCode_Space = dt.Rows[0]["零件流水号带空格"].ToString();
            QR_Code = dt.Rows[0]["QR码"].ToString();
            engineCount = Convert.ToInt32(dt.Rows[0]["基本流水号"]);
            engineTypeBase = dt.Rows[0]["基本机型"].ToString();
            barCodeType = Convert.ToInt32(dt.Rows[0]["条码类型"]);
            partCode_Text = dt.Rows[0]["流水号文本"].ToString();
            partCode_BarCode = dt.Rows[0]["流水号条码"].ToString();
            engineType_Text = dt.Rows[0]["型号文本"].ToString();
            engineType_BarCode = dt.Rows[0]["型号条码"].ToString();
            CodeCreatetime = dt.Rows[0]["条码创建时间"].ToString();
            a_code = dt.Rows[0]["总成代码"].ToString();
            b_code = dt.Rows[0]["零件图号"].ToString();
            c_code = dt.Rows[0]["邓氏码"].ToString();
            d_code = dt.Rows[0]["VPPS码"].ToString();

        }

        //-----------------------------------------------------------------

        /// <summary>
        /// 得到产量
        /// </summary>
        /// <param name="opName"></param>
        /// <param name="opNameCount"></param>
        /// <param name="opNameCountTime"></param>
        public static void OpNameCount_BQ(string opName, out int opNameCount, out int opNameCountTime)
        {
            // Both counts start at 0 and stay 0 when the procedure call fails, so callers cannot
            // tell a failure from zero output.
            opNameCount = 0;
            opNameCountTime = 0;

            string procName = "基本数据_工作日历_班次产量查询_北汽";
            SqlParameter[] param = new SqlParameter[3];
            param[0] = new SqlParameter("@工位号", opName);
            // The outputs are declared BigInt but narrowed with Convert.ToInt32. A value above
            // Int32.MaxValue (2147483647) throws OverflowException.
            param[1] = new SqlParameter("@在线产量", SqlDbType.BigInt);
            param[1].Direction = ParameterDirection.Output;
            param[2] = new SqlParameter("@在线节拍", SqlDbType.BigInt);
            param[2].Direction = ParameterDirection.Output;

            if (DataAccess.ExecuteStoredProcedure(procName, ref param))
            {
                opNameCount = Convert.ToInt32(param[1].Value);
                opNameCountTime = Convert.ToInt32(param[2].Value);
            }
        }


        /// <summary>
        /// 得到产量
        /// </summary>
        /// <param name="opName"></param>
        /// <param name="opNameCount"></param>
        /// <param name="opNameCountTime"></param>
        public static void OpNameCount_New(string opName, out int opNameCount, out int opNameCountTime)
        {
            opNameCount = 0;
            opNameCountTime = 0;

            // Same logic as OpNameCount_BQ; only the procedure name differs. Output, cycle time
            // and failure defaults are handled the same way.
            string procName = "基本数据_工作日历_班次产量查询_New";
            SqlParameter[] param = new SqlParameter[3];
            param[0] = new SqlParameter("@工位号", opName);
            param[1] = new SqlParameter("@在线产量", SqlDbType.BigInt);
            param[1].Direction = ParameterDirection.Output;
            param[2] = new SqlParameter("@在线节拍", SqlDbType.BigInt);
            param[2].Direction = ParameterDirection.Output;

            if (DataAccess.ExecuteStoredProcedure(procName, ref param))
            {
                opNameCount = Convert.ToInt32(param[1].Value);
                opNameCountTime = Convert.ToInt32(param[2].Value);
            }
        }


        /// <summary>
        /// 更新工位的滚动消息
        /// </summary>
        /// <param name="opName"></param>
        /// <param name="content"></param>
        public static bool Rolling_news_Add(string opName, string content)
        {
            // Adds scrolling-message text for a station. The content goes in as @ScollNotice, and
            // the if/else only passes the procedure's bool through.
            string procName = "MES界面显示_消息滚动_增加";
            bool isMES;
            SqlParameter[] paras = new SqlParameter[2];
            paras[0] = new SqlParameter("@工位号", opName);
            paras[1] = new SqlParameter("@ScollNotice", content);

            isMES = DataAccess.ExecuteStoredProcedure(procName, ref paras);

            if (isMES)
            {
                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// 得到报警的 变量列表
        /// </summary>
        /// <returns></returns>
        public static DataTable BaseData_tagTable_Alarm()
        {
            // Selects enabled tags whose type code is 103 and whose monitor attribute is '1'. The
            // concatenation "'" + 1 + "'" yields the string literal '1'. Each row also gets a
            // constant TagValue column set to 0.
            string sql = "SELECT " +
                "  TagID,0 as TagValue,TagName,工位号,数据来源,TagTypeID,TagLong,列位置,测量位置,变量类型代码,测量项目,TagAdr,TagAdrDemo  " +
                "  FROM [MES_基本变量_原始数据] where " +
                " 变量类型代码 = 103 and " +
                "是否启用 = 1 and (监控属性代码 = '"+1+"')";

            DataTable dt;
            DataAccess.ExecuteDataTable(sql, out dt);
            return dt;
        }


        /// <summary>
        /// 插入一个 过站数据
        /// </summary>
        /// <param name="opName"></param>
        /// <param name="EngineID"></param>
        /// <param name="arrivedTime"></param>
        /// <param name="leavedTime"></param>
        public static void WorkStartInsert_AutoWorkStation(string opName,
            string EngineID, int Pallet, DateTime arrivedTime, DateTime leavedTime, int TimeDiff, 
            int Target,string lineType,string isPass, int OpNameUpDownType)
        {
            // Stores one pass-through record for an automatic station. TimeDiff and Target are
            // stored exactly as given and are not worked out here from arrivedTime and leavedTime.
            string procName = "测量数据发动机在线状态_增加数据_自动工位";
            SqlParameter[] param = new SqlParameter[10];
            param[0] = new SqlParameter("@工位号", opName);
            param[1] = new SqlParameter("@发动机号", EngineID);
            param[2] = new SqlParameter("@托盘编号", Pallet);
            param[3] = new SqlParameter("@到达时间", arrivedTime);
            param[4] = new SqlParameter("@离开时间", leavedTime);
            param[5] = new SqlParameter("@在线时间", TimeDiff);
            param[6] = new SqlParameter("@目标时间", Target);
            param[7] = new SqlParameter("@线体类型", lineType);

            param[8] = new SqlParameter("@是否合格", isPass);
            param[9] = new SqlParameter("@工位上下线类型", OpNameUpDownType);
            DataAccess.ExecuteStoredProcedure(procName, ref param);
        }


        /// <summary>
        /// 插入一个 过站数据
        /// </summary>
        /// <param name="opName"></param>
        /// <param name="isOK"></param>
        /// <param name="dishNumber"></param>
        public static void WorkStartInsert(string opName, int isOK, string dishNumber =null)
        {
            // Stores a pass-through record. isOK goes in as text, so 1 becomes "1".
            string procName = "测量数据发动机在线状态_增加数据";
            SqlParameter[] param = new SqlParameter[3];
            param[0] = new SqlParameter("@工位号", opName);
            param[1] = new SqlParameter("@是否合格", isOK.ToString());
            // When dishNumber is null, the parameter's Value is null rather than DBNull.Value.
            // SqlClient treats that as not supplied, so the procedure's own default for @托盘号, if
            // it has one, applies.
            param[2] = new SqlParameter("@托盘号", dishNumber);
            DataAccess.ExecuteStoredProcedure(procName, ref param);
        }

        /// <summary>
        /// 数据移位
        /// </summary>
        /// <param name="EngineID"></param>
        public static void Update_DataBaind(string EngineID, string nowOpName, string moveOpName)
        {
            // Moves the data recorded for one assembly number from the current station to the
            // target station. These parameter names have no leading @, unlike the rest of the
            // file.
            string procName = "北汽福田_总分线对应表_数据转移";
            SqlParameter[] param = new SqlParameter[3];
            param[0] = new SqlParameter("总成号", EngineID);
            param[1] = new SqlParameter("当前工位号", nowOpName);
            param[2] = new SqlParameter("转移工位号", moveOpName);

            DataAccess.ExecuteStoredProcedure(procName, ref param);
        }



        /// <summary>
        /// 增加测量结果
        /// </summary>
        /// <param name="SLResult"></param>
        public static void SLResult_Add(string SLResult, string EngineID, string EngineType, int EngineTypeID, int TurnLineWork)
        {
            // Stores a leak-test result string with its assembly code, type, type code and the
            // TurnLineWork integer. No success value is returned.
            string procName = "试漏结果_增加";
            SqlParameter[] param = new SqlParameter[5];
            param[0] = new SqlParameter("@测量结果", SLResult);
            param[1] = new SqlParameter("@总成码", EngineID);
            param[2] = new SqlParameter("@机型号", EngineType);
            param[3] = new SqlParameter("@机型代码", EngineTypeID);
            param[4] = new SqlParameter("@转线工件", TurnLineWork);
            DataAccess.ExecuteStoredProcedure(procName, ref param);

        }



        /// <summary>
        /// 添加报警信息
        /// </summary>
        /// <param name="TagID"></param>
        /// <param name="tagTypeID"></param>
        /// <param name="opName"></param>
        /// <param name="TagValue"></param>
        /// <param name="alarmStartTime"></param>
        /// <param name="alarmEndTime"></param>
        /// <param name="TimeDiff"></param>
        /// <param name="Text1"></param>
        /// <param name="Text2"></param>
        /// <returns></returns>
        public static bool Alarm_Insert(string TagID, string tagTypeID,
            string opName, int TagValue,
            DateTime alarmStartTime, DateTime alarmEndTime, int TimeDiff, string Text1, string Text2, string TagOrderBy)
        {
            // Stores one alarm record. Every argument is passed through unchanged; the time span
            // is not worked out here, and tagTypeID and TagOrderBy stay strings.
            string procName = "测量数据工位报警全部_增加数据";
            SqlParameter[] param = new SqlParameter[10];
            param[0] = new SqlParameter("@TagID", TagID);
            param[1] = new SqlParameter("@TagTypeID", tagTypeID);
            param[2] = new SqlParameter("@opName", opName);

            param[3] = new SqlParameter("@TagValue", TagValue);
            param[4] = new SqlParameter("@alarmStartTime", alarmStartTime);
            param[5] = new SqlParameter("@alarmEndTime", alarmEndTime);
            param[6] = new SqlParameter("@TimeDiff", TimeDiff);

            param[7] = new SqlParameter("@Text1", Text1);
            param[8] = new SqlParameter("@Text2", Text2);
            param[9] = new SqlParameter("@TagOrderBy", TagOrderBy);
            if (DataAccess.ExecuteStoredProcedure(procName, ref param))
            {
                return true;
            }
            else return false;
        }
        //---------------------------------------------------------------
        /// <summary>
        /// 得到Server的 数据变量表
        /// </summary>
        /// <returns></returns>
        public static DataTable BaseData_tagTable_OpcServerMES(int mesCode,string opName)
        {
            // mesCode is put into the text as a bare number, so 3 gives 变量类型代码 = 3. The station
            // number is quoted with its single quotes doubled. Only enabled tags with monitor
            // attribute '1' are returned.
            string sql = "SELECT " +
                "   TagID,0 as TagValue,TagName,工位号,数据来源,TagTypeID,TagLong,列位置,测量位置,变量类型代码,测量项目,TagAdr,TagAdrDemo,变量特点,变量排序   " +
                "   FROM MES_基本变量_原始数据  where " +
                " 变量类型代码 = " + mesCode + "  and " +
                "是否启用 = 1 and 工位号='"+ (opName ?? "").Replace("'", "''") + "' and (监控属性代码 = '" + 1 + "')";

            DataTable dt;
            DataAccess.ExecuteDataTable(sql, out dt);
            return dt;
        }


        /// <summary>
        /// 得到Server的 数据变量表
        /// </summary>
        /// <returns></returns>
        public static DataTable BaseData_tagTable_OpcServerMES(int mesCode)
        {
            // Same query as the overload above, but without the station filter, so tags from every
            // station with the given type code are returned.
            string sql = "SELECT " +
                "   TagID,0 as TagValue,TagName,工位号,数据来源,TagTypeID,TagLong,列位置,测量位置,变量类型代码,测量项目,TagAdr,TagAdrDemo,变量特点,变量排序   " +
                "   FROM MES_基本变量_原始数据  where " +
                " 变量类型代码 = " + mesCode + "  and " +
                "是否启用 = 1 and (监控属性代码 = '" + 1 + "')";

            DataTable dt;
            DataAccess.ExecuteDataTable(sql, out dt);
            return dt;
        }

        /// <summary>
        /// 得到变量表
        /// </summary>
        /// <returns></returns>
        public static DataTable BaseData_tagTable_All()
        {
            DataTable dt = null;
            // Type codes 19 to 27 inclusive, plus 101, 102, 105 and 1000 to 1004. The outer
            // parentheses make the enabled and monitor filters apply to every branch of the OR;
            // without them the AND would bind only to the last code.
            string sql = "SELECT " +
                "  TagID,0 as TagValue,TagName,工位号,数据来源,TagTypeID,TagLong,列位置,测量位置,变量类型代码,测量项目,TagAdr,TagAdrDemo,变量特点,变量排序  " +
                "  FROM [MES_基本变量_原始数据]  where " +

                " ((变量类型代码 >= 19 and 变量类型代码 <= 27) " +

                " or (变量类型代码 = 101) or (变量类型代码 = 102) or (变量类型代码 = 105) " +
                " or (变量类型代码 = 1000) or (变量类型代码 = 1001) or (变量类型代码 = 1002) or " +
                "(变量类型代码 = 1003) or (变量类型代码 = 1004)) " +

                " and (是否启用 = 1) " +
                " and (监控属性代码 = '" + 1 + "') ORDER BY TagID ";
            DataAccess.ExecuteDataTable(sql, out dt);
            return dt;
        }


        /// <summary>
        /// 得到变量表 B5A 
        /// </summary>
        /// <returns></returns>
        public static DataTable BaseData_tagTable_All_B5A()
        {
            DataTable dt = null;
            // Same columns, filters and TagID order as BaseData_tagTable_All, but only type codes
            // 101 and 102 are kept.
            string sql = "SELECT " +
                "  TagID,0 as TagValue,TagName,工位号,数据来源,TagTypeID,TagLong,列位置,测量位置,变量类型代码,测量项目,TagAdr,TagAdrDemo,变量特点,变量排序  " +
                "  FROM [MES_基本变量_原始数据]  where " +

                " ((变量类型代码 = 101) or (变量类型代码 = 102) )" +

                " and (是否启用 = 1) " +
                " and (监控属性代码 = '" + 1 + "') ORDER BY TagID ";
            DataAccess.ExecuteDataTable(sql, out dt);
            return dt;
        }
        /// <summary>
        /// 得到Server的 数据变量表
        /// </summary>
        /// <returns></returns>
        public static DataTable BaseData_tagTable_OpcServerMES_ALL_CF()
        {
            // Excludes type codes 101 to 105. A row whose type code is NULL is also left out,
            // because NULL <> 101 is unknown in SQL rather than true.
            string sql = "SELECT " +
                "   TagID,0 as TagValue,TagName,工位号,数据来源,TagTypeID,TagLong,列位置,测量位置,变量类型代码,测量项目,TagAdr,TagAdrDemo,变量特点,变量排序   " +
                "   FROM MES_基本变量_原始数据  where " +
                "变量类型代码 <> 101 and 变量类型代码 <> 102 and 变量类型代码 <> 103 and 变量类型代码 <> 104 " +
                " and 变量类型代码 <> 105 and " +
                "是否启用 = 1 and (监控属性代码 = '" + 1 + "')";

            DataTable dt;
            DataAccess.ExecuteDataTable(sql, out dt);
            return dt;
        }


        /// <summary>
        /// 得到所有变量表中 的  工位名称
        /// </summary>
        /// <returns></returns>
        public static DataTable BaseData_tagTable_QualityData_OpName_Name()
        {
            // DISTINCT removes repeated station number and name pairs. Results are ordered by
            // station number, with monitor attribute '1' only.
            string sql = "SELECT distinct " +
                "[工位号],[工位名称] " +
                "  FROM [MES_计划BOM_工位与名称] " +
                "  where (监控属性代码 = '" + 1 + "') ORDER BY 工位号 ";

            DataTable dt;
            DataAccess.ExecuteDataTable(sql, out dt);
            return dt;
        }


        /// <summary>
        /// 工位名称 和 工位代码
        /// </summary>
        /// <returns></returns>
        public static DataTable BaseData_tagTable_OpName()
        {

            // Returns every column of the station table, but only rows whose 是否通过监控系统保存数据 column
            // is not NULL. Rows are ordered by station number.
            string sql = "SELECT *" +
                "  FROM [MES_计划BOM_工位与名称] " +
                "  where (监控属性代码 = '" + 1 + "') and [是否通过监控系统保存数据] is not null ORDER BY 工位号 ";

            DataTable dt;
            DataAccess.ExecuteDataTable(sql, out dt);
            return dt;
        }
        /// <summary>
        /// 得到所有变量表中 的  发动机型号和 代码
        /// </summary>
        /// <returns></returns>
        public static DataTable BaseData_tagTable_QualityData_EngineTypeID()
        {
            // Reads the ID and type code of every row in the engine-type table. There is no filter
            // and no ORDER BY, so row order is whatever the server returns.
            string sql = "SELECT  " +
                "ID,发动机机型代码 " +
                "  FROM MES_计划BOM_发动机型号代码 ";

            DataTable dt;
            DataAccess.ExecuteDataTable(sql, out dt);
            return dt;
        }


        /// <summary>
        /// B5A 所有变量表中 的  工位名称
        /// </summary>
        /// <returns></returns>
        public static DataTable BaseData_tagTable_QualityData_GoodBad_MIS_OpName_B5A()
        {
            // Lists each station number once for enabled tags whose 变量特点 equals 8 and whose
            // monitor attribute is '1'.
            string sql = "SELECT  distinct " +
                "工位号" +
                "  FROM MES_基本变量_原始数据  " +
                "  where 变量特点 = 8 and 是否启用 = 1  and (监控属性代码 = '" + 1 + "')";

            DataTable dt;
            DataAccess.ExecuteDataTable(sql, out dt);
            return dt;
        }
    }

    /***********************************************************************************/

}
