/*
 * Provides static database calls for work stations. A direct SQL query maps a station number to
 * its offline station name. Stored procedure calls fetch UI label settings, record an operator
 * number for a station, and query data for a station and engine number. The methods share no state
 * and need no call order; the lookups return a DataTable through an out parameter, and the insert
 * returns the call's boolean result.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using DataLinkMesWork;
using System.Data;

namespace bizFacade
{
    public class MES_Loading
    {
        #region 扫描之前laebl赋值和验证工位
        /// <summary>
        /// 验证工位，显示工位名称
        /// </summary>
        /// <param name="opName">工位号</param>
        /// <param name="dt">工位名称</param>
        public static void MES_LoadingOPName(string opName, out DataTable dt)
        {
            // A null station number becomes empty, and each single quote is doubled before the
            // value goes inside the quoted literal, so O'1 becomes 'O''1' in the WHERE clause; the
            // result column is named opname.
            string sql = " select 线外工位号 as opname from [dbo].[线外工位验证] where 工位号='" + (opName ?? string.Empty).Replace("'", "''") + "'";
            DataAccess.ExecuteDataTable(sql, out dt);
        }


        /// <summary>
        /// 查询该工位的UI界面所用的标签名称和属性是否可用设置
        /// </summary>
        /// <param name="mainModule">主模块名称</param>
        /// <param name="MesWebCode">程序名称</param>
        /// <param name="opName">工位号</param>
        /// <param name="tb">控制界面元素的表</param>
        public static void MES_Loading_select(string mainModule, string MesWebCode,string opName, out DataTable tb)
        {
            string proceduce = "MES_界面显示_标签语言_视图_查询";
            DataSet ds;
            bool test;
            SqlParameter[] para = new SqlParameter[] 
            {
                new SqlParameter("@主模块代码",mainModule),
                new SqlParameter("@MesWebCode",MesWebCode),
                new SqlParameter("@工位号",opName)   
            };
            // The returned flag decides whether ds is read; only its first table is handed back,
            // and any further tables are ignored.
            test = DataAccess.ExecuteStoredProcedure(proceduce, ref para, out ds);
            if (test)
            {
                tb = ds.Tables[0];
            }
            else
            {
                // On a false result tb is null rather than an empty table, so callers must check
                // for null before reading rows.
                tb = null;
            }
        }

        /// <summary>
        /// EOL工位人员记录
        /// </summary>
        /// <param name="opName"></param>
        /// <param name="userNum"></param>
        /// <returns></returns>
        public static bool MES_Loading_Insert(string opName, string userNum)
        {
            string proceduce = "测量数据工位_监控系统_操作者工号_增加";
            SqlParameter[] para = new SqlParameter[] 
            {
                new SqlParameter("@工位号",opName),
                new SqlParameter("@操作者工号",userNum)
            };
            // The procedure's flag is returned directly and no result set is read.
            return DataAccess.ExecuteStoredProcedure(proceduce, ref para);
        }

        /// <summary>
        /// 查询该工位的工位上是否有发动机
        /// </summary>
        /// <param name="opname">工位号</param>
        /// <param name="engineid">发动机号</param>
        /// <param name="tb"></param>
        public static void initImage(string opname, string engineid, out DataTable tb)
        {
            string proceduce = "测量数据合格_查询";
            DataSet ds;
            bool test;
            SqlParameter[] para = new SqlParameter[] 
            {
                new SqlParameter("@工位号",opname),
                new SqlParameter("@发动机号",engineid)   
            };
            // Same pattern as the label query: the first table on success, null otherwise.
            test=DataAccess.ExecuteStoredProcedure(proceduce, ref para, out ds);
            if (test)
            {
                tb = ds.Tables[0];
            }
            else
            {
                tb = null;
            }
        }

        #endregion
    }
}
