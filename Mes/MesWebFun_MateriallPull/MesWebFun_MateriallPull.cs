/*
 * Serves a web page's material-pull, finished-goods, defect-code, shift, online-operator,
 * work-time, delivery-note and direct-upload screens by turning bizFacade.MaterialPull query
 * results into JSON text. MateriallFuctionRequstBase is the public entry: it switches on a command
 * name and hands the station name to the matching private method. Most methods run one facade
 * query that fills a DataTable through an out parameter, then pass the table to JsonHelper or
 * build the JSON by hand. Delivery-note receiving runs ReceiveDistributionOrder,
 * MaterialPull_Document_Exec, MaterialPull_Document_Select and MaterialPull_Document_Receive in
 * that order, guarded by the shared static isExec flag. Status strings use a "0@" prefix for
 * success and "-1@" for failure, and the two-step receive flows read the new record id from after
 * the "0@".
 */
using System;
using System.Data;
using System.Text;
using MesWebFun_MateriallPull.BarCodeServer_Pro;

namespace MesWebFun_MateriallPull
{

    public class MesWebFun_MateriallPull
    {
        #region ·½·¨
        /// <summary>
        /// Static, so one flag is shared by every call in the process. MaterialPull_Document_Exec
        /// sets it before a delivery note is fetched, and MaterialPull_Document_Select clears it on
        /// each of its return paths, including the caught-exception path. A note that arrives while
        /// the flag is set gets the refusal message instead of being processed.
        /// </summary>
        private static bool isExec = false;

        /// <summary>
        /// cmd picks the handler, and opName is forwarded only to handlers that take a station
        /// name. A cmd that matches no case, including null (a string switch with no matching case
        /// simply skips every case), leaves result as "" and returns it.
        /// </summary>
        public static string MateriallFuctionRequstBase(string cmd, string opName)
        {
            string result = "";
            switch (cmd)
            {
                case "AMES_getMaterialInfo":
                    result = Init_WorkStationMaterial(opName);
                    break;
                case "AMES_InitMaterial_Dialog_MaterialNum":
                    result = InitMaterial_Dialog_MaterialNum(opName);
                    break;
                //取工位对应物料
                case "AMES_Init_MaterialNum_Combobox":
                    result = Init_MaterialNum_Combobox(opName);
                    break;
                // This query takes no station, so opName is ignored for this command.
                case "AMES_Init_Final_OrderNumber_Combobox":
                    result = Init_Final_OrderNumber_Combobox();
                    break;
                case "AMES_Init_FinalList_Combobox":
                    result = Init_FinalList_Combobox(opName);
                    break;
                case "AMES_Init_DefectCode_Combobox":
                    result = Init_DefectCode_Combobox(opName);
                    break;
                case "AMES_ConvertOpname_Ftt":
                    result = ConvertOpname_Ftt(opName);
                    break;
                // The shift list and the shift confirmation both ignore opName.
                case "AMES_GetClasses":
                    result = GetClasses();
                    break;
                case "AMES_Confirmclasses":
                    result = Confirmclasses();
                    break;
                case "AMES_initOnline":
                    result = initOnline(opName);
                    break;
            }
            return result;
        }
        #endregion

        #region IHttpHandler 成员

        /// <summary>
        /// Always returns false. It is an instance property, while every other member is static.
        /// </summary>
        public bool IsReusable
        {
            get { return false; }
        }


        //
        //(1)【物料拉动-初始化工位物料信息（含库存）】
        //
        private static string Init_WorkStationMaterial(string OpName)
        {
            // The facade fills this table through the out parameter. A null table makes the method
            // return "", and any other table, even an empty one, goes to JsonHelper with its row
            // count.
            DataTable dtWorkStationMaterial;
            //调用初始化工位物料信息(含库存）
            bizFacade.MaterialPull.getWorkStationMaterialInfo(OpName, out dtWorkStationMaterial);
            if (dtWorkStationMaterial != null)
            {
                // The row count is passed as the total that JsonHelper writes next to the rows.
                return JsonHelper.CreateJsonParameters(dtWorkStationMaterial, true, dtWorkStationMaterial.Rows.Count);
            }
            else
            {
                return "";
            }

        }

        //
        //(2)【物料拉动-初始化[物料拉动]工位物料列表】
        //
        private static string InitMaterial_Dialog_MaterialNum(string OpName)
        {
            // Builds a combobox array by hand. Each row's first column becomes "text", the row
            // index becomes "id", and only the first entry is marked selected. If the facade
            // returns null, nothing is appended and the result is "".
            DataTable dtWorkStationMaterial = null;
            //调用初始化工位物料信息(含库存）
            bizFacade.MaterialPull.InitMaterial_Dialog_MaterialNum(OpName, out dtWorkStationMaterial);
            StringBuilder strBuilder = new StringBuilder();
            if (dtWorkStationMaterial != null)
            {
                strBuilder.Append("[{");
                // With exactly one row, the single entry is opened, marked selected and closed
                // with "}]" in one append.
                if (dtWorkStationMaterial.Rows.Count == 1)
                {
                    strBuilder.Append(@"""id"":0,""text"":""" + dtWorkStationMaterial.Rows[0][0].ToString() + @""",""selected"":true}]");
                }
                else if (dtWorkStationMaterial.Rows.Count > 1)
                {
                    // The loop writes three kinds of pieces. Row 0 ends with ",{", middle rows end
                    // with "},{", and the last row ends with "}]". For rows A,B,C it yields
                    // [{"id":0,"text":"A","selected":true},{"id":1,"text":"B"},{"id":2,"text":"C"}].
                    // With two rows, only the first and last branches run.
                    for (int i = 0; i < dtWorkStationMaterial.Rows.Count; i++)
                    {
                        if (i == 0)
                        {
                            strBuilder.Append(@"""id"":" + i.ToString() + @",""text"":""" + dtWorkStationMaterial.Rows[0][0].ToString() + @""",""selected"":true},{");
                        }
                        // Uses the non-short-circuit & on two bools. Both sides are evaluated, and
                        // the outcome is the same as with &&, so only middle rows match.
                        if (i != dtWorkStationMaterial.Rows.Count - 1 & i != 0)
                        {
                            strBuilder.Append(@"""id"":" + i.ToString() + @",""text"":""" + dtWorkStationMaterial.Rows[i][0].ToString() + @"""},{");
                        }
                        else if (i == dtWorkStationMaterial.Rows.Count - 1)
                        {
                            strBuilder.Append(@"""id"":" + i.ToString() + @",""text"":""" + dtWorkStationMaterial.Rows[i][0].ToString() + @"""}]");
                        }
                    }
                }
                else
                {
                    // With zero rows the builder holds "[{". Cutting it to length 1 keeps "[", and
                    // appending "]" gives an empty array, "[]".
                    strBuilder.Length = 1;
                    strBuilder.Append("]");
                }
            }
            return strBuilder.ToString();
        }
        //
        //(3)【物料拉动-取物料描述】
        //
        private static string getMaterialNumInfo(string OpName, string MateraiNum)
        {
            //声明临时表
            DataTable dtMaterialInfo;
            //调用【物料拉动-取物料描述】
            bizFacade.MaterialPull.getMaterialNumInfo(OpName, MateraiNum, out dtMaterialInfo);
            //调用JsonHelper中转换方法
            if (dtMaterialInfo != null)
            {
                // A non-null table, even an empty one, is returned with its row count as the
                // total.
                return JsonHelper.CreateJsonParameters(dtMaterialInfo, true, dtMaterialInfo.Rows.Count);
            }
            else
            {
                // A null table returns this fixed text instead of JsonHelper output.
                return "{ total: 1,rows: }";
            }
        }
        //
        //(4)【物料拉动-初始化物料库存】
        //
        private static string initStockCount(string OpName, string MaterialNum)
        {
            //声明输出串
            string sUploadResult = "";
            // The facade is expected to replace this null with a table. The row-count check below
            // dereferences it without a null test.
            DataTable dtStockCount = null;
            //调用初始化工位库存方法
            bizFacade.MaterialPull.init_StockCount(OpName, MaterialNum,out dtStockCount);

            // Zero rows leave the result as "". Otherwise the whole table is serialized.
            if (dtStockCount.Rows.Count > 0)
            { 
                //输出串赋值
                sUploadResult = JsonHelper.DataTableToJson(dtStockCount);
            }
            //返回输出串 
            return sUploadResult;
        }
        //
        //(5)【物料拉动-初始化工位物料列表combobox】
        //
        private static string Init_MaterialNum_Combobox(string OpName)
        {
            //声明输出串
            string sUploadResult = "";
            // The table goes straight to DataTableToJson with no null or row check, so empty or
            // null results come out however JsonHelper renders them.
            DataTable dtMaterialNum_combobox = null;
            bizFacade.MaterialPull.Init_MaterialNumCombobox(OpName, out dtMaterialNum_combobox);
            //输出串赋值
            sUploadResult = JsonHelper.DataTableToJson(dtMaterialNum_combobox);
            //返回输出串 
            return sUploadResult;
        }
        //
        //(6)【成品入库-初始化入库工单号】
        //
        private static string Init_Final_OrderNumber_Combobox()
        {
            //声明输出串
            string sUploadResult = "";
            // Takes no station: the facade lists finished-goods order numbers across the board,
            // and the table is serialized without any row check.
            DataTable dtFinalOrderNumber = null;
            //初始化入库工单号
            bizFacade.MaterialPull.Init_FinalOrderNumberCombobox(out dtFinalOrderNumber);
            //输出串赋值
            sUploadResult = JsonHelper.DataTableToJson(dtFinalOrderNumber);
            //返回输出串 
            return sUploadResult;
        }
        //
        //(7)【物料消耗】
        //
        private static string Consume_stockcount(string OpName,string ConsumeNum,string OrderNumber,string CardNum)
        {
            //调用工位物料消耗方法
            bizFacade.MaterialPull.Consume_StockCount(OrderNumber, ConsumeNum,OpName,CardNum); 
            //返回输出串 
            return "";
        }
        //
        //(8)【工位名转换】
        //
        private static string ConvertOpname_Ftt(string Opname)
        {
            //声明输出串
            string sUploadResult = "";
            // Maps a station name to its station number. One or more rows are serialized, and zero
            // rows return "".
            DataTable dt_opname = null;
            //调用取工位编号方法
            bizFacade.MaterialPull.OpName_Convert_Select(Opname, out dt_opname);
            //输出串赋值
            if (dt_opname.Rows.Count > 0)
            {
                //输出串赋值
                sUploadResult = JsonHelper.DataTableToJson(dt_opname);
            }
            //返回输出串 
            return sUploadResult;
        }
        //
        //(9)【FTT工位零配件确认】
        //
        private static string Insert_FTT_Confirm(string Opname, string Final_EngineNum,string DefectGroup, string DefectCode)
        {
            //声明输出串
            string sUploadResult = "";
            // The facade writes the confirmation outcome into a table. Only the first cell of the
            // first row is returned, and zero rows give "".
            DataTable dt_FTTCONFIRM = null;
            //调用插入FTT工位零配件确认表方法
            bizFacade.MaterialPull.Confirm_EngineNum(Final_EngineNum, DefectGroup, DefectCode, Opname, out dt_FTTCONFIRM);
            //输出串赋值
            if(dt_FTTCONFIRM.Rows.Count > 0)
            {
                // The first cell's text is returned as-is, not as JSON.
                sUploadResult = dt_FTTCONFIRM.Rows[0][0].ToString();
            }
            //返回输出串 
            return sUploadResult;
        }
        //
        //(10)【FTT工位调用工位信息】
        //
        private static string Insert_FTT_Informatinon(string Opname,string EngineNum,string DefectGroup, string DefectCode, string ProblemDate,int callCount)
        {
            //声明输出串
            string sUploadResult = "";
            //调用插入FTT工位调用工位信息
            bizFacade.MaterialPull.Insert_FTTInformation(Opname,"2",EngineNum, DefectGroup, DefectCode, ProblemDate,callCount,out sUploadResult);
            //返回输出串 
            return sUploadResult;
        }
        //
        //(11)【成品入库-初始化入库序号】
        //
        private static string Init_FinalList_Combobox(string Opname)
        {
            //声明输出串
            string sUploadResult = "";
            // Lists finished-goods entry sequence numbers for the station. An empty table returns
            // "" rather than an empty JSON array.
            DataTable dtFinalList = null;
            //初始化入库序号
            bizFacade.MaterialPull.Init_FinalListCombobox(Opname,out dtFinalList);
            //输出串赋值
            if (dtFinalList.Rows.Count > 0)
            { 
                sUploadResult = JsonHelper.DataTableToJson(dtFinalList);
            }
            //返回输出串 
            return sUploadResult;
        }
        //
        //(12)【串件原因-初始化缺陷代码】
        //
        private static string Init_DefectCode_Combobox(string Opname)
        {
            //声明输出串
            string sUploadResult = "";
            // Defect codes for the station. An empty table returns "", so callers must handle a
            // non-JSON empty reply.
            DataTable dtDefectCode = null;
            //初始化缺陷代码
            bizFacade.MaterialPull.Init_DefectCodeCombobox(Opname, out dtDefectCode);
            //输出串赋值
            if (dtDefectCode.Rows.Count > 0)
            {
                sUploadResult = JsonHelper.DataTableToJson(dtDefectCode);
            }
            //返回输出串 
            return sUploadResult;
        }
        //
        //(13)初始化班次
        //
        private static string GetClasses()
        {
            //声明输出串
            string sUploadResult = null;
            // Starts as null, then is always replaced by JsonHelper's output for the shift table,
            // with no row or null check.
            DataTable dtClasses = null;
            //调用初始化班次
            bizFacade.MaterialPull.Getclasses(out dtClasses);
            //输出串赋值
            sUploadResult = JsonHelper.DataTableToJson(dtClasses);
            //返回输出串
            return sUploadResult;
        }
        //
        //(14)Onlineinfo查询
        //
        private static string initOnline(string opName)
        {
            // Builds a JSON array of operators online at the station. For each row, the stored
            // shift code is swapped for its description through ClassName_Select. An empty table
            // gives "[]".
            StringBuilder strUpload = new StringBuilder();
            DataTable dtOnlineInfo_Ori = null;
            string Classes = "";
            string OperatorName = "";
            string UpLoadTime = "";
            string EmployeeNum = "";
            string OpName = "";
            //调用initOnline初始化
            bizFacade.MaterialPull.Search_OnlineInfo(opName, out dtOnlineInfo_Ori);
            if (dtOnlineInfo_Ori != null)
            {
                strUpload.Append("[");
                if (dtOnlineInfo_Ori.Rows.Count > 0)
                {
                    for (int i = 0; i < dtOnlineInfo_Ori.Rows.Count; i++)
                    {
                        // Each row costs one extra ClassName_Select query to turn its shift code
                        // into a description.
                        Classes = dtOnlineInfo_Ori.Rows[i]["班次"].ToString();
                        DataTable dtAllClasses = null;
                        bizFacade.MaterialPull.ClassName_Select(Classes, out dtAllClasses);
                        // If the lookup finds nothing, Classes keeps the raw code from the online
                        // table, so the output then shows the code instead of the description.
                        if (dtAllClasses != null)
                        {
                            if (dtAllClasses.Rows.Count > 0)
                            {
                                Classes = dtAllClasses.Rows[0]["班次描述"].ToString();
                            }
                        }
                        OpName = dtOnlineInfo_Ori.Rows[i]["工位号"].ToString();
                        EmployeeNum = dtOnlineInfo_Ori.Rows[i]["操作者工号"].ToString();
                        OperatorName = dtOnlineInfo_Ori.Rows[i]["操作者姓名"].ToString();
                        UpLoadTime = dtOnlineInfo_Ori.Rows[i]["操作时间"].ToString();
                        // Every object ends with a comma. The extra comma after the last one is
                        // trimmed after the loop.
                        strUpload.Append("{\"工位号\":\"" + OpName + "\",\"操作者工号\":\"" + EmployeeNum + "\",\"操作者姓名\":\"" + OperatorName + "\",\"班次\":\"" + Classes + "\",\"操作时间\":\"" + UpLoadTime + "\"},");
                    }
                    // Runs only after at least one object was appended, so it removes the trailing
                    // comma and never the opening "[". For two rows the text goes from
                    // "[{..},{..}," to "[{..},{..}".
                    strUpload.Remove(strUpload.Length - 1, 1);
                }
            }
            strUpload.Append("]");
            return strUpload.ToString();
        }
        //
        //(15)onlineinfo登录
        //
        private static string Confirmclasses()
        {
            //声明输出串
            string sUploadResult = "";
            // ConfirmClass writes a shift code into sUploadResult, and that code is reused as the
            // key for ClassName_Select. The method returns the shift's description, or "" when no
            // description row exists.
            DataTable dtConfirmclasses = null;
            //调用确认班次
            bizFacade.MaterialPull.ConfirmClass(out sUploadResult);
            string Classes = "";
            // The input here is the value ConfirmClass just produced, so the two calls must run in
            // this order.
            bizFacade.MaterialPull.ClassName_Select(sUploadResult, out dtConfirmclasses);
            if (dtConfirmclasses != null)
            {
                if (dtConfirmclasses.Rows.Count > 0)
                {
                    Classes = dtConfirmclasses.Rows[0]["班次描述"].ToString();
                }
            }

            return Classes;
        }
        //
        //(16)Onlineinfo长登录
        //
        private static string WorkingHours_OnlineInfo(string Opname,string Password,string Classes,string OperatorName)
        {
            // Returns the status string the facade writes for the working-hours insert, unchanged.
            string WorkingHour_Success = "";
            // The facade takes OperatorName before Password, which differs from this method's own
            // parameter order.
            bizFacade.MaterialPull.Insert_WorkingHours(Opname, OperatorName, Password, Classes, out WorkingHour_Success);
            return WorkingHour_Success;
        }
        //
        //(17)报工查询工单
        //
        private static string OrderNum_Query(string start_time, string end_time)
        {
            // Expands two day strings into a whole-day range before querying. For example, start
            // "X" becomes "X 00:00:00" and end "Y" becomes "Y 23:59:59", so both end days are
            // fully included.
            string sUploadResult = "";
            DataTable dt_ordernum = null;

            start_time = start_time + " 00:00:00";
            end_time = end_time + " 23:59:59";

            bizFacade.MaterialPull.Init_OrderNum_Query(start_time,end_time,out dt_ordernum);

            // The table is dereferenced without a null check. Zero rows return "".
            if (dt_ordernum.Rows.Count > 0)
            {
                sUploadResult = JsonHelper.DataTableToJson(dt_ordernum);
            }
            return sUploadResult;
        }
        //
        //(18)报工查询查询
        //
        private static string init_WorkTime(string Opname, string Ordernum)
        {
            // Builds the work-report array by hand, in the same style as initOnline, translating
            // each row's shift code into its description.
            StringBuilder SearchResult = new StringBuilder();
            string Classes = "";
            // TotalCount is always 1 here and is passed to Init_Worktime as is.
            int TotalCount = 1;
            string OpName = "";
            string EmployeeNum = "";
            string EmployeeName = "";
            string UploadCount = "";
            string UpLoadTime = "";
            string OrderNum = "";
            string ProductType = "";
            DataTable dt_OriInfo = null;

            // Ordernum is passed before Opname, the reverse of this method's parameter order.
            bizFacade.MaterialPull.Init_Worktime(Ordernum, Opname,TotalCount,out dt_OriInfo);
            if (dt_OriInfo != null)
            {
                SearchResult.Append("[");
                if (dt_OriInfo.Rows.Count > 0)
                {
                    for (int i = 0; i < dt_OriInfo.Rows.Count; i++)
                    {
                        DataTable dt_Classes = null;
                        Classes = dt_OriInfo.Rows[i]["班次"].ToString();
                        // One ClassName_Select query per row. If it finds no description, the raw
                        // shift code stays in Classes.
                        bizFacade.MaterialPull.ClassName_Select(Classes, out dt_Classes);
                        if (dt_Classes != null)
                        {
                            if (dt_Classes.Rows.Count > 0)
                            {
                                Classes = dt_Classes.Rows[0]["班次描述"].ToString();
                            }
                        }
                        OrderNum = dt_OriInfo.Rows[i]["订单号"].ToString();
                        OpName = dt_OriInfo.Rows[i]["工位号"].ToString();
                        EmployeeNum = dt_OriInfo.Rows[i]["操作者工号"].ToString();
                        EmployeeName = dt_OriInfo.Rows[i]["员工姓名"].ToString();
                        UploadCount = dt_OriInfo.Rows[i]["报工数量"].ToString();
                        UpLoadTime = dt_OriInfo.Rows[i]["报工时间"].ToString();
                        // Writes the fields in the order order number, station, employee name,
                        // employee number, quantity, shift, time, each as a JSON string value.
                        SearchResult.Append("{\"订单号\":\"" + OrderNum + "\",\"工位号\":\"" + OpName + "\",\"员工姓名\":\"" + EmployeeName + "\",\"操作者工号\":\"" + EmployeeNum + "\",\"报工数量\":\"" + UploadCount + "\",\"班次\":\"" + Classes + "\",\"报工时间\":\"" + UpLoadTime + "\"},");
                    }
                    // Drops the trailing comma after the last object. It runs only when at least
                    // one row was written.
                    SearchResult.Remove(SearchResult.Length - 1, 1);
                }
            }
            SearchResult.Append("]");
            return SearchResult.ToString();
        }
        //
        //(19)报工数量总和
        //
        private static string Worktime_completeCount(string OrderNum)
        {
            // Defaults to "0", so a null or empty result reads as a zero total rather than "".
            string totalCount = "0";
            DataTable dt_completeCount = null;

            bizFacade.MaterialPull.workTime_CompleteCount(OrderNum, out dt_completeCount);
            if (dt_completeCount != null)
            {
                if (dt_completeCount.Rows.Count > 0)
                {
                    // The total is taken from the first cell of the first row.
                    totalCount = dt_completeCount.Rows[0][0].ToString();
                }
            }
            return totalCount;
        }
        //
        //(20)报工统计查询
        //
        private static string init_Statistics(string Opname, string Ordernum)
        {
            // An empty table returns "". Otherwise the statistics rows are serialized.
            string init_Statisticsresult = "";
            DataTable dt_init = null;

            // Ordernum comes before Opname in the facade call, swapped relative to this method's
            // parameters.
            bizFacade.MaterialPull.init_Statistics(Ordernum, Opname, out dt_init);

            if (dt_init.Rows.Count > 0)
            {
                init_Statisticsresult = JsonHelper.DataTableToJson(dt_init);
            }
            return init_Statisticsresult;
        }
        //
        //(21)报工统计中确认人员
        //
        private static string Confirm_Person(string OperatorName)
        {
            // Defaults to "0" when the facade returns no table or no rows. Otherwise the first
            // cell of the first row is returned.
            string personname = "0";
            DataTable dt_person = null;
            bizFacade.MaterialPull.Confirm_Person(OperatorName, out dt_person);

            if (dt_person != null)
            {
                if (dt_person.Rows.Count > 0)
                {
                    personname = dt_person.Rows[0][0].ToString();
                }
            }
            return personname;
        }
        //
        //(22)报工统计中初始化机型
        //
        private static string Init_OrderNum_data(string Ordernum)
        {
            // Serializes the facade's data for the order number. An empty table returns "", and
            // the table is not checked for null.
            string Prodata = "";
            DataTable dt_Prodata = null;
            bizFacade.MaterialPull.Init_Ordernum_data(Ordernum, out dt_Prodata);

            if (dt_Prodata.Rows.Count > 0)
            {
                Prodata = JsonHelper.DataTableToJson(dt_Prodata);
            }
            return Prodata;
        }
        //
        //(23)班次代码选择
        //
        private static string ClassesCodeSelect(string ClassesName)
        {
            // The reverse of ClassName_Select: it looks up a shift code from a shift description.
            // It returns "" when nothing matches.
            string ClassesCode = "";
            DataTable dtClassCode = null;

            bizFacade.MaterialPull.ClassCode_Select(ClassesName, out dtClassCode);
            if (dtClassCode != null)
            {
                if (dtClassCode.Rows.Count > 0)
                {
                    ClassesCode = dtClassCode.Rows[0]["班次代码"].ToString();
                }
            }

            return ClassesCode;
        }
        //
        //(24)报工记录产生
        //
        private static string Insert_WorkTime(string Opname,string Ordernum,string OperatorName,string Classes,string EngineType, int Count,string UploadTime)
        {
            // The result is always "". The outcome of the insert below is not passed back to the
            // caller.
            string InsertResult="";

            bizFacade.MaterialPull.Workinghours_Insert(Ordernum,EngineType, Opname, Count, OperatorName, Classes, UploadTime);

            return InsertResult;
        }
        //
        //(25)配送单接收
        //
        private static string ReceiveDistributionOrder(string distributionNum)
        {
            // A null number returns "". Otherwise the note is first checked against notes already
            // received. Existing rows produce an "already received" message, and an empty number
            // produces a "please scan" prompt. Only a new, non-empty number goes on to
            // MaterialPull_Document_Exec. A null lookup table or any exception leaves whatever
            // text test held.
            string test = "";
            try
            {

                if (distributionNum == null)
                    return test;

                DataTable dt = null;
                // This lookup runs even for an empty number, because the empty-string check comes
                // only after it finds no rows.
                bizFacade.MaterialPull.DocumentOutLineInfo_Select(distributionNum, out dt);
                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        test = "配送单号: " + distributionNum + " 已经接收!";
                        return test;
                    }
                    else
                    {
                        if (distributionNum == "")
                        {
                            test = "请扫描配送单号！";
                            return test;
                        }
                        else
                        {
                            // Hands off to the isExec guard, which decides whether this request
                            // may fetch and receive the note.
                            test = MaterialPull_Document_Exec(distributionNum);

                        }

                    }
                }
            }
            catch
            {

            }

            return test;
        }
        private static string MaterialPull_Document_Exec(string distributionNum)
        {
            string test = "";
            // Sets the flag before the fetch, so a second note arriving before
            // MaterialPull_Document_Select clears it gets "不允许接收！" instead.
            if (!isExec)
            {
                isExec = true;
                test = MaterialPull_Document_Select(distributionNum);
            }
            else
            {
                test = "不允许接收！";
            }
            return test;
        }

        /// <summary>
        /// Reads the work center from the first station-info row. Without one, it clears isExec and
        /// stops. Otherwise it fetches the note for that work center through BarCodeSever, stores
        /// the rows with MaterialPull_DocumentInfo_Add, and on success finishes with
        /// MaterialPull_Document_Receive using the same client instance.
        /// </summary>
        private static string MaterialPull_Document_Select(string distributionNum)
        {
            string test;
            try
            {
                string Work_Center = "";

                DataTable dt = null;

                bizFacade.MaterialPull.WorkStationInfo_Select(out dt);

                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        // Only the first row's work center is used, even if several rows come
                        // back.
                        Work_Center = dt.Rows[0]["工作中心"].ToString();
                    }
                }

                if (Work_Center == "")
                {
                    test = "工作中心为空！";
                    // The flag is cleared before this early return as well, so a missing work
                    // center does not block later requests.
                    isExec = false;
                    return test;
                }
                // Calling ToString on a string returns the same text. The caller already returned
                // on null, so this call does not hit a null.
                string distributionNumObj = distributionNum.ToString();

                DataTable dtDocument_Select;
                BarCodeSever barCodeService_Document = new BarCodeSever();

                // The note is fetched by number and work center. The returned DataSet must contain
                // at least one table, or the next line throws and the catch reports the unknown
                // error.
                DataSet dsDocument_Select = barCodeService_Document.Web_MaterialPull_DocumentNum_Select(distributionNumObj, Work_Center);

                dtDocument_Select = dsDocument_Select.Tables[0];

                if (dtDocument_Select != null)
                {
                    if (dtDocument_Select.Rows.Count > 0)
                    {
                        bool bDocumentResult;
                        // A false result is reported as a repeated receive, with the note number
                        // inside the "-1@" message.
                        bDocumentResult = bizFacade.MaterialPull.MaterialPull_DocumentInfo_Add(dtDocument_Select);
                        if (bDocumentResult)
                        {
                            test = MaterialPull_Document_Receive(distributionNumObj, barCodeService_Document);
                        }
                        else
                        {
                            test = "-1@失败,[" + distributionNumObj + "]不能重复接收！";
                        }
                    }
                    else
                    {
                        test = "-1@失败,[" + distributionNumObj + "]无此配送单信息！";
                    }
                }
                else
                {
                    test = "-1@失败,[" + distributionNumObj + "]无此配送单信息！";
                }

            }
            catch (Exception)
            {
                test = "-1@未知错误，联系管理员！";
            }

            // Reached after success, after every failure message and after a caught exception, so
            // the guard always reopens once a fetch attempt ends.
            isExec = false;
            return test;
        }

        /// <summary>
        /// First creates a pre-receive record, whose status string "0@&lt;id&gt;" carries the
        /// record id. It then reads that record back, sends its fields to the BarCodeSever verify
        /// call, and checks the receipt's PROCESS_STATUS. The outcome is stored with
        /// MaterialPull_DocumentInfo_NoticeOK, flag 1 only when the verify returned "0@" and the
        /// status is "SUCCESS", flag 0 otherwise.
        /// </summary>
        private static string MaterialPull_Document_Receive(string document_Num, BarCodeSever BarCodeServer_Document)
        {
            string result = "";
            try
            {
                string ID;
                string OrderNum;
                string FacName;
                string WorkCenter;
                string OpName;
                string Document_Num;
                string MaterialNum;
                string ReceiveFlag;
                string Type;
                string CreateDocument_Num;
                string uidResult;

                //预接收
                bizFacade.MaterialPull.MaterialPull_DocumentInfo_CreateRecord(document_Num, out uidResult);

                // Requiring more than 2 characters keeps Substring(0, 2) in range. A status of 2
                // characters or fewer skips everything and returns "".
                if (uidResult.Length > 2)
                {
                    if (uidResult.Substring(0, 2) == "0@")
                    {
                        //配送单的记录id
                        CreateDocument_Num = uidResult.Substring(2, uidResult.Length - 2);
                        if (CreateDocument_Num == "")
                            return "-1@失败,[" + document_Num + "]产生接收记录失败";

                        DataTable dtDocument_Select_Result;
                        // Looks up the pre-receive record by note number and the new id. Only its
                        // first row is used.
                        bizFacade.MaterialPull.MaterialPull_DocumentInfo_ReceiveRecord_Select(document_Num, CreateDocument_Num, out dtDocument_Select_Result);

                        if (dtDocument_Select_Result != null)
                        {
                            if (dtDocument_Select_Result.Rows.Count > 0)
                            {
                                //接收记录的值
                                ID = dtDocument_Select_Result.Rows[0]["ID"].ToString();
                                OrderNum = dtDocument_Select_Result.Rows[0]["订单号"].ToString();
                                FacName = dtDocument_Select_Result.Rows[0]["工厂"].ToString();
                                WorkCenter = dtDocument_Select_Result.Rows[0]["工作中心"].ToString();
                                OpName = dtDocument_Select_Result.Rows[0]["工位号"].ToString();
                                Document_Num = dtDocument_Select_Result.Rows[0]["配送单号"].ToString();
                                MaterialNum = dtDocument_Select_Result.Rows[0]["物料号"].ToString();
                                ReceiveFlag = dtDocument_Select_Result.Rows[0]["是否接收"].ToString();
                                Type = dtDocument_Select_Result.Rows[0]["类型"].ToString();

                                string woResult;

                                // The id from the pre-receive step is sent with the record's
                                // fields, so the service can tie its verification to this receive
                                // attempt.
                                woResult = BarCodeServer_Document.Web_MaterialPull_DocumentNum_VerifyOK(ID, OrderNum, FacName, WorkCenter, OpName, Document_Num, MaterialNum, ReceiveFlag, Type, CreateDocument_Num);
                                if (woResult.Length > 2)
                                {
                                    if (woResult.Substring(0, 2) == "0@")
                                    {
                                        // Runs only after a "0@" verify result. It reads the
                                        // service's own receipt record, and only the first row's
                                        // PROCESS_STATUS decides the notice flag.
                                        DataSet dsresult = BarCodeServer_Document.Select_DocumentReceptCord_Result(document_Num, CreateDocument_Num);
                                        DataTable dt = dsresult.Tables[0];

                                        if (dt != null)
                                        {
                                            if (dt.Rows.Count > 0)
                                            {
                                                string PROCESS_STATUS = dt.Rows[0]["PROCESS_STATUS"].ToString();

                                                // Any status other than exactly "SUCCESS", including
                                                // an empty one, is recorded as a failure with flag
                                                // 0.
                                                if (PROCESS_STATUS != "SUCCESS")
                                                {
                                                    bizFacade.MaterialPull.MaterialPull_DocumentInfo_NoticeOK(document_Num, CreateDocument_Num, 0, woResult);
                                                }
                                                else
                                                {
                                                    bizFacade.MaterialPull.MaterialPull_DocumentInfo_NoticeOK(document_Num, CreateDocument_Num, 1, woResult);
                                                }
                                            }
                                            else
                                            {
                                                bizFacade.MaterialPull.MaterialPull_DocumentInfo_NoticeOK(document_Num, CreateDocument_Num, 0, woResult);
                                            }
                                        }
                                        else
                                        {
                                            bizFacade.MaterialPull.MaterialPull_DocumentInfo_NoticeOK(document_Num, CreateDocument_Num, 0, woResult);
                                        }
                                    }
                                    else
                                    {
                                        bizFacade.MaterialPull.MaterialPull_DocumentInfo_NoticeOK(document_Num, CreateDocument_Num, 0, woResult);
                                    }
                                }
                                // The verify string is returned with the note number appended in
                                // brackets, whether it reported success or failure. A verify reply
                                // of 2 characters or fewer is returned the same way but without
                                // any notice.
                                result = woResult + "[" + document_Num + "]";
                            }
                            else
                            {
                                result = "-1@失败,[" + document_Num + "]产生接收记录失败";
                            }
                        }
                        else
                        {
                            result = "-1@失败,[" + document_Num + "]产生接收记录失败";
                        }
                    }
                    else
                    {
                        // A pre-receive status that does not start with "0@" is returned unchanged
                        // as the error text.
                        result = uidResult;
                    }
                }
            }
            catch (Exception)
            {
                // Any exception in the chain, from the facade or the service client, becomes this
                // generic failure text with the note number.
                result = "-1@未知错误，[" + document_Num + "]联系管理员！";
            }

            return result;
        }
        //
        //直接上线工序
        //
        /// <summary>
        /// 直接上线工序指南进行预接收
        /// </summary>
        /// <param name="OpName">工位号</param>
        /// <param name="document_Num">配送单号</param>
        /// <returns></returns>
        private static string initDirectUpload(string OpName, string document_Num)
        {


            // The default "[{}]" is returned when the number is null or when any exception is
            // swallowed below.
            string result = "[{}]";
            try
            {
                DataTable dtDUprocess = new DataTable();
                string test;
                String sWorkCenter;
                // The work center is read before the null check on document_Num, so this query
                // runs even for a null number.
                sWorkCenter = DirectUpload_Ini_WKC();
                if (document_Num == null)
                    return result;
                DataSet dsPreProcess_Select;
                DataTable dtPreProcess_Select;
                BarCodeSever barCodeService_DUload = new BarCodeSever();

                // The DataSet from the service must hold at least one table, or Tables[0] throws
                // and the swallowed exception leaves "[{}]".
                dsPreProcess_Select = barCodeService_DUload.Web_DirectUpload_Document_Select(document_Num, sWorkCenter);
                dtPreProcess_Select = dsPreProcess_Select.Tables[0];
                // The delete, add and select are all keyed by OpName and run in this order, so the
                // select reads back the rows added just now for this station.
                bizFacade.MaterialPull.DirectUpload_VerifyTempTable_Delete(OpName);
                bizFacade.MaterialPull.DirectUpload_VerifyTempTable_Add(OpName, dtPreProcess_Select);
                bizFacade.MaterialPull.DirectUpload_VerifyTempTable_Select(OpName, document_Num,out test, out dtDUprocess);
                if (dtDUprocess == null)
                {
                    test = "条码查询失败！请重新扫描";
                    // A null result table returns {"result":"1"}. The message set in test is not
                    // part of the reply.
                    return result = "{\"result\":\"1\"}";
                }
                else
                {
                    if (dtDUprocess.Rows.Count == 0)
                    {
                        test = "条码查询失败！请重新扫描";
                    }
                  // An empty table is still serialized. The message placed in test does not change
                  // the reply.
                  result =  JsonHelper.DataTableToJson(dtDUprocess);
                }
            }
            catch (Exception)
            {             
                
            }

            return result;
        }
        /// <summary>
        /// Returns the first row's work-center code, or "" when the facade gives no table or no
        /// rows.
        /// </summary>
        private static string DirectUpload_Ini_WKC()
        {
            string sWorkCenter = "";
            DataTable dt = bizFacade.MaterialPull.DirectUpload_WorkCenterCode_Select();
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    sWorkCenter = dt.Rows[0]["工作中心"].ToString();
                }
            }

            return sWorkCenter;
        }

        /// <summary>
        /// Looks up the scanned barcode in this station's temporary verify rows for the note and
        /// serializes the result. Any exception leaves "".
        /// </summary>
        private static string DirectUpload_Verify(string OpName, string document_Num, string barcode)
        {

            string result = "";

            try
            {
                string test;
                DataTable dt;

                bizFacade.MaterialPull.DirectUpload_VerifyTempTable_Barcode_Select(OpName,document_Num,barcode,out test,out dt);
                result = JsonHelper.DataTableToJson(dt);

                
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Confirms the scanned note in two steps. It first marks the temporary rows as verified,
        /// which yields "0@&lt;id&gt;", then reads the receive record, maps its station to the
        /// partner station number, and sends the fields to the service. The notice flag is 1 when
        /// the service reply starts with "0@" and 0 otherwise, and the reply is returned as JSON.
        /// </summary>
        private static string DirectUpload_Barcode_Verify_OK(string OpName, string document_Num)
        {
            string result = "";
            try
            {

                if (document_Num == null)
                    return result;

                string verResult;
                string CreateDocument_Num;
                string ID;
                string OrderNum;
                string FacName;
                string WorkCenter;
                string PM_OpName;
                string Document_Num;
                string MaterialNum;
                string ReceiveFlag;

                bizFacade.MaterialPull.DirectUpload_VerifyTempTable_VerifyOK(OpName,document_Num, out verResult);

                // Requiring more than 2 characters keeps Substring(0, 2) in range. A status of 2
                // characters or fewer leaves the reply "".
                if (verResult.Length > 2)
                {
                    if (verResult.Substring(0, 2) == "0@")
                    {
                        //配送单的记录id
                        CreateDocument_Num = verResult.Substring(2, verResult.Length - 2);
                        if (CreateDocument_Num == "")
                            return result;

                        DataTable dtPreProcess_Select_Ori;
                        bizFacade.MaterialPull.DirectUpload_ReceiveRecord_Select(OpName, document_Num, CreateDocument_Num, out dtPreProcess_Select_Ori);

                        if (dtPreProcess_Select_Ori != null)
                        {
                            if (dtPreProcess_Select_Ori.Rows.Count > 0)
                            {

                                ID = dtPreProcess_Select_Ori.Rows[0]["ID"].ToString();
                                OrderNum = dtPreProcess_Select_Ori.Rows[0]["订单号"].ToString();
                                FacName = dtPreProcess_Select_Ori.Rows[0]["工厂"].ToString();
                                WorkCenter = dtPreProcess_Select_Ori.Rows[0]["工作中心"].ToString();
                                PM_OpName = dtPreProcess_Select_Ori.Rows[0]["工位号"].ToString();
                                Document_Num = dtPreProcess_Select_Ori.Rows[0]["配送单号"].ToString();
                                MaterialNum = dtPreProcess_Select_Ori.Rows[0]["物料号"].ToString();
                                ReceiveFlag = dtPreProcess_Select_Ori.Rows[0]["是否接收"].ToString();

                                // The service receives the mapped station number, not the record's
                                // own station. If no mapping row exists, it receives "".
                                PM_OpName = DirectUpload_Ini_Opname(PM_OpName);

                                string PreResult;

                                // Unlike the delivery-note flow, this one creates a fresh service
                                // client for the verify call.
                                BarCodeSever barCodeService_WorkTime = new BarCodeSever();
                                PreResult = barCodeService_WorkTime.Web_DirectUpload_Document_VerifyOK(ID, OrderNum, FacName, WorkCenter, PM_OpName, Document_Num, MaterialNum, ReceiveFlag, CreateDocument_Num);
                                if (PreResult.Length > 2)
                                {
                                    if (PreResult.Substring(0, 2) == "0@")
                                    {
                                        // OpName, the caller's station, keys the temporary-table
                                        // notice, while PM_OpName is used only for the service
                                        // call.
                                        bizFacade.MaterialPull.DirectUpload_VerifyTempTable_NoticeOK(OpName, document_Num, CreateDocument_Num, 1, PreResult);
                                    }
                                    else
                                    {
                                        bizFacade.MaterialPull.DirectUpload_VerifyTempTable_NoticeOK(OpName, document_Num, CreateDocument_Num, 0, PreResult);
                                    }
                                    // The service's status string is serialized with ObjectToJson,
                                    // so the caller gets it as a JSON value whether it reported
                                    // success or failure.
                                    result = JsonHelper.ObjectToJson(PreResult);
                                }
                            }
                        }
                    }
                    else {
                        // A verify status that does not start with "0@" is serialized and returned
                        // as the error reply.
                        result = JsonHelper.ObjectToJson(verResult);
                    }
                }
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Maps a station number to the value in the first row's "指南工位号" column. Returns "" when
        /// the facade returns no table or no rows.
        /// </summary>
        private static string DirectUpload_Ini_Opname(string opName_Ori)
        {
            string opName = "";
            DataTable dt = bizFacade.MaterialPull.DirectUpload_OpName_Select(opName_Ori);
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    opName = dt.Rows[0]["指南工位号"].ToString();
                }
            }

            return opName;
        }
        #endregion
    }
}
