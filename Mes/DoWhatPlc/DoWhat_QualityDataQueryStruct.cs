/*
 * Bundles the inputs of a quality data query in one of two shapes. The first is an operation name,
 * an optional control, a tag type and a value; the second is a tag ID, tag type ID, two values and
 * a form. Five constructors cover these shapes, and each sets every field. Fields a constructor
 * does not take get defaults: empty strings for the name, tag ID and first value, zero for the
 * numbers, and null for the control, form and second value.
 */
using System.Data.SqlClient;
using Lib;
using Tag;
using HelperPLCPC;// PLC数据读写
using System.Windows.Forms;
using Socket_;

using HelperNPOI;
namespace DoWhatPlc
{
    public struct QualityDataQueryStruct
    {
        public string OpName;

        public Control Ctrl;
        public int tagType;

        /// <summary>
        /// These are dynamic, so member access and conversions on them are resolved at run time and
        /// fail then, not at compile time, if the stored type does not fit.
        /// </summary>
        public dynamic tagValue;
        public dynamic tagValue2;
        public string tagID;
        public int tagTypeID;

        public Form tempForm;
        public QualityDataQueryStruct(string opName, Control ctrl)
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

        public QualityDataQueryStruct(string opName, int TagType, Control ctrl)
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

        public QualityDataQueryStruct(string opName, int TagType, dynamic TagValue)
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


        public QualityDataQueryStruct(string TagID, int TagTypeID, dynamic TagValue,dynamic TagValue2, Form TempForm)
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
