/*
 * Serves a plain-text HTTP endpoint for repair re-entry and measurement-data screens. The WebFun
 * handler reads the "fun" request value, finds the class WebFunction<fun> by reflection, creates a
 * fresh instance, calls its ProcessRequest and writes the returned string as UTF-8. WebFunction15
 * and WebFunction16 each switch on the "type" request value to one private action. Each action
 * reads its own inputs from HttpContext.Current, calls a stored procedure through
 * DataLinkMesWork.DataAccess or a bizFacade helper, and returns text built from the result. Repair
 * re-entry takes two requests: RepairStatusInit renders one button per configured station,
 * coloured by its saved status, and SaveRepairStatus writes the per-station statuses and the whole
 * status string back.
 */
using System;
using System.Web;
using System.Web.Services;
using DataLinkMesWork;
using System.Data.SqlClient;

namespace MesWebFun
{
    /// <summary>
    /// Request actions reached with fun=15. WebFunction16 carries the same actions; the two differ
    /// only in the "MobySelect" case here and in the text returned for an unknown type.
    /// </summary>
    public class WebFunction15
    {

        /// <summary>
        /// Set by ProcessRequest and read there only to get "type". The action methods read
        /// HttpContext.Current instead, which is the same request when called through the WebFun
        /// handler.
        /// </summary>
        System.Web.HttpContext contextMesWebFun;

        /// <summary>
        /// Sets text/plain before any action runs, then returns the chosen action's text.
        /// "MobySelect" returns an empty string, and a missing or unmatched type returns "15",
        /// where WebFunction16 returns "01".
        /// </summary>
        public string ProcessRequest(HttpContext context)
        {
            this.contextMesWebFun = context;
            context.Response.ContentType = "text/plain";
            string OpName_parm = contextMesWebFun.Request["type"];
            string JsonCreating = "";
            switch (OpName_parm)
            {
                case "MobySelect":
                    break;
                case "SavingEngineIDShift":
                    JsonCreating = SavingEngineIDShift();
                    break;
                case "SaveRepairStatus":
                    JsonCreating = SaveRepairStatus();
                    break;
                case "RepairStatusInit":
                    JsonCreating = RepairStatusInit();
                    break;
                case "Select_engineType_ByEnergineID":
                    JsonCreating = Select_engineType_ByEnergineID();
                    break;
                //测量数据按键背景色显示查询
                case "QualityDataButton_bgColor_Select_ByEnergineID":
                    JsonCreating = QualityDataButton_bgColor_Select_energineSelect();
                    break;
                //测量数据查询展示
                case "QualityDataSelectByEnergineID":
                    JsonCreating = QualityDataSelectByEnergineID();
                    break;
                default:
                    JsonCreating = "15";
                    break;
            }
            return JsonCreating;
        }

        private string Select_engineType_ByEnergineID()
        {
            // Returns {"engineType":"..."} with the first row's 发动机型号 column. engineType is empty
            // when the lookup gives no table or no rows. Note that the request's "value" goes in
            // as the station and "energineID" as the engine number. Any exception yields an empty
            // string rather than JSON.
            String str = "";
            try
            {
                System.Data.DataTable dt = null;
                String value = System.Web.HttpContext.Current.Request["value"];
                String energineID = System.Web.HttpContext.Current.Request["energineID"];
                GetEngineID_Select(energineID, value, out dt);
                string str_engineType = "";
                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        str_engineType = dt.Rows[0]["发动机型号"].ToString();
                    }
                }
                str = "{\"engineType\":\"" + str_engineType + "\"}";
            }
            catch (Exception ex)
            {
            }
            return str;
        }

        private string SavingEngineIDShift()
        {
            // Expects "date" as at least three dash-separated integers, read as year, month and
            // day in that order, with any further parts ignored. Expects "num" as an integer; a
            // missing "num" converts to 0. Any throw, such as a missing date or a non-numeric
            // part, is caught below and answered with {"flag":"0"}.
            String str = "";
            bool flag = false;
            System.Data.DataTable dt = null;
            try
            {
                String engineid = System.Web.HttpContext.Current.Request["value"];
                String strdate = System.Web.HttpContext.Current.Request["date"];
                String strnum = System.Web.HttpContext.Current.Request["num"];
                // For example, "12-3-4" splits into three parts and gives year 12, month 3 and day
                // 4. "12-3" gives two parts, so nothing is inserted and flag stays false.
                string[] datelist = strdate.Split('-');
                if (datelist.Length > 2)
                {
                    int year = Convert.ToInt32(datelist[0]);
                    int month = Convert.ToInt32(datelist[1]);
                    int day = Convert.ToInt32(datelist[2]);
                    int numparm = Convert.ToInt32(strnum);
                    bizFacade.MES.OpName_MIS_Manual_Insert(engineid, year, month, day, numparm);
                    // The flag reports only that the insert call came back without throwing; no
                    // result of that call is inspected here.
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
            catch (Exception ex)
            {
                str = "{\"flag\":\"0\"}";
                return str;
            }
        }

        private static string RepairStatusInit() 
        {
            // Here "value" is the repair entry station and "text_selectByID" is the engine number
            // used for the saved-status lookup. The result is the HTML table from
            // CreateRepairUpLine, and any exception it raises is not caught in this method.
            string OpName = HttpContext.Current.Request["value"];
            string selectID = HttpContext.Current.Request["text_selectByID"];
            string str1 = CreateRepairUpLine(OpName,selectID);
            return str1;
        }

        /// <summary>
        /// 创建按键
        /// </summary>
        /// <returns></returns>
        public static string CreateRepairUpLine(string OpName,string selectID)
        {
            // Builds the repair button table. The station's configuration gives a '^'-separated
            // list of stations to repair, and the saved row for this station and engine gives a
            // '^'-separated status string. Each button is green when its status is "1" and gray
            // otherwise. The configuration is read first because the default status string is
            // sized to the button count.
            System.Text.StringBuilder stringBuilder1 = new System.Text.StringBuilder();
            string str_BtnCom = "";
            int FunNum = 0;
            bool bol = false;
            RepairBtnDataSelect(OpName,out str_BtnCom,out FunNum);
            System.Data.DataTable dt;
            string stringDBStatus;
            // An empty configuration splits into one empty entry, so the table still holds a
            // single button with empty text and the id "Btn_".
            string[] BtnComContent = str_BtnCom.Split('^');
            string lineStatus = "";
            // When a row exists, its 返修字符串 column is used as saved; only an empty value falls back
            // to the all-"1" default.
            bol = selectRepairStrSelect(OpName, selectID,out dt);
            if (bol)
            {
                stringDBStatus = dt.Rows[0]["返修字符串"].ToString();
                if (stringDBStatus=="")
                {
                    // Builds one "1" per button, joined by '^'. For example, three buttons give
                    // "1^1^1", so every button starts green.
                    for (int i = 0; i < BtnComContent.Length; i++)
                    {

                        if (i < BtnComContent.Length - 1)
                        {

                            lineStatus = lineStatus + "1" + "^";
                        }
                        else
                        {
                            lineStatus = lineStatus + "1";
                        }
                    }
                }
                else
                {
                    lineStatus = stringDBStatus;
                }
                
            }
            else
            {
                // With no saved row for this station and engine, the same all-"1" default is used
                // as in the empty-string case.
                for (int i = 0; i < BtnComContent.Length; i++)
                {

                    if (i < BtnComContent.Length - 1)
                    {

                        lineStatus = lineStatus + "1" + "^";
                    }
                    else
                    {
                        lineStatus = lineStatus + "1";
                    }
                }
            }
            stringBuilder1.Append("<table style=\"width:100%;height:100%;\" ><tr><td style=\"height:15px\"></td></tr>\r\n<tr>");
            for (int j = 0; j < BtnComContent.Length; j++)
            {
                string tdStyle = "width:20%;height:35px";
                string btnStyle = "width:98%;height:98%;font-family:微软雅黑;font-size:15px;border-color: #99CCFF";
                string btnType = "button";
                string btnId = "Btn_" + BtnComContent[j];
                string btnText = BtnComContent[j];
                // The click handler's argument is the same Btn_ token used as the element id,
                // written without quotes.
                string btnOnclick = "RepairBtnClick(Btn_" + btnText + ")";
                // Status entries pair with buttons by position, and a saved string shorter than
                // the button list leaves the extra buttons green. For example, buttons A^B^C with
                // saved "1^0" give A green, B gray and C green. Any value other than "1", such as
                // "0" or "", is gray.
                string[] lineStatusArry = lineStatus.Split('^');
                string bgColor;
                if (j >= lineStatusArry.Length || lineStatusArry[j] == "1")
                {
                    bgColor = "background-color: green";
                }
                else 
                {
                    bgColor = "background-color: gray";
                }
                // The last button always closes its row and adds a spacer row, so it is handled
                // before the five-per-row check. As a result, no empty trailing row appears when
                // the count is a multiple of five.
                if (j < BtnComContent.Length - 1)
                {
                    //一行5个按钮
                    if (j % 5 < 4)
                    {
                        stringBuilder1.Append("<td  style=\"" + tdStyle + "\"><input name=\"RepairBtn\" id=\"" + btnId + "\" type=\"" + btnType + "\" style=\"" + btnStyle + ";" + bgColor + "\" value=\"" + btnText + "\" onclick=\"" + btnOnclick + "\"/></td>");
                    }
                    else
                    {
                        stringBuilder1.Append("<td  style=\"" + tdStyle + "\"><input name=\"RepairBtn\" id=\"" + btnId + "\" type=\"" + btnType + "\" style=\"" + btnStyle + ";" + bgColor + "\" value=\"" + btnText + "\" onclick=\"" + btnOnclick + "\"/></td>");
                        stringBuilder1.Append("</tr>\r\n<tr>");
                    }
                    
                }
                else
                {
                    stringBuilder1.Append("<td  style=\"" + tdStyle + "\"><input name=\"RepairBtn\" id=\"" + btnId + "\" type=\"" + btnType + "\" style=\"" + btnStyle + ";" + bgColor + "\" value=\"" + btnText + "\" onclick=\"" + btnOnclick + "\"/></td>");
                    stringBuilder1.Append("</tr><tr><td style=\"height:15px\"></td></tr>");
                }
            }
            stringBuilder1.Append("</table>");
            if (FunNum > 1)
            {

            }
            return stringBuilder1.ToString();
        }

        /// <summary>
        /// 修改返修工位状态
        /// </summary>
        /// <param name="opname"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        public static bool updateRepairStatusTo_SQL(string opname,string status)
        {
           
            // Sends one station's status to 测量数据_返修工位_工位状态_修改 and returns the DataAccess success
            // flag. SaveRepairStatus calls it once for each station pair.
            string CKinAsyncSQL = "测量数据_返修工位_工位状态_修改";
            SqlParameter[] par = new SqlParameter[2]
            {
                new SqlParameter("@工位号",opname),
                new SqlParameter("@返修状态",status)
            };
            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(CKinAsyncSQL, ref par);
        }

        private static string SaveRepairStatus()
        {
            // Expects "str_value" as '|'-separated "station^status" pairs, and the element after
            // the last '|' is never applied per station. For example, "S1^1|S2^0|" splits into
            // "S1^1", "S2^0" and "", which updates S1 to "1" and S2 to "0". Without the trailing
            // '|', the final pair only reaches the database inside the full string.
            try
            {
                string str_value = HttpContext.Current.Request["str_value"];
                string engineID = HttpContext.Current.Request["engineID"];
                // A missing RepairMethod converts to 0. A non-numeric value throws before any
                // update and returns "0".
                int repairMethod = Convert.ToInt32(HttpContext.Current.Request["RepairMethod"]);
                string engineType = HttpContext.Current.Request["engineType"];
                string opName = HttpContext.Current.Request["OpName"];
                string[] strValueArry = str_value.Split('|');
                for (int i = 0; i < strValueArry.Length-1; i++)
                {
                    // A pair without '^' throws on index 1 and ends the method with "0". Updates
                    // already sent for earlier pairs are not undone here.
                    updateRepairStatusTo_SQL(strValueArry[i].Split('^')[0],strValueArry[i].Split('^')[1]);
                }
                
                // After the per-station updates, one insert records the whole status string
                // together with the engine, repair path, engine type and entry station.
                string a="返修上线_返修工位及返修路径_增加";
                SqlParameter[] par = new SqlParameter[5]
                {
                    new SqlParameter("@总成编号",engineID),
                    new SqlParameter("@返修状态",str_value),
                    new SqlParameter("@返修路径",repairMethod),
                    new SqlParameter("@发动机型号",engineType),
                    new SqlParameter("@返修上线点",opName)
                };
                // Returns the bool as text, "True" or "False", while any exception returns "0", so
                // callers can receive three different answers.
                string Result = Convert.ToString(DataLinkMesWork.DataAccess.ExecuteStoredProcedure(a, ref par));
                return Result;
            }
            catch (Exception ex)
            { 
                return "0"; 
            }
        }

        //从SQLserver取得发动机型号
        public static bool GetEngineID_Select(string engineID, string opName, out System.Data.DataTable dt)
        {
            // Calls 电子看板_发动机号_线首工位_查询_根据发动机号 with the engine number and station. It returns true
            // only when the call succeeds and yields at least one table, with dt set to the first
            // table; otherwise dt stays null and the result is false. A table with no rows still
            // returns true.
            string str = "";
            dt = null;
            string CKinAsyncSQL = "电子看板_发动机号_线首工位_查询_根据发动机号";
            SqlParameter[] par = new SqlParameter[2]
            {
            new SqlParameter("@发动机号",engineID),
            new SqlParameter("@工位号",opName)
            };
            System.Data.DataSet ds;
            bool bool1 = DataLinkMesWork.DataAccess.ExecuteStoredProcedure(CKinAsyncSQL, ref par, out ds);
            if (bool1)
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

        /// <summary>
        /// 从质量看板按键背景色数据显示判断
        /// </summary>
        /// <returns></returns>
        private string QualityDataButton_bgColor_Select_energineSelect()
        {
            // Passes the request's "value" as the station and "energineID" as the engine number to
            // the button-colour query. Any resulting table goes to
            // bizFacade.Buttons.Createbuttons. A null table or any exception leaves the result
            // empty.
            String str = "";
            try
            {
                System.Data.DataTable dt = null;
                //优化获取发动机号
                String energineID = System.Web.HttpContext.Current.Request["energineID"];
                //优化根据工位获取控制类型
                String value = System.Web.HttpContext.Current.Request["value"];
                QualityDataButton_bgColor_Select(value, energineID, out dt);
                if (dt != null)
                {
                    if (dt.Rows.Count >= 0)
                    {
                        str = bizFacade.Buttons.Createbuttons(dt);
                    }

                }
            }
            catch (Exception ex)
            {

            }
            return str;
        }

        /// <summary>
        /// 根据工位号和发动机运输查数据
        /// </summary>
        /// <param name="opname"></param>
        /// <returns></returns>
        public static bool QualityDataButton_bgColor_Select(string opname, string energineID, out System.Data.DataTable dt)
        {
            // Runs 显示测量数据_工位号_根据发动机型号_查询 with the station and engine number. The bool comes
            // straight from DataAccess, and both callers test dt for null rather than using the
            // bool.
            string storedProcName = "显示测量数据_工位号_根据发动机型号_查询";
            SqlParameter[] parm = new SqlParameter[2]
            {
                    new SqlParameter("@工位号",opname),
                    new SqlParameter("@发动机号",energineID),
            };
            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(storedProcName, ref parm, out dt);
        }

        /// <summary>
        /// 界面测量数据查询
        /// </summary>
        /// <returns></returns>
        private string QualityDataSelectByEnergineID()
        {
            // Unlike the button-colour action, "value" here carries the engine number and "opname"
            // the station. The query table is converted by JsonHelper.CreateJsonParameters, and a
            // null table or any exception gives an empty string.
            String str = "";
            try
            {
                System.Data.DataTable dt = null;
                //优化获取发动机号
                String energineNO = System.Web.HttpContext.Current.Request["value"];
                //优化根据工位获取控制类型
                String opname = System.Web.HttpContext.Current.Request["opname"];
                QualityDataSelect(opname, energineNO, out dt);
                if (dt != null)
                {
                    str = JsonHelper.CreateJsonParameters(dt);

                }

            }
            catch (Exception ex)
            {
            }
            return str;
        }

        /// <summary>
        /// 根据工位号和发动机运输查数据
        /// </summary>
        /// <param name="opname"></param>
        /// <returns></returns>
        public static bool QualityDataSelect(string opname, string energineID, out System.Data.DataTable dt)
        {
            // Takes the same parameters as QualityDataButton_bgColor_Select but calls
            // 显示测量数据_根据_工位号_发动机型号_查询, the detail query behind QualityDataSelectByEnergineID.
            string storedProcName = "显示测量数据_根据_工位号_发动机型号_查询";
            SqlParameter[] parm = new SqlParameter[2]
            {
                    new SqlParameter("@工位号",opname),
                    new SqlParameter("@发动机号",energineID),
            };
            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(storedProcName, ref parm, out dt);
        }

        /// <summary>
        /// 获取返修工位按键数据和返修路径数数量
        /// </summary>
        /// <param name="OpName"></param>
        /// <param name="BtnData"></param>
        /// <param name="RouteNum"></param>
        public static void RepairBtnDataSelect(string OpName, out string BtnData, out int RouteNum)
        {
            // Defaults to an empty button list and zero paths, so callers get these values when
            // the configuration query returns no table or no rows. Only the first row's 待返修工位 and
            // 返修路径数目 columns are read.
            BtnData = "";
            RouteNum = 0;
            System.Data.DataTable dt;
            string CKinAsyncSQL = "返修上线_返修工位_返修上线点及返修路径_基础配置_查询";
            SqlParameter[] par = new SqlParameter[1]
            {
                new SqlParameter("@工位号",OpName)
            };
            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(CKinAsyncSQL, ref par,out dt);
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    BtnData = dt.Rows[0]["待返修工位"].ToString();
                    RouteNum = Convert.ToInt32(dt.Rows[0]["返修路径数目"]);
                }
            }
        }

        /// <summary>
        /// 根据工位查询最近的返修数据
        /// </summary>
        /// <param name="OpName"></param>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static bool selectRepairData(string OpName,out System.Data.DataTable dt)
        {
            // Returns true when 返修上线_返修工位及返修路径_最近数据_查询 yields at least one row for the entry
            // station; dt holds those rows.
            string stringSQL = "返修上线_返修工位及返修路径_最近数据_查询";
            SqlParameter[] par = new SqlParameter[1]
            {
                    new SqlParameter("@返修上线点",OpName),
                   
            };
            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(stringSQL, ref par, out dt);
            if (dt.Rows.Count > 0) { return true; } else { return false; }
        }


            /// <summary>
            /// Looks up the saved repair row for an entry station and engine number. True means at
            /// least one row, and CreateRepairUpLine then reads row 0's 返修字符串 column.
            /// </summary>
            public static bool selectRepairStrSelect(string OpName, string selectID, out System.Data.DataTable dt)
        {
            string stringSQL = "返修上线_返修工位及返修路径_是否工作判断";
            SqlParameter[] par = new SqlParameter[2]
            {
                    new SqlParameter("@返修上线点",OpName),
                    new SqlParameter("@发动机号",selectID),
            };
            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(stringSQL, ref par, out dt);
            if(dt.Rows.Count > 0) { return true; } else { return false; }
        }

    }

    /// <summary>
    /// Request actions reached with fun=16. It uses the same stored procedures as WebFunction15 but
    /// has no "MobySelect" case, so that type falls to the default here.
    /// </summary>
    public class WebFunction16
    {

        /// <summary>
        /// Only ProcessRequest reads this field; the actions use HttpContext.Current.
        /// </summary>
        System.Web.HttpContext contextMesWebFun;

        /// <summary>
        /// A missing or unknown "type" returns "01". The content type is set to text/plain before
        /// any action runs.
        /// </summary>
        public string ProcessRequest(HttpContext context)
        {
            this.contextMesWebFun = context;
            context.Response.ContentType = "text/plain";
            string OpName_parm = contextMesWebFun.Request["type"];
            string JsonCreating = "";
            switch (OpName_parm)
            {
                case "SavingEngineIDShift":
                    JsonCreating = SavingEngineIDShift();
                    break;
                case "SaveRepairStatus":
                    JsonCreating = SaveRepairStatus();
                    break;
                case "RepairStatusInit":
                    JsonCreating = RepairStatusInit();
                    break;
                case "Select_engineType_ByEnergineID":
                    JsonCreating = Select_engineType_ByEnergineID();
                    break;
                //测量数据按键背景色显示查询
                case "QualityDataButton_bgColor_Select_ByEnergineID":
                    JsonCreating = QualityDataButton_bgColor_Select_energineSelect();
                    break;
                //测量数据查询展示
                case "QualityDataSelectByEnergineID":
                    JsonCreating = QualityDataSelectByEnergineID();
                    break;
                default:
                    JsonCreating = "01";
                    break;
            }
            return JsonCreating;
        }

        private string Select_engineType_ByEnergineID()
        {
            // Returns an empty string on exception. Otherwise it always returns a JSON object,
            // whose engineType is empty when no row matched.
            String str = "";
            try
            {
                System.Data.DataTable dt = null;
                String value = System.Web.HttpContext.Current.Request["value"];
                String energineID = System.Web.HttpContext.Current.Request["energineID"];
                GetEngineID_Select(energineID, value, out dt);
                string str_engineType = "";
                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        str_engineType = dt.Rows[0]["发动机型号"].ToString();
                    }
                }
                str = "{\"engineType\":\"" + str_engineType + "\"}";
            }
            catch (Exception ex)
            {
            }
            return str;
        }



        private string SavingEngineIDShift()
        {
            // Flag 1 means the three date parts and num converted and the insert call returned. A
            // date with fewer than three dash-separated parts gives flag 0 without calling it.
            String str = "";
            bool flag = false;
            System.Data.DataTable dt = null;
            try
            {
                String engineid = System.Web.HttpContext.Current.Request["value"];
                String strdate = System.Web.HttpContext.Current.Request["date"];
                String strnum = System.Web.HttpContext.Current.Request["num"];
                string[] datelist = strdate.Split('-');
                if (datelist.Length > 2)
                {
                    int year = Convert.ToInt32(datelist[0]);
                    int month = Convert.ToInt32(datelist[1]);
                    int day = Convert.ToInt32(datelist[2]);
                    // Converting num after the date parts means a bad num still throws before the
                    // insert, so nothing is written and flag 0 is returned.
                    int numparm = Convert.ToInt32(strnum);
                    bizFacade.MES.OpName_MIS_Manual_Insert(engineid, year, month, day, numparm);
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
            catch (Exception ex)
            {
                str = "{\"flag\":\"0\"}";
                return str;
            }
        }

        private static string RepairStatusInit()
        {
            // "value" is the entry station and "text_selectByID" the engine number, which go in
            // that order to CreateRepairUpLine.
            string OpName = HttpContext.Current.Request["value"];
            string selectID = HttpContext.Current.Request["text_selectByID"];
            string str1 = CreateRepairUpLine(OpName, selectID);
            return str1;
        }

        /// <summary>
        /// 创建按键
        /// </summary>
        /// <returns></returns>
        public static string CreateRepairUpLine(string OpName, string selectID)
        {
            // Produces the same HTML as WebFunction15.CreateRepairUpLine. Changes to the markup or
            // the colour rule need to be made in both classes for fun=15 and fun=16 to keep
            // matching.
            System.Text.StringBuilder stringBuilder1 = new System.Text.StringBuilder();
            string str_BtnCom = "";
            int FunNum = 0;
            bool bol = false;
            RepairBtnDataSelect(OpName, out str_BtnCom, out FunNum);
            System.Data.DataTable dt;
            string stringDBStatus;
            string[] BtnComContent = str_BtnCom.Split('^');
            string lineStatus = "";
            // Whether a row is present decides between the saved and the default status. A present
            // row with an empty 返修字符串 also gets the default.
            bol = selectRepairStrSelect(OpName, selectID, out dt);
            if (bol)
            {
                stringDBStatus = dt.Rows[0]["返修字符串"].ToString();
                if (stringDBStatus == "")
                {
                    for (int i = 0; i < BtnComContent.Length; i++)
                    {

                        if (i < BtnComContent.Length - 1)
                        {

                            lineStatus = lineStatus + "1" + "^";
                        }
                        else
                        {
                            lineStatus = lineStatus + "1";
                        }
                    }
                }
                else
                {
                    lineStatus = stringDBStatus;
                }

            }
            else
            {
                for (int i = 0; i < BtnComContent.Length; i++)
                {

                    if (i < BtnComContent.Length - 1)
                    {

                        lineStatus = lineStatus + "1" + "^";
                    }
                    else
                    {
                        lineStatus = lineStatus + "1";
                    }
                }
            }
            stringBuilder1.Append("<table style=\"width:100%;height:100%;\" ><tr><td style=\"height:15px\"></td></tr>\r\n<tr>");
            for (int j = 0; j < BtnComContent.Length; j++)
            {
                string tdStyle = "width:20%;height:35px";
                string btnStyle = "width:98%;height:98%;font-family:微软雅黑;font-size:15px;border-color: #99CCFF";
                string btnType = "button";
                string btnId = "Btn_" + BtnComContent[j];
                string btnText = BtnComContent[j];
                string btnOnclick = "RepairBtnClick(Btn_" + btnText + ")";
                string[] lineStatusArry = lineStatus.Split('^');
                string bgColor;
                // An index past the end of the saved string, or a value of "1", is green. For
                // example, a saved "0" with two buttons gives gray, then green.
                if (j >= lineStatusArry.Length || lineStatusArry[j] == "1")
                {
                    bgColor = "background-color: green";
                }
                else
                {
                    bgColor = "background-color: gray";
                }
                // With exactly 5 buttons, index 4 is the last one, so it closes the row with the
                // spacer instead of starting a new row.
                if (j < BtnComContent.Length - 1)
                {
                    //一行5个按钮
                    if (j % 5 < 4)
                    {
                        stringBuilder1.Append("<td  style=\"" + tdStyle + "\"><input name=\"RepairBtn\" id=\"" + btnId + "\" type=\"" + btnType + "\" style=\"" + btnStyle + ";" + bgColor + "\" value=\"" + btnText + "\" onclick=\"" + btnOnclick + "\"/></td>");
                    }
                    else
                    {
                        stringBuilder1.Append("<td  style=\"" + tdStyle + "\"><input name=\"RepairBtn\" id=\"" + btnId + "\" type=\"" + btnType + "\" style=\"" + btnStyle + ";" + bgColor + "\" value=\"" + btnText + "\" onclick=\"" + btnOnclick + "\"/></td>");
                        stringBuilder1.Append("</tr>\r\n<tr>");
                    }

                }
                else
                {
                    stringBuilder1.Append("<td  style=\"" + tdStyle + "\"><input name=\"RepairBtn\" id=\"" + btnId + "\" type=\"" + btnType + "\" style=\"" + btnStyle + ";" + bgColor + "\" value=\"" + btnText + "\" onclick=\"" + btnOnclick + "\"/></td>");
                    stringBuilder1.Append("</tr><tr><td style=\"height:15px\"></td></tr>");
                }
            }
            stringBuilder1.Append("</table>");
            if (FunNum > 1)
            {

            }
            return stringBuilder1.ToString();
        }

        /// <summary>
        /// 修改返修工位状态
        /// </summary>
        /// <param name="opname"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        public static bool updateRepairStatusTo_SQL(string opname, string status)
        {

            // Updates one station's status. The returned success flag is not used by
            // SaveRepairStatus.
            string CKinAsyncSQL = "测量数据_返修工位_工位状态_修改";
            SqlParameter[] par = new SqlParameter[2]
            {
                new SqlParameter("@工位号",opname),
                new SqlParameter("@返修状态",status)
            };
            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(CKinAsyncSQL, ref par);
        }

        private static string SaveRepairStatus()
        {
            try
            {
                string str_value = HttpContext.Current.Request["str_value"];
                string engineID = HttpContext.Current.Request["engineID"];
                int repairMethod = Convert.ToInt32(HttpContext.Current.Request["RepairMethod"]);
                string engineType = HttpContext.Current.Request["engineType"];
                string opName = HttpContext.Current.Request["OpName"];
                // For example, "S1^0|" yields one update (S1 to "0"). A value containing no '|'
                // yields no per-station update but is still stored whole by the insert below.
                string[] strValueArry = str_value.Split('|');
                for (int i = 0; i < strValueArry.Length - 1; i++)
                {
                    updateRepairStatusTo_SQL(strValueArry[i].Split('^')[0], strValueArry[i].Split('^')[1]);
                }

                string a = "返修上线_返修工位及返修路径_增加";
                SqlParameter[] par = new SqlParameter[5]
                {
                    new SqlParameter("@总成编号",engineID),
                    new SqlParameter("@返修状态",str_value),
                    new SqlParameter("@返修路径",repairMethod),
                    new SqlParameter("@发动机型号",engineType),
                    new SqlParameter("@返修上线点",opName)
                };
                // Returns "True" or "False" from the insert, or "0" from the catch.
                string Result = Convert.ToString(DataLinkMesWork.DataAccess.ExecuteStoredProcedure(a, ref par));
                return Result;
            }
            catch (Exception ex)
            {
                return "0";
            }
        }

        //从SQLserver取得发动机型号
        public static bool GetEngineID_Select(string engineID, string opName, out System.Data.DataTable dt)
        {
            string str = "";
            // dt stays null unless the call succeeds and returns at least one table.
            dt = null;
            string CKinAsyncSQL = "电子看板_发动机号_线首工位_查询_根据发动机号";
            SqlParameter[] par = new SqlParameter[2]
            {
            new SqlParameter("@发动机号",engineID),
            new SqlParameter("@工位号",opName)
            };
            System.Data.DataSet ds;
            bool bool1 = DataLinkMesWork.DataAccess.ExecuteStoredProcedure(CKinAsyncSQL, ref par, out ds);
            if (bool1)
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

        /// <summary>
        /// 从质量看板按键背景色数据显示判断
        /// </summary>
        /// <returns></returns>
        private string QualityDataButton_bgColor_Select_energineSelect()
        {
            String str = "";
            try
            {
                System.Data.DataTable dt = null;
                //优化获取发动机号
                String energineID = System.Web.HttpContext.Current.Request["energineID"];
                //优化根据工位获取控制类型
                String value = System.Web.HttpContext.Current.Request["value"];
                // The station comes from "value" and the engine number from "energineID", in that
                // argument order.
                QualityDataButton_bgColor_Select(value, energineID, out dt);
                if (dt != null)
                {
                    if (dt.Rows.Count >= 0)
                    {
                        str = bizFacade.Buttons.Createbuttons(dt);
                    }

                }
            }
            catch (Exception ex)
            {

            }
            return str;
        }

        /// <summary>
        /// 根据工位号和发动机运输查数据
        /// </summary>
        /// <param name="opname"></param>
        /// <returns></returns>
        public static bool QualityDataButton_bgColor_Select(string opname, string energineID, out System.Data.DataTable dt)
        {
            string storedProcName = "显示测量数据_工位号_根据发动机型号_查询";
            SqlParameter[] parm = new SqlParameter[2]
            {
                    new SqlParameter("@工位号",opname),
                    new SqlParameter("@发动机号",energineID),
            };
            // Returns whatever DataAccess reports; callers rely on dt instead.
            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(storedProcName, ref parm, out dt);
        }

        /// <summary>
        /// 界面测量数据查询
        /// </summary>
        /// <returns></returns>
        private string QualityDataSelectByEnergineID()
        {
            String str = "";
            try
            {
                System.Data.DataTable dt = null;
                //优化获取发动机号
                String energineNO = System.Web.HttpContext.Current.Request["value"];
                //优化根据工位获取控制类型
                String opname = System.Web.HttpContext.Current.Request["opname"];
                // Here the engine number is read from "value" and the station from "opname", the
                // reverse of the button-colour action.
                QualityDataSelect(opname, energineNO, out dt);
                if (dt != null)
                {
                    str = JsonHelper.CreateJsonParameters(dt);

                }

            }
            catch (Exception ex)
            {
            }
            return str;
        }

        /// <summary>
        /// 根据工位号和发动机运输查数据
        /// </summary>
        /// <param name="opname"></param>
        /// <returns></returns>
        public static bool QualityDataSelect(string opname, string energineID, out System.Data.DataTable dt)
        {
            string storedProcName = "显示测量数据_根据_工位号_发动机型号_查询";
            SqlParameter[] parm = new SqlParameter[2]
            {
                    new SqlParameter("@工位号",opname),
                    new SqlParameter("@发动机号",energineID),
            };
            // Detail query for the measurement display, with the same two parameters as the
            // button-colour query.
            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(storedProcName, ref parm, out dt);
        }

        /// <summary>
        /// 获取返修工位按键数据和返修路径数数量
        /// </summary>
        /// <param name="OpName"></param>
        /// <param name="BtnData"></param>
        /// <param name="RouteNum"></param>
        public static void RepairBtnDataSelect(string OpName, out string BtnData, out int RouteNum)
        {
            // Empty list and zero paths are returned when the configuration has no row for the
            // station.
            BtnData = "";
            RouteNum = 0;
            System.Data.DataTable dt;
            string CKinAsyncSQL = "返修上线_返修工位_返修上线点及返修路径_基础配置_查询";
            SqlParameter[] par = new SqlParameter[1]
            {
                new SqlParameter("@工位号",OpName)
            };
            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(CKinAsyncSQL, ref par, out dt);
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    BtnData = dt.Rows[0]["待返修工位"].ToString();
                    RouteNum = Convert.ToInt32(dt.Rows[0]["返修路径数目"]);
                }
            }
        }

        /// <summary>
        /// 根据工位查询最近的返修数据
        /// </summary>
        /// <param name="OpName"></param>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static bool selectRepairData(string OpName, out System.Data.DataTable dt)
        {
            string stringSQL = "返修上线_返修工位及返修路径_最近数据_查询";
            SqlParameter[] par = new SqlParameter[1]
            {
                    new SqlParameter("@返修上线点",OpName),

            };
            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(stringSQL, ref par, out dt);
            // True means at least one recent row for the entry station.
            if (dt.Rows.Count > 0) { return true; } else { return false; }
        }


        public static bool selectRepairStrSelect(string OpName, string selectID, out System.Data.DataTable dt)
        {
            string stringSQL = "返修上线_返修工位及返修路径_是否工作判断";
            SqlParameter[] par = new SqlParameter[2]
            {
                    new SqlParameter("@返修上线点",OpName),
                    new SqlParameter("@发动机号",selectID),
            };
            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(stringSQL, ref par, out dt);
            // True means a saved row exists for this station and engine; CreateRepairUpLine then
            // reads row 0.
            if (dt.Rows.Count > 0) { return true; } else { return false; }
        }

    }

    /// <summary>
    /// WebFun.ashx?fun=NN&amp;type=... ：由 fun 选择 WebFunctionNN，其 ProcessRequest 的返回文本以 UTF-8 写回
    /// </summary>
    public class WebFun : IHttpHandler
    {
        /// <summary>
        /// Resolves "fun" to a type by name; for example, fun=15 gives MesWebFun.WebFunction15. A
        /// missing fun, an unknown class or a class without a public ProcessRequest(HttpContext)
        /// gets status 404 and no body. Each request gets a new instance from the class's
        /// parameterless constructor, so its context field is never shared between requests.
        /// </summary>
        public void ProcessRequest(HttpContext context)
        {
            Type type = typeof(WebFun).Assembly.GetType("MesWebFun.WebFunction" + context.Request["fun"]);
            System.Reflection.MethodInfo method = type == null ? null : type.GetMethod("ProcessRequest", new[] { typeof(HttpContext) });
            if (method == null)
            {
                context.Response.StatusCode = 404;
                return;
            }
            // Exceptions thrown inside the target method reach here wrapped in
            // TargetInvocationException and are not caught. The return value is cast to string
            // before writing.
            string strReturn = (string)method.Invoke(Activator.CreateInstance(type), new object[] { context });
            // The encoding is set after the action runs, and the action has already set the
            // content type to text/plain.
            context.Response.ContentEncoding = System.Text.Encoding.UTF8;
            context.Response.Write(strReturn);
        }

        public bool IsReusable
        {
            // WebFun has no fields, and a new handler is used for each request.
            get { return false; }
        }
    }
}
