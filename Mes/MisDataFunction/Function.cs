/*
 * Routes MES messages to handlers chosen by tag type ID: heartbeat, measurement capture, work
 * start, good or bad product leave, and alarm saving. Measurement capture reads a station's PLC
 * tag group, fills each tag's good/bad flag from order-indexed values in the same group, and
 * writes quality records through bizFacade. Per-station state lives in static Hashtables keyed by
 * station name, such as the leave gate flag and engine data. Handlers report back to the PLC
 * through Write_TagTypeID with a type ID and a bool. Almost every path swallows exceptions, so a
 * bad message or a failed database call leaves no trace.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using DoWhatPlc;
using MesServerWork;
using Newtonsoft.Json;
namespace MisDataFunction
{
    public class Function : MIS_BASE
    {
        /// <summary>
        /// Type 15 is set true only for the exact text "1"; MIS_Funtion already turns bool tags
        /// into "1" or "0".
        /// </summary>
        private static void Heartbeat(string opName, string tagValue)
        {
            if (tagValue == "1")
                Write_TagTypeID(15, opName, true);
            else
                Write_TagTypeID(15, opName, false);
        }

        #region ReadPLC_Sync_DataList_MesRead

        /// <summary>
        /// Wraps the MIS_BASE read. Each value comes back as text and is turned into a
        /// QualityDataType with JSON, keeping its key. Because the basic-data tables are out
        /// parameters, SaveQualityData can pass the inherited fields and so refresh them for later
        /// callers.
        /// </summary>
        public static void ReadPLC_Sync_DataList_MesRead(string opName, out Hashtable valueList, out DataTable BasicDataTagValue,
            out DataTable BasicDataTagValueUpDown, out Hashtable hashtable_EngineTypeID, out Hashtable hashtable_tagTable_OpName_SaveData)
        {
            valueList = new Hashtable();
            QualityDataSaveList retulut = MIS_BASE.ReadPLC_Sync_DataList_MesRead(opName);
            foreach (DictionaryEntry de in retulut.valuList)
            {
                valueList.Add(de.Key, JsonConvert.DeserializeObject<DoWhatPlc.QualityDataType>(de.Value.ToString()));
            }

            BasicDataTagValue = retulut.BasicDataTagValue;
            BasicDataTagValueUpDown = retulut.BasicDataTagValueUpDown;
            hashtable_EngineTypeID = retulut.hashtable_EngineTypeID;
            hashtable_tagTable_OpName_SaveData = retulut.hashtable_tagTable_OpName_SaveData;
        }

        /// <summary>
        /// Shared by every caller, so only one thread at a time builds a station's value list.
        /// </summary>
        static object lockerReadPLC_Sync_DataList_MesRead1 = new Object();
        /// <summary>
        /// Returns a map from integer TagID to a QualityDataType filled from the PLC tag format. A
        /// TagID that is not numeric throws from Convert.ToInt32, and a repeated TagID throws from
        /// Add. In both cases the lock is released as the exception leaves.
        /// </summary>
        public static Hashtable ReadPLC_Sync_DataList_MesRead(string opName)
        {
            lock (lockerReadPLC_Sync_DataList_MesRead1)
            {
                Hashtable valuList = new Hashtable();
                List<TagIDTagFormat> lTagIDTagFormat = MIS_BASE.ReadPLC_GroupData(opName);
                foreach (TagIDTagFormat tif in lTagIDTagFormat)
                {

                    int key = Convert.ToInt32(tif.TagID);
                    TagFormat tf = tif.TF;
                    QualityDataType _qualityDataType = new QualityDataType();
                    _qualityDataType.tagID = tf.TagID;
                    _qualityDataType.tagTypeID = tf.TagTypeID;
                    _qualityDataType.opName = opName;
                    // Starting value that stays in place unless GetQualityData_GoodBad_Values
                    // assigns a flag to the tag.
                    _qualityDataType.isGoodBad = 0xc0;
                    int qua;
                    // If parsing fails, TryParse leaves 0, so a blank quality, order or item order
                    // becomes 0.
                    int.TryParse(tf.TagQuality, out qua);
                    _qualityDataType.tagQuality = qua;
                    _qualityDataType.tagValueType = tf.TagTypeCodeID;
                    int orde;
                    int.TryParse(tf.TagOrderBy, out orde);
                    _qualityDataType.tagOrderBy = orde;
                    int oitem;
                    int.TryParse(tf.TagItemOrderBy, out oitem);
                    _qualityDataType.tagItemOrderBy = oitem;
                    _qualityDataType.tagProperty = tf.TagProperty;
                    _qualityDataType.tagValue = tf.TagValue;
                    valuList.Add(key, _qualityDataType);
                }
                return valuList;
            }

        }

        #endregion
        /// <summary>
        /// "0" clears acknowledgement type 20. Any other value must parse as an integer before
        /// saving; text such as "abc" throws FormatException, which MIS_Funtion catches.
        /// </summary>
        private static void MesRead(string opName, string tagValue, int tagid)
        {
            if (tagValue == "0")
                Write_TagTypeID(20, opName, false);
            else
            {
                SaveQualityData(opName, Convert.ToInt32(tagValue), tagid);


            }
        }
        /// <summary>
        /// Reloads the station's tags and the basic-data fields, resolves good/bad flags, and then
        /// lets GetQualityDataTable_B5A derive the record fields. Acknowledgement type 20 is
        /// written true whether the save succeeds or throws.
        /// </summary>
        private static void SaveQualityData(string opName, int tagValue, int tagID)
        {
            try
            {
                int QualityDataID;
                int EngineTypdID = 0;
                int FalutItemID = 0;
                string Engine = "";
                string ItemID = "";
                string ItemName = "";
                string QualityMark = "";
                string DecisionValue = "";
                DataTable ProductOffLine = bizFacade.BaseDataSystemMES.BuildDataTables_WWW();
                //加载保存工位的tag数据
                Hashtable valuList;
                ReadPLC_Sync_DataList_MesRead(opName, out valuList,
                    out BasicDataTagValue,
                    out BasicDataTagValueUpDown,
                    out hashtable_EngineTypeID,
                    out hashtable_tagTable_OpName_SaveData);
                valuList = GetQualityData_GoodBad_Values(valuList);
                int AllowedRollBack;
                int LeftProducts;
                int MeasureDelay;
                int TimeSpanNextTownhole;
                int RecordingTimeWindow;
                bizFacade.BaseDataSystemMES.GetQualityDataTable_B5A(valuList, opName, BasicDataTagValue, BasicDataTagValueUpDown,
                    out ProductOffLine, out QualityDataID, out EngineTypdID, out Engine, out ItemID, out DecisionValue, out ItemName,
                    out QualityMark, hashtable_EngineTypeID,
                    out AllowedRollBack, out LeftProducts, out MeasureDelay, out TimeSpanNextTownhole, out RecordingTimeWindow);

                // A station missing from the map gives null, and Convert.ToInt32(null) is 0, so
                // nothing is saved. Only a nonzero setting writes records.
                if (Convert.ToInt32(hashtable_tagTable_OpName_SaveData[opName]) != 0)
                {
                    DateTime dtMarking = DateTime.Now;
                    //批量入库
                    bizFacade.BaseDataSystemMES.BaseData_tagTable_QualityData_B5A_IndexInsert(Engine, tagID, ItemID, EngineTypdID, opName, QualityDataID, DecisionValue, out FalutItemID);
                    bizFacade.BaseDataSystemMES.BaseData_tagTable_QualityData_B5A_Insert(FalutItemID, EngineTypdID, Engine, opName, ProductOffLine);
                }
                Write_TagTypeID(20, opName, true);
            }
            catch (Exception)
            {
                Write_TagTypeID(20, opName, true);
            }
        }

        /// <summary>
        /// Same save as SaveQualityData, but it reads raw values through the locked overload and
        /// reuses BasicDataTagValue, BasicDataTagValueUpDown and hashtable_EngineTypeID as last
        /// set, so an earlier refresh must have filled them. Type 20 is written only when an
        /// exception occurs.
        /// </summary>
        public static void SaveQualityData_Mes(string opName, int tagID)
        {

            try
            {
                int QualityDataID;
                int EngineTypdID = 0;
                int FalutItemID = 0;
                string Engine = "";
                string ItemID = "";
                string ItemName = "";
                string QualityMark = "";
                string DecisionValue = "";
                DataTable ProductOffLine = bizFacade.BaseDataSystemMES.BuildDataTables_WWW();
                Hashtable valuList = ReadPLC_Sync_DataList_MesRead(opName);
                valuList = GetQualityData_GoodBad_Values(valuList);
                int AllowedRollBack;
                int LeftProducts;
                int MeasureDelay;
                int TimeSpanNextTownhole;
                int RecordingTimeWindow;
                bizFacade.BaseDataSystemMES.GetQualityDataTable_B5A(valuList, opName, BasicDataTagValue, BasicDataTagValueUpDown,
                    out ProductOffLine, out QualityDataID, out EngineTypdID, out Engine, out ItemID, out DecisionValue, out ItemName,
                    out QualityMark, hashtable_EngineTypeID,
                    out AllowedRollBack, out LeftProducts, out MeasureDelay, out TimeSpanNextTownhole, out RecordingTimeWindow);
                if (Convert.ToInt32(hashtable_tagTable_OpName_SaveData[opName]) != 0)
                {
                    DateTime dtMarking = DateTime.Now;
                    //批量入库
                    bizFacade.BaseDataSystemMES.BaseData_tagTable_QualityData_B5A_IndexInsert(Engine, tagID, ItemID, EngineTypdID, opName, QualityDataID, DecisionValue, out FalutItemID);
                    bizFacade.BaseDataSystemMES.BaseData_tagTable_QualityData_B5A_Insert(FalutItemID, EngineTypdID, Engine, opName, ProductOffLine);
                }
            }
            catch (Exception)
            {

                Write_TagTypeID(20, opName, true);

            }
        }
        /// <summary>
        /// Works in two passes. The first collects order-indexed good/bad values, and the second
        /// copies them onto measurement tags by their tagOrderBy. The result is a Hashtable clone;
        /// if anything throws outside the inner try, the input list is returned unchanged.
        /// </summary>
        public static Hashtable GetQualityData_GoodBad_Values(Hashtable valuList)
        {
            try
            {
                Hashtable valuList_New = (Hashtable)valuList.Clone();
                // Slots are tagOrderBy - 1, so only orders 1 to 128 fit. Order 0 or 129 throws and
                // makes the whole method return the input.
                int[] GoodBadValue = new int[128]; ;
                int orderKey;
                QualityDataType value;
                foreach (DictionaryEntry de in valuList)
                {
                    orderKey = Convert.ToInt32(de.Key);
                    value = (QualityDataType)de.Value;
                    if (value.tagProperty == 1)
                    {
                        // A type-8203 tag carries the whole array. Taking it replaces any slots
                        // filled so far and stops the loop, so the array tag decides all flags.
                        if (value.tagTypeID == 8203)
                        {
                            GoodBadValue = (int[])value.tagValue;
                            break;
                        }
                        // Example: a property-1 tag with tagOrderBy 3 and value 1 sets slot 2 to
                        // 1.
                        GoodBadValue[value.tagOrderBy - 1] = Convert.ToInt32(value.tagValue);
                    }
                    if (value.tagProperty == 8)
                    {
                        if (value.tagTypeID == 8203)
                        {
                            GoodBadValue = (int[])value.tagValue;
                            break;
                        }
                        GoodBadValue[value.tagOrderBy - 1] = Convert.ToInt32(value.tagValue);
                    }
                    if (value.tagProperty == 7)
                    {
                        GoodBadValue[value.tagOrderBy - 1] = Convert.ToInt32(value.tagValue);
                    }
                }
                foreach (DictionaryEntry de in valuList)
                {
                    orderKey = Convert.ToInt32(de.Key);
                    value = (QualityDataType)de.Value;
                    // Bool tags carry "True" or "False"; they are stored as "1" for anything other
                    // than exactly "False", and "0" otherwise.
                    if (value.tagTypeID == 11)
                    {

                        if (value.tagValue.ToString() == "False")
                        {
                            value.tagValue = "0";

                        }
                        else
                        {
                            value.tagValue = "1";
                        }

                        valuList_New[orderKey] = value;
                    }
                    // Properties 2 and 6 receive flags. With the slot example above, a property-2
                    // tag with tagOrderBy 3 gets isGoodBad 1. An out-of-range order is swallowed
                    // by the inner catch, so that tag keeps its earlier value.
                    if (value.tagProperty == 2 || value.tagProperty == 6)
                    {

                        try
                        {
                            if (GoodBadValue != null)
                            {
                                value.isGoodBad = Convert.ToInt32(GoodBadValue[value.tagOrderBy - 1]);
                                valuList_New[orderKey] = value;
                            }
                            else
                            {
                                value.isGoodBad = 0;
                                valuList_New[orderKey] = value;
                            }
                        }
                        catch (Exception)
                        {

                        }

                    }
                }
                return valuList_New;
            }
            catch
            {
                return valuList;
            }

        }

        /// <summary>
        /// Per-station gate for the leave handlers: they run only while the flag reads true, and
        /// clear it when they start.
        /// </summary>
        static Hashtable EngTypeGetOver = new Hashtable();
        public static void IsEngTypeGetOver_Write(string OpName, bool value)
        {
            {
                if (EngTypeGetOver.ContainsKey(OpName))
                {
                    EngTypeGetOver[OpName] = value;
                }
                else
                {
                    EngTypeGetOver.Add(OpName, value);
                }
            }
        }
        /// <summary>
        /// A station that was never written reads as true, so its first leave is allowed.
        /// </summary>
        public static bool IsEngTypeGetOver_Read(string OpName)
        {
            {
                if (EngTypeGetOver.ContainsKey(OpName))
                {
                    return Convert.ToBoolean(EngTypeGetOver[OpName]);
                }
                else
                {
                    return true;
                }
            }
        }
        /// <summary>
        /// Per-station object store; reading a station never written returns null instead of
        /// throwing.
        /// </summary>
        static Hashtable EngineData_Hash = new Hashtable();
        public static void EngineData_Hash_Write(string OpName, object value)
        {
            if (EngineData_Hash.ContainsKey(OpName))
            {
                EngineData_Hash[OpName] = value;
            }
            else
            {
                EngineData_Hash.Add(OpName, value);
            }
        }
        public static object EngineData_Hash_Read(string OpName)
        {
            if (EngineData_Hash.ContainsKey(OpName))
            {
                return EngineData_Hash[OpName];
            }
            else
            {
                return null;
            }
        }
        private DataTable ChangeQualificationMark(DataTable dt)
        {
            DataTable aNewDataTableBox = dt.Copy();
            for (int p = 0; p < dt.Rows.Count; p++)
            {
                string strSQLs = dt.Rows[p]["变量排序"].ToString();
                if (strSQLs == "0")
                {
                }
            }
            return aNewDataTableBox;
        }
        /// <summary>
        /// MIS功能
        /// </summary>
        /// <param name="e"></param>
        public static void MIS_Funtion(object e)
        {
            // Expects exactly four '|'-separated parts: source, message type, client IP and a JSON
            // ReturnValueString. JSON that itself contains '|' yields more parts, so the message
            // is dropped. A null TagValue is ignored. Bool tags (TagTypeCodeID 11) are turned into
            // "1" for "1" or "true" in any case and "0" otherwise. Any exception, such as a
            // station missing from hashtableOpName_IsHaveComputer, is swallowed.
            try
            {
                string message = e.ToString();
                string[] mess = message.Split('|');
                if (mess.Length != 4) return;
                string from = mess[0].ToString();
                string mesType = mess[1].ToString();
                string clientip = mess[2].ToString();
                string readValue = mess[3].ToString();
                ReturnValueString rv = JsonConvert.DeserializeObject<ReturnValueString>(readValue);
                if (rv.TagValue == null) return;
                int tagTypeID = Convert.ToInt32(rv.TagTypeID);
                string opName = rv.OpName.ToString();
                int TagID = Convert.ToInt32(rv.TagID);
                string tagValue;
                if (Convert.ToInt32(rv.TagTypeCodeID) == 11)
                {
                    switch (rv.TagValue.ToLower())
                    {
                        case "1":
                        case "true":
                            tagValue = "1";
                            break;
                        default:
                            tagValue = "0";
                            break;
                    }

                }
                else
                {
                    tagValue = rv.TagValue.ToString();
                }
                switch (tagTypeID)
                {
                    case 19:
                        //Metrology数采
                        MesRead(opName, tagValue, TagID);
                        break;
                    case 14:
                        //心跳
                        Heartbeat(opName, tagValue);
                        break;
                    case 44:
                        //加载工艺
                        break;
                    case 2:
                        //开工
                        WorkStart(rv);
                        break;
                    case 51:
                        //良品下线
                        if (MIS_BASE.hashtableOpName_IsHaveComputer[opName].ToString() == "1")
                        {
                            Function.SaveProductLeaveData(opName, 1);
                        }
                        break;
                    case 8:
                        //不良下线
                        if (MIS_BASE.hashtableOpName_IsHaveComputer[opName].ToString() == "1")
                        {
                            Function.SaveProductLeaveData(opName, 2);
                        }
                        break;
                    case 103:
                        //异常信息保存
                        Alarm_Insert(rv);
                        break;
                }
            }
            catch (System.Exception)
            {
                //失败
            }
        }
        //异常插入
        private static void Alarm_Insert(ReturnValueString rv)
        {
            // Copies the alarm fields out of the message, converting them to typed values. A null
            // TagKeepTime gives 0 and a null timestamp gives DateTime.MinValue, while badly formed
            // text throws and is caught by MIS_Funtion.
            string TagID;

            string TagTypeID;

            //异常的变量类型
            TagID = rv.TagID;
            TagTypeID = rv.TagTypeID;
            //工位
            string opName = rv.OpName;
            //异常值
            int TagValue = Convert.ToInt32(rv.TagValue);

            DateTime TimeStampBefore = Convert.ToDateTime(rv.TimeStampBefore);


            //异常发生的时间戳
            DateTime TimeStamp = Convert.ToDateTime(rv.TimeStamp);

            //异常持续的时间
            int TagKeepTime = Convert.ToInt32(rv.TagKeepTime);
            //顺序点列表
            string OrderValue = rv.TagOrderBy;
            //异常名
            string ItemValue = rv.ItemName;
            //轴号
            string ShaftValue = rv.ShaftID;
            bizFacade.BaseDataSystemMES.Alarm_Insert(TagID, TagTypeID, opName, TagValue, TimeStampBefore, TimeStamp, TagKeepTime, ItemValue, ShaftValue, OrderValue);
        }
        private static void WorkStart(ReturnValueString rv)
        {
            ReturnValueObject rv1 = rv.ReturnValueToObject();
            string OpName = rv1.OpName;
            DateTime TimeStampBefore = rv1.TimeStampBefore;
            DateTime TimeStamp = rv1.TimeStamp;
            int TagKeepTime = rv1.TagKeepTime;
            int Target = 0;
            string IsPass = "";
            int OpNameUpDownType = 0;
            string TagValue = "0";

            switch (((object)rv1.TagValue).ToString().ToLower())
            {
                case "1":
                case "true":
                    TagValue = "1";
                    break;
                default:
                    TagValue = "0";
                    break;
            }

            // The station's PLC type-21 value decides the pass flag: 1 gives "1" and any other
            // number gives "0".
            OpNameUpDownType = Convert.ToInt32(ReadPLC(21, OpName));
            if (OpNameUpDownType == 1)
            {//上线工位
                IsPass = "1";
            }
            else
            {
                IsPass = "0";
            }

            int EngineTypeID, SortID;
            string TagTag, IsTestLine, engineGroupID;
            GetEngineTypeFromPLC(OpName, out EngineTypeID, out TagTag, out IsTestLine, out SortID, out engineGroupID);
            // Only the station, test-line flag and sort ID from GetEngineTypeFromPLC, the
            // timestamps, keep time and pass flag vary; the target is 0 and the last two arguments
            // are null and 0.
            bizFacade.BaseDataSystemMES.WorkStartInsert_AutoWorkStation(OpName, IsTestLine, SortID, TimeStampBefore, TimeStamp, TagKeepTime, Target, null, IsPass,
                0);
        }
        /// <summary>
        /// Acts only on "0": it clears acknowledgement types 5, 66, 51, 8, 7 and 20 in that order.
        /// It records a leave only when the station's gate is open, using the PLC type-21 value as
        /// the mark, and then sends the station counts.
        /// </summary>
        private static void WorkStart(string opName, string tagValue)
        {
            try
            {
                if (tagValue == "0")
                {
                    Write_TagTypeID(5, opName, false);
                    Write_TagTypeID(66, opName, false);
                    Write_TagTypeID(51, opName, false);
                    Write_TagTypeID(8, opName, false);
                    Write_TagTypeID(7, opName, false);
                    Write_TagTypeID(20, opName, false);
                    if (IsEngTypeGetOver_Read(opName))
                    {
                        SaveProductLeaveData_AutoWorkStation(opName, Convert.ToInt32(ReadPLC(21, opName)));

                    }
                    SendActuallyCount(opName, 0);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The gate check and clear make repeated leave signals do nothing until the flag is set
        /// true again. Quality mark 1 maps to "PASS" and every other mark maps to "FAIL".
        /// </summary>
        private static void SaveProductLeaveData(string opName, int QualityMark)
        {
            try
            {
                if (IsEngTypeGetOver_Read(opName) == false)
                {
                    return;
                }
                // The gate is cleared before the lookups below, so it stays closed even if one of
                // them throws.
                IsEngTypeGetOver_Write(opName, false);

                string TagValue;
                switch (QualityMark)
                {
                    case 1:
                        TagValue = "PASS";
                        break;
                    default:
                        TagValue = "FAIL";
                        break;
                }
                int OpType;
                DateTime dtArrivedTime;
                DateTime MarkTime;
                int TimeDiff;
                string lineType = "";
                OpType = Convert.ToInt32(hashtableOpName_OpType[opName]);
                //到达时间，离开时间为秒差
                dtArrivedTime = (DateTime)m_WorkStart_OpName_Time[opName];
                MarkTime = DateTime.Now;
                // Whole seconds between arrival and now; for example, arriving at 10:00:00 and
                // leaving at 10:01:30 gives 90.
                TimeDiff = Convert.ToInt32(MarkTime.Subtract(dtArrivedTime).TotalSeconds);
                //线体方式
                lineType = hashtableOpName_LineType[opName].ToString();
                SendActuallyCount(opName, 0);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Applies the same one-shot gate as SaveProductLeaveData: it returns while the flag is
        /// false and clears it otherwise.
        /// </summary>
        static void SaveProductLeaveData_AutoWorkStation(string opName, int QualityMark)
        {
            try
            {
                if (IsEngTypeGetOver_Read(opName) == false)
                {
                    return;
                }
                IsEngTypeGetOver_Write(opName, false);
                int Target = 0;
                string IsPass = "";
                string TagValue;
                switch (QualityMark)
                {
                    case 1:
                        TagValue = "PASS";
                        break;
                    default:
                        TagValue = "FAIL";
                        break;
                }
                DateTime dtLeavedTime = DateTime.Now;
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Runs a stored procedure with eight named parameters; the names must match the
        /// procedure's parameters. The array is passed by ref, so the call may write output values
        /// back into it.
        /// </summary>
        public static void WorkStartInsert(string opName, DateTime arrivedTime, DateTime leavedTime,
            int TimeDiff, int Target, string lineType, string isPass, int OpNameUpDownType)
        {
            string strSQL = "测量数据发动机在线状态_增加数据";
            SqlParameter[] parms = new SqlParameter[8];
            parms[0] = new SqlParameter("@工位号", opName);
            parms[1] = new SqlParameter("@到达时间", arrivedTime);
            parms[2] = new SqlParameter("@离开时间", leavedTime);
            parms[3] = new SqlParameter("@在线时间", TimeDiff);
            parms[4] = new SqlParameter("@目标时间", Target);
            parms[5] = new SqlParameter("@线体类型", lineType);
            parms[6] = new SqlParameter("@是否合格", isPass);
            parms[7] = new SqlParameter("@工位上下线类型", OpNameUpDownType);
            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strSQL, ref parms);

        }
        //上传在线计数
        private static void SendActuallyCount(string OpName, int tagValue)
        {
            // Only a zero value sends counts, and every caller here passes 0.
            if (tagValue == 0)
            {
                try
                {
                    int ValueOnline = 0;
                    int ValueEnd = 0;
                    bizFacade.BaseDataSystemMES.OpNameCount_New(OpName, out ValueOnline, out ValueEnd);
                    // For example, station OP10 with 5 online and 3 finished sends
                    // "MES|ActuallyCount|OP10|5&3".
                    string value = "MES|ActuallyCount|" + OpName + "|"
                        + ValueOnline.ToString() + "&"
                        + ValueEnd.ToString();
                    MIS_BASE.asyncSendMessage(value);
                }
                catch (Exception)
                {
                }
            }
        }
    }

    /// <summary>
    /// Value type holding an engine identifier together with a pallet number.
    /// </summary>
    internal struct EngineData
    {
        public string EngineID;
        public int Pallet;
        public EngineData(string engineID, int pallet)
        {
            EngineID = engineID;
            Pallet = pallet;
        }
    }
}
