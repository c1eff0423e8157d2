/*
 * Answers HTTP requests by switching on the request's "type" parameter and calling a helper that
 * reads its inputs from HttpContext.Current.Request. Each helper runs named stored procedures
 * through DataAccess and returns a small JSON object, a JSON table, button markup or an HTML table
 * of repair-station buttons. The repair table is built from two reads, the configured station list
 * and any saved status for the selected engine. Saving writes each station's state before
 * inserting the whole record. ProcessRequest returns the answer string without writing it to the
 * response, so the caller must output it.
 */
using System;
using System.Linq;
using System.Web;
using System.Data;
using System.Text;
using DataLinkMesWork;
using System.Data.SqlClient;
using bizFacade;
namespace MesWebFun
{
    /// <summary>
    /// Its one field holds the context of the current call and is read only inside ProcessRequest,
    /// while the helpers read HttpContext.Current.
    /// </summary>
    public class WebFunction02
    {
        //调用处理类之前
        HttpContext contextMesWebFun;

        /// <summary>
        /// 外部调用接口
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public string ProcessRequest(HttpContext context)
        {
            // The content type is set before dispatch, so even unknown types answer as text/plain.
            contextMesWebFun = context;
            context.Response.ContentType = "text/plain";
            string type = contextMesWebFun.Request["type"];
            string rlt = "";
            // "MobySelect" returns "", and an unknown or missing type returns "02". Each other
            // case calls the helper of the same name, except that the bgColor type maps to
            // QualityDataButton_bgColor_Select_energineSelect.
            switch (type)
            {
                case "MobySelect":
                    break;
                case "SavingEngineIDShift":
                    rlt = SavingEngineIDShift();
                    break;
                case "SaveRepairStatus":
                    rlt = SaveRepairStatus();
                    break;
                case "RepairStatusInit":
                    rlt = RepairStatusInit();
                    break;
                case "Select_engineType_ByEnergineID":
                    rlt = Select_engineType_ByEnergineID();
                    break;
                case "QualityDataButton_bgColor_Select_ByEnergineID":
                    rlt = QualityDataButton_bgColor_Select_energineSelect();
                    break;
                case "QualityDataSelectByEnergineID":
                    rlt = QualityDataSelectByEnergineID();
                    break;

                default:
                    rlt = "02";
                    break;
            }
            return rlt;
        }
        #region 电子看板获取工装方法
        //根据发动机号获取发动机类型
        private string Select_engineType_ByEnergineID()
        {
            // Reads the station from "value" and the engine number from "energineID". Returns
            // {"engineType":"..."}, empty-valued when nothing is found, or "" on any exception.
            string rlt = "";
            try
            {
                DataTable dt = null;
                string opName = HttpContext.Current.Request["value"];
                string energineID = HttpContext.Current.Request["energineID"];
                // The engine number goes first here. The bool result is ignored, and dt stays null
                // on failure, which yields an empty model.
                GetEngineID_Select(energineID, opName,out dt);
                string engineType = "";

                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        // Only the first row is read.
                        engineType = dt.Rows[0]["发动机型号"].ToString();
                    }
                }
                rlt = "{\"engineType\":\"" + engineType + "\"}";
            }
            catch (Exception)
            {
            }
            return rlt;
        }
        #endregion
        #region 增减发动机数目方法（班组产量统计方法）
        private string SavingEngineIDShift()
        {
            // Reads the station from "value", the day from "date" and the count change from "num".
            // Answers flag 1 once the insert call returns without throwing, and flag 0 otherwise.
            string rlt = "";
            bool isGovOperated = false;
            DataTable dt = null;
            try
            {
                string opname = HttpContext.Current.Request["value"];
                string date = HttpContext.Current.Request["date"];
                string num = HttpContext.Current.Request["num"];
                // A missing date is null and throws here, giving flag 0 through the catch.
                // Otherwise the date needs at least three '-'-separated numeric parts, and any
                // extra parts are ignored.
                string[] dateArr = date.Split('-');
                if (dateArr.Length > 2)//如果日期对
                {
                    int year = Convert.ToInt32(dateArr[0]);
                    int month = Convert.ToInt32(dateArr[1]);
                    int day = Convert.ToInt32(dateArr[2]);
                    // num is a signed integer, so "-2" gives -2. A missing num converts to 0
                    // without error, because Convert.ToInt32 of a null string returns 0.
                    int plusValue = Convert.ToInt32(num);
                    bizFacade.MES.OpName_MIS_Manual_Insert(opname, year, month, day, plusValue);
                    isGovOperated = true;
                }
                // With fewer than three date parts the insert is skipped and flag 0 returns
                // without an exception.
                if (isGovOperated)
                {
                    rlt = "{\"flag\":\"1\"}"; //调用成功
                }
                else rlt = "{\"flag\":\"0\"}";

                return rlt;
            }
            catch (Exception)
            {
                rlt = "{\"flag\":\"0\"}";
                return rlt;
            }
        }


        #endregion

        #region 接收返修状态方法（班组产量统计方法）
        private static string RepairStatusInit()
        {
            // The station comes from "value" and the engine whose saved state is shown from
            // "text_selectByID"; both pass straight to CreateRepairUpLine.
            string OpName = HttpContext.Current.Request["value"];

            string selectID = HttpContext.Current.Request["text_selectByID"];
            string result = CreateRepairUpLine(OpName, selectID);
            return result;
        }
        /// <summary>
        /// Renders one button per configured station. The '^'-separated list comes from
        /// RepairBtnDataSelect, and the colors come from a saved '^'-separated status for selectID.
        /// Example: the list "A^B^C" with no saved row gives "1^1^1" and three green buttons.
        /// </summary>
        public static string CreateRepairUpLine(string OpName, string selectID)
        {
            StringBuilder RepairUpLine = new StringBuilder();
            string RepairBtnData = "";
            int RouteNum = 0;
            bool isSelectData = false;
            RepairBtnDataSelect(OpName, out RepairBtnData, out RouteNum);
            DataTable dt;
            string BtnDataString;
            // An empty list still splits into one empty entry, so a single button with id "Btn_"
            // appears.
            string[] BtnArr = RepairBtnData.Split('^');
            string RepairStatus = "";
            isSelectData = selectRepairStrSelect(OpName, selectID, out dt);
            if (isSelectData)
            {
                // Only the first row counts, and an empty saved string falls back to all "1".
                BtnDataString = dt.Rows[0]["返修字符串"].ToString();
                if (BtnDataString == "")
                {
                    // Produces one "1" per station joined by '^' with no trailing separator. The
                    // loop below repeats this when no saved row exists.
                    for (int i = 0; i < BtnArr.Length; i++)
                    {
                        if (i < BtnArr.Length - 1)
                            RepairStatus = RepairStatus + "1^";
                        else
                            RepairStatus = RepairStatus + "1";
                    }
                }
                else
                {
                    RepairStatus = BtnDataString;
                }
            }
            else
            {
                for (int i = 0; i < BtnArr.Length; i++)
                {
                    if (i < BtnArr.Length - 1)
                        RepairStatus = RepairStatus + "1^";
                    else
                        RepairStatus = RepairStatus + "1";
                }
            }
            RepairUpLine.Append("<table style=\"width:100%;height:100%;\" >" +
               "<tr>" +
               "<td style=\"height:15px\"></td>" +
               "</tr>\r\n<tr>");
            for (int i = 0; i < BtnArr.Length; i++)
            {
                string tdAttributes = "width:20%;height:35px";
                string btnAttributes = "width:98%;height:98%;font-family:微软雅黑;font-size:15px;border-color: #99CCFF";
                string type = "button";
                string id = "Btn_" + BtnArr[i];
                string btnValue = BtnArr[i];
                // The handler receives the bare element id, not a quoted string.
                string onclick = "RepairBtnClick(Btn_" + btnValue + ")";
                // Statuses are matched by position. A station beyond the status length is green,
                // and anything other than "1" is gray. Example: "1^0" for A, B and C gives green,
                // gray and green.
                string[] repairArr = RepairStatus.Split('^');
                string bgColor;
                if (i >= repairArr.Length || repairArr[i] == "1")
                {
                    bgColor = "background-color: green";
                }
                else
                {
                    bgColor = "background-color: gray";
                }
                // Five 20%-wide cells make a row, and a row break follows indices 4, 9, 14 and so
                // on unless that cell is the last. Example with six stations: row one holds cells
                // 0–4, then row two holds cell 5 and is closed before a spacer row.
                if (i < BtnArr.Length - 1)
                {
                    if (i % 5 < 4)
                        RepairUpLine.Append("<td  style=\"" + tdAttributes + "\">" +
                        "<input name=\"RepairBtn\" id=\"" + id + "\" type=\"" + type + "\" style=\"" + btnAttributes + ";" + bgColor + "\" " +
                            "value=\"" + btnValue + "\" onclick=\"" + onclick + "\"/></td>");
                    else
                    {
                        RepairUpLine.Append("<td  style=\"" + tdAttributes + "\">" +
                        "<input name=\"RepairBtn\" id=\"" + id + "\" type=\"" + type + "\" style=\"" + btnAttributes + ";" + bgColor + "\" " +
                            "value=\"" + btnValue + "\" onclick=\"" + onclick + "\"/></td>");
                        RepairUpLine.Append("</tr>\r\n<tr>");
                    }
                }
                else
                {
                    RepairUpLine.Append("<td  style=\"" + tdAttributes + "\">" +
                        "<input name=\"RepairBtn\" id=\"" + id + "\" type=\"" + type + "\" style=\"" + btnAttributes + ";" + bgColor + "\" " +
                            "value=\"" + btnValue + "\" onclick=\"" + onclick + "\"/></td>");
                    RepairUpLine.Append("</tr><tr>" +
                "<td style=\"height:15px\"></td>" +
                "</tr>");
                }
            }

            RepairUpLine.Append("</table>");
            return RepairUpLine.ToString();
        }

        /// <summary>
        /// Sends one station's status through a single procedure call and returns the DataAccess
        /// bool as is.
        /// </summary>
        public static bool updateRepairStatusTo_SQL(string opname, string status)
        {
            string storeProcedureName = "测量数据_返修工位_工位状态_修改";
            SqlParameter[] sqlParamsIn = new SqlParameter[2];
            sqlParamsIn[0] = new SqlParameter("@工位号", opname);
            sqlParamsIn[1] = new SqlParameter("@返修状态", status);
            return DataAccess.ExecuteStoredProcedure(storeProcedureName, ref sqlParamsIn);
        }

        private static string SaveRepairStatus()
        {

            try
            {
                // str_value holds '|'-terminated station^state segments. A missing str_value is
                // null, throws on Split and returns "0".
                string RepairStatus = HttpContext.Current.Request["str_value"];
                string engineID = HttpContext.Current.Request["engineID"];
                // A missing RepairMethod converts to 0, and a non-numeric one throws and returns
                // "0".
                int RepairMethod = Convert.ToInt32(HttpContext.Current.Request["RepairMethod"]);
                string engineType = HttpContext.Current.Request["engineType"];
                string RepairOpName = HttpContext.Current.Request["OpName"];
                string[] RepairStatusArr = RepairStatus.Split('|');
                // The loop stops one short of the last split element. For "S1^1|S2^0|" the
                // trailing empty piece is skipped and only S1 and S2 are updated.
                for (int i = 0; i < RepairStatusArr.Length - 1; i++)
                {
                    // A segment without '^' throws and skips the insert, while updates already
                    // sent stay in place. Each update's own bool result is ignored.
                    updateRepairStatusTo_SQL(RepairStatusArr[i].Split('^')[0], RepairStatusArr[i].Split('^')[1]);
                }
                string storeProcedureName = "返修上线_返修工位及返修路径_增加";
                SqlParameter[] sqlParamsIn = new SqlParameter[5];
                sqlParamsIn[0] = new SqlParameter("@总成编号", engineID);
                sqlParamsIn[1] = new SqlParameter("@返修状态", RepairStatus);
                sqlParamsIn[2] = new SqlParameter("@返修路径", RepairMethod);
                sqlParamsIn[3] = new SqlParameter("@发动机型号", engineType);
                sqlParamsIn[4] = new SqlParameter("@返修上线点", RepairOpName);
                // The bool becomes "True" or "False", and the catch returns "0", so the client
                // sees three distinct answers.
                string result = Convert.ToString(DataAccess.ExecuteStoredProcedure(storeProcedureName, ref sqlParamsIn));
                return result;

            }
            catch (Exception)
            {
                return "0";
            }
        }
        #endregion


        //获取线首工位写入数据
        public static bool GetEngineID_Select(string engineID, string opName, out DataTable dt)
        {
            string rlt = "";
            // dt stays null unless the call succeeds with at least one table, and only then does
            // this return true with the first table.
            dt = null;
            DataSet ds;
            bool resultFlag;
            string storeProcedureName = "电子看板_发动机号_线首工位_查询_根据发动机号";
            SqlParameter[] sqlParamsIn = new SqlParameter[2];
            sqlParamsIn[0] = new SqlParameter("@发动机号", engineID);
            sqlParamsIn[1] = new SqlParameter("@工位号", opName);
            resultFlag = DataAccess.ExecuteStoredProcedure(storeProcedureName, ref sqlParamsIn, out ds);
            if (resultFlag)
            {
                if (ds.Tables.Count > 0)
                {
                    dt = ds.Tables[0];
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        #region 根据发动机型号获取按钮颜色值
        private string QualityDataButton_bgColor_Select_energineSelect()
        {
            string rlt = "";
            try
            {
                DataTable dt = null;
                // The engine comes from "energineID" and the station from "value".
                string energineID = HttpContext.Current.Request["energineID"];
                string opname = HttpContext.Current.Request["value"];
                QualityDataButton_bgColor_Select(opname, energineID, out dt);

                if (dt != null)
                {
                    // Any non-null table, even an empty one, goes to Buttons.Createbuttons. A null
                    // table or an exception returns "".
                    if (dt.Rows.Count >= 0)
                    {
                        rlt = bizFacade.Buttons.Createbuttons(dt);
                    }
                }

            }
            catch (Exception)
            {
            }

            return rlt;
        }

        /// <summary>
        /// 数据库操作函数（根据工位号和发动机号查询按钮颜色值）--存储过程名称：显示测量数据_工位号_根据发动机型号_查询
        /// </summary>
        /// <param name="opname">工位号</param>
        /// <param name="energineID">发动机号</param>
        /// <param name="dt">根据工位号和发动机号查询返回值</param>
        /// <returns>true：成功 false：失败 </returns>
        public static bool QualityDataButton_bgColor_Select(string opname, string energineID, out DataTable dt)
        {
            string storeProcedureName = "显示测量数据_工位号_根据发动机型号_查询";
            SqlParameter[] sqlParamsIn = new SqlParameter[2];
            sqlParamsIn[0] = new SqlParameter("@工位号", opname);
            sqlParamsIn[1] = new SqlParameter("@发动机号", energineID);
            return DataAccess.ExecuteStoredProcedure(storeProcedureName, ref sqlParamsIn, out dt);
        }
        #endregion

        #region 根据发动机号获取质量数据
        private string QualityDataSelectByEnergineID()
        {
            string rlt = "";
            try
            {
                DataTable dt = null;
                // Here "value" carries the engine number and "opname" the station, unlike the
                // other handlers, which read the station from "value".
                string energineID = HttpContext.Current.Request["value"];
                string opname = HttpContext.Current.Request["opname"];
                QualityDataSelect(opname, energineID, out dt);

                if (dt != null)
                {
                    // The table is serialized by JsonHelper.CreateJsonParameters. A null table or
                    // any exception leaves "".
                    rlt = JsonHelper.CreateJsonParameters(dt);
                }

            }
            catch (Exception)
            {
            }

            return rlt;
        }

        /// <summary>
        /// 数据库操作函数（根据工位号和发动机号查询质量数据值）--存储过程名称：显示测量数据_根据_工位号_发动机型号_查询
        /// </summary>
        /// <param name="opname">工位号</param>
        /// <param name="energineID">发动机号</param>
        /// <param name="dt">根据工位号和发动机号查询返回值</param>
        /// <returns>true：成功 false：失败 </returns>
        public static bool QualityDataSelect(string opname, string energineID, out DataTable dt)
        {
            string storeProcedureName = "显示测量数据_根据_工位号_发动机型号_查询";
            SqlParameter[] sqlParamsIn = new SqlParameter[2];
            sqlParamsIn[0] = new SqlParameter("@工位号", opname);
            sqlParamsIn[1] = new SqlParameter("@发动机号", energineID);
            return DataAccess.ExecuteStoredProcedure(storeProcedureName, ref sqlParamsIn, out dt);
        }
        #endregion

        #region 返修按钮判断
        public static void RepairBtnDataSelect(string OpName, out string BtnData, out int RouteNum)
        {
            // Both outputs keep "" and 0 when no table or no row comes back; otherwise they are
            // read from the first row. A DBNull path count makes Convert.ToInt32 throw, and this
            // method does not catch it.
            BtnData = "";
            RouteNum = 0;
            DataTable dt;
            string storeProcedureName = "返修上线_返修工位_返修上线点及返修路径_基础配置_查询";
            SqlParameter[] sqlParamsIn = new SqlParameter[1];
            sqlParamsIn[0] = new SqlParameter("@工位号", OpName);
            DataAccess.ExecuteStoredProcedure(storeProcedureName, ref sqlParamsIn, out dt);
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    BtnData = dt.Rows[0]["待返修工位"].ToString();
                    RouteNum = Convert.ToInt32(dt.Rows[0]["返修路径数目"]);
                }
            }
        }
        #endregion

        //获取最近数据
        public static bool selectRepairData(string OpName, out DataTable dt)
        {
            // Returns true when the procedure's table has rows, and leaves them in dt for the
            // caller.
            string storeProcedureName = "返修上线_返修工位及返修路径_最近数据_查询";
            SqlParameter[] sqlParamsIn = new SqlParameter[1];
            sqlParamsIn[0] = new SqlParameter("@返修上线点", OpName);
            DataAccess.ExecuteStoredProcedure(storeProcedureName, ref sqlParamsIn, out dt);
            if (dt.Rows.Count > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        //如果机内有staWorking为1的发动机，则颜色保留返回
        public static bool selectRepairStrSelect(string OpName, string selectID, out DataTable dt)
        {
            // The lookup uses both the station and the engine number. True means a saved row
            // exists, and CreateRepairUpLine takes its status string from that row.
            string storeProcedureName = "返修上线_返修工位及返修路径_是否工作判断";
            SqlParameter[] sqlParamsIn = new SqlParameter[2];
            sqlParamsIn[0] = new SqlParameter("@返修上线点", OpName);
            sqlParamsIn[1] = new SqlParameter("@发动机号", selectID);
            DataAccess.ExecuteStoredProcedure(storeProcedureName, ref sqlParamsIn, out dt);
            if (dt.Rows.Count > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
