/*
 * Serves plain-text HTTP requests for repair and quality-data screens. ProcessRequest reads the
 * "type" value and hands off to one private handler. Each handler reads its own inputs from the
 * current request, calls a stored procedure through DataLinkMesWork.DataAccess, and returns a
 * small JSON string, an HTML fragment or a flag. The repair flow has two parts: RepairStatusInit
 * renders a grid of station buttons colored by a '^'-separated status string, and SaveRepairStatus
 * writes each station's status back and records the whole string against an engine. Every handler
 * except RepairStatusInit catches its own exceptions and returns an empty string, "0" or a zero
 * flag instead.
 */
using System;
using System.Linq;
using System.Web;
using System.Data.SqlClient;
using System.Data;
using System.Data.Odbc;
using System.Data.OleDb;
using bizFacade;
using System.Text;

namespace MesWebFun
{
    public class WebFunction17
    {
        /// <summary>
        /// Set on each ProcessRequest call and used there only to read "type"; the handlers read
        /// their inputs through HttpContext.Current instead.
        /// </summary>
        private HttpContext contextMesWebFun;

        public string ProcessRequest(HttpContext context)
        {
            contextMesWebFun = context;
            context.Response.ContentType = "text/plain";
            string typeFun = contextMesWebFun.Request["type"];
            string strMsg = "";
            // Each case maps one "type" value to a handler; an unrecognized or missing type
            // returns the literal "17".
            switch (typeFun)
            {
                case "SavingEngineIDShift":
                    strMsg = SavingEngineIDShift();
                    break;
                case "SaveRepairStatus":
                    strMsg=SaveRepairStatus();
                    break;
                case "RepairStatusInit":
                    strMsg = RepairStatusInit();
                    break;
                //初始化显示质量数据上面发动机和机型的选择
                case "Select_engineType_ByEnergineID":
                    strMsg=Select_engineType_ByEnergineID();
                    break;
                case "QualityDataButton_bgColor_Select_ByEnergineID":
                    strMsg = QualityDataButton_bgColor_Select_energineSelect();
                    break;
                case "QualityDataSelectByEnergineID":
                    strMsg = QualityDataSelectByEnergineID();
                    break;
                default:
                    strMsg = "17";
                    break;
            }
            return strMsg;
        }

        //初始化显示质量的发动机型号
        private string Select_engineType_ByEnergineID()
        {
            string strMsg = "";
            try
            {
                DataTable dt = null;
                string strengineID = System.Web.HttpContext.Current.Request["value"];
                string strenergineID = System.Web.HttpContext.Current.Request["energineID"];
                // The "energineID" request value goes in as the engine number and "value" as the
                // station, matching the GetEngineID_Select(engineID, opName) parameter order; the
                // boolean result is ignored and only dt is checked.
                GetEngineID_Select(strenergineID, strengineID, out dt);
                string engineType = "";
                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        engineType = dt.Rows[0]["发动机型号"].ToString();
                    
                    }
                }
                // Yields {"engineType":""} when the query gives no table or no rows; an exception
                // before this line leaves the result as an empty string.
                strMsg = "{" + "\"engineType\":\"" + engineType + "\""  + "}";
            }
            catch (Exception e) { }
            return strMsg;
        }

        private string SavingEngineIDShift()
        {
            string strMsg = "";
            bool delFlag = false;
            try
            {
                string value = System.Web.HttpContext.Current.Request["value"];
                string date = System.Web.HttpContext.Current.Request["date"];
                string num = System.Web.HttpContext.Current.Request["num"];
                // The date is expected as year, month and day separated by dashes; with fewer than
                // three parts nothing is inserted and flag 0 is returned, and any parts after the
                // third are ignored.
                string[] dateSplit = date.Split('-');
                if(dateSplit.Length>2)
                {
                    int iyear = Convert.ToInt32(dateSplit[0]);
                    int imonth = Convert.ToInt32(dateSplit[1]);
                    int iday = Convert.ToInt32(dateSplit[2]);
                    // Convert.ToInt32 turns a missing num into 0, while non-numeric text throws a
                    // FormatException that the catch answers with flag 0; a missing date throws on
                    // Split and ends the same way.
                    int inum = Convert.ToInt32(num);
                    bizFacade.MES.OpName_MIS_Manual_Insert(value, iyear, imonth, iday,inum);
                    // Set whenever the insert call returns without throwing; its result, if any,
                    // is not inspected.
                    delFlag = true;
                }
                if (delFlag)
                {
                    strMsg = "{\"flag\":\"1\"}";
                }
                else
                {
                    strMsg = "{\"flag\":\"0\"}";
                }
                return strMsg;
            }
            catch (Exception e)
            {
                strMsg = "{\"flag\":\"0\"}";
                return strMsg;
            }
        }

        private static string RepairStatusInit()
        {
            string strvalue = System.Web.HttpContext.Current.Request["value"];
            string selectID = System.Web.HttpContext.Current.Request["text_selectByID"];
            // This handler has no try/catch, so exceptions from CreateRepairUpLine or its queries
            // reach the caller of ProcessRequest.
            string strRet = CreateRepairUpLine(strvalue,selectID);
            return strRet;
        }
        /// <summary>
        /// Builds an HTML table of repair-station buttons for OpName, five per row, each colored
        /// green or gray by the matching flag in a '^'-separated status string.
        /// </summary>
        public static string CreateRepairUpLine(string OpName,string selectID)
        {
            StringBuilder sb = new StringBuilder();
            string btnStrData="";
            int RouteNum=0;
            bool ret = false;
            // btnStrData is the configured station list joined by '^', or empty when the
            // configuration query returns no rows; an empty list still splits into one empty
            // element, so one blank button is rendered.
            RepairBtnDataSelect(OpName, out btnStrData,out RouteNum);
            DataTable dt;
            string[] btnStr = btnStrData.Split('^');
            string resultBtnStr="";
            // A non-empty stored status string for this station and engine is used as is; with no
            // row or an empty string, every button defaults to "1". For example, buttons "A^B^C"
            // with no stored string give "1^1^1".
            ret = selectRepairStrSelect(OpName, selectID, out dt);
            if (ret)
            {
                string repairstr = dt.Rows[0]["返修字符串"].ToString();
                if (repairstr == "")
                {
                    for (int i = 0; i < btnStr.Length; i++)
                    {
                        if (i < btnStr.Length - 1)
                        {
                            resultBtnStr += "1^";
                        }
                        else
                        {
                            resultBtnStr += "1";
                        }
                    }
                }
                else
                {
                    resultBtnStr = repairstr;
                }
            }
            else
            {
                for (int i = 0; i < btnStr.Length; i++)
                {
                    if (i < btnStr.Length - 1)
                    {
                        resultBtnStr += "1^";
                    }
                    else
                    {
                        resultBtnStr += "1";
                    }
                }
            }
            sb.Append("<table style=\"width:100%;height:100%;\" ><tr><td style=\"height:15px\"></td></tr>\r\n<tr>");
            for (int i = 0; i < btnStr.Length; i++)
            {
                string strTdClass = "width:20%;height:35px";
                string strBtnDivClass = "width:98%;height:98%;font-family:微软雅黑;font-size:15px;border-color: #99CCFF";
                string strType = "button";
                string strId = "Btn_" + btnStr[i];
                string strValue = btnStr[i];
                // The argument Btn_ followed by the label is written without quotes and is the
                // same text as the button id.
                string strOnClick = "RepairBtnClick(Btn_"+ strValue + ")";
                string[] resultBtnStrSplit = resultBtnStr.Split('^');
                string btnColor;
                // A flag of "1", or a missing flag when the status string is shorter than the
                // button list, gives green; any other value gives gray. With status "1^0" and
                // three buttons, the colors are green, gray, green.
                if (i >= resultBtnStrSplit.Length || resultBtnStrSplit[i] == "1")
                {
                    btnColor = "background-color: green";
                }
                else
                {
                    btnColor = "background-color: gray";
                }
                // Indexes 0 to 3 of each group of five append a cell, index 4 also starts a new
                // row, and the last button closes the row and adds a spacer row. With seven
                // buttons, the first row holds indexes 0 to 4 and the second holds 5 and 6.
                if (i < btnStr.Length - 1)
                {
                    if (i % 5 < 4)
                    {
                        sb.Append("<td  style=\""
                            + strTdClass + "\"><input name=\"RepairBtn\" id=\"" + strId + "\" type=\""
                            + strType + "\" style=\"" + strBtnDivClass + ";" + btnColor + "\" value=\""
                            + strValue + "\" " + "onclick=\"" + strOnClick + "\"" + "/></td>");
                    }
                    else if (i % 5 == 4)
                    {
                        sb.Append("<td  style=\""
                            + strTdClass + "\"><input name=\"RepairBtn\" id=\"" + strId + "\" type=\""
                            + strType + "\" style=\"" + strBtnDivClass + ";" + btnColor + "\" value=\""
                            + strValue + "\" " + "onclick=\"" + strOnClick + "\"" + "/></td>");
                        sb.Append("</tr>\r\n<tr>");
                    }
                }
                else
                {
                    sb.Append("<td  style=\""
                            + strTdClass + "\"><input name=\"RepairBtn\" id=\"" + strId + "\" type=\""
                            + strType + "\" style=\"" + strBtnDivClass + ";" + btnColor + "\" value=\""
                            + strValue + "\" " + "onclick=\"" + strOnClick + "\"" + "/></td>");
                    sb.Append("</tr><tr><td style=\"height:15px\"></td></tr>");
                }
            }
            sb.Append("</table>");
            return sb.ToString();
        }
        /// <summary>
        /// Writes one station's status through a stored procedure keyed by station and returns the
        /// call's boolean result, which SaveRepairStatus does not check.
        /// </summary>
        public static bool updateRepairStatusTo_SQL(string opname,string status)
        { 
            string ProcedureName = "测量数据_返修工位_工位状态_修改";
            SqlParameter[] para = new SqlParameter[2];
            para[0] = new SqlParameter("@工位号",opname);
            para[1] = new SqlParameter("@返修状态", status);
            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(ProcedureName,ref para);
        }
        private static string SaveRepairStatus()
        {
            try
            {
                string strValue = System.Web.HttpContext.Current.Request["str_value"];
                string engineID = System.Web.HttpContext.Current.Request["engineID"];
                // A missing RepairMethod converts to 0; non-numeric text throws and the method
                // returns "0".
                int RepairMethod = Convert.ToInt32(System.Web.HttpContext.Current.Request["RepairMethod"]);
                string engineType = System.Web.HttpContext.Current.Request["engineType"];
                string opName = System.Web.HttpContext.Current.Request["OpName"];
                string[] str_value = strValue.Split('|');
                // str_value is read as station^status pairs separated by '|', and the loop stops
                // one short of the split length, so it expects a trailing '|'. For
                // "OP10^1|OP20^0|" it updates OP10 to 1 and OP20 to 0; without the trailing '|',
                // the last pair gets no per-station update.
                for (int i = 0; i < str_value.Length - 1; i++)
                {
                    string tmp_op = str_value[i].Split('^')[0];
                    // A piece without '^' throws IndexOutOfRangeException, and the method returns
                    // "0" after any earlier stations have already been updated.
                    string tmp_status = str_value[i].Split('^')[1];
                    updateRepairStatusTo_SQL(tmp_op, tmp_status);
                }
                string ProcedureName = "返修上线_返修工位及返修路径_增加";
                SqlParameter[] para = new SqlParameter[5];
                para[0] = new SqlParameter("@总成编号", engineID);
                // The full unsplit string, including the trailing '|', is stored together with the
                // engine, route number, engine type and entry station.
                para[1] = new SqlParameter("@返修状态", strValue);
                para[2] = new SqlParameter("@返修路径", RepairMethod);
                para[3] = new SqlParameter("@发动机型号", engineType);
                para[4] = new SqlParameter("@返修上线点", opName);
                // The boolean result becomes the text "True" or "False", so the client gets one of
                // those words on completion and "0" only after an exception.
                string ret = Convert.ToString(DataLinkMesWork.DataAccess.ExecuteStoredProcedure(ProcedureName, ref para));
                return ret;
            }
            catch (Exception e)
            {
                return "0";
            }
        }
        /// <summary>
        /// Returns true and sets dt to the first result table only when the procedure call succeeds
        /// and yields at least one table; otherwise dt stays null.
        /// </summary>
        public static bool GetEngineID_Select(string engineID,string opName, out DataTable dt)
        {
            dt = null;
            DataSet myDataSet;
            string ProcedureName = "电子看板_发动机号_线首工位_查询_根据发动机号";
            SqlParameter[] para = new SqlParameter[2];
            para[0] = new SqlParameter("@发动机号", engineID);
            para[1] = new SqlParameter("@工位号",opName);
            bool ret = DataLinkMesWork.DataAccess.ExecuteStoredProcedure(ProcedureName, ref para, out myDataSet);
            if (ret)
            {
                if (myDataSet.Tables.Count > 0)
                {
                    dt = myDataSet.Tables[0];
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

        private string QualityDataButton_bgColor_Select_energineSelect()
        {
            string strMsg = "";
            try
            {
                DataTable dt = null;
                string energineID = System.Web.HttpContext.Current.Request["energineID"];
                // In this action "value" carries the station and "energineID" the engine number.
                string opname = System.Web.HttpContext.Current.Request["value"];
                QualityDataButton_bgColor_Select( opname,energineID,out dt);
                if (dt != null)
                {
                    // Rows.Count is never negative, so markup from bizFacade.Buttons.Createbuttons
                    // is returned for any non-null table, including an empty one.
                    if (dt.Rows.Count >= 0)
                    {
                        strMsg = bizFacade.Buttons.Createbuttons(dt);
                    }
                }
            }
            catch (Exception e) { }
            return strMsg;
        }

        /// <summary>
        /// Returns the data layer's result unchanged; the calling handler ignores it and checks
        /// only dt.
        /// </summary>
        public static bool QualityDataButton_bgColor_Select(string opname, string energineID, out DataTable dt)
        {
            string ProcedureName = "显示测量数据_工位号_根据发动机型号_查询";
            SqlParameter[] para = new SqlParameter[2];
            para[0] = new SqlParameter("@工位号", opname);
            para[1] = new SqlParameter("@发动机号", energineID);
            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(ProcedureName, ref para, out dt);
        }

        private string QualityDataSelectByEnergineID()
        {
            string strMsg = "";
            try
            {
                DataTable dt = null;
                // Here "value" is the engine number and the station comes from "opname", the
                // reverse of how the button-color action uses "value".
                string energineID = System.Web.HttpContext.Current.Request["value"];
                string opname = System.Web.HttpContext.Current.Request["opname"];
                QualityDataSelect(opname ,energineID, out dt);
                if (dt != null)
                {
                    // An empty string is returned when dt is null or an exception occurs;
                    // otherwise the whole table is serialized by JsonHelper.CreateJsonParameters.
                    strMsg = JsonHelper.CreateJsonParameters(dt);
                }
            }
            catch (Exception e) { }
            return strMsg;
        }

        public static bool QualityDataSelect(string opname, string energineID, out DataTable dt)
        {
            string ProcedureName = "显示测量数据_根据_工位号_发动机型号_查询";
            SqlParameter[] para = new SqlParameter[2];
            para[0] = new SqlParameter("@工位号", opname);
            para[1] = new SqlParameter("@发动机号", energineID);
            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(ProcedureName, ref para, out dt);
        }
        /// <summary>
        /// Reads the station's repair configuration from the first row: the '^'-joined list of
        /// stations to repair and the route count. Both outputs keep their defaults of "" and 0
        /// when no table or no rows come back, and CreateRepairUpLine uses only BtnData.
        /// </summary>
        public static void RepairBtnDataSelect(string OpName,out string BtnData,out int RouteNum)
        {
            BtnData = "";
            RouteNum = 0;
            DataTable dataTable;
            string ProcedureName = "返修上线_返修工位_返修上线点及返修路径_基础配置_查询";
            SqlParameter[] para = new SqlParameter[1];
            para[0] = new SqlParameter("@工位号",OpName);
            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(ProcedureName, ref para,out dataTable);
            if(dataTable!= null)
            {
                if(dataTable.Rows.Count>0)
                {
                    BtnData = dataTable.Rows[0]["待返修工位"].ToString();
                    RouteNum = Convert.ToInt32(dataTable.Rows[0]["返修路径数目"]);
                }
            }
        }
        /// <summary>
        /// Returns whether the latest-record query for this entry station has any rows, with dt
        /// holding the result for the caller.
        /// </summary>
        public static bool selectRepairData(string OpName, out DataTable dt)
        {
            string ProcedureName = "返修上线_返修工位及返修路径_最近数据_查询";
            SqlParameter[] para = new SqlParameter[1];
            para[0] = new SqlParameter("@返修上线点", OpName);
            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(ProcedureName, ref para, out dt);
            if (dt.Rows.Count > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns true when the procedure gives rows for this entry station and engine;
        /// CreateRepairUpLine then reads only the first row, so any further rows have no effect.
        /// </summary>
        public static bool selectRepairStrSelect(string OpName, string selectID,out DataTable dt)
        {
            string ProcedureName = "返修上线_返修工位及返修路径_是否工作判断";
            SqlParameter[] para = new SqlParameter[2];
            para[0] = new SqlParameter("@返修上线点", OpName);
            para[1] = new SqlParameter("@发动机号", selectID);
            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(ProcedureName, ref para, out dt);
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
