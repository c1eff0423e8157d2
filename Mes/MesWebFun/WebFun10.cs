/*
 * Handles plain-text requests for a repair-line station page. ProcessRequest dispatches on "type"
 * to handlers for manual model counts, engine-model and measurement lookups, and repair-station
 * status. Handlers read request values, call stored procedures through DataAccess, and reply with
 * JSON, a flag string, or an HTML button table. Repair statuses travel as '|'-separated
 * "station^status" entries. SaveRepairStatus writes these entries, and CreateRepairUpLine reads
 * the latest stored record back to colour each configured station button green for "1" and gray
 * otherwise.
 */
using System;
using System.Data;
using System.Web;
using bizFacade;
using DataLinkMesWork;
using System.Data.SqlClient;

namespace MesWebFun
{
    /// 类名:WebFunction10
    /// <summary>
    /// WebFunction10 的摘要说明
    /// </summary>
    public class WebFunction10
    {
        HttpContext contextMesWebFun;
        #region WebFunction程序处理请求入口
        /// <summary>
        /// A missing or unrecognised "type" falls to default and returns "10" with no database
        /// call. The content type is set first, so every reply goes out as text/plain.
        /// </summary>
        public string ProcessRequest(HttpContext context)
        {
            string tem;
            contextMesWebFun = context;
            context.Response.ContentType = "text/plain";
            tem = contextMesWebFun.Request["type"];
            string returnStr = "";
            switch (tem)
            {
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
                    returnStr = "10";
                    break;
            }
            return returnStr;
        }
        #endregion

        #region 增加抛型号手动数据
        /// <summary>
        /// 增加抛型号手动数据
        /// </summary>
        /// <returns></returns>
        private string SavingEngineIDShift()
        {
            // Replies {"flag":"1"} after handing the manual record to
            // bizFacade.MES.OpName_MIS_Manual_Insert, and {"flag":"0"} when the date has fewer
            // than three '-' parts.
            string result = "";
            bool saving_flage = false;
            try
            {
                string opName = HttpContext.Current.Request["value"];
                string selectDate = HttpContext.Current.Request["date"];
                string selectNum = HttpContext.Current.Request["num"];

                string[] sy_Date = selectDate.Split('-');
                if (sy_Date.Length > 2)
                {
                    // Non-numeric parts throw and end in the catch, giving flag "0"; a missing
                    // "num" converts to 0. Date parts after the third are ignored.
                    int year = Convert.ToInt32(sy_Date[0]);
                    int month = Convert.ToInt32(sy_Date[1]);
                    int day = Convert.ToInt32(sy_Date[2]);
                    int number = Convert.ToInt32(selectNum);
                    bizFacade.MES.OpName_MIS_Manual_Insert(opName, year, month, day, number);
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
                // Also reached when "date" is missing, because Split is called on null.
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
            // Uses only the station from "value". Colours come from the latest repair record for
            // that station, not from a particular engine, and with no try/catch here a database
            // failure propagates out.
            string OpName = HttpContext.Current.Request["value"];
            string result = CreateRepairUpLine(OpName);
            return result;
        }

        #region 查询
        /// <summary>
        /// Answers {"engineType":"..."} from the first row's "发动机型号", or with an empty model when
        /// no rows exist; an exception gives an empty string.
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

        #region 获取返修工位数据--FBT
        /// <summary>
        /// 获取返修工位数据 
        /// </summary>
        /// <param name="OpName"></param>
        /// <param name="BtnData"></param>
        /// <param name="RouteNum"></param>
        public static void RepairBtnDataSelect(string OpName, out string BtnData, out int RouteNum)
        {
            // From the first row, "待返修工位" gives the '^'-separated button names and "返修路径数目" gives
            // RouteNum. Without a table or rows, the defaults "" and 0 remain.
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
            // A true result guarantees dt.Rows[0], which CreateRepairUpLine reads without a
            // further check. dt must come back non-null for the count to be read.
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
        #endregion
        /// <summary>
        /// 返修工位状态创建
        /// </summary>
        /// <param name="OpName"></param>
        /// <returns></returns>
        public static string CreateRepairUpLine(string OpName)
        {
            // Builds the repair-station button table. Each configured station's token is looked up
            // in the latest saved record and defaults to "1" when absent.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            string BtnData = "";
            int RouteNum = 0;
            bool flag = false;
            WebFunction10.RepairBtnDataSelect(OpName, out BtnData, out RouteNum);
            System.Data.DataTable dt;
            string DataString;
            string[] DataStrings;

            // An empty configuration still splits into one empty name, so one button with id
            // "Btn_" is drawn.
            string[] BtnDatas = BtnData.Split('^');
            string BtnStatus = "";

            flag = WebFunction10.selectRepairData(OpName, out dt);
            if (flag)
            {
                // The "返修工位" column holds '|'-separated "station^status" entries in the form
                // SaveRepairStatus stores.
                DataString = dt.Rows[0]["返修工位"].ToString();
                DataStrings = DataString.Split('|');

                // For each button, the first entry whose station part equals the button name
                // supplies its token. Tokens are joined with '^' in button order. For example,
                // buttons A^B^C with record "B^0|A^1|" give "1^0^1".
                for (int i = 0; i < BtnDatas.Length; i++)
                {
                    string BtnDatasplit = BtnDatas[i];
                    bool matched = false;
                    for (int j = 0; j < DataStrings.Length; j++)
                    {
                        string[] sp = DataStrings[j].Split('^');
                        if (BtnDatasplit == sp[0])
                        {
                            matched = true;
                            if (i < BtnDatas.Length - 1)
                            {
                                BtnStatus += sp[1] + "^";
                                break;
                            }
                            else
                            {
                                BtnStatus += sp[1];
                                break;
                            }
                        }
                    }
                    if (!matched)
                    {
                        // An unmatched button gets "1", so it counts as green, and the token count
                        // still equals the button count.
                        BtnStatus += (i < BtnDatas.Length - 1) ? "1^" : "1";
                    }
                }
            }
            else
            {
                // With no saved record every button is "1"; three buttons give "1^1^1".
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


            sb.Append("<table style=\"width:100%;height:100%;\" ><tr><td style=\"height:15px\"></td></tr>\r\n<tr>");
            for (int i = 0; i < BtnDatas.Length; i++)
            {
                string tdstyle = "width:20%;height:35px";
                string buttonstyle = "width:98%;height:98%;font-family:微软雅黑;font-size:15px;border-color: #99CCFF";
                string buttontype = "button";
                string id = "Btn_" + BtnDatas[i];
                string btnvalue = BtnDatas[i];
                string onclick = "RepairBtnClick(Btn_" + btnvalue + ")";

                string[] BtnStatusArray = BtnStatus.Split('^');
                string buttonstatus;
                // Index i stays in range because exactly one token was appended per button, as
                // long as no stored status itself contains '^'.
                if (BtnStatusArray[i] == "1")
                {
                    buttonstatus = "background-color: green";
                }
                else
                {
                    buttonstatus = "background-color: gray";
                }

                // Five buttons per row: the cells for i = 4, 9 and so on close the row and open a
                // new one. The last button closes its row and adds a 15px spacer row instead.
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
        #endregion

        #region 根据返修字符串修改返修工位状态
        /// <summary>
        /// Writes one station's status token through its procedure and returns DataAccess's bool.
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
            try
            {
                string Status_String = HttpContext.Current.Request["str_value"];
                string EngineID = HttpContext.Current.Request["engineID"];
                int RepairMethod = Convert.ToInt32(HttpContext.Current.Request["RepairMethod"]);

                string engineType = HttpContext.Current.Request["engineType"];
                string OpName = HttpContext.Current.Request["OpName"];

                //存储返修原因
                string[] Status_Strings = Status_String.Split('|');
                // Skips the last '|' segment, which is empty when "str_value" ends with '|'. For
                // example, "A^0|B^1|" updates A and B; an entry without '^' throws at index [1].
                for (int i = 0; i < Status_Strings.Length - 1; i++)
                {

                    updateRepairStatusTo_SQL(Status_Strings[i].Split('^')[0], Status_Strings[i].Split('^')[1]);
                }

                //根据返修工位设置返修上线点
                string sp_name = "返修上线_返修工位及返修路径_增加";
                SqlParameter[] pm = new SqlParameter[5];
                pm[0] = new SqlParameter("@总成编号", EngineID);
                // The full status string is stored with the engine id, path, model and line-in
                // station, and it is what CreateRepairUpLine later reads as "返修工位".
                pm[1] = new SqlParameter("@返修状态", Status_String);
                pm[2] = new SqlParameter("@返修路径", RepairMethod);
                pm[3] = new SqlParameter("@发动机型号", engineType);
                pm[4] = new SqlParameter("@返修上线点", OpName);

                // The reply is "True" or "False" from the bool; any exception, even after some
                // station updates were written, gives "0".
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
            // Returns true only when the call succeeds and at least one table comes back; dt is
            // that first table, and otherwise dt stays null.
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
        /// Takes the station from "value" and the engine id from "energineID", and returns the
        /// markup bizFacade.Buttons.Createbuttons builds from the whole table. A null table or an
        /// exception gives an empty reply.
        /// </summary>
        private string QualityDataButton_bgColor_Select_energineSelect()
        {
            string result = "";
            try
            {
                DataTable dt = null;

                string energineID = HttpContext.Current.Request["energineID"];
                string opname = HttpContext.Current.Request["value"];

                WebFunction10.QualityDataButton_bgColor_Select(opname, energineID, out dt);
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
        /// Passes station and engine id to the procedure and returns DataAccess's flag and table
        /// unchanged.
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
        /// Here the engine id comes from "value" and the station from "opname", the reverse of the
        /// other handlers. The table is returned as JSON, or as an empty string when null or on
        /// exception.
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
        /// Single-record counterpart of QualityDataButton_bgColor_Select, with the same two
        /// parameters and a different procedure.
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
    }
}
