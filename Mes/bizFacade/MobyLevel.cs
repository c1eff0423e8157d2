/*
 * Builds the ANDON panel markup for a station by querying the alarm types and appending one HTML
 * section per type. andoTypeSelect and andoDetailCount run the same procedure and return its
 * success flag. ando_loading walks the type rows in the order the procedure returns them and sends
 * codes 1, 2 and 3 to the material, quality and machine builders.
 */
using System.Linq;
using System.Text;
using System.Web;
using System.Data;
using System.Data.SqlClient;

namespace bizFacade
{
    /// <summary>
    /// MOBY渲染层
    /// </summary>
    public class ando_load
    {
        #region  安东类型查询造
        /// <summary>
        /// dt is whatever table the data access layer returns for the procedure.
        /// </summary>
        public static bool andoTypeSelect(out DataTable dt)
        {
            string sql = "ANDON_类型_查询";
            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(sql, out  dt);
        }
        #endregion

        #region  人机料法环四种报警类型造个数
        //人机料法环四种报警类型造个数
        public static bool andoDetailCount(out DataTable dt)
        {
            // This is the same procedure as in andoTypeSelect, so both methods return the same
            // table.
            string sql = "ANDON_类型_查询";
            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(sql, out  dt);
        }
        #endregion

        #region 判断后按顺序开始装配报警列表
        public static string ando_loading(string opname)
        {
            //查看报警类型是几种
            DataTable dt = null;
            // The success flag is not checked here, and the order of sections on the page follows
            // the row order of this result.
            andoTypeSelect(out dt);

            string _htm = "";
            StringBuilder loginHtml = new StringBuilder();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string _AndoTypeCode = dt.Rows[i]["安东类型代码"].ToString();
                // Codes are compared as strings. Code 4 and any unlisted code add no HTML.
                switch (_AndoTypeCode)
                {
                    case "1"://物料
                        _htm = ando_matertial.CreateAndo_Material(opname, "1");
                        loginHtml.Append(_htm);
                        break;
                    case "2"://质量
                        _htm = ando_quality.CreateAndo_quality(opname, "2");
                        loginHtml.Append(_htm);
                        break;
                    case "3"://工装
                        _htm = ando_machine.CreateAndo_Machine(opname, "3");
                        loginHtml.Append(_htm);
                        break;
                    case "4":
                        break;
                }
            }
            // With no type rows the result is an empty string.
            return loginHtml.ToString();

        }
        #endregion
    }
}
