/*
 * Builds the HTML for a quality panel with three regions. On the left is an image button, in the
 * middle a clipped strip of custom buttons between two arrow buttons, and on the right call and
 * reset image buttons with captions. CreateAndo_quality writes the nested div layout and embeds
 * the string returned by CreatAndo_quality_table. That method fetches rows through
 * ando_matertial.andoListSelect with the same station and type code and lays them out in two table
 * rows. Every click calls a page script by name, so those script names and the element ids must
 * match the page.
 */
#region

using System;
using System.Text;
using System.Data;
using bizFacade;

#endregion

namespace bizFacade
{
    public class ando_quality
    {
        public static string CreateAndo_quality(string opname, string AndoTypeCode)
        {
            DataTable dt;
            // 查询需要获取的按钮属性信息
            ando_matertial.andoListSelect(opname, AndoTypeCode, out dt);
            // Each region opens its divs in nesting order and closes them at its end, except the
            // three outermost, which close in the final append. Adding a div anywhere needs a
            // matching close in the same region.
            StringBuilder sbMain = new StringBuilder();
            // 按钮 画布区域
            sbMain.Append("<div id=\"div_ando_second_main\" class=\"div_ando_second_main\">");
            //最外层的大框
            sbMain.Append("<div id=\"div_ando_second\" class=\"div_ando_second\">");
            //按钮图片 左右按钮 其他按钮 区域
            sbMain.Append("<div style=\"width:96%;height:92%;margin-left:10px;margin-top:10px;\">");
            //第一步：按钮图片区域
            sbMain.Append("<div style=\"width:8%;height:100%;float:left;\">");
            // Clicking the image runs btn_Manual_QualityDataFTT on the page.
            sbMain.Append("<img alt=\"loading....\" src=\"../images/ando_quality.png\" width=\"92%\" height=\"100%\" onclick=\"btn_Manual_QualityDataFTT()\"  />");
            sbMain.Append("</div>");
            //第二步：左右按钮 和 其他按钮 区域
            sbMain.Append("<div style=\"width:70%;height:100%;float:left;\">");

            // 第一个左右按钮
            sbMain.Append("<div style=\"width:10%;height:100%;float:left;\">");
            // The middle region splits 10% / 80% / 10%. The << button runs quality_RightMove and
            // the >> button runs qualty_leftMove, using the names as the page defines them.
            sbMain.Append("<input type=\"button\" style=\"width:100%;height:100%;text-align:center;font-size:30px;\" value=\"<<\" onclick=\"quality_RightMove()\" />");
            sbMain.Append("</div>");
            sbMain.Append("<div style=\"width:80%;height:100%;float:left;\">");
            // 其他的自定义按钮
            sbMain.Append("<div style=\"width:100%;height:100%; overflow:hidden;position:relative;\">");
            // The outer div hides overflow and the inner div_quality_Scroll holds the button
            // table. When the table is wider than the 80% slot, only part of it shows.
            sbMain.Append("<div id=\"div_quality_Scroll\" style=\"width:100%;height:100%; position:relative;\">");
            //自定义按钮
            String buttonCilene2 = CreatAndo_quality_table(opname, AndoTypeCode);
            // The table string is inserted as returned, between the closing tags of the scroll
            // divs.
            sbMain.Append(buttonCilene2);
            sbMain.Append("</div>");
            sbMain.Append("</div>");
            sbMain.Append("</div>");
            // 第二个左右按钮
            sbMain.Append("<div style=\"width:10%;height:100%;float:left;\">");
            sbMain.Append("<input type=\"button\" style=\"width:100%;height:100%;text-align:center;font-size:30px;\" value=\">>\"  onclick=\"qualty_leftMove()\" />");
            sbMain.Append("</div>");

            sbMain.Append("</div>");

            //质量按钮 呼叫复位区域
            sbMain.Append("<div style=\"width:22%;height:100%;float:left;\">");
            // 垂直布局 
            sbMain.Append("<div style=\"width: 100%; height: 100%; margin: 30px 0px 0px -5px;\">");
            //呼叫复位按钮
            sbMain.Append("<table style=\"width: 100%;\">");
            // The call and reset images sit side by side in the first table row, with their
            // captions below in the second. Each image passes its own element id to its handler.
            sbMain.Append("<tr>");
            //呼叫按钮
            sbMain.Append("<td align=\"left\">");
            sbMain.Append("<img onclick=\"andon_quality_call_down('m_quality_call')\" alt=\"loading...\"  id='m_quality_call' src=\"../images/call.png\" style=\"width: 100px; height: 80px\"/>");
            sbMain.Append("</td>");
            //复位按钮
            sbMain.Append("<td align=\"right\">");
            sbMain.Append("<img onclick=\"andon_quality_reset_down('m_quality_reset')\" alt=\"loading...\"  id='m_quality_reset' src=\"../images/reset.png\" style=\"width: 100px;height: 80px\" />");
            sbMain.Append("</td>");
            sbMain.Append("</tr>");
            //呼叫复位文字
            sbMain.Append("<tr>");
            //呼叫
            sbMain.Append("<td style=\"padding-top: 20px\" align=\"center\">");
            sbMain.Append("<label style=\"padding-top: 20px;font-size:18px;\">呼 叫</label>");
            sbMain.Append("</td>");
            //复位
            sbMain.Append("<td style=\"padding-top: 20px\" align=\"center\">");
            sbMain.Append("<label style=\"padding-top: 20px;font-size:18px;\">复 位</label>");
            sbMain.Append("</td>");
            sbMain.Append("</tr>");
            sbMain.Append("</table>");
            sbMain.Append("</div>");
            sbMain.Append("</div>");

            // Closes the inner area, div_ando_second and div_ando_second_main, which were opened
            // at the top.
            sbMain.Append("</div></div></div>");
            return sbMain.ToString();
        }

        // 创建 自定义 table 布局
        public static string CreatAndo_quality_table(string opname, string AndoTypeCode)
        {
            DataTable dt;
            // 查询需要获取的按钮属性信息
            ando_matertial.andoListSelect(opname, AndoTypeCode, out dt);
            StringBuilder sb = new StringBuilder();

            //本次循环中总共需要多少列
            int ColCount = 0;
            // dt must be non-null after the query, because Rows is read without a check. ColCount
            // is the number of buttons to place, not a count of table columns.
            ColCount = dt.Rows.Count;
            //本次循环中需要控制Td的数量
            int tdCount = 0;
            // tdCount is half the buttons rounded up, which is the number of cells in the top row.
            // With 5 buttons: 5/2 + 5%2 = 2 + 1 = 3 on top, leaving 2 for the bottom.
            tdCount = ((ColCount / 2) + (ColCount % 2));
            //本次循环中需要动态变化的width宽度
            int widTh = 145 * tdCount; //当内容较少时 最小width为10像素
            // Each column is 145px, so 3 columns give a 435px table. With no rows the width would
            // be 0, so it is raised to 10px.
            if (widTh == 0)
            {
                widTh = 10;
            }
            //本次循环中表示td的width的变化值
            string tdWidTh = Convert.ToString(widTh) + "px";
            //本次循环中的动态table布局
            sb.Append("<table id=\"table_quality_Scroll\" style=\"width:" + tdWidTh + ";height:100%;left:0px;\">");
            sb.Append("<tr>");
            //上行
            for (int i = 0; i < tdCount; i++)
            {
                sb.Append("<td style=\"height:50%;width:145px;\">");
                // Id and label are HTML-encoded before going into attributes. The id is
                // button_ando_quality_ followed by 编号, and the inline andon_quality(id) receives
                // the element's own id.
                string andid = System.Net.WebUtility.HtmlEncode("button_ando_quality_" + dt.Rows[i]["编号"]);     // id = button_ando_quality_编号
                string andname = System.Net.WebUtility.HtmlEncode(dt.Rows[i]["编号描述2"].ToString());        // 按钮名称
                string andOpen = dt.Rows[i]["颜色代码"].ToString();      //颜色代码

                // A 颜色代码 of 0 gives the default colour, 1 gives pink and 2 gives yellow. Any other
                // value leaves the cell empty, with no button.
                if (andOpen == "0")
                {
                    sb.Append("<input type=\"button\" onclick=\"andon_quality(id)\" id=\"" + andid + "\" value=\"" + andname + "\" style=\"width: 140px; height:100%;\"/>");
                }
                if (andOpen == "1")
                {
                    sb.Append("<input type=\"button\" onclick=\"andon_quality(id)\" id=\"" + andid + "\" value=\"" + andname + "\" style=\"width: 140px; height:100%;background-color:pink;\"/>");
                }
                if (andOpen == "2")
                {
                    sb.Append("<input type=\"button\" onclick=\"andon_quality(id)\" id=\"" + andid + "\" value=\"" + andname + "\" style=\"width: 140px; height:100%;background-color:yellow;\"/>");
                }
                sb.Append("</td>");
            }

            sb.Append("</tr>");
            sb.Append("<tr>");
            //下行
            for (int i = tdCount; i < ColCount; i++)
            {
                // The bottom row takes the remaining rows, from index tdCount to the end; for 5
                // buttons, that is indexes 3 and 4.
                sb.Append("<td style=\"height:50%;width:145px;\">");
                string andid = System.Net.WebUtility.HtmlEncode("button_ando_quality_" + dt.Rows[i]["编号"]);     // id = button_ando_quality_编号
                string andname = System.Net.WebUtility.HtmlEncode(dt.Rows[i]["编号描述2"].ToString());        // 按钮名称
                string andOpen = dt.Rows[i]["颜色代码"].ToString();      //颜色代码

                if (andOpen == "0")
                {
                    sb.Append("<input type=\"button\" onclick=\"andon_quality(id)\" id=\"" + andid + "\" value=\"" + andname + "\" style=\"width: 140px; height:100%;\"/>");
                }
                if (andOpen == "1")
                {
                    sb.Append("<input type=\"button\" onclick=\"andon_quality(id)\" id=\"" + andid + "\" value=\"" + andname + "\" style=\"width: 140px; height:100%;background-color:pink;\"/>");
                }
                if (andOpen == "2")
                {
                    sb.Append("<input type=\"button\" onclick=\"andon_quality(id)\" id=\"" + andid + "\" value=\"" + andname + "\" style=\"width: 140px; height:100%;background-color:yellow;\"/>");
                }
                sb.Append("</td>");
            }

            //补充
            if (ColCount % 2 > 0 && ColCount > 0)
            {
                // With an odd count the bottom row is one cell short, so one empty cell is added.
                // For 5 buttons, the bottom row gets 2 buttons plus this filler, matching the 3 on
                // top.
                sb.Append("<td style=\"height:50%\">");
                sb.Append("</td>");
            }
            sb.Append("</tr>");
            sb.Append("</table>");


            return sb.ToString();
        }


    }
}
