/*
 * Records outbound interface traffic in the MES database through two stored procedures, and passes
 * diagnostic text to the shared MyLog4Net error logger. Saving a request returns a log id, read
 * from the AID column of the result. That id is passed back when the matching response is saved,
 * so the request save must come first. Both save methods catch every exception and then return or
 * continue without raising anything.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using DataLinkMesWork;


namespace WebApi.Helpers
{
    public class LogHelper
    {
        /// <summary>
        /// 返回全局唯一标识
        /// </summary>
        /// <returns></returns>
        public static string UuidUtil()
        {
            string Str = System.Guid.NewGuid().ToString();
            return Str;
        }


        public static void ShowMsg(string msg)
        {
            MyLog4Net.MyLogHelper.Error("WebApi", msg);
        }

        /// <summary>
        /// 保存请求日志
        /// </summary>
        /// <param name="url"></param>
        /// <param name="JSON"></param>
        /// <returns></returns>
        public static int SaveWebApiReqLogo(string url, string JSON)
        {
            // Stays -1 when the procedure returns no rows or anything throws, including a null
            // result table or a non-numeric AID.
            int I = -1;
            try
            {
                string requestTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
                string strSQL = "接口_IOT接口交互日志_请求记录";
                SqlParameter[] myparams = new SqlParameter[4];
                myparams[0] = new SqlParameter("@接口地址", url);
                // The object cast selects the value-taking SqlParameter constructor; with a
                // literal 0, the SqlDbType overload would be chosen instead.
                myparams[1] = new SqlParameter("@接口类型", (object)2);
                myparams[2] = new SqlParameter("@请求内容", JSON);
                myparams[3] = new SqlParameter("@请求时间", requestTime);
                SQLCommon.ExecuteStoredProcedure(strSQL, ApplicationConfig.ConnectionString_MES, myparams,
                    out DataTable DBCountDt, out string DBCountErr);
                // The error text from the procedure is not checked; only a returned row decides
                // whether an id comes back.
                if (DBCountDt.Rows.Count > 0)
                {
                    I = Convert.ToInt32(DBCountDt.Rows[0]["AID"]);
                }
            }
            catch (Exception)
            {

            }
            return I;
        }

        /// <summary>
        /// 保存响应日志
        /// </summary>
        /// <param name="AID"></param>
        /// <param name="JSON"></param>
        public static void SaveWebApiResLogo(int AID, string JSON)
        {
            try
            {
                string requestTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
                string strSQL = "接口_IOT接口交互日志_响应记录";
                SqlParameter[] myparams = new SqlParameter[3];
                myparams[0] = new SqlParameter("@AID", (object)AID);
                myparams[1] = new SqlParameter("@响应时间", requestTime);
                myparams[2] = new SqlParameter("@响应内容", JSON);
                // Uses a different data-access helper from the request save, and its result table
                // is not read.
                DataAccess.ExecuteStoredProcedure(strSQL, ref myparams, out DataTable DBCountDt);
            }
            catch (Exception)
            {

            }
        }
    }
}
