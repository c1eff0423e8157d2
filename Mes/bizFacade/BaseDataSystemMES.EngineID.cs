/*
 * Static helpers that move MES data between callers and SQL Server through
 * DataLinkMesWork.DataAccess. Most methods name a stored procedure, build SqlParameter objects
 * keyed by that procedure's parameter names and hand them over. Results come back as an out
 * DataTable, a bool, or out values, and a few methods send exec or SELECT text instead. Engine
 * records take two steps: a GetEngineIDFromFirstOpName overload unpacks row 0 of a caller-supplied
 * DataTable into code fields, and a GetEngineID_Save variant then writes those fields with a
 * 19-parameter insert. Traceability writes a header row first, reads the generated trace code from
 * an output parameter, and only then writes the part rows of a DataTable against it. No state is
 * kept between calls, and every input travels as an argument.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace bizFacade
{
	public partial class BaseDataSystemMES
	{
        /// <summary>
        /// 获取下一个工位的图片
        /// </summary>
        /// <param name="engineID"></param>
        /// <param name="opName"></param>
        /// <param name="dt"></param>
        public static void ShowPicData_Select(string engineID, string opName, out DataTable dt)
        {
            // Returns in dt whatever rows the procedure yields for this engine number and station.
            // The parameter name strings must match the procedure's declared names exactly.
            string sp = "测量数据合格_合并_视图_查询_照相";
            SqlParameter[] parameters = new SqlParameter[2];
            parameters[0] = new SqlParameter("@发动机号", engineID);
            parameters[1] = new SqlParameter("@工位号", opName);
            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(sp, ref parameters, out dt);
        }

        /// <summary>
        /// 生产线到分线数据录入
        /// </summary>
        /// <param name="opName"></param>
        /// <param name="engineID"></param>
        /// <param name="engineTypeID"></param>
        /// <param name="engineType"></param>
        public static void MailLineAndSubLineData_Insert( string opName, string engineID, int engineTypeID,
            string engineType, string opName_SubLine, string engineID_SubLine, int engineTypeID_SubLine,
            string engineType_SubLine)
        {
            // Parameters come in two matching groups of four: station, engine number, type code
            // and type name. Indices 0–3 take the plain arguments and 4–7 the _SubLine ones, so
            // argument order at the call site decides which side each value lands on.
            string sp = "电子看板_发动机号_分线组件装配关系_增加";
            SqlParameter[] parameters = new SqlParameter[8];
            parameters[0] = new SqlParameter("@工位号", opName);
            parameters[1] = new SqlParameter("@发动机号", engineID);
            parameters[2] = new SqlParameter("@机型代码", engineTypeID);
            parameters[3] = new SqlParameter("@发动机型号", engineType);
            parameters[4] = new SqlParameter("@工位号_分线", opName_SubLine);
            parameters[5] = new SqlParameter("@发动机号_分线", engineID_SubLine);
            parameters[6] = new SqlParameter("@机型代码_分线", engineTypeID_SubLine);
            parameters[7] = new SqlParameter("@发动机型号_分线", engineType_SubLine);
            // The bool from ExecuteStoredProcedure is not passed back here, so callers get no
            // success or failure signal from this insert.
            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(sp, ref parameters);
        }

        /// <summary>
        /// 根据条码，获取发动机号
        /// </summary>
        /// <param name="engineID"></param>
        /// <param name="dt"></param>
        public static void GetEngineID_Select(string engineID, out DataTable dt)
        {
            // engineID is forwarded unchanged as the single @发动机号 value. Any matching against
            // barcodes happens inside the procedure, not here.
            string sp = "电子看板_发动机号_线首工位_查询_根据发动机号";
            SqlParameter[] parameters = new SqlParameter[1];
            parameters[0] = new SqlParameter("@发动机号", engineID);
            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(sp, ref parameters, out dt);
        }

        /// <summary>
        /// 根据条码，查询返修前的数据
        /// </summary>
        /// <param name="partCode"></param>
        /// <param name="dt"></param>
        public static void GetRepareData_Select(string partCode, out DataTable dt)
        {
            // Keyed by the part serial @零件流水号 rather than by engine number.
            // GetRepareData_OtherLine_Select below sends the same single parameter and differs
            // only in the procedure it calls.
            string sp = "电子看板_发动机号_工件下线_查询";
            SqlParameter[] parameters = new SqlParameter[1];
            parameters[0] = new SqlParameter("@零件流水号", partCode);
            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(sp, ref parameters, out dt);
        }

        /// <summary>
        /// MES_装配数据_工件下线_其它装配线_查询
        /// </summary>
        /// <param name="partCode"></param>
        /// <param name="dt"></param>
        public static void GetRepareData_OtherLine_Select( string partCode, out DataTable dt)
        {
            string sp = "电子看板_发动机号_工件下线_其它装配线_查询";
            SqlParameter[] parameters = new SqlParameter[1];
            parameters[0] = new SqlParameter("@零件流水号", partCode);
            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(sp, ref parameters, out dt);
        }
        
        /// <summary>
        /// 根据条码，把返修数据保存到数据库
        /// </summary>
        public static void GetRepareData_Insert(string opName, string partCode, string engineID, int engineTypeID, string engineType, string engineData)
        {
            // engineData is sent as one text value in @返修数据, so any structure inside it is defined
            // by the caller and the procedure. As with the other void inserts, the bool result is
            // dropped.
            string sp = "电子看板_发动机号_工件下线_增加";
            SqlParameter[] parameters = new SqlParameter[6];
            parameters[0] = new SqlParameter("@工位号", opName);
            parameters[1] = new SqlParameter("@零件流水号", partCode);
            parameters[2] = new SqlParameter("@发动机号", engineID);
            parameters[3] = new SqlParameter("@机型代码", engineTypeID);
            parameters[4] = new SqlParameter("@发动机型号", engineType);
            parameters[5] = new SqlParameter("@返修数据", engineData);
            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(sp, ref parameters);
        }

        /// <summary>
        /// 自动生成持续码和条码，并保存到发动机号管理里
        /// </summary>
        /// <param name="opName"></param>
        /// <param name="orderForm"></param>
        /// <param name="PartPalletCode"></param>
        /// <param name="engineType"></param>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static bool GetEngineID_Save(string opName,string orderForm,string PartPalletCode, string engineType, DataTable dt)
        {
            // Any exception is caught and turned into false, whether it comes from unpacking dt or
            // from the call itself. For example, an empty table has no Rows[0], and a DBNull in an
            // int column makes Convert.ToInt32 throw. A caller therefore sees only success or
            // failure, never the cause.
            try
            {
                //获取零件流水号/发动机条码/字符，这些在护抬电子看板上得显示出来
                string engineID;            //发动机号               
                int engineTypeID;           //机型代码
                string partCode_Space;      //带空格的零件流水号
                string partCode;            //不带空格的流水号
                string shellCode;           //带空格的壳体编号
                string shellCode_Space;     //壳体型号带空格
                string QR_Code;             //QR码
                int engineCount;            //同种发动机基本流水号
                int barCodeType;            //条码类型 0、一行条码 1、两行条码
                string engineTypeBase;      //基本机型
                string partCode_Text;
                string partCode_BarCode;
                string engineType_Text;
                string engineType_BarCode;
                string CodeCreatetime;
                // dt must hold at least one row with every column the _Auto overload reads,
                // including 条码创建时间. Only row 0 is used; later rows are ignored.
                GetEngineIDFromFirstOpName_Auto(out engineID, out engineTypeID, out partCode_Space, out partCode, out shellCode, out shellCode_Space,
                    out QR_Code, out engineCount, out barCodeType, out engineTypeBase, out partCode_Text, out partCode_BarCode, out engineType_Text, out engineType_BarCode, out CodeCreatetime,
                    dt);
                //保存到发动机号管理
                string sp = "电子看板_发动机号_线首工位_增加";
                // The 19 entries pass the fifteen values unpacked from dt one for one. The other
                // four come from the caller: station, order number, engine type name and pallet
                // code. @发动机号 uses the number read from dt, not an argument.
                SqlParameter[] parameters = new SqlParameter[19];
                parameters[0] = new SqlParameter("@工位号", opName);
                parameters[1] = new SqlParameter("@订单号", orderForm);
                parameters[2] = new SqlParameter("@发动机号", engineID);
                parameters[3] = new SqlParameter("@发动机型号", engineType);
                parameters[4] = new SqlParameter("@基本机型", engineTypeBase);
                parameters[5] = new SqlParameter("@机型代码", engineTypeID);
                parameters[6] = new SqlParameter("@托盘号", PartPalletCode);
                parameters[7] = new SqlParameter("@条码类型", barCodeType);
                parameters[8] = new SqlParameter("@零件流水号", partCode);
                parameters[9] = new SqlParameter("@零件流水号带空格", partCode_Space);
                parameters[10] = new SqlParameter("@壳体编号型号", shellCode);
                parameters[11] = new SqlParameter("@壳体编号型号带空格", shellCode_Space);
                parameters[12] = new SqlParameter("@QR码", QR_Code);
                parameters[13] = new SqlParameter("@基本流水号", engineCount);
                parameters[14] = new SqlParameter("@流水号文本", partCode_Text);
                parameters[15] = new SqlParameter("@流水号条码", partCode_BarCode);
                parameters[16] = new SqlParameter("@型号文本", engineType_Text);
                parameters[17] = new SqlParameter("@型号条码", engineType_BarCode);
                parameters[18] = new SqlParameter("@条码创建时间", CodeCreatetime);
                // The data layer's bool is returned as the method's result.
                return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(sp, ref parameters);

            }
            catch (Exception)
            {
                return false;
            }
        }

        //20210127
        public static bool GetEngineID_Save_SY(string opName, string engineID1, string orderForm, string PartPalletCode, string engineType, DataTable dt)
        {
            // Same unpacking and same insert procedure as GetEngineID_Save, with one difference:
            // @发动机号 takes engineID1 from the caller. The engineID read from dt is still unpacked,
            // but it is not sent.
            try
            {
                //获取零件流水号/发动机条码/字符，这些在护抬电子看板上得显示出来
                string engineID;            //发动机号               
                int engineTypeID;           //机型代码
                string partCode_Space;      //带空格的零件流水号
                string partCode;            //不带空格的流水号
                string shellCode;           //带空格的壳体编号
                string shellCode_Space;     //壳体型号带空格
                string QR_Code;             //QR码
                int engineCount;            //同种发动机基本流水号
                int barCodeType;            //条码类型 0、一行条码 1、两行条码
                string engineTypeBase;      //基本机型
                string partCode_Text;
                string partCode_BarCode;
                string engineType_Text;
                string engineType_BarCode;
                string CodeCreatetime;      //条码创建时间
                GetEngineIDFromFirstOpName_Auto(out engineID, out engineTypeID, out partCode_Space, out partCode, out shellCode, out shellCode_Space,
                    out QR_Code, out engineCount, out barCodeType, out engineTypeBase, out partCode_Text, out partCode_BarCode, out engineType_Text, out engineType_BarCode, out CodeCreatetime,
                    dt);
                //保存到发动机号管理
                string sp = "电子看板_发动机号_线首工位_增加";
                SqlParameter[] parameters = new SqlParameter[19];
                parameters[0] = new SqlParameter("@工位号", opName);
                parameters[1] = new SqlParameter("@订单号", orderForm);
                // engineID1, not the unpacked engineID, is stored here; every other value still
                // comes from row 0 of dt or from the other arguments.
                parameters[2] = new SqlParameter("@发动机号", engineID1);
                parameters[3] = new SqlParameter("@发动机型号", engineType);
                parameters[4] = new SqlParameter("@基本机型", engineTypeBase);
                parameters[5] = new SqlParameter("@机型代码", engineTypeID);
                parameters[6] = new SqlParameter("@托盘号", PartPalletCode);
                parameters[7] = new SqlParameter("@条码类型", barCodeType);
                parameters[8] = new SqlParameter("@零件流水号", partCode);
                parameters[9] = new SqlParameter("@零件流水号带空格", partCode_Space);
                parameters[10] = new SqlParameter("@壳体编号型号", shellCode);
                parameters[11] = new SqlParameter("@壳体编号型号带空格", shellCode_Space);
                parameters[12] = new SqlParameter("@QR码", QR_Code);
                parameters[13] = new SqlParameter("@基本流水号", engineCount);
                parameters[14] = new SqlParameter("@流水号文本", partCode_Text);
                parameters[15] = new SqlParameter("@流水号条码", partCode_BarCode);
                parameters[16] = new SqlParameter("@型号文本", engineType_Text);
                parameters[17] = new SqlParameter("@型号条码", engineType_BarCode);
                parameters[18] = new SqlParameter("@条码创建时间", CodeCreatetime);
                return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(sp, ref parameters);
            }
            catch (Exception)
            {
                return false;
            }
        }

        //——————给铸铁线新加的，取工件到位时间和发动机判定时间 20210124
        /// <summary>
        /// 获取工件到位时间和发动机判定时间 20210124
        /// </summary>
        /// <param name="EngineTypeID"></param>
        /// <param name="EngineID"></param>
        /// <param name="dt"></param>
        public static void GetTime_Arrived(int EngineTypeID, string EngineID, out DataTable dt)
        {
            // The type code is sent as an int and the engine number as a string. The columns of
            // the returned table are whatever the procedure selects.
            string sp = "测量数据发动机在线状态_工件到位时间_查询";
            SqlParameter[] parameters = new SqlParameter[2];
            parameters[0] = new SqlParameter("@机型代码", EngineTypeID);
            parameters[1] = new SqlParameter("@发动机号", EngineID);
            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(sp, ref parameters, out dt);
        }

        //————手动方式有回来数据拉线首工位数据
        /// <summary>
        /// 获取编号时间 20200724
        /// </summary>
        /// <param name="opName"></param>
        /// <param name="orderForm"></param>
        /// <param name="PartPalletCode"></param>
        /// <param name="engineType"></param>
        /// <param name="EngineID_DateTime"></param>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static bool GetEngineID_ManulEngine_Save(string opName, string orderForm, string PartPalletCode, string engineType, string EngineID_DateTime, DataTable dt)
        {

            // Differs from GetEngineID_Save in three ways. It unpacks dt with the overload that
            // needs no 条码创建时间 column, it calls the 手动方式 insert procedure, and its 19th parameter
            // is @工件编号时间 filled from EngineID_DateTime.
            try
            {
                //获取零件流水号/发动机条码/字符，这些在护抬电子看板上得显示出来
                string engineID;            //发动机号               
                int engineTypeID;           //机型代码
                string partCode_Space;      //带空格的零件流水号
                string partCode;            //不带空格的流水号
                string shellCode;           //带空格的壳体编号
                string shellCode_Space;     //壳体型号带空格
                string QR_Code;             //QR码
                int engineCount;            //同种发动机基本流水号
                int barCodeType;            //条码类型 0、一行条码 1、两行条码
                string engineTypeBase;      //基本机型
                string partCode_Text;
                string partCode_BarCode;
                string engineType_Text;
                string engineType_BarCode;
                // Overload resolution picks the version without CodeCreatetime or partCode_Repair,
                // so dt needs only the fourteen shared columns.
                GetEngineIDFromFirstOpName(out engineID, out engineTypeID, out partCode_Space, out partCode, out shellCode, out shellCode_Space,
                    out QR_Code, out engineCount, out barCodeType, out engineTypeBase, out partCode_Text, out partCode_BarCode, out engineType_Text, out engineType_BarCode,
                    dt);
                //保存到发动机号管理
                string sp = "电子看板_发动机号_线首工位_手动方式_增加";
                SqlParameter[] parameters = new SqlParameter[19];
                parameters[0] = new SqlParameter("@工位号", opName);
                parameters[1] = new SqlParameter("@订单号", orderForm);
                parameters[2] = new SqlParameter("@发动机号", engineID);
                parameters[3] = new SqlParameter("@发动机型号", engineType);
                parameters[4] = new SqlParameter("@基本机型", engineTypeBase);
                parameters[5] = new SqlParameter("@机型代码", engineTypeID);
                parameters[6] = new SqlParameter("@托盘号", PartPalletCode);
                parameters[7] = new SqlParameter("@条码类型", barCodeType);
                parameters[8] = new SqlParameter("@零件流水号", partCode);
                parameters[9] = new SqlParameter("@零件流水号带空格", partCode_Space);
                parameters[10] = new SqlParameter("@壳体编号型号", shellCode);
                parameters[11] = new SqlParameter("@壳体编号型号带空格", shellCode_Space);
                parameters[12] = new SqlParameter("@QR码", QR_Code);
                parameters[13] = new SqlParameter("@基本流水号", engineCount);
                parameters[14] = new SqlParameter("@流水号文本", partCode_Text);
                parameters[15] = new SqlParameter("@流水号条码", partCode_BarCode);
                parameters[16] = new SqlParameter("@型号文本", engineType_Text);
                parameters[17] = new SqlParameter("@型号条码", engineType_BarCode);
                // EngineID_DateTime is sent as the caller's string; nothing here parses or checks
                // it.
                parameters[18] = new SqlParameter("@工件编号时间", EngineID_DateTime);
                return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(sp, ref parameters);

            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 获取返修时的数据
        /// </summary>
        /// <param name="QR"></param>
        /// <param name="dt"></param>
        public static void GetRepareDataSelect_QR(string QR, out DataTable dt)
        {
            // Repair lookup keyed by the QR code alone; GetRepareDataSelect_EngingeRepair below is
            // the two-barcode counterpart.
            string sp = "电子看板_发动机号_线首工位_查询_QR码返修";
            SqlParameter[] parameters = new SqlParameter[1];
            parameters[0] = new SqlParameter("@QR码", QR);
            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(sp, ref parameters, out dt);
        }

        public static void GetRepareDataSelect_EngingeRepair(string barCode_EngineType, string barCode_EngineNum, out DataTable dt)
        {
            // Both barcodes go in together: the type barcode as @型号条码 and the serial barcode as
            // @流水号条码. These are the same two parameter names the Save methods use when storing a
            // new record.
            string sp = "电子看板_发动机号_线首工位_查询_两行条码返修";
            SqlParameter[] parameters = new SqlParameter[2];
            parameters[0] = new SqlParameter("@型号条码", barCode_EngineType);
            parameters[1] = new SqlParameter("@流水号条码", barCode_EngineNum);
            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(sp, ref parameters, out dt);
        }
        /// <summary>
        /// Reads the work-calendar row for a date and station and returns five ints. Defaults are
        /// set first (shift 1, all others 0), so every out parameter holds a value even when the
        /// query yields nothing.
        /// </summary>
        public static void OpNameCount_Select(DateTime dateTime, string opName, out int shiftCode, out int OpNameCount, out int opNameTargetTime, out int onlineCount, out int onlineTargetTime)
        {
            OpNameCount = 0;
            shiftCode = 1;
            OpNameCount = 0;
            opNameTargetTime = 0;
            onlineCount = 0;
            onlineTargetTime = 0;

            DataTable dt;
            string sp = "基本数据_工作日历_查询";
            SqlParameter[] parameters = new SqlParameter[2];
            parameters[0] = new SqlParameter("@日期", dateTime);
            parameters[1] = new SqlParameter("@工位号", opName);
            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(sp, ref parameters, out dt);
            // A null table or an empty result leaves the defaults in place.
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    // Only row 0 is read, and the conversions run in order inside one try. A
                    // missing column or a DBNull value throws, and the empty catch swallows it.
                    // Fields converted before the failure keep their new values and the rest keep
                    // defaults. For example, a DBNull 在线产量 leaves shiftCode, OpNameCount and
                    // opNameTargetTime set but onlineCount and onlineTargetTime at 0.
                    try
                    {
                        shiftCode = Convert.ToInt32(dt.Rows[0]["班次代码"]);
                        OpNameCount = Convert.ToInt32(dt.Rows[0]["工位产量"]);
                        opNameTargetTime = Convert.ToInt32(dt.Rows[0]["工位节拍"]);
                        onlineCount = Convert.ToInt32(dt.Rows[0]["在线产量"]);
                        onlineTargetTime = Convert.ToInt32(dt.Rows[0]["在线节拍"]);
                    }
                    catch (Exception)
                    {
                    }

                }

            }


        }

        public static void Shift_Select(out DataTable dt)
        {
            // A fixed exec statement sent as command text through ExecuteDataTable rather than as
            // a parameterized procedure call.
            string sp = "exec MES_操作着_生产班次_查询";
            DataLinkMesWork.DataAccess.ExecuteDataTable(sp, out dt);
        }

        public static void PartPalletCode_Select(out DataTable dt)
        {
            // Takes no arguments, so the exec text never changes and needs no quoting.
            string sp = "exec 电子看板_托盘编号_查询";
            DataLinkMesWork.DataAccess.ExecuteDataTable(sp, out dt);
        }

        /// <summary>
        /// Fixes isSubLine to false and delegates to GetEngineID_Auto; GetEngineID_SubLine below is
        /// identical except that it passes true.
        /// </summary>
        public static void GetEngineID_MailLine(string opName,  string engineType,  out DataTable dt)
        {
            bool isSubLine = false;
            GetEngineID_Auto(opName, engineType, isSubLine, out dt);
        }
        public static void GetEngineID_SubLine( string opName,string engineType, out DataTable dt)
        {
            bool isSubLine = true;
            GetEngineID_Auto(opName, engineType, isSubLine, out dt);
        }

        public static void GetEngineID_Auto(string opName,  string engineType,  bool isSubLine, out DataTable dt)
        {
            // isSubLine is sent as @是否分线; a bool value makes SqlParameter infer a bit type, so
            // false goes as 0 and true as 1. The table the procedure returns is handed straight
            // back in dt.
            string sp = "电子看板_发动机号_线首工位_创建线首发动机号_根据输入机型代码";
            SqlParameter[] parameters = new SqlParameter[3];
            parameters[0] = new SqlParameter("@工位号", opName);
            parameters[1] = new SqlParameter("@发动机型号", engineType);
            parameters[2] = new SqlParameter("@是否分线", isSubLine);
            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(sp, ref parameters, out dt);
        }

        /// <summary>
        /// Sets isSubLine to false and passes the date parts and serial number unchanged to
        /// GetEngineID_Manual. GetEngineID_Manual_SunLine below does the same with true.
        /// </summary>
        public static void GetEngineID_Manual_MainLine(string opName,  string engineType, string engineYear, string engineMoon, string engineDay, int engineNumber, out DataTable dt)
        {
            bool isSubLine = false;
            GetEngineID_Manual(opName, engineType, engineYear, engineMoon, engineDay, engineNumber, isSubLine, out dt);
        }
        public static void GetEngineID_Manual_SunLine(string opName, string engineType, string engineYear, string engineMoon, string engineDay, int engineNumber, out DataTable dt)
        {
            bool isSubLine = true;
            GetEngineID_Manual(opName, engineType, engineYear, engineMoon, engineDay, engineNumber,isSubLine, out dt);
        }

        /// <summary>
        /// 手动方式上线
        /// </summary>
        /// <param name="opName"></param>
        /// <param name="engineType"></param>
        /// <param name="engineYear"></param>
        /// <param name="engineMoon"></param>
        /// <param name="engineDay"></param>
        /// <param name="engineNumber"></param>
        /// <param name="dt"></param>
        public static void GetEngineID_Manual(string opName,  string engineType, string engineYear, string engineMoon, string engineDay, int engineNumber,bool isSubLine, out DataTable dt)
        {
            // Year, month and day go as three separate strings and the serial number as an int.
            // Any padding, range check or date validation is left to the procedure.
            string sp = "电子看板_发动机号_线首工位_创建线首发动机号_根据输入机型代码_手动方式";
            SqlParameter[] parameters = new SqlParameter[7];
            parameters[0] = new SqlParameter("@工位号", opName);
            parameters[1] = new SqlParameter("@发动机型号", engineType);
            parameters[2] = new SqlParameter("@年份", engineYear);
            parameters[3] = new SqlParameter("@月份", engineMoon);
            parameters[4] = new SqlParameter("@日期", engineDay);
            parameters[5] = new SqlParameter("@流水号", engineNumber);
            parameters[6] = new SqlParameter("@是否分线", isSubLine);
            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(sp, ref parameters, out dt);
        }


        /// <summary>
        /// 手动方式数据 老线上线用
        /// </summary>
        /// <param name="opName"></param>
        /// <param name="engineType"></param>
        /// <param name="engineYear"></param>
        /// <param name="engineMoon"></param>
        /// <param name="engineDay"></param>
        /// <param name="engineNumber"></param>
        /// <param name="isSubLine"></param>
        /// <param name="dt"></param>
        public static void GetEngineID_Manual_OldLineLoad(string opName, string engineType, string engineYear, string engineMoon, string engineDay, int engineNumber, bool isSubLine, out DataTable dt)
        {
            // Same seven parameters in the same order as GetEngineID_Manual, but a different
            // procedure, the _老线上线用 one. Callers choose between the two by which method they call,
            // not by a flag.
            string sp = "电子看板_发动机号_线首工位_创建线首发动机号_根据输入机型代码_手动方式_老线上线用";
            SqlParameter[] parameters = new SqlParameter[7];
            parameters[0] = new SqlParameter("@工位号", opName);
            parameters[1] = new SqlParameter("@发动机型号", engineType);
            parameters[2] = new SqlParameter("@年份", engineYear);
            parameters[3] = new SqlParameter("@月份", engineMoon);
            parameters[4] = new SqlParameter("@日期", engineDay);
            parameters[5] = new SqlParameter("@流水号", engineNumber);
            parameters[6] = new SqlParameter("@是否分线", isSubLine);
            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(sp, ref parameters, out dt);
        }


        /// <summary>
        /// 自动生成持续码和条码，这里的持续码和条码不保存到数据库的
        /// </summary>
        /// <param name="engineID"></param>
        /// <param name="engineTypeID"></param>
        /// <param name="partCode"></param>
        /// <param name="shellCode"></param>
        public static void GetEngineIDFromFirstOpName(out string engineID, out int engineTypeID, out string partCode_Space, out string partCode, out string shellCode, out string shellCode_Space, out string QR_Code, out int engineCount, out int barCodeType, out string engineTypeBase,out string partCode_Text,out string partCode_BarCode,out string engineType_Text,out string engineType_BarCode, DataTable dt)
        {
            //发动机编号
            engineID = "";
            // Every out parameter gets an empty or zero default first, as C# requires before a
            // normal return. Each one is then overwritten from row 0 below.
            engineTypeID = 0;
            partCode_Space = "";
            partCode = "";
            shellCode = "";
            //壳体暂时没什么价值，抱着试试的想法保存进去的，因为壳体型号中间空格位置也是有规律的。
            shellCode_Space = "";
            QR_Code = "";
            //同一类发动机的基本流水号
            engineCount = 0;
            //条码型号
            barCodeType = 0;
            //基本机型
            engineTypeBase = "";
            //文本
            partCode_Text = "";
            //条码
            partCode_BarCode = "";
            engineType_Text = "";
            engineType_BarCode = "";
            // Only row 0 is read, and an empty table throws here. A DBNull in 机型代码, 基本流水号 or 条码类型
            // makes Convert.ToInt32 throw; the Save methods turn that into false. String columns
            // go through ToString(), so a DBNull there becomes an empty string rather than an
            // error.
            engineID = dt.Rows[0]["发动机号"].ToString();
            engineTypeID = Convert.ToInt32(dt.Rows[0]["机型代码"]);
            shellCode = dt.Rows[0]["壳体编号型号"].ToString();
            shellCode_Space = dt.Rows[0]["壳体编号型号带空格"].ToString();
            partCode = dt.Rows[0]["零件流水号"].ToString();
            partCode_Space = dt.Rows[0]["零件流水号带空格"].ToString();
            QR_Code = dt.Rows[0]["QR码"].ToString();
            engineCount = Convert.ToInt32(dt.Rows[0]["基本流水号"]);
            engineTypeBase = dt.Rows[0]["基本机型"].ToString();
            // No range check is made: whatever integer the column holds is passed on as the
            // barcode type.
            barCodeType = Convert.ToInt32(dt.Rows[0]["条码类型"]);
            partCode_Text = dt.Rows[0]["流水号文本"].ToString();
            partCode_BarCode = dt.Rows[0]["流水号条码"].ToString();
            engineType_Text = dt.Rows[0]["型号文本"].ToString();
            engineType_BarCode = dt.Rows[0]["型号条码"].ToString();
        }
        /// <summary>
        /// Same unpacking as the overload above plus one extra value, 条码创建时间. GetEngineID_Save and
        /// GetEngineID_Save_SY call this version, so their dt must include that column or the
        /// DataRow indexer throws.
        /// </summary>
        public static void GetEngineIDFromFirstOpName_Auto(out string engineID, out int engineTypeID,
           out string partCode_Space, out string partCode, out string shellCode,
           out string shellCode_Space, out string QR_Code, out int engineCount, 
           out int barCodeType, out string engineTypeBase, out string partCode_Text,
           out string partCode_BarCode, out string engineType_Text, out string engineType_BarCode, out string CodeCreatetime,
           DataTable dt)
        {
            //发动机编号
            engineID = "";
            engineTypeID = 0;
            partCode_Space = "";
            partCode = "";
            shellCode = "";
            //壳体暂时没什么价值，抱着试试的想法保存进去的，因为壳体型号中间空格位置也是有规律的。
            shellCode_Space = "";
            QR_Code = "";
            //同一类发动机的基本流水号
            engineCount = 0;
            //条码型号
            barCodeType = 0;
            //基本机型
            engineTypeBase = "";
            //文本
            partCode_Text = "";
            //条码
            partCode_BarCode = "";
            engineType_Text = "";
            engineType_BarCode = "";
            engineID = dt.Rows[0]["发动机号"].ToString();
            engineTypeID = Convert.ToInt32(dt.Rows[0]["机型代码"]);
            shellCode = dt.Rows[0]["壳体编号型号"].ToString();
            shellCode_Space = dt.Rows[0]["壳体编号型号带空格"].ToString();
            partCode = dt.Rows[0]["零件流水号"].ToString();
            partCode_Space = dt.Rows[0]["零件流水号带空格"].ToString();
            QR_Code = dt.Rows[0]["QR码"].ToString();
            engineCount = Convert.ToInt32(dt.Rows[0]["基本流水号"]);
            engineTypeBase = dt.Rows[0]["基本机型"].ToString();
            barCodeType = Convert.ToInt32(dt.Rows[0]["条码类型"]);
            partCode_Text = dt.Rows[0]["流水号文本"].ToString();
            partCode_BarCode = dt.Rows[0]["流水号条码"].ToString();
            engineType_Text = dt.Rows[0]["型号文本"].ToString();
            engineType_BarCode = dt.Rows[0]["型号条码"].ToString();
            // The creation time is kept as ToString() text. If the column holds a date type, that
            // text follows the current culture's date format before it is sent on as a string
            // parameter.
            CodeCreatetime = dt.Rows[0]["条码创建时间"].ToString();

        }
        /// <summary>
        /// Distinguished from the first overload only by the out partCode_Repair before dt. It also
        /// needs the 零件流水号_返修 column.
        /// </summary>
        public static void GetEngineIDFromFirstOpName(out string engineID, out int engineTypeID, out string partCode_Space, out string partCode, out string shellCode, out string shellCode_Space, out string QR_Code, out int engineCount, out int barCodeType, out string engineTypeBase, out string partCode_Text, out string partCode_BarCode, out string engineType_Text, out string engineType_BarCode, out string partCode_Repair, DataTable dt)
        {
            //发动机编号
            engineID = "";
            engineTypeID = 0;
            partCode_Space = "";
            partCode = "";
            shellCode = "";
            //壳体暂时没什么价值，抱着试试的想法保存进去的，因为壳体型号中间空格位置也是有规律的。
            shellCode_Space = "";
            QR_Code = "";
            //同一类发动机的基本流水号
            engineCount = 0;
            //条码型号
            barCodeType = 0;
            //基本机型
            engineTypeBase = "";
            //文本
            partCode_Text = "";
            //条码
            partCode_BarCode = "";
            engineType_Text = "";
            engineType_BarCode = "";

            engineID = dt.Rows[0]["发动机号"].ToString();
            engineTypeID = Convert.ToInt32(dt.Rows[0]["机型代码"]);
            shellCode = dt.Rows[0]["壳体编号型号"].ToString();
            shellCode_Space = dt.Rows[0]["壳体编号型号带空格"].ToString();
            partCode = dt.Rows[0]["零件流水号"].ToString();
            partCode_Space = dt.Rows[0]["零件流水号带空格"].ToString();
            QR_Code = dt.Rows[0]["QR码"].ToString();
            engineCount = Convert.ToInt32(dt.Rows[0]["基本流水号"]);
            engineTypeBase = dt.Rows[0]["基本机型"].ToString();
            barCodeType = Convert.ToInt32(dt.Rows[0]["条码类型"]);
            partCode_Text = dt.Rows[0]["流水号文本"].ToString();
            partCode_BarCode = dt.Rows[0]["流水号条码"].ToString();
            engineType_Text = dt.Rows[0]["型号文本"].ToString();
            engineType_BarCode = dt.Rows[0]["型号条码"].ToString();
            // partCode_Repair gets no default above and is assigned only here. That is legal
            // because C# only requires each out parameter to be set before the method returns
            // normally.
            partCode_Repair = dt.Rows[0]["零件流水号_返修"].ToString();


        }

        /// <summary>
        /// 缸体生产信息采集_零部件数据_主表_追溯代码_增加
        /// </summary>
        public static void MaterialMailTable_Insert(string engineID, string engineType, int engineTypeID, string orderForm, string opName, DateTime arrivedTime, DateTime leavTime, string opperatorCode, string shiftCode, int goOverType, string opNameType, out int traceCode)
        {
            // Any exception sets traceCode to 0, including one thrown while converting the output
            // value. Material_Insert_B5A treats 0 as the signal to stop.
            try
            {
                //缸体生产信息采集_零部件数据_主表_追溯代码_增加
                string sp = "MES_装配数据_零部件追溯_数据主表_增加_电子看板";
                SqlParameter[] parameters = new SqlParameter[12];
                parameters[0] = new SqlParameter("@发动机号", engineID);
                parameters[1] = new SqlParameter("@发动机型号", engineType);
                parameters[2] = new SqlParameter("@机型代码", engineTypeID);
                parameters[3] = new SqlParameter("@订单号", orderForm);
                parameters[4] = new SqlParameter("@工位号", opName);
                parameters[5] = new SqlParameter("@到达时间", arrivedTime);
                parameters[6] = new SqlParameter("@离开时间", leavTime);
                parameters[7] = new SqlParameter("@操作者工号", opperatorCode);
                parameters[8] = new SqlParameter("@班次代码", shiftCode);
                parameters[9] = new SqlParameter("@放行方式", goOverType);
                parameters[10] = new SqlParameter("@工位类型", opNameType);
                // The twelfth parameter is declared as a BigInt output with no input value. The
                // procedure fills it, and it is read back from the same array element after the
                // call returns.
                parameters[11] = new SqlParameter("@追溯代码", SqlDbType.BigInt);
                parameters[11].Direction = ParameterDirection.Output;
                DataLinkMesWork.DataAccess.ExecuteStoredProcedure(sp, ref parameters);
                // The BigInt value is narrowed with Convert.ToInt32, which throws
                // OverflowException above 2,147,483,647; a DBNull output throws as well. Either
                // case lands in the catch and yields traceCode 0.
                traceCode = Convert.ToInt32(parameters[11].Value);
            }
            catch (Exception)
            {
                traceCode = 0;
            }
        }

        /// <summary>
        /// 零部件数据_从表_增加
        /// </summary>
        /// <param name="dt"></param>
        public static void MaterialSubTable_Insert(int traceCode, string engineID, string opName, string opperatorCode, string shiftCode, DataTable dt)
        {
            // Parameters 0–4 carry one value for the whole batch. Parameters 5–9 are given a
            // source column name as the constructor's fourth argument, which ADO.NET uses to take
            // each value from a DataRow column. dt therefore needs the columns 零件图号, 零件名称, 零件数量,
            // 生产厂家 and 零件批号. @物料条码批次 is fed from 零件批号, not from a column of its own name.
            string sp = "MES_装配数据_零部件追溯_增加_电子看板";
            SqlParameter[] parameters = new SqlParameter[10];
            parameters[0] = new SqlParameter("@追溯代码", traceCode);
            parameters[1] = new SqlParameter("@发动机号", engineID);
            parameters[2] = new SqlParameter("@工位号", opName);
            parameters[3] = new SqlParameter("@操作者工号", opperatorCode);
            parameters[4] = new SqlParameter("@班次代码", shiftCode);
            parameters[5] = new SqlParameter("@零件图号", SqlDbType.NVarChar, 50, "零件图号");
            parameters[6] = new SqlParameter("@零件名称", SqlDbType.NVarChar, 50, "零件名称");
            parameters[7] = new SqlParameter("@零件数量", SqlDbType.Int, 4, "零件数量");
            parameters[8] = new SqlParameter("@生产厂家", SqlDbType.NVarChar, 50, "生产厂家");
            parameters[9] = new SqlParameter("@物料条码批次", SqlDbType.NVarChar, 50, "零件批号");
            // This ExecuteStoredProcedure overload takes dt as input rather than returning one.
            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(sp, ref parameters, dt);
        }

        /// <summary>
        /// 2个表插入
        /// </summary>
        /// <param name="engineID"></param>
        /// <param name="engineType"></param>
        /// <param name="opName"></param>
        /// <param name="arrivedTime"></param>
        /// <param name="leavTime"></param>
        /// <param name="opperatorCode"></param>
        /// <param name="shiftCode"></param>
        /// <param name="goOverType"></param>
        /// <param name="opNameType"></param>
        /// <param name="dt"></param>
        public static void Material_Insert_B5A(string engineID, string engineType, int engineTypeID, string orderForm, string opName, DateTime arrivedTime, DateTime leavTime, string opperatorCode, string shiftCode, int goOverType, string opNameType, DataTable dt)
        {
            // Header first, then details, because the detail rows need the trace code the header
            // insert produces. A traceCode of 0 means the header step failed or threw; the detail
            // insert is then skipped, and the caller is not told.
            int traceCode;
            MaterialMailTable_Insert(engineID, engineType, engineTypeID, orderForm, opName, arrivedTime, leavTime, opperatorCode, shiftCode, goOverType, opNameType, out traceCode);
            if (traceCode == 0)
            {
                return;
            }
            MaterialSubTable_Insert(traceCode, engineID, opName, opperatorCode, shiftCode, dt);
        }
        public static void GetPdfSrc(string opName, string engineTypeID, out string PdfSrc)
        {
            // PdfSrc stays null when no table or no row comes back; otherwise it is the 工艺卡路径 text
            // of the first row. Both arguments are embedded as quoted literals after
            // QuoteSqlLiteral doubles their single quotes, including engineTypeID, which is a
            // string here.
            PdfSrc = null;
            DataTable dt;
            string sp = "exec 电子看板_工位名称与产品型号工艺卡_查询 '" + QuoteSqlLiteral(opName) + "','" + QuoteSqlLiteral(engineTypeID) + "'";
            DataLinkMesWork.DataAccess.ExecuteDataTable(sp, out dt);
            if (dt != null)
            {
                if (dt.Rows.Count > 0)
                {
                    PdfSrc = dt.Rows[0]["工艺卡路径"].ToString();
                }
            }
        }
        public static bool User_WorkCenter(string userName, string opName, out bool result)
        {
            // The SELECT counts MES_Web_User rows whose OpName matches and whose UserId equals the
            // ID of the top row in MES_用户管理_人员 with that user name. The answer is true only when
            // the count text is exactly "1", so zero or two matches both give false. The same
            // value is given both as the return value and in result.
            string sp;
            DataTable dt = null;
                sp = "SELECT COUNT(*) as usercount FROM [dbo].[MES_Web_User]where[UserId] = " +
                "(select top 1 ID from MES_用户管理_人员 where 用户名 = '" + QuoteSqlLiteral(userName) + "') and OpName = '" + QuoteSqlLiteral(opName) + "'";
                DataLinkMesWork.DataAccess.ExecuteDataTable(sp, out dt);
                // COUNT(*) returns a single row, and ToString on it yields plain digits such as
                // "1", which the string comparison below relies on.
                string usercount = dt.Rows[0]["usercount"].ToString();
                if (dt.Rows.Count > 0 && usercount == "1")
                {
                    result = true;
                    return true;
                }
                else
                {
                    result = false;
                    return false;
                }
        }

        public static void UserInfo_Select(out DataTable dt)
        {
            dt = null;
            string sp = "exec MES_用户管理_人员信息_视图_显示_查询";
            DataLinkMesWork.DataAccess.ExecuteDataTable(sp, out dt);
        }

        /// <summary>
        /// 安灯组死修改用户功能，显示车间操作员
        /// </summary>
        public static void UserInfo_OPStaff_Select(out DataTable dt)
        {
            dt = null;
            string sp = "exec MES_用户管理_人员信息_视图_显示车间操作员_查询";
            DataLinkMesWork.DataAccess.ExecuteDataTable(sp, out dt);
        }

        public static void StaffRole_select(out DataTable dt)
        {
            string sp = "exec MES_用户管理_角色_查询";
            DataLinkMesWork.DataAccess.ExecuteDataTable(sp, out dt);
        }

        public static int UserInfo_Select_ForInsert(string userID)
        {
            // Returns the number ExecuteOutNum produces for the exec text. userID is quoted by
            // QuoteSqlLiteral, so an input a'b is sent as 'a''b'.
            int result;
            string sp = "exec MES_用户管理_人员_增加_查询 '" + QuoteSqlLiteral(userID) + "'";
            DataLinkMesWork.DataAccess.ExecuteOutNum(sp, out result);
            return result;

        }
        public static bool UserInfo_Insert(string userID, string userName, int roleNum)
        {
            // userID is sent as @用户名 and userName as @员工姓名, with the role as an int code. The data
            // layer's bool is returned as the method's result.
            string sp = "MES_用户管理_人员_增加";
            SqlParameter[] parameters = new SqlParameter[3];
            parameters[0] = new SqlParameter("@用户名", userID);
            parameters[1] = new SqlParameter("@员工姓名", userName);
            parameters[2] = new SqlParameter("@角色代码", roleNum);
            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(sp, ref parameters);
        }

        private static string QuoteSqlLiteral(string value)
        {
            // Doubles each single quote, the T-SQL escape inside a '...' literal, so a'b becomes
            // a''b. A null input becomes an empty string, giving ''. Callers still add the
            // surrounding quotes themselves.
            return value == null ? "" : value.Replace("'", "''");
        }
    }
}
