/*
 * Serves requests for repair and quality-data screens. ProcessRequest reads the "type" request
 * value and hands off to a handler. Each handler pulls its other inputs from
 * HttpContext.Current.Request, calls stored procedures through DataAccess, and returns the whole
 * plain-text body as JSON, HTML or a bare flag. WebFunction06 and WebFunction07 share most
 * handlers but color the repair buttons differently: 06 uses the status string saved for one
 * engine at a station, while 07 matches the latest record at the station entry by entry. The
 * repair flow calls RepairStatusInit to draw the buttons, then SaveRepairStatus to write the
 * chosen station states and the repair record.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using DataLinkMesWork;
using System.Data.SqlClient;
using System.Text;





namespace MesWebFun
{
    /// <summary>
    /// Request handler whose repair buttons are colored per engine: the status string saved for
    /// that engine at the given station decides each button's color.
    /// </summary>
    public class WebFunction06
    {
        //一次喷油、单缸等
        //公共部分：修改工位状态为“正常”，之后增加路线
        //喷油：调取BUTTON显示
        //单缸中的单缸互验：根据存在的工位进行返修路线的确认
        private HttpContext contextMesWebFun;

        /// <summary>
        /// Sets the response to plain text, then picks a handler from the "type" request value;
        /// each handler's string is the whole response body, and a missing or unknown type yields
        /// "06".
        /// </summary>
        public string ProcessRequest(HttpContext context)
        {
            // Kept for this request, though the handlers read HttpContext.Current.Request directly
            // rather than this field.
            contextMesWebFun = context;
            context.Response.ContentType = "text/plain";
            string type = contextMesWebFun.Request["type"];
            switch (type)
            {
                case "MobySelect":
                    // Answered with an empty body; no lookup is done for this type.
                    return string.Empty;
                case "SavingEngineIDShift":
                    return SavingEngineIDShift();///存储下线点信息
                case "SaveRepairStatus":
                    return SaveRepairStatus();///存储返修信息
                case "RepairStatusInit":
                    return RepairStatusInit();///返修界面初始化信息
                case "Select_engineType_ByEnergineID":
                    return Select_engineType_ByEnergineID();///根据发动机号查询发动机型号
                case "QualityDataButton_bgColor_Select_ByEnergineID":
                    return QualityDataButton_bgColor_Select_energineSelect();
                case "QualityDataSelectByEnergineID":///显示所查到的质量数据
                    return QualityDataSelectByEnergineID();

                default:
                    return "06";
            }
        }

        /// <summary>
        /// 根据发动机号获取发动机型号
        /// </summary>
        /// <returns></returns>
        private string Select_engineType_ByEnergineID()
        {
            // Stays empty if anything below throws, so the client then gets an empty body instead
            // of JSON.
            string strReturn = "";
            try
            {
                DataTable _dtMain = null;
                // Here "value" carries the station number and "energineID" the engine number.
                string opName = System.Web.HttpContext.Current.Request["value"];
                string energineID = System.Web.HttpContext.Current.Request["energineID"];
                // The boolean result is ignored; an unsuccessful call leaves _dtMain null, which
                // the checks below treat the same as an empty result.
                GetEngineID_Select(energineID, opName, out _dtMain);
                string engineType = "";
                if (_dtMain != null)
                {
                    if (_dtMain.Rows.Count > 0)
                    {
                        // Only the first row counts; with no rows engineType stays "" and the
                        // reply is {"engineType":""}.
                        engineType = _dtMain.Rows[0]["发动机型号"].ToString();
                    }
                }

                strReturn = "{\"engineType\":\"" + engineType + "\"}";
            }
            catch
            {
            }
            return strReturn;

        }


        /// <summary>
        /// 存储下线点信息
        /// </summary>
        /// <returns></returns>
        private string SavingEngineIDShift()
        {
            string str = "";
            bool flag = false;//默认失败
            DataTable _dtMain = null;
            try
            {
                // A missing date makes date.Split throw; the catch then answers {"flag":"0"}.
                string EngineID = System.Web.HttpContext.Current.Request["value"];
                string date = System.Web.HttpContext.Current.Request["date"];//转过来的数据yyyy-mm-dd
                string num = System.Web.HttpContext.Current.Request["num"];

                //分解RQ
                string[] strValueRQ = date.Split('-');
                // A date in the form yyyy-mm-dd splits into three parts; fewer than three leaves
                // flag false and answers {"flag":"0"}, while any parts after the third are
                // ignored.
                if (strValueRQ.Length > 2)
                {
                    // Non-numeric parts make Convert.ToInt32 throw, which ends in {"flag":"0"}; a
                    // missing num becomes 0, since Convert.ToInt32(null) returns 0.
                    int year = Convert.ToInt32(strValueRQ[0]);
                    int month = Convert.ToInt32(strValueRQ[1]);
                    int day = Convert.ToInt32(strValueRQ[2]);
                    int NumPC = Convert.ToInt32(num);
                    // Success is reported as soon as this call returns without an exception.
                    bizFacade.MES.OpName_MIS_Manual_Insert(EngineID, year, month, day, NumPC);
                    flag = true;
                }


                if (flag)
                {
                    str = "{\"flag\":\"1\"}";
                }
                else
                {
                    str = "{\"flag\":\"0\"}";
                }
                return str;
            }
            catch
            {
                str = "{\"flag\":\"0\"}";
            }
            return str;
        }







        #region 一次喷油的返修代码

        /// <summary>
        /// 返修界面初始化显示
        /// </summary>
        private static string RepairStatusInit()
        {
            // "value" is the station number and "text_selectByID" the engine number; the HTML
            // built by CreateRepairUpLine is returned unchanged.
            string OpName = System.Web.HttpContext.Current.Request["value"];
            string selectID = System.Web.HttpContext.Current.Request["text_selectByID"];
            string strReturn = CreateRepairUpLine(OpName, selectID);
            return strReturn;
        }

        /// <summary>
        /// 生成返修工位
        /// </summary>
        /// <param name="OpName">工位号</param>
        /// <param name="selectID">发动机号</param>
        /// <returns></returns>
        public static string CreateRepairUpLine(string OpName, string selectID)
        {
            //OpName:返修下线点
            StringBuilder str = new StringBuilder();
            // Builds an HTML table with one button per station in the configured list, five per
            // row, green for status "1" and gray otherwise. Example: stations "A^B^C" with a saved
            // status "1^0^1" give green A, gray B and green C; with no saved row all three are
            // green.
            string strValue = "";
            int Num = 0;
            bool flag = false;
            // strValue receives the '^'-separated station list configured for OpName and Num its
            // route count; with no configuration strValue stays "", which splits into one empty
            // entry and renders a single button with id "Btn_".
            RepairBtnDataSelect(OpName, out strValue, out Num);//查询数据
            DataTable dt;
            string strRepairStatus;
            string strValueWrk = strValue;//选择的字符串/原始的字符串
            string[] strValueWrkArr = strValueWrk.Split('^');//选择的按钮字符串数组/原始的按钮字符串数组
            string strbtnSelete = "";
            // True only when the engine has at least one row for this station, which makes
            // dt.Rows[0] safe to read below.
            flag = selectRepairStrSelect(OpName, selectID, out dt);//如果质量里面没有数据，那么该质量默认为正常的，那么按钮的颜色显示是清楚没有选择路径的
            if (flag == true)
            {
                // The saved string is used as it is and split on '^' below, matched position by
                // position against the station list.
                strRepairStatus = dt.Rows[0]["返修字符串"].ToString();
                if (strRepairStatus == "")//已经存储到表里面了，返修上线_返修工位及返修路径，可是也可能为空，所以下面执行
                {
                    // No saved statuses: build one "1" per station joined by '^', e.g. three
                    // stations give "1^1^1".
                    for (int i = 0; i < strValueWrkArr.Length; i++)
                    {
                        if (i < strValueWrkArr.Length - 1)
                        {
                            strbtnSelete += "1^";
                        }
                        else
                        {
                            strbtnSelete += "1";
                        }
                    }
                }
                else
                {
                    strbtnSelete = strRepairStatus;//如果已经存储到表里面了，直接将按钮路径返回过来,并存储到数组里面
                }
            }
            else//如果质量里面没有数据，那么该质量默认为正常的，那么按钮的颜色显示是清楚没有选择路径的，正常的合格品
            {
                // Same all-"1" string as above, used when the engine has no row at this station.
                for (int i = 0; i < strValueWrkArr.Length; i++)
                {
                    if (i < strValueWrkArr.Length - 1)
                    {
                        strbtnSelete += "1^";
                    }
                    else
                    {
                        strbtnSelete += "1";
                    }
                }
            }
            // Layout: a 15px spacer row first, then rows of five button cells.
            str.Append("<table style=\"width:100%;height:100%;\" ><tr><td style=\"height:15px\"></td></tr>\r\n");//选择最上面的高度
            str.Append("<tr>");
            //战令按钮的顺序和值
            for (int i = 0; i < strValueWrkArr.Length; i++)
            {
                string strTd = "width:20%;height:35px";
                string strbtn = "width:98%;height:98%;font-family:微软雅黑;font-size:15px;border-color: #99CCFF";
                string type1 = "button";
                string id = "Btn_" + strValueWrkArr[i];
                string value = strValueWrkArr[i];
                string func = "RepairBtnClick(Btn_" + value + ")";
                // Split again on every pass; the parts do not change, because strbtnSelete is not
                // modified inside this loop.
                string[] strbtnSeletetype1 = strbtnSelete.Split('^');
                string strbackgroudColor;
                // A status string shorter than the station list leaves the extra buttons green,
                // e.g. "0" for three stations gives gray, green, green.
                if (i >= strbtnSeletetype1.Length || strbtnSeletetype1[i] == "1")
                {
                    strbackgroudColor = "background-color: green";
                }
                else
                {
                    strbackgroudColor = "background-color: gray";
                }
                // The last button closes its row and adds the bottom spacer; any other button
                // closes the row when i % 5 == 4. With 7 stations, cells 0–4 fill row one and
                // cells 5–6 fill row two.
                if (i < strValueWrkArr.Length - 1)
                {
                    if ((i % 5) < 4)
                    {
                        str.Append("<td  style=\"" + strTd + "\">");
                        str.Append("<input name=\"RepairBtn\" id=\"" + id + "\" type=\"" + type1 + "\" style=\"" + strbtn + ";" + strbackgroudColor + "\" value=\"" + value + "\" onclick=\"" + func + "\"/></td>");
                    }
                    else
                    {
                        str.Append("<td  style=\"" + strTd + "\">");
                        str.Append("<input name=\"RepairBtn\" id=\"" + id + "\" type=\"" + type1 + "\" style=\"" + strbtn + ";" + strbackgroudColor + "\" value=\"" + value + "\" onclick=\"" + func + "\"/></td>");
                        str.Append("</tr>\r\n");
                        str.Append("<tr>");
                    }
                }
                else
                {
                    str.Append("<td  style=\"" + strTd + "\">");
                    str.Append("<input name=\"RepairBtn\" id=\"" + id + "\" type=\"" + type1 + "\" style=\"" + strbtn + ";" + strbackgroudColor + "\" value=\"" + value + "\" onclick=\"" + func + "\"/></td>");
                    str.Append("</tr>");
                    str.Append("<tr><td style=\"height:15px\"></td></tr>");
                }
            }
            str.Append("</table>");
            if (Num > 1)
            {
            }
            return str.ToString();
        }

        /// <summary>
        /// 修改返修某个工位的状态
        /// </summary>
        /// <param name="opname">工位号</param>
        /// <param name="status">返修状态</param>
        /// <returns></returns>
        public static bool updateRepairStatusTo_SQL(string opname, string status)
        {
            // Sets one station's repair status through a stored procedure and returns the bool
            // that DataAccess reports.
            string strProcessname = "测量数据_返修工位_工位状态_修改";
            SqlParameter[] Parameters = { new SqlParameter("@工位号", opname), new SqlParameter("@返修状态", status) };
            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strProcessname, ref Parameters);
        }

        /// <summary>
        /// 保存返修发动机的状态和路径
        /// </summary>
        /// <returns></returns>
        private static string SaveRepairStatus()
        {
            try
            {
                string strValue = System.Web.HttpContext.Current.Request["str_value"];//返修字符串，用于存储到数据库
                string engineID = System.Web.HttpContext.Current.Request["engineID"];
                // A missing value becomes 0; non-numeric text throws and makes the reply "0".
                int RepairMethod = Convert.ToInt32(System.Web.HttpContext.Current.Request["RepairMethod"]);//需要返回的路线数目
                string engineType = System.Web.HttpContext.Current.Request["engineType"];
                string OpNameKeep = System.Web.HttpContext.Current.Request["OpName"];//工位号
                // Expected form "A^0|B^1|": the trailing '|' leaves an empty last part, which the
                // loop skips. Every other part must hold a '^', or the [1] index throws and the
                // whole call answers "0".
                string[] strValueArr = strValue.Split('|');//最后一个是有空值的
                for (int i = 0; i < strValueArr.Length - 1; i++)
                {
                    // Station updates run before the record is inserted; if one throws, the
                    // updates already done stay written and the insert below does not run.
                    updateRepairStatusTo_SQL(strValueArr[i].Split('^')[0], strValueArr[i].Split('^')[1]);//保证待返修的工位的工位状态一直是返修状态
                }
                // Stores the whole unsplit status string together with the engine number, route
                // count, engine type and station.
                string strProcessname = "返修上线_返修工位及返修路径_增加";
                SqlParameter[] Parameters = { 
	            new SqlParameter("@总成编号", engineID),
	            new SqlParameter("@返修状态", strValue),
	            new SqlParameter("@返修路径", RepairMethod),
	            new SqlParameter("@发动机型号", engineType),
	            new SqlParameter("@返修上线点", OpNameKeep)};
                // The bool result turns into "True" or "False", so the client sees "True", "False"
                // or, on any exception, "0".
                string rowCount = Convert.ToString(DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strProcessname, ref Parameters));

                return rowCount;
            }
            catch
            {
                return "0";
            }
        }
        #endregion

        /// <summary>
        /// 根据发动机号查询发动机型号
        /// </summary>
        /// <param name="engineID"></param>
        /// <param name="opName"></param>
        /// <returns></returns>
        public static bool GetEngineID_Select(string engineID, string opName, out DataTable dt)
        {
            string strReturn = "";
            // dt stays null on every false return, so callers can get null rather than an empty
            // table.
            dt = null;
            string strProcessName = "电子看板_发动机号_线首工位_查询_根据发动机号";
            SqlParameter[] Parameters = { new SqlParameter("@发动机号", engineID), new SqlParameter("@工位号", opName) };
            DataSet ds;
            // This overload yields a DataSet; only its first table is handed back.
            bool flag = DataAccess.ExecuteStoredProcedure(strProcessName, ref Parameters, out ds);
            if (flag)
            {
                if (ds.Tables.Count > 0)
                {
                    dt = ds.Tables[0];
                    return true;
                }
                else
                    return false;
            }
            else
                return false;
        }

        //质量数据修改之民进攻的颜色颜色显示之后加工工位质量数据显示
        /// <summary>
        /// 根据发动机号返回显示所有的按钮的button的颜色
        /// </summary>
        /// <returns></returns>
        private string QualityDataButton_bgColor_Select_energineSelect()
        {
            string strReturn = "";
            try
            {
                DataTable _dtMain = null;
                // Here the engine number comes from "energineID" and the station from "value".
                string energineID = System.Web.HttpContext.Current.Request["energineID"];
                string opName = System.Web.HttpContext.Current.Request["value"];
                QualityDataButton_bgColor_Select(opName, energineID, out _dtMain);
                if (_dtMain != null)
                {
                    // Any non-null table, with or without rows, is passed to Createbuttons; a null
                    // table or an exception leaves the reply empty.
                    if (_dtMain.Rows.Count >= 0)
                    {
                        strReturn = bizFacade.Buttons.Createbuttons(_dtMain);
                    }
                }
            }
            catch
            {
            }
            return strReturn;
        }

        /// <summary>
        /// 根据工位号和发动机号返回对应的显示button
        /// </summary>
        /// <param name="opname"></param>
        /// <param name="energineID"></param>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static bool QualityDataButton_bgColor_Select(string opname, string energineID, out DataTable dt)
        {
            // Keyed by station and engine number; the bool returned is the one DataAccess reports
            // for the call.
            string strProcessName = "显示测量数据_工位号_根据发动机型号_查询";
            SqlParameter[] Parameters = { 
										  new SqlParameter("@工位号", opname),
										  new SqlParameter("@发动机号", energineID)
                                        };
            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strProcessName, ref Parameters, out dt);
        }

        /// <summary>
        /// Returns the quality data for one engine at one station as JSON from JsonHelper, or an
        /// empty string when the table is null or a call throws.
        /// </summary>
        private string QualityDataSelectByEnergineID()
        {
            string strReturn = "";
            try
            {
                DataTable _dtMain = null;
                // Unlike the other handlers, "value" here is the engine number and the station
                // comes from "opname".
                string energineID = System.Web.HttpContext.Current.Request["value"];
                string opName = System.Web.HttpContext.Current.Request["opname"];
                QualityDataSelect(opName, energineID, out _dtMain);
                if (_dtMain != null)
                {
                    strReturn = JsonHelper.CreateJsonParameters(_dtMain);
                }
            }
            catch
            {
            }
            return strReturn;

        }
        /// <summary>
        /// 根据工位号和发动机号返回发动机的质量检查数据，返回dt类型/和之前的学芯返回的数据一模一样
        /// </summary>
        /// <param name="opname"></param>
        /// <param name="energineID"></param>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static bool QualityDataSelect(string opname, string energineID, out DataTable dt)
        {
            // Same parameters as QualityDataButton_bgColor_Select but a different procedure; its
            // table is handed back as it is.
            string strProcessName = "显示测量数据_根据_工位号_发动机型号_查询";
            SqlParameter[] Parameters = { 
										  new SqlParameter("@工位号", opname),
										  new SqlParameter("@发动机号", energineID)
                                        };
            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strProcessName, ref Parameters, out dt);
        }
        /// <summary>
        /// 返修上线_返修工位_返修上线点及返修路径_基础配置_查询
        /// </summary>
        /// <param name="OpName">工位号</param>
        /// <param name="BtnData">待返修的工位</param>
        /// <param name="RouteNum">返修路径的数目</param>
        public static void RepairBtnDataSelect(string OpName, out string BtnData, out int RouteNum)
        {
            // Defaults kept when the procedure yields no table or no rows: an empty station list
            // and 0 routes.
            BtnData = "";
            RouteNum = 0;
            DataTable Result;
            string strProcessName = "返修上线_返修工位_返修上线点及返修路径_基础配置_查询";
            SqlParameter[] Parameters = { new SqlParameter("@工位号", OpName) };
            // The call's bool result is ignored; only a non-null table with rows changes the
            // outputs.
            DataAccess.ExecuteStoredProcedure(strProcessName, ref Parameters, out Result);
            if (Result != null)
            {
                if (Result.Rows.Count > 0)
                {
                    BtnData = Result.Rows[0]["待返修工位"].ToString();
                    // Convert.ToInt32 throws if this column is DBNull or not a number, and nothing
                    // here catches it.
                    RouteNum = Convert.ToInt32(Result.Rows[0]["返修路径数目"]);
                }
            }
        }

        //返修上线_返修工位及返修路径_最近数据_查询
        //作用：为了方便返修状态的初始化
        public static bool selectRepairData(string OpName, out DataTable dt)
        {
            string strProcessName = "返修上线_返修工位及返修路径_最近数据_查询";
            SqlParameter[] Parameters = {
                                            new SqlParameter("@返修上线点",OpName)
                                        };
            DataAccess.ExecuteStoredProcedure(strProcessName, ref Parameters, out dt);
            // True exactly when at least one row comes back for this station, whatever the call's
            // bool result was.
            if (dt.Rows.Count > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        //返修上线_返修工位及返修路径_是否工作判断
        //作用：为了根本select查询返回的按钮状态执行
        public static bool selectRepairStrSelect(string OpName, string selectID, out DataTable dt)
        {
            // Keyed by station and engine number, unlike selectRepairData, which uses the station
            // alone; true when at least one row comes back.
            string strProcessName = "返修上线_返修工位及返修路径_是否工作判断";
            SqlParameter[] Parameters = {
                                            new SqlParameter("@返修上线点",OpName),new SqlParameter("@发动机号",selectID)
                                        };
            DataAccess.ExecuteStoredProcedure(strProcessName, ref Parameters, out dt);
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

    /// <summary>
    /// Same dispatcher and queries as WebFunction06, but its repair buttons are colored from the
    /// latest repair record at the station, matched station by station, with no engine number
    /// involved.
    /// </summary>
    public class WebFunction07
    {
        //一次喷油、单缸等
        //公共部分：修改工位状态为“正常”，之后增加路线
        //喷油：调取BUTTON显示
        //单缸中的单缸互验：根据存在的工位进行返修路线的确认
        private HttpContext contextMesWebFun;

        /// <summary>
        /// Dispatches on "type" like WebFunction06, without the MobySelect and SavingEngineIDShift
        /// cases; a missing or unknown type yields "07".
        /// </summary>
        public string ProcessRequest(HttpContext context)
        {
            contextMesWebFun = context;
            context.Response.ContentType = "text/plain";
            string type = contextMesWebFun.Request["type"];
            switch (type)
            {
                case "SaveRepairStatus":
                    return SaveRepairStatus();
                case "RepairStatusInit":
                    return RepairStatusInit();//按钮按自定义状态显示
                case "Select_engineType_ByEnergineID":
                    return Select_engineType_ByEnergineID();
                case "QualityDataButton_bgColor_Select_ByEnergineID":
                    return QualityDataButton_bgColor_Select_energineSelect();
                case "QualityDataSelectByEnergineID":
                    return QualityDataSelectByEnergineID();
                default:
                    return "07";

            }
        }
        #region 单缸互验的返修代码
        /// <summary>
        /// 返修界面初始化显示
        /// </summary>
        private static string RepairStatusInit()
        {
            // Only the station is read; the engine number plays no part in the button colors here.
            string OpName = System.Web.HttpContext.Current.Request["value"];
            string strReturn = CreateRepairUpLine(OpName);
            return strReturn;
        }

        /// <summary>
        /// 根据发动机号获取发动机型号
        /// </summary>
        /// <returns></returns>
        private string Select_engineType_ByEnergineID()
        {
            string strReturn = "";
            try
            {
                DataTable _dtMain = null;
                // As in WebFunction06, "value" is the station and "energineID" the engine number;
                // with no rows the reply is {"engineType":""}, and on an exception it is empty.
                string opName = System.Web.HttpContext.Current.Request["value"];
                string energineID = System.Web.HttpContext.Current.Request["energineID"];
                GetEngineID_Select(energineID, opName, out _dtMain);
                string engineType = "";
                if (_dtMain != null)
                {
                    if (_dtMain.Rows.Count > 0)
                    {
                        engineType = _dtMain.Rows[0]["发动机型号"].ToString();
                    }
                }

                strReturn = "{\"engineType\":\"" + engineType + "\"}";
            }
            catch
            {
            }
            return strReturn;

        }

        /// <summary>
        /// 返修上线_返修工位_返修上线点及返修路径_基础配置_查询
        /// </summary>
        /// <param name="OpName">工位号</param>
        /// <param name="BtnData">待返修的工位</param>
        /// <param name="RouteNum">返修路径的数目</param>
        public static void RepairBtnDataSelect(string OpName, out string BtnData, out int RouteNum)
        {
            // Empty list and zero routes unless the first row of a non-null table supplies them.
            BtnData = "";
            RouteNum = 0;
            DataTable Result;
            string strProcessName = "返修上线_返修工位_返修上线点及返修路径_基础配置_查询";
            SqlParameter[] Parameters = { new SqlParameter("@工位号", OpName) };
            DataAccess.ExecuteStoredProcedure(strProcessName, ref Parameters, out Result);
            if (Result != null)
            {
                if (Result.Rows.Count > 0)
                {
                    BtnData = Result.Rows[0]["待返修工位"].ToString();
                    RouteNum = Convert.ToInt32(Result.Rows[0]["返修路径数目"]);
                }
            }
        }

        //返修上线_返修工位及返修路径_最近数据_查询
        //作用：为了方便返修状态的初始化
        public static bool selectRepairData(string OpName, out DataTable dt)
        {
            string strProcessName = "返修上线_返修工位及返修路径_最近数据_查询";
            SqlParameter[] Parameters = {
                                            new SqlParameter("@返修上线点",OpName)
                                        };
            DataAccess.ExecuteStoredProcedure(strProcessName, ref Parameters, out dt);
            // True when at least one row comes back; CreateRepairUpLine reads only the first one.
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
        /// 生成返修工位
        /// </summary>
        /// <param name="OpName">工位号</param>
        /// <returns></returns>
        public static string CreateRepairUpLine(string OpName)
        {
            //OpName:返修下线点
            StringBuilder str = new StringBuilder();
            // Same table layout and colors as WebFunction06, but each button's status is looked up
            // by station name in the "|"-separated list of "station^status" entries from the most
            // recent record.
            string strValue = "";
            int Num = 0;
            bool flag = false;
            RepairBtnDataSelect(OpName, out strValue, out Num);//查询数据
            DataTable dt;
            string strRepairStatus;
            string[] str_strRepairStatusArr = null;

            string[] strValueArr = strValue.Split('^');//原始的按钮字符串数组
            string strbtnSelete = "";

            // Reads the latest record for this station, not one tied to a particular engine.
            flag = selectRepairData(OpName, out dt);
            if (flag == true)
            {
                strRepairStatus = dt.Rows[0]["返修工位"].ToString();
                // A saved "B^0|" splits into "B^0" and an empty last part.
                str_strRepairStatusArr = strRepairStatus.Split('|');//最后一个是有空值的
                // Each configured station adds one status: the first matching entry's status, else
                // "1". Example: stations "A^B^C" and record "B^0|" give "1^0^1^", so A and C are
                // green and B is gray.
                for (int i = 0; i < strValueArr.Length; i++)
                {
                    string strOn = strValueArr[i];
                    int lenBefore = strbtnSelete.Length;
                    for (int j = 0; j < str_strRepairStatusArr.Length; j++)
                    {
                        string[] str_strRepairStatusArrErr = str_strRepairStatusArr[j].Split('^');
                        // The comparison is exact and case-sensitive; a matching entry needs text
                        // after '^', or the [1] index throws.
                        if (strOn == str_strRepairStatusArrErr[0])
                        {
                            // A match in any part but the last gets a trailing '^'; with the usual
                            // trailing '|' the last part is empty, so real matches take this
                            // branch.
                            if (j < (str_strRepairStatusArr.Length - 1))
                            {
                                strbtnSelete += (str_strRepairStatusArrErr[1] + "^");
                                break;
                            }
                            else
                            {
                                strbtnSelete += (str_strRepairStatusArrErr[1]);
                                break;
                            }
                        }
                    }
                    if (strbtnSelete.Length == lenBefore)//记录中没有该工位，按正常状态显示
                    {
                        strbtnSelete += "1^";
                    }
                }



            }
            else//不存在的话，直接以正常的状态返回
            {
                // With no record, every station gets status "1", e.g. "1^1^1" for three stations.
                for (int i = 0; i < strValueArr.Length; i++)
                {
                    if (i < strValueArr.Length - 1)
                    {
                        strbtnSelete += "1^";
                    }
                    else
                    {
                        strbtnSelete += "1";
                    }
                }
            }
            str.Append("<table style=\"width:100%;height:100%;\" ><tr><td style=\"height:15px\"></td></tr>\r\n");//选择最上面的高度
            str.Append("<tr>");
            for (int i = 0; i < strValueArr.Length; i++)
            {
                string strTd = "width:20%;height:35px";
                string strbtn = "width:98%;height:98%;font-family:微软雅黑;font-size:15px;border-color: #99CCFF";
                string type1 = "button";
                string id = "Btn_" + strValueArr[i];
                string value = strValueArr[i];
                string func = "RepairBtnClick(Btn_" + value + ")";
                // Indexed without a bounds check, so the string built above must split into at
                // least as many parts as there are stations, which the trailing-'|' record form
                // gives.
                string[] strbtnSeletetype1 = strbtnSelete.Split('^');
                string strbackgroudColor;
                if (strbtnSeletetype1[i] == "1")
                {
                    strbackgroudColor = "background-color: green";
                }
                else
                {
                    strbackgroudColor = "background-color: gray";
                }
                // Rows of five cells and a closing spacer row, as in WebFunction06.
                if (i < strValueArr.Length - 1)
                {
                    if ((i % 5) < 4)
                    {
                        str.Append("<td  style=\"" + strTd + "\">");
                        str.Append("<input name=\"RepairBtn\" id=\"" + id + "\" type=\"" + type1 + "\" style=\"" + strbtn + ";" + strbackgroudColor + "\" value=\"" + value + "\" onclick=\"" + func + "\"/></td>");
                    }
                    else
                    {
                        str.Append("<td  style=\"" + strTd + "\">");

                        str.Append("<input name=\"RepairBtn\" id=\"" + id + "\" type=\"" + type1 + "\" style=\"" + strbtn + ";" + strbackgroudColor + "\" value=\"" + value + "\" onclick=\"" + func + "\"/></td>");
                        str.Append("</tr>\r\n");
                        str.Append("<tr>");
                    }
                }
                else
                {
                    str.Append("<td  style=\"" + strTd + "\">");
                    str.Append("<input name=\"RepairBtn\" id=\"" + id + "\" type=\"" + type1 + "\" style=\"" + strbtn + ";" + strbackgroudColor + "\" value=\"" + value + "\" onclick=\"" + func + "\"/></td>");
                    str.Append("</tr>");
                    str.Append("<tr><td style=\"height:15px\"></td></tr>");
                }
            }
            str.Append("</table>");
            if (Num > 1)
            {
            }
            return str.ToString();
        }

        /// <summary>
        /// 修改返修某个工位的状态
        /// </summary>
        /// <param name="opname">工位号</param>
        /// <param name="status">返修状态</param>
        /// <returns></returns>
        public static bool updateRepairStatusTo_SQL(string opname, string status)
        {
            // Same single-station status update as in WebFunction06.
            string strProcessname = "测量数据_返修工位_工位状态_修改";
            SqlParameter[] Parameters = { new SqlParameter("@工位号", opname), new SqlParameter("@返修状态", status) };
            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strProcessname, ref Parameters);
        }

        /// <summary>
        /// 保存返修发动机的状态和路径
        /// </summary>
        /// <returns></returns>
        private static string SaveRepairStatus()
        {
            try
            {
                string strValue = System.Web.HttpContext.Current.Request["str_value"];//返修字符串，用于存储到数据库
                string engineID = System.Web.HttpContext.Current.Request["engineID"];
                int RepairMethod = Convert.ToInt32(System.Web.HttpContext.Current.Request["RepairMethod"]);//需要返回的路线数目
                string engineType = System.Web.HttpContext.Current.Request["engineType"];
                string OpNameKeep = System.Web.HttpContext.Current.Request["OpName"];//工位号
                // Same "A^0|B^1|" form as in WebFunction06: the empty part after the last '|' is
                // skipped, and every other part needs a '^'.
                string[] strValueArr = strValue.Split('|');//最后一个是有空值的
                for (int i = 0; i < strValueArr.Length - 1; i++)
                {
                    // Stations are updated before the record is inserted; an exception part-way
                    // leaves the earlier updates in place and answers "0".
                    updateRepairStatusTo_SQL(strValueArr[i].Split('^')[0], strValueArr[i].Split('^')[1]);//保证待返修的工位的工位状态一直是返修状态
                }

                string strProcessname = "返修上线_返修工位及返修路径_增加";
                SqlParameter[] Parameters = { 
	                new SqlParameter("@总成编号", engineID),
                    new SqlParameter("@返修状态", strValue),
                    new SqlParameter("@返修路径", RepairMethod),
                    new SqlParameter("@发动机型号", engineType),
                    new SqlParameter("@返修上线点", OpNameKeep)};
                // Answers "True" or "False" from the insert, or "0" from the catch.
                string rowCount = Convert.ToString(DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strProcessname, ref Parameters));

                return rowCount;
            }
            catch
            {
                return "0";
            }
        }
        #endregion

        /// <summary>
        /// 根据发动机号查询发动机型号
        /// </summary>
        /// <param name="engineID"></param>
        /// <param name="opName"></param>
        /// <returns></returns>
        public static bool GetEngineID_Select(string engineID, string opName, out DataTable dt)
        {
            string strReturn = "";
            // Left null whenever false is returned.
            dt = null;
            string strProcessName = "电子看板_发动机号_线首工位_查询_根据发动机号";
            SqlParameter[] Parameters = { new SqlParameter("@发动机号", engineID), new SqlParameter("@工位号", opName) };
            DataSet ds;
            // Only the first table of the returned DataSet is handed back.
            bool flag = DataAccess.ExecuteStoredProcedure(strProcessName, ref Parameters, out ds);
            if (flag)
            {
                if (ds.Tables.Count > 0)
                {
                    dt = ds.Tables[0];
                    return true;
                }
                else
                    return false;
            }
            else
                return false;
        }

        //质量数据修改之民进攻的颜色颜色显示之后加工工位质量数据显示
        /// <summary>
        /// 根据发动机号返回显示所有的按钮的button的颜色
        /// </summary>
        /// <returns></returns>
        private string QualityDataButton_bgColor_Select_energineSelect()
        {
            string strReturn = "";
            try
            {
                DataTable _dtMain = null;
                // Engine number comes from "energineID" and the station from "value".
                string energineID = System.Web.HttpContext.Current.Request["energineID"];
                string opName = System.Web.HttpContext.Current.Request["value"];
                QualityDataButton_bgColor_Select(opName, energineID, out _dtMain);
                if (_dtMain != null)
                {
                    // Any non-null table, with or without rows, goes to Createbuttons; otherwise
                    // the reply stays empty.
                    if (_dtMain.Rows.Count >= 0)
                    {
                        strReturn = bizFacade.Buttons.Createbuttons(_dtMain);
                    }
                }
            }
            catch
            {
            }
            return strReturn;
        }

        /// <summary>
        /// 根据工位号和发动机号返回对应的显示button
        /// </summary>
        /// <param name="opname"></param>
        /// <param name="energineID"></param>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static bool QualityDataButton_bgColor_Select(string opname, string energineID, out DataTable dt)
        {
            string strProcessName = "显示测量数据_工位号_根据发动机型号_查询";
            SqlParameter[] Parameters = { 
										  new SqlParameter("@工位号", opname),
										  new SqlParameter("@发动机号", energineID)
                                        };
            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strProcessName, ref Parameters, out dt);
        }

        /// <summary>
        /// 根据工位号和发动机号返回发动机的质量检查数据，返回dt类型/和之前的学芯返回的数据一模一样
        /// </summary>
        /// <param name="opname"></param>
        /// <param name="energineID"></param>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static bool QualityDataSelect(string opname, string energineID, out DataTable dt)
        {
            // Same parameters as QualityDataButton_bgColor_Select, but a different procedure.
            string strProcessName = "显示测量数据_根据_工位号_发动机型号_查询";
            SqlParameter[] Parameters = { 
										  new SqlParameter("@工位号", opname),
										  new SqlParameter("@发动机号", energineID)
                                        };
            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strProcessName, ref Parameters, out dt);
        }

        private string QualityDataSelectByEnergineID()
        {
            string strReturn = "";
            try
            {
                DataTable _dtMain = null;
                // Here "value" is the engine number and "opname" the station, the reverse of how
                // the other handlers use "value".
                string energineID = System.Web.HttpContext.Current.Request["value"];
                string opName = System.Web.HttpContext.Current.Request["opname"];
                QualityDataSelect(opName, energineID, out _dtMain);
                if (_dtMain != null)
                {
                    // The reply stays "" when the table is null or anything throws.
                    strReturn = JsonHelper.CreateJsonParameters(_dtMain);
                }
            }
            catch
            {
            }
            return strReturn;

        }

    }

}
