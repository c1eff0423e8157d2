/*
 * Serves plain-text HTTP requests for production-line screens. ProcessRequest reads the "type"
 * request value, sends it to one handler, and returns that handler's string as the response.
 * Handlers read their inputs from the request and call stored procedures through DataAccess. They
 * answer with a JSON snippet, an '&'-joined pair, a flag, or an HTML button table.
 * RepairStatusInit and SaveRepairStatus share a status format in which "1" marks a station green
 * and any other token gray. SelectSublineStatus and SelectAssemblylineStatus read the request
 * through contextMesWebFun, which only ProcessRequest assigns.
 */
using System;
using System.Data;
using System.Web;
using bizFacade;
using DataLinkMesWork;
using System.Data.SqlClient;
namespace MesWebFun
{
    /// 类名:WebFunction08
    /// <summary>
    /// WebFunction08 的摘要说明
    /// </summary>
    public class WebFunction08
    {
        /// <summary>
        /// Request context for this instance, assigned at the start of ProcessRequest; the static
        /// handlers cannot see it and use HttpContext.Current instead.
        /// </summary>
        HttpContext contextMesWebFun;

        #region WebFunction08程序处理请求入口
        /// <summary>
        /// Dispatches on the "type" request value. A missing or unrecognised type falls to default
        /// and returns the literal "08" without touching the database.
        /// </summary>
        public string ProcessRequest(HttpContext context)
        {
            string tem;
            contextMesWebFun = context;            
            // Set before dispatch, so every branch's reply is sent as text/plain, including the
            // JSON and HTML ones.
            context.Response.ContentType = "text/plain";
            tem = contextMesWebFun.Request["type"];
            string returnStr = "";
            switch (tem)
            {
                case "SelectSublineStatus":
                    returnStr = SelectSublineStatus();
                    break;
                case "SelectAssemblylineStatus":
                    returnStr = SelectAssemblylineStatus();
                    break;
                case "QueueListDataSelect":
                    returnStr = QueueListDataSelect();
                    break;
                case "MatchingListDataSelect":
                    returnStr = MatchingListDataSelect();
                    break;
                case "SavingEngineIDShift":
                    returnStr = SavingEngineIDShift();
                    break;
                case "SaveRepairStatus"://(返修工位状态存储
                    returnStr = SaveRepairStatus();
                    break;
                case "RepairStatusInit":
                    returnStr = RepairStatusInit();
                    break;
                case "Select_engineType_ByEnergineID":
                    returnStr = Select_engineType_ByEnergineID();
                    break;
                case "QualityDataButton_bgColor_Select_ByEnergineID":
                    returnStr = QualityDataButton_bgColor_Select_energineSelect();
                    break;
                case "QualityDataSelectByEnergineID":
                    returnStr = QualityDataSelectByEnergineID();
                    break;
                default:
                    returnStr = "08";
                    break;
            }
            return returnStr;
        }
        #endregion

        #region 查询 型号
        /// <summary>
        /// Finds the engine model for an engine id at a station, with the station taken from
        /// "value". It uses the first row's "发动机型号" from GetEngineID_Select and answers
        /// {"engineType":"..."}. No table or no rows gives {"engineType":""}. An exception leaves
        /// the reply as an empty string rather than JSON.
        /// </summary>
        private string Select_engineType_ByEnergineID()
        {
            string result = "";
            try
            {
                DataTable dt = null;

                string opName = HttpContext.Current.Request["value"];
                string energineID = HttpContext.Current.Request["energineID"];
                GetEngineID_Select(energineID, opName, out dt);

                string engineType = "";
                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        engineType = dt.Rows[0]["发动机型号"].ToString();
                    }
                }
                result = "{\"engineType\":\"" + engineType + "\"}";
            }
            catch (System.Exception ex)
            {
            }
            return result;
        }
        #endregion        

        #region 增加抛型号手动数据
        /// <summary>
        /// 增加抛型号手动数据
        /// </summary>
        /// <returns></returns>
        private string SavingEngineIDShift()
        {
            // Replies {"flag":"1"} when the manual record was passed to
            // bizFacade.MES.OpName_MIS_Manual_Insert, and {"flag":"0"} otherwise.
            string result = "";
            bool saving_flage = false;
            try
            {
                string opName = HttpContext.Current.Request["value"];
                string selectDate = HttpContext.Current.Request["date"];
                string selectNum = HttpContext.Current.Request["num"];

                // The date must split on '-' into at least three parts, read in order as year,
                // month and day; any parts after the third are ignored. With fewer parts nothing
                // is inserted and flag "0" is returned.
                string[] sy_Date = selectDate.Split('-');
                if (sy_Date.Length > 2)
                {
                    int year = Convert.ToInt32(sy_Date[0]);
                    int month = Convert.ToInt32(sy_Date[1]);
                    int day = Convert.ToInt32(sy_Date[2]);
                    // Non-numeric text makes Convert.ToInt32 throw, which ends in the catch below;
                    // a missing "num" converts to 0 instead of failing.
                    int number = Convert.ToInt32(selectNum);
                    bizFacade.MES.OpName_MIS_Manual_Insert(opName, year, month, day, number);
                    // Set as soon as the insert call returns without throwing; the flag reflects
                    // nothing more than that.
                    saving_flage = true;
                }
                if (saving_flage)
                {
                    result = "{\"flag\":\"1\"}";
                }
                else
                {
                    result = "{\"flag\":\"0\"}";
                }
                return result;
            }
            catch (Exception)
            {
                // Reached for a null date, a non-integer date part or count, or an exception from
                // the insert; the reply matches the short-date case.
                result = "{\"flag\":\"0\"}";
                return result;
            }
        }
        #endregion

        #region (返修工位设置
        /// <summary>
        /// (返修工位设置
        /// </summary>
        /// <returns></returns>
        private static string RepairStatusInit()
        {
            // Takes the station from "value" and the engine id from "text_selectByID". There is no
            // try/catch here, so a database failure propagates out of ProcessRequest.
            string OpName = HttpContext.Current.Request["value"];
            string selectID = HttpContext.Current.Request["text_selectByID"];
            string result = CreateRepairUpLine(OpName, selectID);
            return result;
        }
        /// <summary>
        /// Builds an HTML table of repair-station buttons. Button names come from
        /// RepairBtnDataSelect as a '^'-separated list. Colours come from a '^'-separated status
        /// string whose i-th token belongs to the i-th button.
        /// </summary>
        public static string CreateRepairUpLine(string OpName, string selectID)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            string BtnData = "";
            int RouteNum = 0;
            bool flag = false;
            WebFunction08.RepairBtnDataSelect(OpName, out BtnData, out RouteNum);
            System.Data.DataTable dt;
            string DataString;

            // An empty BtnData still splits into one empty entry, so a single button with id
            // "Btn_" is drawn.
            string[] BtnDatas = BtnData.Split('^');
            string BtnStatus = "";

            // A true result guarantees dt.Rows[0] exists. Its "返修字符串" column then supplies the
            // status string as stored. An empty value, like having no record, gives every button
            // "1"; for example, three buttons produce "1^1^1".
            flag = WebFunction08.selectRepairStrSelect(OpName, selectID, out dt);
            if (flag)
            {
                DataString = dt.Rows[0]["返修字符串"].ToString();
                if (DataString == "")
                {
                    for (int i = 0; i < BtnDatas.Length; i++)
                    {
                        if (i < BtnDatas.Length - 1)
                        {
                            BtnStatus += "1^";
                        }
                        else
                        {
                            BtnStatus += "1";
                        }
                    }
                }
                else
                {
                    BtnStatus = DataString;
                }
            }
            else
            {
                for (int i = 0; i < BtnDatas.Length; i++)
                {
                    if (i < BtnDatas.Length - 1)
                    {
                        BtnStatus += "1^";
                    }
                    else
                    {
                        BtnStatus += "1";
                    }
                }
            }

            // Opens the table with a 15px spacer row followed by the first button row.
            sb.Append("<table style=\"width:100%;height:100%;\" ><tr><td style=\"height:15px\"></td></tr>\r\n<tr>");
            for (int i = 0; i < BtnDatas.Length; i++)
            {
                string tdstyle = "width:20%;height:35px";
                string buttonstyle = "width:98%;height:98%;font-family:微软雅黑;font-size:15px;border-color: #99CCFF";
                string buttontype = "button";
                string id = "Btn_" + BtnDatas[i];
                string btnvalue = BtnDatas[i];
                // The onclick argument is the same text as the button id, written unquoted.
                string onclick = "RepairBtnClick(Btn_" + btnvalue + ")";

                string[] BtnStatusArray = BtnStatus.Split('^');
                string buttonstatus;
                // A missing token counts as "1", so a stored string shorter than the button list
                // leaves the extra buttons green. For example, status "1^0" with three buttons
                // gives green, gray, green.
                if (i >= BtnStatusArray.Length || BtnStatusArray[i] == "1")
                {
                    buttonstatus = "background-color: green";
                }
                else
                {
                    buttonstatus = "background-color: gray";
                }

                // Rows hold five buttons: after the cells for i = 4, 9, 14 and so on, the row is
                // closed and a new one opened. The last button instead closes its row and appends
                // a spacer row, so 7 buttons give rows of 5 and 2, and exactly 5 give a single
                // row.
                if (i < BtnDatas.Length - 1)
                {
                    if (i % 5 < 4)
                    {
                        sb.Append("<td  style=\"" + tdstyle + "\"><input name=\"RepairBtn\" id=\"" + id + "\" type=\"" + buttontype + "\" style=\"" + buttonstyle + ";" + buttonstatus + "\" value=\"" + btnvalue + "\" onclick=\"" + onclick + "\"/></td>");
                    }
                    else
                    {
                        sb.Append("<td  style=\"" + tdstyle + "\"><input name=\"RepairBtn\" id=\"" + id + "\" type=\"" + buttontype + "\" style=\"" + buttonstyle + ";" + buttonstatus + "\" value=\"" + btnvalue + "\" onclick=\"" + onclick + "\"/></td>");
                        sb.Append("</tr>\r\n<tr>");
                    }
                }
                else
                {
                    sb.Append("<td  style=\"" + tdstyle + "\"><input name=\"RepairBtn\" id=\"" + id + "\" type=\"" + buttontype + "\" style=\"" + buttonstyle + ";" + buttonstatus + "\" value=\"" + btnvalue + "\" onclick=\"" + onclick + "\"/></td>");
                    sb.Append("</tr><tr><td style=\"height:15px\"></td></tr>");
                }
            }

            sb.Append("</table>");
            return sb.ToString();
        }

        /// <summary>
        /// Writes one station's status token through its procedure and returns the bool that
        /// DataAccess reports.
        /// </summary>
        public static bool updateRepairStatusTo_SQL(string opname, string status)
        {
            string sp_name = "测量数据_返修工位_工位状态_修改";
            SqlParameter[] pm = new SqlParameter[2];
            pm[0] = new SqlParameter("@工位号", opname);
            pm[1] = new SqlParameter("@返修状态", status);
            return DataAccess.ExecuteStoredProcedure(sp_name, ref pm);
        }

        #endregion

        #region (返修工位状态存储
        /// <summary>
        /// (返修工位状态存储
        /// </summary>
        /// <returns></returns>
        static private string SaveRepairStatus()
        {
            // Any exception, including one thrown after some station updates were already written,
            // makes the reply "0".
            try
            {
                string Status_String = HttpContext.Current.Request["str_value"];
                string EngineID = HttpContext.Current.Request["engineID"];
                // A missing "RepairMethod" converts to 0; non-numeric text throws and ends in the
                // catch.
                int RepairMethod = Convert.ToInt32(HttpContext.Current.Request["RepairMethod"]);

                string engineType = HttpContext.Current.Request["engineType"];
                string OpName = HttpContext.Current.Request["OpName"];

                //存储返修原因
                string[] Status_Strings = Status_String.Split('|');
                // "str_value" is expected as '|'-terminated "station^status" entries. The loop
                // stops before the last '|' segment, which skips the empty piece after a trailing
                // '|'; without a trailing '|' the final entry is not written. For example,
                // "A^0|B^1|" sets A to 0 and B to 1.
                for (int i = 0; i < Status_Strings.Length - 1; i++)
                {

                    // Each written entry must contain '^'. Otherwise index [1] throws and the
                    // request returns "0", with earlier entries already updated.
                    updateRepairStatusTo_SQL(Status_Strings[i].Split('^')[0], Status_Strings[i].Split('^')[1]);
                }

                //根据返修工位设置返修上线点
                string sp_name = "返修上线_返修工位及返修路径_增加";
                SqlParameter[] pm = new SqlParameter[5];
                pm[0] = new SqlParameter("@总成编号", EngineID);
                // The whole status string is stored, not the split entries, together with the
                // engine id, repair path, model and line-in station.
                pm[1] = new SqlParameter("@返修状态", Status_String);
                pm[2] = new SqlParameter("@返修路径", RepairMethod);
                pm[3] = new SqlParameter("@发动机型号", engineType);
                pm[4] = new SqlParameter("@返修上线点", OpName);

                // Convert.ToString of the bool gives "True" or "False", and that text is the
                // reply.
                string result_flat = Convert.ToString(DataAccess.ExecuteStoredProcedure(sp_name, ref pm));
                return result_flat;
            }
            catch (Exception)
            {
                return "0";
            }
        }
        #endregion

        #region 根据发动机号查询对应的工位最新的发动机状态
        /// <summary>
        ///  查询对应工位最近的发动机状态
        /// </summary>
        /// <param name="engineID"></param>
        /// <returns></returns>
        public static bool GetEngineID_Select(string engineID, string opName, out DataTable dt)
        {
            // Returns true only when the procedure call reports success and the DataSet holds at
            // least one table. dt is then that first table, which may still have no rows; in every
            // other case dt stays null.
            dt = null;
            DataSet ds = null;
            string sp_name = "电子看板_发动机号_线首工位_查询_根据发动机号";
            SqlParameter[] pm = new SqlParameter[2];

            pm[0] = new SqlParameter("@发动机号", engineID);
            pm[1] = new SqlParameter("@工位号", opName);
            bool flag = DataLinkMesWork.DataAccess.ExecuteStoredProcedure(sp_name, ref pm, out ds);
            if (flag)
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
        #endregion

        #region 查询状态后再根据状态生成按钮--分割页面
        /// <summary>
        /// Takes the station from "value" and the engine id from "energineID". The whole table from
        /// QualityDataButton_bgColor_Select goes to bizFacade.Buttons.Createbuttons, and the markup
        /// it returns is the reply. A null table or an exception leaves the reply empty.
        /// </summary>
        private string QualityDataButton_bgColor_Select_energineSelect()
        {
            string result = "";
            try
            {
                DataTable dt = null;

                string energineID = HttpContext.Current.Request["energineID"];
                string opname = HttpContext.Current.Request["value"];

                WebFunction08.QualityDataButton_bgColor_Select(opname, energineID, out dt);
                if (dt != null)
                {
                    if (dt.Rows.Count >= 0)
                    {
                        result = bizFacade.Buttons.Createbuttons(dt);
                    }
                }
            }
            catch (System.Exception ex)
            {

            }
            return result;
        }
        #endregion

        #region 查询测量数据列表状态-对应按键颜色-分割页面
        /// <summary>
        /// Passes station and engine id to the procedure and returns DataAccess's success flag and
        /// table unchanged.
        /// </summary>
        public static bool QualityDataButton_bgColor_Select(string opname, string energineID, out DataTable dt)
        {
            string sp_name = "显示测量数据_工位号_根据发动机型号_查询";
            SqlParameter[] pm = new SqlParameter[2];

            pm[0] = new SqlParameter("@工位号", opname);
            pm[1] = new SqlParameter("@发动机号", energineID);
            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(sp_name, ref pm, out dt);
        }
        #endregion

        #region 根据发动机号查询QualityData_Select-分割页面
        /// <summary>
        /// Unlike the other handlers here, this one reads the engine id from "value" and the
        /// station from "opname". The table is serialised by JsonHelper.CreateJsonParameters. A
        /// null table or an exception gives an empty reply.
        /// </summary>
        private string QualityDataSelectByEnergineID()
        {
            string result = "";
            try
            {
                DataTable dt = null;

                string energineID = HttpContext.Current.Request["value"];
                string opName = HttpContext.Current.Request["opname"];

                QualityDataSelect(opName, energineID, out dt);
                if (dt != null)
                {
                    result = JsonHelper.CreateJsonParameters(dt);
                }
            }
            catch (System.Exception ex)
            {
            }
            return result;
        }
        #endregion  

        #region 根据发动机号找到单条数据-分割页面
        /// <summary>
        /// Same shape as QualityDataButton_bgColor_Select, but uses a different procedure for the
        /// single-record data.
        /// </summary>
        public static bool QualityDataSelect(string opname, string energineID, out DataTable dt)
        {
            string sp_name = "显示测量数据_根据_工位号_发动机型号_查询";
            SqlParameter[] pm = new SqlParameter[2];

            pm[0] = new SqlParameter("@工位号", opname);
            pm[1] = new SqlParameter("@发动机号", energineID);
            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(sp_name, ref pm, out dt);
        }
        #endregion

        #region 获取返修工位数据--FBT
        /// <summary>
        /// 获取返修工位数据 
        /// </summary>
        /// <param name="OpName"></param>
        /// <param name="BtnData"></param>
        /// <param name="RouteNum"></param>
        public static void RepairBtnDataSelect(string OpName, out string BtnData, out int RouteNum)
        {
            // From the first row, "待返修工位" becomes BtnData, the '^'-separated station names.
            // "返修路径数目" becomes RouteNum. With no table or no rows both keep "" and 0; the
            // procedure's own success flag is not consulted.
            BtnData = "";
            RouteNum = 0;
            System.Data.DataTable dt;
            string sp_name = "返修上线_返修工位_返修上线点及返修路径_基础配置_查询";
            SqlParameter[] pm = new SqlParameter[1];

            pm[0] = new SqlParameter("@工位号", OpName);
            //获取已经返修上线点
            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(sp_name, ref pm, out dt);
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
        /// 查询返修上线总数据
        /// </summary>
        /// <param name="OpName"></param>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static bool selectRepairData(string OpName, out System.Data.DataTable dt)
        {
            // Returns true when the query for this line-in station yields at least one row.
            // dt.Rows is read directly, so dt has to come back non-null.
            string sp_name = "返修上线_返修工位及返修路径_最近数据_查询";
            SqlParameter[] pm = new SqlParameter[1];
            pm[0] = new SqlParameter("@返修上线点", OpName);
            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(sp_name, ref pm, out dt);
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
        /// 查询返修工位状态
        /// </summary>
        /// <param name="OpName"></param>
        /// <param name="selectID"></param>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static bool selectRepairStrSelect(string OpName, string selectID, out System.Data.DataTable dt)
        {
            // Keyed by line-in station and engine id. A true result is what lets
            // CreateRepairUpLine read dt.Rows[0] without a further check.
            string sp_name = "返修上线_返修工位及返修路径_是否工作判断";
            SqlParameter[] pm = new SqlParameter[2];
            pm[0] = new SqlParameter("@返修上线点", OpName);
            pm[1] = new SqlParameter("@发动机号", selectID);
            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(sp_name, ref pm, out dt);
            if (dt.Rows.Count > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        #endregion

        #region 判断发动机是否存在-分割页面--FBT
        /// <summary>
        /// 根据总装线的EngineID查找分装线的EngineID和托盘号
        /// </summary>
        /// <param name="EngineID"></param>
        private void SelectSublineEngineIDAndPalletnum(string EngineID, out string EngineID_Subline, out int PalletNumSubline)
        {
            // Sends the main-line engine id in and reads back the sub-line engine id (NVarChar 50)
            // and pallet number (Int) from the output parameters in pm after the call. Both values
            // are copied only when neither is null; otherwise "" and 0 remain.
            EngineID_Subline = "";
            PalletNumSubline = 0;
            string sp_name = "分线上总线_分线托盘号总成编号_根据总线总成编号_查询";
            SqlParameter[] pm = new SqlParameter[3];

            pm[0] = new SqlParameter("@总装线总成编号", EngineID); pm[0].Direction = ParameterDirection.Input;
            pm[1] = new SqlParameter("@轴系线总成编号", SqlDbType.NVarChar, 50, "轴系线总成编号"); pm[1].Direction = ParameterDirection.Output;
            pm[2] = new SqlParameter("@轴系线托盘号", SqlDbType.Int, 4, "轴系线托盘号"); pm[2].Direction = ParameterDirection.Output;
            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(sp_name, ref pm);
            if (pm[1].Value != null && pm[2].Value != null)
            {
                EngineID_Subline = pm[1].Value.ToString();
                PalletNumSubline = Convert.ToInt32(pm[2].Value);
            }
        }

        /// <summary>
        /// Replies with the sub-line engine id and pallet joined by '&amp;'; for example, id X with
        /// pallet 12 gives "X&amp;12". Any exception gives an empty string.
        /// </summary>
        private string SelectSublineStatus()
        {
            string result = "";
            try
            {
                string EngineID_Subline = "";
                int PalletNumSubline = 0;

                // Reads the request through contextMesWebFun, so this only works after
                // ProcessRequest has assigned it.
                string engineID = contextMesWebFun.Request["EngineID"];
                SelectSublineEngineIDAndPalletnum(engineID, out EngineID_Subline, out PalletNumSubline);

                result = EngineID_Subline + "&" + PalletNumSubline.ToString();
            }
            catch (Exception)
            {

            }
            return result;
        }
        /// <summary>
        /// 根据轴系线的EngineID查找总装线的EngineID和托盘号
        /// </summary>
        /// <param name="EngineID"></param>
        private void SelectAssemblylineEngineIDAndPalletnum(string EngineID, out string EngineID_Assemblyline, out int PalletNumAssemblyline)
        {
            // Reverse lookup: sends the sub-line engine id in and reads back the main-line engine
            // id and pallet number.
            EngineID_Assemblyline = "";
            PalletNumAssemblyline = 0;

            string sp_name = "分线上总线_总装线托盘号总成编号_根据轴系线总成编号_查询";

            SqlParameter[] pm = new SqlParameter[3];

            pm[0] = new SqlParameter("@轴系线总成编号", EngineID); pm[0].Direction = ParameterDirection.Input;
            pm[1] = new SqlParameter("@总装线总成编号", SqlDbType.NVarChar, 50, "总装线总成编号"); pm[1].Direction = ParameterDirection.Output;
            // Built from a boxed 0, so the parameter's type is inferred as Int before its
            // direction is switched to Output.
            pm[2] = new SqlParameter("@总装线托盘号", (object)PalletNumAssemblyline); pm[2].Direction = ParameterDirection.Output;
            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(sp_name, ref pm);

            // Both outputs are read without a null check; a failure here throws and is caught by
            // SelectAssemblylineStatus.
            EngineID_Assemblyline = pm[1].Value.ToString();
            PalletNumAssemblyline = Convert.ToInt32(pm[2].Value);
        }

        /// <summary>
        /// 调用SelectAssemblylineEngineIDAndPalletnum的方法
        /// </summary>
        /// <returns></returns>
        private string SelectAssemblylineStatus()
        {
            // Same "id&pallet" reply as SelectSublineStatus, with an empty string on any
            // exception; it also depends on contextMesWebFun being assigned.
            string result = "";
            try
            {
                string EngineID_Assemblyline = "";
                int PalletNumAssemblyline = 0;

                string engineID = contextMesWebFun.Request["EngineID"];
                SelectAssemblylineEngineIDAndPalletnum(engineID, out EngineID_Assemblyline, out PalletNumAssemblyline);

                result = EngineID_Assemblyline + "&" + PalletNumAssemblyline.ToString();
            }
            catch (Exception)
            {

            }
            return result;
        }
        #endregion  

        #region 获取队列数据显示-分割页面
        /// <summary>
        /// 获取队列数据显示，单行显示功能程序-分割线
        /// </summary>
        /// <returns></returns>
        private string QueueListDataSelect()
        {
            // Returns the whole queue table from QueueListSelect as JSON. A null table or an
            // exception gives an empty string.
            string result = "";
            try
            {
                DataTable dt = null;

                QueueListSelect(out dt);

                if (dt != null)
                {
                    result = JsonHelper.CreateJsonParameters(dt);
                }
            }
            catch (Exception)
            {

            }
            return result;
        }
        /// <summary>
        /// 查询轴承追踪号和总线队列
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static bool QueueListSelect(out DataTable dt)
        {
            string sp_name = "轴承外圈轴系追踪号排队_查询全部";
            // The procedure takes no arguments, so an empty parameter array is passed by ref.
            SqlParameter[] pm = new SqlParameter[0];
            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(sp_name, ref pm, out dt);
        }

        private string MatchingListDataSelect()
        {
            // Returns the whole matching table from MatchingListSelect as JSON. A null table or an
            // exception gives an empty string.
            string result = "";
            try
            {
                DataTable dt = null;

                MatchingListSelect(out dt);

                if (dt != null)
                {
                    result = JsonHelper.CreateJsonParameters(dt);
                }
            }
            catch (Exception)
            {

            }
            return result;
        }
        /// <summary>
        /// 查询当前轴承外圈总成号
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static bool MatchingListSelect(out DataTable dt)
        {
            string sp_name = "轴承外圈轴系总成号与总线总成号匹配列表_查询全部";
            SqlParameter[] pm = new SqlParameter[0];
            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(sp_name, ref pm, out dt);
        }
        #endregion
    }
}
