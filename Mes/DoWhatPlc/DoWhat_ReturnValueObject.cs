/*
 * Holds one tag reading with typed values. The constructor takes everything as text, converts the
 * value and previous value with GetTypeValue according to a type name, and parses the timestamps
 * and keep time. ReturnValueToString and ReturnValueString.ReturnValueToObject convert between
 * this form and the all-text one.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Reflection;// 反射

namespace DoWhatPlc
{
    public class ReturnValueObject
    {
        public string TagID { get; set; }

        public object TagValue { get; set; }

        public string ValueType { get; set; }

        public string OpName { get; set; }

        public DateTime TimeStamp { get; set; }

        public string TagTypeCodeID { get; set; }

        public object TagValueBefore { get; set; }

        public DateTime TimeStampBefore { get; set; }

        public int TagKeepTime;

        public string TagName { get; set; }

        public ReturnValueObject(
    string tagID,
    string tagValue,
    string opName = "",
    string tagTypeCodeID = "",
    string valueType = "",
    string timeStamp = "",
    string timeStampBefore = "",
    string tagKeepTime="",
    string tagValueBefore="",
    string tagName="")
        {
            // Not guarded: a value that does not fit the type, such as "abc" for "int", throws
            // FormatException out of the constructor, while the previous value below falls back to
            // its raw text.
            TagValue = GetTypeValue(valueType, tagValue);
            try
            {
                TagValueBefore = GetTypeValue(valueType, tagValueBefore);
            }
            catch (FormatException)
            {
                TagValueBefore = tagValueBefore;
            }
            ValueType = valueType;
            TagID = tagID;
            OpName = opName;



            // Any parse failure, including the empty-string default, sets the time to
            // DateTime.Now.
            try
            {
                TimeStamp = Convert.ToDateTime(timeStamp);
            }
            catch
            {
                TimeStamp = DateTime.Now;
            }
            try
            {
                TimeStampBefore = Convert.ToDateTime(timeStampBefore);
            }
            catch
            {
                TimeStampBefore = DateTime.Now;
            }

            // Empty or null gives 0; any other text must be an integer, or Convert.ToInt32 throws.
            TagKeepTime = string.IsNullOrEmpty(tagKeepTime) ? 0 : Convert.ToInt32(tagKeepTime);


            TagTypeCodeID = tagTypeCodeID;

            TagName = tagName;
        }

        /// <summary>
        /// Only the ID, value, operation name and type code are carried over, and the timestamps,
        /// previous value, keep time and name are left as empty strings. The new object's ValueType
        /// is the runtime type name of TagValue, for example "Int32" for an int, which GetTypeValue
        /// accepts after lower-casing.
        /// </summary>
        public ReturnValueString ReturnValueToString()
        {
            ReturnValueString RVO = new ReturnValueString(TagID, TagValue, OpName, TagTypeCodeID);


            return RVO;
        }

        /// <summary>
        /// Maps a type name, ignoring case, to a Convert call. A null value gives the string "-1",
        /// and a null or unknown type returns the text unchanged. Bool accepts "1" or "true" and
        /// "0" or "false", and any other text gives false. Numeric conversions throw
        /// FormatException on bad text and OverflowException when out of range, for instance "300"
        /// as "byte".
        /// </summary>
        public static object GetTypeValue(string type, string tagValue)
        {
            object objReturn = "-1";
            if (tagValue == null)
                return objReturn;

            if (type == null)
                return tagValue;

            switch (type.ToLower())
            {
                case "bool":
                case "boolean":

                    objReturn = false;
                    switch (tagValue.ToLower())
                    {
                        case "1":
                        case "true":
                            objReturn = true;
                            break;
                        case "0":
                        case "false":
                            objReturn = false;
                            break;
                    }

                    return objReturn;
                case "byte":
                    return Convert.ToByte(tagValue);
                case "sbyte":
                    return Convert.ToSByte(tagValue);

                case "char":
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
                    return tagValue;

                case "short":
                    return Convert.ToInt16(tagValue);

                case "ushort":
                case "uint16":
                    return Convert.ToUInt16(tagValue);

                case "string":
                    return tagValue;

                case "date":
                case "datetime":
                    return Convert.ToDateTime(tagValue);
                case "guid":
                    return tagValue;
            }


            return tagValue;
        }


    }



}
