/*
 * Gives the "MES" connection text and a wrapper that runs a table-returning stored procedure on a
 * chosen connection string, turning the boolean result into an error message.
 */
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace DataLinkMesWork
{
    /// <summary>
    /// 程序配置
    /// </summary>
    public static class ApplicationConfig
    {
        public static string ConnectionString_MES => ConfigurationManager.ConnectionStrings["MES"].ConnectionString;
    }

    /// <summary>
    /// 按连接串执行存储过程，返回结果表与错误信息
    /// </summary>
    public static class SQLCommon
    {
        public static bool ExecuteStoredProcedure(string procName, string connectionString, SqlParameter[] parms, out DataTable dt, out string error)
        {
            bool ok = DataAccess.ExecuteStoredProcedure(connectionString, procName, parms, out dt);
            // The message only names the procedure; the exception detail is written to standard
            // error by DataAccess.
            error = ok ? "" : "执行 " + procName + " 失败";
            return ok;
        }
    }
}
