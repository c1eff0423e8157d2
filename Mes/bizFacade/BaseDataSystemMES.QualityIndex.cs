/*
 * Static data-access helpers for a manufacturing execution system's quality measurement data and
 * engine trace records. They reach SQL Server through DataAccess in two ways. Stored procedures
 * get SqlParameter arrays, some with output parameters. Other SQL text is built by concatenation,
 * with string values passed through SqlText first. For quality data, one of the index-insert
 * methods runs first and hands back an index id in Id_tagCF; that id then keys the detail rows
 * written by the BaseData_tagTable_QualityData_B5A_Insert overloads. Trace-table inserts take
 * their values either from the static MaterialData fields or from a DataRow, so those sources must
 * be filled before the SQL is built.
 */
using System;
using System.Linq;
using DataLinkMesWork;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Data.Sql;
namespace bizFacade
{
     public partial class BaseDataSystemMES
    {

             //根据tagId,和值，将获取合格索引号。     插入测量数据（合格数据）。
             //tagValue[xxx]中的xxx只能为数字字符
         //插入测量索引数据和合格判别索引，一起进行。
          static public bool BaseData_tagTable_QualityData_B5A_IndexInsert(string EngineID, int tagID, string EngineType ,int EngineTypeID,
              string opName, int isGoodBad, string PartPalletCode, 
              out int Id_tagCF)
         {
             // Stored procedure that creates the quality index row; the index id it produces comes
             // back through the output parameter below.
             string searchName = "测量数据合格索引_增加";
             Id_tagCF = 0;


             // Parameters are matched to the procedure by name, so the @ names here must keep
             // matching the procedure's declared parameters, including the Chinese ones.
             SqlParameter[] param = new SqlParameter[8];
             param[0] = new SqlParameter("@EngineID", EngineID);
             param[1] = new SqlParameter("@TagID_CF", tagID);
             param[2] = new SqlParameter("@EngineType", EngineType);
             param[3] = new SqlParameter("@EngineTypeID", EngineTypeID);
             param[4] = new SqlParameter("@工位号", opName );
             param[5] = new SqlParameter("@托盘编号", PartPalletCode);
             param[6] = new SqlParameter("@合格标志", isGoodBad);
             // The starting value 0 only gives the output parameter an int type; the procedure
             // overwrites it.
             param[7] = new SqlParameter("@Id_tagCF", Id_tagCF);
             // Without Output direction the procedure's generated id would never be copied back
             // into param[7].Value.
             param[7].Direction = ParameterDirection.Output;
             if (DataAccess.ExecuteStoredProcedure(searchName, ref param))
             {
                 // The id is read only after the call succeeds, so on failure Id_tagCF stays 0. If
                 // the procedure leaves the output as DBNull, ToString gives an empty string, and
                 // Convert.ToInt32 then throws FormatException instead of returning false.
                 Id_tagCF = Convert.ToInt32(param[7].Value.ToString());
                 return true;
             }
             else return false;
         }


          //插入具体的检测数据，和判别信息
         static public bool BaseData_tagTable_QualityData_B5A_Insert(int Id_tagCF, int engineTypeID, string engineID, string opName, 
                DataTable dt)
         {
             // Same procedure as the single-row overload below, but the tag values come from the
             // rows of dt.
             string searchName = "测量数据合格_增加";
             SqlParameter[] param = new SqlParameter[6];
             param[0] = new SqlParameter("@Id_tagCF", Id_tagCF);
             param[1] = new SqlParameter("@EngineTypeID", engineTypeID);
             param[2] = new SqlParameter("@EngineID", engineID);
             // The four-argument SqlParameter constructor names a source column, here TagID. That
             // ties the parameter to a dt column, so dt must have columns named TagID, TagValue
             // and IsGoodBad. The three scalar parameters above stay the same for every row.
             param[3] = new SqlParameter("@TagID", SqlDbType.Int, 4,"TagID");
             param[4] = new SqlParameter("@TagValue", SqlDbType.NVarChar, 100,"TagValue");
             param[5] = new SqlParameter("@IsGoodBad", SqlDbType.Int, 4,"IsGoodBad"); 
             // The result is whatever DataAccess reports for running the procedure against dt;
             // Id_tagCF should come from an index insert made before this call.
             return DataAccess.ExecuteStoredProcedure(searchName, ref param, dt);
         }

         /// <summary>
         /// 动态插入一条
         /// </summary>
         static public bool BaseData_tagTable_QualityData_B5A_Insert(int Id_tagCF, int engineTypeID, string engineID,int tagID,string tagValue, int isGoodBad)
         {
             // Writes one tag value with the same procedure as the DataTable overload. The values
             // are bound directly, so SqlParameter infers each type from the argument instead of
             // using the fixed Int/NVarChar(100) types of the other overload.
             string searchName = "测量数据合格_增加";
             SqlParameter[] param = new SqlParameter[6];
             param[0] = new SqlParameter("@Id_tagCF", Id_tagCF);
             param[1] = new SqlParameter("@EngineTypeID", engineTypeID);
             param[2] = new SqlParameter("@EngineID", engineID);
             param[3] = new SqlParameter("@TagID", tagID );
             param[4] = new SqlParameter("@TagValue", tagValue );
             param[5] = new SqlParameter("@IsGoodBad", isGoodBad ); 
             return DataAccess.ExecuteStoredProcedure(searchName, ref param);
         }
         

         //工位离线状态    中转线上索引，离线状态唯一
         static public bool BaseData_tagTable_QualityData_B5A_IndexInsert_OffLine(string EngineID, int tagID, string EngineType, int EngineTypeID,
             string opName, int isGoodBad, string PartPalletCode,
             out int Id_tagCF)
         {
             // Uses the same eight parameters and output handling as the online index insert; only
             // the stored procedure differs.
             string searchName = "测量数据合格索引_增加_工位离线状态";
             Id_tagCF = 0;
             SqlParameter[] param = new SqlParameter[8];
             param[0] = new SqlParameter("@EngineID", EngineID);
             param[1] = new SqlParameter("@TagID_CF", tagID);
             param[2] = new SqlParameter("@EngineType", EngineType);
             param[3] = new SqlParameter("@EngineTypeID", EngineTypeID);
             param[4] = new SqlParameter("@工位号", opName);
             param[5] = new SqlParameter("@托盘编号", PartPalletCode);
             param[6] = new SqlParameter("@合格标志", isGoodBad);
             param[7] = new SqlParameter("@Id_tagCF", Id_tagCF);
             param[7].Direction = ParameterDirection.Output;
             if (DataAccess.ExecuteStoredProcedure(searchName, ref param))
             {
                 // As in the online variant, a DBNull output here throws FormatException, not a
                 // false return.
                 Id_tagCF = Convert.ToInt32(param[7].Value.ToString());
                 return true;
             }
             else return false;
         }



         //只装配物料的工位  索引数据 ，没有判断的过程。
         static public bool BaseData_tagTable_QualityData_B5A_IndexInsert_OnlyMaterial(string EngineID, int tagID, string EngineType, int EngineTypeID,
             string opName, int isGoodBad, string PartPalletCode,
             out int Id_tagCF)
         {
             // Same parameter set as the other index inserts, sent to the procedure for stations
             // that only assemble material; the return value depends only on whether the procedure
             // call succeeds.
             string searchName = "测量数据合格索引_增加_只装配物料工位";
             Id_tagCF = 0;


             SqlParameter[] param = new SqlParameter[8];
             param[0] = new SqlParameter("@EngineID", EngineID);
             param[1] = new SqlParameter("@TagID_CF", tagID);
             param[2] = new SqlParameter("@EngineType", EngineType);
             param[3] = new SqlParameter("@EngineTypeID", EngineTypeID);
             param[4] = new SqlParameter("@工位号", opName);
             param[5] = new SqlParameter("@托盘编号", PartPalletCode);
             param[6] = new SqlParameter("@合格标志", isGoodBad);
             param[7] = new SqlParameter("@Id_tagCF", Id_tagCF);
             param[7].Direction = ParameterDirection.Output;
             if (DataAccess.ExecuteStoredProcedure(searchName, ref param))
             {   
               return true;
             }
             else return false;
         }



         
		//--获取工位节拍时间-------------------------------------
        static public void OpNameCount(int shiftCode, int opNameTime, DateTime currentTime, out int opNameCount)
        {
               // Set before the call because an out parameter must be assigned, and the value also
               // seeds the output parameter's int type.
               opNameCount = 0;
              // The procedure takes the shift code, the station cycle time and the current time,
              // and returns the station's output count in @工位产量.
              string searchName = "电子看板_工作时间与班次_工作时间";
             SqlParameter[] param = new SqlParameter[4];
             param[0] = new SqlParameter("@班次代码", shiftCode);
             param[1] = new SqlParameter("@工位节拍", opNameTime);
             param[2] = new SqlParameter("@当前时间", currentTime);
             param[3] = new SqlParameter("@工位产量", opNameCount);
             // Output direction lets the procedure write the count back into param[3].Value.
             param[3].Direction = ParameterDirection.Output;
             // The bool result is not checked, so the count is read even when the call fails.
             DataAccess.ExecuteStoredProcedure(searchName, ref param);
             // Convert.ToInt32 on the object returns 0 for a null Value but throws
             // InvalidCastException if the procedure left DBNull.
             opNameCount = Convert.ToInt32( param[3].Value); 
         }



         //-- 返修工位记录--------------------------

        static public void GetOpNameRepairData(string engineID, string opName, out DataTable dt)
         {
             // Returns repair-station records for one engine and station through dt; whether the
             // query succeeded is not passed back to the caller.
             string searchName = "测量数据合格_返修工位_查询";
             SqlParameter[] param = new SqlParameter[2];
             param[0] = new SqlParameter("@EngineID", engineID);
             param[1] = new SqlParameter("@工位号", opName);
             DataAccess.ExecuteStoredProcedure(searchName, ref param, out dt);
         }

       
    
      


// 目录表SqlServer数据库----------------------------------------

        //字符串值放入SQL文本前转义单引号
        static private string SqlText(string value)
        {
            // Doubles each single quote so a value can sit inside a '...' literal; for example
            // O'Neil becomes O''Neil. A null input returns null, and concatenating null adds
            // nothing, so the literal becomes ''.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Gives true or false according to DataAccess.ExecuteDataTable; dt holds at most one row.
        /// </summary>
        static public bool TraceTable_Select_SqlServerAndAccess(string traceCode, out DataTable dt)
        {  //只有一个追踪代码,获取最近的一次追踪代码
            // top 1 with order by 操作时间 desc picks the most recent record for this trace code when
            // the code appears several times.
            string searchName = "SELECT top  1 * FROM MES_装配数据_发动机号_追踪代码  WHERE 追踪代码 = '" + SqlText(traceCode) + "' order by 操作时间 desc ";
            return DataAccess.ExecuteDataTable(searchName, out dt);
        }

        static public bool TraceTable_Select(string EngineTraceCode, out DataTable dt)
        {   //只有一个追踪代码,获取最近的一次追踪代码
            // Same query as TraceTable_Select_SqlServerAndAccess, so both return the newest row
            // for the code.
            string searchName = "SELECT top 1 * FROM MES_装配数据_发动机号_追踪代码  WHERE 追踪代码 = '" + SqlText(EngineTraceCode) + "' order by 操作时间 desc ";
            return DataAccess.ExecuteDataTable(searchName, out dt);
        }

         static private string GetSqlString_EngineID_CapNumber()
         {
             string sql = null;
             // Builds the INSERT from the current static MaterialData fields. Each value must stay
             // in the same position as its column. engineNumberCode and partType go in unquoted as
             // numbers, and the DateTime fields use ToString("G"), so the text depends on the
             // current culture's date format, which SQL Server has to parse.
             sql = "INSERT INTO [MES_装配数据_零部件追溯_发动机号与缸盖号] (订单号,发动机号,追踪代码,工位号,到达时间,离开时间,操作者工号,班次代码,[SAP物料号],[发动机型号],[发动机型号代码], [发动机机型], [发动机数量], [厂牌编号起始号], [客户名称],[投料日期],[文件编号],[集团名称],[通知号],[功率],[指南文件编号],[装机状态],[适用状态],[物料描述],[计划下达日期],[计划完工日期],[主配厂家],[零件类型]) VALUES ('"
                 + SqlText(MaterialData.orderForm) + "','" + SqlText(MaterialData.engineNumber) + "','" + SqlText(MaterialData.engineTraceCode) + "','" + SqlText(MaterialData.opName) + "','" + MaterialData.arrivedTime.ToString("G") + "','" + MaterialData.leavedTime.ToString("G") + "','" + SqlText(MaterialData.operatorCode) + "','" + SqlText(MaterialData.operatorShift) + "','"
                 + SqlText(MaterialData.sAPMaterialNumber) + "','" + SqlText(MaterialData.engineNumberType) + "'," + MaterialData.engineNumberCode.ToString() + ",'" + SqlText(MaterialData.engineNumberBasicType) + "','" + SqlText(MaterialData.engineCount) + "','" + SqlText(MaterialData.engineNumberFirstID) + "','" + SqlText(MaterialData.customesName) + "','"
                 + MaterialData.prepareMaterialDateTime.ToString("G") + "','" + SqlText(MaterialData.fileCode) + "','" + SqlText(MaterialData.groupName) + "','" + SqlText(MaterialData.notifyCode) + "','" +
                 SqlText(MaterialData.n_Force) + "','" + SqlText(MaterialData.directFileCode) + "','" + SqlText(MaterialData.workEngineStatus) + "','" + MaterialData.adaptDateTime.ToString("G") + "','" + SqlText(MaterialData.materialDescript) + "','" + MaterialData.planSendedDateTime.ToString("G") + "','" +
                 MaterialData.planFinishDateTime.ToString("G") + "','" + SqlText(MaterialData.mainPruduceFatory) + "'," + MaterialData.partType.ToString()  + ") ";
             return sql;
         }

        

        //插入目录表数据
         static public bool TableTraceInsert_SqlServer()
         {
             // The SQL is built at call time from MaterialData, so all its fields must be set
             // before calling; the result is the ExecuteSQL success flag.
             string sql = null;
             sql = GetSqlString_TableTraceInsert();
             return  DataAccess.ExecuteSQL(sql);
         }


         //根据当前表的当前所有属性值的情况来插入当前dr的这个表
         static private string GetSqlString_TableTraceInsert_MainLine(DataRow dr)
         {
              // Each local gets a value from the matching dr column, or a fallback when that
              // column is DBNull, before the INSERT text is built from them.
              int    FirstOpNameTraceCode ;
                 string orderForm;
                 string engineNumber_OrderPlan;
                 string engineNumber;
                 string engineTraceCode;
                 string mainMaterialNumber;
                 string opName;
                 DateTime  arrivedTime;
                 DateTime  leavedTime;
                 string operatorCode;
                 string operatorShift;
                 string sAPMaterialNumber;
                 string engineNumberType;
                 int    engineNumberCode;
                 string engineNumberBasicType;
                 string engineCount;
                 string engineNumberFirstID;
                 string customesName;
                 DateTime  prepareMaterialDateTime;
                 string fileCode;
                 string groupName;
                 string notifyCode;
                 string n_Force;
                 string directFileCode;
                 string workEngineStatus;
                 DateTime  adaptDateTime;
                 string materialDescript;
                 DateTime planSendedDateTime;
                 DateTime        planFinishDateTime;
                 string mainPruduceFatory;
                 int         partType;
                 string sql = null;

               // Any failure inside the try returns null instead of SQL text. This covers a column
               // name missing from dr's table (ArgumentException), a value Convert.ToInt32 or
               // Convert.ToDateTime cannot parse, and an int overflow. Callers must check for
               // null.
               try
               {
                 // Each block follows the same rule: DBNull becomes a fallback, otherwise the
                 // value is converted. Strings fall back to "", dates to DateTime.Now, and the two
                 // numeric columns to 1.
                 if (Convert.IsDBNull(dr[MaterialData.FirstOpNameTraceCodeField]))
                 {
                     FirstOpNameTraceCode = 0;
                 }
                 else
                 {
                     FirstOpNameTraceCode = Convert.ToInt32(dr[MaterialData.FirstOpNameTraceCodeField]);
                 }


                 if (Convert.IsDBNull(dr[MaterialData.OrderFormField]))
                 {
                     orderForm = "";
                 }
                 else
                 {
                     orderForm = (dr[MaterialData.OrderFormField]).ToString();
                 }
               
                 //增加订单查询
                 if (Convert.IsDBNull(dr[MaterialData.EngineNumber_OrderPlanField]))
                 {
                    engineNumber_OrderPlan = ""; 
                 }
                 else
                 {
                    engineNumber_OrderPlan = (dr[MaterialData.EngineNumber_OrderPlanField]).ToString();
                 }



                 if (Convert.IsDBNull(dr[MaterialData.EngineNumberField]))
                 {
                     engineNumber = "";                  
                 }
                 else
                 {
                     engineNumber = (dr[MaterialData.EngineNumberField]).ToString();  
                 }
                 
                 if (Convert.IsDBNull(dr[MaterialData.EngineTraceCodeField]))
                 {
                     engineTraceCode = "";
                 }
                 else
                 {
                    engineTraceCode = ( dr[MaterialData.EngineTraceCodeField]).ToString(); 
                 }

                  if (Convert.IsDBNull(dr[MaterialData.MainMaterialNumberField]))
                 {
                     mainMaterialNumber = "";
                 }
                 else
                 {
                    mainMaterialNumber = ( dr[MaterialData.MainMaterialNumberField]).ToString(); 
                 }
                
                 if (Convert.IsDBNull(dr[MaterialData.OpNameField]))
                 {
                     opName = "";
                 }
                 else
                 {
                     opName = (dr[MaterialData.OpNameField]).ToString();
                 }
                
                 // A missing time is replaced with the machine's current local time at build time,
                 // not left empty in the row.
                 if (Convert.IsDBNull(dr[MaterialData.ArrivedTimeField]))
                 {
                    arrivedTime = DateTime.Now; 
                 }
                 else
                 {
                    arrivedTime = Convert.ToDateTime( dr[MaterialData.ArrivedTimeField]); 
                 }
                
                 if (Convert.IsDBNull(dr[MaterialData.LeavedTimeField]))
                 {
                     leavedTime = DateTime.Now;
                 }
                 else
                 {
                     leavedTime = Convert.ToDateTime(dr[MaterialData.LeavedTimeField]);
                 }
                
                
                if (Convert.IsDBNull(dr[MaterialData.OperatorCodeField]))
                 {
                     operatorCode = "";
                 }
                 else
                 {
                     operatorCode = (dr[MaterialData.OperatorCodeField]).ToString();
                 }
                
                if (Convert.IsDBNull(dr[MaterialData.OperatorShiftField]))
                    {
                        operatorShift = "";
                 }
                 else
                 {
                    operatorShift = (dr[MaterialData.OperatorShiftField]).ToString();
                 }
                 
                 if (Convert.IsDBNull(dr[MaterialData.SAPMaterialNumberField]))
                 {
                     sAPMaterialNumber = "";
                 }
                 else
                 {
                     sAPMaterialNumber = (dr[MaterialData.SAPMaterialNumberField]).ToString();
                 }
                 
                 if (Convert.IsDBNull(dr[MaterialData.EngineNumberTypeField]))
                 {
                     engineNumberType = "";
                 }
                 else
                 {
                     engineNumberType = (dr[MaterialData.EngineNumberTypeField]).ToString();
                 }
                 
                 // With DBNull here, engineNumberCode becomes 1, and the INSERT gets the bare
                 // literal 1 in the 发动机型号代码 position.
                 if (Convert.IsDBNull(dr[MaterialData.EngineNumberCodeField]))
                 {
                     engineNumberCode = 1;
                 }
                 else
                 {
                     engineNumberCode = Convert.ToInt32(dr[MaterialData.EngineNumberCodeField]);
                 }
                
                 if (Convert.IsDBNull(dr[MaterialData.EngineNumberBasicTypeField]))
                 {
                     engineNumberBasicType = "";
                 }
                 else
                 {
                     engineNumberBasicType = (dr[MaterialData.EngineNumberBasicTypeField]).ToString();
                 }
                 
                 if (Convert.IsDBNull(dr[MaterialData.EngineCountField]))
                 {
                     engineCount = "";
                 }
                 else
                 {
                     engineCount = (dr[MaterialData.EngineCountField]).ToString();
                 }
                
                if (Convert.IsDBNull(dr[MaterialData.EngineNumberFirstIDField]))
                 {
                     engineNumberFirstID = "";
                 }
                 else
                 {
                     engineNumberFirstID = ( dr[MaterialData.EngineNumberFirstIDField]).ToString();
                 }
                
                if (Convert.IsDBNull(dr[MaterialData.CustomesNameField]))
                 {
                     customesName = "";
                 }
                 else
                 {
                     customesName = (dr[MaterialData.CustomesNameField]).ToString();
                 }
       
                 if (Convert.IsDBNull(dr[MaterialData.PrepareMaterialDateTimeField]))
                 {
                    prepareMaterialDateTime = DateTime.Now;
                 }
                 else
                 {
                    prepareMaterialDateTime = Convert.ToDateTime( dr[MaterialData.PrepareMaterialDateTimeField]); 
                 }
              
                 if (Convert.IsDBNull(dr[MaterialData.FileCodeField]))
                   {
                    fileCode = "";
                   }
                 else
                  {
                    fileCode = (dr[MaterialData.FileCodeField]).ToString();
                  }
              
                 if (Convert.IsDBNull(dr[MaterialData.GroupNameField]))
                 {
                     groupName = "";
                 }
                 else
                 {
                     groupName = (dr[MaterialData.GroupNameField]).ToString();
                 }
                
                 if (Convert.IsDBNull(dr[MaterialData.NotifyCodeField]))
                 {
                     notifyCode = "";
                 }
                 else
                 {
                     notifyCode = (dr[MaterialData.NotifyCodeField]).ToString();
                 }
                
                 if (Convert.IsDBNull(dr[MaterialData.N_ForceField]))
                 {
                     n_Force = "";
                 }
                 else
                 {
                     n_Force = (dr[MaterialData.N_ForceField]).ToString();
                 }
                 
                 if (Convert.IsDBNull(dr[MaterialData.DirectFileCodeField]))
                 {
                     directFileCode = "";
                 }
                 else
                 {
                     directFileCode = (dr[MaterialData.DirectFileCodeField]).ToString();
                 }
               
                 if (Convert.IsDBNull(dr[MaterialData.WorkEngineStatusField]))
                 {
                     workEngineStatus = "";
                 }
                 else
                 {
                      workEngineStatus = ( dr[MaterialData.WorkEngineStatusField]).ToString();
                 }
              
                 if (Convert.IsDBNull(dr[MaterialData.AdaptDateTimeField]))
                    {
                        adaptDateTime = DateTime.Now;
                }
                 else
               {
                        adaptDateTime = Convert.ToDateTime(dr[MaterialData.AdaptDateTimeField]);
                   }
             
                 if (Convert.IsDBNull(dr[MaterialData.MaterialDescriptField]))
                 {
                     materialDescript = "";
                 }
                 else
                 {
                     materialDescript = (dr[MaterialData.MaterialDescriptField]).ToString();
                 }
                
                 if (Convert.IsDBNull(dr[MaterialData.PlanSendedDateTimeField]))
                    {
                        planSendedDateTime = DateTime.Now;
                    }
                 else
                  {
                        planSendedDateTime = Convert.ToDateTime(dr[MaterialData.PlanSendedDateTimeField]);
                   }
                 
               if (Convert.IsDBNull(dr[MaterialData.PlanFinishDateTimeField]))
                {
                        planFinishDateTime = DateTime.Now;
                 }
               else
                {
                        planFinishDateTime = Convert.ToDateTime(dr[MaterialData.PlanFinishDateTimeField]);
                 }
              
                if (Convert.IsDBNull(dr[MaterialData.MainPruduceFatoryField]))
                 {
                     mainPruduceFatory = "";
                 }
                 else
                 {
                     mainPruduceFatory = (dr[MaterialData.MainPruduceFatoryField]).ToString();
                 }
              
                 // partType also falls back to 1 and is written unquoted at the end of the VALUES
                 // list.
                 if (Convert.IsDBNull(dr[MaterialData.PartTypeField]))
                 {
                     partType = 1;
                 }
                 else
                {
                    partType = Convert.ToInt32(dr[MaterialData.PartTypeField]); 
                }
               // Strings are escaped through SqlText; the numeric and date locals are built in,
               // since they are produced by conversion and are not raw text. Dates use the
               // culture-dependent "G" format.
               sql = "INSERT INTO [MES_装配数据_发动机号_追踪代码] (订单号,订单计划发动机号,发动机号,追踪代码,工位号,到达时间,离开时间,操作者工号,班次代码,[SAP物料号],[发动机型号],[发动机型号代码], [发动机机型], [发动机数量], [厂牌编号起始号], [客户名称],[投料日期],[文件编号],[集团名称],[通知号],[功率],[指南文件编号],[装机状态],[适用状态],[物料描述],[计划下达日期],[计划完工日期],[主配厂家],[零件类型]) VALUES ('"
                 + SqlText(orderForm) + "','" + SqlText(engineNumber_OrderPlan) + "','" 
                 + SqlText(engineNumber) + "','" + SqlText(engineTraceCode) + "','" + SqlText(opName) + "','" + arrivedTime.ToString("G") + "','" + leavedTime.ToString("G") + "','" + SqlText(operatorCode) + "','"
                 + SqlText(operatorShift) + "','"
                 + SqlText(sAPMaterialNumber) + "','" + SqlText(engineNumberType) + "'," + engineNumberCode.ToString() + ",'" + SqlText(engineNumberBasicType) + "','" + SqlText(engineCount) + "','" +
                 SqlText(engineNumberFirstID) + "','" + SqlText(customesName) + "','"
                 + prepareMaterialDateTime.ToString("G") + "','" + SqlText(fileCode) + "','" + SqlText(groupName) + "','" + SqlText(notifyCode) + "','" +
                 SqlText(n_Force) + "','" + SqlText(directFileCode) + "','" + SqlText(workEngineStatus) + "','" + adaptDateTime.ToString("G") + "','" + SqlText(materialDescript) + "','" + planSendedDateTime.ToString("G") +
                "','" + planFinishDateTime.ToString("G") + "','" + SqlText(mainPruduceFatory) + "'," + partType.ToString()  + ") ";
                 return sql;
               }
               catch
               {
                   return null;
               }

         }
         
         //目录表主线的
         static private string GetSqlString_TableTraceInsert()
         {
             string sql = null;
             // Builds the main-line trace INSERT from MaterialData, including the 主物料号 column. As
             // in the other builders, each value's position must match its column, and
             // engineNumberCode and partType are unquoted numbers.
             sql = "INSERT INTO [MES_装配数据_发动机号_追踪代码] (订单号,订单计划发动机号,发动机号,追踪代码,主物料号,工位号,到达时间,离开时间,操作者工号,班次代码,[SAP物料号],[发动机型号],[发动机型号代码], [发动机机型], [发动机数量], [厂牌编号起始号], [客户名称],[投料日期],[文件编号],[集团名称],[通知号],[功率],[指南文件编号],[装机状态],[适用状态],[物料描述],[计划下达日期],[计划完工日期],[主配厂家],[零件类型]) VALUES ('"
                 + SqlText(MaterialData.orderForm) + "','" + SqlText(MaterialData.engineNumber_OrderPlan) + "','" + SqlText(MaterialData.engineNumber) + "','" + SqlText(MaterialData.engineTraceCode) + "','" + SqlText(MaterialData.mainMaterialNumber) + "','" + SqlText(MaterialData.opName) + "','"
                 + MaterialData.arrivedTime.ToString("G") + "','" + MaterialData.leavedTime.ToString("G") + "','" + SqlText(MaterialData.operatorCode) + "','" + SqlText(MaterialData.operatorShift) + "','" + SqlText(MaterialData.sAPMaterialNumber) + "','" + SqlText(MaterialData.engineNumberType) + "'," +
                 MaterialData.engineNumberCode.ToString() + ",'" + SqlText(MaterialData.engineNumberBasicType) + "','" + SqlText(MaterialData.engineCount) + "','" 
                 +SqlText(MaterialData.engineNumberFirstID) + "','" + SqlText(MaterialData.customesName) + "','"
                 + MaterialData.prepareMaterialDateTime.ToString("G") + "','" + SqlText(MaterialData.fileCode) + "','" + SqlText(MaterialData.groupName) + "','" + SqlText(MaterialData.notifyCode) + "','" +
                 SqlText(MaterialData.n_Force) + "','" + SqlText(MaterialData.directFileCode) + "','" + SqlText(MaterialData.workEngineStatus) + "','" + MaterialData.adaptDateTime.ToString("G") + "','" + SqlText(MaterialData.materialDescript) + "','"
                 + MaterialData.planSendedDateTime.ToString("G") +
                "','" + MaterialData.planFinishDateTime.ToString("G") + "','" + SqlText(MaterialData.mainPruduceFatory) + "'," + MaterialData.partType.ToString() + ") ";

             return sql;
         }

       

         static public void OrderFormOpName_Update(string orderForm, string opName)
         {
             // Calls the procedure with positional arguments, so orderForm must stay first and
             // opName second; the ExecuteSQL result is discarded.
             string sql = "exec MES_计划BOM_发动机订单计划_下达工位_修改 '" + SqlText(orderForm) + "','" + SqlText(opName) + "'";
             DataAccess.ExecuteSQL(sql);
         }


         static public void OrderFormOpName_Select(string opName, out DataTable dt)
         {
             // Returns the order numbers assigned to this station whose 同步状态 is still 0.
             string searchName = "select 订单号 from  MES_计划BOM_发动机订单计划_下达工位  where 同步状态 = 0 and 工位号='" + SqlText(opName) + "'";
             DataAccess.ExecuteDataTable(searchName, out dt);
         }

         
         static public bool GetOperationGuid(string orderForm, string opName, out DataTable dt)
         {
             // Runs the assembly-guide procedure for one order and station; dt receives its result
             // set and the bool reports success.
             string sql = "exec MES_计划BOM_发动机装配指南_查询_下达到工位  '" + SqlText(orderForm) + "','" + SqlText(opName) + "'";
             return DataAccess.ExecuteDataTable(sql, out dt);
         }

         //获取订单计划信息  ，在PC工位使用最多
         static public bool GetOrderPlanEngineNumber_OrderForm(string orderForm, out DataTable dt)
         {
             // Passes only the order number to the order-plan procedure; the station is not part
             // of this query.
             string sql = "exec MES_计划BOM_发动机订单计划_查询_下达到工位  '" + SqlText(orderForm) + "'";
             return DataAccess.ExecuteDataTable(sql, out dt);
         }

         //专门针对PC工位的查询
         static public bool GetOrderPlanEngineNumberToPcStation(string orderForm, out DataTable dt)
         {
             // Calls a different procedure from GetOrderPlanEngineNumber_OrderForm with the same
             // single order-number argument.
             string sql = "exec MES_计划BOM_发动机号_查询_下达到工位  '" + SqlText(orderForm) + "'";
             return DataAccess.ExecuteDataTable(sql, out dt);
         }
         
        //以下实时下达追踪代码----------------------------------------------------
        //从SqlServer获取没有同步完成是Access订单数据
         private DataTable GetTraceCodeDataTableFromSqlServer(string opName)
         {
             // An instance method, unlike the static helpers around it. It returns dt even though
             // the ExecuteDataTable success flag is ignored, so the caller gets whatever
             // DataAccess assigned to dt.
             DataTable dt;
             // IsOK=0 limits the result to this station's rows in the main trace table that are
             // not yet marked done.
             string sql = "select 订单号,订单计划发动机号,发动机号,追踪代码,主物料号,工位号,操作者工号,班次代码,SAP物料号,发动机型号,发动机型号代码,发动机机型 from  MES_装配数据_发动机号_追踪代码 where  IsOK=0 and 工位号='"
                + SqlText(opName) + "'";
            DataAccess.ExecuteDataTable(sql, out dt); 
            
            return dt;
         }
       
         static private bool GetTraceCodeDataTableFromSqlServer_OpName(string opNameTraceCode, string opName, out DataTable dt)
         { 
             // Reads the pending rows of the station-dispatch table, where 是否同步=0, for the station
             // given as opName.
             string sql = "select 订单号,订单计划发动机号,发动机号,追踪代码,主物料号,工位号,操作者工号,班次代码,SAP物料号,发动机型号,发动机型号代码,发动机机型 from  MES_装配数据_发动机号_追踪代码_下达工位 where  是否同步=0  and 下达工位='"
                 + SqlText(opName) + "'";
             return DataAccess.ExecuteDataTable(sql, out dt);
         }
        

         static private bool GetTraceCodeDataTableFromSqlServer_OpName_Update(string opNameTraceCode, string opName)
         {    //修改的是 是否同步,这个表里面没有“是否同步Ok”
             // Sets 是否同步 to 1 only for rows that are still 0 and match both the source station and
             // the target station. Rows changed here stop appearing in the 是否同步=0 select above.
             string sql = "update MES_装配数据_发动机号_追踪代码_下达工位 set 是否同步=1 where  是否同步=0 and 工位号='" + SqlText(opNameTraceCode) + "' and 下达工位='" + SqlText(opName) + "'";
             return DataAccess.ExecuteSQL(sql);
         }
      
       

        public static void TestConnection()
        {
        }

        public static void OpNameGuidBasicPic_Select(string opName, out DataTable dt)
        {
            // Returns the station's basic guide image column in dt.
            string sql = "select 工位基本指导图片 from MES_计划BOM_工位与名称 where 工位号='" + SqlText(opName) + "'";
            if (! DataAccess.ExecuteDataTable(sql, out dt))
            {
            }
        }

        public static void OpNameGuidPic_Select(string opName, out DataTable dt)
        {
            // Returns each engine type code with its operation guide text and image for the
            // station; the table name is in brackets as a quoted SQL identifier.
            string sql = "select 发动机型号代码,工位操作指导,工位指导图片 from [MES_计划BOM_工位操作指南] where 工位号='" + SqlText(opName) + "'";
            DataAccess.ExecuteDataTable(sql, out dt);
        }

        #region 零部件装配


        //零部件装配索引表插入
        public static void  AssemblyPartIndexTableInsert(out long traceID)
        {
             // traceID is set first so it keeps a defined value, 0, if anything below throws.
             traceID = 0;
            try
            {
                // Builds the SQL for the index table insert, which DataAccess runs while returning
                // the new row's id through traceID.
                string sql = GetSqlStringAssemblyPartIndexTable();
                // Any exception from building or running the SQL is swallowed, so callers can only
                // detect failure by seeing traceID still 0, unless DataAccess itself sets another
                // value before failing.
                DataAccess.ExecuteNonQuery_newID(sql, out traceID);
            }
            catch (Exception )
            { }
         
        }

        //安装后检测表插入数据
        public static void VerifyAssemblyPartTableInsert(DataTable dt)
        {
              // Passes dt unchanged to the SQL Server insert method and returns nothing, so
              // callers get no success flag.
              VerifyAssemblyPartTableInsert_SqlServer(dt);
        }

      
        #endregion

    }
}
