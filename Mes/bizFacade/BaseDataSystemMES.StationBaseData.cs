/*
 * Wraps the MES database for station work: station names and guidance pictures, signal, device and
 * type definitions, material lists for an order and station, simulated carrier data,
 * storage-location handling, part matching and order status, plus a bulk insert of repair-station
 * traceability rows. Text queries are built by string concatenation, with each caller value passed
 * through EscapeSqlValue first. The other calls go to stored procedures with SqlParameter arrays
 * whose names must match the procedure's parameters. Most methods hand one statement to DataAccess
 * and return the table, string or flag it yields. GetInsertTable and
 * GetInsertTableMaterialVerifyOver instead copy rows between in-memory tables.
 */
using DataLinkMesWork;
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;

namespace bizFacade
{
    public partial class BaseDataSystemMES
    {
        public static Hashtable QualityVerifyStatus_Hash = new Hashtable();

        /// <summary>
        /// Doubles each single quote so the value can sit between quotes in a T-SQL literal: A'B
        /// becomes A''B, which the server reads back as A'B. A null input stays null, and
        /// concatenating null into a string adds nothing.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Inserts the rows of dt into the repair-station traceability table. The column list, the
        /// VALUES list and the parameter array must name the same fields, so adding a field means
        /// changing all three.
        /// </summary>
        public static void VerifyAssemblyPartTableRepairInsert_SqlServer(DataTable dt)
        {
            string sql = "INSERT INTO [MES_装配数据_零部件追溯_返修工位]" +
                "([追溯代码],[订单号],[SAP物料号],[发动机型号],[发动机型号代码], [发动机机型], [发动机数量], [厂牌编号起始号], [客户名称],[投料日期]" +
                ",[文件编号],[集团名称],[通知号],[功率],[指南文件编号],[装机状态],[适用状态],[物料描述],[计划下达日期],[计划完工日期],[主配厂家],[工位号]" +
                ", [工位名称],[物料号], [零件图号], [零件名称], [零件数量],[是否扫描],[扫描方式代码], [扫描方式], [厂家代码],[生产厂家]" +
                ",  [操作指导],[发动机号],[追踪代码],[物料号表索引号],[零件数量验证],[物料条码], [物料条码物料号], [物料条码批次],[验证结果], [操作者工号], [操作者姓名], [班次代码]" +
                ", 物料来源代码,物料来源,是否禁用代码,是否禁用,被强制验证物料号,更改代码,更改原因,操作时间)" +
                "VALUES(@追溯代码,@订单号,@SAP物料号,@发动机型号,@发动机型号代码,@发动机机型,@发动机数量,@厂牌编号起始号,@客户名称,@投料日期" +
                ",@文件编号,@集团名称,@通知号,@功率,@指南文件编号,@装机状态,@适用状态,@物料描述,@计划下达日期,@计划完工日期,@主配厂家,@工位号,@工位名称" +
                ",@物料号,@零件图号,@零件名称,@零件数量, @是否扫描,@扫描方式代码,@扫描方式,@厂家代码,@生产厂家,@操作指导" +
                ",@发动机号,@追踪代码,@物料号表索引号,@零件数量验证,@物料条码,@物料条码物料号,@物料条码批次,@验证结果,@操作者工号,@操作者姓名,@班次代码" +
                ",@物料来源代码,@物料来源,@是否禁用代码,@是否禁用,@被强制验证物料号,@更改代码,@更改原因,@操作时间)";

            // Each SqlParameter's last argument is its SourceColumn, which ties the parameter to
            // the dt column of that name when values are taken from rows. Size 4 for Int and 8 for
            // DateTime match those types' storage widths.
            SqlParameter[] sqlPara = new SqlParameter[]
             {
                 new SqlParameter("@追溯代码",SqlDbType.Int,4,"追溯代码"),
                 new SqlParameter("@订单号", SqlDbType.NVarChar, 50, "订单号"),
                 new SqlParameter("@SAP物料号",SqlDbType.NVarChar,50,"SAP物料号"),
                 new SqlParameter("@发动机型号", SqlDbType.NVarChar, 50, "发动机型号"),
                 new SqlParameter("@发动机型号代码", SqlDbType.Int, 4, "发动机型号代码"),
                 new SqlParameter("@发动机机型",SqlDbType.NVarChar,50,"发动机机型"),
                 new SqlParameter("@发动机数量", SqlDbType.Int, 4, "发动机数量"),
                 new SqlParameter("@厂牌编号起始号",SqlDbType.Int,4,"厂牌编号起始号"),
                 new SqlParameter("@客户名称",SqlDbType.NVarChar,50,"客户名称"),
                 new SqlParameter("@投料日期",SqlDbType.DateTime,8,"投料日期"),
                 new SqlParameter("@文件编号",SqlDbType.NVarChar,50,"文件编号"),
                 new SqlParameter("@集团名称",SqlDbType.NVarChar,50,"集团名称"),
                 new SqlParameter("@通知号",SqlDbType.NVarChar,50,"通知号"),
                 new SqlParameter("@功率",SqlDbType.NVarChar,50,"功率"),
                 new SqlParameter("@指南文件编号",SqlDbType.NVarChar,50,"指南文件编号"),
                 new SqlParameter("@装机状态",SqlDbType.NVarChar,50,"装机状态"),
                 new SqlParameter("@适用状态",SqlDbType.DateTime,8,"适用状态"),
                 new SqlParameter("@物料描述",SqlDbType.NVarChar,255,"物料描述"),
                 new SqlParameter("@计划下达日期", SqlDbType.DateTime, 8, "计划下达日期"),
                 new SqlParameter("@计划完工日期",SqlDbType.DateTime,8,"计划完工日期"),
                 new SqlParameter("@主配厂家",SqlDbType.NVarChar,50,"主配厂家"),
                 new SqlParameter("@工位号", SqlDbType.NVarChar, 50, "工位号"),
                 new SqlParameter("@工位名称", SqlDbType.NVarChar, 50, "工位名称"),
                 new SqlParameter("@物料号", SqlDbType.NVarChar, 50, "物料号"),
                 new SqlParameter("@零件图号", SqlDbType.NVarChar, 50, "零件图号"),
                 new SqlParameter("@零件名称", SqlDbType.NVarChar, 50, "零件名称"),
                 new SqlParameter("@零件数量", SqlDbType.Int, 4, "零件数量"),
                 new SqlParameter("@是否扫描", SqlDbType.Int, 4, "是否扫描"),
                 new SqlParameter("@扫描方式代码", SqlDbType.Int, 4, "扫描方式代码"),
                 new SqlParameter("@扫描方式", SqlDbType.NVarChar, 50, "扫描方式"),

                 new SqlParameter("@厂家代码", SqlDbType.NVarChar, 50, "厂家代码"),
                 new SqlParameter("@生产厂家", SqlDbType.NVarChar, 50, "生产厂家"),
                 new SqlParameter("@操作指导",SqlDbType.NVarChar,255,"操作指导"),
                 new SqlParameter("@发动机号",SqlDbType.NVarChar,50,"发动机号"),
                 new SqlParameter("@追踪代码",SqlDbType.NVarChar,50,"追踪代码"),
                 new SqlParameter("@物料号表索引号",SqlDbType.Int,4,"物料号表索引号"),
                 new SqlParameter("@零件数量验证",SqlDbType.Int,4,"零件数量验证"),
                 new SqlParameter("@物料条码",SqlDbType.NVarChar,50,"物料条码"),
                 new SqlParameter("@物料条码物料号", SqlDbType.NVarChar, 50, "物料条码物料号"),
                 new SqlParameter("@物料条码批次", SqlDbType.NVarChar, 50, "物料条码批次"),
                 new SqlParameter("@验证结果",SqlDbType.Int,4,"验证结果"),
                 new SqlParameter("@操作者工号",SqlDbType.NVarChar,50,"操作者工号"),
                 new SqlParameter("@操作者姓名",SqlDbType.NVarChar,50,"操作者姓名"),
                 new SqlParameter("@班次代码",SqlDbType.NVarChar,50,"班次代码"),
              
                 new SqlParameter("@物料来源代码", SqlDbType.Int, 4, "物料来源代码"),
                 new SqlParameter("@物料来源", SqlDbType.NVarChar, 50, "物料来源"),
                 new SqlParameter("@是否禁用代码", SqlDbType.Int, 4, "是否禁用代码"),
                 new SqlParameter("@是否禁用", SqlDbType.NVarChar, 50, "是否禁用"),
                 new SqlParameter("@被强制验证物料号",SqlDbType.NVarChar,50,"被强制验证物料号"),
                 new SqlParameter("@更改代码",SqlDbType.NVarChar,50,"更改代码"),
                 new SqlParameter("@更改原因", SqlDbType.NVarChar, 255, "更改原因"),


                 new SqlParameter("@操作时间",SqlDbType.DateTime, 8, "操作时间"),
             };
            DataAccess.ExecuteSQL(sql, ref sqlPara, dt);
        }

        /// <summary>
        /// Looks up a station's display name by its station number. It returns an empty string when
        /// DataAccess yields no table or when the number has no row.
        /// </summary>
        public static string GetAllWorkPositionNameForMIS(string positionID)
        {
            string workPositionName = "";

            DataTable dt;
            // TOP 1 keeps a single row even if the station number appears more than once. There is
            // no ORDER BY, so the server decides which row that is.
            string strSql = "SELECT top 1  工位名称 FROM MES_计划BOM_工位与名称 where " +
                " 工位号='" + EscapeSqlValue(positionID) + "'";
            DataAccess.ExecuteDataTable(strSql, out dt);

            if (dt == null)
                return workPositionName;

            if (dt.Rows.Count > 0)
            {
                // ToString turns a DBNull name into an empty string, so a row without a name gives
                // the same result as no row.
                workPositionName = dt.Rows[0]["工位名称"].ToString();
            }
            return workPositionName;
        }

        /// <summary>
        /// Runs the same query as GetAllWorkPositionNameForMIS and returns the same result for the
        /// same station number.
        /// </summary>
        public static string GetWorkPositionNameByWorkPositionID(string positionID)
        {
            string workPositionName = "";

            DataTable dt;
            string strSql = "SELECT top 1  工位名称 FROM MES_计划BOM_工位与名称 where " +
                " 工位号='" + EscapeSqlValue(positionID) + "'";
            DataAccess.ExecuteDataTable(strSql, out dt);

            if (dt == null)
                return workPositionName;

            if (dt.Rows.Count > 0)
            {
                workPositionName = dt.Rows[0]["工位名称"].ToString();
            }
            return workPositionName;
        }

        /// <summary>
        /// The empty DataTable created here is replaced through the out argument, so the caller
        /// gets exactly what ExecuteDataTable assigns.
        /// </summary>
        public static DataTable GetWorkPositionBasicGuidPictureByOpName(string OpName)
        {
            DataTable dt = new DataTable();

            string sql = "SELECT TOP 1 工位基本指导图片 FROM [MES_计划BOM_工位基本指导] where 工位号='"+ EscapeSqlValue(OpName) + "'";
            DataAccess.ExecuteDataTable(sql, out dt);
           
            return dt;
        }

        /// <summary>
        /// Returns a copy of dt that holds only the rows whose 验证结果 is not 0. For example, results
        /// 0, 1, 0, 2 give two rows. Clone copies the columns but no rows, and each row is built
        /// with NewRow so it belongs to dtret before it is added.
        /// </summary>
        public static DataTable GetInsertTableMaterialVerifyOver(DataTable dt)
        {
            DataTable dtret = dt.Clone();
            DataRow tRow;
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                tRow = dtret.NewRow();
                for (int j = 0; j < dt.Columns.Count; j++)
                {
                    // Values are copied by column index, which works because Clone keeps the same
                    // column order.
                    tRow[j] = dt.Rows[i][j];
                }
                // Convert.ToInt32 throws when 验证结果 holds DBNull or non-numeric text, so every row
                // must carry a numeric result.
                if (Convert.ToInt32(tRow["验证结果"]) != 0)
                {
                    dtret.Rows.Add(tRow);
                }
            }
            return dtret;
        }

        /// <summary>
        /// Copies every row of dt into a new table with the same schema; the new rows are separate
        /// DataRow objects owned by the copy. An empty dt gives an empty table with the same
        /// columns.
        /// </summary>
        public static DataTable GetInsertTable(DataTable dt)
        {
            DataTable dtret = dt.Clone();
            DataRow tRow;
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                tRow = dtret.NewRow();
                for (int j = 0; j < dt.Columns.Count; j++)
                {
                    tRow[j] = dt.Rows[i][j];
                }
                dtret.Rows.Add(tRow);
            }
            return dtret;
        }

        /// <summary>
        /// Loads every signal definition with its station, address, measurement and limit columns.
        /// There is no WHERE clause, so rows come back regardless of 是否启用 or 是否监控.
        /// </summary>
        public static DataTable dt_Signal()
        {
            DataTable dt = new DataTable();

            string sql = "SELECT [TagID],[TagName] ,[工位号],[数据来源],[IP],[TagTypeID],[TagLong] " +
                ",[DbName],[变量类型],[变量地址] ,[变量其它],[演示偏移] ,[列位置],[测量位置] " +
                ",[测量项目],[测量单位],[变量类型代码],[变量类型名称] ,[机体类型],[线体类型],[TagAdr],[TagAdrDemo],[是否启用],[监控组] " +
                ",[监控时间间隔],[OpcServer_OPNAME],[变量特点],[是否监控] ,[变量排序] ,[工序能力],[监控属性代码],[测量位置短],[上限值]" +
                ",[下限值] ,[理论值],[IsGoodBad] ,[IsSaveToSql] ,[IsWebSocket] " +
                " FROM [MES_基本变量_原始数据]";
            DataAccess.ExecuteDataTable(sql, out dt);

            return dt;
        }
        public static DataTable dt_Device()
        {
            DataTable dt = new DataTable();

            // Returns every device IP with its type and enabled flag, without filtering.
            string sql = "SELECT  [设备IP] ,[设备类型],[是否启用] FROM [MES_基本变量设备类型对应表]";
            DataAccess.ExecuteDataTable(sql, out dt);

            return dt;
        }
        public static DataTable dt_TagTypeDataType()
        {
            DataTable dt = new DataTable();
            // TOP (1000) caps the result at 1000 rows. Without ORDER BY, the server decides which
            // rows fall inside that cap.
            string sql = "SELECT TOP (1000) [序号],[变量类型],[TagTypeDataType],[TagName],[变量类型代码],[TagTypeChange],[MesTagTypeChange],[WebTagTypeChange],[信号点名称]," +
                "[变量类型名称] " +
                "FROM [MES_基本变量变量类型代码]";
            DataAccess.ExecuteDataTable(sql, out dt);
            return dt;
        }
        public static DataTable GetMesServerCodeFromMIS()
        {
            DataTable dt = new DataTable();
            // Runs a stored procedure through the text-query path with exec, because the procedure
            // is given no parameters.
            string strSql = "exec MES_计划BOM_工位与名称_查询应用程序";
            DataAccess.ExecuteDataTable(strSql, out dt);
            return dt;
        }

        public static DataTable GetworkStepPropertyFromMIS()
        {
            DataTable dt = new DataTable();
            // DISTINCT removes repeated station and step-property pairs, and only stations flagged
            // 是否监控=1 are included.
            string strSql = "SELECT distinct 工位号,工步属性 FROM [MES_计划BOM_工位与名称] where 是否监控=1";
            DataAccess.ExecuteDataTable(strSql, out dt);
            return dt;
        }

        public static DataTable GetOpNameRepairFromMIS()
        {
            DataTable dt;
            // Uses the same filter as GetworkStepPropertyFromMIS and pairs each monitored station
            // with its 返修工位号.
            string strSql = "SELECT distinct 工位号,返修工位号 FROM [MES_计划BOM_工位与名称] where 是否监控=1";
            DataAccess.ExecuteDataTable(strSql, out dt);
            return dt;
        }



        public static DataTable MobyDataStructureSelect()
        {
            DataTable table;
            // Rows are sorted by 序号, so callers can rely on that order.
            string strSql = "SELECT * FROM MES_基本变量_DB数据结构 ORDER BY [序号] ";
            DataAccess.ExecuteDataTable(strSql, out table);

            return table;
        }


        /// <summary>
        /// Calls the 模拟MOBY数据 add procedure with no parameters and returns the table it produces.
        /// </summary>
        public static DataTable MobyInsert()
        {
            DataTable table;
            string strSql = "MES_模拟MOBY数据_增加";
            DataAccess.ExecuteStoredProcedure(strSql, out table);

            return table;
        }


        /// <summary>
        /// Fetches the 模拟MOBY数据 record for one engine number through the query procedure.
        /// </summary>
        public static DataTable MobySelect(string engineNumber)
        {
            DataTable dt;
            string strSql = "MES_模拟MOBY数据_查询";
            SqlParameter[] sqlPara = new SqlParameter[1];
            sqlPara[0] = new SqlParameter("@发动机号", engineNumber);
            DataAccess.ExecuteStoredProcedure(strSql, ref sqlPara, out dt);

            return dt;
        }


        /// <summary>
        /// Writes tagValue into the slot given by number for that engine. The three parameter names
        /// must match those of the 修改 procedure.
        /// </summary>
        public static void MobyUpdate(string engineNumber, int number, string tagValue)
        {

            string strSql = "MES_模拟MOBY数据_修改";
            SqlParameter[] sqlPara = new SqlParameter[3];
            sqlPara[0] = new SqlParameter("@发动机号", engineNumber);
            sqlPara[1] = new SqlParameter("@序号", number);
            sqlPara[2] = new SqlParameter("@数值", tagValue);
            DataAccess.ExecuteStoredProcedure(strSql, ref sqlPara);

        }

        /// <summary>
        /// Performs the same update as the three-argument overload, with 序号 fixed at 27.
        /// </summary>
        public static void MobyUpdate(string engineNumber, string tagValue)
        {

            int number = 27;
            string strSql = "MES_模拟MOBY数据_修改";
            SqlParameter[] sqlPara = new SqlParameter[3];
            sqlPara[0] = new SqlParameter("@发动机号", engineNumber);
            sqlPara[1] = new SqlParameter("@序号", number);
            sqlPara[2] = new SqlParameter("@数值", tagValue);
            DataAccess.ExecuteStoredProcedure(strSql, ref sqlPara);
        }




        public static Hashtable Get_hashtableBarCodeCommand()
        {
            DataTable dt = new DataTable();
            Hashtable Get_hashtableBarCodeCommand = new Hashtable();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Hashtable.Add throws ArgumentException when the same key appears twice, whereas
                // the indexer would overwrite it.
                Get_hashtableBarCodeCommand.Add(dt.Rows[i]["命令条码"], dt.Rows[i]["命令代码"]);
            }
            return Get_hashtableBarCodeCommand;
        }

        public static Hashtable Get_hashtableBarCodeCommand_RepareReason()
        {
            DataTable dt = new DataTable();
            Hashtable Get_hashtableBarCodeCommand_RepareReason = new Hashtable();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Add throws on a repeated 命令代码 in the same way as the barcode table above.
                Get_hashtableBarCodeCommand_RepareReason.Add(dt.Rows[i]["命令代码"], dt.Rows[i]["命令功能"]);
            }
            return Get_hashtableBarCodeCommand_RepareReason;
        }

        /// <summary>
        /// Returns the trimmed 物料号 of the first row flagged 是否主物料 = 1 for the order and station. It
        /// returns an empty string when DataAccess yields no table or no row matches.
        /// </summary>
        public static string GetMainMaterialCode(string orderForm, string OpName)
        {
            string mainMaterialCode = "";

            DataTable tempdt;
            string strSql = "SELECT * FROM MES_计划BOM_发动机装配指南 " +
                " WHERE 订单号 = '" + EscapeSqlValue(orderForm) + "' AND 工位号 = '" + EscapeSqlValue(OpName) + "' AND  是否主物料= 1";
            DataAccess.ExecuteDataTable(strSql, out tempdt);

            if (tempdt == null)
            {
                mainMaterialCode = "";
                return mainMaterialCode;
            }
            if (tempdt.Rows.Count > 0)
            {
                // With several main materials and no ORDER BY, which row counts as first is left
                // to the server.
                mainMaterialCode = tempdt.Rows[0]["物料号"].ToString().Trim();
            }
            return mainMaterialCode;
        }
        /// <summary>
        /// Lists the assembly-guide materials for an order and station. With isVerify true, only
        /// rows whose 是否扫描 is not 0 are returned; otherwise every row for the pair comes back. Both
        /// queries produce identical columns.
        /// </summary>
        public static DataTable GetMaterialList(string orderForm, string OpName, bool isVerify)
        {
            DataTable dt;


            string strSql;
            if (isVerify)
            {
                // The literal '' and 0 columns create empty slots for scan-time fields such as
                // 物料条码, 验证结果 and 操作者工号. The stored 扫描方式 is renamed 扫描方式代码, and a blank 扫描方式 takes
                // its name. Because 验证结果 starts at 0, GetInsertTableMaterialVerifyOver would drop
                // these rows until that value changes.
                strSql = "SELECT [ID],[订单号],[主配厂家],[工位号], [工位名称], [物料号], [零件图号], [零件名称],[零件数量]" +
                    ",[是否扫描],扫描方式 as 扫描方式代码,'' as 扫描方式,是否主物料,[厂家代码], [生产厂家]" +
                    ", '' as 操作指导,'' as 发动机号,'' as 追踪代码,'' as 主物料号" +
                    ",0 as 物料号表索引号,0 as 零件数量验证,'' as 物料条码,'' as 物料条码物料号,'' as 物料条码批次,0 as 验证结果,'' as 操作者工号" +
                    ",'' as 操作者姓名,'' as 班次代码, 物料来源代码,'' as 物料来源,是否禁用代码,'' as 是否禁用, 被强制验证物料号,更改代码,更改原因" +
                    " from MES_计划BOM_发动机装配指南 where 是否扫描 <> 0 and 订单号='" + EscapeSqlValue(orderForm) + "'and 工位号='" + EscapeSqlValue(OpName) + "'";
            }
            else
            {
                strSql = "SELECT [ID],[订单号],[主配厂家],[工位号], [工位名称], [物料号], [零件图号], [零件名称],[零件数量]" +
                    ",[是否扫描],扫描方式 as 扫描方式代码,'' as 扫描方式,是否主物料,[厂家代码], [生产厂家]" +
                    ", '' as 操作指导,'' as 发动机号,'' as 追踪代码,'' as 主物料号" +
                    ",0 as 物料号表索引号,0 as 零件数量验证,'' as 物料条码,'' as 物料条码物料号,'' as 物料条码批次,0 as 验证结果,'' as 操作者工号" +
                    ",'' as 操作者姓名,'' as 班次代码, 物料来源代码,'' as 物料来源,是否禁用代码,'' as 是否禁用, 被强制验证物料号,更改代码,更改原因" +
                    " from MES_计划BOM_发动机装配指南 where 订单号='" + EscapeSqlValue(orderForm) + "'and 工位号='" + EscapeSqlValue(OpName) + "'";

            }
            DataAccess.ExecuteDataTable(strSql, out dt);

            return dt;
        }
        /// <summary>
        /// Returns DataAccess's flag and passes back at most one engine-number row for the order
        /// through dt.
        /// </summary>
        public static bool EngineSelectByOrderForm(string orderForm, out DataTable dt)
        {
            string strSql;
            strSql = "SELECT TOP 1 * FROM MES_计划BOM_发动机号 WHERE 订单号='" + EscapeSqlValue(orderForm) + "'";
            return DataAccess.ExecuteDataTable(strSql, out dt);
        }
        /// <summary>
        /// Like the other procedure wrappers below, each SqlParameter name must match a parameter
        /// of the procedure, or SQL Server rejects the call.
        /// </summary>
        public static void GetUpLoadBarCode(string opName, out DataTable dt)//查询返回库位信息
        {
            string strSql = "思源库位管理_查询";
            SqlParameter[] sqlPara = new SqlParameter[1];
            sqlPara[0] = new SqlParameter("@工位号", opName);
            DataAccess.ExecuteStoredProcedure(strSql, ref sqlPara, out dt);
        }
        public static void GetUpLoadWarehouseNoOpName02(string opName, string EngineIDType, out DataTable dt)//根据工位号,机型查库位
        {
            string strSql = "思源库位管理_下线库位_根据机型_查询";
            SqlParameter[] sqlPara = new SqlParameter[2];
            sqlPara[0] = new SqlParameter("@工位号", opName);
            sqlPara[1] = new SqlParameter("@发动机型号", EngineIDType);

            DataAccess.ExecuteStoredProcedure(strSql, ref sqlPara, out dt);
        }
        public static void GetUnLoadWarehouseNo(string opName, out DataTable dt)//下线库位查询
        {
            string strSql = "思源库位管理_下线库位查询";
            SqlParameter[] sqlPara = new SqlParameter[1];
            sqlPara[0] = new SqlParameter("@工位号", opName);
            DataAccess.ExecuteStoredProcedure(strSql, ref sqlPara, out dt);
        }
        /// <summary>
        /// Looks up the engine number and order stored for one storage location at a station.
        /// </summary>
        public static void GetUpLoadEngineIDOrderForm(string opName, string kuweihao, out DataTable dt)
        {
            string strSql = "[思源库位管理_上线发动机号订单号查询]";
            SqlParameter[] sqlPara = new SqlParameter[2];
            sqlPara[0] = new SqlParameter("@工位号", opName);
            sqlPara[1] = new SqlParameter("@库位号", kuweihao);
            DataAccess.ExecuteStoredProcedure(strSql, ref sqlPara, out dt);
        }
        public static void UpdateKuWeiStatus(string opName, string kuweihao)
        {
            string strSql = "[思源库位管理_上线更新状态_修改]";
            SqlParameter[] sqlPara = new SqlParameter[2];
            sqlPara[0] = new SqlParameter("@工位号", opName);
            sqlPara[1] = new SqlParameter("@库位号", kuweihao);
            DataAccess.ExecuteStoredProcedure(strSql, ref sqlPara);
        }
        public static void GetUpLoadBarCodeEngineID(string opName, out DataTable dt)
        {
            string strSql = "[思源库位管理_上线发动机号查询]";
            SqlParameter[] sqlPara = new SqlParameter[1];
            sqlPara[0] = new SqlParameter("@工位号", opName);
            DataAccess.ExecuteStoredProcedure(strSql, ref sqlPara, out dt);
        }

       

        /// <summary>
        /// Takes only the station number; the procedure is given no per-location argument.
        /// </summary>
        public static void ClearOpCarData(string opName)
        {
            string strSql = "[思源库位管理_清空所有库位数据]";
            SqlParameter[] sqlPara = new SqlParameter[1];
            sqlPara[0] = new SqlParameter("@工位号", opName);
            DataAccess.ExecuteStoredProcedure(strSql, ref sqlPara);
        }
        /// <summary>
        /// The seven arguments go to the 修改 procedure in the order given. typeID is sent as an int,
        /// and the other six are sent as strings.
        /// </summary>
        public static void GetUpLoadBarCode_Update(string opName, string kuweiNum, string barCode, string orderForm, string EngineID, string EngineIDType, int typeID)
        {
            string strSql = "思源库位管理_修改";
            SqlParameter[] sqlPara = new SqlParameter[7];
            sqlPara[0] = new SqlParameter("@工位号", opName);
            sqlPara[1] = new SqlParameter("@库位号", kuweiNum);
            sqlPara[2] = new SqlParameter("@条码", barCode);
            sqlPara[3] = new SqlParameter("@订单号", orderForm);
            sqlPara[4] = new SqlParameter("@发动机号", EngineID);
            sqlPara[5] = new SqlParameter("@发动机型号", EngineIDType);
            sqlPara[6] = new SqlParameter("@机型代码", typeID);
            DataAccess.ExecuteStoredProcedure(strSql, ref sqlPara);
        }
        /// <summary>
        /// Sends only the station and location to the 出库修改 procedure, with no barcode or engine
        /// data.
        /// </summary>
        public static void GetUpLoadBarCode_0utUpdate(string opName, string kuweiNum)
        {
            string strSql = "思源库位管理_出库修改";
            SqlParameter[] sqlPara = new SqlParameter[2];
            sqlPara[0] = new SqlParameter("@工位号", opName);
            sqlPara[1] = new SqlParameter("@库位号", kuweiNum);
            DataAccess.ExecuteStoredProcedure(strSql, ref sqlPara);
        }
        /// <summary>
        /// Passes the part code and pick position to the matching procedure, and the answer comes
        /// back as rows in dt.
        /// </summary>
        public static void CheckUpLoadPart(string partCode, string scanPosition, out DataTable dt)
        {
            string strSql = "SY_MES_计划BOM_判断工件是否匹配";
            SqlParameter[] sqlPara = new SqlParameter[2];
            sqlPara[0] = new SqlParameter("@partCode", partCode);
            sqlPara[1] = new SqlParameter("@抓取位置", scanPosition);
            DataAccess.ExecuteStoredProcedure(strSql, ref sqlPara, out dt);
        }

        /// <summary>
        /// A zero-length array is passed because the procedure receives no parameters but the
        /// overload needs an array by ref.
        /// </summary>
        public static void GetUpLoadPart(out DataTable dt)
        {
            string strSql = "SY_MES_计划BOM_线首工位自动查找生产订单";
            SqlParameter[] sqlPara = new SqlParameter[0];
            DataAccess.ExecuteStoredProcedure(strSql, ref sqlPara, out dt);
        }


        public static void GetMaxPartCount(string OpName, out DataTable dt)
        {
            string strSql = "测量数据发动机在线状态_工位绑定与上线盆子数";
            SqlParameter[] sqlPara = new SqlParameter[1];
            sqlPara[0] = new SqlParameter("@工位号", OpName);
            DataAccess.ExecuteStoredProcedure(strSql, ref sqlPara, out dt);
        }
        public static void GetStartGoCount(out DataTable dt)
        {
            string strSql = "测量数据发动机在线状态_与订单数比对";
            SqlParameter[] sqlPara = new SqlParameter[0];
            DataAccess.ExecuteStoredProcedure(strSql, ref sqlPara, out dt);
        }
        /// <summary>
        /// Updates the production status of one order through a procedure and returns nothing.
        /// </summary>
        public static void UpdateOrderStatus(string orderCode)
        {
            string strSql = "SY_MES_计划BOM_更新订单生产状态";
            SqlParameter[] sqlPara = new SqlParameter[1];
            sqlPara[0] = new SqlParameter("@订单号", orderCode);
            DataAccess.ExecuteStoredProcedure(strSql, ref sqlPara);
        }
    }
}
