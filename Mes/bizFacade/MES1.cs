/*
 * Reads the order and engine data for a station from a stored procedure and returns it through out
 * parameters. Both methods first set every output to "" or 0, then call the procedure with the
 * station name. They copy fields from the first result row only, and any exception resets all
 * outputs to those defaults. Moby_Select_FirstOpName reads the MobyTagType keys that end in _MES.
 * Moby_Select also sends a count type and returns the previous-model column.
 */
using System;
using System.Web;
using System.Data;
using System.Data.SqlClient;

namespace bizFacade
{
    /// <summary>
    /// MES1 调试专用
    /// </summary>
    public class MES1
    {

        #region PDA,ANDON专用
        /// <summary>
        /// Only the station name is sent. The result set must carry the _MES-suffixed columns;
        /// otherwise the indexer throws and the catch blanks every output.
        /// </summary>
        public static void Moby_Select_FirstOpName(string opName, out string OrderForm, out int EngineTypeID, out string EngineType, out string EngineID,out string PartPallet_Code, out int IsrepairBarcode, out string repairBarcode, out string EngineTypeString)
        {
            DataTable dt = new DataTable();
            // C# requires each out parameter to be assigned before the method returns, and these
            // defaults are also what callers get when the procedure returns no rows.
            OrderForm = "";
            EngineTypeID = 0;
            EngineType = "";
            EngineID = "";
            PartPallet_Code = "";
            IsrepairBarcode = 0;
            repairBarcode = "";
            EngineTypeString = "";


            try
            {
                string sql = "北汽福田工位状态监控MOBY_查询_订单下达用";
                SqlParameter[] para ={
                    new SqlParameter("@工位号",opName)
                    };
                DataLinkMesWork.DataAccess.ExecuteStoredProcedure(sql, ref para, out dt);
                // Only row 0 is read; an empty result leaves the defaults above in place.
                if (dt.Rows.Count > 0)
                {
                    OrderForm = dt.Rows[0][MobyTagType.OrderForm_MES].ToString();
                    // Convert.ToInt32 throws on DBNull or non-numeric text, which jumps to the
                    // catch and blanks even the fields already copied.
                    EngineTypeID = Convert.ToInt32(dt.Rows[0][MobyTagType.EngineTypeID_MES]);
                    EngineType = dt.Rows[0][MobyTagType.EngineType_MES].ToString();
                    EngineID = dt.Rows[0][MobyTagType.EngineID_MES].ToString();
                    PartPallet_Code = dt.Rows[0][MobyTagType.PartPallet_Code].ToString();
                    EngineTypeString = dt.Rows[0][MobyTagType.EngineTypeBasic].ToString();
                }
            }
            catch
            {
                // Because every output is reset, callers get either a complete read or all
                // defaults, never a mix.
                OrderForm = "";
                EngineTypeID = 0;
                EngineType = "";
                EngineID = "";
                PartPallet_Code = "";
                IsrepairBarcode = 0;
                repairBarcode = "";
                EngineTypeString = "";
            }
        }


        public static void Moby_Select(string opName,out string OrderForm,out int EngineTypeID ,out string EngineType,out string EngineID, out string PartPallet_Code, out int IsrepairBarcode,out string repairBarcode,out string EngineTypeString,out string BeforEngineType, int type=1)
        {
            DataTable dt = new DataTable();
            OrderForm = "";
            EngineTypeID = 0;
            EngineType = "";
            EngineID = "";
            PartPallet_Code = "";
            IsrepairBarcode = 0;
            repairBarcode = "";
            EngineTypeString = "";
            BeforEngineType = "";


            try
            {
                string sql = "北汽福田工位状态监控MOBY_查询_订单下达用";
                SqlParameter[] para ={
                    new SqlParameter("@工位号",opName),    //工位名称
                    new SqlParameter("@计数类型",type)
                    };
                DataLinkMesWork.DataAccess.ExecuteStoredProcedure(sql, ref para, out dt);
                if (dt.Rows.Count > 0)
                {
                    OrderForm = dt.Rows[0][MobyTagType.OrderForm].ToString();
                    EngineTypeID =Convert.ToInt32( dt.Rows[0][MobyTagType.EngineTypeID]);
                    EngineType = dt.Rows[0][MobyTagType.EngineType].ToString();
                    EngineID = dt.Rows[0][MobyTagType.EngineID].ToString();
                    PartPallet_Code=dt.Rows[0][MobyTagType.PartPallet_Code].ToString();

                    EngineTypeString = dt.Rows[0][MobyTagType.EngineTypeBasic].ToString();
                    // This column is named by a literal rather than a MobyTagType key; if the
                    // result lacks it, the indexer throws and the catch wipes every output.
                    BeforEngineType = dt.Rows[0]["上台机型"].ToString();
                }
            }
            catch
            {
                // The same all-or-nothing reset, now also covering BeforEngineType.
                OrderForm = "";
                EngineTypeID = 0;
                EngineType = "";
                EngineID = "";
                PartPallet_Code = "";
                IsrepairBarcode = 0;
                repairBarcode = "";
                EngineTypeString = "";
                BeforEngineType = "";
            }
        }

        #endregion

    }
}
