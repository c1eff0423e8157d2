/*
 * Adds an equipment maintenance record by passing a station number and a remark to a stored
 * procedure and returning the call's boolean result; the class keeps no state.
 */
using DataLinkMesWork;
using System.Data.SqlClient;

namespace bizFacade
{
   public class MES_MachineManage
    {

       /// <summary>
       /// 增加设备维护记录，输入 工位号 备注
       /// </summary>
       /// <param name="opName"></param>
       /// <param name="mark"></param>
       /// <returns></returns>
        public static bool Mes_MachineTakeCare_Insert(string opName, string mark)
        {
            string proceduce = "设备管理_设备维护记录表_增加";
            SqlParameter[] para = new SqlParameter[] 
            {
                new SqlParameter("@工位号",opName),
                new SqlParameter("@备注",mark)
            };
            // Neither argument is checked here; both go to the procedure as parameters.
            return DataAccess.ExecuteStoredProcedure(proceduce, ref para);
        }
    }
}
