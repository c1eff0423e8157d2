/*
 * Builds static tag lookup tables from rows that each describe one tag: its name, a type code, a
 * data type and three change values. Both Load overloads reset six collections brought in from
 * MIS_BASE and fill them in one pass over the rows, keeping only the first value for each key.
 * They then copy three of those collections into fresh HashtableList collections, so each call
 * fully replaces what an earlier call built.
 */
using DoWhatPlc;
using NPOITest;
using System;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using static MesServerWork.MIS_BASE;

namespace MesDataFunction
{
    public class LoadTagTypeCodeID
    {
         /// <summary>
         /// Reads the worksheet named 变量类型代码 from the Excel file at path into a DataTable, then
         /// runs the same steps as Load(DataTable).
         /// </summary>
         public static void Load(string path)
        {
            // Every collection is recreated before reading, so nothing from an earlier load
            // survives, even if the Excel read below throws.
            hashtable_TagType = new NameValueCollection();
            hashtable_TagTypeTagName = new NameValueCollection();
            hashtable_TagTypeChange = new NameValueCollection();
            hashtable_MesTagTypeChange = new NameValueCollection();
            hashtable_WebTagTypeChange = new NameValueCollection();
            hashtable_TagTypeDataType = new NameValueCollection();
            DataTable dt = ExeclHelper.ExcelToDataTable(path, "变量类型代码", true);

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                //强转 dt的某行某列（第几个datarow 的第几个列）
                string TagTypeDataType = dt.Rows[i]["TagTypeDataType"].ToString();
                string TagName = dt.Rows[i]["TagName"].ToString();
                // Each column is looked up by name, so a table missing any of these six columns
                // makes the row indexer throw, and an empty cell (DBNull) becomes an empty string.
                string TagType = dt.Rows[i]["变量类型代码"].ToString();
                string TagTypeChange = dt.Rows[i]["TagTypeChange"].ToString();
                string WebTagTypeChange = dt.Rows[i]["WebTagTypeChange"].ToString();
                string MesTagTypeChange = dt.Rows[i]["MesTagTypeChange"].ToString();

                //==有
                //!=就添加
                if (!hashtable_TagType.AllKeys.Contains(TagName))
                    hashtable_TagType.Add(TagName, TagType);

                //[1]Key=1,值=Mes_TagType_SN1
                //Key的名字重复去重，放到MIS_BASE的变量
                if (!hashtable_TagTypeTagName.AllKeys.Contains(TagType))
                    hashtable_TagTypeTagName.Add(TagType, TagName);

                //[2]Key=Mes_TagType_SN1
                //Key的名字重复去重，放到MIS_BASE的变量
                if (!hashtable_TagTypeChange.AllKeys.Contains(TagName))
                    hashtable_TagTypeChange.Add(TagName, TagTypeChange);

                if (!hashtable_MesTagTypeChange.AllKeys.Contains(TagName))
                    hashtable_MesTagTypeChange.Add(TagName, MesTagTypeChange);

                if (!hashtable_WebTagTypeChange.AllKeys.Contains(TagName))
                    hashtable_WebTagTypeChange.Add(TagName, WebTagTypeChange);

                // Tables keyed by TagName keep the first row's values for each name, while the two
                // keyed by TagType keep the first row for each type code. For example, rows (A, 1)
                // and (B, 1) give hashtable_TagType A→1 and B→1, but hashtable_TagTypeTagName
                // holds only 1→A, and type 1's data type comes from row A.
                if (!hashtable_TagTypeDataType.AllKeys.Contains(TagType))
                    hashtable_TagTypeDataType.Add(TagType, TagTypeDataType);
            }

            // The copies are made only after the loop, from collections that are already
            // deduplicated, so Hashtable.Add never meets a repeated key here.
            HashtableList.hashtable_TagTypeTagName_Temp = new System.Collections.Hashtable();
            foreach (string item2 in hashtable_TagTypeTagName.Keys)
            {
                HashtableList.hashtable_TagTypeTagName_Temp.Add(item2, hashtable_TagTypeTagName[item2]);
            }
            HashtableList.hashtable_TagTypeDataType_Temp = new NameValueCollection();
            foreach (string item3 in hashtable_TagTypeDataType.Keys)
            {
                HashtableList.hashtable_TagTypeDataType_Temp.Add(item3, hashtable_TagTypeDataType[item3]);
            }
            HashtableList.hashtable_TagType_Temp = new NameValueCollection();
            foreach (string item4 in hashtable_TagType.Keys)
            {
                HashtableList.hashtable_TagType_Temp.Add(item4, hashtable_TagType[item4]);
            }
        }

        /// <summary>
        /// 从dataTable 加载
        /// </summary>
        /// <param name="dt"></param>
        public static void Load(DataTable dt)
        {
            // This is the same reset as in the path overload; callers that already hold a
            // DataTable skip the Excel read, and the rest of the method repeats those steps.
            hashtable_TagType = new NameValueCollection();
            hashtable_TagTypeTagName = new NameValueCollection();
            hashtable_TagTypeChange = new NameValueCollection();
            hashtable_MesTagTypeChange = new NameValueCollection();
            hashtable_WebTagTypeChange = new NameValueCollection();
            hashtable_TagTypeDataType = new NameValueCollection();

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                //强转 dt的某行某列（第几个datarow 的第几个列）
                string TagTypeDataType = dt.Rows[i]["TagTypeDataType"].ToString();
                string TagName = dt.Rows[i]["TagName"].ToString();
                string TagType = dt.Rows[i]["变量类型代码"].ToString();
                string TagTypeChange = dt.Rows[i]["TagTypeChange"].ToString();
                string WebTagTypeChange = dt.Rows[i]["WebTagTypeChange"].ToString();
                string MesTagTypeChange = dt.Rows[i]["MesTagTypeChange"].ToString();

                //==有
                //!=就添加
                if (!hashtable_TagType.AllKeys.Contains(TagName))
                    hashtable_TagType.Add(TagName, TagType);

                //[1]Key=1,值=Mes_TagType_SN1
                //Key的名字重复去重，放到MIS_BASE的变量
                if (!hashtable_TagTypeTagName.AllKeys.Contains(TagType))
                    hashtable_TagTypeTagName.Add(TagType, TagName);

                //[2]Key=Mes_TagType_SN1
                //Key的名字重复去重，放到MIS_BASE的变量
                if (!hashtable_TagTypeChange.AllKeys.Contains(TagName))
                    hashtable_TagTypeChange.Add(TagName, TagTypeChange);

                if (!hashtable_MesTagTypeChange.AllKeys.Contains(TagName))
                    hashtable_MesTagTypeChange.Add(TagName, MesTagTypeChange);

                if (!hashtable_WebTagTypeChange.AllKeys.Contains(TagName))
                    hashtable_WebTagTypeChange.Add(TagName, WebTagTypeChange);

                if (!hashtable_TagTypeDataType.AllKeys.Contains(TagType))
                    hashtable_TagTypeDataType.Add(TagType, TagTypeDataType);
            }

            // As in the path overload, these collections are rebuilt after the loop, replacing
            // whatever HashtableList held before.
            HashtableList.hashtable_TagTypeTagName_Temp = new System.Collections.Hashtable();
            foreach (string item2 in hashtable_TagTypeTagName.Keys)
            {
                HashtableList.hashtable_TagTypeTagName_Temp.Add(item2, hashtable_TagTypeTagName[item2]);
            }

            HashtableList.hashtable_TagTypeDataType_Temp = new NameValueCollection();
            foreach (string item3 in hashtable_TagTypeDataType.Keys)
            {
                HashtableList.hashtable_TagTypeDataType_Temp.Add(item3, hashtable_TagTypeDataType[item3]);
            }
            HashtableList.hashtable_TagType_Temp = new NameValueCollection();
            foreach (string item4 in hashtable_TagType.Keys)
            {
                HashtableList.hashtable_TagType_Temp.Add(item4, hashtable_TagType[item4]);
            }
        }
    }
}
