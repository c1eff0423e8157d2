/*
 * Loads tag metadata from the MES database into two static hashtables each time an instance is
 * constructed. The constructor reads all tag rows first, then fills MesReadTagKey_Hash (station to
 * MesRead TagID), then ItemValue_Hash (TagID to a display label) from the rows it already read.
 * The tables are static, so every instance shares them, and a rebuild overwrites entries by key
 * but never removes keys that no longer appear.
 */
using System;
using System.Collections;
using System.Data;

namespace MesServerWork
{
    public class InitTagValueListData
    {

        public InitTagValueListData()
        {
            DataTable dt = ReadMesServerData();
            InitMesReadTagKey();
            initAllItemValue(dt);
        }
        private DataTable ReadMesServerData()
        {
            DataTable dt = bizFacade.BaseDataSystemMES.BaseData_tagTable_All();
            return dt;
        }
        private void InitMesReadTagKey()
        {
            DataTable dt = bizFacade.BaseDataSystemMES.BaseData_tagTable_OpcServerMES((int)MesWork.EnumTagTypeCodeID.MesRead);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // When one station has several MesRead tags, each later row overwrites the earlier
                // one, so the last row returned wins.
                if (MesReadTagKey_Hash.ContainsKey(dt.Rows[i]["工位号"].ToString()))
                {
                    MesReadTagKey_Hash[dt.Rows[i]["工位号"].ToString()] = dt.Rows[i]["TagID"].ToString();
                }
                else
                {
                    MesReadTagKey_Hash.Add(dt.Rows[i]["工位号"].ToString(), dt.Rows[i]["TagID"].ToString());
                }
            }
        }
        public static Hashtable MesReadTagKey_Hash = new Hashtable();
        public static Hashtable ItemValue_Hash = new Hashtable();
        private void initAllItemValue(DataTable dt)
        {
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Keys are the raw cell objects rather than strings, so a lookup must use the
                // column's own type: ServerCoreTests reads entry 70102 with an int. A nonzero 列位置
                // is appended in brackets, so 测量项目 扭矩 with 列位置 1 becomes "扭矩(1)"; a 列位置 of 0
                // leaves the bare item name.
                if (ItemValue_Hash.ContainsKey(dt.Rows[i]["TagID"]))
                {
                    if (Convert.ToInt32(dt.Rows[i]["列位置"]) != 0)
                        ItemValue_Hash[dt.Rows[i]["TagID"]] = dt.Rows[i]["测量项目"].ToString() + "(" + dt.Rows[i]["列位置"].ToString() + ")";
                    else
                        ItemValue_Hash[dt.Rows[i]["TagID"]] = dt.Rows[i]["测量项目"].ToString();
                }
                else
                {
                    if (Convert.ToInt32(dt.Rows[i]["列位置"]) != 0)
                        ItemValue_Hash[dt.Rows[i]["TagID"]] = dt.Rows[i]["测量项目"].ToString() + "(" + dt.Rows[i]["列位置"].ToString() + ")";
                    else
                        ItemValue_Hash[dt.Rows[i]["TagID"]] = dt.Rows[i]["测量项目"].ToString();
                }
            }
        }
    }
}
