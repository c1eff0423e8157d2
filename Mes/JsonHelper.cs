/*
 * Serializes DataTables and other objects with Newtonsoft.Json, which writes a DataTable as an
 * array of row objects keyed by column name.
 */
using System.Data;
using Newtonsoft.Json;

/// <summary>
/// JSON 转换：DataTable 输出为按列名的行对象数组
/// </summary>
public static class JsonHelper
{
    public static string CreateJsonParameters(DataTable dt)
    {
        return JsonConvert.SerializeObject(dt);
    }

    /// <summary>
    /// displayCount 为 true 时输出 {"total":N,"rows":[...]}
    /// </summary>
    public static string CreateJsonParameters(DataTable dt, bool displayCount, int totalcount)
    {
        if (!displayCount) return CreateJsonParameters(dt);
        // total is the caller's totalcount, not dt.Rows.Count, so a paged table can report the
        // full count.
        return JsonConvert.SerializeObject(new { total = totalcount, rows = dt });
    }

    public static string DataTableToJson(DataTable dt)
    {
        return CreateJsonParameters(dt);
    }

    public static string ObjectToJson(object obj)
    {
        return JsonConvert.SerializeObject(obj);
    }
}
