/*
 * Text-only counterpart of ReturnValueObject for one tag reading, plus function, command and
 * server code fields; ReturnValueToObject turns it back into the typed form.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace DoWhatPlc
{
    public class ReturnValueString
    {
        public string TagID { get; set; }
        public string TagValue { get; set; }
        public string ValueType { get; set; }
        public string OpName { get; set; }
        public string TimeStamp { get; set; }
        public string TagTypeCodeID { get; set; }
        public string TagTypeID { get; set; }
        public string TagValueBefore { get; set; }
        public string TimeStampBefore { get; set; }

        public string TagKeepTime;
        public string TagName { get; set; }
        public string TagOrderBy { get; set; }
        public string ItemName { get; set; }
        public string ShaftID { get; set; }



        public string FunName;
        public string FunCmd;
        public string MesServerCode;
        public string CmdPlcReadWrite;

        /// <summary>
        /// Leaves every field null, so ReturnValueToObject on an untouched object yields the value
        /// "-1", because GetTypeValue maps a null value to that string.
        /// </summary>
        public ReturnValueString()
        {



        }
        public ReturnValueString(
            
        string tagID, 
        object tagValue,
        string opName = "",
        string tagTypeCodeID ="",
        string tagTypeID = "",
        string tagKeepTime = "",
        string funName = "",
        string funCmd ="",
        string mesServerCode = "",
        string timeStamp = "",
        string timeStampBefore = "",
        string tagValueBefore = "",
        string tagName=""
        )
        {

            TagTypeCodeID = tagTypeCodeID;
            TagTypeID = tagTypeID;
                        


            // tagValue must not be null, since both lines call methods on it. ValueType is the
            // runtime type name: 5 gives "Int32" and true gives "Boolean".
            TagValue = tagValue.ToString();
            ValueType = tagValue.GetType().Name;
            
            TagID = tagID;
            OpName = opName;
            TagKeepTime = tagKeepTime;

            FunName = funName;
            FunCmd = funCmd;

            MesServerCode = mesServerCode;

            TimeStamp = timeStamp;
            TimeStampBefore = timeStampBefore;
            TagName = tagName;


            TagValueBefore = tagValueBefore;


        }

        /// <summary>
        /// TagTypeID, TagOrderBy, ItemName, ShaftID and the function, command, server and
        /// read/write fields are not passed on, so they are lost in the typed form.
        /// </summary>
        public ReturnValueObject ReturnValueToObject()
        {
            ReturnValueObject RVO = new ReturnValueObject(TagID, TagValue, OpName, TagTypeCodeID, ValueType, TimeStamp, TimeStampBefore, TagKeepTime, TagValueBefore,TagName);

            return RVO;
        }
    }



}
