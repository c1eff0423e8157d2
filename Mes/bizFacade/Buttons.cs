/*
 * Turns DataTable rows into HTML strings of clickable buttons that the caller places into a web
 * page. Three methods make one button per data row, keyed and labelled by 工位号, coloured by 合格标志,
 * and wrapped into table rows of four or five cells. One method puts every row's button on a
 * single table line and takes the id, style, onclick script and 零件名称 text straight from the data.
 * A null table or one with no rows yields an empty string, so the caller gets no table markup at
 * all in that case.
 */
using System.Data;
using System.Text;


namespace bizFacade
{
    public class Buttons
    {
        /// <summary>
        /// 根据DataTable返回一个html页面中的按钮html串
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static string Createbuttons(DataTable dt)
        {
            // Output is built in order: the opening table and first row, one cell per data row,
            // then the closing tags. The loop needs the columns 工位号 and 合格标志, and the DataRow
            // indexer throws if either is missing.
            StringBuilder sb = new StringBuilder();
            // Both checks must pass before any tag is written, so null or zero rows return an
            // empty string rather than an empty table.
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    sb.Append("<table style=\"width:100%;height:100%\"><tr>");
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        //获得每个按钮的id和值,每个按钮将工位号做为id和button的值
                        string idString = "button_OPs" + dt.Rows[i]["工位号"].ToString();
                        string typeTemp = "button";
                        string styleTemp = "height:98%;width:98%;font-family:微软雅黑;font-size:15px;border-color: #99CCFF";
                        string tabWidthHeight = "width:20%; height:35px";
                        // The station number is both the button label and the suffix of its id.
                        // For example, a 工位号 of OP10 gives the id button_OPsOP10 and the value
                        // OP10.
                        string valueTemp = dt.Rows[i]["工位号"].ToString();
                        // Inside an inline onclick handler the browser resolves value to the
                        // clicked element's value property, so the handler receives the station
                        // number.
                        string onclickTemp = "QualityDataSelect(value)";
                        // Grey is the default. Only the exact, case-sensitive strings NOK and OK
                        // switch it to red or green. Anything else stays grey, including a DBNull
                        // cell, whose ToString is empty.
                        string BackgroundColor = "background-color: #CCCCCC";
                        //水平格 排满换行，需要判断无法自适应
                        if (dt.Rows[i]["合格标志"].ToString() == "NOK")
                        {
                            BackgroundColor = "background-color: red";
                        }
                        else if (dt.Rows[i]["合格标志"].ToString() == "OK")
                        {
                            BackgroundColor = "background-color: green";
                        }
                        else
                        {
                            BackgroundColor = "background-color: #CCCCCC";
                        }
                        // Four cells per row: after indexes 3, 7, 11 and so on, the row is closed
                        // and a new one opened. With 6 data rows, cells 0-3 fill the first row,
                        // cells 4 and 5 the second, and the final tags close that second row. Each
                        // cell is 20% wide, so a full row spans 80%.
                        if (i % 4 == 3)
                        {
                            sb.Append("<td style=\"" + tabWidthHeight + "\"><input id=\"" + idString + "\" type=\"" + typeTemp + "\" style=\"" + styleTemp + ";" + BackgroundColor + "\" value=\"" + valueTemp + "\" onclick=\"" + onclickTemp + "\" /></td>");
                            sb.Append("</tr>\r\n<tr>");
                        }
                        else
                        {
                            sb.Append("<td style=\"" + tabWidthHeight + "\"><input id=\"" + idString + "\" type=\"" + typeTemp + "\" style=\"" + styleTemp + ";" + BackgroundColor + "\" value=\"" + valueTemp + "\" onclick=\"" + onclickTemp + "\" /></td>");
                        }
                    }
                    // Closes whichever row is still open, full or partial, and then the table.
                    sb.Append("</tr></table>");
                }
            }

            return sb.ToString();
        }

        public static string CreateNewbuttons(DataTable dt)
        {
            // Reads the same columns and uses the same colour rule as Createbuttons, but with
            // narrower cells of 15% by 30px.
            StringBuilder sb = new StringBuilder();
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    sb.Append("<table style=\"width:100%;height:100%\"><tr>");
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        //获得每个按钮的id和值,每个按钮将工位号做为id和button的值
                        string idString = "button_OPs" + dt.Rows[i]["工位号"].ToString();
                        string typeTemp = "button";
                        string styleTemp = "height:98%;width:98%;font-family:微软雅黑;font-size:15px;border-color: #99CCFF";
                        string tabWidthHeight = "width:15%; height:30px";
                        string valueTemp = dt.Rows[i]["工位号"].ToString();
                        string onclickTemp = "QualityDataSelect(value)";
                        string BackgroundColor = "background-color: #CCCCCC";
                        //水平格 排满换行，需要判断无法自适应
                        if (dt.Rows[i]["合格标志"].ToString() == "NOK")
                        {
                            BackgroundColor = "background-color: red";
                        }
                        else if (dt.Rows[i]["合格标志"].ToString() == "OK")
                        {
                            BackgroundColor = "background-color: green";
                        }
                        else
                        {
                            BackgroundColor = "background-color: #CCCCCC";
                        }
                        // Five cells per row: i % 5 == 4 closes the row after indexes 4, 9, 14 and
                        // so on. With 7 rows, the first line holds buttons 0-4 and the second
                        // holds 5 and 6.
                        if (i % 5 == 4)
                        {
                            sb.Append("<td style=\"" + tabWidthHeight + "\"><input id=\"" + idString + "\" type=\"" + typeTemp + "\" style=\"" + styleTemp + ";" + BackgroundColor + "\" value=\"" + valueTemp + "\" onclick=\"" + onclickTemp + "\" /></td>");
                            sb.Append("</tr>\r\n<tr>");
                        }
                        else
                        {
                            sb.Append("<td style=\"" + tabWidthHeight + "\"><input id=\"" + idString + "\" type=\"" + typeTemp + "\" style=\"" + styleTemp + ";" + BackgroundColor + "\" value=\"" + valueTemp + "\" onclick=\"" + onclickTemp + "\" /></td>");
                        }
                    }
                    sb.Append("</tr></table>");
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// 根据DataTable返回一个html页面中的按钮html串
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static string CreateMaterialsButtons(DataTable dt)
        {
            // The markup pieces come from the data itself. Each row supplies the button id, style
            // and onclick script, and its 零件名称 text is used both as the value and as the visible
            // label.
            StringBuilder sb = new StringBuilder();
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    // Every button goes into one table row of fixed 1000px width and 150px height.
                    // Nothing here wraps the buttons by count.
                    sb.Append("<table style=\"width: 1000px\" ><tr style=\"height: 150px\">");
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // These direct string casts require each cell to hold a string. A DBNull
                        // or non-string cell throws InvalidCastException instead of producing
                        // empty text.
                        string id = (string)dt.Rows[i]["id"];
                        string type = (string)dt.Rows[i]["type"];
                        string style = (string)dt.Rows[i]["style"];
                        string TagName = (string)dt.Rows[i]["零件名称"];
                        string onclick = (string)dt.Rows[i]["onclick"];

                        // backgroundColor stays empty, so the emitted style is the row's own style
                        // followed by a lone semicolon.
                        string backgroundColor = "";
                        sb.Append("<td><button id=\"" + id + "\"  onclick=\"" + onclick + "\" value=\"" + TagName + "\" style=\"" + style + ";"+ backgroundColor + "\"><font size=\"5px\"> " + TagName + "  </font></button></td>");
                    }
                    sb.Append("</tr></table>");
                }
            }

            return sb.ToString();
        }


        /// <summary>
        /// 根据DataTable返回一个html页面中的按钮html串
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static string Createbuttons_alert(DataTable dt)
        {
            // Uses the same four-per-row layout and OK/NOK colouring as Createbuttons. Here the
            // button height is a fixed 40px, and the cells have no padding or spacing.
            StringBuilder sb = new StringBuilder();
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    sb.Append("<table style=\"width:100%;\" cellpadding='0' cellspacing='0'><tr>");
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        //获得每个按钮的id和值,每个按钮将工位号做为id和button的值
                        string idString = "button_OPs" + dt.Rows[i]["工位号"].ToString();
                        string typeTemp = "button";
                        string styleTemp = "height:40px;line-height:35px;width:98%;font-family:'微软雅黑';font-size:15px;border-color:#99CCFF";
                        string tabWidthHeight = "width:20%; height:35px";
                        string valueTemp = dt.Rows[i]["工位号"].ToString();
                        // Clicks go to QualityDataSelect_alert instead of QualityDataSelect, still
                        // passing the station number through the element's value.
                        string onclickTemp = "QualityDataSelect_alert(value)";
                        string BackgroundColor = "background-color: #CCCCCC";
                        //水平格 排满换行，需要判断无法自适应
                        if (dt.Rows[i]["合格标志"].ToString() == "NOK")
                        {
                            BackgroundColor = "background-color: red";
                        }
                        else if (dt.Rows[i]["合格标志"].ToString() == "OK")
                        {
                            BackgroundColor = "background-color: green";
                        }
                        else
                        {
                            BackgroundColor = "background-color: #CCCCCC";
                        }
                        // Same four-cell wrap as above: indexes 3, 7, 11 and so on close their
                        // row.
                        if (i % 4 == 3)
                        {
                            sb.Append("<td style=\"" + tabWidthHeight + "\"><input id=\"" + idString + "\" type=\"" + typeTemp + "\" style=\"" + styleTemp + ";" + BackgroundColor + "\" value=\"" + valueTemp + "\" onclick=\"" + onclickTemp + "\" /></td>");
                            sb.Append("</tr>\r\n<tr>");
                        }
                        else
                        {
                            sb.Append("<td style=\"" + tabWidthHeight + "\"><input id=\"" + idString + "\" type=\"" + typeTemp + "\" style=\"" + styleTemp + ";" + BackgroundColor + "\" value=\"" + valueTemp + "\" onclick=\"" + onclickTemp + "\" /></td>");
                        }
                    }
                    sb.Append("</tr></table>");
                }
            }

            // Returns an empty string when dt is null or has no rows.
            return sb.ToString();
        }
    }
}
