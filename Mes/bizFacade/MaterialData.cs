/*
 * Holds the material-verification state as public static and instance fields, and defines the
 * DataTable shape used to show and save it. MaterialTable() builds the empty schema, taking its
 * column names from the *Field strings. MaterialTable(int) loads one row of the shared
 * dt_Material_Verify table into the value fields. One MaterialTableSetDataRowValue overload builds
 * a row from the static fields plus a part row, and the other copies row to row.
 * CheckVeriftBarCode and GetVerifyBarCodeTableUnchecked both treat 0 in the 验证结果 column as not yet
 * verified, and SplitBarCode cuts a scanned barcode on '/'.
 */
using System;
using System.Data;
using System.Data.OleDb;


using DataLinkMesWork;

namespace bizFacade
{
    /// <summary>
    /// Static members are shared by every user of the class, while the part, barcode and
    /// verify-result value fields are per instance. Code that mixes them must fill both the statics
    /// and the instance it reads from.
    /// </summary>
    public class MaterialData
    {

        /// <summary>
        /// Returns a new, empty table with 41 columns in a fixed order. Each column name is read
        /// from the matching static *Field string at call time. Changing one of those strings
        /// therefore renames the columns of tables built afterwards and changes the keys every row
        /// accessor in this class uses.
        /// </summary>
        static public DataTable MaterialTable()
        {
            DataTable dt = new DataTable();
            DataColumn dCol;


            // MaterialTable(int) filters on this Int32 index column and unboxes it with an (int)
            // cast.
            dCol = new DataColumn(MaterialIndexField, System.Type.GetType("System.Int32"));
            dt.Columns.Add(dCol);

            dCol = new DataColumn(OrderFormField, System.Type.GetType("System.String"));
            dt.Columns.Add(dCol);

            dCol = new DataColumn(MainPruduceFatoryField, System.Type.GetType("System.String"));
            dt.Columns.Add(dCol);

            dCol = new DataColumn(EngineNumberField, System.Type.GetType("System.String"));
            dt.Columns.Add(dCol);

            dCol = new DataColumn(EngineNumberCodeField, System.Type.GetType("System.Int32"));
            dt.Columns.Add(dCol);

            dCol = new DataColumn(OpNameField, System.Type.GetType("System.String"));
            dt.Columns.Add(dCol);

            dCol = new DataColumn(PositionIDNameField, System.Type.GetType("System.String"));
            dt.Columns.Add(dCol);

            dCol = new DataColumn(SAPMaterialNumberField, System.Type.GetType("System.String"));
            dt.Columns.Add(dCol);

            dCol = new DataColumn(EngineNumberTypeField, System.Type.GetType("System.String"));
            dt.Columns.Add(dCol);

            dCol = new DataColumn(EngineNumberBasicTypeField, System.Type.GetType("System.String"));
            dt.Columns.Add(dCol);

            dCol = new DataColumn(CustomesNameField, System.Type.GetType("System.String"));
            dt.Columns.Add(dCol);

            // This is one of three DateTime columns, with the adapt date and the plan-sent date.
            // Neither MaterialTableSetDataRowValue overload writes them, so rows built by those
            // methods leave them DBNull.
            dCol = new DataColumn(PrepareMaterialDateTimeField, System.Type.GetType("System.DateTime"));
            dt.Columns.Add(dCol);

            dCol = new DataColumn(FileCodeField, System.Type.GetType("System.String"));
            dt.Columns.Add(dCol);

            dCol = new DataColumn(GroupNameField, System.Type.GetType("System.String"));
            dt.Columns.Add(dCol);

            dCol = new DataColumn(NotifyCodeField, System.Type.GetType("System.String"));
            dt.Columns.Add(dCol);

            dCol = new DataColumn(N_ForceField, System.Type.GetType("System.String"));
            dt.Columns.Add(dCol);

            dCol = new DataColumn(DirectFileCodeField, System.Type.GetType("System.String"));
            dt.Columns.Add(dCol);

            dCol = new DataColumn(WorkEngineStatusField, System.Type.GetType("System.String"));
            dt.Columns.Add(dCol);

            dCol = new DataColumn(AdaptDateTimeField, System.Type.GetType("System.DateTime"));
            dt.Columns.Add(dCol);

            dCol = new DataColumn(OrderFormDirectField, System.Type.GetType("System.String"));
            dt.Columns.Add(dCol);

            dCol = new DataColumn(MaterialDescriptField, System.Type.GetType("System.String"));
            dt.Columns.Add(dCol);

            dCol = new DataColumn(PlanSendedDateTimeField, System.Type.GetType("System.DateTime"));
            dt.Columns.Add(dCol);


            dCol = new DataColumn(MaterialNumberField, System.Type.GetType("System.String"));
            dt.Columns.Add(dCol);

            dCol = new DataColumn(PartDrawNumberField, System.Type.GetType("System.String"));
            dt.Columns.Add(dCol);

            dCol = new DataColumn(PartDrawNameField, System.Type.GetType("System.String"));
            dt.Columns.Add(dCol);

            // MaterialTable(int) unboxes this column and the next three with (int) casts. In the
            // table it reads, they must therefore hold Int32 values, not DBNull.
            dCol = new DataColumn(PartCountField, System.Type.GetType("System.Int32"));
            dt.Columns.Add(dCol);

            dCol = new DataColumn(PartCountVerifyField, System.Type.GetType("System.Int32"));
            dt.Columns.Add(dCol);

            dCol = new DataColumn(MaterialTraceField, System.Type.GetType("System.Int32"));
            dt.Columns.Add(dCol);

            dCol = new DataColumn(MaterialVerifyIDField, System.Type.GetType("System.Int32"));
            dt.Columns.Add(dCol);


            dCol = new DataColumn(ProduceFatoryCodeField, System.Type.GetType("System.String"));
            dt.Columns.Add(dCol);

            dCol = new DataColumn(ProduceFatoryField, System.Type.GetType("System.String"));
            dt.Columns.Add(dCol);


            // These three columns line up with SplitBarCode's input and its two outputs: the whole
            // code, the second '/' segment and the third '/' segment.
            dCol = new DataColumn(BarCodeField, System.Type.GetType("System.String"));
            dt.Columns.Add(dCol);

            dCol = new DataColumn(BarCode_MaterialField, System.Type.GetType("System.String"));
            dt.Columns.Add(dCol);

            dCol = new DataColumn(BarCode_SerailNumberField, System.Type.GetType("System.String"));
            dt.Columns.Add(dCol);


            // In this column, 0 means not yet verified. CheckVeriftBarCode and
            // GetVerifyBarCodeTableUnchecked both test for 0, and the first
            // MaterialTableSetDataRowValue overload resets it to 0.
            dCol = new DataColumn(MaterialVerifyResultField, System.Type.GetType("System.Int32"));
            dt.Columns.Add(dCol);

            dCol = new DataColumn(MaterialVerifyReasonField, System.Type.GetType("System.String"));
            dt.Columns.Add(dCol);

            dCol = new DataColumn(OperatorCodeField, System.Type.GetType("System.String"));
            dt.Columns.Add(dCol);

            dCol = new DataColumn(OperatorNameField, System.Type.GetType("System.String"));
            dt.Columns.Add(dCol);

            dCol = new DataColumn(OperatorShiftField, System.Type.GetType("System.String"));
            dt.Columns.Add(dCol);

            // This string column is filled with 选择 by the first MaterialTableSetDataRowValue
            // overload. The row-to-row overload does not copy it.
            dCol = new DataColumn(MaterialVerifySelectField, System.Type.GetType("System.String"));
            dt.Columns.Add(dCol);

            // Neither MaterialTableSetDataRowValue overload writes this column, so it stays DBNull
            // in the rows they build.
            dCol = new DataColumn(IsRepairIDField, System.Type.GetType("System.Int32"));
            dt.Columns.Add(dCol);

            return dt;
        }



        /// <summary>
        /// These shared tables are null until some code assigns them. Of them, dt_Material_Verify
        /// is the source that MaterialTable(int) and CheckVeriftBarCode read.
        /// </summary>
        public static System.Data.DataTable MaterialTableForSave = null;


        //订单计划
        public static System.Data.DataTable dt_OrderFormPlan = null;

        //发动机号验证
        public static System.Data.DataTable dt_EngineNumber = null;

        //物料
        public static System.Data.DataTable dt_Material = null;

        //物料验证
        public static System.Data.DataTable dt_Material_Verify = null;
        public static System.Data.DataTable dt_MaterialUnchecked = null;

        /// <summary>
        /// Fields come in pairs. A lower-case field holds the current value, and a *Field string
        /// holds the column name that value lives under in the tables built and read here. The name
        /// strings are mutable statics, not constants.
        /// </summary>
        public static string MaterialIndexField = "物料号表索引号";
        public static int firstOpNameTraceCode;
        public static int traceID;
        public static string FirstOpNameTraceCodeField = "上线工位追溯代码";
        public static string RepairReasonID = "1";
        public static string RepairReasonText = "设备返修";
        public static string orderForm;
        public static string OrderFormField = "订单号";
        public static string mainPruduceFatory;
        public static string MainPruduceFatoryField = "主配厂家";
        public static string engineNumber_OrderPlan;
        public static string EngineNumber_OrderPlanField = "订单计划发动机号";
        public static string engineNumber;
        public static string EngineNumberField = "发动机号";
        public static string engineTraceCode;
        public static string EngineTraceCodeField = "追踪代码";

        public static string opName;
        public static string OpNameField = "工位号";
        public static int cycleActualCycleTime;
        /// <summary>
        /// This column-name string has no Field suffix, unlike its neighbours; refer to it by this
        /// name.
        /// </summary>
        public static string CycleActualCycleTime = "实际循环时间";
        public static DateTime arrivedTime;
        public static string ArrivedTimeField = "到达时间";
        public static DateTime leavedTime;
        public static string LeavedTimeField = "离开时间";
        public static string operatorCode;
        public static string OperatorCodeField = "操作者工号";
        public static string operatorName;
        public static string OperatorNameField = "操作者姓名";
        public static string operatorShift;
        public static string OperatorShiftField = "班次代码";
        public static string operatorShiftName;
        public static string OperatorShiftNameField = "班次名称";
        public static string positionIDName;
        public static string PositionIDNameField = "工位名称";



        public static string sAPMaterialNumber;
        public static string SAPMaterialNumberField = "SAP物料号";
        public static string engineNumberType;
        public static string EngineNumberTypeField = "发动机型号";
        public static int engineNumberCode;
        public static string EngineNumberCodeField = "发动机型号代码";
        public static string engineNumberBasicType;
        public static string EngineNumberBasicTypeField = "发动机机型";
        public static string engineCount;
        public static string EngineCountField = "发动机数量";
        public static string engineNumberFirstID;
        public static string EngineNumberFirstIDField = "厂牌编号起始号";
        public static string customesName;
        public static string CustomesNameField = "客户名称";
        public static DateTime prepareMaterialDateTime;
        public static string PrepareMaterialDateTimeField = "投料日期";
        public static string fileCode;
        public static string FileCodeField = "文件编号";
        public static string groupName;
        public static string GroupNameField = "集团名称";
        public static string notifyCode;
        public static string NotifyCodeField = "通知号";
        public static string n_Force;
        public static string N_ForceField = "功率";
        public static string directFileCode;
        public static string DirectFileCodeField = "指南文件编号";
        public static string workEngineStatus;
        public static string WorkEngineStatusField = "装机状态";
        public static DateTime adaptDateTime;
        public static string AdaptDateTimeField = "适用状态";
        public static string OrderFormDirectField = "订单装配指导";
        public static string materialDescript;
        public static string MaterialDescriptField = "物料描述";
        public static DateTime planSendedDateTime;
        public static string PlanSendedDateTimeField = "计划下达日期";
        public static DateTime planFinishDateTime;
        public static string PlanFinishDateTimeField = "计划完工日期";


        /// <summary>
        /// From here on several value fields are instance members: produceFatory, materialNumber,
        /// partDrawNumber, partDrawName, partCount, partCountVerify, materialTrace,
        /// materialVerifyID, produceFatoryCode, the three barcode fields and materialVerifyResult.
        /// Each MaterialData object holds its own copy of these, while the statics around them stay
        /// shared.
        /// </summary>
        public string produceFatory = null;
        public static string ProduceFatoryField = "生产厂家";

        public static int partType = 0;
        public static string PartTypeField = "零件类型";

        public static int isGoodQuality;


        public string materialNumber = null;
        public static string MaterialNumberField = "物料号";
        public static string mainMaterialNumber;
        public static string MainMaterialNumberField = "主物料号";
        public string partDrawNumber = null;
        public static string PartDrawNumberField = "零件图号";
        public string partDrawName = null;
        public static string PartDrawNameField = "零件名称";

        public int partCount;
        public static string PartCountField = "零件数量";
        public int partCountVerify;
        public static string PartCountVerifyField = "零件数量验证";

        public int materialTrace;
        public static string MaterialTraceField = "是否扫描";
        public int materialVerifyID;
        public static string MaterialVerifyIDField = "扫描方式";

        public static int isMainMaterial = 0;
        public static string IsMainMaterialField = "是否主物料";

        public string produceFatoryCode = null;
        public static string ProduceFatoryCodeField = "厂家代码";

        public string barCode = null;
        public static string BarCodeField = "物料条码";
        public string barCode_Material = null;
        public static string BarCode_MaterialField = "物料条码物料号";
        public string barCode_SerailNumber = null;
        public static string BarCode_SerailNumberField = "物料条码批次";

        /// <summary>
        /// materialVerifyResult is per instance, but materialVerifyReason beside it is static.
        /// Loading a row through MaterialTable(int) on one object therefore changes the reason that
        /// every object sees.
        /// </summary>
        public int materialVerifyResult = 0;
        public static string MaterialVerifyResultField = "验证结果";
        public static string materialVerifyReason;
        public static string MaterialVerifyReasonField = "强制验证原因";

        public static DateTime operatorLoginTime;
        public static string OperatorLoginTimeField = "登录时间";
        public static DateTime operatorLogoutTime;
        public static string OperatorLogoutTimeField = "退出时间";


        public static string MaterialVerifySelectField = "验证";



        public static int dayActualCount = 0;
        public static string DayActualCountField = "日实际产量";
        public static int isRepairID = 0;

        public static int dayPlanCount = 0;
        public static string DayPlanCountField = "日计划产量";
        public static string IsRepairIDField = "返修标志";



        public static int ID = 0;

        #region 物料条码信息

        /// <summary>
        /// The index, the material number and the three barcode parts are kept twice, as an input
        /// set and as a confirmed set. The parts split the same three ways SplitBarCode produces.
        /// </summary>
        public static int materialIndexConfirm;

        public static string materialNumberConfirm;

        public static string barCodeInputForConfirm = null;
        public static string barCode_MaterialInputForConfirm = null;
        public static string barCode_SerailNumberInputForConfirm = null;

        public static string barCodeConfirm = null;
        public static string barCode_MaterialConfirm = null;
        public static string barCode_SerailNumberConfirm = null;
        #endregion



        /// <summary>
        /// Holds the index of the row last loaded by MaterialTable(int). Because it is static, it
        /// reflects the latest load from any instance, and it stays unchanged when no row matches.
        /// </summary>
        public static int materialIndex = 0;
        /// <summary>
        /// Copies one row of dt_Material_Verify, the one whose index column equals index, into the
        /// static and instance value fields. dt_Material_Verify must be assigned first, because it
        /// is dereferenced without a null check.
        /// </summary>
        public void MaterialTable(int index)
        {
            DataTable dt;

            dt = MaterialData.dt_Material_Verify;


            // Builds a filter such as 物料号表索引号= 7; if the index occurs more than once, only the
            // first match is used.
            DataRow[] dr = dt.Select(MaterialIndexField + "= " + index.ToString());
            // When no row matches, the method returns before any field is written, so the previous
            // values remain.
            if (dr == null || dr.Length == 0)
            {
                return;
            }
            // Int columns are unboxed with (int) and must hold Int32 values. A DBNull throws
            // InvalidCastException, which nothing here catches, so the load can stop after earlier
            // fields were already overwritten.
            materialIndex = (int)dr[0][MaterialIndexField];
            // String columns go through ToString, so a DBNull becomes an empty string rather than
            // null.
            orderForm = dr[0][OrderFormField].ToString();
            engineNumber = dr[0][EngineNumberField].ToString();
            engineNumberCode = (int)dr[0][EngineNumberCodeField];
            opName = dr[0][OpNameField].ToString();
            positionIDName = dr[0][PositionIDNameField].ToString();

            materialNumber = dr[0][MaterialNumberField].ToString();
            partDrawNumber = dr[0][PartDrawNumberField].ToString();
            partDrawName = dr[0][PartDrawNameField].ToString();
            partCount = (int)dr[0][PartCountField];
            partCountVerify = (int)dr[0][PartCountVerifyField];
            produceFatory = dr[0][ProduceFatoryField].ToString();
            produceFatoryCode = dr[0][ProduceFatoryCodeField].ToString();
            barCode = dr[0][BarCodeField].ToString();
            barCode_Material = dr[0][BarCode_MaterialField].ToString();
            barCode_SerailNumber = dr[0][BarCode_SerailNumberField].ToString();
            materialTrace = (int)dr[0][MaterialTraceField];
            materialVerifyID = (int)dr[0][MaterialVerifyIDField];

            operatorCode = dr[0][OperatorCodeField].ToString();
            operatorName = dr[0][OperatorNameField].ToString();
            operatorShift = dr[0][OperatorShiftField].ToString();

            materialVerifyResult = (int)dr[0][MaterialVerifyResultField];
            materialVerifyReason = dr[0][MaterialVerifyReasonField].ToString();
        }
        /// <summary>
        /// Fills drOut as a fresh, unverified row. Order, engine, station and operator values come
        /// from the static fields, which must hold the current job before the call. The part
        /// columns come from dr, and index is written as given. The verify result becomes 0, the
        /// reason becomes empty and the select column gets 选择.
        /// </summary>
        static public void MaterialTableSetDataRowValue(int index, DataRow dr, DataRow drOut)
        {
            // A null source row leaves drOut untouched.
            if (dr == null)
            {
                return;
            }

            // Any failure is swallowed, such as a column missing from dr or drOut, or a null
            // drOut. drOut then stays filled only up to the failing assignment.
            try
            {
                drOut[MaterialIndexField] = index;
                drOut[OrderFormField] = orderForm;
                drOut[EngineNumberField] = engineNumber;
                drOut[EngineNumberCodeField] = engineNumberCode;
                drOut[OpNameField] = opName;
                drOut[PositionIDNameField] = positionIDName;
                drOut[MaterialNumberField] = dr[MaterialNumberField];
                drOut[PartDrawNumberField] = dr[PartDrawNumberField];
                drOut[PartDrawNameField] = dr[PartDrawNameField];
                drOut[PartCountField] = dr[PartCountField];
                drOut[ProduceFatoryField] = dr[ProduceFatoryField];
                drOut[ProduceFatoryCodeField] = dr[ProduceFatoryCodeField];
                drOut[MaterialTraceField] = dr[MaterialTraceField];
                drOut[MaterialVerifyIDField] = dr[MaterialVerifyIDField];

                drOut[OperatorCodeField] = operatorCode;
                drOut[OperatorNameField] = operatorName;
                drOut[OperatorShiftField] = operatorShift;

                // Writing 0 here is what makes CheckVeriftBarCode return false and
                // GetVerifyBarCodeTableUnchecked pick the row up.
                drOut[MaterialVerifyResultField] = 0;
                drOut[MaterialVerifyIDField] = dr[MaterialVerifyIDField];
                drOut[MaterialVerifyReasonField] = "";
                drOut[MaterialVerifySelectField] = "选择";
            }
            catch
            {
                ;
            }
        }


        /// <summary>
        /// Copies the listed columns from dr into drOut; both rows are expected to have the
        /// MaterialTable() columns. Some columns are not copied, so drOut keeps its own values
        /// there: the main supplier, SAP number, type, customer and other order-detail columns, the
        /// three date columns, the select column and the IsRepairID column.
        /// </summary>
        static public void MaterialTableSetDataRowValue(DataRow dr, DataRow drOut)
        {
            if (dr == null)
            {
                return;
            }

            // As in the other overload, an error partway through the copy is swallowed and leaves
            // drOut partly filled.
            try
            {
                drOut[MaterialIndexField] = dr[MaterialIndexField];
                drOut[OrderFormField] = dr[OrderFormField];
                drOut[EngineNumberField] = dr[EngineNumberField];
                drOut[EngineNumberCodeField] = dr[EngineNumberCodeField];
                drOut[OpNameField] = dr[OpNameField];
                drOut[PositionIDNameField] = dr[PositionIDNameField];
                drOut[MaterialNumberField] = dr[MaterialNumberField];
                drOut[PartDrawNumberField] = dr[PartDrawNumberField];
                drOut[PartDrawNameField] = dr[PartDrawNameField];
                drOut[PartCountField] = dr[PartCountField];
                drOut[PartCountVerifyField] = dr[PartCountVerifyField];
                drOut[ProduceFatoryField] = dr[ProduceFatoryField];
                drOut[ProduceFatoryCodeField] = dr[ProduceFatoryCodeField];

                drOut[BarCodeField] = dr[BarCodeField];
                drOut[BarCode_MaterialField] = dr[BarCode_MaterialField];
                drOut[BarCode_SerailNumberField] = dr[BarCode_SerailNumberField];

                drOut[MaterialTraceField] = dr[MaterialTraceField];
                drOut[MaterialVerifyIDField] = dr[MaterialVerifyIDField];


                drOut[OperatorCodeField] = dr[OperatorCodeField];
                drOut[OperatorNameField] = dr[OperatorNameField];
                drOut[OperatorShiftField] = dr[OperatorShiftField];

                drOut[MaterialVerifyResultField] = dr[MaterialVerifyResultField];
                drOut[MaterialVerifyReasonField] = dr[MaterialVerifyReasonField];
            }
            catch
            {
                ;
            }
        }


        /// <summary>
        /// Splits barCode on '/' and returns the second segment as the material part and the third
        /// as the batch part; later segments are ignored. For "A/M100/B7" the outputs are M100 and
        /// B7. For "A/M100" the material is M100 and the batch is empty. With no '/' both outputs
        /// stay null.
        /// </summary>
        static public void SplitBarCode(string barCode, out string barCode_Material, out string barCode_SerailNumber)
        {
            barCode_Material = null;
            barCode_SerailNumber = null;

            string[] sa;

            // A null barCode makes Split throw. The outer catch absorbs that, and both outputs
            // stay null.
            try
            {
                sa = barCode.Split('/');

                if (sa != null)
                {
                    // With fewer than two segments the outputs remain null rather than empty
                    // strings.
                    if (sa.Length >= 2)
                    {
                        try
                        {
                            barCode_Material = sa[1];
                        }
                        catch
                        {
                            barCode_Material = ""; ;
                        }

                        // With exactly two segments, index 2 is out of range. The catch turns that
                        // into an empty batch part.
                        try
                        {
                            barCode_SerailNumber = sa[2];

                        }
                        catch
                        {
                            barCode_SerailNumber = ""; ;
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns false as soon as a row of dt_Material_Verify has 0 in 验证结果. Otherwise it returns
        /// true, which includes a null table or one with no rows.
        /// </summary>
        static public bool CheckVeriftBarCode()
        {
            DataTable dt;

            bool ret = true;

            dt = dt_Material_Verify;
            if (dt == null)
            {
                return ret;
            }

            for (int i = 0; i < dt.Rows.Count; i++)
            {
            	// The column is named by a literal equal to MaterialVerifyResultField's initial
            	// value and unboxed with (int). A DBNull there throws, and nothing in this method
            	// catches it.
            	if ((int)dt.Rows[i]["验证结果"] == 0)
                {
                    ret = false;
                    break;
                }
            }

            return ret;
        }


        /// <summary>
        /// Builds an empty six-column table: a string tag id, three string columns, a Double value
        /// column and an Int32 flag column. The names are literals, not the *Field strings,
        /// although 工位号 equals OpNameField's initial value.
        /// </summary>
        static public DataTable QualityTable()
        {
            DataTable dt = new DataTable();
            DataColumn dCol;

            dCol = new DataColumn("TagID", System.Type.GetType("System.String"));
            dt.Columns.Add(dCol);

            dCol = new DataColumn("工位号", System.Type.GetType("System.String"));
            dt.Columns.Add(dCol);

            dCol = new DataColumn("测量位置", System.Type.GetType("System.String"));
            dt.Columns.Add(dCol);

            dCol = new DataColumn("测量项目", System.Type.GetType("System.String"));
            dt.Columns.Add(dCol);

            dCol = new DataColumn("测量值", System.Type.GetType("System.Double"));
            dt.Columns.Add(dCol);

            dCol = new DataColumn("合格标志", System.Type.GetType("System.Int32"));
            dt.Columns.Add(dCol);

            return dt;
        }

        /// <summary>
        /// Returns a new MaterialTable() table holding copies of the rows of dt whose 验证结果 is 0,
        /// made with the row-to-row overload. If dt has rows with results 1, 0 and 0, the result
        /// has two rows and dt is left unchanged. The select column stays DBNull in the copies, and
        /// a null dt throws.
        /// </summary>
        static public DataTable GetVerifyBarCodeTableUnchecked(DataTable dt)
        {
            DataTable dt1 = MaterialData.MaterialTable();
            DataRow dr1;

            // Appending the int gives the filter text "验证结果 = 0".
            DataRow[] drs = dt.Select("验证结果 = " + 0);

            for (int i = 0; i < drs.Length; i++)
            {
                dr1 = dt1.NewRow();
                MaterialTableSetDataRowValue(drs[i], dr1);
                dt1.Rows.Add(dr1);
            }

            return dt1;
        }
    }
}
