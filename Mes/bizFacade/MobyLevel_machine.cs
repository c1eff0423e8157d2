/*
 * Builds the HTML for the machine ANDON section. The section holds an icon, a horizontally
 * scrolled two-row table of alarm buttons between << and >> buttons, and call and reset images.
 * CreateAndo_Machine writes the opening wrappers, inserts the table from CreatAndo_machine_table
 * and closes the wrappers. The table method runs its own ando_matertial.andoListSelect query and
 * lays out rows by count and color code. The ids and onclick function names are plain strings, and
 * the page's script must match them.
 */
using System;
using System.Linq;
using System.Text;
using System.Web;
using System.Data;
using System.Data.SqlClient;
namespace bizFacade
{
    public class ando_machine
    {
        #region 编辑ando_machine分类界面
        /// <summary>
        /// Returns the whole section as one string. Each opening div below is matched by a closing
        /// tag in the second Append, so the two literals must be edited together.
        /// </summary>
        public static string CreateAndo_Machine(string opname,string AndoTypeCode)
        {
            DataTable dt;
            ando_matertial.andoListSelect(opname, AndoTypeCode, out dt);

            //根据数量开始创造表格
            StringBuilder loginHtml = new StringBuilder();
            //最外层
            loginHtml.Append(
                            "<div id=\"div_ando_third_main\" class=\"div_ando_third_main\">" +
                                //   内层
                                "<div id=\"div_ando_third\" class=\"div_ando_third\">" +
                                    "<div style=\"width:96%;height:82%;margin-left:10px;margin-top:12px;\">" +
                                        "<div style=\"width:8%;height:100%;float:left;\">" +
                                            "<img alt=\"loading....\" src=\"../images/ando_machine.png\" width=\"92%\" height=\"100%\" />" +
                                        "</div>" +
                                        "<div style=\"width:70%;height:100%;float:left;\">" +
                                            "<div style=\"width:10%;height:100%;float:left;\">" +
                                                    "<input type=\"button\" style=\"width:100%;height:100%;text-align:center;font-size:30px;\" value=\"<<\" onclick=\"machine_RightMove()\" />" +
                                            "</div>" +
                                            "<div style=\"width:80%;height:100%;float:left;\">" +
                                              "<div style=\"width:100%;height:100%; overflow:hidden;position:relative;\">" +
                                                "<div id=\"div_machine_Scroll\" style=\"width:100%;height:100%; position:relative;\">");

            //开始制作中间表
            string table_str =  CreatAndo_machine_table( opname, AndoTypeCode);//字符串形式返回表格内容

            // The table goes inside div_machine_Scroll, whose parent has overflow hidden and
            // relative position, so only the part of a wide table that fits the 80% column shows.
            loginHtml.Append(table_str);

            // The first three closing tags end div_machine_Scroll, its overflow wrapper and the
            // 80% column. The one after the >> button ends the 70% block, and the last three end
            // the 96% row, div_ando_third and div_ando_third_main.
            loginHtml.Append(
                // 第一个div
                                           "</div>" +
                                          "</div>" +
                                        "</div>" +
                    // 第一个div
                                        "<div style=\"width:10%;height:100%;float:left;\">" +
                                            "<input type=\"button\" style=\"width:100%;height:100%;text-align:center;font-size:30px;\" value=\">>\"  onclick=\"machine_leftMove()\" />" +
                                        "</div>" +
                                    "</div>" +
                    // 第二个div
                                    "<div style=\"width:22%;height:100%;float:left;\">" +
                                        "<div style=\"width: 100%; height: 100%; margin: 30px 0px 0px -5px;\">" +
                                            "<table style=\"width: 100%;\">" +
                                                "<tr>" +
                                                    "<td align=\"left\">" +
                                                        "<img onclick=\"andon_machine_call_down('m_machine_call')\" alt=\"loading...\"  id='m_machine_call' src=\"../images/call.png\" style=\"width: 100px; height: 80px\"/>" +
                                                    "</td>" +
                                                    "<td align=\"right\">" +
                                                        "<img onclick=\"andon_machine_reset_down('m_machine_reset')\" alt=\"loading...\"  id='m_machine_reset' src=\"../images/reset.png\" style=\"width: 100px;height: 80px\" />" +
                                                    "</td>" +
                                                "</tr>" +
                                                "<tr>" +
                                                    "<td style=\"padding-top: 20px\" align=\"center\">" +
                                                        "<label style=\"padding-top: 20px;font-size:18px;\">呼 叫</label>" +
                                                    "</td>" +
                                                    "<td style=\"padding-top: 20px\" align=\"center\">" +
                                                        "<label style=\"padding-top: 20px;font-size:18px;\">复 位</label>" +
                                                    "</td>" +
                                                "</tr>" +
                                            "</table>" +
                                        "</div>" +
                                    "</div>" +
                    // 第二个div
                                "</div>" +
                            "</div>" +
                    // 最外层
                      "</div>"
                );

            return loginHtml.ToString();

        }
        #endregion

        #region  机器 制作中间表   （带查询） 验证数据输出
        /// <summary>
        /// Splits the alarm rows into a two-row HTML table. The first row gets ceil(n/2) cells and
        /// the second gets the rest, each cell 145px wide.
        /// </summary>
        public static string CreatAndo_machine_table(string opname, string AndoTypeCode)
        {
            DataTable dt;
            ando_matertial.andoListSelect(opname, AndoTypeCode, out dt);

            StringBuilder loginHtml = new StringBuilder();

            //根据物料报警来制作表格
            int rowCount = dt.Rows.Count;//获得整个表有多少条内容
            //下列语句代表表格的长度，145像素一列
            int matertialcountjishu = rowCount / 2 + rowCount % 2;
            // Width example: 5 rows give 5/2 + 5%2 = 3 columns, so 435px; 4 rows give 2 columns,
            // so 290px.
            int matertialcounjishu = 145 * matertialcountjishu;

            // With no rows the width would be 0px, so it is set to 10px instead and the table
            // keeps a positive width.
            if (matertialcounjishu == 0)
            {
                matertialcounjishu = 10;
            }

            string ando_table_width = Convert.ToString(matertialcounjishu) + "px";
            //根据物料报警来制作表格

            loginHtml.Append(
                                    "<table id=\"table_machine_Scroll\" style=\"width:" + ando_table_width + ";height:100%;left:0px;\">" +
                                        "<tr>");
            //前部分
            for (int c = 0; c < matertialcountjishu; c++)
            {
                // The first row takes data rows 0 to k-1, where k is the column count.
                loginHtml.Append(
                                            "<td style=\"height:50%;width:145px;\">");
                // The id and label come from data. Attribute encoding keeps a quote or ampersand
                // in the data from ending or altering the attribute value.
                string id = HttpUtility.HtmlAttributeEncode("button_ando_machine_" + dt.Rows[c]["编号"].ToString());
                string value = HttpUtility.HtmlAttributeEncode(dt.Rows[c]["编号描述2"].ToString());
                string color = dt.Rows[c]["颜色代码"].ToString();

                // Color code 0 gives the default look, 1 pink and 2 yellow. Any other code leaves
                // the cell with no button.
                if (color == "0")
                {
                    // Inside an inline onclick, id resolves to the button's own id property, so
                    // andon_machine receives strings like button_ando_machine_ followed by the 编号
                    // value.
                    loginHtml.Append(
                                                "<input type=\"button\" onclick=\"andon_machine(id)\" id=\"" + id + "\" value=\"" + value + "\" style=\"width: 140px; height:100%;\"/>");
                }
                if (color == "1")
                {
                    loginHtml.Append(
                                                "<input type=\"button\" onclick=\"andon_machine(id)\" id=\"" + id + "\" value=\"" + value + "\" style=\"width: 140px; height:100%;background-color:pink;\"/>");
                }
                if (color == "2")
                {
                    loginHtml.Append(
                                                "<input type=\"button\" onclick=\"andon_machine(id)\" id=\"" + id + "\" value=\"" + value + "\" style=\"width: 140px; height:100%;background-color:yellow;\"/>");

                }
                loginHtml.Append(
                                            "</td>");

            }
            // This closes the first row and opens the second.
            loginHtml.Append(
                                        "</tr>" +
                                        "<tr>");
            //后部分
            for (int c = matertialcountjishu; c < rowCount; c++)
            {
                // The second row takes data rows k to n-1, so for odd n it has one fewer cell than
                // the first.
                loginHtml.Append(
                                            "<td style=\"height:50%;width:145px;\">");
                string id = HttpUtility.HtmlAttributeEncode("button_ando_machine_" + dt.Rows[c]["编号"].ToString());
                string value = HttpUtility.HtmlAttributeEncode(dt.Rows[c]["编号描述2"].ToString());
                string color = dt.Rows[c]["颜色代码"].ToString();

                if (color == "0")
                {
                    loginHtml.Append(
                                                "<input type=\"button\" onclick=\"andon_machine(id)\" id=\"" + id + "\" value=\"" + value + "\" style=\"width: 140px; height:100%;\"/>");
                }
                if (color == "1")
                {
                    loginHtml.Append(
                                                "<input type=\"button\" onclick=\"andon_machine(id)\" id=\"" + id + "\" value=\"" + value + "\" style=\"width: 140px; height:100%;background-color:pink;\"/>");
                }
                if (color == "2")
                {
                    loginHtml.Append(
                                                "<input type=\"button\" onclick=\"andon_machine(id)\" id=\"" + id + "\" value=\"" + value + "\" style=\"width: 140px; height:100%;background-color:yellow;\"/>");

                }
                loginHtml.Append(
                                            "</td>");
            }
            //如果是奇数，还有添加一个空Td防止散架
            if (rowCount % 2 > 0 && rowCount > 0)
            {
                // For 5 rows, the first row has 3 cells and the second has 2 plus this empty cell,
                // so both rows span 3 columns.
                loginHtml.Append(
                                            "<td style=\"height:50%\">" +
                                            "</td>"
                                            );
            }
            loginHtml.Append(
                        "</tr>" +
                        "</table>"
                        );
            // The returned string is only the table; CreateAndo_Machine wraps it.
            return loginHtml.ToString();
        }
        #endregion
    }
}
