/*
 * Moves engine assembly data between the assembly station and SQL Server through the DataAccess
 * helper. Part traceability rows and engine trace-code rows are written with parameterized INSERT
 * statements whose parameters name the DataTable column each one takes its value from. The
 * trace-code table is first built as a single row from the static MaterialData values. A separate
 * builder splices the same MaterialData values into literal INSERT text for the trace index table.
 * The remaining methods wrap stored procedures that read or write per-station pallet, order,
 * engine and repair state, keyed by station number, and return whether DataAccess reported
 * success.
 */
using System;
using System.Data;
using DataLinkMesWork;
using System.Data.SqlClient;

namespace bizFacade
{
    public partial class BaseDataSystemMES
    {
        #region MES 2015 数据表 新的数据插入方式
        /// <summary>
        /// MES表 增加装配数据 零部件追溯数据
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static bool VerifyAssemblyPartTableInsert_SqlServer(DataTable dt)
        {
            // The column list and the VALUES list must stay the same length and order, 55 names
            // each. Inserting a column means adding its placeholder at the same position and a
            // matching entry in the parameter array below.
            string sql =
                "INSERT INTO [MES_装配数据_零部件追溯](" +
                "[追溯代码],[订单号],[SAP物料号],[发动机型号],[发动机型号代码], [发动机机型], [发动机数量], [厂牌编号起始号], [客户名称],[投料日期],[文件编号],[集团名称],[通知号],[功率],[指南文件编号],[装机状态],[适用状态],[物料描述],[计划下达日期],[计划完工日期],[主配厂家],[工位号], [工位名称],[物料号], [零件图号], [零件名称], [零件数量],[是否扫描],[扫描方式代码], [扫描方式], [是否主物料],[厂家代码],[生产厂家],  [操作指导],[发动机号],[追踪代码],[主物料号],[物料号表索引号],[零件数量验证],[物料条码], [物料条码物料号], [物料条码批次],[验证结果], [操作者工号], [操作者姓名], [班次代码], 物料来源代码,物料来源,是否禁用代码,是否禁用,被强制验证物料号,更改代码,更改原因,零件类型,操作时间)" +
                "VALUES(" +
                "@追溯代码,@订单号,@SAP物料号,@发动机型号,@发动机型号代码,@发动机机型,@发动机数量,@厂牌编号起始号,@客户名称,@投料日期,@文件编号,@集团名称,@通知号,@功率,@指南文件编号,@装机状态,@适用状态,@物料描述,@计划下达日期,@计划完工日期,@主配厂家,@工位号,@工位名称,@物料号,@零件图号,@零件名称,@零件数量, @是否扫描,@扫描方式代码,@扫描方式,@是否主物料,@厂家代码,@生产厂家,@操作指导,@发动机号,@追踪代码,@主物料号,@物料号表索引号,@零件数量验证,@物料条码,@物料条码物料号,@物料条码批次,@验证结果,@操作者工号,@操作者姓名,@班次代码,@物料来源代码,@物料来源,@是否禁用代码,@是否禁用,@被强制验证物料号,@更改代码,@更改原因,@零件类型,@操作时间)";
            
            // The array size of 55 matches the placeholder count. The fourth constructor argument
            // sets SourceColumn, the DataTable column the parameter is bound to, so each name here
            // must match a column of the table passed in as dt. Sizes are 4 for Int, 8 for
            // DateTime, and 50 or 255 for NVarChar.
            SqlParameter[] para = new SqlParameter[55];
            para[0] = new SqlParameter("@追溯代码", SqlDbType.Int, 4, "追溯代码");
            para[1] = new SqlParameter("@订单号", SqlDbType.NVarChar, 50, "订单号");
            para[2] = new SqlParameter("@SAP物料号", SqlDbType.NVarChar, 50, "SAP物料号");
            para[3] = new SqlParameter("@发动机型号", SqlDbType.NVarChar, 50, "发动机型号");
            para[4] = new SqlParameter("@发动机型号代码", SqlDbType.Int, 4, "发动机型号代码");
            para[5] = new SqlParameter("@发动机机型", SqlDbType.NVarChar, 50, "发动机机型");
            para[6] = new SqlParameter("@发动机数量", SqlDbType.Int, 4, "发动机数量");
            para[7] = new SqlParameter("@厂牌编号起始号", SqlDbType.Int, 4, "厂牌编号起始号");
            para[8] = new SqlParameter("@客户名称", SqlDbType.NVarChar, 50, "客户名称");
            // SqlDbType.DateTime is a fixed-size type, so the size of 8 given to 投料日期 and the
            // other DateTime parameters does not limit the value.
            para[9] = new SqlParameter("@投料日期", SqlDbType.DateTime, 8, "投料日期");
            para[10] = new SqlParameter("@文件编号", SqlDbType.NVarChar, 50, "文件编号");
            para[11] = new SqlParameter("@集团名称", SqlDbType.NVarChar, 50, "集团名称");
            para[12] = new SqlParameter("@通知号", SqlDbType.NVarChar, 50, "通知号");
            para[13] = new SqlParameter("@功率", SqlDbType.NVarChar, 50, "功率");
            para[14] = new SqlParameter("@指南文件编号", SqlDbType.NVarChar, 50, "指南文件编号");
            para[15] = new SqlParameter("@装机状态", SqlDbType.NVarChar, 50, "装机状态");
            para[16] = new SqlParameter("@适用状态", SqlDbType.DateTime, 8, "适用状态");
            // Only 物料描述, 操作指导 and 更改原因 allow 255 characters. Every other text parameter in this
            // array is sized 50.
            para[17] = new SqlParameter("@物料描述", SqlDbType.NVarChar, 255, "物料描述");
            para[18] = new SqlParameter("@计划下达日期", SqlDbType.DateTime, 8, "计划下达日期");
            para[19] = new SqlParameter("@计划完工日期", SqlDbType.DateTime, 8, "计划完工日期");
            para[20] = new SqlParameter("@主配厂家", SqlDbType.NVarChar, 50, "主配厂家");
            para[21] = new SqlParameter("@工位号", SqlDbType.NVarChar, 50, "工位号");
            para[22] = new SqlParameter("@工位名称", SqlDbType.NVarChar, 50, "工位名称");
            para[23] = new SqlParameter("@物料号", SqlDbType.NVarChar, 50, "物料号");
            para[24] = new SqlParameter("@零件图号", SqlDbType.NVarChar, 50, "零件图号");
            para[25] = new SqlParameter("@零件名称", SqlDbType.NVarChar, 50, "零件名称");
            para[26] = new SqlParameter("@零件数量", SqlDbType.Int, 4, "零件数量");
            para[27] = new SqlParameter("@是否扫描", SqlDbType.Int, 4, "是否扫描");
            para[28] = new SqlParameter("@扫描方式代码", SqlDbType.Int, 4, "扫描方式代码");
            para[29] = new SqlParameter("@扫描方式", SqlDbType.NVarChar, 50, "扫描方式");
            para[30] = new SqlParameter("@是否主物料", SqlDbType.Int, 4, "是否主物料");
            para[31] = new SqlParameter("@厂家代码", SqlDbType.NVarChar, 50, "厂家代码");
            para[32] = new SqlParameter("@生产厂家", SqlDbType.NVarChar, 50, "生产厂家");
            para[33] = new SqlParameter("@操作指导", SqlDbType.NVarChar, 255, "操作指导");
            para[34] = new SqlParameter("@发动机号", SqlDbType.NVarChar, 50, "发动机号");
            para[35] = new SqlParameter("@追踪代码", SqlDbType.NVarChar, 50, "追踪代码");
            para[36] = new SqlParameter("@主物料号", SqlDbType.NVarChar, 50, "主物料号");
            para[37] = new SqlParameter("@物料号表索引号", SqlDbType.Int, 4, "物料号表索引号");
            para[38] = new SqlParameter("@零件数量验证", SqlDbType.Int, 4, "零件数量验证");
            para[39] = new SqlParameter("@物料条码", SqlDbType.NVarChar, 50, "物料条码");
            para[40] = new SqlParameter("@物料条码物料号", SqlDbType.NVarChar, 50, "物料条码物料号");
            para[41] = new SqlParameter("@物料条码批次", SqlDbType.NVarChar, 50, "物料条码批次");
            para[42] = new SqlParameter("@验证结果", SqlDbType.Int, 4, "验证结果");
            para[43] = new SqlParameter("@操作者工号", SqlDbType.NVarChar, 50, "操作者工号");
            para[44] = new SqlParameter("@操作者姓名", SqlDbType.NVarChar, 50, "操作者姓名");
            para[45] = new SqlParameter("@班次代码", SqlDbType.NVarChar, 50, "班次代码");
            para[46] = new SqlParameter("@物料来源代码", SqlDbType.Int, 4, "物料来源代码");
            para[47] = new SqlParameter("@物料来源", SqlDbType.NVarChar, 50, "物料来源");
            para[48] = new SqlParameter("@是否禁用代码", SqlDbType.Int, 4, "是否禁用代码");
            para[49] = new SqlParameter("@是否禁用", SqlDbType.NVarChar, 50, "是否禁用");
            para[50] = new SqlParameter("@被强制验证物料号", SqlDbType.NVarChar, 50, "被强制验证物料号");
            para[51] = new SqlParameter("@更改代码", SqlDbType.NVarChar, 50, "更改代码");
            para[52] = new SqlParameter("@更改原因", SqlDbType.NVarChar, 255, "更改原因");
            para[53] = new SqlParameter("@零件类型", SqlDbType.Int, 4, "零件类型");
            para[54] = new SqlParameter("@操作时间", SqlDbType.DateTime, 8, "操作时间");
            
            // The null check runs after the parameter array is built. A null table never reaches
            // DataAccess, and the caller gets false.
            if (dt == null) return false;
            // The whole table is handed over together with the parameters. Because the array is
            // passed by ref, the helper may replace the array the local variable points to.
            return DataAccess.ExecuteSQL(sql, ref para, dt);
        }

        /// <summary>
        /// Converts any value to text with Convert.ToString and doubles every single quote, so a'b
        /// becomes a''b and stays inside the '...' literal it is spliced into. A null object gives
        /// an empty string.
        /// </summary>
        private static string EscapeSqlText(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }

        /// <summary>
        /// Returns INSERT text for the trace index table but does not run it, so nothing here
        /// touches the database. The current MaterialData values are spliced directly into the
        /// statement.
        /// </summary>
        private static string GetSqlStringAssemblyPartIndexTable()
        {
            string sql = null;
            // The statement has 32 columns and 32 values in matching order. Text values are
            // wrapped in quotes after passing through EscapeSqlText. Dates use ToString("G"), the
            // current culture's general date plus long time pattern, so the server has to accept
            // that culture's format. The last three values, partType, isMainMaterial and
            // isRepairID, go in unquoted and fill 零件类型, 是否禁用 and 返修标志 in that order.
            sql = "INSERT INTO [MES_装配数据_零部件追溯_数据主表] (订单号,订单计划发动机号,发动机号,追踪代码,主物料号,工位号,到达时间,离开时间,操作者工号,班次代码,[SAP物料号],[发动机型号],[发动机型号代码], [发动机机型], [发动机数量], [厂牌编号起始号], [客户名称],[投料日期],[文件编号],[集团名称],[通知号],[功率],[指南文件编号],[装机状态],[适用状态],[物料描述],[计划下达日期],[计划完工日期],[主配厂家],[零件类型],[是否禁用],[返修标志]) VALUES (" +
                "'" + EscapeSqlText(MaterialData.orderForm) + "'," +
                "'" + EscapeSqlText(MaterialData.engineNumber_OrderPlan) + "'," +
                "'" + EscapeSqlText(MaterialData.engineNumber) + "'," +
                "'" + EscapeSqlText(MaterialData.engineTraceCode) + "'," +
                "'" + EscapeSqlText(MaterialData.mainMaterialNumber) + "'," +
                "'" + EscapeSqlText(MaterialData.opName) + "'," +
                "'" + MaterialData.arrivedTime.ToString("G") + "'," +
                "'" + MaterialData.leavedTime.ToString("G") + "'," +
                "'" + EscapeSqlText(MaterialData.operatorCode) + "'," +
                "'" + EscapeSqlText(MaterialData.operatorShift) + "'," +
                "'" + EscapeSqlText(MaterialData.sAPMaterialNumber) + "'," +
                "'" + EscapeSqlText(MaterialData.engineNumberType) + "'," +
                MaterialData.engineNumberCode.ToString() + "," +
                "'" + EscapeSqlText(MaterialData.engineNumberBasicType) + "'," +
                MaterialData.engineCount + "," +
                "'" + EscapeSqlText(MaterialData.engineNumberFirstID) + "'," +
                "'" + EscapeSqlText(MaterialData.customesName) + "'," +
                "'" + MaterialData.prepareMaterialDateTime.ToString("G") + "'," +
                "'" + EscapeSqlText(MaterialData.fileCode) + "'," +
                "'" + EscapeSqlText(MaterialData.groupName) + "'," +
                "'" + EscapeSqlText(MaterialData.notifyCode) + "'," +
                "'" + EscapeSqlText(MaterialData.n_Force) + "'," +
                "'" + EscapeSqlText(MaterialData.directFileCode) + "'," +
                "'" + EscapeSqlText(MaterialData.workEngineStatus) + "'," +
                "'" + MaterialData.adaptDateTime.ToString("G") + "'," +
                "'" + EscapeSqlText(MaterialData.materialDescript) + "'," +
                "'" + MaterialData.planSendedDateTime.ToString("G") + "'," +
                "'" + MaterialData.planFinishDateTime.ToString("G") + "'," +
                "'" + EscapeSqlText(MaterialData.mainPruduceFatory) + "'," +
                MaterialData.partType.ToString() + "," +
                MaterialData.isMainMaterial.ToString() + "," +
                MaterialData.isRepairID.ToString() +
                ") ";
            // Only the text is returned. Executing it is left to whoever calls this builder.
            return sql;
        }
        #endregion

        #region 更新装配数据

        /// <summary>
        /// 追踪代码表 表数据更新
        /// </summary>
        /// <returns></returns>
        public static void TableTraceInsert_SaveData()
        {
            // Builds a one-row table from the current MaterialData values, then inserts it. This
            // method returns void, so the bool from the insert does not reach its caller.
            DataTable dt = TraceCodeDataTableUpdate_Access();
            TableTraceInsert_SqlServer(dt);
        }

        /// <summary>
        /// MES表 继承过来的  追踪代码表 表数据插入
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        private static bool TableTraceInsert_SqlServer(DataTable dt)
        {

            #region 插入语句
            // Twelve columns, twelve placeholders and twelve parameters, all in the same order.
            // Every column also exists in the table from CreateEngineTraceCodeDataTable, which is
            // what TableTraceInsert_SaveData passes in.
            string sql = null;
            sql = "INSERT INTO [MES_装配数据_发动机号_追踪代码] " +
                "(订单号,订单计划发动机号,发动机号,追踪代码,主物料号,工位号,操作者工号,班次代码,[SAP物料号],[发动机型号],[发动机型号代码], [发动机机型])" +
                "VALUES(" +
                "@订单号,@订单计划发动机号,@发动机号,@追踪代码,@主物料号,@工位号,@操作者工号,@班次代码,@SAP物料号,@发动机型号,@发动机型号代码,@发动机机型)";

            // Each parameter's source column equals its placeholder name without the @. Only
            // 发动机型号代码 is Int, matching the one int column of the same name in
            // CreateEngineTraceCodeDataTable.
            SqlParameter[] para = new SqlParameter[12];
            para[0] = new SqlParameter("@订单号", SqlDbType.NVarChar, 50, "订单号");
            para[1] = new SqlParameter("@订单计划发动机号", SqlDbType.NVarChar, 50, "订单计划发动机号");
            para[2] = new SqlParameter("@发动机号", SqlDbType.NVarChar, 50, "发动机号");
            para[3] = new SqlParameter("@追踪代码", SqlDbType.NVarChar, 50, "追踪代码");
            para[4] = new SqlParameter("@主物料号", SqlDbType.NVarChar, 50, "主物料号");
            para[5] = new SqlParameter("@工位号", SqlDbType.NVarChar, 50, "工位号");
            para[6] = new SqlParameter("@操作者工号", SqlDbType.NVarChar, 50, "操作者工号");
            para[7] = new SqlParameter("@班次代码", SqlDbType.NVarChar, 50, "班次代码");
            para[8] = new SqlParameter("@SAP物料号", SqlDbType.NVarChar, 50, "SAP物料号");
            para[9] = new SqlParameter("@发动机型号", SqlDbType.NVarChar, 50, "发动机型号");
            para[10] = new SqlParameter("@发动机型号代码", SqlDbType.Int, 4, "发动机型号代码");
            para[11] = new SqlParameter("@发动机机型", SqlDbType.NVarChar, 50, "发动机机型");

            #endregion

            // Unlike VerifyAssemblyPartTableInsert_SqlServer, there is no null check here.
            // TableTraceInsert_SaveData hands over a freshly built one-row table.
            return DataAccess.ExecuteSQL(sql, ref para, dt);
        }

        #region 追踪代码表 Sql Server save

        /// <summary>
        /// Defines the twelve-column schema used by both row builders below. The column names are
        /// the ones the trace insert's SourceColumn values refer to, so renaming one here needs the
        /// same change in TableTraceInsert_SqlServer.
        /// </summary>
        private static DataTable CreateEngineTraceCodeDataTable()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("订单号", typeof(string));
            dt.Columns.Add("订单计划发动机号", typeof(string));
            dt.Columns.Add("发动机号", typeof(string));
            dt.Columns.Add("追踪代码", typeof(string));
            dt.Columns.Add("主物料号", typeof(string));
            dt.Columns.Add("工位号", typeof(string));
            dt.Columns.Add("操作者工号", typeof(string));
            dt.Columns.Add("班次代码", typeof(string));
            dt.Columns.Add("SAP物料号", typeof(string));
            dt.Columns.Add("发动机型号", typeof(string));
            // This is the only non-string column. When MaterialData.engineNumberCode is stored in
            // it, the DataRow converts the value to int and throws if the conversion fails.
            dt.Columns.Add("发动机型号代码", typeof(int));
            dt.Columns.Add("发动机机型", typeof(string));
            return dt;
        }

        /// <summary>
        /// Produces the same single-row table as TraceCodeDataTableUpdate_Access from the same
        /// MaterialData fields. It is non-static, so it needs a BaseDataSystemMES instance, unlike
        /// every other member here.
        /// </summary>
        private DataTable GetTraceCodeDataTable()
        {            
            DataTable dt = CreateEngineTraceCodeDataTable();
            DataRow row = dt.NewRow();
            // Cell values are read from MaterialData at the moment of the call, so the row
            // reflects whatever state that shared data holds then.
            row["订单号"] = MaterialData.orderForm;
            row["订单计划发动机号"] = MaterialData.engineNumber_OrderPlan ;
            row["发动机号"] = MaterialData.engineNumber ;
            row["追踪代码"] = MaterialData.engineTraceCode ;
            row["主物料号"] = MaterialData.mainMaterialNumber ;
            row["工位号"] = MaterialData.opName ;
            row["操作者工号"] = MaterialData.operatorCode ;
            row["班次代码"] = MaterialData.operatorShift ;
            row["SAP物料号"] = MaterialData.sAPMaterialNumber;
            row["发动机型号"] = MaterialData.engineNumberType;
            row["发动机型号代码"] = MaterialData.engineNumberCode;
            row["发动机机型"] = MaterialData.engineNumberBasicType;

            // NewRow only creates a row with the schema. Without this Add, the returned table
            // would hold zero rows.
            dt.Rows.Add(row);
            return dt;
        }

        /// <summary>
        /// Static builder used by TableTraceInsert_SaveData. It creates the schema, fills one row
        /// from MaterialData in column order and adds it, so the result always has exactly one row.
        /// </summary>
        private static DataTable TraceCodeDataTableUpdate_Access()
        {
            DataTable dt = CreateEngineTraceCodeDataTable();

            DataRow row = dt.NewRow();
            row["订单号"] = MaterialData.orderForm;
            row["订单计划发动机号"] = MaterialData.engineNumber_OrderPlan;
            row["发动机号"] = MaterialData.engineNumber;
            row["追踪代码"] = MaterialData.engineTraceCode;
            row["主物料号"] = MaterialData.mainMaterialNumber;
            row["工位号"] = MaterialData.opName;
            row["操作者工号"] = MaterialData.operatorCode;
            row["班次代码"] = MaterialData.operatorShift;
            row["SAP物料号"] = MaterialData.sAPMaterialNumber;
            row["发动机型号"] = MaterialData.engineNumberType;
            row["发动机型号代码"] = MaterialData.engineNumberCode;
            row["发动机机型"] = MaterialData.engineNumberBasicType;

            // The row must be added to Rows. A row that is created but never added leaves the
            // table empty.
            dt.Rows.Add(row);
            return dt;
        }
        #endregion

        #endregion

        #region MES_监控系统_测量数据
        /// <summary>
        /// MES_监控系统_PLC数据
        /// PLC 与 MES服务器之间 托盘信息通讯 表(MIS_MOBY)
        /// 查询订单,发动机型号、条码、托盘号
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
        public static bool OpName_MIS_Moby_Select(string opName, out string orderForm,
            out Int32 engineTypeID,
            out string engineType,
            out string engineID, out string palletCode,
            out Int32 isRepair,
            out string repairCode)
        {
            // Every out value is preset to an empty string or zero. They therefore have defined
            // values when the procedure call fails and false is returned.
            orderForm = "";
            engineTypeID = 0;
            engineType = "";
            engineID = "";
            palletCode = "";
            isRepair = 0;
            repairCode = "";

            // Stored procedure name. The station number is the only input, and the other seven
            // parameters are outputs read after the call.
            string ds = "测量数据工位_监控系统_MOBY_查询";
            SqlParameter[] para = new SqlParameter[8];
            // SqlParameter(name, value) infers the SQL type from the value, here a string.
            para[0] = new SqlParameter("@工位号", opName);
            // Output parameters are created without a value but with a type and size. For
            // NVarChar, the size of 50 sets how much text the procedure can hand back.
            para[1] = new SqlParameter("@订单号", SqlDbType.NVarChar, 50);
            para[1].Direction = ParameterDirection.Output;
            para[2] = new SqlParameter("@产品型号代码", SqlDbType.Int, 4);
            para[2].Direction = ParameterDirection.Output;
            para[3] = new SqlParameter("@发动机型号", SqlDbType.NVarChar, 50);
            para[3].Direction = ParameterDirection.Output;
            para[4] = new SqlParameter("@发动机号", SqlDbType.NVarChar, 50);
            para[4].Direction = ParameterDirection.Output;
            para[5] = new SqlParameter("@托盘号", SqlDbType.NVarChar, 50);
            para[5].Direction = ParameterDirection.Output;
            para[6] = new SqlParameter("@拆解标志", SqlDbType.Int, 4);
            para[6].Direction = ParameterDirection.Output;
            para[7] = new SqlParameter("@拆解返修条码", SqlDbType.NVarChar, 50);
            para[7].Direction = ParameterDirection.Output;

            // Outputs are read only when the helper reports success. The Value of each output
            // parameter then holds what the procedure set.
            if (DataAccess.ExecuteStoredProcedure(ds, ref para))
            {
                // ToString on a DBNull output yields an empty string. Convert.ToInt32 on DBNull
                // throws InvalidCastException, though, so 产品型号代码 and 拆解标志 must be set by the
                // procedure whenever the call succeeds. Note that @拆解标志 lands in isRepair and
                // @拆解返修条码 in repairCode.
                orderForm = para[1].Value.ToString();
                engineTypeID = Convert.ToInt32(para[2].Value);
                engineType = para[3].Value.ToString();
                engineID = para[4].Value.ToString();
                palletCode = para[5].Value.ToString();
                isRepair = Convert.ToInt32(para[6].Value);
                repairCode = para[7].Value.ToString();

                return true;
            }
            return false;
        }
        /// <summary>
        /// MES_监控系统_PLC数据
        /// PLC 与 MES服务器之间 托盘信息通讯 表(MIS_MOBY)
        /// OrderFormByOpName_Select
        /// 查询订单,发动机型号、条码、托盘号
        /// </summary>
        /// <param name="orderForm"></param>
        /// <param name="engineTypeID"></param>
        /// <param name="engineType"></param>
        /// <param name="engineID"></param>
        /// <param name="palletCode"></param>
        /// <param name="isRepair"></param>
        /// <param name="repairCode"></param>
        /// <returns></returns>
        public static bool OrderFormByOpName_Select(string opName, out string orderForm,
            out Int32 engineTypeID,
            out string engineType,
            out string engineID, out string palletCode,
            out Int32 isRepair,
            out string repairCode)
        {
            // Same contract as OpName_MIS_Moby_Select: defaults are assigned first, then the seven
            // outputs are read on success.
            orderForm = "";
            engineTypeID = 0;
            engineType = "";
            engineID = "";
            palletCode = "";
            isRepair = 0;
            repairCode = "";

            // Only this procedure name separates the method from OpName_MIS_Moby_Select. The eight
            // parameters are declared identically.
            string ds = "测量数据工位_获得订单_查询";
            SqlParameter[] para = new SqlParameter[8];
            para[0] = new SqlParameter("@工位号", opName);
            para[1] = new SqlParameter("@订单号", SqlDbType.NVarChar, 50);
            para[1].Direction = ParameterDirection.Output;
            para[2] = new SqlParameter("@产品型号代码", SqlDbType.Int, 4);
            para[2].Direction = ParameterDirection.Output;
            para[3] = new SqlParameter("@发动机型号", SqlDbType.NVarChar, 50);
            para[3].Direction = ParameterDirection.Output;
            para[4] = new SqlParameter("@发动机号", SqlDbType.NVarChar, 50);
            para[4].Direction = ParameterDirection.Output;
            para[5] = new SqlParameter("@托盘号", SqlDbType.NVarChar, 50);
            para[5].Direction = ParameterDirection.Output;
            para[6] = new SqlParameter("@拆解标志", SqlDbType.Int, 4);
            para[6].Direction = ParameterDirection.Output;
            para[7] = new SqlParameter("@拆解返修条码", SqlDbType.NVarChar, 50);
            para[7].Direction = ParameterDirection.Output;

            if (DataAccess.ExecuteStoredProcedure(ds, ref para))
            {
                // Reads follow parameter indexes 1 to 7, and index 0 is the input station number.
                // The same DBNull rule applies to the two Convert.ToInt32 reads.
                orderForm = para[1].Value.ToString();
                engineTypeID = Convert.ToInt32(para[2].Value);
                engineType = para[3].Value.ToString();
                engineID = para[4].Value.ToString();
                palletCode = para[5].Value.ToString();
                isRepair = Convert.ToInt32(para[6].Value);
                repairCode = para[7].Value.ToString();

                return true;
            }
            return false;
        }
        /// <summary>
        /// MES_监控系统_PLC数据
        /// PLC 与 MES服务器之间 托盘信息通讯 表(MIS_MOBY)
        /// 增加 工位状态监控变量
        /// </summary>
        /// <param name="opName"></param>
        /// <param name="tagType"></param>
        /// <param name="tagValue"></param>
        /// <returns></returns>
        public static bool OpName_MIS_MOBY_Insert(string opName, string tagType, string tagValue)
        {
            // Writes one monitored variable for a station. Both the variable type and its value
            // are sent as strings, with their SQL types inferred from the arguments.
            string ds = "北汽福田工位状态监控MOBY_增加";
            SqlParameter[] para = new SqlParameter[3];
            para[0] = new SqlParameter("@工位号", opName);
            para[1] = new SqlParameter("@变量类型", tagType);
            para[2] = new SqlParameter("@变量值", tagValue);
            return DataAccess.ExecuteStoredProcedure(ds, ref para);
        }
        /// <summary>
        /// MES_监控系统_PLC数据
        /// PLC 与 MES服务器之间 托盘信息通讯 表(MIS_MOBY)
        /// OpName_MIS_MOBY_Insert 测量数据工位_监控系统_MOBY_增加
        /// 增加 PLC数据表
        /// </summary>
        /// <param name="opName"></param>
        /// <param name="orderForm"></param>
        /// <param name="engineTypeID"></param>
        /// <param name="engineType"></param>
        /// <param name="engineID"></param>
        /// <param name="palletCode"></param>
        /// <param name="repairCode"></param>
        /// <returns></returns>
        public static bool OpName_MIS_MOBY_Insert(string opName, string orderForm,
            Int32 engineTypeID,
            string engineType,
            string engineID, Int32 palletCode,Int32 repairCode,Int32 Is_repairBarcode, string repairBarcode)
        {
            // Nine inputs, all sent by value, with the Int32 arguments sent as int. repairCode
            // feeds @返修标志, Is_repairBarcode feeds @拆解标志, and the string repairBarcode feeds
            // @拆解返修条码.
            string ds = "测量数据工位_监控系统_MOBY_增加";
            SqlParameter[] para = new SqlParameter[9];
            para[0] = new SqlParameter("@工位号", opName);
            para[1] = new SqlParameter("@订单号", orderForm);
            para[2] = new SqlParameter("@产品型号代码", engineTypeID);
            para[3] = new SqlParameter("@发动机型号", engineType);
            para[4] = new SqlParameter("@发动机号", engineID);
            para[5] = new SqlParameter("@托盘号", palletCode);
            para[6] = new SqlParameter("@返修标志", repairCode);
            para[7] = new SqlParameter("@拆解标志", Is_repairBarcode);
            para[8] = new SqlParameter("@拆解返修条码", repairBarcode);
            return DataAccess.ExecuteStoredProcedure(ds, ref para);
        }
        /// <summary>
        /// MES_监控系统_PLC数据
        /// PLC 与 MES服务器之间 托盘信息通讯 表(MIS_MOBY)
        /// 增加 PLC数据表
        /// 测量数据工位_监控系统_MOBY_线首_增加
        /// </summary>
        /// <param name="opName"></param>
        /// <param name="engineTypeID"></param>
        /// <param name="engineType"></param>
        /// <param name="engineID"></param>
        /// <param name="palletCode"></param>
        /// <param name="repairCode"></param>
        /// <returns></returns>
        public static bool OpName_MIS_MOBY_Insert_FirstOpName(string opName,
            Int32 engineTypeID,
            string engineType,
            string engineID, Int32 palletCode, Int32 repairCode, Int32 Is_repairBarcode, string repairBarcode)
        {
            // Same inputs as the nine-argument OpName_MIS_MOBY_Insert minus the order number, so
            // eight parameters instead of nine, sent to a separate procedure. The repair arguments
            // map to the same parameter names as in that overload.
            string ds = "测量数据工位_监控系统_MOBY_线首_增加";
            SqlParameter[] para = new SqlParameter[8];
            para[0] = new SqlParameter("@工位号", opName);
            para[1] = new SqlParameter("@产品型号代码", engineTypeID);
            para[2] = new SqlParameter("@发动机型号", engineType);
            para[3] = new SqlParameter("@发动机号", engineID);
            para[4] = new SqlParameter("@托盘号", palletCode);
            para[5] = new SqlParameter("@返修标志", repairCode);
            para[6] = new SqlParameter("@拆解标志", Is_repairBarcode);
            para[7] = new SqlParameter("@拆解返修条码", repairBarcode);
            return DataAccess.ExecuteStoredProcedure(ds, ref para);
        }
        /// <summary>
        /// MES_监控系统_PLC数据
        /// PLC 与 MES服务器之间 托盘信息通讯 表(MIS_MOBY)
        /// 测量数据工位_监控系统_订单号_增加
        /// </summary>
        /// <param name="opName"></param>
        /// <param name="orderForm"></param>
        /// <returns></returns>
        public static bool OpName_MIS_OrderForm_Insert(string opName, string orderForm)
        {
            // Sends only the station and order number, leaving the other station fields to their
            // own procedures.
            string ds = "测量数据工位_监控系统_订单号_增加";
            SqlParameter[] para = new SqlParameter[2];
            para[0] = new SqlParameter("@工位号", opName);
            para[1] = new SqlParameter("@订单号", orderForm);
            return DataAccess.ExecuteStoredProcedure(ds, ref para);
        }
        /// <summary>
        /// MES_监控系统_PLC数据
        /// PLC 与 MES服务器之间 托盘信息通讯 表(MIS_MOBY)
        /// 测量数据工位_监控系统_操作者工号_增加
        /// </summary>
        /// <param name="opName"></param>
        /// <param name="opperatorCode"></param>
        /// <returns></returns>
        public static bool OpName_MIS_Operator_Insert(string opName, string opperatorCode)
        {
            // This procedure name carries a different prefix from its neighbours. It still takes
            // just the station number and the operator number.
            string ds = "AMES_物料拉动_测量数据工位_监控系统_操作者工号_增加";
            SqlParameter[] para = new SqlParameter[2];
            para[0] = new SqlParameter("@工位号", opName);
            para[1] = new SqlParameter("@操作者工号", opperatorCode);
            return DataAccess.ExecuteStoredProcedure(ds, ref para);
        }
        /// <summary>
        /// MES_监控系统_PLC数据
        /// PLC 与 MES服务器之间 托盘信息通讯 表(MIS_MOBY)
        /// 测量数据工位_监控系统_发动机号_增加
        /// </summary>
        /// <param name="opName"></param>
        /// <param name="engineID"></param>
        /// <returns></returns>
        public static bool OpName_MIS_EngineID_Insert(string opName, string engineID)
        {
            // Sends only the station and engine number.
            string ds = "测量数据工位_监控系统_发动机号_增加";
            SqlParameter[] para = new SqlParameter[2];
            para[0] = new SqlParameter("@工位号", opName);
            para[1] = new SqlParameter("@发动机号", engineID);
            return DataAccess.ExecuteStoredProcedure(ds, ref para);
        }
        /// <summary>
        /// MES_监控系统_PLC数据
        /// PLC 与 MES服务器之间 托盘信息通讯 表(MIS_MOBY)
        /// 测量数据工位_监控系统_订单号_发动机型号_修改
        /// </summary>
        /// <param name="opName"></param>
        /// <param name="engineTypeID"></param>
        /// <param name="engineType"></param>
        /// <param name="engineID"></param>
        /// <returns></returns>
        public static bool OpName_MIS_OrderForm_EngineType_Update(string opName,
            Int32 engineTypeID,
            string engineType, string engineID)
        {
            // Updates the type code, type name and engine number for one station in a single
            // procedure call.
            string ds = "测量数据工位_监控系统_订单号_发动机型号_修改";
            SqlParameter[] para = new SqlParameter[4];
            para[0] = new SqlParameter("@工位号", opName);
            para[1] = new SqlParameter("@产品型号代码", engineTypeID);
            para[2] = new SqlParameter("@发动机型号", engineType);
            para[3] = new SqlParameter("@发动机号", engineID);
            return DataAccess.ExecuteStoredProcedure(ds, ref para);
        }
        /// <summary>
        /// Writes the type code and type name for a station without the engine number, unlike
        /// OpName_MIS_OrderForm_EngineType_Update. It returns whether DataAccess reported success.
        /// </summary>
        public static bool OpName_MIS_EngineType_Insert(string opName,
            Int32 engineTypeID,
            string engineType)
        {
            string ds = "测量数据工位_监控系统_发动机型号_增加";
            SqlParameter[] para = new SqlParameter[3];
            para[0] = new SqlParameter("@工位号", opName);
            para[1] = new SqlParameter("@产品型号代码", engineTypeID);
            para[2] = new SqlParameter("@发动机型号", engineType);
            return DataAccess.ExecuteStoredProcedure(ds, ref para);
        }
        /// <summary>
        /// 托盘号_监控系统_托盘号_增加
        /// </summary>
        /// <param name="opName"></param>
        /// <param name="palletCode"></param>
        /// <returns></returns>
        public static bool OpName_MIS_PalletCode_Insert(string opName, Int32 palletCode)
        {
            // palletCode is Int32 here, so the pallet number is sent as int.
            // OpName_MIS_Moby_Select reads @托盘号 back as NVarChar(50) text.
            string ds = "测量数据工位_监控系统_托盘号_增加";
            SqlParameter[] para = new SqlParameter[2];
            para[0] = new SqlParameter("@工位号", opName);
            para[1] = new SqlParameter("@托盘号", palletCode);
            return DataAccess.ExecuteStoredProcedure(ds, ref para);
        }
        /// <summary>
        /// PLC 与 MES服务器之间 共享 MES_MIS数据之 托盘信息通讯 表(MIS_MOBY)
        /// 托盘号_监控系统_返修_增加
        /// </summary>
        /// <param name="opName"></param>
        /// <param name="repairCode"></param>
        /// <param name="Is_repairBarcode"></param>
        /// <param name="repairBarcode"></param>
        /// <returns></returns>
        public static bool OpName_MIS_Repair_Insert(string opName,
            Int32 repairCode,Int32 Is_repairBarcode, string repairBarcode)
        {
            // Sends the three repair-related values for one station on their own. The
            // argument-to-parameter mapping is the same as in the nine-argument
            // OpName_MIS_MOBY_Insert.
            string ds = "测量数据工位_监控系统_返修_增加";
            SqlParameter[] para = new SqlParameter[4];
            para[0] = new SqlParameter("@工位号", opName);
            para[1] = new SqlParameter("@返修标志", repairCode);
            para[2] = new SqlParameter("@拆解标志", Is_repairBarcode);
            para[3] = new SqlParameter("@拆解返修条码", repairBarcode);
            return DataAccess.ExecuteStoredProcedure(ds, ref para);
        }
        /// <summary>
        /// 促使装配线本体程序 刷新一次产品类型临时表
        /// </summary>
        /// <returns></returns>
        public static bool MesServer_Process_EngineTypeOver(string opName)
        {
            // Passes only the station number to the procedure. The bool reports what DataAccess
            // returned for the call.
            string ds = "电子看板_装配零件_临时表_增加";
            SqlParameter[] para = new SqlParameter[1];
            para[0] = new SqlParameter("@工位号", opName);
            return DataAccess.ExecuteStoredProcedure(ds, ref para);
        }
        /// <summary>
        /// 促使装配线本体程序 刷新一次产品类型临时表
        /// </summary>
        /// <returns></returns>
        public static bool MesServer_Process_EngineTypeOverBQ(string opName)
        {
            // Same single-parameter call as MesServer_Process_EngineTypeOver, aimed at a different
            // procedure name.
            string ds = "电子看板_装配零件_临时表_增加_北汽";
            SqlParameter[] para = new SqlParameter[1];
            para[0] = new SqlParameter("@工位号", opName);
            return DataAccess.ExecuteStoredProcedure(ds, ref para);
        }
        /// <summary>
        /// 促使装配线本体程序 刷新一次产品类型临时表
        /// </summary>
        /// <returns></returns>
        public static bool MesServer_Process_EngineTypeOver_BQ_FirstOP(string opName)
        {
            // Same single-parameter call again, aimed at the line-start procedure name.
            string ds = "电子看板_装配零件_临时表_增加_北汽线首";
            SqlParameter[] para = new SqlParameter[1];
            para[0] = new SqlParameter("@工位号", opName);
            return DataAccess.ExecuteStoredProcedure(ds, ref para);
        }
        #endregion
    }
}
