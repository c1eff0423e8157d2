/*
 * Wraps the MES database calls for station assembly, part traceability and repair work as static
 * methods that each build one stored-procedure call or one SQL text and hand it to
 * DataLinkMesWork.DataAccess. Stored-procedure methods pass the station number as @工位号 and copy
 * output parameters into out arguments only when the call reports success. Text statements pass
 * every string value through EscapeSqlText before it is concatenated. Row-set inserts instead bind
 * parameters to named columns and pass a DataTable along. The repair main-table methods share one
 * rule: a row with 返修状态 = 0 for the same 追踪代码 and 工位号 counts as the open record, which is counted,
 * read, inserted or updated.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace bizFacade
{
    public partial class BaseDataSystemMES
    {
        /// <summary>
        /// (MES)用于PDA扫描物料数据插入
        /// </summary>
        public static bool Material_Insert(string opName)
        {
            // Only the station number is sent, so the procedure itself decides which rows to add.
            // The result is the success flag reported by ExecuteStoredProcedure.
            string ProcedureName = "MES_装配数据_零部件追溯_增加";
            SqlParameter[] pars = new SqlParameter[1];
            pars[0] = new SqlParameter("@工位号", opName);
            bool flag = DataLinkMesWork.DataAccess.ExecuteStoredProcedure(ProcedureName, ref pars);
            return flag;
        }
        public static bool MesServer_ShaftPosition_EngineTypeOver(string opName)
        {
            // Takes the same single station parameter as Material_Insert and returns the
            // DataAccess flag unchanged.
            string ProcedureName = "电子看板_工位机型_质量数据测量位置_临时表_增加";
            SqlParameter[] pars = new SqlParameter[1];
            pars[0] = new SqlParameter("@工位号", opName);
            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(ProcedureName, ref pars);
        }
        public static bool MesServer_ShaftPosition_Select_FinishResult(string opName, out int workGroupIndex, out string BoltCode, out bool sn_WorkingStepIsOver)
        {
            // The out values are set before the call, so on failure the caller still gets group 0,
            // an empty code and a finished flag of true alongside the false result.
            workGroupIndex = 0;
            BoltCode = "";
            sn_WorkingStepIsOver = true;

            string ProcedureName = "电子看板_工位机型_质量数据测量位置_临时表_查询_完成情况";
            SqlParameter[] pars = new SqlParameter[4];
            pars[0] = new SqlParameter("@工位号", opName);
            // The three output parameters need an explicit type and size: Int with 4 bytes, and
            // NVarChar with room for 50 characters. Their values are read back from the same array
            // after the call, because it is passed by ref.
            pars[1] = new SqlParameter("@组号", SqlDbType.Int, 4);
            pars[1].Direction = ParameterDirection.Output;
            pars[2] = new SqlParameter("@套筒号", SqlDbType.NVarChar, 50);
            pars[2].Direction = ParameterDirection.Output;
            pars[3] = new SqlParameter("@是否全部完成", SqlDbType.Int, 4);
            pars[3].Direction = ParameterDirection.Output;
            if (DataLinkMesWork.DataAccess.ExecuteStoredProcedure(ProcedureName, ref pars))
            {
                // If the procedure leaves an output as database null, Convert.ToInt32 and
                // Convert.ToBoolean throw InvalidCastException. ToString on the code output yields
                // an empty string in that case.
                workGroupIndex = Convert.ToInt32(pars[1].Value);
                BoltCode = pars[2].Value.ToString();
                // The Int output becomes a bool by the nonzero rule: 1 gives true and 0 gives
                // false.
                sn_WorkingStepIsOver = Convert.ToBoolean(pars[3].Value);
                return true;
            }
            else return false;
        }
        public static bool MesServer_ShaftPosition_Update(string opName, int workGroupIndex, int IsOK, out bool IsFinish)
        {
            // IsFinish starts as true and changes only when the procedure succeeds, so a failed
            // call reads as finished together with a false return.
            IsFinish = true;

            string ProcedureName = "电子看板_工位机型_质量数据测量位置_临时表_修改";
            SqlParameter[] pars = new SqlParameter[4];
            pars[0] = new SqlParameter("@工位号", opName);
            pars[1] = new SqlParameter("@组号", workGroupIndex);
            // The pass/fail flag goes in as an int. The (name, value) constructor infers the SQL
            // type from the boxed value.
            pars[2] = new SqlParameter("@合格标志", IsOK);
            pars[3] = new SqlParameter("@是否全部完成", SqlDbType.Int, 4);
            pars[3].Direction = ParameterDirection.Output;
            if (DataLinkMesWork.DataAccess.ExecuteStoredProcedure(ProcedureName, ref pars))
            {
                // As in the select method, any nonzero output means every measurement position is
                // done.
                IsFinish = Convert.ToBoolean(pars[3].Value);
                return true;
            }
            else return false;
        }
        /// <summary>
        /// MES界面显示
        /// </summary>
        /// <param name="notice">提示信息</param>
        public static bool Web_Notice_Insert(string opName, string notice)
        {
            // The notice text is bound as a parameter rather than concatenated, so it needs no
            // escaping.
            string ProcedureName = "MES界面显示_弹窗消息_增加";
            SqlParameter[] pars = new SqlParameter[2];
            pars[0] = new SqlParameter("@工位号", opName);
            pars[1] = new SqlParameter("@Notice", notice);
            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(ProcedureName, ref pars);
        }

        #region 装配数据_零部件追溯
        public static bool VerifyAssemblyPartTableInsert_OnlySqlServer(DataTable dt)
        {
            // Returns whatever VerifyAssemblyPartTableInsert_SqlServer reports for the whole
            // table.
            return VerifyAssemblyPartTableInsert_SqlServer(dt);
        }

        #region 装配数据_零部件追溯_索引表
        public static bool AssemblyPartIndexTableInsert_OnlySqlServer(out Int64 traceID)
        {
            // The out value is cleared first, then overwritten by ExecuteNonQuery_newID. It
            // receives the insert text built by GetSqlStringAssemblyPartIndexTable.
            traceID = 0;
            string sqlstring = GetSqlStringAssemblyPartIndexTable();
            return DataLinkMesWork.DataAccess.ExecuteNonQuery_newID(sqlstring, out traceID);
        }
        #endregion



        public static void AssemblyPartIndexTableDelete(string opName, string engineID)
        {
            DataTable dtResult;
            int traceID = 0;
            try
            {
                // Only one trace code is taken, so if several main rows match this station and
                // engine, one call clears the detail and main rows of just one of them.
                string sqlString = "SELECT top 1 追溯代码 From [MES_装配数据_零部件追溯_数据主表] WHERE 工位号='" + EscapeSqlText(opName) + "' and 发动机号 = '" + EscapeSqlText(engineID) + "'";
                DataLinkMesWork.DataAccess.ExecuteDataTable(sqlString, out dtResult);
                // A null result or zero rows means no main record exists, and the method ends
                // without deleting anything.
                if (dtResult != null)
                {
                    if (dtResult.Rows.Count > 0)
                    {
                        // The code is an integer, so it is embedded in the two DELETE statements
                        // without quotes or escaping.
                        traceID = Convert.ToInt32(dtResult.Rows[0]["追溯代码"]);
                        // Detail rows go first. If the second delete fails, the main row still
                        // holds the trace code, and a later call can find it and finish the job.
                        sqlString = " DELETE FROM MES_装配数据_零部件追溯  WHERE 追溯代码 = " + traceID.ToString();
                        DataLinkMesWork.DataAccess.ExecuteSQL(sqlString);
                        sqlString = " DELETE FROM MES_装配数据_零部件追溯_数据主表  WHERE 追溯代码 = " + traceID.ToString();
                        DataLinkMesWork.DataAccess.ExecuteSQL(sqlString);
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
        #endregion

        #region 返修原因
        /// <summary>
        /// Builds the repair-reason insert entirely from the static MaterialData fields, so those
        /// must be filled for the current engine and station before this is called.
        /// </summary>
        private static string GetSqlStringRepairReasonTable()
        {
            string sqlstring = null;


            // engineNumberCode and RepairReasonID are written as bare numbers via ToString, and
            // every text field is quoted and passed through EscapeSqlText. Example: a reason ID of
            // 3 is written as ,3, while a station name appears as ,'name',.
            sqlstring = "INSERT INTO [MES_装配数据_工位返修] (订单号,发动机号,发动机型号代码,工位号,操作者工号,班次代码,返修原因代码,返修原因内容) VALUES ('" + EscapeSqlText(MaterialData.orderForm) + "','" + EscapeSqlText(MaterialData.engineNumber) + "'," + MaterialData.engineNumberCode.ToString() + ",'" + EscapeSqlText(MaterialData.opName) + "','" + EscapeSqlText(MaterialData.operatorCode) + "','" + EscapeSqlText(MaterialData.operatorShift) + "'," + MaterialData.RepairReasonID.ToString() + ",'" + EscapeSqlText(MaterialData.RepairReasonText.ToString()) + "') ";

            return sqlstring;

        }
        public static void AssemblyRepairReasonTableInsert()
        {
            try
            {
                // Exceptions from building or running the statement are caught below, so callers
                // see neither success nor failure.
                string sqlstring = GetSqlStringRepairReasonTable();
                DataLinkMesWork.DataAccess.ExecuteSQL(sqlstring);
            }
            catch (Exception ex)
            {

            }
        }
        #endregion

        #region 删除数据查询
        public static void VerifyAssemblyPartTableDelete(string opName, string engineID)
        {
            // Deletes detail rows by station and engine columns directly.
            // AssemblyPartIndexTableDelete instead finds a trace code through the main table and
            // also removes the main row.
            string sqlSever = "DELETE FROM [MES_装配数据_零部件追溯] where 工位号='" + EscapeSqlText(opName) + "' and 发动机号='" + EscapeSqlText(engineID) + "'";
            DataLinkMesWork.DataAccess.ExecuteSQL(sqlSever);
        }
        #endregion


        /// <summary>
        /// 追溯流水表，向追溯流水表中插入数据
        /// </summary>
        /// <param name="dt">
        ///     零部件验证信息
        /// </param>
        public static void VerifyAssemblyPartTableInsert_Repair(DataTable dt)
        {
            // The bool from the SQL Server method is discarded, so this wrapper cannot report a
            // failed insert.
            VerifyAssemblyPartTableInsert_SqlServer_Repair(dt);
        }

        /// <summary>
        /// 零部件追溯__返修 ---SQlServer
        /// </summary>
        /// <param name="dt"></param>
        public static bool VerifyAssemblyPartTableInsert_SqlServer_Repair(DataTable dt)
        {
            // Each column in the list is paired by position with a parameter of the same name in
            // the VALUES list. Adding or removing a column means changing both lists and the
            // parameter array below.
            string sqlstring = "INSERT INTO [MES_装配数据_零部件追溯_返修工位]([追溯代码],[订单号],[SAP物料号]," +
                                            "[发动机型号],[发动机型号代码], [发动机机型], [发动机数量], [厂牌编号起始号], [客户名称]," +
                                            "[投料日期],[文件编号],[集团名称],[通知号],[功率],[指南文件编号],[装机状态],[适用状态],[物料描述]," +
                                            "[计划下达日期],[计划完工日期],[主配厂家],[工位号], [工位名称],[物料号], [零件图号], [零件名称], [零件数量]," +
                                            "[是否扫描],[扫描方式代码], [扫描方式], [是否主物料],[厂家代码],[生产厂家],  [操作指导],[发动机号]," +
                                            "[追踪代码],[主物料号],[物料号表索引号],[零件数量验证],[物料条码], [物料条码物料号], [物料条码批次],[验证结果], [操作者工号]," +
                                            " [操作者姓名], [班次代码], 物料来源代码,物料来源,是否禁用代码,是否禁用,被强制验证物料号,更改代码,更改原因," +
                                            "零件类型,操作时间)" +
                                            "VALUES(@追溯代码,@订单号,@SAP物料号,@发动机型号,@发动机型号代码," +
                                            "@发动机机型,@发动机数量,@厂牌编号起始号,@客户名称,@投料日期," +
                                            "@文件编号,@集团名称,@通知号,@功率,@指南文件编号,@装机状态,@适用状态,@物料描述," +
                                            "@计划下达日期,@计划完工日期,@主配厂家,@工位号,@工位名称,@物料号,@零件图号,@零件名称,@零件数量," +
                                            " @是否扫描,@扫描方式代码,@扫描方式,@是否主物料,@厂家代码,@生产厂家,@操作指导,@发动机号,@追踪代码,@主物料号,@物料号表索引号," +
                                            "@零件数量验证,@物料条码,@物料条码物料号,@物料条码批次,@验证结果,@操作者工号,@操作者姓名,@班次代码,@物料来源代码,@物料来源,@是否禁用代码,@是否禁用,@被强制验证物料号,@更改代码,@更改原因,@零件类型,@操作时间)";

            // The fourth constructor argument sets SourceColumn, which ties each parameter to the
            // DataTable column of that name. dt is passed with these parameters, so its column
            // names must match them exactly. Types and sizes here must also agree with the target
            // table columns, for example NVarChar 255 for 物料描述 and DateTime for the date fields.
            SqlParameter[] sqlparameter = {
                                              new SqlParameter("@追溯代码", SqlDbType.Int, 4,"追溯代码"),
                                              new SqlParameter("@订单号", SqlDbType.NVarChar, 50,"订单号"),
                                              new SqlParameter("@SAP物料号", SqlDbType.NVarChar, 50,"SAP物料号"),
                                              new SqlParameter("@发动机型号", SqlDbType.NVarChar, 50,"发动机型号"),
                                              new SqlParameter("@发动机型号代码", SqlDbType.Int, 4,"发动机型号代码"),
                                              new SqlParameter("@发动机机型", SqlDbType.NVarChar, 50,"发动机机型"),
                                              new SqlParameter("@发动机数量", SqlDbType.Int, 4,"发动机数量"),
                                              new SqlParameter("@厂牌编号起始号", SqlDbType.Int, 4,"厂牌编号起始号"),
                                              new SqlParameter("@客户名称", SqlDbType.NVarChar, 50,"客户名称"),
                                              new SqlParameter("@投料日期", SqlDbType.DateTime, 8,"投料日期"),
                                              new SqlParameter("@文件编号", SqlDbType.NVarChar, 50,"文件编号"),
                                              new SqlParameter("@集团名称", SqlDbType.NVarChar, 50,"集团名称"),
                                              new SqlParameter("@通知号", SqlDbType.NVarChar, 50,"通知号"),
                                              new SqlParameter("@功率", SqlDbType.NVarChar, 50,"功率"),
                                              new SqlParameter("@指南文件编号", SqlDbType.NVarChar, 50,"指南文件编号"),
                                              new SqlParameter("@装机状态", SqlDbType.NVarChar, 50,"装机状态"),
                                              new SqlParameter("@适用状态", SqlDbType.DateTime, 8,"适用状态"),
                                              new SqlParameter("@物料描述", SqlDbType.NVarChar, 255,"物料描述"),
                                              new SqlParameter("@计划下达日期", SqlDbType.DateTime, 8,"计划下达日期"),
                                              new SqlParameter("@计划完工日期", SqlDbType.DateTime, 8,"计划完工日期"),
                                              new SqlParameter("@主配厂家", SqlDbType.NVarChar, 50,"主配厂家"),
                                              new SqlParameter("@工位号", SqlDbType.NVarChar, 50,"工位号"),
                                              new SqlParameter("@工位名称", SqlDbType.NVarChar, 50,"工位名称"),
                                              new SqlParameter("@物料号", SqlDbType.NVarChar, 50,"物料号"),
                                              new SqlParameter("@零件图号", SqlDbType.NVarChar, 50,"零件图号"),
                                              new SqlParameter("@零件名称", SqlDbType.NVarChar, 50,"零件名称"),
                                              new SqlParameter("@零件数量", SqlDbType.Int, 4,"零件数量"),
                                              new SqlParameter("@是否扫描", SqlDbType.Int, 4,"是否扫描"),
                                              new SqlParameter("@扫描方式代码", SqlDbType.Int, 4,"扫描方式代码"),
                                              new SqlParameter("@扫描方式", SqlDbType.NVarChar, 50,"扫描方式"),
                                              new SqlParameter("@是否主物料", SqlDbType.Int, 4,"是否主物料"),
                                              new SqlParameter("@厂家代码", SqlDbType.NVarChar, 50,"厂家代码"),
                                              new SqlParameter("@生产厂家", SqlDbType.NVarChar, 50,"生产厂家"),
                                              new SqlParameter("@操作指导", SqlDbType.NVarChar, 255,"操作指导"),
                                              new SqlParameter("@发动机号", SqlDbType.NVarChar, 50,"发动机号"),
                                              new SqlParameter("@追踪代码", SqlDbType.NVarChar, 50,"追踪代码"),
                                              new SqlParameter("@主物料号", SqlDbType.NVarChar, 50,"主物料号"),
                                              new SqlParameter("@物料号表索引号", SqlDbType.Int, 4,"物料号表索引号"),
                                              new SqlParameter("@零件数量验证", SqlDbType.Int, 4,"零件数量验证"),
                                              new SqlParameter("@物料条码", SqlDbType.NVarChar, 50,"物料条码"),
                                              new SqlParameter("@物料条码物料号", SqlDbType.NVarChar, 50,"物料条码物料号"),
                                              new SqlParameter("@物料条码批次", SqlDbType.NVarChar, 50,"物料条码批次"),
                                              new SqlParameter("@验证结果", SqlDbType.Int, 4,"验证结果"),
                                              new SqlParameter("@操作者工号", SqlDbType.NVarChar, 50,"操作者工号"),
                                              new SqlParameter("@操作者姓名", SqlDbType.NVarChar, 50,"操作者姓名"),
                                              new SqlParameter("@班次代码", SqlDbType.NVarChar, 50,"班次代码"),
                                              new SqlParameter("@物料来源代码", SqlDbType.Int, 4,"物料来源代码"),
                                              new SqlParameter("@物料来源", SqlDbType.NVarChar, 50,"物料来源"),
                                              new SqlParameter("@是否禁用代码", SqlDbType.Int, 4,"是否禁用代码"),
                                              new SqlParameter("@是否禁用", SqlDbType.NVarChar, 50,"是否禁用"),
                                              new SqlParameter("@被强制验证物料号", SqlDbType.NVarChar, 50,"被强制验证物料号"),
                                              new SqlParameter("@更改代码", SqlDbType.NVarChar, 50,"更改代码"),
                                              new SqlParameter("@更改原因", SqlDbType.NVarChar, 255,"更改原因"),
                                              new SqlParameter("@零件类型", SqlDbType.Int, 4,"零件类型"),
                                              new SqlParameter("@操作时间", SqlDbType.DateTime, 8,"操作时间")
                                          };


            // Returns the DataAccess result for the whole table.
            return DataLinkMesWork.DataAccess.ExecuteSQL(sqlstring, ref sqlparameter, dt);
        }

        #region 返修原因表
        public static void RepairReasonInsert(DataTable dt)
        {
            // Both public wrappers call the same private insert and drop its bool result.
            RepairReasonInsert_SqlServer(dt);
        }
        public static void RepairReasonInsert_OnlySqlServer(DataTable dt)
        {
            RepairReasonInsert_SqlServer(dt);
        }
        private static bool RepairReasonInsert_SqlServer(DataTable dt)
        {
            // Writes one reason row per table row. Each row is keyed by 追溯代码 and carries a reason
            // code and reason text.
            string sqlstring1 = "INSERT INTO [MES_装配数据_零部件追溯_返修工位_返修原因]([追溯代码],[返修原因代码],[返修原因内容])" +
                              "VALUES(@追溯代码,@返修原因代码,@返修原因内容)";

            // dt must supply columns named 追溯代码, 返修原因代码 and 返修原因内容. The reason text parameter
            // allows 200 characters.
            SqlParameter[] sqlparameter = {
                                              new SqlParameter("@追溯代码", SqlDbType.Int, 4,"追溯代码"),
                                              new SqlParameter("@返修原因代码", SqlDbType.Int, 4,"返修原因代码"),
                                              new SqlParameter("@返修原因内容", SqlDbType.NVarChar, 200,"返修原因内容")
                                          };

            return DataLinkMesWork.DataAccess.ExecuteSQL(sqlstring1, ref sqlparameter, dt);
        }
        #endregion



        /// <summary>
        /// 写入返修工位工位状态
        /// </summary>
        /// <param name="status">enum BackFixStationStatus{初始，扫描完，装配中}</param>
        public static bool UpdateRepairStatusTo_SQL(string opname, string status)
        {
            // The status text goes to the procedure as given, so it must be one of the state names
            // the summary lists.
            string ProcedureName = "测量数据_返修工位_工位状态_修改";
            SqlParameter[] pars = new SqlParameter[2];
            pars[0] = new SqlParameter("@工位号", opname);
            pars[1] = new SqlParameter("@返修状态", status);
            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(ProcedureName, ref pars);
        }

        /// <summary>
        /// 写入返修状态及返修路径
        /// </summary>
        public static bool RepairStatusInsert(string engineID, string RepairStatus, string RepairMethod, string engineType)
        {
            // The engine assembly number, repair status, repair path and engine type are sent as
            // four plain input parameters. The procedure's bool result is returned as is.
            string ProcedureName = "返修上线_返修工位及返修路径_增加";
            SqlParameter[] pars = new SqlParameter[4];
            pars[0] = new SqlParameter("@总成编号", engineID);
            pars[1] = new SqlParameter("@返修状态", RepairStatus);
            pars[2] = new SqlParameter("@返修路径", RepairMethod);
            pars[3] = new SqlParameter("@发动机型号", engineType);
            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(ProcedureName, ref pars);
        }
        
        #region 装配数据表


        #region 返修工位 主表
        public static bool AssemblyPartTraceMainTableRepairInsert_OnlySqlServer(string orderForm, string engineNumber, string engineTraceCode, string opName, string operatorCode,
            string reasonCode, string reason, string repareContent, string operationTime)
        {

            // operationTime is written as quoted, escaped text, so its format must be one the 操作时间
            // column can convert. The method always inserts and never checks for an open row
            // first.
            string sqlstring = "INSERT INTO [MES_装配数据_零部件追溯_返修工位_数据主表] (订单号,发动机号,追踪代码,工位号,人员代码, 返修原因代码, 返修原因内容, 返修内容,操作时间) VALUES ('" + EscapeSqlText(orderForm) + "','" + EscapeSqlText(engineNumber) + "','" + EscapeSqlText(engineTraceCode) + "','" + EscapeSqlText(opName) + "','" + EscapeSqlText(operatorCode) + "','" + EscapeSqlText(reasonCode) + "','" + EscapeSqlText(reason) + "','" + EscapeSqlText(repareContent) + "','" + EscapeSqlText(operationTime) + "') ";

            return DataLinkMesWork.DataAccess.ExecuteSQL(sqlstring);

        }
        #region 扫描物料时查询最后一次修改内容
        public static bool AssemblyPartTraceTableRepairSelect(string engineTraceCode, string opName, out DataTable dt)
        {
            dt = null;
            // Returns only rows still open (返修状态 = 0) for this trace code and station. dt stays
            // null unless ExecuteDataTable assigns it.
            string sql = "SELECT 返修原因代码,返修内容 FROM [MES_装配数据_零部件追溯_返修工位_数据主表]  where 追踪代码='" + EscapeSqlText(engineTraceCode) + "' and 工位号 = '" + EscapeSqlText(opName) + "' and 返修状态 = 0";
            return DataLinkMesWork.DataAccess.ExecuteDataTable(sql, out dt);
        }
        #endregion
        #region 返修完成
        public static bool AssemblyPartTraceTableRepairIsSave(string orderForm, string engineTraceCode, string opName)
        {
            string sqlstring;
            // i starts at 0, and the count written by ExecuteOutNum decides the answer: 0 gives
            // false, and any positive count gives true.
            int i = 0;
            sqlstring = "SELECT COUNT (*) FROM [MES_装配数据_零部件追溯_返修工位_数据主表]  where 追踪代码='" + EscapeSqlText(engineTraceCode) + "' and 工位号 = '" + EscapeSqlText(opName) + "' and 返修状态 = 0";
            DataLinkMesWork.DataAccess.ExecuteOutNum(sqlstring, out i);
            if (i == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        #endregion

        public static bool AssemblyPartTraceMainTableRepairInsert(string orderForm, string engineNumber, string engineTraceCode, string opName, string operatorCode,
             string reasonCode, string reason, string repareContent)
        {
            // The insert leaves 返修状态 and 操作时间 to the table. Unlike
            // AssemblyPartTraceMainTableRepairInsert_OnlySqlServer, this overload takes no time
            // argument.
            string sqlstring = "INSERT INTO [MES_装配数据_零部件追溯_返修工位_数据主表] (订单号,发动机号,追踪代码,工位号,人员代码, 返修原因代码, 返修原因内容, 返修内容) VALUES ('" + EscapeSqlText(orderForm) + "','" + EscapeSqlText(engineNumber) + "','" + EscapeSqlText(engineTraceCode) + "','" + EscapeSqlText(opName) + "','" + EscapeSqlText(operatorCode) + "','" + EscapeSqlText(reasonCode) + "','" + EscapeSqlText(reason) + "','" + EscapeSqlText(repareContent) + "') ";

            // The update changes every open row for this trace code and station, not just one.
            // With two open rows, both get the new operator, reason and content.
            string sqlstring2 = "UPDATE [MES_装配数据_零部件追溯_返修工位_数据主表] SET 人员代码 ='" + EscapeSqlText(operatorCode) + "', 返修原因代码 ='" + EscapeSqlText(reasonCode) + "', 返修原因内容 ='" + EscapeSqlText(reason) + "', 返修内容 ='" + EscapeSqlText(repareContent) + "' where 追踪代码='" + EscapeSqlText(engineTraceCode) + "' and 工位号 = '" + EscapeSqlText(opName) + "' and 返修状态 = 0";
            string sqlstring1 = "SELECT COUNT (*) FROM [MES_装配数据_零部件追溯_返修工位_数据主表]  where 追踪代码='" + EscapeSqlText(engineTraceCode) + "' and 工位号 = '" + EscapeSqlText(opName) + "' and 返修状态 = 0";
            int i = 0;
            // The open-row count picks the path: a count of 0 inserts a new main row, and a count
            // of 1 or more updates the existing ones.
            DataLinkMesWork.DataAccess.ExecuteOutNum(sqlstring1, out i);
            if (i == 0)
            {
                return DataLinkMesWork.DataAccess.ExecuteSQL(sqlstring);
            }
            else
            {
                return DataLinkMesWork.DataAccess.ExecuteSQL(sqlstring2);
            }
        }



        #endregion

        #region 返修

        public static void VerifyAssemblyPartTableRepairInsert(DataTable dt)
        {
        }

        #endregion

        #endregion

    }
}
