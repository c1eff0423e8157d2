/*
 * Answers plain-text requests from an MES web page. It dispatches on the request's "type" value to
 * handlers that look up an engine's model, record a station's manual shift entry, build and save
 * repair-station button states, and fetch quality-measurement data. Each handler reads its own
 * inputs from the current request and calls named stored procedures through DataAccess. It replies
 * with a small JSON string, an HTML fragment or JSON produced by JsonHelper. The repair page uses
 * two calls: RepairStatusInit draws the buttons from the configured station list and any saved
 * status string, and SaveRepairStatus writes back the statuses the user chose.
 */
using System;
using System.Linq;
using System.Web;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using DataLinkMesWork;

namespace MesWebFun
{
    public class WebFunction11
    {
        /// <summary>
        /// Assigned on every ProcessRequest call and read only there; the handlers take their
        /// inputs from HttpContext.Current instead, which is what lets the static ones run without
        /// an instance.
        /// </summary>
        private HttpContext contextMesWebFun;

        /// <summary>
        /// A null or unrecognised type falls to the default branch and yields "05"; "MobySelect" is
        /// accepted but leaves the reply as an empty string.
        /// </summary>
        public string ProcessRequest(HttpContext context)
        {
            contextMesWebFun = context;
            // The content type is set before dispatch, so it applies whichever handler runs,
            // including the error code path.
            context.Response.ContentType = "text/plain";
            string Type = contextMesWebFun.Request["type"];
            string strReturn = "";
            switch (Type)
            {
                case "MobySelect":
                    break;
                case "SavingEngineIDShift":

                    strReturn = SavingEngineIDShift();
                    break;
                case "SaveRepairStatus":

                    strReturn = SaveRepairStatus();
                    break;

                case "RepairStatusInit":

                    strReturn = RepairStatusInit();
                    break;

                case "Select_engineType_ByEnergineID":
                    strReturn = Select_engineType_ByEnergineID();
                    break;

                case "QualityDataButton_bgColor_Select_ByEnergineID":
                    // The request type text and the handler name differ here, so the client must
                    // send "QualityDataButton_bgColor_Select_ByEnergineID" to reach this handler.
                    strReturn = QualityDataButton_bgColor_Select_energineSelect();
                    break;
                case "QualityDataSelectByEnergineID":
                    strReturn = QualityDataSelectByEnergineID();
                    break;

                default:
                    strReturn = "05";//操作类型错误
                    break;

            }

            return strReturn;
        }
        //根据发动机号查发动机型号
        private string Select_engineType_ByEnergineID()
        {

            // Stays empty if anything throws, so on failure the client receives an empty body
            // rather than JSON.
            string strRetrun = "";

            try
            {
                DataTable dtReturn = null;
                // In this handler "value" carries the station and "energineID" carries the engine
                // number; the lookup takes them in the opposite order.
                string opName = System.Web.HttpContext.Current.Request["value"];
                string energine = System.Web.HttpContext.Current.Request["energineID"];
                GetEngineID_Select(energine, opName, out dtReturn);

                string engineType = "";

                // With no table or an empty one, engineType stays empty and the reply is
                // {"engineType":""}, not an error.
                if (dtReturn != null)
                {
                    if (dtReturn.Rows.Count > 0)
                    {
                        engineType = dtReturn.Rows[0]["发动机型号"].ToString();
                    }
                }

                // The model text from the first row is placed into the JSON by plain
                // concatenation, exactly as read.
                strRetrun = "{\"engineType\":\"" + engineType + "\"}";
            }
            catch (Exception)
            {


            }

            return strRetrun;

        }


        private string SavingEngineIDShift()
        {
            string strReturn = "";
            // Becomes true only once the insert call has returned; the call's own outcome is not
            // inspected.
            bool boolSave = false;
            try
            {
                string opName = System.Web.HttpContext.Current.Request["value"];
                string date = System.Web.HttpContext.Current.Request["date"];
                string num = System.Web.HttpContext.Current.Request["num"];
                // The date is read as dash-separated year, month and day; any parts after the
                // third are ignored.
                string[] tempTime = date.Split('-');
                // With fewer than three parts the insert is skipped and flag 0 is returned; a date
                // with no dash splits to a single part.
                if (tempTime.Length > 2)
                {
                    int year = Convert.ToInt32(tempTime[0]);
                    int month = Convert.ToInt32(tempTime[1]);
                    int day = Convert.ToInt32(tempTime[2]);
                    // A non-numeric part or shift throws, as does a missing date when Split runs
                    // on null; the catch turns both into flag 0.
                    int shift = Convert.ToInt32(num);

                    bizFacade.MES.OpName_MIS_Manual_Insert(opName, year, month, day, shift);

                    boolSave = true;
                }

                if (boolSave)
                {
                    strReturn = "{\"flag\":\"1\"}";//成功
                }
                else
                {
                    strReturn = "{\"flag\":\"0\"}";//失败
                }

                return strReturn;
            }
            catch (Exception)
            {
                strReturn = "{\"flag\":\"0\"}";//失败
                return strReturn;


            }


        }
        #region//返修状态设置页面



        //返修点的初始化1（显示工位按钮）
        private static string RepairStatusInit()
        {

            // "value" names the repair station and "text_selectByID" the engine number whose saved
            // status should colour the buttons.
            string OpName = System.Web.HttpContext.Current.Request["value"];
            string selectID = System.Web.HttpContext.Current.Request["text_selectByID"];

            // Neither this method nor CreateRepairUpLine has a try block, so a query exception
            // reaches whoever called ProcessRequest.
            string strReturn = CreateRepairUpLine(OpName, selectID);
            return strReturn;
        }
        //创建返修点的上线工位
        public static string CreateRepairUpLine(string OpName, string selectID)
        {
            // Produces an HTML table with one button per configured station, each coloured from a
            // '^'-separated status string that runs parallel to the station list.
            StringBuilder sbHtml = new StringBuilder();

            string BtnData;
            int RepirNum;
            bool boolSelect = false;
            // Fills BtnData with the station list; when the configuration has no row it stays
            // empty.
            RepairBtnDataSelect(OpName, out BtnData, out RepirNum);

            //获取对应的返修状态
            DataTable dt;
            string BtnStatus;
            // An empty station list still splits into one empty name, so the table then holds a
            // single unnamed button.
            string[] BtnDatas = BtnData.Split('^');
            string strStatus = "";
            // When a row exists, its first row's status column is used as is; it is never checked
            // against the number of stations.
            boolSelect = selectRepairStrSelect(OpName, selectID, out dt);
            if (boolSelect)
            {
                BtnStatus = dt.Rows[0]["返修字符串"].ToString();
                // An empty saved status is handled like a missing row: every station gets "1". For
                // example, stations "A^B^C" give "1^1^1".
                if (BtnStatus == "")
                {
                    for (int i = 0; i < BtnDatas.Length; i++)
                    {
                        if (i < BtnDatas.Length - 1)
                        {
                            strStatus = strStatus + "1" + "^";
                        }
                        else
                        {
                            strStatus = strStatus + "1";
                        }
                    }

                }
                else
                {
                    strStatus = BtnStatus;
                }
            }



            else
            {
                for (int i = 0; i < BtnDatas.Length; i++)
                {
                    if (i < BtnDatas.Length - 1)
                    {
                        strStatus = strStatus + "1" + "^";
                    }
                    else
                    {
                        strStatus = strStatus + "1";
                    }
                }
            }




            // Opens the table with a 15px spacer row and starts the first button row.
            sbHtml.Append("<table style=\"width:100%;height:100%;\" ><tr><td style=\"height:15px\"></td></tr>\r\n<tr>");


            for (int i = 0; i < BtnDatas.Length; i++)
            {
                string tdstyle = "width:20%;height:35px";
                string style = "width:98%;height:98%;font-family:微软雅黑;font-size:15px;border-color: #99CCFF";
                string type = "button";//button类型
                string BtnID = "Btn_" + BtnDatas[i];
                string BtnName = BtnDatas[i];
                string onclick = "RepairBtnClick(Btn_" + BtnName + ")";

                // Re-split on every pass; the index i pairs each station with the status at the
                // same position.
                string[] btnStates = strStatus.Split('^');
                string btnState;
                // "1" means green and any other value grey; a station past the end of the status
                // string is also green, so status "1^0" over three stations colours the third one
                // green.
                if (i >= btnStates.Length || btnStates[i] == "1")
                {
                    btnState = "background-color: green";
                }
                else
                {
                    btnState = "background-color: gray";
                }

                // Five cells per row: indices 4, 9, and so on close the row and open a new one
                // unless they are last. Seven stations give a row of five and a row of two.
                if (i < BtnDatas.Length - 1)
                {
                    if (i % 5 < 4)
                    {
                        sbHtml.Append("<td  style=\"" + tdstyle + "\"><input name=\"RepairBtn\" id=\"" + BtnID + "\" type=\"" + type + "\" style=\"" + style + ";" + btnState + "\" value=\"" + BtnName +
                            "\" onclick=\"" + onclick + "\"/></td>");
                    }
                    else
                    {
                        sbHtml.Append("<td  style=\"" + tdstyle + "\"><input name=\"RepairBtn\" id=\"" + BtnID + "\" type=\"" + type + "\" style=\"" + style + ";" + btnState + "\" value=\"" + BtnName +
                           "\" onclick=\"" + onclick + "\"/></td>");
                        sbHtml.Append("</tr>\r\n<tr>");

                    }
                }
                else
                {
                    // The last button closes its row and appends a spacer row, so no empty row is
                    // left open before the table ends.
                    sbHtml.Append("<td  style=\"" + tdstyle + "\"><input name=\"RepairBtn\" id=\"" + BtnID + "\" type=\"" + type + "\" style=\"" + style + ";" + btnState + "\" value=\"" + BtnName +
                           "\" onclick=\"" + onclick + "\"/></td>");
                    sbHtml.Append("</tr>");
                    sbHtml.Append("<tr>");
                    sbHtml.Append("<td style=\"height:15px\"></td>");
                    sbHtml.Append("</tr>");

                }
            }
            sbHtml.Append("</table>");

            return sbHtml.ToString();





        }

        /// <summary>
        /// Writes one station's repair status and returns whatever bool DataAccess reports for the
        /// stored procedure.
        /// </summary>
        public static bool updateRepairStatusTo_SQL(string opname, string status)
        {

            string strProName = "测量数据_返修工位_工位状态_修改";
            SqlParameter[] sqlParameter ={
                                              new SqlParameter("@工位号",opname),
                                              new SqlParameter("@返修状态",status)

                                      };
            return DataAccess.ExecuteStoredProcedure(strProName, ref sqlParameter);

        }



        //保存返修状态
        private static string SaveRepairStatus()
        {
            try
            {
                string str_value = System.Web.HttpContext.Current.Request["str_value"];
                string engineID = System.Web.HttpContext.Current.Request["engineID"];
                // A missing value converts to 0; a non-numeric one throws before any update runs,
                // and the reply is "0".
                int RepairMethod = Convert.ToInt32(System.Web.HttpContext.Current.Request["RepairMethod"]);
                string engineType = System.Web.HttpContext.Current.Request["engineType"];
                string OpName = System.Web.HttpContext.Current.Request["OpName"];
                // str_value holds "station^status" segments, each ending in '|'. For example,
                // "A^1|B^0|" splits into "A^1", "B^0" and "", and the loop stops before the empty
                // last part.
                string[] BtnData = str_value.Split('|');


                //修改	dbo.测量数据_返修工位.返修状态（后续检测工位识别此工位是否颜色标记的代码 )修改 
                for (int i = 0; i < BtnData.Length - 1; i++)
                {
                    // A segment without '^' throws and the catch returns "0", but updates from
                    // earlier iterations have already been sent. The per-station results are
                    // ignored.
                    updateRepairStatusTo_SQL(BtnData[i].Split('^')[0], BtnData[i].Split('^')[1]);
                }

                // After the per-station updates, the whole str_value is stored once, together with
                // the engine number, route number, model and the station where the engine
                // re-enters the line.
                string strProName = "返修上线_返修工位及返修路径_增加";
                SqlParameter[] sqlParameter ={
                                              new SqlParameter("@总成编号",engineID),
                                              new SqlParameter("@返修状态",str_value),
                                              new SqlParameter("@返修路径",RepairMethod),
                                              new SqlParameter("@发动机型号",engineType),
                                              new SqlParameter("@返修上线点",OpName)

                                      };
                // The bool from DataAccess becomes "True" or "False", so a normal reply never
                // equals the "0" sent on exception.
                string strReturn = Convert.ToString(DataAccess.ExecuteStoredProcedure(strProName, ref sqlParameter));

                return strReturn;
            }
            catch (Exception)
            {
                return "0";
            }



        }

        #endregion
        //根据发动机编号查发动机型号
        public static bool GetEngineID_Select(string engineID, string opName, out DataTable dt)
        {
            // dt stays null unless the call succeeds and returns at least one table; only
            // Tables[0] is passed out.
            dt = null;

            DataSet myDataSet;
            bool bSelect;
            string proName = "电子看板_发动机号_线首工位_查询_根据发动机号";
            SqlParameter[] sqlParameter ={
                                              new SqlParameter("@发动机号",engineID),
                                              new SqlParameter("@工位号",opName)
                                      };

            bSelect = DataAccess.ExecuteStoredProcedure(proName, ref sqlParameter, out myDataSet);

            if (bSelect)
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




        //显示质量数据 按钮颜色显示判断
        private string QualityDataButton_bgColor_Select_energineSelect()
        {
            string strReturn = "";

            try
            {
                DataTable dataTableReturn = null;
                string energineID = System.Web.HttpContext.Current.Request["energineID"];
                string opName = System.Web.HttpContext.Current.Request["value"];

                // The bool result is ignored; whether the table is null decides what follows.
                QualityDataButton_bgColor_Select(opName, energineID, out dataTableReturn);

                if (dataTableReturn != null)
                {
                    if (!(dataTableReturn.Rows.Count < 0))
                    {
                        // The reply is the markup returned by bizFacade.Buttons.Createbuttons; it
                        // stays empty if the table is null or anything throws.
                        strReturn = bizFacade.Buttons.Createbuttons(dataTableReturn);
                    }
                }
            }

            catch (Exception)
            {


            }
            return strReturn;
        }


        //显示质量数据 按钮颜色显示判断
        public static bool QualityDataButton_bgColor_Select(string opname, string energineID, out DataTable dt)
        {
            // The station and engine number go to the stored procedure; the table comes straight
            // from DataAccess's out parameter.
            string strSelect = "显示测量数据_工位号_根据发动机型号_查询";
            SqlParameter[] sqlParameter ={
                                              new SqlParameter("@工位号",opname),
                                              new SqlParameter("@发动机号",energineID),
                                      };
            return DataAccess.ExecuteStoredProcedure(strSelect, ref sqlParameter, out dt);
        }





        //QualityData 通过发动机ID获取相关所有数据
        private string QualityDataSelectByEnergineID()
        {
            string strReturn = "";
            try
            {
                DataTable dataTableReturn = null;

                // Unlike the other handlers, "value" carries the engine number here and the
                // station comes from "opname".
                string energine = System.Web.HttpContext.Current.Request["value"];
                string opName = System.Web.HttpContext.Current.Request["opname"];
                QualityDataSelect(opName, energine, out dataTableReturn);
                if (dataTableReturn != null)
                {
                    // The table is serialised by JsonHelper; the reply stays empty when no table
                    // comes back or an exception is caught.
                    strReturn = JsonHelper.CreateJsonParameters(dataTableReturn);
                }

            }
            catch (Exception)
            {


            }
            return strReturn;
        }

        //QualityData 通过发动机ID获取相关所有数据
        public static bool QualityDataSelect(string opname, string energineID, out DataTable dt)
        {
            string strSelect = "显示测量数据_根据_工位号_发动机型号_查询";
            SqlParameter[] sqlParameter ={
                                              new SqlParameter("@工位号",opname),
                                              new SqlParameter("@发动机号",energineID),
                                      };
            return DataAccess.ExecuteStoredProcedure(strSelect, ref sqlParameter, out dt);
        }




        //返修工位按钮查询
        public static void RepairBtnDataSelect(string OpName, out string BtnData, out int RouteNum)
        {
            // These defaults are what the caller gets when the query returns no table or no rows:
            // an empty station list and zero routes.
            BtnData = "";
            RouteNum = 0;

            DataTable dt;
            string strSelect = "返修上线_返修工位_返修上线点及返修路径_基础配置_查询";
            SqlParameter[] sqlParameter ={
                                              new SqlParameter("@工位号",OpName)

                                      };
            DataAccess.ExecuteStoredProcedure(strSelect, ref sqlParameter, out dt);

            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    // Only the first row is read; the station list is one '^'-separated string in
                    // that row.
                    BtnData = dt.Rows[0]["待返修工位"].ToString();
                    RouteNum = Convert.ToInt32(dt.Rows[0]["返修路径数目"]);
                }
            }


        }

        public static bool selectRepairData(string OpName, out DataTable dt)
        {
            string strSelect = "返修上线_返修工位及返修路径_最近数据_查询";
            SqlParameter[] sqlParameter ={
                                               new SqlParameter("@返修上线点",OpName)
                                               
                                           };
            // The result depends only on whether the returned table has rows: true for one or
            // more, false for none.
            DataAccess.ExecuteStoredProcedure(strSelect, ref sqlParameter, out dt);
            if (dt.Rows.Count > 0)
            {
                return true;
            }
            return false;
        }
        //是否工作判断
        public static bool selectRepairStrSelect(string OpName, string selectID, out DataTable dt)
        {
            string strSelect = "返修上线_返修工位及返修路径_是否工作判断";
            SqlParameter[] sqlParameter ={
                                               new SqlParameter("@返修上线点",OpName) ,
                                               new SqlParameter("@发动机号",selectID)
                                               
                                           };
            // True when at least one row matches the station and engine; CreateRepairUpLine then
            // reads the status column of row 0.
            DataAccess.ExecuteStoredProcedure(strSelect, ref sqlParameter, out dt);
            if (dt.Rows.Count > 0)
            {
                return true;
            }
            return false;
        }
    }
}
