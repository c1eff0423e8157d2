/*
 * Small carriers for tag-driven UI and events. ControlData links a control to an operation name
 * and to a tag type read from the control's own name. ControlChangeByTagType pairs a tag type with
 * a new value held as text. CustomeEvetnArgs carries one tag's full record through an event.
 */
using System;
using System.Data.SqlClient;
using Lib;
using Tag;
using HelperPLCPC;// PLC数据读写
using System.Windows.Forms;
using Socket_;

using HelperNPOI;
namespace DoWhatPlc
{
    public struct ControlData
    {
        public int TagType;

        public string opName;

        public Control btn;
        /// <summary>
        /// The control name must have at least three underscore-separated parts, and the third must
        /// be an integer: "btn_Op10_5" gives TagType 5. Fewer parts throw IndexOutOfRangeException,
        /// and non-numeric text throws FormatException.
        /// </summary>
        public ControlData(Control Ctrl, string OpName)
        {
            string[] names = Ctrl.Name.Split('_');
            TagType = Convert.ToInt32(names[2]);

            opName = OpName;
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
    public class CustomeEvetnArgs : EventArgs
    {
        /// <summary>
        /// Only TagKeepTime and the two timestamps are typed; every other property is object, so
        /// readers must cast or convert the value.
        /// </summary>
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
}
