/*
 * Reads and writes quality-verification, work-order, recipe and bill-of-materials data for
 * production stations. Almost every method builds a SqlParameter array, runs a stored procedure or
 * SQL text through DataLinkMesWork.DataAccess, and either returns the resulting DataTable or
 * copies columns from the first row into out parameters, with defaults when the call fails or
 * finds no rows. The static QualityVerifyStatus_Hash holds one verification flag per station:
 * _Write stores it and _Read returns it, with false when no flag exists. GetQualityDataTable_B5A
 * turns a Hashtable of raw tag values into a measurement table whose schema comes from
 * BuildDataTables_WWW, using GetNoNormalReal and GetQualityData_GoodBad_String to format some
 * values.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using bizFacade;
using System.Collections;
using DoWhatPlc;

namespace bizFacade
{
    /// <summary>
    /// 基础数据系统之民营
    /// </summary>
    public partial class BaseDataSystemMES
    {
       /// <summary>
       /// 获得质量数据验证基本数据
       /// </summary>
       /// <param name="opName"></param>
       /// <returns></returns>
        //测量验证结果列表 数据库
       public static DataTable BaseData_tagTable_QualityData_GoodBad_MIS_OpName(string opName)
       {
           DataTable tagTable;
           // Selects the enabled tags of one station where OpcServer_OPNAME is '1' and 监控属性代码 is
           // '1'. A null opName becomes an empty string, and each single quote is doubled, so the
           // value stays inside one SQL string literal.
           string sqlString = "SELECT  TagID,工位号,数据来源  FROM MES_基本变量_原始数据  where OpcServer_OPNAME = '1' " +
                      " and 是否启用 = 1  and 工位号='" + (opName ?? "").Replace("'", "''") + "' and (监控属性代码 = '" + "1" + "')";
           // The method does not check whether the query succeeded; it returns whatever table
           // DataAccess assigns to tagTable.
           DataLinkMesWork.DataAccess.ExecuteDataTable(sqlString, out tagTable);
           return tagTable;
       }

        /// <summary>
        /// 按工位得该工位的所有变量总成号
        /// </summary>
        /// <param name="opName"></param>
        /// <returns></returns>
       public static DataTable BaseData_tagTable_QualityData_GoodBad_MIS_OpName(string opName,string opNameFrom)
       {
           DataTable tagTable;
            // This overload filters on OpcServer_OPNAME '2' and also matches 数据来源 against
            // opNameFrom, so it narrows the tags to one data source and returns only the TagID
            // column. Both inputs get the same null-to-empty and quote-doubling treatment as the
            // first overload.
            string sqlString = "SELECT  TagID  FROM MES_基本变量_原始数据  where OpcServer_OPNAME = '2' " +
                      " and 是否启用 = 1  and 工位号='" + (opName ?? "").Replace("'", "''") + "' and 数据来源='" + (opNameFrom ?? "").Replace("'", "''") + "' and (监控属性代码 = '" + "1" + "')";

           DataLinkMesWork.DataAccess.ExecuteDataTable(sqlString, out tagTable);
           return tagTable;
       }
       
       /// <summary>
       ///质量数据验证hash 读取
       /// </summary>
       /// <param name="OpName"></param>
       /// <returns></returns>
        //质量数据验证Hash
        public static bool QualityVerifyStatus_Hash_Read(string OpName)
        {
            // A station with no stored entry reads as false, the same as a failed check. A stored
            // entry goes through Convert.ToBoolean, which handles the bool values written by
            // QualityVerifyStatus_Hash_Write.
            if(QualityVerifyStatus_Hash.Contains(OpName))
            {
                return Convert.ToBoolean(QualityVerifyStatus_Hash[OpName]);
            }
            return false;
        }

       /// <summary>
       ///质量数据验证hash写入
       /// </summary>
       /// <param name="OpName"></param>
       /// <param name="Result"></param>
        public static void QualityVerifyStatus_Hash_Write(string OpName,bool  Result)
        {
            // Works as an upsert: the first call for a station adds the key and later calls
            // overwrite it, so the table keeps only the latest result per station. Checking
            // Contains first avoids the exception that Add throws on a duplicate key.
            if (QualityVerifyStatus_Hash.Contains(OpName))
            {
                QualityVerifyStatus_Hash[OpName] = Result;
            }
            else
            {
                QualityVerifyStatus_Hash.Add(OpName,Result);
            }
        }

       /// <summary>
        /// 质量数据验证
       /// </summary>
       /// <param name="OpName"></param>
       /// <returns></returns>
        public static bool QulityDataVerify(string OpName,string EngineID_Subline,out string AlarmStr)
        {
            // These initial values only seed the output parameters below. Their final values come
            // from the procedure's outputs, and they keep these defaults when the call fails.
            int Result = 0;
            AlarmStr = "";
            string strPorce = "测量数据工位_监控系统_部装质量数据验证";
            SqlParameter[] paramertes = new SqlParameter[]
                     { new SqlParameter ("@工位号",OpName) ,
                         new SqlParameter("@部装总成号",EngineID_Subline),
                         new SqlParameter ("@是否报警",Result),//out
                         new SqlParameter("@报警工位号",AlarmStr)};//out
                        // The indexes follow the array order above: element 2 is the alarm flag
                        // and element 3 is the alarm station text. A Size of -1 on the string
                        // output lets SqlClient return text of any length instead of truncating
                        // it.
                        paramertes[2].Direction = ParameterDirection.Output;
                        paramertes[3].Size = -1;
                        paramertes[3].Direction = ParameterDirection.Output; 
            // The method returns true only when the call succeeds and the flag comes back as 0.
            // For example, a flag of 1 returns false with AlarmStr set to the procedure's text. A
            // failed call also returns false, with AlarmStr left empty.
            bool OK = DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strPorce, ref paramertes);
            if (OK)
            {
                // The output value goes through ToString before Convert.ToInt32, so the flag must
                // come back as text or a number that parses as an integer.
                Result = Convert.ToInt32(paramertes[2].Value.ToString());
                AlarmStr = paramertes[3].Value.ToString();
                if (Result == 0)
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// 分线质量数据验证
        /// </summary>
        /// <param name="OpName"></param>
        /// <param name="AlarmStr"></param>
        /// <returns></returns>
        public static bool QualityVerifyStatusOutline(string OpName, out string AlarmStr)
        {
            // Follows the same pattern as QulityDataVerify but calls a different procedure that
            // takes no sub-assembly number.
            int Result = 0;
            AlarmStr = "";
            string strPorce = "测量数据工位_监控系统_线外质量数据验证";
            SqlParameter[] paramertes = new SqlParameter[]
            {
                            new SqlParameter("@工位号",OpName),
                            new SqlParameter ("@是否报警",Result),//out
                            new SqlParameter("@报警工位号",AlarmStr)};//out
                    // With no sub-assembly parameter, the indexes move down by one: element 1 is
                    // the alarm flag and element 2 is the alarm station text, whose size is
                    // unlimited.
                    paramertes[1].Direction = ParameterDirection.Output;
                    paramertes[2].Size = -1;
                    paramertes[2].Direction = ParameterDirection.Output;
            bool OK = DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strPorce, ref paramertes);
            if (OK)
            {
                // A flag of 0 gives true. Any other flag, or a failed call, gives false, and
                // AlarmStr holds the returned text only when the call succeeded.
                Result = Convert.ToInt32(paramertes[1].Value.ToString());
                AlarmStr = paramertes[2].Value.ToString();
                if (Result == 0)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 解析变量值，得到质量数据表及工件信息
        /// </summary>
        public static void GetQualityDataTable_B5A(Hashtable valuList, string opName, DataTable BasicDataTagValue, DataTable BasicDataTagValueUpDown,
    out DataTable dt,
    out int qualityMask, out int engineTypeID, out string engineID, out string engineType, 
            out string partPallet,
    out string engineTraceCode, out string engineCap,
    Hashtable hashtable_EngineTypeID,
            out int mes_MustTest, out int onLineState,
            out int partMoveDirection, out int pressIsOK,
            out int pressIsNoOK
            )
        {
            // Every out value gets a default before the loop, so a tag type missing from valuList
            // leaves its output at 0 or an empty string instead of unassigned.
            mes_MustTest = 0;
            onLineState = 0;
            partMoveDirection = 0;
            pressIsOK = 0;
            pressIsNoOK = 0;
            // The result table gets its schema from BuildDataTables_WWW. Each column name written
            // to dtRow below must match a column created there, or the assignment throws and the
            // whole entry is dropped by the outer catch.
            dt = BuildDataTables_WWW();
            qualityMask = 0;
            engineTypeID = 0;
            engineID = "";
            engineType = "";
            engineTraceCode = "";
            engineCap = "";
            partPallet = "";
            QualityDataType typeValue;
            DataRow dtRow;
            DataRow[] tagValue_ADRow = null;
            DataRow[] tagValue_ADRowUpDown = null;
            string measureCount = "";
            string measureCount_EN = "";
            string tagValue_Unit = "";
            string upLimit = "";
            string downLimit = "";
            string stdValue = "";
            int modeValue;
            // Each Hashtable entry is handled on its own. Any exception inside the outer try drops
            // only that entry, and outputs already assigned by earlier entries keep their values.
            foreach (DictionaryEntry dictionaryEntry in valuList)
            {
                try
                {
                    // Every value in valuList must be a QualityDataType. Any other object fails
                    // the cast, and the outer catch skips that entry.
                    typeValue = (QualityDataType)dictionaryEntry.Value;
                    // Each handled tagValueType code fills one out parameter from tagValue, and
                    // codes not listed change nothing here. Hashtable enumeration order is not
                    // defined, so if two entries share a code, the one enumerated last wins.
                    switch (typeValue.tagValueType)
                    {
                        case 21:
                            qualityMask = Convert.ToInt32(typeValue.tagValue);
                            break;
                        case 8:
                            pressIsNoOK = Convert.ToInt32(typeValue.tagValue);
                            break;
                        case 9:
                            // Traced example: a raw value of 0 becomes 1. If
                            // hashtable_EngineTypeID maps 1 to "4", the result is 4. If the mapped
                            // value is "0", it becomes 1 again. The key is a boxed int, so the
                            // map's keys must also be stored as int for ContainsKey to match.
                            engineTypeID = Convert.ToInt32(typeValue.tagValue);
                            if (engineTypeID == 0)
                            {
                                engineTypeID = 1;
                            }
                            if (hashtable_EngineTypeID.ContainsKey(engineTypeID))
                            {
                                string engineTypeIDNew = hashtable_EngineTypeID[engineTypeID].ToString();
                                engineTypeID = Convert.ToInt32(engineTypeIDNew);
                                if (engineTypeID == 0)
                                {
                                    engineTypeID = 1;
                                }
                            }
                            break;
                        case 10:
                            engineID = Convert.ToString(typeValue.tagValue);
                            break;
                        case 11:
                            engineType = Convert.ToString(typeValue.tagValue);
                            break;
                        case 41:
                            partMoveDirection = Convert.ToInt32(typeValue.tagValue);
                            break;
                        case 51:
                            pressIsOK = Convert.ToInt32(typeValue.tagValue);
                            break;
                        case 78:
                            mes_MustTest = Convert.ToInt32(typeValue.tagValue);
                            break;
                        case 79:
                            onLineState = Convert.ToInt32(typeValue.tagValue);
                            break;
                        case 80:
                            partPallet = Convert.ToString(typeValue.tagValue);
                            break;
                    }
                    // Only entries whose tagProperty is 2 or 6 produce rows in dt. All other
                    // entries only feed the type-code switch above.
                    if (typeValue.tagProperty == 2 || typeValue.tagProperty == 6)
                    {
                        // Because enumeration order is not defined, this entry can be reached
                        // before the type-code-9 entry. In that case engineTypeID is still 0 here
                        // and is set to 1 before the mask test below.
                        if (engineTypeID == 0)
                        {
                            engineTypeID =1;
                        }
                        // Builds a DataTable.Select filter from the numeric tagID. No matching row
                        // gives an empty array, and the else branch further down then skips the
                        // entry.
                        tagValue_ADRow = BasicDataTagValue.Select("TagID = " + typeValue.tagID);
                        try
                        {
                            // The limits table may be null or unusable. Any exception from Select
                            // sets the row array to null, so the limit and standard-value fields
                            // below end up empty instead of dropping the entry.
                            tagValue_ADRowUpDown = BasicDataTagValueUpDown.Select("TagID = " + typeValue.tagID);
                        }
                        catch
                        {
                            tagValue_ADRowUpDown = null;
                        }
                        if (tagValue_ADRow.Length != 0)
                        {
                            // 机体类型 is a bit mask of the types a tag applies to. For example, a
                            // mask of 6 (binary 110) with engineTypeID 2 gives 6 & 2 = 2, so the
                            // row is kept. With engineTypeID 1 it gives 0, so the tag is skipped.
                            modeValue = Convert.ToInt32(tagValue_ADRow[0]["机体类型"]);
                            int result = modeValue & engineTypeID;
                            if (result == 0)
                            {
                                continue;
                            }
                            // Entries marked with isGoodBad -1 are left out of the table even when
                            // the type mask matches.
                            if (typeValue.isGoodBad == -1)
                            {
                                continue;
                            }
                        }
                        else
                        {
                            continue;
                        }
                        try
                        {
                            // Each descriptive column is read in its own try, so a missing column
                            // or null cell blanks only that field instead of discarding the whole
                            // entry.
                            measureCount = tagValue_ADRow[0]["测量位置"].ToString();
                        }
                        catch
                        {
                            measureCount = "";
                        }
                        try
                        {
                            measureCount_EN = tagValue_ADRow[0]["测量项目"].ToString();
                        }
                        catch
                        {
                            measureCount_EN = "";
                        }
                        try
                        {
                            tagValue_Unit = tagValue_ADRow[0]["测量单位"].ToString();
                        }
                        catch
                        {
                            tagValue_Unit = "";
                        }
                        try
                        {
                            // Limits come from the first matching row of the second table. A null
                            // or empty match gives an empty upper limit.
                            if (tagValue_ADRowUpDown != null && tagValue_ADRowUpDown.Length > 0)
                            {
                                upLimit = tagValue_ADRowUpDown[0]["值上限"].ToString();
                            }
                            else
                            {
                                upLimit = "";
                            }
                        }
                        catch
                        {
                            upLimit = "";
                        }
                        try
                        {
                            // The value is cleared before the read, so a tag with no limits row
                            // cannot inherit the lower limit of the previous entry.
                            downLimit = "";
                            if (tagValue_ADRowUpDown != null && tagValue_ADRowUpDown.Length > 0)
                            {
                                downLimit = tagValue_ADRowUpDown[0]["值下限"].ToString();
                            }
                        }
                        catch
                        {
                            downLimit = "";
                        }
                        try
                        {
                            // The same clearing applies to the standard value, which also comes
                            // from the limits table's first matching row.
                            stdValue = "";
                            if (tagValue_ADRowUpDown != null && tagValue_ADRowUpDown.Length > 0)
                            {
                                stdValue = tagValue_ADRowUpDown[0]["理论值"].ToString();
                            }
                        }
                        catch
                        {
                            stdValue = "";
                        }
                        //测量数据增加变量排序列 工位否保证规范性
                        //MES_基本变量_变速器
                        dtRow = dt.NewRow();
                        // TagID, position, item, unit, limits and ordering columns come from the
                        // lookups above. 工位号 is the opName argument, the same for every row.
                        dtRow["TagID"] = typeValue.tagID;
                        dtRow["测量位置"] = measureCount;
                        dtRow["测量项目"] = measureCount_EN;
                        dtRow["测量单位"] = tagValue_Unit;
                        dtRow["上限值"] = upLimit;
                        dtRow["下限值"] = downLimit;
                        dtRow["理论值"] = stdValue;
                        dtRow["工位号"] = opName;
                        dtRow["列位置"] = typeValue.tagOrderBy;
                        dtRow["变量排序"] = typeValue.tagItemOrderBy;
                        dtRow["IsGoodBad"] = typeValue.isGoodBad;
                        // The tagTypeID chooses how TagValue is formatted. 8203 expects a bool[]
                        // and turns it into a "1|0|" string, 8210 expects a two-element array and
                        // turns it into a decimal string, and every other id goes through
                        // Convert.ToString.
                        switch (typeValue.tagTypeID)
                        {
                            case 8203: //特性等级
                                dtRow["TagValue"] = GetQualityData_GoodBad_String((bool[])typeValue.tagValue);
                                break;
                            case 8209://序号
                                dtRow["TagValue"] = "";
                                break;
                            case 8210://非标数据（20130624）
                                dtRow["TagValue"] = GetNoNormalReal(typeValue.tagValue);
                                dt.Rows.Add(dtRow);
                                break;
                            default:
                                dtRow["TagValue"] = Convert.ToString(typeValue.tagValue);
                                dt.Rows.Add(dtRow);
                                break;
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// 创建数据表
        /// </summary>
        /// <returns></returns>
        public static DataTable BuildDataTables_WWW()
        {
            // Builds the empty schema that GetQualityDataTable_B5A fills. The ordering columns 列位置
            // and 变量排序, like IsGoodBad, are typed int, so sorts on them compare numbers and not
            // text. All the other values are stored as strings.
            DataTable tagValueTable = new DataTable();
            DataColumnCollection Columns = tagValueTable.Columns;
            tagValueTable.Columns.Add("TagID", typeof(string));
            tagValueTable.Columns.Add("TagValue", typeof(string));
            tagValueTable.Columns.Add("IsGoodBad", typeof(int));
            tagValueTable.Columns.Add("测量位置", typeof(string));
            tagValueTable.Columns.Add("测量项目", typeof(string));
            tagValueTable.Columns.Add("工位号", typeof(string));
            tagValueTable.Columns.Add("理论值", typeof(string));
            tagValueTable.Columns.Add("上限值", typeof(string));
            tagValueTable.Columns.Add("下限值", typeof(string));
            tagValueTable.Columns.Add("测量单位", typeof(string));
            tagValueTable.Columns.Add("列位置", typeof(int));
            tagValueTable.Columns.Add("变量排序", typeof(int));
            return tagValueTable;
        }
        /// <summary>
        /// 得到非标准实数（20130624）
        /// </summary>
        /// <param name="vDataValue"></param>
        /// <returns></returns>
        public static string GetNoNormalReal(object vDataValue)
        {
            try
            {
                string s1, s2, sResult;
                // A value that is not an Array throws in the cast and ends in the catch, which
                // returns "0.0".
                int count = ((Array)vDataValue).Length;
                sResult = "";
                // Only a pair of words is accepted: element 0 is the whole part and element 1 the
                // fraction. Any other length gives "0.0".
                if (count != 2) return "0.0";
                s1 = Convert.ToUInt16(((Array)vDataValue).GetValue(0)).ToString();
                // The fraction is padded to at least two digits. For example, [12, 5] gives
                // "12.05" and [3, 150] gives "3.150". A negative or oversized element fails
                // Convert.ToUInt16 and returns "0.0".
                s2 = Convert.ToUInt16(((Array)vDataValue).GetValue(1)).ToString("00");
                sResult = s1 + "." + s2;
                return sResult;

            }
            catch
            {
                return "0.0";
            }
        }
        /// <summary>
        /// 好坏质量数据转换为字符串
        /// </summary>
        /// <param name="QualityData_GoodBad"></param>
        /// <returns></returns>
        public static string GetQualityData_GoodBad_String(bool[] QualityData_GoodBad)
        {
            // A null array gives an empty string. Otherwise each flag becomes 1 or 0 followed by a
            // bar, so [true, false, true] gives "1|0|1|", with a trailing bar.
            string sResult = "";
            if (QualityData_GoodBad != null)
            {
                for (int i = 0; i < QualityData_GoodBad.Length; i++)
                {
                    sResult = sResult + Convert.ToInt32(QualityData_GoodBad[i]) + "|";
                }
            }
            return sResult;
        }

       /// <summary>
       /// 变速器序列号是否重号验证
       /// </summary>
       /// <param name="sn"></param>
       /// <returns></returns>
       public static Boolean EngineTypeID_IsNotRepeatedNumber(string sn)
       {
           DataTable dt_WorkID = new DataTable();
           Int32 BCount ;
           string strPorce = "北汽福田变速器序列号总线上线_是否重号";
           SqlParameter[] paramertes = new SqlParameter[]
                     { new SqlParameter ("@变速器序列号",sn) };//in
           // Returns true when the procedure's 数量 is 0, meaning the serial is not yet recorded. A
           // non-zero count gives false.
           if (DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strPorce, ref paramertes, out dt_WorkID) == true )
           {
                if (dt_WorkID.Rows.Count > 0)
                {
                    // Only the first row's 数量 column is read, and the value must convert to an
                    // integer.
                    BCount = Convert.ToInt32(dt_WorkID.Rows[0]["数量"]);
                    if (BCount == 0)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
           }
            // A failed call or an empty result also returns true, so callers treat "could not
            // check" the same as "not repeated".
            return true;
        }
       /// <summary>
       /// 根据配方号获得PLC配方内容
       /// </summary>
       /// <param name="OpName"></param>
       /// <param name="PLCRcipe"></param>
       /// <returns></returns>
       public static Boolean PLCRcipeByOpName(string OpName,  out byte[]bytes, out string tagStartAdr, int PLCRcipe)
       {
           // bytes starts as an empty array and tagStartAdr as an empty string, so both have safe
           // values when the method returns false.
           DataTable dt_WorkID = new DataTable();
           string strPorce = "ralderia_配方内容_根据配方号查询";
           tagStartAdr = "";
           bytes = new byte[0];
           SqlParameter[] paramertes = new SqlParameter[]
                     { new SqlParameter ("@配方号",PLCRcipe) };//in
           // The table is passed as a plain argument here, so the rows arrive in the instance
           // created above instead of a table assigned by DataAccess.
           if (DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strPorce, ref paramertes, dt_WorkID) == true)
           {
               if (dt_WorkID.Rows.Count > 0)
               {
                   // The start address comes from the first row only. Each row adds one byte in
                   // row order, so the byte array has exactly one element per returned row.
                   tagStartAdr = dt_WorkID.Rows[0]["地址"].ToString();
                   bytes = new byte[dt_WorkID.Rows.Count];
                   for (int i = 0; i < dt_WorkID.Rows.Count; i++)
                   {
                       // 操作号码 must fit in 0–255. A larger value makes Convert.ToByte throw
                       // OverflowException, which this method does not catch.
                       bytes[i] = Convert.ToByte(dt_WorkID.Rows[i]["操作号码"]);
                   }
                   return true;
               }
           }
            return false;
       }
        /// <summary>
        /// 改变当前PLC配方号的值
        /// </summary>
        /// <param name="opName"></param>
        /// <returns></returns>
       public static Boolean PLCRcipeCurrent(string opName, out byte[] bytes, out string tagStartAdr)
       {

           DataTable dt_WorkID = new DataTable();
           string strPorce = "ralderia_配方当前_查询";
           tagStartAdr = "";
           // Unlike PLCRcipeByOpName, bytes stays null when nothing is found, so callers must
           // check the return value before using the array.
           bytes = null;
           SqlParameter[] paramertes = new SqlParameter[]
                     { new SqlParameter ("@工位号",opName) };//in
           if (DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strPorce, ref paramertes, out dt_WorkID))
           {
               if (dt_WorkID.Rows.Count > 0)
               {
                   // The recipe currently active for the station is read in the same way: the
                   // address from the first row and one byte per row.
                   tagStartAdr = dt_WorkID.Rows[0]["地址"].ToString();
                   bytes = new byte[dt_WorkID.Rows.Count];
                   for (int i = 0; i < dt_WorkID.Rows.Count; i++)
                   {
                       bytes[i] = Convert.ToByte(dt_WorkID.Rows[i]["操作号码"]);
                   }
                   return true;
               }
           }
            return false;
       }
       /// <summary>
       /// 获得上线需要的BOM数据
       /// </summary>
       /// <param name="sn"></param>
       /// <returns></returns>
       public static Boolean   UpLoadPTO(string sn, out int PTO, out int NgearSwitch, out int RgearSwitch, out int SpeedSensor, out string PartTypeMid, out int Tcu_V, out float addOil, out int flange, 
           out int Slender, out int Putters)
       {
           // Every out value starts at zero or an empty string. Callers see these defaults
           // whenever the method returns false.
           DataTable dt_WorkID = new DataTable();
           PTO = 0;
           NgearSwitch = 0;
           RgearSwitch = 0;
           SpeedSensor = 0;
           Tcu_V = 0;
           PartTypeMid = "";
           addOil = 0;
           flange = 0;
           Slender = 0;
           Putters = 0;
           string strPorce = "北汽福田BOM_上线需要数据_查询";
           SqlParameter[] paramertes = new SqlParameter[]
                     { new SqlParameter ("@零件号", sn ) };//in
           if (DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strPorce, ref paramertes, out dt_WorkID))
           {
               if (dt_WorkID.Rows.Count > 0)
               {
                   // All fields come from the first row only. Each column must exist and hold a
                   // convertible value, or the exception reaches the caller.
                   PTO = Convert.ToInt32(dt_WorkID.Rows[0]["PTO"]);
                   NgearSwitch = Convert.ToInt32(dt_WorkID.Rows[0]["NgearSwitch"]);
                   RgearSwitch = Convert.ToInt32(dt_WorkID.Rows[0]["RgearSwitch"]);
                   SpeedSensor = Convert.ToInt32(dt_WorkID.Rows[0]["SpeedSensor"]);
                   PartTypeMid = dt_WorkID.Rows[0]["PartTypeMid"].ToString();
                   Tcu_V = Convert.ToInt32(dt_WorkID.Rows[0]["TCU"]);
                   // float.Parse uses the current culture, so the decimal separator in addOil must
                   // match the machine's locale settings. An empty or non-numeric value throws.
                   addOil = float.Parse(dt_WorkID.Rows[0]["addOil"].ToString());
                   flange = Convert.ToInt32(dt_WorkID.Rows[0]["flange"]);
                   Slender = Convert.ToInt32(dt_WorkID.Rows[0]["Slender"]);
                   Putters = Convert.ToInt32(dt_WorkID.Rows[0]["Putters"]);
                   return true;
               }
           }
            return false;
       }
        /// <summary>
        /// 获取是否有PKB
        /// </summary>
        /// <param name="EngineType"></param>
        /// <returns></returns>
        public static Boolean  Get_IsExistPKB(string EngineType)
        {
            // Returns true only when the first row's result column reads exactly "1". A failed
            // call, an empty table or any other value gives false.
            DataTable dt_WorkID = new DataTable();
            string strPorce = "北汽福田变速器序列号总线上线_获得PKB信息";
            SqlParameter[] paramertes = new SqlParameter[]
                     { new SqlParameter ("@零件号",EngineType ) };//in
            if (DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strPorce, ref paramertes, out dt_WorkID))
            {
                if (dt_WorkID.Rows.Count > 0)
                {
                    if (dt_WorkID.Rows[0]["result"].ToString() == "1")
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// 获取是否需要特殊工装
        /// </summary>
        /// <param name="EngineType"></param>
        /// <returns></returns>
        public static Boolean Get_IsExistSpecialShell(string EngineType)
        {
            DataTable dt_WorkID = new DataTable();
            // Uses the same "1" test as Get_IsExistPKB, but against a different procedure that is
            // also keyed by part number.
            string strPorce = "北汽福田变速器序列号总线上线_获得垫块工装信息";
            SqlParameter[] paramertes = new SqlParameter[]
                     { new SqlParameter ("@零件号",EngineType ) };//in

            if (DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strPorce, ref paramertes, out dt_WorkID))
            {
                if (dt_WorkID.Rows.Count > 0)
                {
                    if (dt_WorkID.Rows[0]["result"].ToString() == "1")
                    {
                        return true;
                    }
                }
            }
            return false;
        }


        public static DataTable  Get_IsExistLeftRight(string EngineType)
        {
            DataTable dt_WorkID = new DataTable();
            string strPorce = "北汽福田BOM_上线需要数据_左右置_查询";
            SqlParameter[] paramertes = new SqlParameter[]
                     { new SqlParameter ("@零件号", EngineType ) };//in
            // The success flag is ignored, and the caller gets whatever table DataAccess assigns,
            // including after a failed call.
            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strPorce, ref paramertes, out dt_WorkID);

            return dt_WorkID;
        }
        /// <summary>
        /// 获得变速器机型信息
        /// </summary>
        /// <param name="sn"></param>
        /// <param name="OpName"></param>
        /// <returns></returns>
        public static Boolean GetEngineTypeUpLoadOpName(string sn,string OpName,out int EngineTypeID, out string EngineType, out string OrderForm
            , out int Recipe1, out int Recipe2)
        {
            DataTable EngineID_CheckTable = new DataTable();
            EngineTypeID = 0;
            EngineType = "";
            OrderForm = "";
            Recipe1 = 0;
            Recipe2 = 0;
            string strPorce = "北汽福田变速器序列号总线上线_获得机型信息";
            SqlParameter[] paramertes = new SqlParameter[]
                     { new SqlParameter ("@变速箱总成号", sn),
                   new SqlParameter ("@工位号",OpName)};//in
            // On success, type code, part number and order number come from the first result row.
            // Recipe1 and Recipe2 keep their initial 0.
            if (DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strPorce, ref paramertes, out EngineID_CheckTable) == true )
            {
                if (EngineID_CheckTable.Rows.Count > 0)
                {
                    // 机型代码 must convert to an integer. A null or text value throws instead of
                    // returning false.
                    EngineTypeID = Convert.ToInt32(EngineID_CheckTable.Rows[0]["机型代码"]);
                    EngineType = EngineID_CheckTable.Rows[0]["零件号"].ToString();
                    OrderForm = EngineID_CheckTable.Rows[0]["订单号"].ToString();
                    return true;
                }
            }
            return false;
        }
       

        /// <summary>
        /// 获得PKB工位配置点
        /// </summary>
        /// <returns></returns>
        public static DataTable GetCheckOpName_BQ()
        {
            DataTable dt_WorkID = new DataTable();
            //获得所有工位数据
            string strPorce = "MES_计划BOM_工位与名称_查询_MQTT监控工位";
            // A null parameter array runs the procedure with no inputs, which lists the stations
            // configured for this query.
            SqlParameter[] paramertes = null;
            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strPorce, ref paramertes, out  dt_WorkID);
            return dt_WorkID;
        }

        /// <summary>
        /// 获得PKB工位配置点
        /// </summary>
        /// <returns></returns>
        public static DataTable GetCheckOpName()
        {
            DataTable dt_WorkID = new DataTable();
            // Lists stations in the same way, but through a different station-list procedure.
            string strPorce = "MES_计划BOM_工位与名称_查询";
            SqlParameter[] paramertes = null;
            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strPorce, ref paramertes, out dt_WorkID);
            return dt_WorkID;

        }
        /// <summary>
        /// 得到总装订单信息
        /// </summary>
        /// <returns></returns>

        public static DataTable GetOrder_BQ()
        {
            DataTable dt_HCL = new DataTable();

            string strPorce = "北汽福田生产订单计划_查询";
            SqlParameter[] paramertes = null;
            // Returns the production-order table without checking whether the call succeeded.
            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strPorce, ref paramertes, out dt_HCL);

            return dt_HCL;//存储过程

        }
        /// <summary>
        /// 获得PKB工位配置点
        /// </summary>
        /// <returns></returns>
        public static DataTable GetOrderOpName_BQ()
        {
            DataTable dt_WorkID = new DataTable();
            // This station query returns the line-entry stations, with no inputs.
            string strPorce = "MES_计划BOM_工位与名称_上线工位号查询";
            SqlParameter[] paramertes = null;
            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strPorce, ref paramertes, out dt_WorkID);
            return dt_WorkID;
        }
        /// <summary>
        /// 将订单下达到工位
        /// </summary>
        /// <param name="orderForm"></param>
        /// <param name="opName"></param>
        public static void DownOrderToOpName(string orderForm,string opName)
        {
        
            // Sends an order number to a station. Nothing is returned, and a failed call cannot be
            // detected by the caller.
            string strPorce = "北汽福田工位状态监控MOBY_增加_线首工位订单下达";
                        SqlParameter[] paramertes = new SqlParameter[]
                        {
                            new SqlParameter("@订单号",orderForm)
                            ,new SqlParameter("@工位号",opName)
                        };
            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strPorce, ref paramertes);
            return;

        }

        //已经下达的MOBY表，获得一个工位的已经下达的工作总成号
        public static DataTable  DownOrderToOpNameMobyList(string OpName,int tagTypeID=0)
        {
            // tagTypeID defaults to 0 and is passed as the 计数类型 filter, so callers that omit it
            // query counter type 0.
            DataTable dt_WorkID = new DataTable();
            SqlParameter[] paramertes = new SqlParameter[]
                        {
                            new SqlParameter("@工位号",OpName),
                              new SqlParameter("@计数类型",tagTypeID)
                        };

            string strPorce = "北汽福田工位状态监控MOBY_查询_订单下达用";
            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strPorce, ref paramertes, out dt_WorkID);
            return dt_WorkID;
          
        }


        /// <summary>
        /// 获得PKB工位配置点
        /// </summary>
        /// <returns></returns>
        public static DataTable GetNowWorkOrderData(string OpName, int CountNumber = 0)
        {
            // CountNumber defaults to 0 and is sent as 计数编号 together with the station.
            DataTable dt_WorkID = new DataTable();
            SqlParameter[] paramertes = new SqlParameter[]
                                {
                                    new SqlParameter("@工位号",OpName),
                                     new SqlParameter("@计数编号",CountNumber)
                                };

            string strPorce = "生产计划_派工订单_详细_工作总成信息_查询";
            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strPorce, ref paramertes, out dt_WorkID);
            return dt_WorkID;
        }

        //获得左右置
        public static DataTable GetNowWorkLeftRight(string EngineType)
        {
            DataTable dt_WorkID = new DataTable();
            SqlParameter[] paramertes = new SqlParameter[]
                                    {
                                        new SqlParameter("@机型",EngineType)
                                    };
            // Looks up the left/right orientation rows by the type string. Unlike
            // Get_IsExistLeftRight, it calls a different procedure with a 机型 parameter.
            string strPorce = "北汽福田BOM_左右置_查询";
            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strPorce, ref paramertes, out dt_WorkID);
            return dt_WorkID;
        }


        /// <summary>
        /// 民营线首扫码
        /// </summary>
        /// <param name="OpName"></param>
        /// <param name="CountNumber"></param>
        /// <returns></returns>
        public static DataTable GetMainLineNowWorkOrderData(string OpName,string EngineID, int CountNumber = 0)
        {

            DataTable dt_WorkID = new DataTable();
            SqlParameter[] paramertes = new SqlParameter[]
                                    {
                                        new SqlParameter("@工位号",OpName),
                                        new SqlParameter("@总成号",EngineID),
                                         new SqlParameter("@计数编号",CountNumber)
                                    };
            // Same inputs as GetNowWorkOrderData plus the scanned assembly number, sent to the
            // line-entry scan version of the work-order query.
            string strPorce = "生产计划_派工订单_详细_工作总成信息_线首扫码_查询";
            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strPorce, ref paramertes, out dt_WorkID);
            return dt_WorkID;

        }


        /// <summary>
        /// 获得PKB工位配置点
        /// </summary>
        /// <returns></returns>
        public static DataTable Order_Count_Select(string OpName, string OrderForm, int tagTypeID = 0)
        {

            DataTable dt_WorkID = new DataTable();
            // The counter id arrives as tagTypeID but is sent as @Number. It defaults to 0 when
            // omitted.
            SqlParameter[] paramertes = new SqlParameter[]
                                    {
                                        new SqlParameter("@工位号",OpName)
                                        ,new SqlParameter("@Number",tagTypeID)
                                              , new SqlParameter("@订单号",OrderForm)
                                    };

            string strPorce = "派工订单_计数表_查询";
            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strPorce, ref paramertes, out dt_WorkID);
            return dt_WorkID;
        }

        /// <summary>
        /// 派工订单计数表添加
        /// </summary>
        /// <param name="OpName"></param>
        /// <param name="Number"></param>
        public static void addOrderCount(string OpName, int Number, int type, string orderForm, int tagTypeID)
        {
            // The table created here is never filled. The procedure runs without a result set, and
            // its success is not reported.
            DataTable dt_WorkID = new DataTable();
            string strPorce = "派工订单_计数表_增加";
                                            SqlParameter[] paramertes = new SqlParameter[]
                                    {
                                        new SqlParameter("@工位号",OpName),
                                        new SqlParameter("@数量",Number),
                                              new SqlParameter("@操作类型",type),
                                              new SqlParameter("@订单号",orderForm),
                                              new SqlParameter("@名称类型",tagTypeID)
                                    };
            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strPorce, ref paramertes);

        }


        /// <summary>
        /// 获得PKB工位配置点
        /// </summary>
        /// <returns></returns>
        public static DataTable newSelectWorkOrder(string OpName,string EngineID )
        {
            DataTable dt_WorkID = new DataTable();
            // These parameter names have no leading @, unlike the other calls in this file.
            SqlParameter[] paramertes = new SqlParameter[]
                                    {
                                        new SqlParameter("工位号",OpName),
                                        new SqlParameter("分线总成号",EngineID)
                                    };

            string strPorce = "ralderia_总分线对应表_查询";
            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strPorce, ref paramertes, out dt_WorkID);
            return dt_WorkID;
        }



        public static void newAddOrderCount(string OpName, string EngineID, string orderForm, int tagTypeID)
        {
            DataTable dt_WorkID = new DataTable();
            // Writes one work record that ties the station, assembly number, order number and
            // counter id together. No result is returned.
            string strPorce = "生产计划_工作记录_增加";
            SqlParameter[] paramertes = new SqlParameter[]
                                    {
                                        new SqlParameter("@工位号",OpName),
                                        new SqlParameter("@总成号",EngineID),
                                        new SqlParameter("@订单号",orderForm),
                                        new SqlParameter("@计数编号",tagTypeID)
                                    };
            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strPorce, ref paramertes);

        }

        public static DataTable  lineOutTowBackWork_GetData(string OpName,int OrderType)
        {

            DataTable dt_WorkID = new DataTable();
            // OrderType is passed through as 排序方式 and selects the sort order of the
            // extracted-record query.
            SqlParameter[] paramertes = new SqlParameter[]
                                    {
                                        new SqlParameter("@工位号",OpName) ,
                                        new SqlParameter("@排序方式",OrderType) 
                                    };
            string strPorce = "测量数据发动机在线状态_抽取记录_查询";
            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strPorce, ref paramertes, out dt_WorkID);
            return dt_WorkID;
        }

        public static DataTable lineOutTowBackWorkEngineTypeCode_GetData(string OpName,string materialCode)
        {
            DataTable dt_WorkID = new DataTable();
            // Looks up the model for a part number at the given station and returns the
            // procedure's table unchanged.
            SqlParameter[] paramertes = new SqlParameter[]
                                    {
                                        new SqlParameter("@工位号",OpName) ,
                                        new SqlParameter("@零件编号",materialCode) 
                                    };
            string strPorce = "北汽福田工位状态监控_根据零件号获取型号_查询";
            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strPorce, ref paramertes, out dt_WorkID);
            return dt_WorkID;
        }

        /// <summary>
        /// 保存历史数据
        /// </summary>
        /// <param name="opName"></param>
        public static void MobySaveData(string opName)
        {
            // Asks the procedure to store history rows for one station. The success flag is
            // discarded.
            string strPorce = "北汽福田工位状态监控MOBY历史数据_增加";
            SqlParameter[] paramertes = new SqlParameter[]
                                    {
                                        new SqlParameter("@工位号",opName)
                                    };
            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strPorce, ref paramertes);

        }


        #region 电子看板
        /// <summary>
        ///获得数据
        ///  </summary>
        ///  <param name="sn"></param>
        ///  <returns></returns>
        public static string GetOrderDataBySn(string sn)
        {
            // Returns the order number from the first row. A failed call or an empty result leaves
            // the empty-string default.
            DataTable dt_WorkID = new DataTable();
            string orderData = "";
            string strPorce = "北汽福田变速器序列号_查询订单号";
            SqlParameter[] paramertes = new SqlParameter[]
                        {
                            new SqlParameter("@变速器序列号",sn)
                        };
            if (DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strPorce, ref paramertes, out dt_WorkID))
            {
                if (dt_WorkID.Rows.Count > 0)
                {
                    orderData = dt_WorkID.Rows[0]["订单号"].ToString();
                }
            }
            return orderData;

        }

        // 查询厂家格式代码
        ///  <summary>
        ///查询厂家格式代码
        ///  </summary>
        ///  <param name="dt"></param>
        public static void Factory_Select(out DataTable dt)
        {

            // A parameterless exec statement is passed as SQL text to ExecuteDataTable instead of
            // going through ExecuteStoredProcedure. The out table is whatever that call assigns.
            string sqlString = " exec 电子看板_零件图号_生产厂家_厂家_查询";

            DataLinkMesWork.DataAccess.ExecuteDataTable(sqlString, out dt);

        }
        /// <summary>
        ///快速查询 厂家格式代码
        ///  </summary>
        ///  <param name="str"></param>
        ///  <param name="dt"></param>
        public static void Factory_kuaisu_Select(string str, out DataTable dt)
        {
              // Filters the supplier formats by drawing number through a separate quick-search
              // procedure.
              string strPorce = "电子看板_零件图号_生产厂家_厂家_快速_查询";
              SqlParameter[] paramertes = new SqlParameter[]
      {
    	new SqlParameter("@零件图号",str)
    
    };
      
      
      DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strPorce, ref paramertes, out dt);
        
        }
        /// <summary>
        ///增加
        ///  </summary>
        ///  <param name="Lingjian_tuhao"></param>
        ///  <param name="Wuliaohao"></param>
        ///  <param name="Gongyingshang_number"></param>
        ///  <param name="Gongyingshang_name"></param>
        ///  <param name="Gongyingshang_shortname"></param>
        ///  <returns></returns>
        public static bool Factory_Insert(string Lingjian_tuhao, string Wuliaohao, string Gongyingshang_number, string Gongyingshang_name, string Gongyingshang_shortname)
        {

    // Five supplier fields go in as separate parameters. The returned bool is DataAccess's success
    // flag for the call.
    string strPorce = "电子看板_零件图号_生产厂家_厂家_增加";
    SqlParameter[] paramertes = new SqlParameter[]
    {
    	new SqlParameter("@零件图号",Lingjian_tuhao),
    new SqlParameter("@物料号",Wuliaohao),
    new SqlParameter("@供应商代码",Gongyingshang_number),
    new SqlParameter("@供应商名称",Gongyingshang_name),
    new SqlParameter("@供应商简称",Gongyingshang_shortname)
    };

    return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strPorce, ref paramertes);

        
        }
        /// <summary>
        ///  修改
        /// </summary>
        /// <param name="Changjia_num"></param>
        /// <param name="Lingjian_tuhao"></param>
        /// <param name="Wuliaohao"></param>
        /// <param name="Gongyingshang_number"></param>
        /// <param name="Gongyingshang_name"></param>
        /// <param name="Gongyingshang_shortname"></param>
        /// <returns></returns>
        public static bool Factory_Update(int Changjia_num, string Lingjian_tuhao, string Wuliaohao, string Gongyingshang_number, string Gongyingshang_name, string Gongyingshang_shortname)
        {


	// The 厂家代码 key picks the record to change, and the other five fields carry the new values.
	string strPorce = "电子看板_零件图号_生产厂家_厂家_修改";
        SqlParameter[] paramertes = new SqlParameter[]
    {
    	
    new SqlParameter("@厂家代码",Changjia_num),
    new SqlParameter("@零件图号",Lingjian_tuhao),
    new SqlParameter("@物料号",Wuliaohao),
    new SqlParameter("@供应商代码",Gongyingshang_number),
    new SqlParameter("@供应商名称",Gongyingshang_name),
    new SqlParameter("@供应商简称",Gongyingshang_shortname)
    };

    return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strPorce, ref paramertes);

        }
        /// <summary>
        ///  删除
        /// </summary>
        /// <param name="Changjia_num"></param>
        /// <returns></returns>
        public static bool Factory_Delete(int Changjia_num)
        {


          // Deletes by the 厂家代码 key alone and returns the call's success flag.
          string strPorce = "电子看板_零件图号_生产厂家_厂家_删除";
          SqlParameter[] paramertes = new SqlParameter[]
    {
    	new SqlParameter("@厂家代码",Changjia_num)
    
    };

    return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strPorce, ref paramertes);

        }




#endregion
      
        #region 电子看板称重
        /// <summary>
        ///称重画面显示数据
        ///  </summary>
        ///  <param name="engineID"></param>
        ///  <param name="dt"></param>
        public static void ShowWeightData_Select(string engineID,out DataTable dt)
        {
            // Reads the weighing data for an engine number into the caller's out table. No success
            // flag is returned.
            string strPorce = "测量数据合格_查询_称重";
            SqlParameter[] paramertes = new SqlParameter[]
        {
        new SqlParameter("@发动机号",engineID)

        };
            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strPorce, ref paramertes, out dt);

        }
        #endregion 
    }
}
