/*
 * Turns station events from the PLC into quality records in SQL Server and into a live view.
 * MIS_Funtion parses an incoming message, normalises its value and dispatches on the tag's code
 * ID: a quality-data trigger goes through MesRead to SaveQualityData, and an entry-station trigger
 * goes to WorkStart. The save path reads every tag of a station from the PLC, turns them into
 * TagFormat objects, groups the quality tags with ReadPLC_OpName_Qd, and merges in limits from the
 * shared MIS_BASE base-data tables plus an optional per-bolt list built from the BOM. It then
 * writes an index row, followed by the detail rows, whose procedure needs the index ID.
 * GetRealTimeQualityData reuses the same building steps but pairs the two measurements of each
 * column into a JSON table instead of storing them, and the J07MA150 methods form a separate
 * leak-test path.
 */
using DataLinkMesWork;

using DoWhatPlc;

using MesServerWork;

using Newtonsoft.Json;

using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text.RegularExpressions;

namespace MisDataSaveDateMesRead
{
    /// <summary>
    /// Holds only static members, so the settings value and Hashtable fields below are shared by
    /// every caller in the process.
    /// </summary>
    public class Funtion
    {
        /// <summary>
        /// Read from the application settings when the class is first used; null if the key is
        /// absent.
        /// </summary>
        public static string MqttTargetTopic = ConfigurationManager.AppSettings["MqttTargetTopic"];

        /// <summary>
        /// 质量数据保存
        /// 工序完成后触发
        /// </summary>
        public static int MesRead
            (string opName, string tagValue, string tagid, bool isCheck = false)
        {
            int EngineID = 0;

            // Convert.ToInt32 throws on a non-numeric tagValue before any PLC read happens;
            // MIS_Funtion catches that. The number returned is whatever SaveQualityData returns,
            // which is the PLC pass value, not an engine identifier.
            EngineID = SaveQualityData(opName, Convert.ToInt32(tagValue), tagid,isCheck);

            return EngineID;
        }

        /// <summary>
        /// Builds the same rows that SaveQualityData would store, but reads them live and returns
        /// them as JSON without writing anything. Any exception is swallowed, and the JSON is then
        /// made from whatever QualityData holds. If the failure came before its columns were added,
        /// that is an empty table with no columns.
        /// </summary>
        public static string GetRealTimeQualityData(string opName)
        {
            string re = "";
            DataTable QualityData = new DataTable();
            try
            {
                // The PLC values come back as loose objects; serialising and deserialising them
                // through JSON turns them into typed TagFormat records under the same keys.
                ConcurrentDictionary<string, object> ValueKeyPairs = MIS_BASE.ReadPLC_OpName(opName);
                //序列化
                string json = JsonConvert.SerializeObject(ValueKeyPairs);

                ConcurrentDictionary<string, TagFormat> opTagList =
                    JsonConvert.DeserializeObject<ConcurrentDictionary<string, TagFormat>>(json);
                //所有的测量数据
                Hashtable QualityDatasHash = ReadPLC_OpName_Qd(opTagList);

                //获取螺栓信息
                string BOMID = GetValueByTagTypeCodeID(opTagList, (int)MesWork.EnumTagTypeCodeID.预拧紧BOMID).ToString();
                // The BOMID read from the PLC selects which bolt rows apply to this station; if
                // the station has no such tag, GetValueByTagTypeCodeID supplies "-3" as the BOMID.
                DataTable dtScrewUp = bizFacade.BaseDataSystemMES.BOMScrewUpSave_Select(opName, BOMID);

                List<List<string>> listScrewUp = new List<List<string>>();
                // Expands each BOM row into one entry per piece, so the list index lines up with
                // the tag column position (列位置 1 maps to index 0). Each entry holds 11 strings:
                // name, then units, theory values, upper limits, lower limits and item names, with
                // odd slots for item 1 and even slots for item 2. Example: a row named M10 with 数量
                // 3 gives M10-1, M10-2, M10-3; with 数量 1 the name stays M10.
                for (int i = 0; i < dtScrewUp.Rows.Count; i++)
                {
                    DataRow dr = dtScrewUp.Rows[i];
                    //获取数量
                    int count = Convert.ToInt32(dr["数量"]);
                    //循环生成
                    for (int j = 0; j < count; j++)
                    {
                        DataRow dr1 = dr;
                        List<string> list = new List<string>();
                        if (count > 1)
                        {
                            //名称
                            list.Add(dr1["零件名称"].ToString() + "-" + (j + 1).ToString());
                            //添加
                            listScrewUp.Add(list);
                        }
                        else
                        {
                            //名称
                            list.Add(dr1["零件名称"].ToString());
                            //添加
                            listScrewUp.Add(list);
                        }
                        //扭矩转换
                        double jclx = 0.0;
                        string dsssa = dr1["设计参数"].ToString();
                        // Keeps only digits and dots from the design parameter, e.g. "85Nm"
                        // becomes "85"; an empty result is treated as 0.0.
                        string newjclx = Regex.Replace(dsssa, @"[^\d.\d]", "");
                        if (newjclx == "")
                        {
                            jclx = 0.0;
                        }
                        else
                        {
                            jclx = Convert.ToDouble(newjclx);
                        }
                        // The column value is boxed, so a case matches only when it holds an int
                        // equal to 2, 3 or 4; anything else, including other numeric types, takes
                        // the default and fills blanks.
                        switch (dr1["主线设备操作类型"])
                        {
                            // Tightening: limits are plus and minus 5% of the design value, e.g.
                            // 85 gives upper 89.25 and lower 80.75 after f2 formatting; the angle
                            // item gets no limits.
                            case 2:
                                //单位
                                list.Add("Nm");//2022-05-05 大写
                                list.Add("Deg"); //2022-05-05 大写
                                //理论值
                                list.Add(jclx.ToString());
                                list.Add("");
                                //上限
                                list.Add((jclx * 1.05).ToString("f2"));
                                list.Add("");
                                //下线
                                list.Add((jclx * 0.95).ToString("f2"));
                                list.Add("");
                                //测量项目
                                list.Add("扭矩");
                                list.Add("角度");
                                break;
                            // In this method the oil-fill unit and item name sit in slots 1 and 9,
                            // so they apply to the first variable of the pair.
                            case 3:
                                //单位
                                list.Add("L");
                                list.Add("");
                                //理论值
                                list.Add("");
                                list.Add("");
                                //上限
                                list.Add("");
                                list.Add("");
                                //下线
                                list.Add("");
                                list.Add("");
                                //测量项目
                                list.Add("注油");
                                list.Add("");
                                break;
                            // Press-fit: units and item names only, force for item 1 and
                            // displacement for item 2, with no limits.
                            case 4:
                                //单位
                                list.Add("KN");
                                list.Add("mm");
                                //理论值
                                list.Add("");
                                list.Add("");
                                //上限
                                list.Add("");
                                list.Add("");
                                //下线
                                list.Add("");
                                list.Add("");
                                //测量项目
                                list.Add("压力");
                                list.Add("位移");
                                break;
                            default:
                                //单位
                                list.Add("");
                                list.Add("");
                                //理论值
                                list.Add("");
                                list.Add("");
                                //上限
                                list.Add("");
                                list.Add("");
                                //下线
                                list.Add("");
                                list.Add("");
                                //测量项目
                                list.Add("");
                                list.Add("");
                                break;
                        }
                    }
                }
                // An empty list is passed as null so that GetQualityDataTable keeps the base-data
                // descriptions instead of indexing into it.
                if (listScrewUp.Count == 0)
                    listScrewUp = null;
                //获取表结构

                GetQualityDataTable(QualityDatasHash, opName, MIS_BASE.BasicDataTagValue, MIS_BASE.BasicDataTagValueUpDown, out DataTable dataTable, listScrewUp);

                // Splits the variables into item 1 and item 2 and sorts both by column position
                // descending, so row i of dt1 and row i of dt2 are the two readings of the same
                // column. CopyToDataTable throws when no row matches, which ends in the catch with
                // an empty result.
                DataTable dt1 = dataTable.Copy().Select("变量排序 = 1").CopyToDataTable();
                DataView dv1 = dt1.DefaultView;
                dv1.Sort = "列位置 DESC";
                dt1 = dv1.ToTable();
                DataTable dt2 = dataTable.Copy().Select("变量排序 = 2").CopyToDataTable();
                DataView dv2 = dt2.DefaultView;
                dv2.Sort = "列位置 DESC";
                dt2 = dv2.ToTable();
                QualityData.Columns.Add("列位置", Type.GetType("System.String"));
                QualityData.Columns.Add("测量项目1", Type.GetType("System.String"));
                QualityData.Columns.Add("测量项目2", Type.GetType("System.String"));
                QualityData.Columns.Add("合格标志", Type.GetType("System.String"));
                QualityData.Columns.Add("名称", Type.GetType("System.String"));

                // Indexes dt2 with dt1's row count, so both tables must have the same number of
                // rows. A column is shown unless both readings are "0"; e.g. "0" and "3.5" still
                // give a row. The pass flag and name come from the item 1 row.
                for (int i = 0; i < dt1.Rows.Count; i++)
                {
                    if (dt1.Rows[i]["TagValue"].ToString() != "0" || dt2.Rows[i]["TagValue"].ToString() != "0")
                    {
                        DataRow dr = QualityData.NewRow();
                        dr["列位置"] = dt1.Rows[i]["列位置"].ToString();
                        dr["测量项目1"] = dt1.Rows[i]["TagValue"].ToString();
                        dr["测量项目2"] = dt2.Rows[i]["TagValue"].ToString();
                        dr["合格标志"] = dt1.Rows[i]["IsGoodBad"].ToString();
                        dr["名称"] = dt1.Rows[i]["测量位置"].ToString();
                        QualityData.Rows.Add(dr);
                    }
                }

            }
            catch (Exception ex)
            {
                ;
            }
            // Serialised after the try, so the caller gets JSON even when building failed.
            re = JsonHelper.CreateJsonParameters(QualityData);
            return re;
        }
        /// <summary>
        /// 装配测量数据保存
        /// </summary>
        /// <param name="opName"></param>
        /// <param name="tagValue"></param>
        /// <returns></returns>
        private static int SaveQualityData(string opName, int tagValue, string tagID, bool IsCheck = false)
        {
            // Runs the full save for one station in this order: read PLC tags, build rows, insert
            // the index row, insert the detail rows under the index ID, record material, send a
            // notice. The detail insert needs Id_TagCF from the index insert, so those two steps
            // must stay in order. Every exception is swallowed, so a failure part-way leaves
            // earlier inserts in place and returns the value read so far (0 if nothing was read).
            int Id_TagCF;
            int returnValue = 0;
            int EngineTypeID = 0;
            string EngineID = "";
            string EngineType = "";
            string PartPalletCode = "";
            try
            {
                //从PLC抓取测量数据
                ConcurrentDictionary<string, object> ValueKeyPairs = MIS_BASE.ReadPLC_OpName(opName);

                //序列化
                string json = JsonConvert.SerializeObject(ValueKeyPairs);

                ConcurrentDictionary<string, TagFormat> opTagList =
                    JsonConvert.DeserializeObject<ConcurrentDictionary<string, TagFormat>>(json);
                //所有的测量数据
                Hashtable QualityDatasHash = ReadPLC_OpName_Qd(opTagList);
                // Each lookup falls back to "-3" when the station has no tag of that code, so
                // EngineTypeID becomes -3 and the string fields hold "-3" instead of throwing.
                EngineTypeID = Convert.ToInt32(GetValueByTagTypeCodeID(opTagList, (int)MesWork.EnumTagTypeCodeID.发动机标记));
                EngineID = GetValueByTagTypeCodeID(opTagList, (int)MesWork.EnumTagTypeCodeID.受影响发动机ID).ToString();
                EngineType = GetValueByTagTypeCodeID(opTagList, (int)MesWork.EnumTagTypeCodeID.预拧紧BOMID).ToString();
                PartPalletCode = GetValueByTagTypeCodeID(opTagList, (int)MesWork.EnumTagTypeCodeID.托盘编码).ToString();

                // This PLC pass value is both stored as the index row's 合格标志 and returned to the
                // caller.
                returnValue = Convert.ToInt32(GetValueByTagTypeCodeID(opTagList, (int)MesWork.EnumTagTypeCodeID.发动机是否通过));
                //获取螺栓信息
                DataTable dtScrewUp = bizFacade.BaseDataSystemMES.BOMScrewUpSave_Select(opName, EngineType);

                // Same per-piece expansion as in GetRealTimeQualityData, keyed here by the BOMID
                // tag that was read into EngineType.
                List<List<string>> listScrewUp = new List<List<string>>();
                for (int i = 0; i < dtScrewUp.Rows.Count; i++)
                {
                    DataRow dr = dtScrewUp.Rows[i];
                    //获取数量
                    int count = Convert.ToInt32(dr["数量"]);
                    //循环生成
                    for (int j = 0; j < count; j++)
                    {
                        DataRow dr1 = dr;
                        List<string> list = new List<string>();
                        if (count > 1)
                        {
                            //名称
                            list.Add(dr1["零件名称"].ToString() + "-" + (j + 1).ToString());
                            //添加
                            listScrewUp.Add(list);
                        }
                        else
                        {
                            //名称
                            list.Add(dr1["零件名称"].ToString());
                            //添加
                            listScrewUp.Add(list);
                        }
                        //扭矩转换
                        double jclx = 0.0;
                        string dsssa = dr1["设计参数"].ToString();
                        string newjclx = Regex.Replace(dsssa, @"[^\d.\d]", "");
                        if (newjclx == "")
                        {
                            jclx = 0.0;
                        }
                        else
                        {
                            jclx = Convert.ToDouble(newjclx);
                        }
                        switch (dr1["主线设备操作类型"])
                        {
                            case 2:
                                //单位
                                list.Add("Nm");//2022-05-05 大写
                                list.Add("Deg"); //2022-05-05 大写
                                //理论值
                                list.Add(jclx.ToString());
                                list.Add("");
                                //上限
                                list.Add((jclx * 1.05).ToString("f2"));
                                list.Add("");
                                //下线
                                list.Add((jclx * 0.95).ToString("f2"));
                                list.Add("");
                                //测量项目
                                list.Add("扭矩");
                                list.Add("角度");
                                break;
                            // Here the oil-fill unit and item name sit in slots 2 and 10, so they
                            // apply to the second variable of the pair, unlike in
                            // GetRealTimeQualityData.
                            case 3:
                                //单位
                                list.Add("");
                                list.Add("L");
                                //理论值
                                list.Add("");
                                list.Add("");
                                //上限
                                list.Add("");
                                list.Add("");
                                //下线
                                list.Add("");
                                list.Add("");
                                //测量项目
                                list.Add("");
                                list.Add("注油");
                                break;
                            case 4:
                                //单位
                                list.Add("KN");
                                list.Add("mm");
                                //理论值
                                list.Add("");
                                list.Add("");
                                //上限
                                list.Add("");
                                list.Add("");
                                //下线
                                list.Add("");
                                list.Add("");
                                //测量项目
                                list.Add("压力");
                                list.Add("位移");
                                break;
                            default:
                                //单位
                                list.Add("");
                                list.Add("");
                                //理论值
                                list.Add("");
                                list.Add("");
                                //上限
                                list.Add("");
                                list.Add("");
                                //下线
                                list.Add("");
                                list.Add("");
                                //测量项目
                                list.Add("");
                                list.Add("");
                                break;
                        }
                    }
                }
                if (listScrewUp.Count == 0)
                    listScrewUp = null;
                //获取表结构
                GetQualityDataTable(QualityDatasHash, opName, MIS_BASE.BasicDataTagValue, MIS_BASE.BasicDataTagValueUpDown, out DataTable dataTable, listScrewUp);
                // For J07PA030, and for J07PA040 when its 预拧设备上线03 PLC flag reads true, the engine
                // ID gets a "-2" suffix before both inserts. For example, "123" is stored as
                // "123-2" in the index and detail rows alike.
                if ((opName == "J07PA040" &&
                    Convert.ToBoolean(MIS_BASE.ReadPLC((int)MesWork.EnumTagTypeCodeID.预拧设备上线03,
                    opName))) || opName == "J07PA030")
                {
                    EngineID += "-2";
                }
                //插入索引表,返回索引ID
                BaseData_tagTable_QualityData_B5A_IndexInsert(EngineID, tagID, EngineType, EngineTypeID, opName, returnValue, PartPalletCode, out Id_TagCF);
                //插入数据表
                BaseData_tagTable_QualityData_B5A_Insert(Id_TagCF, EngineTypeID, EngineID, opName, dataTable, IsCheck);
                //独立存储工位对应发动机材料表
                bizFacade.BaseDataSystemMES.Material_Insert(opName, 1);

                //发送记录
                MesServerFunctions.SendMessageFun.SendMessage("24c", "111", opName);
            }
            catch (Exception ex)
            {
                ;
            }

            // Returned even after a swallowed exception.
            return returnValue;
        }
        /// <summary>
        /// 获取表结构
        /// </summary>
        /// <returns></returns>
        public static void GetQualityDataTable(Hashtable valuList, string opName, DataTable BasicDataTagValue, DataTable BasicDataTagValueUpDown, out DataTable dt, List<List<string>> screwUpList = null)
        {
            // Starts from the empty table shape supplied by BuildDataTables_WWW and adds at most
            // one row per variable in valuList. Each variable is handled inside its own try, so
            // one that fails is skipped while the rest continue. Hashtable order is not the column
            // order; readers sort on 列位置 afterwards.
            dt = bizFacade.BaseDataSystemMES.BuildDataTables_WWW();
            //循环每一个变量
            foreach (DictionaryEntry vl in valuList)
            {
                try
                {
                    QualityDataType item = (QualityDataType)vl.Value;
                    // The Select filter is built from the tag ID. dt1 supplies the description and
                    // dt2 the limits; any missing row or column falls back to an empty string.
                    DataRow[] dt1 = BasicDataTagValue.Select("TagID = " + item.tagID + "");
                    DataRow[] dt2 = null;
                    try
                    {
                        dt2 = BasicDataTagValueUpDown.Select("TagID = " + item.tagID + "");
                    }
                    catch
                    {
                        dt2 = null;
                    }
                    string 测量位置;
                    try
                    {
                        测量位置 = dt1[0]["测量位置"].ToString();
                    }
                    catch
                    {
                        测量位置 = "";
                    }
                    string 测量项目;
                    try
                    {
                        测量项目 = dt1[0]["测量项目"].ToString();
                    }
                    catch
                    {
                        测量项目 = "";
                    }
                    string 测量单位;
                    try
                    {
                        测量单位 = dt1[0]["测量单位"].ToString();
                    }
                    catch
                    {
                        测量单位 = "";
                    }
                    string 上限值;
                    try
                    {
                        上限值 = "";
                        // The upper, lower and theory values are taken only from the first
                        // matching limits row.
                        if (dt2 != null && dt2.Length > 0)
                        {
                            上限值 = dt2[0]["值上限"].ToString();
                        }
                        else
                        {
                            上限值 = "";
                        }
                    }
                    catch
                    {
                        上限值 = "";
                    }
                    string 下限值;
                    try
                    {
                        下限值 = "";
                        if (dt2 != null && dt2.Length > 0)
                        {
                            下限值 = dt2[0]["值下限"].ToString();
                        }
                    }
                    catch
                    {
                        下限值 = "";
                    }
                    string 理论值;
                    try
                    {
                        理论值 = "";
                        if (dt2 != null && dt2.Length > 0)
                        {
                            理论值 = dt2[0]["理论值"].ToString();
                        }
                    }
                    catch
                    {
                        理论值 = "";
                    }

                    DataRow dr = dt.NewRow();
                    dr["TagID"] = item.tagID;
                    dr["测量位置"] = 测量位置;
                    dr["测量项目"] = 测量项目;
                    dr["测量单位"] = 测量单位;
                    dr["上限值"] = 上限值;
                    dr["下限值"] = 下限值;
                    dr["理论值"] = 理论值;
                    dr["工位号"] = opName;
                    dr["列位置"] = item.tagOrderBy;
                    dr["变量排序"] = item.tagItemOrderBy;
                    dr["IsGoodBad"] = item.isGoodBad;
                    // A bolt list, when given, overrides the base-data text for variables whose
                    // column position is within the list: tagOrderBy 1 takes entry 0, item 1 reads
                    // the odd slots and item 2 the even ones. A tagOrderBy of 0 indexes -1 and
                    // throws, so that variable is skipped.
                    if (screwUpList != null)
                    {
                        if (item.tagOrderBy <= screwUpList.Count)
                        {
                            List<string> temp = screwUpList[item.tagOrderBy - 1];
                            dr["测量位置"] = temp[0];
                            if (item.tagItemOrderBy == 1)
                            {
                                dr["测量单位"] = temp[1];
                                dr["理论值"] = temp[3];
                                dr["上限值"] = temp[5];
                                dr["下限值"] = temp[7];
                                dr["测量项目"] = temp[9];
                            }
                            else if (item.tagItemOrderBy == 2)
                            {
                                dr["测量单位"] = temp[2];
                                dr["理论值"] = temp[4];
                                dr["上限值"] = temp[6];
                                dr["下限值"] = temp[8];
                                dr["测量项目"] = temp[10];
                            }
                        }
                    }

                    //数据格式转换
                    switch (item.tagTypeID)
                    {
                        // Only the 8210 and default cases add the row to dt; the 8203 and 8209
                        // cases fill TagValue on a row that is not added, so those variables are
                        // not in the table.
                        case 8203://合格与否
                            dr["TagValue"] = bizFacade.BaseDataSystemMES.GetQualityData_GoodBad_String((bool[])item.tagValue);
                            break;
                        case 8209://压力报警
                            dr["TagValue"] = "";
                            break;
                        case 8210://非正常结束
                            dr["TagValue"] = bizFacade.BaseDataSystemMES.GetNoNormalReal(item.tagValue);
                            dt.Rows.Add(dr);
                            break;
                        default:
                            dr["TagValue"] = Convert.ToString(item.tagValue);
                            dt.Rows.Add(dr);
                            break;
                    }
                    //保留小数位数
                    if (opName == "J07MA020")
                    {
                        // The row is already in dt, so these edits still change the stored row.
                        // J07MA020 keeps up to four decimals, J07ET050 three, and other stations
                        // two, e.g. 12.3456 becomes "12.35" under "0.##". A value that is not
                        // numeric throws here and leaves the row with its unformatted text.
                        dr["TagValue"] = Convert.ToDouble(dr["TagValue"]).ToString("0.####");
                    }
                    else if (opName == "J07ET050")
                    {
                        dr["TagValue"] = Convert.ToDouble(dr["TagValue"]).ToString("0.###");
                    }
                    //气密测试 2022-02-12
                    else if (opName == "J07MA150")
                    {
                        // The leak-test station skips rounding and replaces the descriptive fields
                        // with fixed ones, forcing item 1 and a pass flag of 1.
                        dr["测量位置"] = "气密检测";
                        dr["测量项目"] = "检测结果";
                        dr["测量单位"] = "Pa";
                        dr["变量排序"] = 1;
                        dr["IsGoodBad"] = 1;
                    }
                    else
                    {
                        dr["TagValue"] = Convert.ToDouble(dr["TagValue"]).ToString("0.##");
                    }
                }
                catch (Exception ex)
                {

                }
            }
        }

        /// <summary>
        /// 获取类型CodeID对应的TagValue
        /// </summary>
        /// <param name="opTagList"></param>
        /// <param name="TagTypeCodeID"></param>
        /// <returns></returns>
        private static object GetValueByTagTypeCodeID(ConcurrentDictionary<string, TagFormat> opTagList, int TagTypeCodeID)
        {
            // Returns the TagValue of the first tag whose code ID matches. If none matches,
            // indexing the empty list throws and the string "-3" is returned instead, which
            // Convert.ToInt32 later turns into -3.
            object v;
            try
            {
                var VA = opTagList.Where(x => x.Value.TagTypeCodeID == TagTypeCodeID).ToList()[0];

                v = VA.Value.TagValue;
            }
            catch (Exception e)
            {
                v = "-3";
            }

            return v;
        }

        /// <summary>
        /// 读取工位测量变量值  只能从PLC读取
        /// </summary>
        /// <param name="tagValues"></param>
        /// <returns></returns>
        public static Hashtable ReadPLC_OpName_Qd(ConcurrentDictionary<string, TagFormat> tagValues)
        {
            // 升序排序
            Dictionary<String, TagFormat> dictOrderAscValueObj =
                tagValues.OrderBy(x => x.Key)//升序
                .ToDictionary(k => k.Key, v => v.Value);
            // Keys are sorted in ascending string order, and quality tags are picked by the first
            // character of the key. They are read in groups of three: the first of each group is
            // the pass flag, and the next two are measurements that both take that flag. Example:
            // sorted quality keys A, B, C, D, E, F give flag A for B and C, and flag D for E and
            // F.
            TagFormat temp;
            int count = 1;

            int bg = 0;
            //PLC侧 结果-数据名-数据值-数据名-数据值
            //质量数据 从0开始3位1次
            Hashtable qualityDatas = new Hashtable();
            // 读取数据质量信息
            foreach (var dic in dictOrderAscValueObj)
            {
                // count advances only for matching tags, so other tags sorted in between do not
                // shift the groups of three.
                if (dic.Key.ToString()[0].ToString() == ((int)MesWork.EnumSectionType.质量数据).ToString())
                {
                    temp = dic.Value;

                    // Because count starts at 1, positions 1, 4, 7 and so on are flags, and 2, 3,
                    // 5, 6 and so on are values.
                    if (count % 3 == 1)
                    {
                        // A flag whose value is not numeric makes Convert.ToInt32 throw, which
                        // aborts the whole read.
                        bg = Convert.ToInt32(temp.TagValue);
                    }
                    else if (count % 3 == 2)
                    {
                        TagFormat tempRead = dic.Value;

                        QualityDataType qualityData = GetQualityDataType(tempRead);
                        qualityData.isGoodBad = bg;
                        // Entries are keyed by tag ID, so Hashtable.Add throws if two measurements
                        // share one, and the table keeps no order; later steps rely on tagOrderBy
                        // and tagItemOrderBy instead.
                        qualityDatas.Add(qualityData.tagID, qualityData);
                    }
                    else if (count % 3 == 0)
                    {
                        TagFormat tempRead = dic.Value;

                        QualityDataType qualityData = GetQualityDataType(tempRead);
                        qualityData.isGoodBad = bg;
                        qualityDatas.Add(qualityData.tagID, qualityData);
                    }

                    count++;
                }
            }
            return qualityDatas;
        }

        /// <summary>
        /// TagFormat 与 QualityDataType转换
        /// </summary>
        /// <param name="TF"></param>
        /// <returns></returns>
        public static QualityDataType GetQualityDataType(TagFormat TF)
        {
            // The order and quality fields arrive as strings and become 0 when int.TryParse fails;
            // tagValueType is filled from TagTypeCodeID, and isGoodBad is left for the caller to
            // set.
            QualityDataType tagObjectValue = new QualityDataType();
            tagObjectValue.tagID = TF.TagID;
            tagObjectValue.tagTypeID = TF.TagTypeID;
            tagObjectValue.opName = TF.OpName;
            int.TryParse(TF.TagQuality, out int v);
            tagObjectValue.tagQuality = v;
            tagObjectValue.tagValueType = TF.TagTypeCodeID;
            int.TryParse(TF.TagOrderBy, out int tagv);
            tagObjectValue.tagOrderBy = tagv;
            int.TryParse(TF.TagItemOrderBy, out int tagi);
            tagObjectValue.tagItemOrderBy = tagi;
            tagObjectValue.tagProperty = TF.TagProperty;
            tagObjectValue.tagValue = TF.TagValue;


            return tagObjectValue;
        }

        /// <summary>
        /// 索引表插入 
        /// </summary>
        /// <returns></returns>
        public static bool
            BaseData_tagTable_QualityData_B5A_IndexInsert(string EngineID, string tagID, string EngineType, int EngineTypeID, string opName, int isGoodBad, string PartPalletCode, out int Id_tagCF)
        {
            // Calls the stored procedure with eight parameters, the last switched to output to
            // receive the new index ID. If the call reports failure, Id_tagCF stays 0 and false is
            // returned; the callers in this class ignore the bool and pass the ID on as it is.
            const string cmdText = "测量数据合格索引_增加";
            Id_tagCF = 0;
            SqlParameter[] parms = new SqlParameter[8] {
                new SqlParameter("@EngineID", EngineID),
                new SqlParameter("@TagID_CF", tagID),
                new SqlParameter("@EngineType", EngineType),
                new SqlParameter("@EngineTypeID", EngineTypeID),
                new SqlParameter("@工位号",opName),
                new SqlParameter("@托盘编号",PartPalletCode),
                new SqlParameter("@合格标志",isGoodBad),
                new SqlParameter("@Id_tagCF",Id_tagCF),
            };
            // Must be set before execution, or the new ID could not be read back from parms[7].
            parms[7].Direction = ParameterDirection.Output;
            if (DataAccess.ExecuteStoredProcedure(cmdText, ref parms))
            {
                Id_tagCF = Convert.ToInt32(parms[7].Value.ToString());
                return true;
            }
            return false;
        }

        /// <summary>
        /// 测量数据插入 
        /// </summary>
        /// <returns></returns>
        public static bool
            BaseData_tagTable_QualityData_B5A_Insert(int Id_tagCF, int engineTypeID, string engineID, string opName, DataTable dt, bool IsCheck = false)
        {
            // The first three values and @IsCheck are the same for every row. The others carry
            // only a type, a size and the dt column name they are bound to, and DataAccess
            // receives dt alongside them. TagValue is sized 100 and the descriptive fields 50.
            const string cmdText = "测量数据合格_增加";
            SqlParameter[] parms = new SqlParameter[13] {
                new SqlParameter("@Id_tagCF", Id_tagCF),
                new SqlParameter("@EngineTypeID", engineTypeID),
                new SqlParameter("@EngineID", engineID),
                new SqlParameter("@TagID", SqlDbType.Int,4,"TagID"),
                new SqlParameter("@TagValue", SqlDbType.NVarChar,100,"TagValue"),
                new SqlParameter("@IsGoodBad", SqlDbType.Int,4,"IsGoodBad"),
                new SqlParameter("@IsCheck",IsCheck),
                new SqlParameter("@测量位置",SqlDbType.NVarChar,50,"测量位置"),
                new SqlParameter("@测量项目",SqlDbType.NVarChar,50,"测量项目"),
                new SqlParameter("@理论值",SqlDbType.NVarChar,50,"理论值"),
                new SqlParameter("@上限值",SqlDbType.NVarChar,50,"上限值"),
                new SqlParameter("@下限值",SqlDbType.NVarChar,50,"下限值"),
                new SqlParameter("@测量单位",SqlDbType.NVarChar,50,"测量单位")
            };
            return DataAccess.ExecuteStoredProcedure(cmdText, ref parms, dt);
        }

        /// <summary>
        /// 气密数据保存
        /// </summary>
        public static int MesRead_J07MA150
            (string opName, string tagValue, string tagid)
        {
            int EngineID = 0;

            // Same entry shape as MesRead but for the leak test; a non-numeric tagValue throws
            // from Convert.ToInt32.
            EngineID = SaveQualityData_J07MA150(opName, Convert.ToInt32(tagValue), tagid);

            return EngineID;
        }

        /// <summary>
        /// 气密数据保存
        /// </summary>
        /// <param name="opName"></param>
        /// <param name="tagValue"></param>
        /// <returns></returns>
        private static int SaveQualityData_J07MA150(string opName, int tagValue, string tagID)
        {
            // Leak-test variant of SaveQualityData: it reads only the leak-test tags and builds
            // rows without a bolt list and without the "-2" suffix, and IsCheck takes its default
            // of false. Tag type 20 is written true both after the save and in the catch, so that
            // write happens however the save ends, unless the write itself throws.
            int Id_TagCF;
            int returnValue = 0;
            int EngineTypeID = 0;
            string EngineID = "";
            string EngineType = "";
            string PartPalletCode = "";
            try
            {
                ConcurrentDictionary<string, object> ValueKeyPairs = MIS_BASE.ReadPLC_OpName(opName);

                //序列化
                string json = JsonConvert.SerializeObject(ValueKeyPairs);

                ConcurrentDictionary<string, TagFormat> opTagList =
                    JsonConvert.DeserializeObject<ConcurrentDictionary<string, TagFormat>>(json);
                //所有的测量数据
                Hashtable QualityDatasHash = ReadPLC_OpName_Qd_J07MA150(opTagList);

                EngineTypeID = Convert.ToInt32(GetValueByTagTypeCodeID(opTagList, (int)MesWork.EnumTagTypeCodeID.发动机标记));
                EngineID = GetValueByTagTypeCodeID(opTagList, (int)MesWork.EnumTagTypeCodeID.受影响发动机ID).ToString();
                EngineType = GetValueByTagTypeCodeID(opTagList, (int)MesWork.EnumTagTypeCodeID.预拧紧BOMID).ToString();
                PartPalletCode = GetValueByTagTypeCodeID(opTagList, (int)MesWork.EnumTagTypeCodeID.托盘编码).ToString();
                EngineID = GetValueByTagTypeCodeID(opTagList, (int)MesWork.EnumTagTypeCodeID.受影响发动机ID).ToString();
                returnValue = Convert.ToInt32(GetValueByTagTypeCodeID(opTagList, (int)MesWork.EnumTagTypeCodeID.发动机是否通过));
                //获取表结构
                GetQualityDataTable(QualityDatasHash, opName, MIS_BASE.BasicDataTagValue, MIS_BASE.BasicDataTagValueUpDown, out DataTable dataTable);

                //插入索引表,返回索引ID
                BaseData_tagTable_QualityData_B5A_IndexInsert(EngineID, tagID, EngineType, EngineTypeID, opName, returnValue, PartPalletCode, out Id_TagCF);
                //插入数据表
                BaseData_tagTable_QualityData_B5A_Insert(Id_TagCF, EngineTypeID, EngineID, opName, dataTable);
                //独立存储工位对应发动机材料表
                bizFacade.BaseDataSystemMES.Material_Insert(opName, 1);

                //发送记录
                MesServerFunctions.SendMessageFun.SendMessage("24c", "111", opName);
                //清除数据保存状态位
                MIS_BASE.Write_TagTypeID(20, opName, true);
            }
            catch (Exception ex)
            {
                MIS_BASE.Write_TagTypeID(20, opName, true);
                ;
            }

            return returnValue;
        }

        /// <summary>
        /// 读取工位气密测量变量值  只能从PLC读取
        /// </summary>
        /// <param name="tagValues"></param>
        /// <returns></returns>
        public static Hashtable ReadPLC_OpName_Qd_J07MA150(ConcurrentDictionary<string, TagFormat> tagValues)
        {
            // 升序排序
            Dictionary<String, TagFormat> dictOrderAscValueObj =
                tagValues.OrderBy(x => x.Key)//升序
                .ToDictionary(k => k.Key, v => v.Value);
            // Selects tags by their code ID rather than by key prefix and turns each one into its
            // own entry with pass flag 1 and both orders set to 1. Every leak value therefore
            // lands in column 1 as item 1, and several such tags share that column.
            TagFormat temp;
            int count = 1;

            int bg = 1;

            Hashtable qualityDatas = new Hashtable();
            // 读取数据质量信息
            foreach (var dic in dictOrderAscValueObj)
            {
                // Compares code IDs as strings; equal integers give equal strings, so this works
                // as an integer match.
                if (dic.Value.TagTypeCodeID.ToString() == ((int)MesWork.EnumTagTypeCodeID.泄漏测试检测).ToString())
                {
                    temp = dic.Value;

                    TagFormat tempRead = dic.Value;

                    QualityDataType qualityData = GetQualityDataType(tempRead);
                    qualityData.isGoodBad = bg;
                    qualityData.tagItemOrderBy = 1;
                    qualityData.tagOrderBy = 1;
                    qualityData.tagOrderBy = 1;
                    qualityDatas.Add(qualityData.tagID, qualityData);

                }
            }
            return qualityDatas;
        }

        /// <summary>
        /// 工件属性配置传递
        /// </summary>
        public static Hashtable hashtable_EngineTypeID = new Hashtable();

        /// <summary>
        /// 工位完成数量返回
        /// </summary>
        /// <param name="opName"></param>
        /// <returns></returns>
        public static void OpNameCount_New(string opName, out int opNameCount, out int opNameCountTime)
        {
            // Both outputs stay 0 if the procedure call reports failure. The BigInt results are
            // narrowed with Convert.ToInt32, which throws OverflowException above the int range.
            opNameCount = 0;
            opNameCountTime = 0;
            string cmdText = "基本数据_工作日历_班次产量查询_New";

            SqlParameter[] strParam = new SqlParameter[3];

            strParam[0] = new SqlParameter("@工位号", opName);

            strParam[1] = new SqlParameter
                ("@在线产量", SqlDbType.BigInt);
            strParam[1].Direction = ParameterDirection.Output;

            strParam[2] = new SqlParameter
            ("@在线节拍", SqlDbType.BigInt);
            strParam[2].Direction = ParameterDirection.Output;

            if (DataAccess.ExecuteStoredProcedure(cmdText, ref strParam))
            {
                opNameCount = Convert.ToInt32(strParam[1].Value);
                opNameCountTime = Convert.ToInt32(strParam[2].Value);
            }
        }

        /// <summary>
        /// 添加发动机进入工位对应时间信息
        /// </summary>
        public static void
            WorkStartInsert_AutoWorkStation
            (string opName, string EngineID, int Pallet, DateTime arrivedTime, DateTime leavedTime, int TimeDiff, int Target,
            string lineType, string isPass, int OpNameUpDownType)
        {
            // Passes the ten values straight to the stored procedure; its result is discarded, so
            // callers learn nothing about a failed insert.
            const string cmdText = "测量数据发动机在线状态_增加数据_自动工位";
            SqlParameter[] parms = new SqlParameter[10] {
                new SqlParameter("@工位号",opName),
                new SqlParameter("@发动机号",EngineID),
                new SqlParameter("@托盘编号", Pallet),
                new SqlParameter("@到达时间", arrivedTime),
                new SqlParameter("@离开时间", leavedTime),
                new SqlParameter("@在线时间", TimeDiff),
                new SqlParameter("@目标时间", Target),
                new SqlParameter("@线体类型", lineType),
                new SqlParameter("@是否合格", isPass),
                new SqlParameter("@工位上下线类型", OpNameUpDownType)
            };
            DataAccess.ExecuteStoredProcedure(cmdText, ref parms);
        }

        public static void
            WorkStartInsert_V2022
            (string opName, DateTime arrivedTime, DateTime leavedTime, int TimeDiff, string isPass)
        {
            // Shorter record used by WorkStart: station, arrival, leave, dwell time and pass flag;
            // the result is discarded.
            const string cmdText = "测量数据发动机在线状态_增加数据_V2022";
            SqlParameter[] parms = new SqlParameter[5] {
                new SqlParameter("@工位号",opName),
                new SqlParameter("@到达时间", arrivedTime),
                new SqlParameter("@离开时间", leavedTime),
                new SqlParameter("@在线时间", TimeDiff),
                new SqlParameter("@是否合格", isPass)
            };
            DataAccess.ExecuteStoredProcedure(cmdText, ref parms);
        }

        /// <summary>
        /// 添加发动机进入工位对应时间信息
        /// </summary>
        public static void
            WorkStartInsert
            (string opName, DateTime arrivedTime, DateTime leavedTime, int TimeDiff, int Target, string lineType, string isPass, int OpNameUpDownType)
        {
            // Same as the automatic-station insert but without engine number and pallet; the
            // result is discarded.
            const string cmdText = "测量数据发动机在线状态_增加数据";
            SqlParameter[] parms = new SqlParameter[8] {
                new SqlParameter("@工位号",opName),
                new SqlParameter("@到达时间", arrivedTime),
                new SqlParameter("@离开时间", leavedTime),
                new SqlParameter("@在线时间", TimeDiff),
                new SqlParameter("@目标时间", Target),
                new SqlParameter("@线体类型", lineType),
                new SqlParameter("@是否合格", isPass),
                new SqlParameter("@工位上下线类型", OpNameUpDownType)

            };
            DataAccess.ExecuteStoredProcedure(cmdText, ref parms);
        }

        public static Hashtable hashtable_EngineGetOver_EngineTypeID = new Hashtable();

        public static Hashtable hashtable_EngineGetOver_EngineType = new Hashtable();

        public static Hashtable hashtable_EngineGetOver_EngineID = new Hashtable();

        public static Hashtable hashtable_EngineGetOver_OrderForm = new Hashtable();

        public static Hashtable hashtable_EngineGetOver = new Hashtable();

        public static Hashtable hashtable_PartPalletCode = new Hashtable();



        /// <summary>
        ///   分发控制器
        /// </summary>
        /// <param name="e"></param>
        public static void MIS_Funtion(object e)
        {
            // Entry point for one message. The text is split by MessageText.GetCmdStringList, and
            // the fourth part is JSON for CustomeEvetnArgs. Fewer than four parts, bad JSON, a
            // null field or any failure further down throws and is swallowed here, so nothing
            // reaches the caller.
            try
            {
                string NE = e.ToString();
                List<string> nE = MessageText.GetCmdStringList(NE);

                string sMESS = nE[0].ToString();

                string m_sMySub = nE[1].ToString();

                string m_sMySub2 = nE[2].ToString();

                string s = nE[3].ToString();

                CustomeEvetnArgs value = JsonConvert.DeserializeObject<CustomeEvetnArgs>(s);
                // A message whose JSON is null or that has no TagValue is dropped.
                if (value == null)
                    return;
                if (value.TagValue == null)
                    return;
                int iTagTypeID = Convert.ToInt32(value.TagTypeID);
                int iTagTypeCodeID;
                string opName = value.OpName.ToString();
                string tagValue;
                string tagId = value.TagID.ToString();
                iTagTypeCodeID = Convert.ToInt32(value.TagTypeCodeID);
                //值解析
                switch (iTagTypeID)
                {
                    //Bool型
                    case 11:
                        // For tag type 11 the value becomes "1" for "1" or "true" in any letter
                        // case and "0" otherwise, e.g. "True" gives "1" and "yes" gives "0"; other
                        // types pass their text through unchanged.
                        switch (value.TagValue.ToString().ToLower())
                        {
                            case "1":
                            case "true":
                                tagValue = "1";
                                break;
                            default:
                                tagValue = "0";
                                break;
                        }
                        break;
                    default:
                        tagValue = value.TagValue.ToString();
                        break;
                }
                //数据分发
                switch (iTagTypeCodeID)
                {
                    //质量数据
                    case (int)MesWork.EnumTagTypeCodeID.质量数据IsGoodBad:
                        // Runs the whole quality save on the calling thread; its return value is
                        // discarded.
                        MesRead(opName, tagValue, tagId);

                        break;
                    //Json报文回复  
                    case (int)MesWork.EnumTagTypeCodeID.命令解析:
                        break;
                    //工装数据
                    case (int)MesWork.EnumTagTypeCodeID.工装数据:
                        break;
                    //工艺开始  工艺开始用进站，而不用工艺完成
                    case (int)MesWork.EnumTagTypeCodeID.工序进站:
                        //保存质量数据
                        if (tagValue == "0")
                        {
                            //获取工位是否重新启动位
                            bool overRestart;
                            MIS_BASE.Read_EngineGetOver_PLC(opName, out overRestart);

                            //保存进站情况
                            WorkStart(value);
                        }
                        break;

                    case (int)MesWork.EnumTagTypeCodeID.单台发动机数据:
                        break;
                    case (int)MesWork.EnumTagTypeCodeID.发动机代号:
                        break;
                    case (int)MesWork.EnumTagTypeCodeID.工件号码2022:
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
            }
        }


        /// <summary>
        /// 工位调度控制器
        /// </summary>
        /// <param name="e"></param>
        private static void WorkStart(CustomeEvetnArgs e)
        {
            // Records one station pass and resets the station's PLC request flags. TimeStampBefore
            // is stored as the arrival time, TimeStamp as the leave time, and TagKeepTime as the
            // dwell. Convert.ToDateTime throws on a stamp it cannot parse, and the exception
            // propagates to MIS_Funtion before anything is written.
            string opName = ((object)e.OpName).ToString();
            DateTime TimeBefore = Convert.ToDateTime(e.TimeStampBefore);
            DateTime TimeAfter = Convert.ToDateTime(e.TimeStamp);
            int TimeDiff = e.TagKeepTime;
            string sts = "";//发动机达标
            int leaveIndex=0;//下线位
            string tvalue = "0";
            // Normalises the value the same way MIS_Funtion does. MIS_Funtion calls this only when
            // the value is "0", so the branch below runs on every call from there.
            switch (((object)e.TagValue).ToString().ToLower())
            {
                case "1":
                case "true":
                    tvalue = "1";
                    break;
                default:
                    tvalue = "0";
                    break;
            }
            int typeid = -1;
            int engtype = -1;
            string engid = "-1";
            string ortform = "-1";
            string lineType;
            int _pallet5;
            MIS_BASE.GetEngineTypeFromPLC(opName, out typeid, out engid, out ortform, out _pallet5, out lineType);
            if (tvalue == "0")
            {
                // The pass flag is read fresh from the PLC: exactly 1 gives "1", and any other
                // value, including 0, gives "0".
                leaveIndex = Convert.ToInt32(MIS_BASE.ReadPLC((int)MesWork.EnumTagTypeCodeID.发动机是否通过, opName));
                //记录数据保存

                if (leaveIndex == 1)
                {
                    sts = "1";
                }
                else
                {
                    sts = "0";
                }
                // The record is inserted before the flags are reset. If the insert or any flag
                // write throws, the later writes and the count message are skipped.
                WorkStartInsert_V2022(opName, TimeBefore, TimeAfter, TimeDiff, sts);
                //获取质量数据
                MIS_BASE.Write_TagTypeID((int)MesWork.EnumTagTypeCodeID.质量数据1路, opName, false);
                MIS_BASE.Write_TagTypeID((int)MesWork.EnumTagTypeCodeID.上料请求装配, opName, false);
                //存储记录点
                MIS_BASE.Write_TagTypeID((int)MesWork.EnumTagTypeCodeID.单台发动机数据, opName, false);
                MIS_BASE.Write_TagTypeID((int)MesWork.EnumTagTypeCodeID.发动机代号, opName, false);
                MIS_BASE.Write_TagTypeID(7, opName, false);
                //数据保存状态标志位
                MIS_BASE.Write_TagTypeID((int)MesWork.EnumTagTypeCodeID.质量数据保存, opName, false);
            }

            //发送记录
            MesServerFunctions.SendMessage.
                SendActuallyCount(opName,0);
        }
    }
}
