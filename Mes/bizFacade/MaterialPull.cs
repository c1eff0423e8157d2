/*
 * Wraps the database calls of a shop-floor material-pull, work-hour and defect-recording system
 * behind static methods. Each method either builds SQL text, with caller values placed inside
 * quoted literals after SqlText doubles their apostrophes, or names a stored procedure and fills a
 * SqlParameter array, then hands it to DataAccess. Results come back through an out DataTable, an
 * out message read from an output parameter, or the helper's bool passed straight through. The
 * class keeps no state between calls, so nothing in it forces an order of calls. Output-parameter
 * messages are read only after the helper reports success; otherwise the out string keeps the
 * empty value set at the start.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using DataLinkMesWork;

namespace bizFacade
{

    /// <summary>
    /// Every member is static. Methods declared void discard the helper's result, so a caller of
    /// those learns only what the out table holds afterwards.
    /// </summary>
    public class MaterialPull
    {
        /// <summary>
        /// 将文本值转义为SQL字符串字面量内容
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string SqlText(string value)
        {
            // Doubling each apostrophe keeps the value inside one T-SQL string literal: A'B
            // becomes A''B, which the server reads back as A'B. Only apostrophes are changed, with
            // no trimming or length check. Null returns null, and C# string concatenation turns
            // that into an empty literal '' in every query below.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 获取物料拉动_工位物料需求单_转移_查询_单号
        /// </summary>
        /// <param name="orderNum_Check"></param>
        /// <param name="orderNum"></param>
        /// <param name="opName_Checked"></param>
        /// <param name="opName">工位号</param>
        /// <param name="type_Check"></param>
        /// <param name="type"></param>
        /// <param name="dt">出参数据列表</param>
        public static void MaterialPush_ListNumer_Select(int orderNum_Check,string orderNum,int opName_Checked,string opName,int type_Check,string type, out DataTable dt)
        {
            DataTable resultTable;
            // A batch that starts with a procedure name runs that procedure without EXEC, and the
            // arguments are positional, so their order must match the procedure's parameter order.
            // The int flags go in unquoted. For example, flags 1, 0, 1 with order A1, station OP10
            // and type X give: 物料拉动_工位物料需求单_转移_查询_单号 1,'A1',0,'OP10',1,'X'.
            string sql = "物料拉动_工位物料需求单_转移_查询_单号 " + orderNum_Check.ToString() + ",'" + SqlText(orderNum) + "'," + opName_Checked.ToString() + ",'" + SqlText(opName) + "'," + type_Check.ToString() + ",'"+SqlText(type)+"'";
            // The helper's result is not checked, so dt gets whatever the helper left in
            // resultTable.
            DataAccess.ExecuteDataTable(sql, out resultTable);
            dt = resultTable;
        }
        /// <summary>
        /// 获取物料拉动_工位物料需求单_转移_查询_详情
        /// </summary>
        /// <param name="listNumber"></param>
        /// <param name="opName"></param>
        /// <param name="dt"></param>
        public static void MaterialPush_Details_Select(string listNumber,string opName, out DataTable dt)
        {
            DataTable resultTable;
            // Positional call with two quoted arguments: the list number first, then the station.
            string sql = "物料拉动_工位物料需求单_转移_查询 '" + SqlText(listNumber) + "','"+SqlText(opName)+"'";
            DataAccess.ExecuteDataTable(sql, out resultTable);
            dt = resultTable;
        }

        /// <summary>
        /// 物料拉动调用MES传入工位需求单后，生成线边库存
        /// </summary>
        /// <param name="opName">工位号</param>
        /// <param name="DistributionNum">配送单号</param>
        /// <returns></returns>
        public static bool DistributionNum(string opName, string DistributionNum)
        {
            string sql = "物料拉动_线边库存_接受物料_物料需求单";
            // The values travel as typed parameters, so SqlText is not applied here. The method
            // returns the helper's bool unchanged.
            SqlParameter[] parameters = new SqlParameter[2];
            parameters[0] = new SqlParameter("@工位号", opName);
            parameters[1] = new SqlParameter("@配送单号", DistributionNum);         
            return DataAccess.ExecuteStoredProcedure(sql, ref parameters);
        }

        /// <summary>
        /// 新增配送物料信息
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static bool MaterialPull_DocumentInfo_Add(DataTable dt)
        {
            string sql = "AMES_物料拉动_配送物料接收_配送物料信息_增加";
            
            // Each parameter is built with a fourth argument that sets SourceColumn. It pairs a
            // procedure parameter with a column name of the incoming dt, for example @订单号 with
            // ORDER_NUMBER, so dt is expected to carry these twelve column names.
            SqlParameter[] parameters = new SqlParameter[12];

            parameters[0] = new SqlParameter("@仓库地址", SqlDbType.NVarChar, 50, "WAREHOUSE_CODE");
            parameters[1] = new SqlParameter("@创建时间", SqlDbType.DateTime, 50, "CREATION_DATE");
            parameters[2] = new SqlParameter("@订单号", SqlDbType.NVarChar, 50, "ORDER_NUMBER");
            parameters[3] = new SqlParameter("@工位号", SqlDbType.NVarChar, 50, "DISTRIBUTE_WKC_CODE");
            parameters[4] = new SqlParameter("@供应商代码", SqlDbType.NVarChar, 50, "SUPPLIER_CODE");
            parameters[5] = new SqlParameter("@卡片条码", SqlDbType.NVarChar, 50, "BARCODE");
            parameters[6] = new SqlParameter("@类型", SqlDbType.NVarChar, 50, "IS_DOCUMENT");
            parameters[7] = new SqlParameter("@配送单号", SqlDbType.NVarChar, 50, "DOCUMENT_NUM");
            parameters[8] = new SqlParameter("@配送数量", SqlDbType.Int, 50, "QUANTITY");
            parameters[9] = new SqlParameter("@批次号", SqlDbType.NVarChar, 50, "LOT_NUMBER");
            parameters[10] = new SqlParameter("@条码数量", SqlDbType.Int, 50, "BARCODE_QTY");
            parameters[11] = new SqlParameter("@物料号", SqlDbType.NVarChar, 50, "ITEM_CODE");
            // This overload receives dt itself, so the rows come from the table rather than from
            // parameter values set here.
            bool rv = DataAccess.ExecuteStoredProcedure(sql, ref parameters, dt);
            // The if/else only returns rv as it is.
            if (rv)
            {
                return true;
            }
            else
                return false;
        }        

        /// <summary>
        /// 查询对应工位与物料KANBAN的数量
        /// </summary>
        /// <param name="opName"></param>
        /// <param name="itemCode"></param>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static bool getMaterialNumInfo(string opName, string itemCode, out DataTable dt)
        {
            // The current quantity is renamed 库存数量 in the result. Rows are sorted by the use flag,
            // descending, so for one station and material the higher flag values come first.
            string sql = "SELECT 线边库存流水号,订单号,工位号,物料号,卡片条码,批次号,当前数量 AS '库存数量',卡片数量,使用标志 FROM dbo.AMES_物料拉动_线边库存 WHERE 工位号='"+SqlText(opName)+"' AND 物料号='"+SqlText(itemCode)+"' ORDER BY 使用标志 DESC";
            return DataAccess.ExecuteDataTable(sql, out dt);
        }

        /// <summary>
        /// 根据工位查询线库存的物料KANBAN线边库存信息
        /// </summary>
        public static void InitMaterial_Dialog_MaterialNum(string opcnum, out DataTable dt)
        {
            dt = null;
            // DISTINCT and GROUP BY both reduce the result to one row per material number at the
            // station, sorted ascending. An unknown station gives an empty table.
            string sql = "SELECT DISTINCT 物料号 FROM dbo.AMES_物料拉动_线边库存 WHERE 工位号='" + SqlText(opcnum) + "' GROUP BY 物料号 ORDER BY 物料号 ";
            DataAccess.ExecuteDataTable(sql, out dt);
        }
        /// <summary>
        /// 下拉班次表
        /// </summary>
        /// <param name="tb"></param>
        public static void Getclasses(out  DataTable tb)
        {
            // No filter is applied: every shift code and description is returned, sorted by code,
            // for use in a drop-down.
            string sql = "SELECT [班次代码],[班次描述] FROM [dbo].[AMES_物料拉动_人员班组管理_班次信息] ORDER BY 班次代码 ";
            tb = null;

            DataAccess.ExecuteDataTable(sql, out tb);

        }

        /// <summary>
        /// 查询员工在线信息
        /// </summary>
        /// <param name="opname"></param>
        /// <param name="dt"></param>
        public static void Search_OnlineInfo(string opname, out DataTable dt)
        {

            // There is no TOP or ORDER BY, so every online record for the station comes back, in
            // whatever order the server returns them.
            string sql = "SELECT [工位号] ,[操作者工号],[操作者姓名] ,[班次] ,[操作时间] FROM [dbo].[AMES_物料拉动_测量数据工位_监控系统_员工在线信息表] WHERE [工位号]='" + SqlText(opname) + "'";
            dt = null;
            DataAccess.ExecuteDataTable(sql, out dt);
        }
        /// <summary>
        /// 获取班次名称
        /// </summary>
        /// <param name="ClassCode"></param>
        /// <param name="dt"></param>
        public static void ClassName_Select(string ClassCode, out DataTable dt)
        {
            // TOP 1 without ORDER BY: if several rows share the code, which description comes back
            // is not fixed.
            string sql = "SELECT top 1 班次描述 FROM AMES_物料拉动_人员班组管理_班次信息 WHERE [班次代码]='" + SqlText(ClassCode) + "'";
            dt = null;
            DataAccess.ExecuteDataTable(sql, out dt);
            
        }
        /// <summary>
        /// 获取班次代码
        /// </summary>
        /// <param name="confirmclass">班次</param>
        /// <returns></returns>
        public static bool ConfirmClass( out string confirmclass)
        { string sen = "AMES_物料拉动_人员班组管理_班次信息_查询";
            // This is preset so the out value is defined even when the helper fails and the method
            // returns false.
            confirmclass = "";
            SqlParameter[] parameters = new SqlParameter[1];
            // Output-only parameter. A Size of 50 caps the length of the text SqlClient hands
            // back.
            parameters[0] = new SqlParameter("@班次", SqlDbType.NVarChar, 50);
            parameters[0].Direction = ParameterDirection.Output;
            if (DataAccess.ExecuteStoredProcedure(sen, ref parameters))
            {
                // An output left as DBNull becomes an empty string through ToString.
                confirmclass = parameters[0].Value.ToString();
                return true;
            }
            else
                return false;
        }


        /// <summary>
        /// 工时补充登录
        /// </summary>
        /// <param name="Opname">工位号</param>
        /// <param name="OperatorName">工号</param>
         /// <param name="Password">密码</param>
        /// <param name="Classes">班次代码</param>
          /// <param name="Msg">返回备注</param>
        /// <returns></returns>
        public static bool Insert_WorkingHours(string Opname, string OperatorName, string Password, string Classes, out string Msg)
        {
            string sen = "AMES_物料拉动_测量数据工位_监控系统_员工在线信息表_员工上线";
            // Msg stays empty when the helper reports failure.
            Msg = "";
            SqlParameter[] parameters = new SqlParameter[5];
            // Operator number, station, password and shift are passed as typed parameters. The
            // procedure's verdict comes back only as text in @Result.
            parameters[0] = new SqlParameter("@操作者工号", OperatorName);
            parameters[1] = new SqlParameter("@工位号", Opname);
            parameters[2] = new SqlParameter("@员工密码", Password);
            parameters[3] = new SqlParameter("@班次", Classes);
            parameters[4] = new SqlParameter("@Result", SqlDbType.NVarChar, 50);
            parameters[4].Direction = ParameterDirection.Output;
          
            // A true result reflects only the helper's success. What the procedure concluded about
            // the login is in Msg.
            if (DataAccess.ExecuteStoredProcedure(sen, ref parameters))
            {
                Msg = parameters[4].Value.ToString();
                return true;
            }
            else
                return false;

        }
        /// <summary>
        /// 获取工厂的工作中心
        /// </summary>
        /// <returns></returns>
        public static DataTable DirectUpload_WorkCenterCode_Select()
        {
            DataTable resultTable = null;
            // This is the same query as WorkStationInfo_Select. This variant returns the table
            // directly instead of the helper's bool.
            string sql = "SELECT top 1 工作中心 FROM dbo.AMES_物料拉动_MES_工厂与工作中心 ";
            DataAccess.ExecuteDataTable(sql, out resultTable);

            return resultTable;
        }

        /// <summary>
        /// 物料拉动_直供上线_验证临时表清空
        /// </summary>
        /// <param name="opName"></param>
        /// <returns></returns>
        public static bool DirectUpload_VerifyTempTable_Delete(string opName)
        {
            string sql = "AMES_物料拉动_直供上线_验证临时表_删除";

            SqlParameter[] parameters = new SqlParameter[1];
            // Only the station number is sent, so the clearing applies to whatever the procedure
            // keys on that station.
            parameters[0] = new SqlParameter("@工位号", opName);
            return DataAccess.ExecuteStoredProcedure(sql, ref parameters);
        }

        /// <summary>
        /// 物料拉动_直供上线_验证临时表增加数据
        /// </summary>
        /// <param name="opName"></param>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static bool DirectUpload_VerifyTempTable_Add(string opName, DataTable dt)
        {
            string sql = "AMES_物料拉动_直供上线_验证临时表_增加";

            // Of the eighteen parameters, the first seventeen take their SourceColumn from the
            // incoming dt. Unlike MaterialPull_DocumentInfo_Add, QUANTITY and CREATION_DATE are
            // typed NVarChar here, and the delivery number comes from the ATTRIBUTE9 column.
            SqlParameter[] parameters = new SqlParameter[18];
            parameters[0] = new SqlParameter("@仓库地址", SqlDbType.NVarChar, 50, "WAREHOUSE_CODE");
            parameters[1] = new SqlParameter("@是否标准", SqlDbType.NVarChar, 50, "NOTIFICATION_TYPE_MEAN");
            parameters[2] = new SqlParameter("@允许接收", SqlDbType.NVarChar, 50, "IS_NEED_VALIDATING");
            parameters[3] = new SqlParameter("@工厂", SqlDbType.NVarChar, 50, "PLANT_ID");
            parameters[4] = new SqlParameter("@工作中心", SqlDbType.NVarChar, 50, "PROD_LINE_CODE");
            parameters[5] = new SqlParameter("@卡片条码", SqlDbType.NVarChar, 50, "SGL_CODE");
            parameters[6] = new SqlParameter("@物料号", SqlDbType.NVarChar, 50, "ITEM_CODE");
            parameters[7] = new SqlParameter("@物料描述", SqlDbType.NVarChar, 50, "DESCRIPTIONS");
            parameters[8] = new SqlParameter("@卡片数量", SqlDbType.NVarChar, 50, "QUANTITY");
            parameters[9] = new SqlParameter("@批次号", SqlDbType.NVarChar, 50, "LOT_NUMBER");
            parameters[10] = new SqlParameter("@供应商代码", SqlDbType.NVarChar, 50, "SUPPLIER_CODE");
            parameters[11] = new SqlParameter("@工位号", SqlDbType.NVarChar, 50, "DISTRIBUTE_WKC_CODE");
            parameters[12] = new SqlParameter("@配送单号", SqlDbType.NVarChar, 50, "ATTRIBUTE9");
            parameters[13] = new SqlParameter("@订单号", SqlDbType.NVarChar, 50, "ORDER_NUMBER");
            // WAREHOUSE_CODE1 is a different dt column from WAREHOUSE_CODE in parameters[0],
            // mapped to a separate line-side address parameter.
            parameters[14] = new SqlParameter("@线边地址", SqlDbType.NVarChar, 50, "WAREHOUSE_CODE1");
            parameters[15] = new SqlParameter("@创建时间", SqlDbType.NVarChar, 50, "CREATION_DATE");
            parameters[16] = new SqlParameter("@条码状态", SqlDbType.NVarChar, 50, "STATUS");
            // Built from a value rather than a source column, so the same verifying station goes
            // with every row of dt.
            parameters[17] = new SqlParameter("@验证工位号", opName);

            return DataAccess.ExecuteStoredProcedure(sql, ref parameters, dt);
        }

        /// <summary>
        /// 物料拉动_直供上线_验证临时表查询数据
        /// </summary>
        /// <param name="opName"></param>
        /// <param name="document_Num"></param>
        /// <param name="process_Message"></param>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static bool DirectUpload_VerifyTempTable_Select(string opName, string document_Num, out string process_Message, out DataTable dt)
        {
            // Preset so the out message is defined when the helper fails.
            process_Message = "";
            string sql = "AMES_物料拉动_直供上线_验证临时表_查询_送货单行";

            SqlParameter[] parameters = new SqlParameter[3];
            parameters[0] = new SqlParameter("@工位号", opName);
            parameters[1] = new SqlParameter("@配送单号", document_Num);
            // Output message, capped at 200 characters. It is read back only after success.
            parameters[2] = new SqlParameter("@PROCESS_MESSGE", SqlDbType.NVarChar, 200);
            parameters[2].Direction = ParameterDirection.Output;

            // The out-DataTable overload returns both the procedure's result set in dt and the
            // output message.
            if (DataAccess.ExecuteStoredProcedure(sql, ref parameters, out dt))
            {
                process_Message = parameters[2].Value.ToString();
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// 物料拉动_直供上线_验证临时表查询数据
        /// </summary>
        /// <param name="opName"></param>
        /// <param name="document_Num"></param>
        /// <param name="barcode"></param>
        /// <param name="process_Message"></param>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static bool DirectUpload_VerifyTempTable_Barcode_Select(string opName, string document_Num,string barcode, out string process_Message, out DataTable dt)
        {
            process_Message = "";
            string sql = "AMES_物料拉动_直供上线_验证临时表_查询_料箱标签";

            // The same call as DirectUpload_VerifyTempTable_Select with the card barcode added, so
            // the procedure can narrow the lookup to one label.
            SqlParameter[] parameters = new SqlParameter[4];
            parameters[0] = new SqlParameter("@工位号", opName);
            parameters[1] = new SqlParameter("@配送单号", document_Num);
            parameters[2] = new SqlParameter("@卡片条码", barcode);
            parameters[3] = new SqlParameter("@PROCESS_MESSGE", SqlDbType.NVarChar, 200);
            parameters[3].Direction = ParameterDirection.Output;

            if (DataAccess.ExecuteStoredProcedure(sql, ref parameters, out dt))
            {
                // @PROCESS_MESSGE sits at index 3 here because the barcode takes index 2.
                process_Message = parameters[3].Value.ToString();
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// 物料拉动_直供上线_验证临时表验证成功
        /// </summary>
        /// <param name="opName"></param>
        /// <param name="document_Num"></param>
        /// <param name="process_Message"></param>
        /// <returns></returns>
        public static bool DirectUpload_VerifyTempTable_VerifyOK(string opName,string document_Num, out string process_Message)
        {
            process_Message = "";
            string sql = "AMES_物料拉动_直供上线_验证临时表_验证成功";

            SqlParameter[] parameters = new SqlParameter[3];
            parameters[0] = new SqlParameter("@工位号", opName);
            parameters[1] = new SqlParameter("@配送单号", document_Num);
            // This overload returns no result set: only the message and the bool come back.
            parameters[2] = new SqlParameter("@PROCESS_MESSGE", SqlDbType.NVarChar, 200);
            parameters[2].Direction = ParameterDirection.Output;

            if (DataAccess.ExecuteStoredProcedure(sql, ref parameters))
            {
                process_Message = parameters[2].Value.ToString();
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// 物料拉动_直供上线_接收记录查询
        /// </summary>
        /// <param name="opName"></param>
        /// <param name="document_Num"></param>
        /// <param name="groupId"></param>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static bool DirectUpload_ReceiveRecord_Select(string opName, string document_Num, string groupId,out DataTable dt)
        {
            string sql = "AMES_物料拉动_直供上线_接收记录_查询";

            // Only the delivery number and group ID are sent.
            // MaterialPull_DocumentInfo_ReceiveRecord_Select calls the same procedure with the
            // same two parameters.
            SqlParameter[] parameters = new SqlParameter[2];
            parameters[0] = new SqlParameter("@配送单号", document_Num);
            parameters[1] = new SqlParameter("@GroupID", groupId);

            return DataAccess.ExecuteStoredProcedure(sql, ref parameters, out dt);
        }


        /// <summary>
        /// 物料拉动_直供上线_验证临时表接口返回调用
        /// </summary>
        /// <param name="opName"></param>
        /// <param name="document_Num"></param>
        /// <param name="groupId"></param>
        /// <param name="isOk"></param>
        /// <param name="outResult"></param>
        /// <returns></returns>

        public static bool DirectUpload_VerifyTempTable_NoticeOK(string opName, string document_Num, string groupId, int isOk, string outResult)
        {
            string sql = "AMES_物料拉动_直供上线_验证临时表_调用成功";

            // @PROCESS_MESSGE is an input here. The caller's outResult text is sent to the
            // procedure instead of being read back.
            SqlParameter[] parameters = new SqlParameter[5];
            parameters[0] = new SqlParameter("@工位号", opName);
            parameters[1] = new SqlParameter("@配送单号", document_Num);
            parameters[2] = new SqlParameter("@GROUPID", groupId);
            // isOk goes as an int parameter. Its meaning is left to the procedure.
            parameters[3] = new SqlParameter("@是否成功", isOk);
            parameters[4] = new SqlParameter("@PROCESS_MESSGE", outResult);           

            return DataAccess.ExecuteStoredProcedure(sql, ref parameters);
        }

        /// <summary>
        /// 物料拉动_直供上线_ 根据工位号获取指南工位号
        /// </summary>
        /// <param name="opName"></param>
        /// <returns></returns>
        public static DataTable DirectUpload_OpName_Select(string opName)
        {
            DataTable resultTable = null;
            // TOP 1 picks a single mapping when a station has several. OpName_Convert_Select runs
            // the same lookup without TOP and returns them all.
            string sql = "SELECT top 1 指南工位号 FROM MES_计划BOM_工位与名称 WHERE 工位号='"+SqlText(opName)+"'";
            DataAccess.ExecuteDataTable(sql, out resultTable);

            return resultTable;
        }

        /// <summary>
        /// 实时库存下拉物料KANBAN
        /// </summary>
        /// <param name="Opname"></param>
        /// <param name="dt_MaterialNum"></param>
        public static void Init_MaterialNumCombobox(string Opname, out DataTable dt_MaterialNum)
        {
            // GROUP BY yields one row per material, and ROW_NUMBER numbers those rows 1..n in
            // material order. For example, materials M1, M2 and M3 get IDs 1, 2 and 3.
            string sql = "SELECT DISTINCT ROW_NUMBER() OVER (ORDER BY 物料号 )AS ID,[物料号] FROM AMES_物料拉动_线边库存 WHERE 工位号='" + SqlText(Opname) + "' GROUP BY 物料号 ORDER BY 物料号 ";
            dt_MaterialNum = null;
            DataAccess.ExecuteDataTable(sql, out dt_MaterialNum);
        }

        /// <summary>
        /// 物料拉动_线边库存_消耗_人工盘点
        /// </summary>
        /// <param name="OrderNumber"></param>
        /// <param name="ConsumeNum"></param>
        /// <param name="Opname"></param>
        /// <param name="CardNum"></param>
        /// <returns></returns>
        public static bool Consume_StockCount(string OrderNumber, string ConsumeNum, string Opname, string CardNum)
        {
            // The bracketed name is accepted as a procedure name just like the unbracketed ones.
            string sql = "[AMES_物料拉动_线边库存_消耗_人工盘点]";
            SqlParameter[] parameters = new SqlParameter[4];
            parameters[0] = new SqlParameter("@订单号", OrderNumber);
            // ConsumeNum is a string, so the parameter type is inferred as NVarChar, and any
            // numeric conversion happens on the server.
            parameters[1] = new SqlParameter("@消耗数量", ConsumeNum);
            parameters[2] = new SqlParameter("@盘点工位号", Opname);
            parameters[3] = new SqlParameter("@卡片条码", CardNum);
            // rv is returned unchanged through the if/else.
            bool rv = DataAccess.ExecuteStoredProcedure(sql, ref parameters);
            if (rv)
            {
                return true;
            }
            else
                return false;
        }

        

        /// <summary>
        /// 是否能进行接收记录
        /// </summary>
        /// <returns></returns>
        public static bool MaterialPull_DocumentInfo_ReceiveRecord_Select(string document_Num, string groupId, out DataTable dt)
        {
            string sql = "AMES_物料拉动_直供上线_接收记录_查询";

            SqlParameter[] parameters = new SqlParameter[2];
            parameters[0] = new SqlParameter("@配送单号", document_Num);
            parameters[1] = new SqlParameter("@GroupID", groupId);

            // Forwards the helper's bool. dt carries whatever result set the procedure returned.
            if (DataAccess.ExecuteStoredProcedure(sql, ref parameters, out dt))
            {
                return true;
            }
            else
                return false;

        }

        /// <summary>
        /// 物料拉动接受物料接口返回调用
        /// </summary>
        /// <param name="document_Num"></param>
        /// <param name="groupId"></param>
        /// <param name="isOk"></param>
        /// <param name="outResult"></param>
        /// <returns></returns>
        public static bool MaterialPull_DocumentInfo_NoticeOK(string document_Num, string groupId, int isOk, string outResult)
        {
            string sql1 = "AMES_物料拉动_配送物料接收_调用成功";

            SqlParameter[] parameters = new SqlParameter[4];
            parameters[0] = new SqlParameter("@配送单号", document_Num);
            parameters[1] = new SqlParameter("@GROUPID", groupId);
            parameters[2] = new SqlParameter("@是否成功", isOk);
            parameters[3] = new SqlParameter("@PROCESS_MESSGE", outResult);

            // Same pattern as DirectUpload_VerifyTempTable_NoticeOK, but without a station number
            // and against the procedure for delivered-material receipt.
            if (DataAccess.ExecuteStoredProcedure(sql1, ref parameters))
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// 获取配送物料接收的配送信息
        /// </summary>
        /// <param name="distributionNum"></param>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static bool DocumentOutLineInfo_Select(string distributionNum, out DataTable dt)
        {
            // SELECT * means the columns of dt follow the table's current definition. Every row
            // with the delivery number is returned.
            string sql = "SELECT * FROM AMES_物料拉动_线边库存_备份 WHERE 配送单号='" + SqlText(distributionNum) + "'";
            dt = null;
            return DataAccess.ExecuteDataTable(sql, out dt);
        }
        /// <summary>
        /// 获取工厂与工作中心名称
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static bool WorkStationInfo_Select(out DataTable dt)
        {
            string sql = "SELECT top 1 工作中心 FROM AMES_物料拉动_MES_工厂与工作中心 ";
            // Returns the helper's bool. The single work-center value, if any, is in dt.
            return DataAccess.ExecuteDataTable(sql, out dt);

        }
        /// <summary>
        /// 初始化实时库存数据表
        /// </summary>
        /// <param name="opname"></param>
        /// <param name="MaterialNum"></param>
        /// <param name="dt_StockCount"></param>
        public static void init_StockCount(string opname, string MaterialNum, out DataTable dt_StockCount)
        {
            // The inner join matches on material number only. Stock rows with no BOM entry for
            // that material drop out, and DISTINCT folds the repeats that arise when a material
            // appears in several BOM rows with the same description.
            string sql = "SELECT DISTINCT A.线边库存流水号,A.工位号, A.订单号,A.当前数量, A.物料号, B.物料描述, A.卡片条码  " +
                 "FROM   AMES_物料拉动_线边库存 as A " +
                 "INNER JOIN dbo.AMES_物料拉动_生产计划_派工订单BOM_分配到工位  AS B " +
                "ON A.物料号 = B.物料号 " +
                 "  where  A.工位号='" + SqlText(opname) + "'and A.物料号='" + SqlText(MaterialNum) + "' ORDER BY [物料号]";
            dt_StockCount = null;
            DataAccess.ExecuteDataTable(sql, out dt_StockCount);
        }
        /// <summary>
        /// 不合格品--下拉订单号
        /// </summary>
        /// <param name="dt_OrderNumber"></param>
        public static void Init_FinalOrderNumberCombobox(out DataTable dt_OrderNumber)
        {
            // Takes the current year and month with the day fixed at 01, giving the start of the
            // current month as text.
            string FirstDay = DateTime.Now.ToString("yyyy-MM-01");
            // The comparison is strict, so only rows stamped after midnight of the month's first
            // day count. GROUP BY gives one row per order, numbered 1..n in order-number order.
            string sql = "SELECT DISTINCT ROW_NUMBER() OVER (ORDER BY 订单号 )AS ID,订单号 FROM [dbo].[AMES_物料拉动_生产计划_派工订单完工统计]" +
                " WHERE 操作时间 > '" + FirstDay + "' GROUP BY 订单号 ORDER BY [订单号]";
            dt_OrderNumber = null;
            DataAccess.ExecuteDataTable(sql, out dt_OrderNumber);
        }
        /// <summary>
        /// 不合格品--下拉发动机编号
        /// </summary>
        /// <param name="opName"></param>
        /// <param name="dt_EngineNum"></param>
        public static void Init_FinalListCombobox(string opName,out DataTable dt_EngineNum)
        {
            // ROW_NUMBER is computed over all of the station's rows before TOP picks the 20
            // highest engine numbers. For example, with 50 engines the IDs returned run from 50
            // down to 31.
            string sql = "SELECT TOP 20 ROW_NUMBER() OVER (ORDER BY 发动机号 )AS ID, 发动机号 FROM [dbo].[测量数据发动机在线状态_跟踪发动机条码状态]" +
                "WHERE  工位号='"+SqlText(opName)+"' ORDER BY 发动机号 DESC";
            dt_EngineNum = null;
            DataAccess.ExecuteDataTable(sql, out dt_EngineNum);
        }
        /// <summary>
        /// 下拉报警代码
        /// </summary>
        /// <param name="opName"></param>
        /// <param name="dt_DefectCode"></param>
        public static void Init_DefectCodeCombobox(string opName, out DataTable dt_DefectCode)
        {
            // Only entries of the given station with 安东类型代码 equal to 2 are listed.
            string sql = "SELECT [编号],[编号描述] FROM [dbo].[ANDON_类型_编号]where 工位号='" + SqlText(opName) + "'AND [安东类型代码]=2 ";
            dt_DefectCode = null;
            DataAccess.ExecuteDataTable(sql, out dt_DefectCode);
        }
        /// <summary>
        /// FTT不合格品补录--增加
        /// </summary>
        /// <param name="opname"></param>
        /// <param name="andoTypeCode"></param>
        /// <param name="EngineNum"></param>
        /// <param name="group_Number"></param>
        /// <param name="defect_Number"></param>
        /// <param name="ProblemDate"></param>
        /// <param name="callCount"></param>
        /// <param name="Msg"></param>
        /// <returns></returns>
        public static bool Insert_FTTInformation(string opname, string andoTypeCode, string EngineNum, string group_Number, string defect_Number, string ProblemDate, int callCount, out string Msg)
        {
            string sen = "质量管理_质量FTT_不合格品补录_临时表_增加";
            Msg = "";
            // callCount is passed as an int. The problem date is passed as a string, so the server
            // converts it.
            SqlParameter[] parameters = new SqlParameter[8];
            parameters[0] = new SqlParameter("@工位号", opname);
            parameters[1] = new SqlParameter("@代码组", group_Number);
            parameters[2] = new SqlParameter("@代码", defect_Number);
            parameters[3] = new SqlParameter("@呼叫数量", callCount);
            parameters[4] = new SqlParameter("@安东类型代码", andoTypeCode);
            parameters[5] = new SqlParameter("@工件编号", EngineNum);
            parameters[6] = new SqlParameter("@问题日期", ProblemDate);
            // Output message limited to 50 characters. It is read only when the helper succeeds,
            // and Msg stays empty otherwise.
            parameters[7] = new SqlParameter("@Msg", SqlDbType.NVarChar, 50);
            parameters[7].Direction = ParameterDirection.Output;

            if (DataAccess.ExecuteStoredProcedure(sen, ref parameters))
            {
                Msg = parameters[7].Value.ToString();
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// 物料拉动_配送物料接收_产生接收记录
        /// </summary>
        /// <param name="document_Num"></param>
        /// <param name="process_Message"></param>
        /// <returns></returns>
        public static bool MaterialPull_DocumentInfo_CreateRecord(string document_Num, out string process_Message)
        {
            process_Message = "";
            string sql = "AMES_物料拉动_配送物料接收_产生接收记录";

            // Only the delivery number goes in. The procedure's message comes back through the
            // 200-character output.
            SqlParameter[] parameters = new SqlParameter[2];
            parameters[0] = new SqlParameter("@配送单号", document_Num);
            parameters[1] = new SqlParameter("@PROCESS_MESSGE", SqlDbType.NVarChar, 200);
            parameters[1].Direction = ParameterDirection.Output;

            if (DataAccess.ExecuteStoredProcedure(sql, ref parameters))
            {
                process_Message = parameters[1].Value.ToString();
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// 插入数据发动机编号判断报警重复
        /// </summary>
        /// <param name="Final_EngineNum"></param>
        /// <param name="DefectGroup"></param>
        /// <param name="DefectCode"></param>
        /// <param name="Opname"></param>
        /// <param name="dt_DefectCode"></param>
        public static void Confirm_EngineNum(string Final_EngineNum, string DefectGroup, string DefectCode, string Opname, out DataTable dt_DefectCode)
        {
            // The result is always a single row with a single count cell. Zero means the table has
            // no matching entry yet for this serial number, code, code group and station.
            string sql = " SELECT COUNT(*)" +
                                    "FROM 质量管理_质量FTT_不合格品_临时表 " +
                                      "WHERE 产品序列号 ='" + SqlText(Final_EngineNum) + "' " +
                                      "AND 代码='" + SqlText(DefectCode) + "' " +
                                      "AND 代码组='" + SqlText(DefectGroup) + "' " +
                                      "AND 工位号='" + SqlText(Opname) + "' ";
            dt_DefectCode = null;
            DataAccess.ExecuteDataTable(sql, out dt_DefectCode);
        }
        /// <summary>
        /// 获取指南工位
        /// </summary>
        /// <param name="opname"></param>
        /// <param name="dt_ConvertOpname"></param>
        public static void OpName_Convert_Select(string opname, out DataTable dt_ConvertOpname)
        {
            // Without TOP this can return several rows for one station, unlike
            // DirectUpload_OpName_Select.
            string sql = " SELECT 指南工位号 FROM MES_计划BOM_工位与名称 WHERE 工位号='" + SqlText(opname) + "' ";
            dt_ConvertOpname = null;
            DataAccess.ExecuteDataTable(sql, out dt_ConvertOpname);
        }
        /// <summary>
        /// 查询订单数据
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <param name="dt"></param>
        public static void Init_OrderNum_Query(string startTime, string endTime, out DataTable dt)
        {
            // Both bounds are inclusive. The time texts are escaped but not parsed here, so they
            // must be in a form the server can compare with 计划开始时间.
            string sql = "SELECT  [订单号] ,[产品型号] FROM dbo.AMES_物料拉动_生产计划_派工订单_订单历史 where 计划开始时间>='" + SqlText(startTime) + "'and 计划开始时间<='" + SqlText(endTime) + "' ORDER BY 计划开始时间";
            dt = null;
            DataAccess.ExecuteDataTable(sql, out dt);
        }
        /// <summary>
        /// 工时统计
        /// </summary>
        /// <param name="orderNum"></param>
        /// <param name="Opname"></param>
        /// <param name="Num"></param>
        /// <param name="dt"></param>
        public static void Init_Worktime(string orderNum, string Opname, int Num, out DataTable dt)
        {

            string sql = "AMES_物料拉动_生产计划_派工订单完工统计_工时统计";
            SqlParameter[] parameters = new SqlParameter[3];
            parameters[0] = new SqlParameter("@订单号", orderNum);
            parameters[1] = new SqlParameter("@工位号", Opname);
            // Num goes in as an int parameter named @Workplace.
            parameters[2] = new SqlParameter("@Workplace", Num);
            DataAccess.ExecuteStoredProcedure(sql, ref parameters, out dt);
        }
        /// <summary>
        /// 工时完工数
        /// </summary>
        /// <param name="OrderNum"></param>
        /// <param name="dt"></param>
        public static void workTime_CompleteCount(string OrderNum, out DataTable dt)
        {
            // SUM returns one row in every case. When no row matches the order and the fixed
            // filters, that cell holds DBNull rather than 0.
            string sql = "SELECT SUM(报工数量) FROM [dbo].[测量数据发动机在线状态_跟踪发动机条码状态] WHERE [订单号]='" + SqlText(OrderNum) + "'" +
                           "AND [工位标识]='O'  AND [使用标志]='1' AND 是否禁用=0";
            dt = null;
            DataAccess.ExecuteDataTable(sql, out dt);
        }
        /// <summary>
        /// 工时补报---补报统计
        /// </summary>
        /// <param name="orderNum"></param>
        /// <param name="Opname"></param>
        /// <param name="dt"></param>
        public static void init_Statistics(string orderNum, string Opname, out DataTable dt)
        {

            string sql = "AMES_物料拉动_测量数据发动机在线状态_跟踪发动机条码状态_工时补报统计";
            SqlParameter[] parameters = new SqlParameter[2];
            parameters[0] = new SqlParameter("@订单号", orderNum);
            parameters[1] = new SqlParameter("@工位号", Opname);
            // The helper's result is discarded. dt holds the statistics result set.
            DataAccess.ExecuteStoredProcedure(sql, ref parameters, out dt);
        }
        /// <summary>
        /// 检查人员
        /// </summary>
        public static void Confirm_Person(string OperatorName, out DataTable dt)
        {
            // Returns a single count cell. A value of 0 means no user with that exact user name
            // exists.
            string sql = "SELECT COUNT(*) FROM [dbo].[MES_用户管理_人员] WHERE [用户名]='" + SqlText(OperatorName) + "'";
            dt = null;
            DataAccess.ExecuteDataTable(sql, out dt);
        }


        /// <summary>
        /// 查询发动机类型
        /// </summary>
        /// <param name="orderNum">订单号</param>
        /// <param name="dt"></param>
        public static void Init_Ordernum_data(string orderNum, out DataTable dt)
        {

            string sql = "AMES_物料拉动_生产计划_派工订单_查询_根据订单";
            SqlParameter[] parameters = new SqlParameter[1];
            parameters[0] = new SqlParameter("@订单号", orderNum);
            // Only the order number is sent. The engine-type data comes back as the procedure's
            // result set in dt.
            DataAccess.ExecuteStoredProcedure(sql, ref parameters, out dt);
        }
        /// <summary>
        /// 获取班次代码
        /// </summary>
        /// <param name="ClassName"></param>
        /// <param name="dt"></param>
        public static void ClassCode_Select(string ClassName, out DataTable dt)
        {
            // This is the reverse of ClassName_Select: it looks up the code from the description.
            // TOP 1 without ORDER BY leaves the choice open when descriptions repeat.
            string sql = "SELECT top 1 班次代码 FROM AMES_物料拉动_人员班组管理_班次信息 WHERE [班次描述]='" + SqlText(ClassName) + "'";
            dt = null;
            DataAccess.ExecuteDataTable(sql, out dt);
        }
        /// <summary>
        /// 工时补报---增加工时
        /// </summary>
        /// <param name="OrderNum"></param>
        /// <param name="EngineType"></param>
        /// <param name="Opname"></param>
        /// <param name="Count"></param>
        /// <param name="OperatorName"></param>
        /// <param name="Classes"></param>
        /// <param name="UploadTime"></param>
        /// <returns></returns>
        public static bool Workinghours_Insert(string OrderNum, string EngineType, string Opname, int Count, string OperatorName, string Classes, string UploadTime)
        {
            string sql = "AMES_物料拉动_测量数据发动机在线状态_跟踪发动机条码状态_工时补报_增加";

            // Count is passed as an int. UploadTime is a string that the server converts.
            SqlParameter[] parameters = new SqlParameter[7];
            parameters[0] = new SqlParameter("@订单号", OrderNum);
            parameters[1] = new SqlParameter("@发动机型号", EngineType);
            parameters[2] = new SqlParameter("@工位号", Opname);
            parameters[3] = new SqlParameter("@报工数量", Count);
            parameters[4] = new SqlParameter("@操作者工号", OperatorName);
            parameters[5] = new SqlParameter("@班次", Classes);
            parameters[6] = new SqlParameter("@报工时间", UploadTime);

            // The if/else around rv only returns the helper's result.
            bool rv = DataAccess.ExecuteStoredProcedure(sql, ref parameters);

            if (rv)
            {
                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// 初始化实时库存
        /// </summary>
        /// <param name="opName"></param>
        /// <param name="dt"></param>
        public static void getWorkStationMaterialInfo(string opName, out DataTable dt)
        {
            string sql = "AMES_电子看板_装配零件_库存信息_查询";

            SqlParameter[] parameters = new SqlParameter[1];
            parameters[0] = new SqlParameter("@工位号", opName);

            

            // The helper's result is discarded. dt receives the procedure's stock result set for
            // the station.
            DataAccess.ExecuteStoredProcedure(sql, ref parameters, out dt);
        }
    }
}
