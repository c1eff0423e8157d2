/*
 * Keeps a shared table of alarm message templates for tags whose ID starts with "9", fills in a
 * tag value and sends the result asynchronously. It also reads a station's PLC tags to collect the
 * alarms that are on, and stores alarm records through a stored procedure. GetAlarmInit must run
 * before Send_AlarmMsg, because Send_AlarmMsg only reads the static Hashtable that GetAlarmInit
 * fills. The error-logging helpers write through MyLogHelper, and one of them also reads engine
 * details from the PLC for the station in the event data.
 */
using DataLinkMesWork;
using DoWhatPlc;
using MesServerFunctions;
using MesServerWork;
using MyLog4Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace MisDataSaveDate
{
    public class FuntionMesRead
    {
        #region 报警 Base_AlarmList 
        /// <summary>
        /// 工站报警查询设备ID
        /// </summary>
        public static Hashtable Base_TagIdList = new Hashtable();

        /// <summary>
        /// 工位报警 
        /// </summary>
        public static void GetAlarmInit()
        {
            // Clearing first lets the init be run again; without it, Add would throw for any TagID
            // already in the table.
            Base_TagIdList.Clear();
            System.Data.DataTable TagIdList;
            // An empty station name is passed, so which rows come back depends on how the stored
            // procedure treats it.
            GetTagIdList("", out TagIdList);
            for (int iq = 0; iq < TagIdList.Rows.Count; iq++)
            {
                string TagID = TagIdList.Rows[iq]["TagID"].ToString();
                // Only IDs starting with '9' become alarm entries; an empty TagID would throw here
                // because index 0 does not exist.
                if (TagID[0].ToString() == "9")
                {
                    string OpName = TagIdList.Rows[iq]["工位号"].ToString();
                    string itemName = TagIdList.Rows[iq]["测量项目"].ToString();
                    string measPos = TagIdList.Rows[iq]["测量位置"].ToString();
                    // For example, station OP10, tag 9001, item A and position B give
                    // "MES|PlcAlarm|OP10|9001&@TagValue&A&B", where Send_AlarmMsg later replaces
                    // the placeholder.
                    string MsgText = "MES|PlcAlarm" + "|" + OpName + "|" + TagID + "&@TagValue&" + itemName + "&" + measPos;
                    // Hashtable.Add throws if the query returns the same TagID twice.
                    Base_TagIdList.Add(TagID, MsgText);
                }
            }
        }
        /// <summary>
        /// 发送报警信号
        /// </summary>
        public static void Send_AlarmMsg(string tagid, string tagVvalue)
        {
            // The Hashtable indexer returns null for an unknown key, so tags not loaded by
            // GetAlarmInit send nothing.
            object ooo = Base_TagIdList[tagid];
            if (ooo != null)
            {
                string msg = Base_TagIdList[tagid].ToString();
                // Every "@TagValue" is replaced, so a value of "1" turns "9001&@TagValue&A" into
                // "9001&1&A".
                string Msg = msg.Replace("@TagValue", tagVvalue);
                SendMessageFun.AsyncSendMessage(Msg);
            }
        }

        public static void GetTagIdList(string opName, out DataTable dt)
        {
            string procName = "MES_基本变量_原始数据_根据工位号查询";
            SqlParameter[] spc = new SqlParameter[] { new SqlParameter("@工位号", opName) };
            // The procedure fills dt through the out parameter, and the parameter array is passed
            // by ref.
            DataAccess.ExecuteStoredProcedure(procName, ref spc, out dt);

        }

        #endregion

        #region Alarm触发报警
        /// <summary>
        /// 触发报警
        /// </summary>
        private static void Alarm_Insert(CustomeEvetnArgs e)
        {
            string TagID = e.TagID.ToString();
            string OpName;
            string TagTypeID = e.TagTypeID.ToString();
            OpName = e.OpName.ToString();
            // These Convert calls throw on text that is not a number or date, and the exception
            // goes back to the caller.
            int TagValue = Convert.ToInt32(e.TagValue);
            DateTime alarmStartTime = Convert.ToDateTime(e.TimeStampBefore);
            DateTime alarmEndTime = Convert.ToDateTime(e.TimeStamp);
            int TimeDiff = Convert.ToInt32(e.TagKeepTime);
            string TagOrderBy = e.TagOrderBy.ToString();
            string Text1 = e.ItemName.ToString();
            string Text2 = e.ShaftID.ToString();
            // The success flag from the insert is not checked here.
            bool rt = Alarm_Insert(TagID, TagTypeID, OpName, TagValue, alarmStartTime, alarmEndTime, TimeDiff, Text1, Text2, TagOrderBy);
        }

        /// <summary>
        /// 触发报警
        /// </summary>
        private static void Alarm_InsertBak(ReturnValueString rv)
        {
            // Does the same mapping as the event-args overload, but reads string fields directly
            // instead of calling ToString on each one.
            string TagID = rv.TagID;
            string OpName;
            string TagTypeID = rv.TagTypeID;
            OpName = rv.OpName;
            int TagValue = Convert.ToInt32(rv.TagValue);
            DateTime alarmStartTime = Convert.ToDateTime(rv.TimeStampBefore);
            DateTime alarmEndTime = Convert.ToDateTime(rv.TimeStamp);
            int TimeDiff = Convert.ToInt32(rv.TagKeepTime);
            string TagOrderBy = rv.TagOrderBy;
            string Text1 = rv.ItemName;
            string Text2 = rv.ShaftID;
            Alarm_Insert(TagID, TagTypeID, OpName, TagValue, alarmStartTime, alarmEndTime, TimeDiff, Text1, Text2, TagOrderBy);
        }
        /// <summary>
        /// 读取工位PLC报警值，返回当前触发的报警
        /// </summary>
        public static void Alarm_InitAlarm_Send(string opName, out Hashtable ht)
        {

            // Reads every tag value for the given station from the PLC.
            ConcurrentDictionary<string, object> tagValues = MIS_BASE.ReadPLC_OpName(opName);
            // The JSON round trip turns the loosely typed values into TagFormat objects; a value
            // that does not match TagFormat's shape makes deserialization fail.
            string jsonStr = JsonConvert.SerializeObject(tagValues);
            ConcurrentDictionary<string, TagFormat> obj = JsonConvert.DeserializeObject<ConcurrentDictionary<string, TagFormat>>(jsonStr);
            Dictionary<string, TagFormat> sortedDict = obj.OrderBy(x => x.Key).ToDictionary(k => k.Key, v => v.Value);
            ht = new Hashtable();
            foreach (KeyValuePair<string, TagFormat> item in sortedDict)
            {

                TagFormat tagF = item.Value;
                // Uses the same '9' prefix rule as GetAlarmInit, and tags with no value are
                // skipped.
                if (tagF.TagID[0].ToString() == "9")
                {
                    if (tagF.TagValue == null) continue;
                    string vv = tagF.TagValue.ToString();
                    // Only "1" or "true", in any letter case, counts as active, so a boolean True
                    // passes after ToLower. Values such as "2" or "0" map to "0" and are left out.
                    switch (vv.ToLower())
                    {
                        case "1":
                        case "true":
                            vv = "1";
                            break;

                        default:
                            vv = "0";
                            break;
                    }

                    if (vv == "1")
                    {
                       
                        // Every entry stored has the value "1", so the table holds only the active
                        // alarms, keyed by TagID.
                        ht.Add(tagF.TagID, vv);
                    }
                }
            }
        }

        /// <summary>
        /// 报警触发
        /// </summary>
        public static bool Alarm_Insert(string TagID, string tagTypeID, string opName, int TagValue, DateTime alarmStartTime, DateTime alarmEndTime, int TimeDiff, string Text1, string Text2, string TagOrderBy)
        {

            string procName = "测量数据工位报警全部_增加数据";

            SqlParameter[] spc = new SqlParameter[] {
                    new SqlParameter("@TagID", TagID) ,
                    new SqlParameter("@TagTypeID", tagTypeID) ,
                    new SqlParameter("@opName", opName) ,
                    new SqlParameter("@TagValue", TagValue),
                    new SqlParameter("@alarmStartTime", alarmStartTime),
                    new SqlParameter("@alarmEndTime", alarmEndTime),
                    new SqlParameter("@TimeDiff", TimeDiff),
                    new SqlParameter("@Text1",Text1),
                    new SqlParameter("@Text2",Text2),
                    new SqlParameter("@TagOrderBy",TagOrderBy),
            };
            // The method returns the stored procedure call's true or false result.
            bool rt = DataAccess.ExecuteStoredProcedure(procName, ref spc);
            if (rt)
            {
                return true;
            }
            else
                return false;
        }
        #endregion

        /// <summary>
        /// 保存错误日志
        /// </summary>
        public static void Alarm_SaveFileLog4Error(int errorStep, object e, string FunName, Exception err)
        {
            try
            {
                // This line does not depend on e, so it is written even if the cast below fails.
                MyLogHelper.Error($"{FunName}异常：", $"Message:{err.Message}    InnerException: {err.InnerException}");
                string errorName;
                // Steps 1 to 4 get fixed names; any other code, such as 7, becomes "未知类型7".
                if (errorStep == 1)
                {
                    errorName = "申请上线";
                }
                else if (errorStep == 2)
                {
                    errorName = "传递机型";
                }
                else if (errorStep == 3)
                {
                    errorName = "允许保存";
                }
                else if (errorStep == 4)
                {
                    errorName = "扫码";
                }
                else
                {
                    errorName = "未知类型" + errorStep;
                }
                // A direct cast throws if e is not a CustomeEvetnArgs; the catch below then logs
                // that saving the error log failed.
                CustomeEvetnArgs e1 = (CustomeEvetnArgs)e;
                string opName = Convert.ToString(e1.OpName);
                // Reads engine type, engine ID, order number and pallet number from the PLC only
                // to add them to the log line.
                MIS_BASE.GetEngineTypeFromPLC(opName, out int engineType, out string engineKinds, out string engineID, out int craneID, out string newOrderNo);
                MyLogHelper.Error($"{FunName}{errorName}操作异常：", $"工位号：{opName}、总成号：{engineID}、机型：{engineKinds}、机型代码：{engineType}、订单号：{newOrderNo}、托盘号：{craneID}");
            }
            catch (Exception err1)
            {
                // Interpolating the exception writes its full ToString text, including the stack
                // trace.
                MyLogHelper.Error($"{FunName}保存错误日志失败：", $"Message:{err1}");
            }
        }
        /// <summary>
        /// 保存系统日志
        /// </summary>
        public static void Alarm_SystemError(string FunName, Exception err)
        {
            // Logs only the message and inner exception, with no station or engine context.
            MyLogHelper.Error($"系统{FunName}方法异常：", $"Message:{err.Message}   InnerException:{err.InnerException}");
        }
    }
}
