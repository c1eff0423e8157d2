/*
 * Wraps stored-procedure calls for measurement positions, assembly parts, process content,
 * machine-type codes, measurement data and user lists, all sent through
 * DataLinkMesWork.DataAccess. Most methods build an exec command as text, escaping strings with
 * SqlText and passing numbers through SqlNumber. The methods near the end instead pass named
 * SqlParameter values to ExecuteStoredProcedure. Query methods set their out DataTable to null
 * first and let ExecuteDataTable fill it, and no state is kept between calls.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Globalization;


using DataLinkMesWork;
using System.Data.SqlClient;

namespace bizFacade
{
    public class ShaftPosition
    {
        /// <summary>
        /// The text command quotes and escapes opName and appends engineTypeID as a bare integer,
        /// giving for example exec ... 'OP10',3.
        /// </summary>
        public static void ShaftPosition_Select_WorkingStep(string opName, int engineTypeID, out DataTable dt)
        {
            dt = null;
            string sql = "exec 电子看板_工位机型_质量数据测量位置_查询_工作顺序 '" + SqlText(opName) + "'," + engineTypeID.ToString();

            DataLinkMesWork.DataAccess.ExecuteDataTable(sql, out dt);

        }

        public static void ShaftPosition_Select(string opName, int engineTypeID, out DataTable dt)
        {
            dt = null;
            string sql = "exec 电子看板_工位机型_质量数据测量位置_查询 '" + SqlText(opName) + "'," + engineTypeID.ToString();

            DataLinkMesWork.DataAccess.ExecuteDataTable(sql, out dt);

        }

        /// <summary>
        /// engineTypeID arrives as a string and goes through SqlNumber, so "12" is sent bare and
        /// "A1" is sent as 'A1'. A null engineTypeID throws at its ToString call before SqlNumber
        /// is reached.
        /// </summary>
        public static void Material_Select(string opName, string engineTypeID, string engineType, out DataTable dt)
        {
            dt = null;

            string sql = "exec 电子看板_装配零件_查询 '" + SqlText(opName) + "'," + SqlNumber(engineTypeID.ToString()) + ",'" + SqlText(engineType) + "'";

            DataLinkMesWork.DataAccess.ExecuteDataTable(sql, out dt);

        }

        /// <summary>
        /// Calls the same procedure as Material_Select but passes only the station and an integer
        /// type id.
        /// </summary>
        public static void Material_Select_1(string opName, int engineTypeID, out DataTable dt)
        {
            dt = null;

            string sql = "exec 电子看板_装配零件_查询 '" + SqlText(opName) + "'," + engineTypeID.ToString();

            DataLinkMesWork.DataAccess.ExecuteDataTable(sql, out dt);

        }

        public static void Process_Select(string opName, int engineTypeID, out DataTable dt)
        {
            dt = null;

            string sql = "exec 电子看板_工序内容_查询 '" + SqlText(opName) + "'," + engineTypeID.ToString();

            DataLinkMesWork.DataAccess.ExecuteDataTable(sql, out dt);

        }

        public static void Process_Select_NeedDealWith(string opName, int engineTypeID, out DataTable dt)
        {
            dt = null;

            string sql = "exec 电子看板_工序内容_查询_需要处理 '" + SqlText(opName) + "'," + engineTypeID.ToString();

            DataLinkMesWork.DataAccess.ExecuteDataTable(sql, out dt);

        }

        public static void EngineType_Select(out DataTable dt)
        {
            dt = null;
            string sql = "exec MES_基本变量_机型代码_查询";

            DataLinkMesWork.DataAccess.ExecuteDataTable(sql, out dt);

        }

        /// <summary>
        /// 添加测量值
        /// </summary>
        /// <param name="engineTypeID"></param>
        public static void ShaftDataUpdate(string opName, string engineTypeID, string shaftNo, string value1, string value2, string value3, string value4)
        {
            // Builds exec ... 'op', 'type', shaftNo, 'v1', 'v2', 'v3', v4. shaftNo and value4 go
            // through SqlNumber, and the other values are quoted. engineTypeID is quoted here,
            // unlike in the lookups. shaftNo and value4 must not be null, because ToString is
            // called on them.
            string sql = "exec 电子看板_MES_基本变量_原始数据_更新测量数据 ";
            sql = sql + " '" + SqlText(opName) + "',";
            sql = sql + " '" + SqlText(engineTypeID) + "',";
            sql = sql + " " + SqlNumber(shaftNo.ToString()) + ",";
            sql = sql + " '" + SqlText(value1) + "',";
            sql = sql + " '" + SqlText(value2) + "',";
            sql = sql + " '" + SqlText(value3) + "',";
            sql = sql + " " + SqlNumber(value4.ToString());


            DataLinkMesWork.DataAccess.ExecuteSQL(sql);

        }


        /// <summary>
        /// Calls the same update procedure as ShaftDataUpdate, but with only the station argument.
        /// </summary>
        public static void ShaftDataClear(string opName)
        {
            string sql = "exec 电子看板_MES_基本变量_原始数据_更新测量数据 ";
            sql = sql + " '" + SqlText(opName) + "'";

            DataLinkMesWork.DataAccess.ExecuteSQL(sql);

        }

        /// <summary>
        /// engineTypeID and isGood go through SqlNumber, so numeric text is sent bare. dateTime is
        /// sent as quoted text exactly as given, so its format is whatever the caller produced.
        /// </summary>
        public static void ShaftDataInsert(string opName, string engineID, string engineType, string engineTypeID, string isGood, string dateTime)
        {

            string sql = "exec 电子看板_MES_基本变量_原始数据_增加测量数据 ";
            sql = sql + " '" + SqlText(opName) + "',";
            sql = sql + " '" + SqlText(engineID) + "',";
            sql = sql + " '" + SqlText(engineType) + "',";
            sql = sql + " " + SqlNumber(engineTypeID) + ",";
            sql = sql + " " + SqlNumber(isGood) + ",";
            sql = sql + " '" + SqlText(dateTime) + "'";

            DataLinkMesWork.DataAccess.ExecuteSQL(sql);


        }

        /// <summary>
        /// Here engineTypeID and IsUsing are both sent inside quotes, unlike the other lookups.
        /// </summary>
        public static void ShaftPosition_Select_OP3010(string opName, int engineTypeID, int IsUsing, out DataTable dt)
        {
            dt = null;
            string sql = "exec 电子看板_工位机型_质量数据测量位置_查询_OP3010 '" + SqlText(opName) + "','" + engineTypeID.ToString() + "','" + IsUsing.ToString() + "'";

            DataLinkMesWork.DataAccess.ExecuteDataTable(sql, out dt);

        }

        public static void ShaftPosition_Select_WorkingStep_OP3010(string opName, int engineTypeID, int IsUsing, out DataTable dt)
        {
            dt = null;
            string sql = "exec 电子看板_工位机型_质量数据测量位置_查询_工作顺序_OP3010 '" + SqlText(opName) + "','" + engineTypeID.ToString() + "','" + IsUsing.ToString() + "'";

            DataLinkMesWork.DataAccess.ExecuteDataTable(sql, out dt);

        }



        public static void UserName_Select(out DataTable dt)
        {
            dt = null;

            string sql = "exec MES_操作者_用户_显示_查询 ";

            DataLinkMesWork.DataAccess.ExecuteDataTable(sql, out dt);

        }


        /// <summary>
        /// Values reach the procedure by parameter name rather than by text, so no escaping is
        /// applied. The names must match the procedure's own parameters.
        /// </summary>
        public static void ShaftPosition_Data_OpNameRepair_Insert(string engineID, string engineType, int engineTypeID, string opName, string opNameRepair, string orderForm, int isOK)
        {
            string sql = "测量数据合格_电子看板_质量数据_临时表_增加_返修工位";
            SqlParameter[] sqlParameter = {
                  new SqlParameter("@EngineID",engineID),
                 new SqlParameter("@EngineType",engineType),
                 new SqlParameter("@EngineTypeID",engineTypeID),
                 new SqlParameter("@工位号",opName),
                 new SqlParameter("@工位号返修工位",opNameRepair),
                 new SqlParameter("@订单号",orderForm),
                  new SqlParameter("@合格标志",isOK)

             };

            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(sql, ref sqlParameter);
        }

        public static void ShaftPosition_Data_Insert(string engineID, string engineType, int engineTypeID, string opName, string orderForm, int isOK)
        {
            string sql = "测量数据合格_电子看板_质量数据_临时表_增加";
            SqlParameter[] sqlParameter = {
                  new SqlParameter("@EngineID",engineID),
                 new SqlParameter("@EngineType",engineType),
                 new SqlParameter("@EngineTypeID",engineTypeID),
                 new SqlParameter("@工位号",opName),
                 new SqlParameter("@订单号",orderForm),
                  new SqlParameter("@合格标志",isOK)

             };

            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(sql, ref sqlParameter);
        }


        public static void ShaftPosition_Data_Insert_RepairOpName(string opName, int shaftStep, string engineID, string engineType, int engineTypeID, int orderBy, string tagValue, int isOK)
        {
            string sql = "电子看板_质量数据_临时表_增加_备用拧紧工位";
            SqlParameter[] sqlParameter = {
				 new SqlParameter("@工位号",opName),
				 new SqlParameter("@序号",shaftStep ),
                 new SqlParameter("@EngineID",engineID),
                 new SqlParameter("@EngineType",engineType),
                 new SqlParameter("@EngineTypeID",engineTypeID),
                 new SqlParameter("@变量排序",orderBy),
                 new SqlParameter("@测量值",tagValue),
                  new SqlParameter("@合格标志",isOK)

             };

            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(sql, ref sqlParameter);
        }


        /// <summary>
        /// This overload carries a step, a tag id and a measured value, and is told apart from the
        /// pass-flag overload above by its parameter list.
        /// </summary>
        public static void ShaftPosition_Data_Insert(string opName, int shaftStep, string engineID, string engineType, int engineTypeID, int tagID, string tagValue, int isOK)
        {
            string sql = "电子看板_质量数据_临时表_增加";
            SqlParameter[] sqlParameter = {
				 new SqlParameter("@工位号",opName),
				 new SqlParameter("@序号",shaftStep ),
                 new SqlParameter("@EngineID",engineID),
                 new SqlParameter("@EngineType",engineType),
                 new SqlParameter("@EngineTypeID",engineTypeID),
                 new SqlParameter("@TagID",tagID),
                 new SqlParameter("@测量值",tagValue),
                  new SqlParameter("@合格标志",isOK)

             };

            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(sql, ref sqlParameter);
        }


        public static void ShaftPosition_Data_Delete(string opName, int shaftStep, string engineID)
        {
            string sql = "电子看板_质量数据_临时表_删除";
            SqlParameter[] sqlParameter = {
				 new SqlParameter("@工位号",opName),
				 new SqlParameter("@列位置",shaftStep ),
                 new SqlParameter("@EngineID",engineID)


             };

            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(sql, ref sqlParameter);
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside '...' in a text command; for
        /// example O'B becomes O''B. Null is returned as null, which string concatenation turns
        /// into nothing, giving ''.
        /// </summary>
        private static string SqlText(string value)
        {
            if (value == null)
            {
                return value;
            }

            return value.Replace("'", "''");
        }

        /// <summary>
        /// Decides whether a value may go unquoted. Null or empty text, text that parses as a float
        /// in invariant culture ("12", "-3.5", "1e3") and the word NULL in any case pass through
        /// unchanged. Anything else, such as "1,000" or "A1", is escaped and wrapped in quotes.
        /// </summary>
        private static string SqlNumber(string value)
        {
            double number;

            // IsNullOrEmpty is tested first, so Trim is never called on null.
            if (string.IsNullOrEmpty(value)
                || double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number)
                || string.Equals(value.Trim(), "NULL", StringComparison.OrdinalIgnoreCase))
            {
                return value;
            }

            return "'" + SqlText(value) + "'";
        }

    }
}
