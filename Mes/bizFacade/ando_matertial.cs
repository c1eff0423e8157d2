/*
 * Wraps three ANDON stored procedures and renders the HTML for a material-call panel. The query
 * procedure "ANDON_类型_编号_查询" takes a station and a type code and returns the rows behind the
 * panel's buttons. The "呼叫" procedure records a call and the "解除" procedure releases one; each has
 * one variant that returns only a success flag and one that also returns the first result table.
 * All database work goes through DataAccess.ExecuteStoredProcedure. CreateAndo_Material builds the
 * outer panel and calls CreatAndo_Material_table, which runs the query itself and lays the rows
 * out as a two-row grid of buttons.
 */
namespace bizFacade
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Text;
    using DataLinkMesWork;

    public class ando_matertial
    {
        /// <summary>
        /// Runs the query procedure with the type code and station. Returns true only when the call
        /// succeeds and yields at least one table, and tb then holds the first table. In every
        /// other case it returns false and tb stays null.
        /// </summary>
        public static bool andoListSelect(string opname, string andoTypeCode, out DataTable tb)
        {
            string name = "ANDON_类型_编号_查询";
            tb = null;
            DataSet ds = new DataSet();
            string exInfo = "";
            SqlParameter[] paramters = new SqlParameter[] { new SqlParameter("@安东类型代码", andoTypeCode), new SqlParameter("@工位号", opname) };
            bool okflag = DataAccess.ExecuteStoredProcedure(name, ref paramters, out ds);
            if (okflag)
            {
                // A successful call can still return no result set; that case is reported as
                // false.
                if (ds.Tables.Count > 0)
                {
                    tb = ds.Tables[0];
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Calls the same release procedure as AndoMaterialReset, but through the DataSet overload,
        /// so whatever the procedure selects first comes back in tb. True needs both a successful
        /// call and at least one table.
        /// </summary>
        public static bool AndoMaterialResetOutTable(string opname, string number, string andoTypeCode, string andoListCode, string callInfo, out DataTable tb)
        {
            string name = "ANDON_呼叫状态_解除";
            tb = null;
            DataSet ds = new DataSet();
            string exInfo = "";
            SqlParameter[] paramters = new SqlParameter[] { new SqlParameter("@工位号", opname), new SqlParameter("@编号", number), new SqlParameter("@安东类型代码", andoTypeCode), new SqlParameter("@安东明细代码", andoListCode), new SqlParameter("@解除内容", callInfo) };
            // Input is already the default Direction of a new SqlParameter, so all five values
            // only flow into the procedure.
            paramters[0].Direction = ParameterDirection.Input;
            paramters[1].Direction = ParameterDirection.Input;
            paramters[2].Direction = ParameterDirection.Input;
            paramters[3].Direction = ParameterDirection.Input;
            paramters[4].Direction = ParameterDirection.Input;
            bool okflag = DataAccess.ExecuteStoredProcedure(name, ref paramters, out ds);
            if (okflag)
            {
                if (ds.Tables.Count > 0)
                {
                    tb = ds.Tables[0];
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Release without reading any result set: the return value is simply the flag from the
        /// overload of ExecuteStoredProcedure that takes no DataSet.
        /// </summary>
        public static bool AndoMaterialReset(string opname, string number, string andoTypeCode, string andoListCode, string callInfo)
        {
            string name = "ANDON_呼叫状态_解除";
            string exInfo = "";
            SqlParameter[] paramters = new SqlParameter[] { new SqlParameter("@工位号", opname), new SqlParameter("@编号", number), new SqlParameter("@安东类型代码", andoTypeCode), new SqlParameter("@安东明细代码", andoListCode), new SqlParameter("@解除内容", callInfo) };
            paramters[0].Direction = ParameterDirection.Input;
            paramters[1].Direction = ParameterDirection.Input;
            paramters[2].Direction = ParameterDirection.Input;
            paramters[3].Direction = ParameterDirection.Input;
            paramters[4].Direction = ParameterDirection.Input;
            bool okflag = DataAccess.ExecuteStoredProcedure(name, ref paramters);
            if (okflag)
            {
                return true;
            }
            return false;
        }

        public static bool andoMaterialCall(string opname, string andoTypeCode, string andoListCode, string number, string callInfo, int callCount, string cardNumber, string noNumber)
        {
            string name = "ANDON_呼叫状态_呼叫";
            string exInfo = "";
            SqlParameter[] paramters = new SqlParameter[] { new SqlParameter("@工位号", opname), new SqlParameter("@安东类型代码", andoTypeCode), new SqlParameter("@安东明细代码", andoListCode), new SqlParameter("@编号", number), new SqlParameter("@呼叫内容", callInfo), new SqlParameter("@呼叫数量", callCount), new SqlParameter("@卡片条码", cardNumber), new SqlParameter("@不合格代码", noNumber) };
            paramters[0].Direction = ParameterDirection.Input;
            paramters[1].Direction = ParameterDirection.Input;
            paramters[2].Direction = ParameterDirection.Input;
            paramters[3].Direction = ParameterDirection.Input;
            paramters[4].Direction = ParameterDirection.Input;
            paramters[5].Direction = ParameterDirection.Input;
            paramters[6].Direction = ParameterDirection.Input;
            paramters[7].Direction = ParameterDirection.Input;
            bool okflag = DataAccess.ExecuteStoredProcedure(name, ref paramters);
            if (okflag)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Same call procedure and parameters as andoMaterialCall, but it also hands back the
        /// procedure's first result table. It returns false, with tb null, if the call fails or
        /// produces no table.
        /// </summary>
        public static bool andoMaterialCallOutTable(string opname, string andoTypeCode, string andoListCode, string number, string callInfo, int callCount, string cardNumber, string noNumber, out DataTable tb)
        {
            string name = "ANDON_呼叫状态_呼叫";
            tb = null;
            DataSet ds = new DataSet();
            string exInfo = "";
            SqlParameter[] paramters = new SqlParameter[] { new SqlParameter("@工位号", opname), new SqlParameter("@安东类型代码", andoTypeCode), new SqlParameter("@安东明细代码", andoListCode), new SqlParameter("@编号", number), new SqlParameter("@呼叫内容", callInfo), new SqlParameter("@呼叫数量", callCount), new SqlParameter("@卡片条码", cardNumber), new SqlParameter("@不合格代码", noNumber) };
            paramters[0].Direction = ParameterDirection.Input;
            paramters[1].Direction = ParameterDirection.Input;
            paramters[2].Direction = ParameterDirection.Input;
            paramters[3].Direction = ParameterDirection.Input;
            paramters[4].Direction = ParameterDirection.Input;
            paramters[5].Direction = ParameterDirection.Input;
            paramters[6].Direction = ParameterDirection.Input;
            paramters[7].Direction = ParameterDirection.Input;
            bool okflag = DataAccess.ExecuteStoredProcedure(name, ref paramters, out ds);
            if (okflag)
            {
                if (ds.Tables.Count > 0)
                {
                    tb = ds.Tables[0];
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Builds the whole panel as one HTML string: an 8% icon column, a 70% scroller with
        /// "&lt;&lt;" and "&gt;&gt;" buttons at 10% each around an 80% viewport, and a 22% column
        /// with the call and reset images. The button grid comes from CreatAndo_Material_table,
        /// which runs its own query.
        /// </summary>
        public static string CreateAndo_Material(string opname, string AndoTypeCode)
        {
            DataTable tb;
            andoListSelect(opname, AndoTypeCode, out tb);
            StringBuilder sb = new StringBuilder();
            sb.Append("<div id=\"div_ando_first_main\" class=\"div_ando_first_main\">");
            sb.Append("<div id=\"div_ando_first\" class=\"div_ando_first\">");
            sb.Append("<div style=\"width:96%;height:92%;margin-left:10px;margin-top:10px;\">");
            sb.Append("<div style=\"width:8%;height:100%;float:left;\">");
            sb.Append("<img alt=\"loading....\" src=\"../images/materiracall2.png\" width=\"92%\" height=\"100%\" />");
            sb.Append("</div>");
            sb.Append("<div style=\"width:70%;height:100%;float:left;\">");
            sb.Append("<div style=\"width:10%;height:100%;float:left;\">");
            // The "<<" button invokes the client function RightMove() and the ">>" button invokes
            // leftMove(); both functions must exist on the page that hosts this markup.
            sb.Append("<input type=\"button\" style=\"width:100%;height:100%;text-align:center;font-size:30px;\" value=\"<<\" onclick=\"RightMove()\" />");
            sb.Append("</div>");
            sb.Append("<div style=\"width:80%;height:100%;float:left;\">");
            // overflow:hidden clips the grid table to this viewport. The table's pixel width is
            // set by CreatAndo_Material_table and grows with the number of rows.
            sb.Append("<div style=\"width:100%;height:100%; overflow:hidden;position:relative;\" id=\"div_andon_table_material\">");
            sb.Append("<div id=\"div_Scroll\" style=\"width:100%;height:100%; position:relative;\" >");
            string ando_material_str = CreatAndo_Material_table(opname, AndoTypeCode);
            sb.Append(ando_material_str);
            sb.Append("</div>");
            sb.Append("</div>");
            sb.Append("</div>");
            sb.Append("<div style=\"width:10%;height:100%;float:left;\">");
            sb.Append("<input type=\"button\" style=\"width:100%;height:100%;text-align:center;font-size:30px;\" value=\">>\"  onclick=\"leftMove()\" />");
            sb.Append("</div>");
            sb.Append("</div>");
            sb.Append("<div style=\"width:22%;height:100%;float:left;\">");
            sb.Append("<div style=\"width: 100%; height: 100%; margin: 30px 0px 0px -5px;\">");
            sb.Append("<table style=\"width: 100%;\">");
            sb.Append("<tr>");
            sb.Append("<td align=\"left\">");
            // The element ids 'm_call' and 'm_reset' are passed as literals to andon_call_down and
            // andon_reset_down, so those client functions receive the id of the image that was
            // clicked.
            sb.Append("<img onclick=\"andon_call_down('m_call')\" alt=\"loading...\" id='m_call' src=\"../images/call.png\" style=\"width: 100px; height: 80px\"/>");
            sb.Append("</td>");
            sb.Append("<td align=\"right\">");
            sb.Append("<img onclick=\"andon_reset_down('m_reset')\" alt=\"loading...\" id='m_reset' src=\"../images/reset.png\" style=\"width: 100px;height: 80px\" />");
            sb.Append("</td>");
            sb.Append("</tr>");
            sb.Append("<tr>");
            sb.Append("<td style=\"padding-top: 20px\" align=\"center\">");
            sb.Append("<label style=\"padding-top: 20px;font-size:18px;\">呼 叫</label>");
            sb.Append("</td>");
            sb.Append("<td style=\"padding-top: 20px\" align=\"center\">");
            sb.Append("<label style=\"padding-top: 20px;font-size:18px;\">复 位</label>");
            sb.Append("</td>");
            sb.Append("</tr>");
            sb.Append("</table>");
            sb.Append("</div>");
            sb.Append("</div>");
            // Closes the three outer divs opened at the start, in reverse order, so the fragment
            // is balanced.
            sb.Append("</div></div></div>");
            return sb.ToString();
        }

        /// <summary>
        /// Lays the query rows out in two table rows of 145px cells. The top row gets the larger
        /// half. Each cell holds a button whose id is derived from "编号", whose text is "编号描述2", and
        /// whose background follows "颜色代码".
        /// </summary>
        public static string CreatAndo_Material_table(string opname, string AndoTypeCode)
        {
            DataTable tableCodeBro;
            andoListSelect(opname, AndoTypeCode, out tableCodeBro);
            StringBuilder sb = new StringBuilder();
            int dataCount = tableCodeBro.Rows.Count;
            // mider is the count divided by two, rounded up. For example, 5 rows give 5/2 + 5%2 =
            // 2 + 1 = 3 columns.
            int mider = (dataCount / 2) + (dataCount % 2);
            // 0x91 equals 145, the width of each cell, so the table is exactly as wide as its
            // columns. With 5 rows this gives 3 × 145 = 435, and the style reads "width:435px".
            int s = mider * 0x91;
            // With no rows mider is 0 and s would be 0; the table is given 10px instead, and both
            // loops add no cells.
            if (s == 0)
            {
                s = 10;
            }
            string xx = Convert.ToString(s) + "px";
            sb.Append("<table id=\"table_Scroll\" style=\"width:" + xx + ";height:100%;left:0px;\">");
            sb.Append("<tr>");
            for (int i = 0; i < mider; i++)
            {
                sb.Append("<td style=\"height:50%;width:145px;\">");
                // The id is "button_ando_material_" followed by the HTML-encoded "编号". Inside the
                // inline handler andon_material(id), the name id resolves to the button's own id
                // property, so the client receives this string.
                string id = "button_ando_material_" + System.Net.WebUtility.HtmlEncode(tableCodeBro.Rows[i]["编号"].ToString());
                string name = System.Net.WebUtility.HtmlEncode(tableCodeBro.Rows[i]["编号描述2"].ToString());
                string color = tableCodeBro.Rows[i]["颜色代码"].ToString();
                // Color code "0" gives a plain button, "1" a pink one and "2" a yellow one. Any
                // other value appends no button, and the cell stays empty.
                if (color == "0")
                {
                    sb.Append("<input type=\"button\" onclick=\"andon_material(id)\" id=\"" + id + "\" value=\"" + name + "\" style=\"width: 140px; height:100%;\"/>");
                }
                if (color == "1")
                {
                    sb.Append("<input type=\"button\" onclick=\"andon_material(id)\" id=\"" + id + "\" value=\"" + name + "\" style=\"width: 140px; height:100%;background-color:pink;\"/>");
                }
                if (color == "2")
                {
                    sb.Append("<input type=\"button\" onclick=\"andon_material(id)\" id=\"" + id + "\" value=\"" + name + "\" style=\"width: 140px; height:100%;background-color:yellow;\"/>");
                }
                sb.Append("</td>");
            }
            sb.Append("</tr>");
            sb.Append("<tr>");
            // The bottom row takes the remaining indices, mider through dataCount-1, which is the
            // count divided by two rounded down. With 5 rows it holds rows 3 and 4.
            for (int i = mider; i < dataCount; i++)
            {
                sb.Append("<td style=\"height:50%;width:145px;\">");
                string id = "button_ando_material_" + System.Net.WebUtility.HtmlEncode(tableCodeBro.Rows[i]["编号"].ToString());
                string name = System.Net.WebUtility.HtmlEncode(tableCodeBro.Rows[i]["编号描述2"].ToString());
                string color = tableCodeBro.Rows[i]["颜色代码"].ToString();
                if (color == "0")
                {
                    sb.Append("<input type=\"button\" onclick=\"andon_material(id)\" id=\"" + id + "\" value=\"" + name + "\" style=\"width: 140px; height:100%;\"/>");
                }
                if (color == "1")
                {
                    sb.Append("<input type=\"button\" onclick=\"andon_material(id)\" id=\"" + id + "\" value=\"" + name + "\" style=\"width: 140px; height:100%;background-color:pink;\"/>");
                }
                if (color == "2")
                {
                    sb.Append("<input type=\"button\" onclick=\"andon_material(id)\" id=\"" + id + "\" value=\"" + name + "\" style=\"width: 140px; height:100%;background-color:yellow;\"/>");
                }
                sb.Append("</td>");
            }
            // An odd count leaves the bottom row one cell short of the top. One empty cell pads
            // it, so 5 rows give 3 cells in each row.
            if (dataCount % 2 > 0 && dataCount > 0)
            {
                sb.Append("<td style=\"height:50%\">");
                sb.Append("</td>");
            }
            sb.Append("</tr>");
            sb.Append("</table>");
            return sb.ToString();
        }
    }
}
