/*
 * Static helpers that read and write MES quality data in SQL Server through DataAccess, as part of
 * the partial class BaseDataSystemMES. The first group builds SELECT text against MES_基本变量_原始数据
 * and returns the filled DataTable directly. Station names are put into that text only after
 * EscapeSqlText has processed them. The second group wraps stored procedures: each method fills a
 * SqlParameter array and passes it by ref to DataAccess.ExecuteStoredProcedure. When the call
 * succeeds, the method reads any output values back from that same array. Most return a bool;
 * several of the table-returning ones are true only when the procedure yields exactly one row.
 */
using DataLinkMesWork;
using System;
using System.Data;
using System.Data.SqlClient;

namespace bizFacade
{
    /// <summary>
    /// BaseDataMES,基础数据类
    /// </summary>
    public partial class BaseDataSystemMES
    {
        #region BaseData_tagTable_QualityData_Item_B5A 数据库基础表查询
        /// <summary>
        /// SQL 字符串常量转义
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            // Doubles each single quote so the value cannot close the surrounding '...' literal;
            // for example OP'10 becomes OP''10. A null value becomes an empty string rather than
            // throwing.
            return (value ?? string.Empty).Replace("'", "''");
        }

        /// <summary>
        /// 查询 测量数据合格项目 --ALL
        /// </summary>
        /// <returns></returns>
        public static DataTable BaseData_tagTable_QualityData_Item_B5A()
        {
            // Left unassigned here because DataAccess.ExecuteDataTable fills it through its out
            // parameter, and that table is returned as is.
            DataTable dt;
            // The constant "0 as TagValue" adds a TagValue column set to zero in every row; it is
            // not read from the table. The parentheses around the OR list matter: without them
            // SQL's AND-before-OR precedence would apply TagID <> 0 and 是否启用 = 1 to only one type
            // code. This no-argument overload accepts 13 type codes (9, 10, 11, 80, 101, 102, 78,
            // 79, 41, 51, 8, 21, 105), more than the opName overload below.
            string sqlStr = "SELECT [TagID]"          
                            + "   , 0 as TagValue,[TagName],[工位号],[数据来源],[TagTypeID]"
                            + "   ,[TagLong],[列位置],[测量位置],[变量类型代码],[测量项目]"
                            + "   ,[TagAdr],[TagAdrDemo],[变量特点],[变量排序] "                     
                            + "  FROM [MES_基本变量_原始数据] "
                            + "  where (TagID <> 0 )  "
                            + "and   ((变量类型代码 = 9)  "
                            + "  or (变量类型代码 = 10)  "
                            + "  or (变量类型代码 = 11)  "
                            + "  or (变量类型代码 = 80)  "
                            + " or (变量类型代码 = 101) " //测试OK时，测试完成
                            + " or (变量类型代码 = 102) " //测试NG时，测试完成
                            + " or (变量类型代码 = 78) "
                            + " or (变量类型代码 = 79) "
                            + " or (变量类型代码 = 41) "
                            + " or (变量类型代码 = 51) "
                            + " or (变量类型代码 = 8) "
                            + " or (变量类型代码 = 21) "
                            + " or (变量类型代码 = 105))" //智能检测设备
                            + "  and (是否启用 = 1)";


            // Returns whatever table DataAccess produced; this method adds no check on the row
            // count or on a failed query.
            DataAccess.ExecuteDataTable(sqlStr, out dt);
            return dt;
        }
        /// <summary>
        /// 查询 测量数据合格项目 --ALL
        /// </summary>
        /// <returns></returns>
        public static DataTable BaseData_tagTable_QualityData_OpName_B5A()
        {
            DataTable dt;

            // DISTINCT gives one row per station, with the same station value returned twice,
            // under the names 工位代码 and 工位号. The range 19 to 24 is inclusive. Unlike the opName
            // overload, this one also requires 变量特点 = 1001.
            string sqlStr = "SELECT distinct 工位号 as 工位代码,[工位号]  "
                            + "  FROM [MES_基本变量_原始数据]  "
                            + " where ((变量类型代码 >= 19 and 变量类型代码 <= 24)  "
                            + "or (变量类型代码 = 101) " //测试OK时，测试完成
                            + "or (变量类型代码 = 102))"  //测试NG时，测试完成
                            + " and (是否启用 = 1) "
                            + "and (变量特点=1001)";
            DataAccess.ExecuteDataTable(sqlStr, out dt);
            return dt;
        }
        /// <summary>
        /// 查询 测量数据合格项目 --ALL
        /// </summary>
        /// <returns></returns>
        public static DataTable BaseData_tagTable_QualityData_Read_CF_MIS_B5A()
        {
            DataTable dt;

            // Selects only enabled tags of type code 19 with 变量特点 = 1001. The columns match those
            // of the Item query, including the constant TagValue of 0.
            string sqlStr = "SELECT [TagID],0 as TagValue, "
                            + "  [TagName],[工位号],[数据来源],[TagTypeID],[TagLong],[列位置],[测量位置],[变量类型代码],"
                            + " [测量项目],[TagAdr],[TagAdrDemo],[变量特点],[变量排序]  "
                            + "   FROM MES_基本变量_原始数据"
                            + " where 变量类型代码 = 19 "
                            + " and 是否启用 = 1 "
                            + "and (变量特点=1001 )" ;

            DataAccess.ExecuteDataTable(sqlStr, out dt);
            return dt;
        }
        /// <summary>
        /// 查询 测量数据合格项目 --ALL
        /// </summary>
        /// <returns></returns>
        public static DataTable BaseData_tagTable_QualityData_Write_CF_B5A()
        {
            DataTable dt;

            // Type code 20 counterpart of the Read_CF_MIS query, with the same enabled and 变量特点 =
            // 1001 filters and the same column list.
            string sqlStr = "SELECT [TagID],0 as TagValue,"
                            + " [TagName],[工位号],[数据来源],[TagTypeID],[TagLong],[列位置],[测量位置],[变量类型代码],"
                            + "[测量项目],[TagAdr],[TagAdrDemo],[变量特点],[变量排序]"
                            + "  FROM [MES_基本变量_原始数据] where 变量类型代码 = 20"
                            + " and  是否启用 = 1 "
                            + "and (变量特点=1001) ";

            DataAccess.ExecuteDataTable(sqlStr, out dt);
            return dt;
        }

        /// <summary>
        /// 查询 测量数据合格项目 --opName
        /// </summary>
        /// <returns></returns>
        public static DataTable BaseData_tagTable_QualityData_Item_B5A(String opName)
        {
            DataTable dt;
            // Station-filtered form of the Item query. Its OR list holds only type codes 9, 10,
            // 11, 101, 102 and 105, so it is not the all-stations query narrowed to one station.
            // opName passes through EscapeSqlText before being spliced in as a quoted literal.
            string sqlStr = "SELECT [TagID]"
                          + "   , 0 as TagValue,[TagName],[工位号],[数据来源],[TagTypeID]"
                          + "   ,[TagLong],[列位置],[测量位置],[变量类型代码],[测量项目]"
                          + "   ,[TagAdr],[TagAdrDemo],[变量特点],[变量排序] "
                          + "  FROM [MES_基本变量_原始数据] "
                          + "  where (TagID <> 0 )  "
                          + "and   ((变量类型代码 = 9)  "
                          + "  or (变量类型代码 = 10)  "
                          + "  or (变量类型代码 = 11)  "                        
                          + " or (变量类型代码 = 101) " //测试OK时，测试完成
                          + " or (变量类型代码 = 102) " //测试NG时，测试完成                         
                          + " or (变量类型代码 = 105))" //智能检测设备
                          + "and (是否启用 = 1) and (工位号 = '" + EscapeSqlText(opName) + "')";
            
            DataAccess.ExecuteDataTable(sqlStr, out dt);
            return dt;
        }

        /// <summary>
        /// 查询 测量数据合格项目 --opName
        /// </summary>
        /// <returns></returns>
        public static DataTable BaseData_tagTable_QualityData_OpName_B5A(String opName)
        {
            DataTable dt;

            // Same DISTINCT station query as the no-argument overload, but limited to one station
            // and without the 变量特点 = 1001 condition. The result therefore has one row when the
            // station has any matching enabled tag, and none otherwise.
            string sqlStr = "SELECT distinct 工位号 as 工位代码,[工位号]  "
                            + "  FROM [MES_基本变量_原始数据]  "
                            + " where ((变量类型代码 >= 19 and 变量类型代码 <= 24)  "
                            + "or (变量类型代码 = 101) " //测试OK时，测试完成
                            + "or (变量类型代码 = 102)) "  //测试NG时，测试完成
                            + "and (是否启用 = 1) "
                            + "and 工位号 = '" + EscapeSqlText(opName) + "'";

            DataAccess.ExecuteDataTable(sqlStr, out dt);
            return dt;
        }
        /// <summary>
        /// 查询 测量数据合格项目 --opName
        /// </summary>
        /// <returns></returns>
        public static DataTable BaseData_tagTable_QualityData_Read_CF_MIS_B5A(String opName)
        {
            DataTable dt;

            // Type code 19 tags for one station. This overload drops the 变量特点 = 1001 filter that
            // the no-argument version applies.
            string sqlStr = "SELECT [TagID],0 as TagValue, "
                            + "  [TagName],[工位号],[数据来源],[TagTypeID],[TagLong],[列位置],[测量位置],[变量类型代码],"
                            + " [测量项目],[TagAdr],[TagAdrDemo],[变量特点],[变量排序]  "
                            + "   FROM MES_基本变量_原始数据"
                            + " where 变量类型代码 = 19 "
                            + " and 是否启用 = 1 "
                            + "and 工位号 = '" + EscapeSqlText(opName) + "'";

            DataAccess.ExecuteDataTable(sqlStr, out dt);
            return dt;
        }
        /// <summary>
        /// 查询 测量数据合格项目 --opName
        /// </summary>
        /// <returns></returns>
        public static DataTable BaseData_tagTable_QualityData_Write_CF_B5A(String opName)
        {
            DataTable dt;

            // Type code 20 tags for one station, again without the 变量特点 filter of the no-argument
            // version.
            string sqlStr = "SELECT [TagID],0 as TagValue,"
                            + " [TagName],[工位号],[数据来源],[TagTypeID],[TagLong],[列位置],[测量位置],[变量类型代码],"
                            + "[测量项目],[TagAdr],[TagAdrDemo],[变量特点],[变量排序]"
                            + "  FROM [MES_基本变量_原始数据] where 变量类型代码 = 20"
                            + " and  是否启用 = 1 "
                            + "and 工位号 = '" + EscapeSqlText(opName) + "'";

            DataAccess.ExecuteDataTable(sqlStr, out dt);
            return dt;
        }



        #endregion

        #region BaseData_QualityData_B5A_IsGoodBad_select 数据库基础表查询
        /// <summary>
        /// 查询 不合格个数
        /// </summary>
        /// <param name="EngineID">发动机号</param>
        /// <param name="OPName">工位号</param>
        /// <returns></returns>
        public static bool BaseData_QualityData_B5A_IsGoodBad_select(String EngineID, String OPName, out int Count_NG)
        {
            // An out parameter must be assigned on every path, so Count_NG stays 0 when the
            // procedure call fails and the method returns false.
            Count_NG = 0;
            string storedProcedureName = "测量数据合格_合格标志_查询";
            //Sql server 存储过程参数
            SqlParameter[] para = new SqlParameter[3];

            para[0] = new SqlParameter("@发动机号", EngineID);
            para[1] = new SqlParameter("@工位号", OPName);
            // Count_NG is an int variable, not a constant, so this uses the (name, object)
            // constructor and gives the parameter an integer type before it is marked as Output.
            para[2] = new SqlParameter("@不合格数", Count_NG);
            para[2].Direction = ParameterDirection.Output; //返回不合格数
        
            if (DataAccess.ExecuteStoredProcedure(storedProcedureName, ref para))
            {
              
                // The output comes back in the same array passed by ref. It is turned into text
                // and parsed, so a returned 3 becomes "3" and then 3. The procedure must set a
                // number here, because a database null would give an empty string that
                // Convert.ToInt32 cannot parse.
                Count_NG = Convert.ToInt32(para[2].Value.ToString()); //更新不合格数
                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// 禁用 测量数据合格索引
        /// </summary>
        /// <param name="engineID">发动机号</param>
        /// <param name="opName">工位号</param>
        /// <returns></returns>
        public static bool BaseData_tagTable_QualityData_B5A_UnUsing(String engineID, String opName)
        {

            // Passes the engine number as @EngineID; the method reports only whether the procedure
            // call succeeded and reads nothing back.
            string storedProcedureName = "测量数据合格索引_禁用";
            //Sql server 存储过程参数
            SqlParameter[] para = new SqlParameter[2];

            para[0] = new SqlParameter("@EngineID", engineID);
            para[1] = new SqlParameter("@工位号", opName);
            if (DataAccess.ExecuteStoredProcedure(storedProcedureName, ref para))
            {

                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Same two inputs as the UnUsing method above, sent to a different procedure. True means
        /// only that DataAccess ran the procedure, not that any row was affected.
        /// </summary>
        public static bool BaseData_tagTable_QualityData_B5A_SubTable_Delete(String engineID, String opName)
        {

            string storedProcedureName = "测量数据合格索引_分线数据_删除";
            //Sql server 存储过程参数
            SqlParameter[] para = new SqlParameter[2];

            para[0] = new SqlParameter("@EngineID", engineID);
            para[1] = new SqlParameter("@工位号", opName);
            if (DataAccess.ExecuteStoredProcedure(storedProcedureName, ref para))
            {

                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// 增加 测量数据合格（列位置）
        /// </summary>
        /// <param name="engineID">发动机号</param>
        /// <param name="opName">工位号</param>
        /// <returns></returns>
        public static bool BaseData_tagTable_QualityData_B5A_Insert(int engineTypeID, String engineType, String engineID, string tagValue, int isGoodBad, String opName, String partPallet, int shiftID, int orderBy,int tagID_CF)
        {

            // This overload takes ten arguments, so callers reach it rather than the nine-argument
            // one that follows. It sends shiftID as @列位置 and orderBy as @变量排序 in place of a single
            // @TagID.
            string storedProcedureName = "测量数据合格_手动拧紧_列位置_增加";
            //Sql server 存储过程参数
            SqlParameter[] para = new SqlParameter[10];

            // The array order is not significant to SqlClient, which binds stored procedure
            // parameters by name; the names must match the procedure's declared parameters
            // exactly.
            para[0] = new SqlParameter("@EngineTypeID", engineTypeID);
            para[1] = new SqlParameter("@EngineType", engineType);
            para[2] = new SqlParameter("@EngineID", engineID);
            para[3] = new SqlParameter("@TagValue", tagValue);
            para[4] = new SqlParameter("@合格标志", isGoodBad);
            para[5] = new SqlParameter("@工位号", opName);
            para[6] = new SqlParameter("@托盘编号", partPallet);
            para[7] = new SqlParameter("@列位置", shiftID);
            para[8] = new SqlParameter("@变量排序", orderBy);
            para[9] = new SqlParameter("@TagID_CF", tagID_CF);

            if (DataAccess.ExecuteStoredProcedure(storedProcedureName, ref para))
            {
               
                return true;
            }
            else
                return false;
        }


        /// <summary>
        /// 增加 测量数据合格
        /// </summary>
        /// <param name="engineID">发动机号</param>
        /// <param name="opName">工位号</param>
        /// <returns></returns>
        public static bool BaseData_tagTable_QualityData_B5A_Insert(int engineTypeID, String engineType, String engineID, string tagValue, int isGoodBad, String opName, String partPallet, int tagID,int tagID_CF)
        {

            // Nine-argument overload: the same first seven values as the one above, then @TagID
            // and @TagID_CF. tagValue travels as a string and isGoodBad as an int.
            string storedProcedureName = "测量数据合格_手动拧紧_增加";
            //Sql server 存储过程参数
            SqlParameter[] para = new SqlParameter[9];

            para[0] = new SqlParameter("@EngineTypeID", engineTypeID);
            para[1] = new SqlParameter("@EngineType", engineType);
            para[2] = new SqlParameter("@EngineID", engineID);
            para[3] = new SqlParameter("@TagValue", tagValue);
            para[4] = new SqlParameter("@合格标志", isGoodBad);
            para[5] = new SqlParameter("@工位号", opName);
            para[6] = new SqlParameter("@托盘编号", partPallet);
            para[7] = new SqlParameter("@TagID", tagID);
            para[8] = new SqlParameter("@TagID_CF", tagID_CF);
            if (DataAccess.ExecuteStoredProcedure(storedProcedureName, ref para))
            {

                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// 增加 测量数据合格（物料检测）
        /// </summary>
        /// <param name="engineID">发动机号</param>
        /// <param name="opName">工位号</param>
        /// <returns></returns>
        public static bool BaseData_tagTable_QualityData_B5A_Insert_MaterialTest(int engineTypeID, String engineType, String engineID, string tagValue, int isGoodBad, String opName, String partPallet, int tagID,int tagID_CF)
        {

            // Sends exactly the same nine parameters as the Insert overload above; only the target
            // procedure differs.
            string storedProcedureName = "测量数据合格_增加_物料检测";
            //Sql server 存储过程参数
            SqlParameter[] para = new SqlParameter[9];

            para[0] = new SqlParameter("@EngineTypeID", engineTypeID);
            para[1] = new SqlParameter("@EngineType", engineType);
            para[2] = new SqlParameter("@EngineID", engineID);
            para[3] = new SqlParameter("@TagValue", tagValue);
            para[4] = new SqlParameter("@合格标志", isGoodBad);
            para[5] = new SqlParameter("@工位号", opName);
            para[6] = new SqlParameter("@托盘编号", partPallet);
            para[7] = new SqlParameter("@TagID", tagID);
            para[8] = new SqlParameter("@TagID_CF", tagID_CF);
            if (DataAccess.ExecuteStoredProcedure(storedProcedureName, ref para))
            {

                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// 侧整发动机合格标志增加
        /// </summary>
        /// <param name="opName">工位号</param>
        /// <param name="EngineID">发动机号</param>
        /// <returns></returns>
        public static bool BaseData_tagTable_Engine_IsOK_Insert(String opName, String EngineID, int isOK)
        {

            // Writes one overall pass flag for an engine at a station. isOK is passed through
            // unchanged, and no value is read back.
            string storedProcedureName = "电子看板_发动机号_总合格标志_增加";
            //Sql server 存储过程参数
            SqlParameter[] para = new SqlParameter[3];

            para[0] = new SqlParameter("@工位号", opName);
            para[1] = new SqlParameter("@发动机号", EngineID);
            para[2] = new SqlParameter("@合格标志", isOK);

            if (DataAccess.ExecuteStoredProcedure(storedProcedureName, ref para))
            {
                return true;

            }
            else
                return false;
        }

        /// <summary>
        /// 侧整发动机合格标志修改
        /// </summary>
        /// <param name="opName"></param>
        /// <param name="EngineID"></param>
        /// <param name="isOK"></param>
        /// <returns></returns>
        public static bool BaseData_tagTable_QualityData_B5A_IsOK_update(String opName, String EngineID, int isOK)
        {

            // Same three parameters as the insert above, sent to an update procedure. Whether a
            // missing row is created or ignored is decided by the procedure.
            string storedProcedureName = "电子看板_测量数据合格索引_合格标志_修改";
            //Sql server 存储过程参数
            SqlParameter[] para = new SqlParameter[3];

            para[0] = new SqlParameter("@工位号", opName);
            para[1] = new SqlParameter("@发动机号", EngineID);
            para[2] = new SqlParameter("@合格标志", isOK);

            if (DataAccess.ExecuteStoredProcedure(storedProcedureName, ref para))
            {
                return true;

            }
            else
                return false;
        }
        /// <summary>
        /// 侧整发动机合格标志查询
        /// </summary>
        /// <param name="opName">工位号</param>
        /// <param name="EngineID">发动机号</param>
        /// <returns></returns>
        public static bool BaseData_tagTable_Engine_IsOK_Select(String opName, String EngineID, out int isOK)
        {
            // Preset to 1 so the out value is defined even on failure. A caller that ignores the
            // false return would therefore see 1, so the return value must be checked first.
            isOK = 1;

            string storedProcedureName = "电子看板_发动机号_总合格标志_查询";
            //Sql server 存储过程参数
            SqlParameter[] para = new SqlParameter[3];

            para[0] = new SqlParameter("@工位号", opName);
            para[1] = new SqlParameter("@发动机号", EngineID);
            para[2] = new SqlParameter("@合格标志", isOK);
            para[2].Direction = ParameterDirection.Output;

            if (DataAccess.ExecuteStoredProcedure(storedProcedureName, ref para))
            {
                // Overwrites the preset 1 with the procedure's output. This uses the same
                // text-then-parse conversion as the NG count, so the output must be numeric.
                isOK = Convert.ToInt32(para[2].Value.ToString());               

                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// 侧整发动机返修前数据检测
        /// </summary>
        /// <param name="EngineID"></param>
        /// <param name="isOK_M"></param>
        /// <param name="isOK_S"></param>
        /// <returns></returns>
        public static bool TestData_EngineRework_IsOK_Select(String EngineID, out int isOK_M, out int isOK_S)
        {
            // Both flags default to 1 and remain 1 when the call fails. Both parameters are
            // output-only and are read back only on success.
            isOK_M = 1;
            isOK_S = 1;
            string storedProcedureName = "测量数据合格_发动机返修前数据_合格标志_查询";
            //Sql server 存储过程参数
            SqlParameter[] para = new SqlParameter[3];

            para[0] = new SqlParameter("@发动机号", EngineID);
            para[1] = new SqlParameter("@合格标志_M", isOK_M);
            para[2] = new SqlParameter("@合格标志_S", isOK_S);
            para[1].Direction = ParameterDirection.Output;
            para[2].Direction = ParameterDirection.Output;
            if (DataAccess.ExecuteStoredProcedure(storedProcedureName, ref para))
            {
                // The two flags are read independently from positions 1 and 2 of the returned
                // array, so keep the indexes in step with the array built above.
                isOK_M = Convert.ToInt32(para[1].Value.ToString());
                isOK_S = Convert.ToInt32(para[2].Value.ToString());

                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// 侧整不合格发动机查询
        /// </summary>
        /// <param name="opName"></param>
        /// <param name="EngineID"></param>
        /// <returns></returns>
        public static bool BaseData_tagTable_Engine_IsNG_Select(String opName, String EngineID, out DataTable dt)
        {

            // Looks up a release record for one station and engine; the rows arrive through the
            // out table.
            string storedProcedureName = "电子看板_发动机号_不合格放行_查询";
            //Sql server 存储过程参数
            SqlParameter[] para = new SqlParameter[2];

            para[0] = new SqlParameter("@工位号", opName);
            para[1] = new SqlParameter("@发动机号", EngineID);


            if (DataAccess.ExecuteStoredProcedure(storedProcedureName, ref para, out dt))
            {
                if (dt != null)
                {
                    // True only when the procedure returns exactly one row. Zero rows, two or more
                    // rows, or a null table all give false, while dt still reaches the caller; a
                    // failed call gives false as well.
                    if (dt.Rows.Count == 1)
                        return true;
                }
                return false;

            }
            else
                return false;
        }
        /// <summary>
        /// 侧整不合格发动机增加
        /// </summary>
        /// <param name="opName"></param>
        /// <param name="EngineID"></param>
        /// <returns></returns>
        public static bool BaseData_tagTable_Engine_IsNG_Insert(String opName, String EngineID, String worker, string text)
        {

            // Records who released an NG engine and why; worker and text are sent unchanged as
            // strings.
            string storedProcedureName = "电子看板_发动机号_不合格放行_增加";
            //Sql server 存储过程参数
            SqlParameter[] para = new SqlParameter[4];

            para[0] = new SqlParameter("@工位号", opName);
            para[1] = new SqlParameter("@发动机号", EngineID);
            para[2] = new SqlParameter("@操作者编号", worker);
            para[3] = new SqlParameter("@不合格原因", text);


            if (DataAccess.ExecuteStoredProcedure(storedProcedureName, ref para))
            {
                return true;

            }
            else
                return false;
        }

        /// <summary>
        /// 侧整不合格发动机字典主键删除
        /// </summary>
        /// <param name="opName"></param>
        /// <param name="EngineID"></param>
        /// <returns></returns>
        public static bool BaseData_tagTable_Engine_IsNG_Delete(String opName, String EngineID)
        {

            // Deletes by station and engine number. The result reflects only whether the call
            // succeeded.
            string storedProcedureName = "电子看板_发动机号_不合格放行_删除";
            //Sql server 存储过程参数
            SqlParameter[] para = new SqlParameter[2];

            para[0] = new SqlParameter("@工位号", opName);
            para[1] = new SqlParameter("@发动机号", EngineID);


            if (DataAccess.ExecuteStoredProcedure(storedProcedureName, ref para))
            {
                return true;

            }
            else
                return false;
        }
        

        /// <summary>
        /// Same parameters as the delete above, directed at a separate procedure; no row count or
        /// output is checked.
        /// </summary>
        public static bool BaseData_tagTable_Engine_IsNG_Delete_fenxian_xianshou(String opName, String EngineID)
        {

            string storedProcedureName = "电子看板_发动机号_不合格放行_删除_分线线首";
            //Sql server 存储过程参数
            SqlParameter[] para = new SqlParameter[2];

            para[0] = new SqlParameter("@工位号", opName);
            para[1] = new SqlParameter("@发动机号", EngineID);


            if (DataAccess.ExecuteStoredProcedure(storedProcedureName, ref para))
            {
                
                return true;

            }
            else
                return false;
        }

        /// <summary>
        /// 零件图号生产厂家查询
        /// </summary>
        /// <param name="partDrawCode"></param>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static bool MaterialFactory_Select(String partDrawCode, out DataTable dt)
        {

            // Unlike the one-row lookups, this returns the procedure's own success flag directly.
            // An empty result table still counts as true.
            string storedProcedureName = "电子看板_零件图号_生产厂家_查询";
            //Sql server 存储过程参数
            SqlParameter[] para = new SqlParameter[1];

            para[0] = new SqlParameter("@零件图号", partDrawCode);


            return DataAccess.ExecuteStoredProcedure(storedProcedureName, ref para, out dt);

        }

        /// <summary>
        /// 派工订单信息查询
        /// </summary>
        /// <param name="OrderForm">订单号</param>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static bool Get_DataByOrderForm(String OrderForm, out DataTable dt)
        {

            // Passes the order number and returns DataAccess's result unchanged; dt carries any
            // rows, with no row-count rule applied.
            string storedProcedureName = "派工订单_订单信息_查询";
            //Sql server 存储过程参数
            SqlParameter[] para = new SqlParameter[1];

            para[0] = new SqlParameter("@订单号", OrderForm);


            return DataAccess.ExecuteStoredProcedure(storedProcedureName, ref para, out dt);

        }
      
        /// <summary>
        /// 侧整零件代码记录增加
        /// </summary>
        /// <param name="partDrawCode"></param>
        /// <param name="factory"></param>
        /// <returns></returns>
        public static bool MaterialFactory_Insert(String partDrawCode, string factory)
        {

            // Inserts a drawing-number and manufacturer pair. Duplicate handling, if any, is left
            // to the procedure.
            string storedProcedureName = "电子看板_零件图号_生产厂家_增加";
            //Sql server 存储过程参数
            SqlParameter[] para = new SqlParameter[2];

            para[0] = new SqlParameter("@零件图号", partDrawCode);
            para[1] = new SqlParameter("@生产厂家", factory);

            return DataAccess.ExecuteStoredProcedure(storedProcedureName, ref para);


        }
        /// <summary>
        /// 侧整零件代码记录修改
        /// </summary>
        /// <param name="factoryCode"></param>
        /// <param name="partDrawCode"></param>
        /// <param name="factory"></param>
        /// <returns></returns>
        public static bool MaterialFactory_Update(int factoryCode, String partDrawCode, string factory)
        {

            string storedProcedureName = "电子看板_零件图号_生产厂家_修改";
            //Sql server 存储过程参数
            SqlParameter[] para = new SqlParameter[3];

            // factoryCode identifies the record to change; the drawing number and manufacturer are
            // the new values sent with it.
            para[0] = new SqlParameter("@厂家代码", factoryCode);
            para[1] = new SqlParameter("@零件图号", partDrawCode);
            para[2] = new SqlParameter("@生产厂家", factory);

            return DataAccess.ExecuteStoredProcedure(storedProcedureName, ref para);


        }
        /// <summary>
        /// 侧整零件代码记录删除
        /// </summary>
        /// <param name="factoryCode"></param>
        /// <returns></returns>
        public static bool MaterialFactory_Delete( int factoryCode)
        {

            // Deletion is keyed only on the integer @厂家代码.
            string storedProcedureName = "电子看板_零件图号_生产厂家_删除";
            //Sql server 存储过程参数
            SqlParameter[] para = new SqlParameter[1];

            para[0] = new SqlParameter("@厂家代码", factoryCode);

            return DataAccess.ExecuteStoredProcedure(storedProcedureName, ref para);


        }

        /// <summary>
        /// 侧整发动机号下线汇总表
        /// </summary>
        /// <param name="EngineID"></param>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static bool BaseData_tagTable_Engine_IsNG_PartUnLoad_Select(String EngineID, out DataTable dt)
        {

            string storedProcedureName = "电子看板_发动机号_不合格放行_返修下线_查询";
            //Sql server 存储过程参数
            SqlParameter[] para = new SqlParameter[1];

            para[0] = new SqlParameter("@发动机号", EngineID);


            // Same exactly-one-row rule as the other lookups: any other row count, or a null
            // table, returns false.
            if (DataAccess.ExecuteStoredProcedure(storedProcedureName, ref para, out dt))
            {
                if (dt != null)
                {
                    if (dt.Rows.Count == 1)
                        return true;
                }
                return false;

            }
            else
                return false;
        }
        /// <summary>
        /// Repair发动机号下线汇总表
        /// </summary>
        /// <param name="EngineID"></param>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static bool BaseData_tagTable_Engine_fanxiu_PartUnLoad_Select(String EngineID, out DataTable dt)
        {

            // Single-input lookup by engine number; true only when exactly one row comes back.
            string storedProcedureName = "电子看板_发动机号_返修下线_查询";
            //Sql server 存储过程参数
            SqlParameter[] para = new SqlParameter[1];

            para[0] = new SqlParameter("@发动机号", EngineID);


            if (DataAccess.ExecuteStoredProcedure(storedProcedureName, ref para, out dt))
            {
                if (dt != null)
                {
                    if (dt.Rows.Count == 1)
                        return true;
                }
                return false;

            }
            else
                return false;
        }

        /// <summary>
        /// True only for exactly one row. If a caller needs to know whether the engine has any rows
        /// at all, it must inspect dt, because several rows also yield false.
        /// </summary>
        public static bool BaseData_tagTable_Engine_buhege_PartUnLoad_Select(string EngineID, out DataTable dt)
        {
            string storedProcedureName = "测量数据合格索引_不合格标志_查询";
            //Sql server 存储过程参数
            SqlParameter[] para = new SqlParameter[1];

            para[0] = new SqlParameter("@发动机号", EngineID);


            if (DataAccess.ExecuteStoredProcedure(storedProcedureName, ref para, out dt))
            {
                if (dt != null)
                {
                    if (dt.Rows.Count == 1)
                        return true;
                }
                return false;

            }
            else
                return false;
        }
       
        /// <summary>
        /// Same exactly-one-row pattern as the lookups above, keyed only on the engine number.
        /// </summary>
        public static bool BaseData_Repair_PartUnLoad_Select(String EngineID, out DataTable dt)
        {

            string storedProcedureName = "测量数据合格索引_返修上线信息_查询";
            //Sql server 存储过程参数
            SqlParameter[] para = new SqlParameter[1];

            para[0] = new SqlParameter("@发动机号", EngineID);


            if (DataAccess.ExecuteStoredProcedure(storedProcedureName, ref para, out dt))
            {
                if (dt != null)
                {
                    if (dt.Rows.Count == 1)
                        return true;
                }
                return false;

            }
            else
                return false;
        }
        /// <summary>
        /// 侧整发动机人工合格放行增加 
        /// </summary>
        /// <param name="Opname"></param>
        /// <param name="EngineID"></param>
        /// <param name="Enginetype"></param>
        /// <param name="headernum"></param>
        /// <param name="usernum"></param>
        /// <returns></returns>
        public static bool OKGo_Insert(String Opname, String EngineID, String Enginetype, String headernum, String usernum)
        {

            // Five string inputs that identify the station, engine, model, the foreman number
            // entered and the operator; nothing is read back.
            string storedProcedureName = "电子看板_发动机号_人工合格放行记录_增加数据";
            //Sql server 存储过程参数
            SqlParameter[] para = new SqlParameter[5];

            para[0] = new SqlParameter("@工位号", Opname);
            para[1] = new SqlParameter("@发动机号", EngineID);
            para[2] = new SqlParameter("@机型", Enginetype);
            para[3] = new SqlParameter("@输入领班号", headernum);
            para[4] = new SqlParameter("@操作者编号", usernum);
            if (DataAccess.ExecuteStoredProcedure(storedProcedureName, ref para))
            {

                return true;
            }
            else
                return false;
        }

        //显示测量数据 工位号
        public static bool BaseData_tagTable_Engine_ShowOpname(String EngineID,int LineType, out DataTable dt)
        {

            // LineType is sent as an int under @固定条形码扫描枪. The method is true only when the
            // procedure returns exactly one row.
            string storedProcedureName = "显示测量数据_工位号";
            //Sql server 存储过程参数
            SqlParameter[] para = new SqlParameter[2];

            para[0] = new SqlParameter("@发动机号", EngineID);
            para[1] = new SqlParameter("@固定条形码扫描枪", LineType);


            if (DataAccess.ExecuteStoredProcedure(storedProcedureName, ref para, out dt))
            {
                if (dt != null)
                {
                    if (dt.Rows.Count == 1)
                        return true;
                }
                return false;

            }
            else
                return false;
        }

        //显示测量数据
        public static bool BaseData_tagTable_Engine_ShowOpname_Data(String EngineID, String OpName,out DataTable dt)
        {

            // Station-data lookup for one engine and station; as above, anything other than one
            // row returns false even though dt is filled.
            string storedProcedureName = "显示测量数据_工位数据";
            //Sql server 存储过程参数
            SqlParameter[] para = new SqlParameter[2];

            para[0] = new SqlParameter("@发动机号", EngineID);
            para[1] = new SqlParameter("@工位号", OpName);


            if (DataAccess.ExecuteStoredProcedure(storedProcedureName, ref para, out dt))
            {
                if (dt != null)
                {
                    if (dt.Rows.Count == 1)
                        return true;
                }
                return false;

            }
            else
                return false;
        }

        /// <summary>
        /// 显示测量数据
        /// </summary>
        /// <param name="EngineID"></param>
        /// <param name="OpName"></param>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static bool BaseData_tagTable_Engine_ShowOpname_Data_SubLine(String EngineID, String OpName, out DataTable dt)
        {

            // Same inputs and one-row rule as the previous method, against the sub-line variant of
            // the procedure.
            string storedProcedureName = "显示测量数据_工位数据_分线数据";
            //Sql server 存储过程参数
            SqlParameter[] para = new SqlParameter[2];

            para[0] = new SqlParameter("@发动机号", EngineID);
            para[1] = new SqlParameter("@工位号", OpName);


            if (DataAccess.ExecuteStoredProcedure(storedProcedureName, ref para, out dt))
            {
                if (dt != null)
                {
                    if (dt.Rows.Count == 1)
                        return true;
                }
                return false;

            }
            else
                return false;
        }
        /// <summary>
        /// Sub-line counterpart of ShowOpname, with the same int LineType parameter and the same
        /// exactly-one-row rule.
        /// </summary>
        public static bool BaseData_tagTable_Engine_ShowOpname_SubLine(String EngineID, int LineType, out DataTable dt)
        {

            string storedProcedureName = "显示测量数据_工位号_分线";
            //Sql server 存储过程参数
            SqlParameter[] para = new SqlParameter[2];

            para[0] = new SqlParameter("@发动机号", EngineID);
            para[1] = new SqlParameter("@固定条形码扫描枪", LineType);


            if (DataAccess.ExecuteStoredProcedure(storedProcedureName, ref para, out dt))
            {
                if (dt != null)
                {
                    if (dt.Rows.Count == 1)
                        return true;
                }
                return false;

            }
            else
                return false;
        }
        /// <summary>
        /// 侧整分线工作站合格标志删除
        /// </summary>
        /// <param name="EngineID"></param>
        /// <param name="OpName"></param>
        /// <returns></returns>
        public static bool BaseData_tagTable_Engine_SubLine_DataDelete(String EngineID, String OpName)
        {

            // The station value goes to @工位号_分线 rather than @工位号, so the name must match that
            // procedure's parameter.
            string storedProcedureName = "电子看板_发动机号_线首工位_分线删除数据_根据发动机号";
            //Sql server 存储过程参数
            SqlParameter[] para = new SqlParameter[2];

            para[0] = new SqlParameter("@发动机号", EngineID);
            para[1] = new SqlParameter("@工位号_分线", OpName);


            if (DataAccess.ExecuteStoredProcedure(storedProcedureName, ref para))
            {
                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// 删除 变速器总成称重数据
        /// </summary>
        /// <param name="engineID">发动机号</param>
        /// <returns></returns>
        public static bool BaseData_tagTable_QualityData_B5A_Weight_Delete(String engineID)
        {
            // Deletes by engine number alone; every other input is left to the procedure.
            string storedProcedureName = "测量数据合格_变速器总成称重_根据发动机号_删除";
            //Sql server 存储过程参数
            SqlParameter[] para = new SqlParameter[1];

            para[0] = new SqlParameter("@发动机号", engineID);
          
            if (DataAccess.ExecuteStoredProcedure(storedProcedureName, ref para))
            {
                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// OP3100 不合格数量检测，无不合格时返回 true
        /// </summary>
        /// <param name="EngineID"></param>
        /// <returns></returns>
        public static bool TestData_EngineRework_IsOK_Select_OP3100(String EngineID)
        {
            // Starting at 1 makes the integer type of the output parameter explicit. The value
            // that decides the result is the one the procedure writes back.
            int CountNum = 1;
            string storedProcedureName = "测量数据合格索引_不合格标志_OP3100_查询";
            //Sql server 存储过程参数
            SqlParameter[] para = new SqlParameter[2];

            para[0] = new SqlParameter("@发动机号", EngineID);
            para[1] = new SqlParameter("@数量", CountNum);          
            para[1].Direction = ParameterDirection.Output;           
            if (DataAccess.ExecuteStoredProcedure(storedProcedureName, ref para))
            {
                CountNum = Convert.ToInt32(para[1].Value.ToString());
                // Returns true only when the procedure reports zero; a count of 2 gives false. A
                // failed call also gives false, so callers cannot tell a failure from a nonzero
                // count.
                if (CountNum == 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }

                
            }
            else
                return false;
        }
        /// <summary>
        /// Same three parameters as IsOK_update, sent to the procedure used for the rework station.
        /// </summary>
        public static bool BaseData_tagTable_QualityData_B5A_IsOK_OP3020_update(String opName, String EngineID, int isOK)
        {

            string storedProcedureName = "电子看板_测量数据合格索引_合格标志_返修工位_修改";
            //Sql server 存储过程参数
            SqlParameter[] para = new SqlParameter[3];

            para[0] = new SqlParameter("@工位号", opName);
            para[1] = new SqlParameter("@发动机号", EngineID);
            para[2] = new SqlParameter("@合格标志", isOK);

            if (DataAccess.ExecuteStoredProcedure(storedProcedureName, ref para))
            {
                return true;
                

            }
            else
                return false;
        }
        public static bool BaseData_tagTable_Engine_IsOK_SubLine_Select(String EngineID,int mathType, out int CountNum)
        {
            CountNum = 0;
            string storedProcedureName = "测量数据合格索引_不合格标志_轴齿上线_查询";
            //Sql server 存储过程参数
            SqlParameter[] para = new SqlParameter[3];

            para[0] = new SqlParameter("@发动机号", EngineID);
            para[1] = new SqlParameter("@匹配方式", mathType);
            para[2] = new SqlParameter("@数量", CountNum);
            para[2].Direction = ParameterDirection.Output;
            if (DataAccess.ExecuteStoredProcedure(storedProcedureName, ref para))
            {
                // The method returns true whenever the call succeeds, whatever the count, so
                // callers must compare CountNum themselves.
                CountNum = Convert.ToInt32(para[2].Value.ToString());


                return true;
            }
            else
                return false;
        }
        public static void BaseData_tagTable_Engine_PartUnLoad_Select_OP3100(String EngineID,out DataTable dt)
        {

            string storedProcedureName = "测量数据发动机在线状态_下线工位_OP3100_查询";
            //Sql server 存储过程参数
            SqlParameter[] para = new SqlParameter[1];

            para[0] = new SqlParameter("@发动机号", EngineID);
            // Returns nothing, so results reach the caller only through dt; the success flag from
            // ExecuteStoredProcedure is not passed on.
            DataAccess.ExecuteStoredProcedure(storedProcedureName, ref para, out dt);
          
        }
        /// <summary>
        /// Both DateTime values are sent as parameters, so no date text is built here. The
        /// procedure's filter decides whether the range bounds are inclusive.
        /// </summary>
        public static bool EngineNum_Select(DateTime BeginTime, DateTime EndTime, out DataTable dt)
        {
            
            string storedProcedureName = "电子看板_发动机号_线首工位_查询发动机号";
            //Sql server 存储过程参数
            SqlParameter[] para = new SqlParameter[2];

            para[0] = new SqlParameter("@开始时间", BeginTime);
            para[1] = new SqlParameter("@结束时间", EndTime);


            if (DataAccess.ExecuteStoredProcedure(storedProcedureName, ref para, out dt))
            {
                if (dt != null)
                {
                    // Unlike the exactly-one-row lookups, any count of one or more rows is a
                    // success here. Only an empty or null table, or a failed call, returns false.
                    if (dt.Rows.Count >= 1)
                        return true;
                }
                return false;

               
            }
            else
                return false;
        }
        #endregion
    }

}
