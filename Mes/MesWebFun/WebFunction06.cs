/*
 * Serves plain-text HTTP requests for an MES web page. A "type" request value picks a handler; the
 * handler reads further request values, calls SQL Server stored procedures through DataAccess, and
 * returns JSON-like text, an HTML button table or a status string. WebFunction04 and WebFunction05
 * have the same members and differ only in the text their dispatcher returns for an unrecognised
 * type. The repair flow has two steps: RepairStatusInit renders colored buttons from a station's
 * configured list and any saved status string, and SaveRepairStatus later writes per-station
 * statuses and a repair record. Static query helpers hand results back through out DataTable
 * parameters.
 */
using System;
using System.Linq;
using System.Web;
using System.Data;
using DataLinkMesWork;
using System.Data.SqlClient;
using bizFacade;
using System.Data.OleDb;

namespace MesWebFun
{
    /// <summary>
    /// Request dispatcher whose fallback reply is "04"; every other reply comes from the handler
    /// picked by the "type" request value.
    /// </summary>
    public class WebFunction04
    {
        /// <summary>
        /// Holds the context passed to ProcessRequest; the handler methods read HttpContext.Current
        /// instead of this field.
        /// </summary>
        HttpContext contextMesWebFun;


        /// <summary>
        /// Sets a text/plain response type and returns the chosen handler's string; the caller
        /// writes it out.
        /// </summary>
        public string ProcessRequest(HttpContext context)
        {
            contextMesWebFun = context;
            context.Response.ContentType = "text/plain";
            // HttpRequest's indexer looks the key up across query string, form, cookies and server
            // variables, so "type" may arrive by GET or POST.
            string type = contextMesWebFun.Request["type"];
            string strRet = "";

            // A missing "type" gives null, which matches no case label and falls to default.
            switch (type)
            {
                // Recognised but does no work, so the reply is the empty string.
                case "MobySelect":
                    break;

                case "SavingEngineIDShift":
                    strRet = SavingEngineIDShift();
                    break;

                case "SaveRepairStatus":
                    strRet = SaveRepairStatus();
                    break;

                case "RepairStatusInit":
                    strRet = RepairStatusInit();
                    break;

                case "Select_engineType_ByEnergineID":
                    strRet = Select_engineType_ByEnergineID();
                    break;

                // The case label and the method name differ; the client must send this exact label
                // to reach the button-color query.
                case "QualityDataButton_bgColor_Select_ByEnergineID":
                    strRet = QualityDataButton_bgColor_Select_energineSelect();
                    break;

                case "QualityDataSelectByEnergineID":
                    strRet = QualityDataSelectByEnergineID();
                    break;

                // Any unknown or absent type returns the literal "04", which tells this class
                // apart from WebFunction05.
                default:
                    strRet = "04";
                    break;
            }
            return strRet;
        }

        /// <summary>
        /// Looks up the engine type for an engine number at a station and returns it as
        /// {"engineType":"..."}; on any exception the reply is the empty string instead of JSON.
        /// </summary>
        private string Select_engineType_ByEnergineID()
        {
            string strRet = "";
            try
            {
                DataTable dt = null;

                // "value" carries the station name and "energineID" the engine number;
                // GetEngineID_Select takes them in the reverse order (engine first, station
                // second).
                string Energine_value = HttpContext.Current.Request["value"];
                string Energine = HttpContext.Current.Request["energineID"];
                MesWebFun.WebFunction04.GetEngineID_Select(Energine, Energine_value, out dt);

                string engineTypeID_Select = "";
                // When the query finds no table or no rows, the JSON still goes out with an empty
                // engineType, so the client gets a well-formed reply either way.
                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        // Only the first row's column is read; further rows are ignored.
                        engineTypeID_Select = dt.Rows[0]["发动机型号"].ToString();

                    }
                }

                strRet = "{\"engineType\":\"" + engineTypeID_Select + "\"}";
            }
            catch (Exception)
            {
            }
            return strRet;
        }


        /// <summary>
        /// Records a manual shift entry for a station from a dash-separated date and a shift
        /// number; replies {"flag":"1"} only when the insert call returns without throwing.
        /// </summary>
        private string SavingEngineIDShift()
        {

            string strRet = "";
            bool bRet = false;
            DataTable dt = null;
            try
            {
                string Energine_value = HttpContext.Current.Request["value"];
                // Despite the variable name, this is the date text, expected as year-month-day
                // integers separated by '-'.
                string Energine = HttpContext.Current.Request["date"];
                string str_num = HttpContext.Current.Request["num"];
                // A date with fewer than three parts, e.g. "12-3", skips the insert and yields
                // flag 0; extra parts after the third are ignored.
                string[] datestr = Energine.Split('-');
                if (datestr.Length > 2)
                {
                    int year = Convert.ToInt32(datestr[0]);
                    int month = Convert.ToInt32(datestr[1]);
                    int day = Convert.ToInt32(datestr[2]);
                    // Convert.ToInt32 on a missing "num" (null) yields 0 rather than throwing, so
                    // an absent shift is sent as 0; non-numeric text throws and lands in the
                    // catch.
                    int shift = Convert.ToInt32(str_num);

                    MES.OpName_MIS_Manual_Insert(Energine_value, year, month, day, shift);
                    // Set only after the insert returns, so flag 1 reflects that no exception
                    // occurred, not a checked result.
                    bRet = true;
                }

                if (bRet)
                {
                    strRet = "{\"flag\":\"1\"}";
                }
                else
                {
                    strRet = "{\"flag\":\"0\"}";
                }

                return strRet;
            }
            catch (Exception)
            {
                // Covers a null date (Split on null), non-numeric parts and any failure inside the
                // insert call.
                strRet = "{\"flag\":\"0\"}";
                return strRet;
            }
        }

        //返修
        private static string RepairStatusInit()
        {
            // "value" is the station name; "text_selectByID" is the engine number whose saved
            // repair status colors the buttons. There is no try/catch here, so exceptions from
            // CreateRepairUpLine propagate out of ProcessRequest.
            string OpName_value = HttpContext.Current.Request["value"];
            string Energine = HttpContext.Current.Request["text_selectByID"];
            string strRet = CreateRepairUpLine(OpName_value, Energine);
            return strRet;
        }

        /// <summary>
        /// Builds an HTML table with one button per station listed in the configuration for OpName,
        /// five per row, colored by a '^'-separated flag string. It calls RepairBtnDataSelect for
        /// the station list, then selectRepairStrSelect for a saved flag string for this engine.
        /// </summary>
        public static string CreateRepairUpLine(string OpName, string selectID)
        {
            System.Text.StringBuilder sbRet = new System.Text.StringBuilder();

            string BtnData = "";
            int RouteNum = 0;
            bool bRst = false;
            // BtnData comes back as '^'-separated station names, or "" when no configuration row
            // exists; RouteNum defaults to 0.
            RepairBtnDataSelect(OpName, out BtnData, out RouteNum);

            DataTable dt;
            string status = "";

            // An empty BtnData still splits into one empty element, so the table then holds a
            // single button with an empty value.
            string[] BtnDataSpt = BtnData.Split('^');
            string Status = "";

            // dt is read only when this returns true, which guarantees at least one row.
            bRst = selectRepairStrSelect(OpName, selectID, out dt);
            if (bRst)
            {
                status = dt.Rows[0]["返修字符串"].ToString();
                // A saved but empty flag string is treated the same as no saved row: every button
                // starts as "1".
                if (status == "")
                {
                    // Builds one "1" per button joined by '^', e.g. three buttons give "1^1^1", so
                    // each index has a flag.
                    for (int i = 0; i < BtnDataSpt.Length; i++)
                    {
                        if (i < BtnDataSpt.Length - 1)
                        {
                            Status += "1^";
                        }
                        else
                        {
                            Status += "1";
                        }
                    }
                }
                else
                {
                    // The saved string is used as is; its count of flags need not match the button
                    // count, which the color test below allows for.
                    Status = status;
                }

            }
            else
            {
                for (int i = 0; i < BtnDataSpt.Length; i++)
                {
                    if (i < BtnDataSpt.Length - 1)
                    {
                        Status += "1^";
                    }
                    else
                    {
                        Status += "1";
                    }
                }
            }


            // Opens the table with a 15px spacer row and starts the first button row.
            sbRet.Append("<table style=\"width:100%;height:100%;\" ><tr>" +
                "<td style=\"height:15px\"></td></tr>\r\n<tr>");
            for (int i = 0; i < BtnDataSpt.Length; i++)
            {
                string tdStyle = "width:20%;height:35px";
                string strButtonStyle = "width:98%;height:98%;font-family:微软雅黑;font-size:15px;border-color: #99CCFF";
                string strButtonType = "button";
                string strID = "Btn_" + BtnDataSpt[i];
                string value = BtnDataSpt[i];
                // The argument is the bare token Btn_<value>, not a quoted string, and it matches
                // the button's id.
                string OnClickFun = "RepairBtnClick(Btn_" + value + ")";

                string[] FlagForStatus = Status.Split('^');
                string BgColor;
                // A flag of "1" or a missing flag gives green, any other flag gives gray; e.g.
                // Status "1^0" with three buttons gives green, gray, green.
                if (i >= FlagForStatus.Length || FlagForStatus[i] == "1")
                {
                    BgColor = "background-color: green";
                }
                else
                {
                    BgColor = "background-color: gray";
                }


                // Every cell but the last goes through this branch; the last cell always closes
                // its row and adds a spacer row.
                if (i < BtnDataSpt.Length - 1)
                {
                    // Positions 0-3 within each group of five stay in the current row; position 4
                    // (i = 4, 9, ...) closes the row and opens a new one. With seven buttons:
                    // cells 0-4 form row one and cells 5-6 row two.
                    if ((i % 5) < 4)
                    {
                        sbRet.Append("<td  style=\"" + tdStyle + "\"><input name=\"RepairBtn\" id=\"" + strID + "\"" +
                             " type=\"" + strButtonType + "\" style=\"" + strButtonStyle + ";" + BgColor + "\"" +
                              " value=\"" + value + "\" onclick=\"" + OnClickFun + "\"/></td>" + "");
                    }
                    else
                    {
                        sbRet.Append("<td  style=\"" + tdStyle + "\"><input name=\"RepairBtn\" id=\"" + strID + "\"" +
                                " type=\"" + strButtonType + "\" style=\"" + strButtonStyle + ";" + BgColor + "\"" +
                                " value=\"" + value + "\" onclick=\"" + OnClickFun + "\"/></td>" + "</tr>\r\n<tr>");
                    }
                }
                else
                {
                    // Both branches for the last cell append the same markup, so the last button's
                    // position in its row does not change the output.
                    if ((i % 5) < 4)
                    {
                        sbRet.Append("<td  style=\"" + tdStyle + "\"><input name=\"RepairBtn\" id=\"" + strID + "\"" +
                             " type=\"" + strButtonType + "\" style=\"" + strButtonStyle + ";" + BgColor + "\"" +
                              " value=\"" + value + "\" onclick=\"" + OnClickFun + "\"/></td>" +
                              "</tr><tr><td style=\"height:15px\"></td></tr>"
                              );
                    }
                    else
                    {
                        sbRet.Append("<td  style=\"" + tdStyle + "\"><input name=\"RepairBtn\" id=\"" + strID + "\"" +
                                " type=\"" + strButtonType + "\" style=\"" + strButtonStyle + ";" + BgColor + "\"" +
                                " value=\"" + value + "\" onclick=\"" + OnClickFun + "\"/></td>" +
                                "</tr><tr><td style=\"height:15px\"></td></tr>"
                                );
                    }
                }
            }

            // RouteNum, read earlier, has no effect on the returned markup.
            sbRet.Append("</table>");
            if (RouteNum > 1)
            {
            }
            return sbRet.ToString();
        }

        //修改返修状态
        public static bool updateRepairStatusTo_SQL(string opname, string status)
        {
            // Writes one station's repair status through this stored procedure and returns
            // DataAccess's success flag.
            string strSqlCmd = "测量数据_返修工位_工位状态_修改";
            SqlParameter[] sqlParameters = new SqlParameter[2]
            {
                new SqlParameter("@工位号",opname),
                new SqlParameter("@返修状态",status)
            };
            bool bRet = DataAccess.ExecuteStoredProcedure(strSqlCmd, ref sqlParameters);
            return bRet;
        }

        /// <summary>
        /// Saves a repair submission. str_value holds entries "station^status" joined by '|'; each
        /// entry updates that station, then the whole string goes into a repair record with engine
        /// number, route, engine type and line-entry station.
        /// </summary>
        private static string SaveRepairStatus()
        {
            try
            {
                string str_value = HttpContext.Current.Request["str_value"];
                string engineID = HttpContext.Current.Request["engineID"];
                // A missing RepairMethod converts to 0; non-numeric text throws and the reply is
                // "0".
                int RepairMethod = Convert.ToInt32(HttpContext.Current.Request["RepairMethod"]);
                string engineType = HttpContext.Current.Request["engineType"];
                string OpName = HttpContext.Current.Request["OpName"];

                string[] strs = str_value.Split('|');
                // The loop stops one short of the last piece, so the client must end str_value
                // with '|'. "A^1|B^0|" splits into "A^1", "B^0", "" and updates A to 1 and B to 0;
                // without the trailing '|' the last entry would be skipped.
                for (int i = 0; i < strs.Length - 1; i++)
                {
                    // An entry without '^' throws IndexOutOfRangeException and the reply becomes
                    // "0", but updates already made for earlier entries stay. Each update's result
                    // is not checked.
                    updateRepairStatusTo_SQL(strs[i].Split('^')[0], strs[i].Split('^')[1]);
                }

                string strSqlCmd = "返修上线_返修工位及返修路径_增加";
                SqlParameter[] sqlParameters = new SqlParameter[5]
                {
                    new SqlParameter("@总成编号",engineID),
                    new SqlParameter("@返修状态",str_value),
                    new SqlParameter("@返修路径",RepairMethod),
                    new SqlParameter("@发动机型号",engineType),
                    new SqlParameter("@返修上线点",OpName)
                };
                // The bool becomes "True" or "False", so the client sees "True"/"False" on a
                // completed call and "0" after an exception.
                string strRet = Convert.ToString(DataAccess.ExecuteStoredProcedure(strSqlCmd, ref sqlParameters));
                return strRet;
            }
            catch (Exception)
            {

                return "0";
            }
        }
        /// <summary>
        /// Runs this stored procedure with engine number and station, and returns true with the
        /// first result table in dt only when the call succeeds and yields at least one table. dt
        /// stays null otherwise, which callers test for.
        /// </summary>
        public static bool GetEngineID_Select(string engineID, string opName, out DataTable dt)
        {
            string strRet = "";
            dt = null;

            string storeProcedure = "电子看板_发动机号_线首工位_查询_根据发动机号";
            SqlParameter[] sqlPrameters = new SqlParameter[2] { new SqlParameter("@发动机号", engineID), new SqlParameter("@工位号", opName) };
            DataSet ds;
            bool bRet = DataAccess.ExecuteStoredProcedure(storeProcedure, ref sqlPrameters, out ds);
            if (bRet)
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
        /// Returns button markup from Buttons.Createbuttons for the measurement stations tied to an
        /// engine number; any exception gives an empty reply.
        /// </summary>
        private string QualityDataButton_bgColor_Select_energineSelect()
        {
            string strRet = "";
            try
            {
                DataTable dt = null;
                string Energine = HttpContext.Current.Request["energineID"];
                string Energine_value = HttpContext.Current.Request["value"];
                // Arguments go station first ("value"), engine number second ("energineID"),
                // matching QualityDataButton_bgColor_Select's parameter order.
                QualityDataButton_bgColor_Select(Energine_value, Energine, out dt);
                if (dt != null)
                {
                    // Row counts are never negative, so any non-null table, even an empty one,
                    // reaches Createbuttons.
                    if (dt.Rows.Count >= 0)
                    {
                        strRet = Buttons.Createbuttons(dt);
                    }
                }
            }
            catch (Exception)
            {
            }
            return strRet;
        }

        /// <summary>
        /// Passes station and engine number to the stored procedure and returns its success flag;
        /// dt is whatever DataAccess hands back.
        /// </summary>
        public static bool QualityDataButton_bgColor_Select(string opname, string energineID, out DataTable dt)
        {
            string strSqlCmd = "显示测量数据_工位号_根据发动机型号_查询";
            SqlParameter[] sqlParameters = new SqlParameter[2]
            {
                new SqlParameter("@工位号",opname),
                new SqlParameter("@发动机号",energineID)
            };

            bool bRet = DataAccess.ExecuteStoredProcedure(strSqlCmd, ref sqlParameters, out dt);
            return bRet;
        }

        /// <summary>
        /// Returns the measurement rows for one station and engine number as text built by
        /// JsonHelper.CreateJsonParameters; a null table or an exception gives the empty string.
        /// </summary>
        private string QualityDataSelectByEnergineID()
        {
            string strRet = "";
            try
            {
                DataTable dt = null;

                // Here "value" is the engine number, unlike the other handlers where "value" is
                // the station name.
                string Energine_ID = HttpContext.Current.Request["value"];
                 string opname = HttpContext.Current.Request["opname"];
                QualityDataSelect(opname, Energine_ID, out dt);
                if (dt != null)
                {
                    strRet = JsonHelper.CreateJsonParameters(dt);
                }
            }
            catch (Exception)
            {
            }
            return strRet;
        }

        /// <summary>
        /// Fetches measurement data for a station and engine number; success flag from DataAccess,
        /// table through dt.
        /// </summary>
        public static bool QualityDataSelect(string opname, string energineID, out DataTable dt)
        {
            string strSqlCmd = "显示测量数据_根据_工位号_发动机型号_查询";
            SqlParameter[] sqlParameters = new SqlParameter[2]
            {
                new SqlParameter("@工位号",opname),
                new SqlParameter("@发动机号",energineID)
            };

            bool bRet = DataAccess.ExecuteStoredProcedure(strSqlCmd, ref sqlParameters, out dt);
            return bRet;
        }


        /// <summary>
        /// Reads the repair configuration for one station: BtnData takes the first row's
        /// '^'-separated station list and RouteNum its route count. With no table or no rows both
        /// keep their defaults "" and 0.
        /// </summary>
        public static void RepairBtnDataSelect(string OpName, out string BtnData, out int RouteNum)
        {
            BtnData = "";
            RouteNum = 0;
            DataTable dt;
            string strSqlCmd = "返修上线_返修工位_返修上线点及返修路径_基础配置_查询";
            SqlParameter[] sqlParameters = new SqlParameter[1]
            {
                new SqlParameter("@工位号",OpName)
            };
            bool bRet = DataAccess.ExecuteStoredProcedure(strSqlCmd, ref sqlParameters, out dt);
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    BtnData = dt.Rows[0]["待返修工位"].ToString();
                    // A DBNull in this column makes Convert.ToInt32 throw, and nothing in this
                    // method catches it.
                    RouteNum = Convert.ToInt32(dt.Rows[0]["返修路径数目"]);
                }
            }
        }


        /// <summary>
        /// Returns true when the stored procedure yields any row for the line-entry station; it
        /// reads dt.Rows directly, so it relies on DataAccess returning a non-null table.
        /// </summary>
        public static bool selectRepairData(string OpName, out DataTable dt)
        {
            string strSqlCmd = "返修上线_返修工位及返修路径_最近数据_查询";
            SqlParameter[] sqlParameters = new SqlParameter[1]
            {
                new SqlParameter("@返修上线点",OpName)
            };
            DataAccess.ExecuteStoredProcedure(strSqlCmd, ref sqlParameters, out dt);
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
        /// Reports whether a repair record exists for this line-entry station and engine number;
        /// true means at least one row, so CreateRepairUpLine can read row 0 safely. It reads
        /// dt.Rows directly, relying on a non-null table.
        /// </summary>
        public static bool selectRepairStrSelect(string OpName, string selectID, out DataTable dt)
        {
            string strSqlCmd = "返修上线_返修工位及返修路径_是否工作判断";
            SqlParameter[] sqlParameters = new SqlParameter[2]
            {
                new SqlParameter("@返修上线点",OpName),
                new SqlParameter("@发动机号",selectID)
            };
            DataAccess.ExecuteStoredProcedure(strSqlCmd, ref sqlParameters, out dt);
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
    /// Same request handling as WebFunction04; only the fallback reply for an unknown type differs
    /// ("05").
    /// </summary>
    public class WebFunction05
    {
        /// <summary>
        /// Set by ProcessRequest; the handlers read HttpContext.Current rather than this field.
        /// </summary>
        HttpContext contextMesWebFun;

        /// <summary>
        /// Forces a text/plain response and returns the handler's string for the caller to write.
        /// </summary>
        public string ProcessRequest(HttpContext context)
        {
            contextMesWebFun = context;
            context.Response.ContentType = "text/plain";
            string type = contextMesWebFun.Request["type"];
            string strRet = "";

            // A null or unmatched "type" goes to default; "MobySelect" returns the empty string.
            switch (type)
            {
                case "MobySelect":
                    break;

                case "SavingEngineIDShift":
                    strRet = SavingEngineIDShift();
                    break;

                case "SaveRepairStatus":
                    strRet = SaveRepairStatus();
                    break;

                case "RepairStatusInit":
                    strRet = RepairStatusInit();
                    break;


                case "Select_engineType_ByEnergineID":
                    strRet = Select_engineType_ByEnergineID();
                    break;

                // This label reaches QualityDataButton_bgColor_Select_energineSelect even though
                // the names differ.
                case "QualityDataButton_bgColor_Select_ByEnergineID":
                    strRet = QualityDataButton_bgColor_Select_energineSelect();
                    break;

                case "QualityDataSelectByEnergineID":
                    strRet = QualityDataSelectByEnergineID();
                    break;

                // "05" marks that the request reached this class but named no known handler.
                default:
                    strRet = "05";
                    break;
            }
            return strRet;
        }


        /// <summary>
        /// Replies {"engineType":"&lt;value&gt;"} with the first row's column, or with an empty
        /// value when nothing matches; replies "" if anything throws.
        /// </summary>
        private string Select_engineType_ByEnergineID()
        {
            string strRet = "";
            try
            {
                DataTable dt = null;

                string Energine_value = HttpContext.Current.Request["value"];
                string Energine = HttpContext.Current.Request["energineID"];
                // Called with engine number first and station second, the reverse of the order the
                // request values are read in.
                GetEngineID_Select(Energine, Energine_value, out dt);

                string engineTypeID_Select = "";
                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        engineTypeID_Select = dt.Rows[0]["发动机型号"].ToString();

                    }
                }

                strRet = "{\"engineType\":\"" + engineTypeID_Select + "\"}";
            }
            catch (Exception)
            {
            }
            return strRet;
        }

        /// <summary>
        /// Inserts a manual shift record for a station; "date" must have at least three '-' parts,
        /// all parsed as integers, and "num" gives the shift (0 when absent).
        /// </summary>
        private string SavingEngineIDShift()
        {

            string strRet = "";
            bool bRet = false;
            DataTable dt = null;
            try
            {
                string Energine_value = HttpContext.Current.Request["value"];
                string Energine = HttpContext.Current.Request["date"];
                string str_num = HttpContext.Current.Request["num"];
                string[] datestr = Energine.Split('-');
                // Two or fewer parts skip the insert and reply flag 0 without an exception.
                if (datestr.Length > 2)
                {
                    int year = Convert.ToInt32(datestr[0]);
                    int month = Convert.ToInt32(datestr[1]);
                    int day = Convert.ToInt32(datestr[2]);
                    int shift = Convert.ToInt32(str_num);

                    MES.OpName_MIS_Manual_Insert(Energine_value, year, month, day, shift);
                    // Marks success only because the insert returned; no result value is
                    // inspected.
                    bRet = true;
                }

                if (bRet)
                {
                    strRet = "{\"flag\":\"1\"}";
                }
                else
                {
                    strRet = "{\"flag\":\"0\"}";
                }

                return strRet;
            }
            catch (Exception)
            {
                // Any parse failure, null date or insert exception collapses to flag 0.
                strRet = "{\"flag\":\"0\"}";
                return strRet;
            }
        }

        //返修
        private static string RepairStatusInit()
        {
            // Reads the station ("value") and engine number ("text_selectByID") and returns
            // CreateRepairUpLine's HTML; no exception handling here.
            string OpName_value = HttpContext.Current.Request["value"];
            string Energine = HttpContext.Current.Request["text_selectByID"];
            string strRet = CreateRepairUpLine(OpName_value, Energine);
            return strRet;
        }

        /// <summary>
        /// Same markup as WebFunction04.CreateRepairUpLine: buttons from the station's configured
        /// list, green for flag "1" or missing, gray otherwise, five to a row with spacer rows
        /// above and below.
        /// </summary>
        public static string CreateRepairUpLine(string OpName, string selectID)
        {
            System.Text.StringBuilder sbRet = new System.Text.StringBuilder();

            string BtnData = "";
            int RouteNum = 0;
            bool bRst = false;
            RepairBtnDataSelect(OpName, out BtnData, out RouteNum);

            DataTable dt;
            string status = "";

            string[] BtnDataSpt = BtnData.Split('^');
            string Status = "";

            // A saved non-empty flag string overrides the all-"1" default; a missing or empty one
            // means every button starts green.
            bRst = selectRepairStrSelect(OpName, selectID, out dt);
            if (bRst)
            {
                status = dt.Rows[0]["返修字符串"].ToString();
                if (status == "")
                {
                    for (int i = 0; i < BtnDataSpt.Length; i++)
                    {
                        if (i < BtnDataSpt.Length - 1)
                        {
                            Status += "1^";
                        }
                        else
                        {
                            Status += "1";
                        }
                    }
                }
                else
                {
                    Status = status;
                }

            }
            else
            {
                // With no saved row, e.g. two configured stations give Status "1^1".
                for (int i = 0; i < BtnDataSpt.Length; i++)
                {
                    if (i < BtnDataSpt.Length - 1)
                    {
                        Status += "1^";
                    }
                    else
                    {
                        Status += "1";
                    }
                }
            }


            sbRet.Append("<table style=\"width:100%;height:100%;\" ><tr>" +
                "<td style=\"height:15px\"></td></tr>\r\n<tr>");
            for (int i = 0; i < BtnDataSpt.Length; i++)
            {
                string tdStyle = "width:20%;height:35px";
                string strButtonStyle = "width:98%;height:98%;font-family:微软雅黑;font-size:15px;border-color: #99CCFF";
                string strButtonType = "button";
                // Button id and onclick token both use Btn_ plus the station name, so the script
                // can match a click to its button.
                string strID = "Btn_" + BtnDataSpt[i];
                string value = BtnDataSpt[i];
                string OnClickFun = "RepairBtnClick(Btn_" + value + ")";

                string[] FlagForStatus = Status.Split('^');
                string BgColor;
                // The bounds check keeps a shorter saved string from indexing past its end; extra
                // buttons fall back to green.
                if (i >= FlagForStatus.Length || FlagForStatus[i] == "1")
                {
                    BgColor = "background-color: green";
                }
                else
                {
                    BgColor = "background-color: gray";
                }


                if (i < BtnDataSpt.Length - 1)
                {
                    // i % 5 == 4 ends a row; with ten buttons, i = 4 closes row one, and i = 9,
                    // the last cell, closes row two through the last-cell branch.
                    if ((i % 5) < 4)
                    {
                        sbRet.Append("<td  style=\"" + tdStyle + "\"><input name=\"RepairBtn\" id=\"" + strID + "\"" +
                             " type=\"" + strButtonType + "\" style=\"" + strButtonStyle + ";" + BgColor + "\"" +
                              " value=\"" + value + "\" onclick=\"" + OnClickFun + "\"/></td>" + "");
                    }
                    else
                    {
                        sbRet.Append("<td  style=\"" + tdStyle + "\"><input name=\"RepairBtn\" id=\"" + strID + "\"" +
                                " type=\"" + strButtonType + "\" style=\"" + strButtonStyle + ";" + BgColor + "\"" +
                                " value=\"" + value + "\" onclick=\"" + OnClickFun + "\"/></td>" + "</tr>\r\n<tr>");
                    }
                }
                else
                {
                    if ((i % 5) < 4)
                    {
                        sbRet.Append("<td  style=\"" + tdStyle + "\"><input name=\"RepairBtn\" id=\"" + strID + "\"" +
                             " type=\"" + strButtonType + "\" style=\"" + strButtonStyle + ";" + BgColor + "\"" +
                              " value=\"" + value + "\" onclick=\"" + OnClickFun + "\"/></td>" +
                              "</tr><tr><td style=\"height:15px\"></td></tr>"
                              );
                    }
                    else
                    {
                        sbRet.Append("<td  style=\"" + tdStyle + "\"><input name=\"RepairBtn\" id=\"" + strID + "\"" +
                                " type=\"" + strButtonType + "\" style=\"" + strButtonStyle + ";" + BgColor + "\"" +
                                " value=\"" + value + "\" onclick=\"" + OnClickFun + "\"/></td>" +
                                "</tr><tr><td style=\"height:15px\"></td></tr>"
                                );
                    }
                }
            }

            // Closes the table; RouteNum does not alter the output.
            sbRet.Append("</table>");
            if (RouteNum > 1)
            {
            }
            return sbRet.ToString();
        }

        //修改返修状态
        public static bool updateRepairStatusTo_SQL(string opname, string status)
        {
            // One station's status update; the bool comes straight from DataAccess.
            string strSqlCmd = "测量数据_返修工位_工位状态_修改";
            SqlParameter[] sqlParameters = new SqlParameter[2]
            {
                new SqlParameter("@工位号",opname),
                new SqlParameter("@返修状态",status)
            };
            bool bRet = DataAccess.ExecuteStoredProcedure(strSqlCmd, ref sqlParameters);
            return bRet;
        }

        /// <summary>
        /// Expects str_value like "A^1|B^0|": each '|' piece before the last updates that station's
        /// status, then the full string is stored with the repair record. Replies "True"/"False"
        /// from the insert, or "0" on any exception.
        /// </summary>
        private static string SaveRepairStatus()
        {
            try
            {
                string str_value = HttpContext.Current.Request["str_value"];
                string engineID = HttpContext.Current.Request["engineID"];
                int RepairMethod = Convert.ToInt32(HttpContext.Current.Request["RepairMethod"]);
                string engineType = HttpContext.Current.Request["engineType"];
                string OpName = HttpContext.Current.Request["OpName"];

                string[] strs = str_value.Split('|');
                // Stopping at Length - 1 drops the piece after the final '|', so a trailing '|' is
                // required for the last entry to be applied.
                for (int i = 0; i < strs.Length - 1; i++)
                {
                    // Each entry is split twice; element 0 is the station and element 1 the
                    // status, and a missing '^' throws after earlier updates have already run.
                    updateRepairStatusTo_SQL(strs[i].Split('^')[0], strs[i].Split('^')[1]);
                }

                string strSqlCmd = "返修上线_返修工位及返修路径_增加";
                SqlParameter[] sqlParameters = new SqlParameter[5]
                {
                    new SqlParameter("@总成编号",engineID),
                    new SqlParameter("@返修状态",str_value),
                    new SqlParameter("@返修路径",RepairMethod),
                    new SqlParameter("@发动机型号",engineType),
                    new SqlParameter("@返修上线点",OpName)
                };
                // Convert.ToString of the bool gives "True" or "False", which the client must tell
                // apart from the "0" error reply.
                string strRet = Convert.ToString(DataAccess.ExecuteStoredProcedure(strSqlCmd, ref sqlParameters));
                return strRet;
            }
            catch (Exception)
            {

                return "0";
            }
        }
        /// <summary>
        /// Returns true only when the call succeeds and yields at least one table; dt then holds
        /// the first table, otherwise it stays null.
        /// </summary>
        public static bool GetEngineID_Select(string engineID, string opName, out DataTable dt)
        {
            string strRet = "";
            dt = null;

            string storeProcedure = "电子看板_发动机号_线首工位_查询_根据发动机号";
            SqlParameter[] sqlPrameters = new SqlParameter[2] { new SqlParameter("@发动机号", engineID), new SqlParameter("@工位号", opName) };
            DataSet ds;
            bool bRet = DataAccess.ExecuteStoredProcedure(storeProcedure, ref sqlPrameters, out ds);
            if (bRet)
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
        /// Builds Buttons.Createbuttons markup for the engine number at the station; an empty
        /// string when the table is null or anything throws.
        /// </summary>
        private string QualityDataButton_bgColor_Select_energineSelect()
        {
            string strRet = "";
            try
            {
                DataTable dt = null;
                string Energine = HttpContext.Current.Request["energineID"];
                string Energine_value = HttpContext.Current.Request["value"];
                QualityDataButton_bgColor_Select(Energine_value, Energine, out dt);
                if (dt != null)
                {
                    // This test passes any non-null table, including an empty one.
                    if (dt.Rows.Count >= 0)
                    {
                        strRet = Buttons.Createbuttons(dt);
                    }
                }
            }
            catch (Exception)
            {
            }
            return strRet;
        }

        /// <summary>
        /// Station and engine number go to this stored procedure; the table comes back through dt
        /// with DataAccess's success flag.
        /// </summary>
        public static bool QualityDataButton_bgColor_Select(string opname, string energineID, out DataTable dt)
        {
            string strSqlCmd = "显示测量数据_工位号_根据发动机型号_查询";
            SqlParameter[] sqlParameters = new SqlParameter[2]
            {
                new SqlParameter("@工位号",opname),
                new SqlParameter("@发动机号",energineID)
            };

            bool bRet = DataAccess.ExecuteStoredProcedure(strSqlCmd, ref sqlParameters, out dt);
            return bRet;
        }

        /// <summary>
        /// Serializes measurement rows for "opname" and the engine number in "value" through
        /// JsonHelper; the empty string when no table comes back or on exception.
        /// </summary>
        private string QualityDataSelectByEnergineID()
        {
            string strRet = "";
            try
            {
                DataTable dt = null;

                string Energine_ID = HttpContext.Current.Request["value"];
                 string opname = HttpContext.Current.Request["opname"];
                QualityDataSelect(opname, Energine_ID, out dt);
                if (dt != null)
                {
                    strRet = JsonHelper.CreateJsonParameters(dt);
                }
            }
            catch (Exception)
            {
            }
            return strRet;
        }

        /// <summary>
        /// Same query as WebFunction04.QualityDataSelect, returning the table through dt.
        /// </summary>
        public static bool QualityDataSelect(string opname, string energineID, out DataTable dt)
        {
            string strSqlCmd = "显示测量数据_根据_工位号_发动机型号_查询";
            SqlParameter[] sqlParameters = new SqlParameter[2]
            {
                new SqlParameter("@工位号",opname),
                new SqlParameter("@发动机号",energineID)
            };

            bool bRet = DataAccess.ExecuteStoredProcedure(strSqlCmd, ref sqlParameters, out dt);
            return bRet;
        }


        /// <summary>
        /// Fills BtnData and RouteNum from the first configuration row for the station, leaving ""
        /// and 0 when the table is null or empty.
        /// </summary>
        public static void RepairBtnDataSelect(string OpName, out string BtnData, out int RouteNum)
        {
            BtnData = "";
            RouteNum = 0;
            DataTable dt;
            string strSqlCmd = "返修上线_返修工位_返修上线点及返修路径_基础配置_查询";
            SqlParameter[] sqlParameters = new SqlParameter[1]
            {
                new SqlParameter("@工位号",OpName)
            };
            bool bRet = DataAccess.ExecuteStoredProcedure(strSqlCmd, ref sqlParameters, out dt);
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    BtnData = dt.Rows[0]["待返修工位"].ToString();
                    // Throws if the stored value cannot be converted to an integer; callers do not
                    // catch it.
                    RouteNum = Convert.ToInt32(dt.Rows[0]["返修路径数目"]);
                }
            }
        }


        /// <summary>
        /// True when any recent repair row exists for the line-entry station; dt must come back
        /// non-null for the Rows check.
        /// </summary>
        public static bool selectRepairData(string OpName, out DataTable dt)
        {
            string strSqlCmd = "返修上线_返修工位及返修路径_最近数据_查询";
            SqlParameter[] sqlParameters = new SqlParameter[1]
            {
                new SqlParameter("@返修上线点",OpName)
            };
            DataAccess.ExecuteStoredProcedure(strSqlCmd, ref sqlParameters, out dt);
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
        /// True when a repair record exists for this station and engine; CreateRepairUpLine then
        /// reads the first row's flag string.
        /// </summary>
        public static bool selectRepairStrSelect(string OpName, string selectID, out DataTable dt)
        {
            string strSqlCmd = "返修上线_返修工位及返修路径_是否工作判断";
            SqlParameter[] sqlParameters = new SqlParameter[2]
            {
                new SqlParameter("@返修上线点",OpName),
                new SqlParameter("@发动机号",selectID)
            };
            DataAccess.ExecuteStoredProcedure(strSqlCmd, ref sqlParameters, out dt);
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
