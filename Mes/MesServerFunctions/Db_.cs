/*
 * Looks up a part serial number's type data and repeat-number flag through one stored procedure,
 * and inserts a station record through another. Both pass parameters to
 * DataAccess.ExecuteStoredProcedure and return its boolean result; the lookup also needs at least
 * one returned row.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using DataLinkMesWork;
namespace MesServerFunctions
{
   public class Db
    {
        #region 获得机型信息,机型代码,产品序列号，判断是否序列号重号
        public static bool GetEngineType(string partSn,out int EngineTypeID,out string EngineType, out string EngineID, out int IsRepeatedNumber)
        {
            DataTable data = new DataTable();
            // Out parameters must be assigned on every path, so a false return leaves callers with
            // 0, empty strings and IsRepeatedNumber 2.
            EngineTypeID = 0;
            EngineType = "";
            EngineID = "";
            IsRepeatedNumber = 2;
            string FunctionName = "北汽福田变速器序列号总线上线_获得机型信息";
            SqlParameter[] paras = {
                                   new SqlParameter("@变速器序列号",partSn),
                                  };
            if (DataAccess.ExecuteStoredProcedure(FunctionName, ref paras, out data))
            {
                // Only the first row is read; zero rows returns false even when the procedure call
                // succeeded.
                if (data.Rows.Count > 0)
                {
                    IsRepeatedNumber = Convert.ToInt32(data.Rows[0]["IsRepeatedNumber"]);
                    EngineTypeID = Convert.ToInt32(data.Rows[0]["EngineTypeID"]);
                    EngineType =data.Rows[0]["EngineType"].ToString();
                    // EngineID echoes the input serial rather than a result column.
                    EngineID = partSn;
                    return true;
                }
            }
            return false;
        }


        #endregion
        #region 上线工位信息增加
        public static bool UpLoadOpNameInsert(string partSn, int EngineTypeID, string EngineType, string OpName)
        {
            string FunctionName = "北汽福田变速器序列号总线上线_增加";
            SqlParameter[] paras = {
                                   new SqlParameter("@变速器序列号",partSn),
                                   new SqlParameter("@基本型号代码",EngineTypeID),
                                   new SqlParameter("@基本型号",EngineType),
                                   new SqlParameter("@工位号",OpName),
                                   

                                  };
            // Success depends only on the call's flag; no returned data is inspected.
            if (DataAccess.ExecuteStoredProcedure(FunctionName, ref paras))
            {

                return true;
            }
            return false;
        }
        #endregion
    }
}
