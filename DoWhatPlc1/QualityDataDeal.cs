/*
 * Defines data carriers for tag values, engines, control bindings, event arguments and lookup
 * tables, plus one value conversion path. ReturnValueString stores a value as text along with its
 * runtime type name and a millisecond timestamp. ReturnValueObject turns that text back into a
 * typed value through GetTypeValue, and each class can build the other. Apart from that
 * conversion, the types only hold members and set them in constructors. HashtableList keeps
 * process-wide static tables next to per-object instance tables, and none of them is created here.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace DoWhatPlc1
{
    /// <summary>
    /// Holds identifying and status data for one engine as auto-properties with no validation; int
    /// members start at 0 and strings at null until set.
    /// </summary>
    public class EngineValue
    {
        public string OpName { get; set; }
        public string EngineID { get; set; }
        public string EngineType { get; set; }
        public int EngineTypeID { get; set; }
        public int PalletCode { get; set; }
        public int ProcessCode { get; set; }
        public int PartPalletCode { get; set; }
        public string PalletInfo { get; set; }
        public int RepairPartStatusPLC { get; set; }
        public int QualityMask { get; set; }
        public string OrderForm { get; set; }
    }

    /// <summary>
    /// Each constant's value is exactly its own name, so comparing against the constant or against
    /// the literal text gives the same result.
    /// </summary>
    public class DoWhat
    {
        public const string ReadPLC_TagID = "ReadPLC_TagID";
        public const string WritePLC_TagID = "WritePLC_TagID";
        public const string ReadPLC_TagTypeCodeID = "ReadPLC_TagTypeCodeID";
        public const string WritePLC_TagTypeCodeID = "WritePLC_TagTypeCodeID";
        public const string ReadPLC_Cmd = "ReadPLC_Cmd";
        public const string WritePLC_Cmd = "WritePLC_Cmd";

        public const string ReadPLC_GroupData = "ReadPLC_GroupData";

        public const string ReadPLC_GroupMonitor = "ReadPLC_GroupMonitor";
        public const string ReadPLC_IpTag = "ReadPLC_IpTag";
        public const string ReadPLC_IpMonitorTag = "ReadPLC_IpMonitorTag";
        public const string ReadQualityDataList = "ReadQualityDataList";

        public const string ReadByteData_Op = "ReadByteData_Op";
        public const string ReadByteData_Ip = "ReadByteData_Ip";
        public const string WritePLC_Bytes_Op = "WritePLC_Bytes_Op";
        public const string WritePLC_Bytes_Ip = "WritePLC_Bytes_Ip";

        //========2-20-2015========
        public const string IpAllTag = "IpAllTag";
        // Read plc all tag
        public const string IpMonitorTag = "IpMonitorTag";

        // Read plc monitor tag
        //=========================
        public const string RegionRead = "RegionRead";
        // some region read plc
        public const string ReadBytes = "ReadBytes";

        // some region read plc
        public const string WriteBytes = "WriteBytes";
    }

    public class ReturnValueString
    {
        /// <summary>
        /// Leaves every member null, so callers must set what they need before using the object or
        /// calling ReturnValueToObject.
        /// </summary>
        public ReturnValueString()
        {
        }

        public ReturnValueString(string tagID, object tagValue, string opName = "", string tagTypeCodeID = "",
            string tagTypeID = "", string tagKeepTime = "", string funName = "", string funCmd = "",
            string mesServerCode = "")
        {
            TagTypeCodeID = tagTypeCodeID;
            TagTypeID = tagTypeID;
            // tagValue must not be null: both ToString and GetType are called on it, and either
            // would throw NullReferenceException.
            TagValue = tagValue.ToString();
            // Stores the runtime CLR type name, e.g. an int gives "Int32" and a bool gives
            // "Boolean"; GetTypeValue lowercases such names to rebuild the typed value.
            ValueType = tagValue.GetType().Name;
            TagID = tagID;
            OpName = opName;
            TagKeepTime = tagKeepTime;
            FunName = funName;
            FunCmd = funCmd;
            MesServerCode = mesServerCode;
            // The stamp puts a space before the milliseconds and is taken at construction, so each
            // new instance gets the current local time rather than the time of the source value.
            TimeStamp = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss fff");
        }

        public string TagID { get; set; }
        public string TagValue { get; set; }
        public string ValueType { get; set; }
        public string OpName { get; set; }
        public string TimeStamp { get; set; }
        public string TagTypeCodeID { get; set; }
        public string TagKeepTime;
        public string TagTypeID { get; set; }
        public string FunName;
        public string FunCmd;
        public string MesServerCode;
        /// <summary>
        /// No constructor sets this field, so it stays null unless assigned.
        /// </summary>
        public string CmdPlcReadWrite;


        /// <summary>
        /// Only TagID, TagValue, OpName, TagTypeCodeID, ValueType and TimeStamp carry over;
        /// TagTypeID, TagKeepTime, FunName, FunCmd, MesServerCode and CmdPlcReadWrite are dropped.
        /// A conversion exception from GetTypeValue reaches the caller.
        /// </summary>
        public ReturnValueObject ReturnValueToObject()
        {
            ReturnValueObject ReturnValueObject =
                new ReturnValueObject(TagID, TagValue, OpName, TagTypeCodeID, ValueType, TimeStamp);
            return ReturnValueObject;
        }
    }

    public class ReturnValueObject
    {
        /// <summary>
        /// The constructor does not set this, so it stays 0 unless assigned, and
        /// ReturnValueToString does not pass it on.
        /// </summary>
        public int TagKeepTime;

        public ReturnValueObject(string tagID, string tagValue, string opName = "", string tagTypeCodeID = "",
            string valueType = "", string timeStamp = "")
        {
            // The value is parsed first, so bad text for a numeric ValueType throws
            // FormatException or OverflowException here before any other member is set; only the
            // timestamp conversion below is guarded.
            TagValue = GetTypeValue(valueType, tagValue);

            ValueType = valueType;
            TagID = tagID;
            OpName = opName;
            // A timestamp that Convert.ToDateTime cannot parse is replaced by the current local
            // time, so the stored time can differ from the text passed in.
            try
            {
                TimeStamp = System.Convert.ToDateTime(timeStamp);
            }
            catch
            {
                TimeStamp = System.DateTime.Now;
            }

            TagTypeCodeID = tagTypeCodeID;
        }

        public string TagID { get; set; }
        public object TagValue { get; set; }
        public string ValueType { get; set; }
        public string OpName { get; set; }
        public System.DateTime TimeStamp { get; set; }
        public string TagTypeCodeID { get; set; }

        /// <summary>
        /// The new ReturnValueString recomputes ValueType from the runtime type of TagValue and
        /// stamps the current time, so this object's TimeStamp is not kept. A null TagValue makes
        /// that constructor throw.
        /// </summary>
        public ReturnValueString ReturnValueToString()
        {
            ReturnValueString returnValueString = new ReturnValueString(TagID, TagValue, OpName, TagTypeCodeID);
            return returnValueString;
        }

        /// <summary>
        /// Matches type names case-insensitively. A null type returns the text unchanged, and
        /// "object", "string", "guid" and any unknown name also return it as a string. Numeric and
        /// date cases throw on bad text, e.g. ("byte", "300") overflows. Example: ("Int32", "42")
        /// returns the int 42.
        /// </summary>
        public static object GetTypeValue(string type, string tagValue)
        {
            // Only the bool branch falls through to the final return, and it overwrites this value
            // first; every other case returns directly.
            object o = "-1";
            if (type == null) return tagValue;
            switch (type.ToLower())
            {
                case "bool":
                case "boolean":
                    o = false;
                    // tagValue must not be null here. Only "1" and "true" in any case give true;
                    // "0", "false" and any other text such as "yes" leave false.
                    switch (tagValue.ToLower())
                    {
                        case "1":
                        case "true":
                            o = true;
                            break;
                        case "0":
                        case "false":
                            o = false;
                            break;
                    }
                    break;
                case "byte":
                    return Convert.ToByte(tagValue);
                case "sbyte":
                    return Convert.ToSByte(tagValue);
                case "char":
                    // Convert.ToChar needs a string of exactly one character and throws otherwise.
                    return Convert.ToChar(tagValue);
                case "decimal":
                    return Convert.ToDecimal(tagValue);
                case "double":
                    return Convert.ToDouble(tagValue);
                case "float":
                case "single":
                    return Convert.ToSingle(tagValue);
                case "int":
                case "int32":
                    return Convert.ToInt32(tagValue);
                case "int16":
                    return Convert.ToInt32(tagValue);
                case "uint":
                case "uint32":
                    return Convert.ToUInt32(tagValue);
                case "long":
                case "int64":
                    return Convert.ToInt64(tagValue);
                case "ulong":
                case "uint64":
                    return Convert.ToUInt64(tagValue);
                case "object":
                    return (object) tagValue;
                case "short":
                    return Convert.ToInt16(tagValue);
                case "ushort":
                case "uint16":
                    return Convert.ToUInt16(tagValue);
                case "string":
                    return (object) tagValue;
                case "date":
                case "datetime":
                    return Convert.ToDateTime(tagValue);
                case "guid":
                    return (object) tagValue;
                default:
                    return (object) tagValue;
            }

            return o;
        }
    }


    /// <summary>
    /// Pairs a tag ID with its TagFormat in public fields that the constructor sets and callers may
    /// change later.
    /// </summary>
    public class TagIDTagFormat
    {
        public string TagID;
        public TagFormat TF;

        public TagIDTagFormat(string tagID, TagFormat tF)
        {
            TagID = tagID;
            TF = tF;
        }
    }

    /// <summary>
    /// Groups three hashtables and two DataTables; none is created here, so each member is null
    /// until assigned.
    /// </summary>
    public class QualityDataSaveList
    {
        public System.Collections.Hashtable valuList;

        //各巡检项目的标签表
        public System.Collections.Hashtable hashtable_EngineTypeID;
        public System.Collections.Hashtable hashtable_tagTable_OpName_SaveData;
        public System.Data.DataTable BasicDataTagValue; //标签的基础数据
        public System.Data.DataTable BasicDataTagValueUpDown; //标签的基础数据
    }


    public struct ControlData
    {
        public int TagType;
        public string opName;

        public System.Windows.Forms.Control btn; //控件，button

        public ControlData(System.Windows.Forms.Control Ctrl, string OpName)
        {
            // The control name needs at least three '_'-separated parts with an integer third
            // part, e.g. "btn_OP10_3" gives TagType 3. Fewer parts throw IndexOutOfRangeException,
            // non-numeric text throws FormatException, and a null Ctrl throws
            // NullReferenceException.
            string[] controlName = Ctrl.Name.Split('_');
            TagType = System.Convert.ToInt32(controlName[2]); //控制控件的数据类型
            this.opName = OpName;
            btn = Ctrl;
        }
    }

    public struct ControlChangeByTagType
    {
        public int TagType;
        public string Value;

        public ControlChangeByTagType(int tagType, string value)
        {
            TagType = tagType;
            Value = value;
        }
    }

    /// <summary>
    /// Most properties are typed object, so consumers must cast them to the expected type; only
    /// TagKeepTime is an int and the two time stamps are strings.
    /// </summary>
    public class CustomeEvetnArgs : System.EventArgs
    {
        public int TagKeepTime { get; set; }
        public object TagProperty { get; set; }
        public object TagItemOrderBy { get; set; }
        public object TagOrderBy { get; set; }
        public object IsGoodBad { get; set; }
        public object TagValeNormal { get; set; }
        public object TagValueDown { get; set; }
        public object TagValueUp { get; set; }
        public object Unit { get; set; }
        public object ItemName { get; set; }
        public object ShaftID { get; set; }
        public object IsMonitor { get; set; }

        public object TagTypeActual { get; set; }

        //--For TransferEventArgs--
        public object TagValueBefore { get; set; }

        public object IsFirstValue { get; set; }
        public object IsSaveToSql { get; set; }
        public object DataDources { get; set; }
        public object TagTypeID { get; set; }
        public object TagTypeCodeID { get; set; }
        public object TagID { get; set; }
        public string TimeStamp { get; set; }
        public object TagQuality { get; set; }
        public object OpName { get; set; }
        public object TagValue { get; set; }
        public object TagValueType { get; set; }
        public object TagType { get; set; }
        public object TagName { get; set; }
        public object TagKey { get; set; }
        public object IsWebSocket { get; set; }
        public string TimeStampBefore { get; set; }
    }

    /// <summary>
    /// Plain public fields with no constructor logic; the ints start at 0 and the references at
    /// null.
    /// </summary>
    public class QualityDataType
    {
        public int tagValueType;
        public int tagTypeID;
        public string opName;
        public string tagID;
        public object tagValue;
        public int tagQuality;
        public int tagOrderBy;
        public int tagItemOrderBy;
        public int tagProperty;
        public int isGoodBad;
    }

    /// <summary>
    /// Each static member with the _Temp suffix is one table shared by the whole process, while the
    /// matching instance field belongs to one object. Nothing is created here, so every table is
    /// null until assigned.
    /// </summary>
    public class HashtableList
    {
        public static System.Collections.Hashtable hashtable_MesServerCode_Temp;
        public static System.Collections.Hashtable hashtable_MesDll_Temp;
        public static System.Collections.Hashtable hashtable_TagTypeDataType_Temp;
        public static System.Collections.Hashtable hashtable_TagType_Temp;
        public static System.Collections.Hashtable hashtable_EngineGetOver_EngineTypeID_Temp;
        public static System.Collections.Hashtable hashtable_EngineGetOver_EngineType_Temp;
        public static System.Collections.Hashtable hashtable_EngineGetOver_EngineID_Temp;
        public static System.Collections.Hashtable hashtable_EngineGetOver_OrderForm_Temp;
        public static System.Collections.Hashtable hashtable_OpNameRepair_Temp;
        public static System.Collections.Hashtable hashtable_WorkGroupIndex_Temp;
        public static System.Collections.Hashtable hashtable_workStepProperty_Temp;
        public static System.Collections.Hashtable hashtable_QualityMesRead_Temp;
        public static System.Collections.Hashtable hashtable_IsAllowWork_Temp;
        public static System.Collections.Hashtable hashtableOpName_OpType_Temp;


        public System.Collections.Hashtable hashtableOpName_OpType;
        public System.Collections.Hashtable hashtable_IsAllowWork;
        public System.Collections.Hashtable hashtable_QualityMesRead;
        public System.Collections.Hashtable hashtable_workStepProperty;
        public System.Collections.Hashtable hashtable_OpNameRepair;
        public System.Collections.Hashtable hashtable_MesServerCode;
        public System.Collections.Hashtable hashtable_MesDll; // 载具变更信息同步到MES-2014-10-20
        public System.Collections.Hashtable hashtable_TagTypeDataType;
        public System.Collections.Hashtable hashtable_TagType;
        public System.Collections.Hashtable hashtable_EngineGetOver_EngineTypeID;
        public System.Collections.Hashtable hashtable_EngineGetOver_EngineType;
        public System.Collections.Hashtable hashtable_EngineGetOver_EngineID;
        public System.Collections.Hashtable hashtable_EngineGetOver_OrderForm;
        public System.Collections.Hashtable hashtable_WorkGroupIndex;

        public System.Data.DataTable BasicDataTagValue; //标签的基础数据
        public System.Data.DataTable BasicDataTagValueUpDown; //标签的基础数据

        //各巡检项目的标签表
        public System.Collections.Hashtable hashtable_EngineTypeID;
    }


    /// <summary>
    /// Every constructor assigns all eight fields, as a struct constructor must. Fields a
    /// constructor does not take default to "" for OpName, tagValue and tagID, to 0 for the ints,
    /// and to null for Ctrl, tempForm and tagValue2.
    /// </summary>
    public struct QualityDataQueryStruct
    {
        public string OpName; //工步名称
        public System.Windows.Forms.Control Ctrl; //控件，button
        public int tagType;
        public object tagValue;
        //====
        public object tagValue2;
        //====
        public string tagID;
        public int tagTypeID;
        public System.Windows.Forms.Form tempForm;

        public QualityDataQueryStruct(string opName, System.Windows.Forms.Control ctrl)
        {
            OpName = opName;

            Ctrl = ctrl;
            tagType = 0;
            tagValue = "";

            tagID = "";
            tagTypeID = 0;
            tempForm = null;
            tagValue2 = null;
        }

        public QualityDataQueryStruct(string opName, int TagType)
        {
            OpName = opName;
            Ctrl = null;
            tagType = TagType;
            tagValue = "";

            tagID = "";
            tagTypeID = 0;
            tempForm = null;
            tagValue2 = null;
        }

        public QualityDataQueryStruct(string opName, int TagType, System.Windows.Forms.Control ctrl)
        {
            OpName = opName;

            Ctrl = ctrl;
            tagType = TagType;
            tagValue = "";

            tagID = "";
            tagTypeID = 0;
            tempForm = null;
            tagValue2 = null;
        }

        public QualityDataQueryStruct(string opName, int TagType, object TagValue)
        {
            OpName = opName;
            Ctrl = null;
            tagType = TagType;
            tagValue = TagValue;

            tagID = "";
            tagTypeID = 0;
            tempForm = null;
            tagValue2 = null;
        }

        /// <summary>
        /// This is the only constructor that sets tagID, tagTypeID, tagValue2 and tempForm; it
        /// leaves OpName empty and Ctrl null.
        /// </summary>
        public QualityDataQueryStruct(string TagID, int TagTypeID, object TagValue, object TagValue2,
            System.Windows.Forms.Form TempForm)
        {
            OpName = "";
            Ctrl = null;
            tagType = 0;
            tagValue = TagValue;

            tagID = TagID;
            tagTypeID = TagTypeID;
            tempForm = TempForm;
            tagValue2 = TagValue2;
        }
    }
}
