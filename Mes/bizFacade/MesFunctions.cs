/*
 * Static wrappers that send station and workpiece data to three stored procedures through
 * DataAccess.ExecuteStoredProcedure. One records a workpiece arriving at a station, one records it
 * leaving, and one reads an integer control condition. Each call builds its own named parameter
 * array, so the methods share no state.
 */
using System.Data;
using System.Data.SqlClient;
using DataLinkMesWork;
namespace bizFacade
{
    public class MesFunctions
    {
        /// <summary>
        /// Big_EnginTypeID goes through int.Parse while the parameters are built, so a non-numeric
        /// value throws before the procedure runs.
        /// </summary>
        public static bool EnginePart_Incoming(string OpName,int EngineTypeID,string EngineType,int PartPallet_Code,string EngineID,string Big_EnginTypeID,int MES_QualityMask,string OrderForm)
        {
            string sp = @"MES_合装控制_工件入站";
            SqlParameter[] para = new SqlParameter[]{
                new SqlParameter("@OP_Name",OpName),  
                new SqlParameter("@Engine_TypeID",EngineTypeID),  
                new SqlParameter("@Engine_Type",EngineType),
                new SqlParameter("@Pallet_Code",PartPallet_Code),
                new SqlParameter("@Product_Code",EngineID),
                new SqlParameter("@Big_EnginTypeID",int.Parse(Big_EnginTypeID)),
                new SqlParameter("@Product_QualityOK",MES_QualityMask),
                new SqlParameter("@OrderForm",OrderForm)
            };
            return (DataAccess.ExecuteStoredProcedure(sp, ref para));
        }

        public static bool EnginePart_OutStation(string OpName,string EngineID, int MES_QualityMask)
        {
            string sp = @"MES_合装控制_工件出站";
            SqlParameter[] para = new SqlParameter[]{
                new SqlParameter("@OP_Name",OpName),
                new SqlParameter("@Product_Code",EngineID),
                new SqlParameter("@Product_QualityOK",MES_QualityMask)
            };
            return (DataAccess.ExecuteStoredProcedure(sp, ref para));
        }

        public static int GetCondition_AssemblyControl(int Condition_Type)
        {
            //  A90:允许合装
            string sp = @"MES_合装控制_控制条件";
            // The operator name is fixed to OPA90 whatever the caller passes.
            SqlParameter[] para = new SqlParameter[]{
                new SqlParameter("@Condition_Type",Condition_Type),
                new SqlParameter("@OP_Name","OPA90"),
            };
            bool v = DataAccess.ExecuteStoredProcedure(sp, ref para, out DataTable dt);
            // A failed call, a missing table and an empty table all return 0, so the caller cannot
            // tell them apart from a stored 0.
            if (!v || dt == null || dt.Rows.Count == 0) return 0;
            // Only the first cell of the first row is read. A DBNull there becomes an empty
            // string, and int.Parse throws.
            return int.Parse(dt.Rows[0][0].ToString());
        }
    }
}
