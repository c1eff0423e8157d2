/*
 * Static wrappers that send MES back-end requests for user and operator accounts, work shifts,
 * engine basic types and type codes, station settings, assembly parts, work-step content, product
 * images, and measurement positions with torque values. Every public method builds one request and
 * hands it to DataLinkMesWork.DataAccess in one of two forms. The first is a bare procedure name
 * plus a SqlParameter array passed by ref to ExecuteStoredProcedure. The second is a full "exec"
 * statement whose arguments are quoted by ToSqlLiteral and run through ExecuteOutNum, ExecuteSQL
 * or ExecuteDataTable. The methods shown keep no state between calls, so no call order is
 * required. Results come back as the helper's bool, an out int or an out DataTable, or not at all.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace bizFacade
{
    /// <summary>
    /// 这里是基础系统“人员管理模块”的逻辑处理程序  此程序也为系统提供了一些基础数据 
    /// </summary>
    public partial class BaseDataSystemMES
    {

        /// <summary>
        /// 修一个基本
        /// </summary>
        static public bool UserInfo_Update(int ID, string userID, string userPassword, string userName, int roleNum)
        {
            // The bare name, with no "exec" in front, is the form ExecuteStoredProcedure takes;
            // the text-based helpers further down get a full statement instead.
            string storedProcedureName = @"MES_用户管理_人员_修改";
            // The @ names carry the binding, so they must stay spelled exactly as the procedure
            // declares them. SqlParameter(string, object) infers each SQL type from the C# value:
            // int for ID and roleNum, and strings for the other three.
            SqlParameter[] sqlParameters = new SqlParameter[] { 
            new SqlParameter ("@ID",ID),
            new SqlParameter ("@用户名",userID),
            new SqlParameter("@密码",userPassword),
            new SqlParameter("@员工姓名",userName),
            new SqlParameter("@角色代码",roleNum)
            };

            // The array is passed by ref, so the helper may replace or change it. The bool the
            // helper returns becomes this method's result unchanged.
            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(storedProcedureName, ref sqlParameters);
        }


        /// <summary>
        /// 修一个基本_姓名
        /// </summary>
        static public bool UserInfo_Name_Update(int ID, string userID, string userName)
        {
            // This narrower update sends no password or role, only the same ID and userID pair
            // that UserInfo_Update uses plus the new name.
            string storedProcedureName = @"MES_用户管理_人员_姓名_修改";
            SqlParameter[] sqlParameters = new SqlParameter[] { 
            new SqlParameter ("@ID",ID),
            new SqlParameter ("@用户名",userID),
            new SqlParameter("@员工姓名",userName ) };
            // The helper's bool is passed straight back to the caller.
            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(storedProcedureName, ref sqlParameters);
        }



        /// <summary>
        /// 人员 
        /// </summary>
        static public bool UserInfo_Delete(int ID, string userID)
        {
            // Both ID and userID are sent; which of them the procedure uses to pick the row is
            // decided there.
            string storedProcedureName = @"MES_用户管理_人员_删除";
            SqlParameter[] sqlParameters = new SqlParameter[] { 
            new SqlParameter("@ID",ID) ,
            new SqlParameter ("@用户名",userID)
             };
            
            // A false or true from the helper reaches the caller unchanged; nothing is retried
            // here.
            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(storedProcedureName, ref sqlParameters);
        }

        /// <summary>
        /// 返回登录人的信息  
        /// </summary>
        static public void UserInfo_Login(string userID, string userPassword, out DataTable dt)
        {

            // This method returns rows in dt; UserInfo_Login_Exist_Select sends the same two
            // values and returns a single int instead.
            string storedProcedureName = @"MES_用户管理_人员登录_查询";

            // Only two parameters are sent, userID and userPassword; a null string is passed as
            // given and is not replaced with an empty string the way ToSqlLiteral does it.
            SqlParameter[] sqlParameters = new SqlParameter[] { 
            new SqlParameter ("@用户名",userID),
            new SqlParameter("@密码",userPassword)
             };

            // Whatever the helper places in dt goes to the caller without any null or row-count
            // check, so callers must handle an empty or missing table themselves.
            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(storedProcedureName, ref sqlParameters, out dt);
        }


        /// <summary>
        /// 查询密码是否存在
        /// </summary>
        static public int UserInfo_Login_Exist_Select(string userID, string userPassword)
        {
            // Declared without a value; the out argument of ExecuteOutNum assigns it before the
            // return.
            int succeed;
            // Arguments follow the procedure name by position, so their order must match the
            // procedure's parameter order. For userID u1 and password p'w the text becomes exec
            // MES_用户管理_人员登录_是否存在_查询 'u1','p''w'.
            string sql = "exec MES_用户管理_人员登录_是否存在_查询 " + ToSqlLiteral(userID) + "," + ToSqlLiteral(userPassword);
            // The number the helper reads is returned unchanged; whether it is a count or a flag
            // is set by the procedure.
            DataLinkMesWork.DataAccess.ExecuteOutNum(sql, out succeed);
            return succeed;
        }

        /// <summary>
        /// 修改密码
        /// </summary>
        static public bool UserInfo_Password_Update(string userID, string userPassword, string userNewPassword)
        {
            // Both the current and the new password are sent, together with userID; how the
            // current one is checked is up to the procedure.
            string storedProcedureName = @"MES_用户管理_人员_密码_修改";
            SqlParameter[] sqlParameters = new SqlParameter[] { 
            new SqlParameter ("@用户名",userID),
            new SqlParameter ("@密码",userPassword),
            new SqlParameter ("@新密码",userNewPassword)
                 };
            // The helper's bool is the method's result.
            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(storedProcedureName, ref sqlParameters);
        }

        /// <summary>
        /// 班次数查询
        /// </summary>
        static public void UserShift_Select(out DataTable dt)
        {
            // No arguments are needed, so the overload without a parameter array is used.
            string storedProcedureName = @"基本数据_工作日历_班次查询";
            // The table comes back through dt without any check here.
            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(storedProcedureName, out  dt);

        }



        /// <summary>
        /// 插入MES_操作者_登录表
        /// </summary>
        static public void UserNameLoginInsert(string opName, string userName)
        {
            // The station number opName and the operator number userName are the only values
            // recorded.
            string storedProcedureName = @"MES_操作者_登录_增加";
            // opName fills the station slot and userName fills the operator-number slot, despite
            // the parameter name.
            SqlParameter[] sqlParameters = new SqlParameter[] { 
            new SqlParameter ("@工位号",opName),
            new SqlParameter ("@操作者工号",userName) };
            // The helper's result is not returned, so callers of this method get no success flag.
            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(storedProcedureName, ref sqlParameters);
        }

        /// <summary>
        /// 插入MES_操作者_用户表
        /// </summary>
        static public bool UserNameTableInsert(string userName, string user)
        {
            // Adds an operator with number userName and name user; UserNameTableSelectForInsert
            // sends the same number to look it up first.
            string storedProcedureName = @"MES_操作者_用户_增加";
            // The pairing is the same as in UserNameTableAlter, which differs only in the
            // procedure it calls.
            SqlParameter[] sqlParameters = new SqlParameter[] { 
            new SqlParameter ("@操作者工号",userName),
            new SqlParameter ("@操作者姓名",user) };
            // The bool from the helper is returned as-is.
            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(storedProcedureName, ref sqlParameters);
        }

        /// <summary>
        /// 修改密码
        /// </summary>
        static public void UserNameTableUpdate(string userName, string password, string passwordNew)
        {
            // Positional exec text: userName, then the current password, then the new one, each
            // escaped by ToSqlLiteral. Swapping the last two would swap their roles inside the
            // procedure.
            string sql = "exec MES_操作者_用户_修改 " + ToSqlLiteral(userName) + "," + ToSqlLiteral(password) + "," + ToSqlLiteral(passwordNew);
            // ExecuteSQL gives nothing back here, so callers cannot tell from this method whether
            // the change took effect.
            DataLinkMesWork.DataAccess.ExecuteSQL(sql);
        }

        /// <summary>
        /// 修改密码
        /// </summary>
        static public bool UserNameTableUpdateInitPassword(string userName)
        {
            // Only the operator number is sent; the value used as the initial password is set
            // inside the procedure.
            string storedProcedureName = @"MES_操作者_用户_设置初始秘密";
            // A one-element array still goes through the ref overload, like the longer calls.
            SqlParameter[] sqlParameters = new SqlParameter[] { new SqlParameter("@操作者工号", userName) };
            // The helper's bool is returned directly.
            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(storedProcedureName, ref sqlParameters);
        }

        /// <summary>
        /// MES_操作者_用户_查询  修改操作者密码     查询是否形同操作者及密码的行数
        /// </summary>
        static public int UserNameTableSelect(string userName, string password)
        {
            int succeed;
            // This sends the same userName and password that UserNameTableUpdate sends, so a
            // caller can check the returned number before issuing the change.
            string sql = "exec MES_操作者_用户_查询 " + ToSqlLiteral(userName) + "," + ToSqlLiteral(password);
            // The out int is filled by the helper and returned without interpretation.
            DataLinkMesWork.DataAccess.ExecuteOutNum(sql, out succeed);

            return succeed;

        }

        /// <summary>
        /// 增加用户时查询是否有此用户 
        /// </summary>
        static public int UserNameTableSelectForInsert(string userName)
        {
            int succeed;
            // A single escaped argument. A null userName becomes '' here, so the procedure looks
            // up an empty operator number rather than NULL.
            string sql = "exec MES_操作者_用户_增加用_查询 " + ToSqlLiteral(userName);
            // Whether the returned number means "exists" when it is above zero is decided by the
            // procedure; the code passes it through.
            DataLinkMesWork.DataAccess.ExecuteOutNum(sql, out succeed);

            return succeed;

        }


        /// <summary>
        /// 删除存在此用户名的用户
        /// </summary>
        static public bool UserNameTableSelectForDelete(string userName)
        {
            // Only the delete procedure runs; no lookup is made first in this method.
            string storedProcedureName = @"MES_操作者_用户_删除";
            SqlParameter[] sqlParameters = new SqlParameter[] { 
            new SqlParameter ("@操作者工号",userName) };

            // The helper's bool is returned unchanged.
            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(storedProcedureName, ref sqlParameters);
        }

        /// <summary>
        /// 修改操作者姓名
        /// </summary>
        static public bool UserNameTableAlter(string userName, string user)
        {
            string storedProcedureName = @"MES_操作者_用户_姓名_修改";
            // The same two names, in the same order, as UserNameTableInsert; only the procedure
            // differs.
            SqlParameter[] sqlParameters = new SqlParameter[] { 
            new SqlParameter ("@操作者工号",userName),
            new SqlParameter ("@操作者姓名",user) };

            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(storedProcedureName, ref sqlParameters);
        }

        /// <summary>
        /// 班次表班次删除
        /// </summary>
        static public bool WorkShift_Delete(int shiftNO)
        {
            // The shift row is selected by its sequence number shiftNO alone.
            string storedProcedureName = @"电子看板_工作时间与班次_删除";
            SqlParameter[] sqlParameters = new SqlParameter[] { new SqlParameter("@序号", shiftNO) };

            // The helper's bool is returned unchanged.
            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(storedProcedureName, ref sqlParameters);
        }


        /// <summary>
        /// 班次表班次修改
        /// </summary>
        static public bool WorkShift_Update(int shiftNO, string shiftStartTime, string shiftEndTime, int shiftWorkNo, int shiftIsWork)
        {
            // Start and end times are sent as strings, so their format is whatever the procedure
            // accepts; shiftWorkNo and shiftIsWork are sent as ints.
            string storedProcedureName = @"电子看板_工作时间与班次_修改";
            SqlParameter[] sqlParameters = new SqlParameter[] { 
            new SqlParameter("@序号",shiftNO) ,
            new SqlParameter ("@开始工作时间",shiftStartTime),
            new SqlParameter ("@结束工作时间",shiftEndTime),
            new SqlParameter ("@班次代码",shiftWorkNo ),
            new SqlParameter("@是否工作",shiftIsWork)
            };

            // The helper's bool is returned directly.
            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(storedProcedureName, ref sqlParameters);
        }

        /// <summary>
        /// 班次表班次增加
        /// </summary>
        static public bool WorkShift_Insert(int shiftNO, string shiftStartTime, string shiftEndTime, int shiftWorkNo, int shiftIsWork)
        {
            // Takes the same five parameters as WorkShift_Update; the caller supplies shiftNO for
            // the new row as well.
            string storedProcedureName = @"电子看板_工作时间与班次_增加";
            SqlParameter[] sqlParameters = new SqlParameter[] {
            new SqlParameter ("@序号",shiftNO) ,
            new SqlParameter ("@开始工作时间",shiftStartTime),
            new SqlParameter ("@结束工作时间",shiftEndTime),
            new SqlParameter ("@班次代码",shiftWorkNo ),
            new SqlParameter("@是否工作",shiftIsWork)

            };
            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(storedProcedureName, ref sqlParameters);
        }

        /// <summary>
        /// 班次表班次查询
        /// </summary>
        static public void WorkShift_Select(out DataTable dt)
        {
            // The leading space and the "exec" make this statement text for ExecuteDataTable; no
            // arguments are sent, so no quoting is needed.
            string storedProcedureName = " exec 电子看板_工作时间与班次_查询";
            // The table comes back through dt without any check here.
            DataLinkMesWork.DataAccess.ExecuteDataTable(storedProcedureName, out  dt);
        }


        /// <summary>
        /// 基本变量-基本机型增加
        /// </summary>
        /// <param name="maxWeight">重量差上限</param>
        /// <param name="minWeight">重量差下限</param>
        static public bool EngineBasicType_Insert(string engineBasicType, int engineBasicTypeID, double maxWeight, double minWeight, double Vp, double tm)
        {
            // engineBasicType is the type name and engineBasicTypeID its numeric code; both are
            // sent to the procedure.
            string storedProcedureName = @"MES_基本变量_基本机型_增加";
            // maxWeight, minWeight, Vp and tm are doubles, so SqlParameter infers float for them;
            // they are sent as given, with no check here that maxWeight is not below minWeight.
            SqlParameter[] sqlParameters = new SqlParameter[] {  new SqlParameter("@基本机型", engineBasicType),  
                                                                   new SqlParameter("@机型代码", engineBasicTypeID),  
                                                                   new SqlParameter("@重量差上限", maxWeight) ,
                                                                   new SqlParameter("@重量差下限", minWeight) ,
                                                                   new SqlParameter("@Vp", Vp) ,
                                                                   new SqlParameter("@tm", tm)                 
            
            };

            // The helper's bool is returned unchanged.
            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(storedProcedureName, ref sqlParameters);

        }


        /// <summary>
        /// 基本变量-基本机型修改
        /// </summary>
        /// <param name="sn">序号</param>
        /// <param name="maxWeight">重量差上限</param>
        /// <param name="minWeight">重量差下限</param>
        static public bool EngineBasicType_Update(int sn, string engineBasicType, int engineBasicTypeID, double maxWeight, double minWeight, double Vp, double tm)
        {
            string storedProcedureName = @"MES_基本变量_基本机型_修改";
            // The same six fields as EngineBasicType_Insert, with sn placed first to pick the row
            // being changed.
            SqlParameter[] sqlParameters = new SqlParameter[] {   new SqlParameter("@序号",sn),
                                                                   new SqlParameter("@基本机型", engineBasicType),  
                                                                   new SqlParameter("@机型代码", engineBasicTypeID),  
                                                                   new SqlParameter("@重量差上限", maxWeight) ,
                                                                   new SqlParameter("@重量差下限", minWeight) ,
                                                                   new SqlParameter("@Vp", Vp) ,
                                                                   new SqlParameter("@tm", tm)                 
            
            };

            // The bool result is passed back to the caller.
            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(storedProcedureName, ref sqlParameters);


        }

        /// <summary>
        /// 基本变量-基本机型删除
        /// </summary>
        static public bool EngineBasicType_Delete(int sn)
        {
            // Deletion is keyed on sn alone.
            string storedProcedureName = @"MES_基本变量_基本机型_删除";
            SqlParameter[] sqlParameters = new SqlParameter[] {  new SqlParameter("@序号", sn)  };

            // The helper's bool is returned directly.
            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(storedProcedureName, ref sqlParameters);

        }





        /// <summary>
        /// 基本变量-机型代码增加
        /// </summary>
        /// <param name="engineType">机型名称</param>
        /// <param name="engineTypeID">机型代码</param>
        /// <param name="barCodeID">条码类型</param>
        /// <param name="snNumberID">流水号</param>
        /// <param name="factoryID">厂家</param>
        /// <param name="shiftID">班组号</param>
        /// <param name="shellCode">壳体编号(二维码)带横线</param>
        /// <param name="shellCode_Space">壳体编号(二维码)带空格</param>
        static public bool EngineType_Insert(string engineType, int engineTypeID, int barCodeID, int snNumberID, string factoryID,
                string shiftID, string shellCode, string shellCode_Space, string QR_Code, string QR_Type, string shellCode_downline)
        {
            // Fills eleven named parameters. Each string argument is passed as given, so a null is
            // not turned into an empty string the way ToSqlLiteral would do it.
            string storedProcedureName = @"MES_基本变量_机型代码_增加_new";
            // Per the parameter docs, shellCode and shellCode_Space are the dash and space forms
            // of the shell number; shellCode_downline fills a third, separate slot.
            SqlParameter[] sqlParameters = new SqlParameter[] {  new SqlParameter("@发动机型号", engineType),  
                                                                   new SqlParameter("@发动机机型标志", engineTypeID),  
                                                                   new SqlParameter("@条码类型", barCodeID) ,
                                                                   new SqlParameter("@流水号类型", snNumberID) ,
                                                                   new SqlParameter("@工厂编号", factoryID) ,
                                                                   new SqlParameter("@装配线班组号", shiftID),
                                                                   new SqlParameter("@壳体编号型号", shellCode),
                                                                   new SqlParameter("@壳体编号型号带空格",shellCode_Space),
                                                                   new SqlParameter("@QR码读数标志",QR_Code),
                                                                   new SqlParameter("@QR码产品型号",QR_Type),
                                                                   new SqlParameter("@壳体编号型号条码",shellCode_downline)
            
            
            };

            // The helper's bool is returned unchanged.
            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(storedProcedureName, ref sqlParameters);

        }

        /// <summary>
        /// 基本变量-机型代码修改
        /// </summary>
        /// <param name="sn">序号</param>
        /// <param name="engineType">机型名称</param>
        /// <param name="engineBasicTypeID">机型代码</param>
        /// <param name="barCodeID">条码类型</param>
        /// <param name="snNumberID">流水号</param>
        /// <param name="factoryID">厂家</param>
        /// <param name="shiftID">班组号</param>
        /// <param name="shellCode">壳体编号(二维码)带横线</param>
        /// <param name="shellCode_Space">壳体编号(二维码)带空格</param>
        static public bool EngineType_Update(int sn, string engineType, int engineBasicTypeID, int barCodeID, int snNumberID, string factoryID,
                 string shiftID, string shellCode, string shellCode_Space, string QR_Code, string QR_Type, string shellCode_downline)
        {
            string storedProcedureName = @"MES_基本变量_机型代码_修改_new";
            // Mirrors EngineType_Insert with sn first. Here engineBasicTypeID fills the same slot
            // that engineTypeID fills on insert.
            SqlParameter[] sqlParameters = new SqlParameter[] { new SqlParameter("@序号", sn), 
                                                                    new SqlParameter("@发动机型号", engineType),    
                                                                   new SqlParameter("@发动机机型标志", engineBasicTypeID),  
                                                                   new SqlParameter("@条码类型", barCodeID) ,
                                                                   new SqlParameter("@流水号类型", snNumberID) ,
                                                                   new SqlParameter("@工厂编号", factoryID) ,
                                                                   new SqlParameter("@装配线班组号", shiftID),
                                                                   new SqlParameter("@壳体编号型号", shellCode),
                                                                   new SqlParameter("@壳体编号型号带空格",shellCode_Space),
                                                                   new SqlParameter("@QR码读数标志",QR_Code),
                                                                   new SqlParameter("@QR码产品型号",QR_Type),
                                                                   new SqlParameter("@壳体编号型号条码",shellCode_downline)

            };
            // The bool result is passed back to the caller.
            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(storedProcedureName, ref sqlParameters);

        }

        /// <summary>
        /// 基本变量-机型代码删除
        /// </summary>
        static public bool EngineType_Delete(int sn)
        {
            // Deletion is keyed on sn alone, like EngineBasicType_Delete, but it calls the
            // type-code procedure.
            string storedProcedureName = @"MES_基本变量_机型代码_删除";
            SqlParameter[] sqlParameters = new SqlParameter[] {  new SqlParameter("@序号", sn)  };

            return DataLinkMesWork.DataAccess.ExecuteStoredProcedure(storedProcedureName, ref sqlParameters);

        }

        /// <summary>
        /// 查询当前工序是否使用MES管理系统
        /// </summary>
        static public int IsMES_Select(string opName)
        {
            // Declared without a value; the out argument of ExecuteOutNum fills it.
            int isMES;
            // opName is the only argument; a station such as OP10 gives exec
            // MES_计划BOM_工位与名称_查询_是否启用MES 'OP10'.
            string sql = "exec MES_计划BOM_工位与名称_查询_是否启用MES " + ToSqlLiteral(opName);
            // The int is passed through as read; its meaning as a flag is set by the procedure.
            DataLinkMesWork.DataAccess.ExecuteOutNum(sql, out isMES);
            return isMES;

        }

        /// <summary>
        /// 查询当前工序是否启动 
        /// </summary>
        static public int IsOnLine_Select(string opName)
        {
            int isOnLine;
            // Same pattern as IsMES_Select, but it calls the online-state procedure.
            string sql = "exec MES_计划BOM_工位与名称_查询_在线状态 " + ToSqlLiteral(opName);
            DataLinkMesWork.DataAccess.ExecuteOutNum(sql, out isOnLine);
            // The number is returned as read, without interpretation.
            return isOnLine;

        }



        /// <summary>
        /// 更新当前工序是否使用MES管理系统
        /// </summary>
        static public void IsMES_Update(string opName, string tagValue)
        {
            // tagValue is sent as a quoted string even when it holds a number, so "1" becomes '1'
            // and SQL Server converts it to the procedure's declared parameter type.
            string sql = "exec MES_计划BOM_工位与名称_更新_是否启用MES " + ToSqlLiteral(opName) + "," + ToSqlLiteral(tagValue);
            // No result comes back from ExecuteSQL, so this method reports nothing.
            DataLinkMesWork.DataAccess.ExecuteSQL(sql);

        }

        /// <summary>
        /// 更改启动状态 
        /// </summary>
        static public void IsOnLine_Update(string opName, string tagValue)
        {
            // Same shape as IsMES_Update, but it calls the online-state procedure.
            string sql = "exec MES_计划BOM_工位与名称_更新_在线状态 " + ToSqlLiteral(opName) + "," + ToSqlLiteral(tagValue);
            DataLinkMesWork.DataAccess.ExecuteSQL(sql);

        }


        /// <summary>
        /// 基本变量-厂家代码查询
        /// </summary>
        static public void MaterialFactory_Select(out DataTable dt)
        {
            // Although the variable is named like a procedure name, it holds full statement text
            // with "exec", which is the form ExecuteDataTable takes.
            string storedProcedureName = @"exec MES_基本变量_厂家代码_查询";
            DataLinkMesWork.DataAccess.ExecuteDataTable(storedProcedureName, out  dt);
        }


        /// <summary>
        /// 插入装配零件信息
        /// </summary>
        static public void PartMaterial_Insert(string opName, int engineTypeID, int MaterialMark, string PartDrawNumber, string PartName, int PartCount,
        string MaterialNumber, string PartFactor, string PartMemo, string engineType)
        {
            string storedProcedureName = @"电子看板_装配零件_增加";
            // Ten parameters are sent. engineTypeID and engineType are both included: the code as
            // an int and the model as a string.
            SqlParameter[] sqlParameters = new SqlParameter[] { 
                 new SqlParameter("@工位号",opName) ,
                 new SqlParameter("@产品型号代码",engineTypeID),
                 new SqlParameter("@标号",MaterialMark),
                 new SqlParameter("@零件图号",PartDrawNumber),
                 new SqlParameter("@零件名称",PartName),
                 new SqlParameter("@零件数量",PartCount),
                 new SqlParameter("@零件批号",MaterialNumber),
                 new SqlParameter("@生产厂家",PartFactor),
                 new SqlParameter("@备注",PartMemo),
                 new SqlParameter("@发动机型号",engineType )
            };

            // The helper's result is not passed back, so callers get no status.
            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(storedProcedureName, ref sqlParameters);


        }

        /// <summary>
        /// 修改装配零件信息
        /// </summary>
        static public void PartMaterial_Update(int ID, int MaterialMark, string PartDrawNumber, string PartName, int PartCount,
             string MaterialNumber, string PartFactor, string PartMemo)
        {
            string storedProcedureName = @"电子看板_装配零件_修改";
            // The update is keyed on ID and carries only part fields, so station and product type
            // cannot be changed through this method.
            SqlParameter[] sqlParameters = new SqlParameter[] { 
                 new SqlParameter("@ID",ID ),
                 new SqlParameter("@标号",MaterialMark),
                 new SqlParameter("@零件图号",PartDrawNumber),
                 new SqlParameter("@零件名称",PartName),
                 new SqlParameter("@零件数量",PartCount),
                 new SqlParameter("@零件批号",MaterialNumber),
                 new SqlParameter("@生产厂家",PartFactor),
                 new SqlParameter("@备注",PartMemo)
               
            };

            // Like PartMaterial_Insert, this method returns nothing to its caller.
            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(storedProcedureName, ref sqlParameters);


        }

        /// <summary>
        /// 删除装配零件
        /// </summary>
        static public void PartMaterial_Delete(int ID)
        {
            string storedProcedureName = @"电子看板_装配零件_删除";
            // A single ID parameter selects the part row to remove.
            SqlParameter[] sqlParameters = new SqlParameter[] { 
                 new SqlParameter("@ID",ID )
        };

            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(storedProcedureName, ref sqlParameters);
        }

        /// <summary>
        /// 修改工位工序号和工序名称
        /// </summary>
        static public void OpNameWorkStepName_Update(string opName, string ProccessCode, string ProcessName)
        {
            // ProccessCode is a string here, so a process number with leading zeros or letters is
            // sent as typed.
            string storedProcedureName = @"MES_计划BOM_工位与名称_修改_工序号和工序名称";
            SqlParameter[] sqlParameters = new SqlParameter[] { 
                 new SqlParameter("@工位号",opName) ,
                 new SqlParameter("@工序号",ProccessCode),
                 new SqlParameter("@工序名称",ProcessName)
                
            };

            // No result is returned to the caller.
            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(storedProcedureName, ref sqlParameters);
        }

        /// <summary>
        /// 显示工步属性
        /// </summary>
        static public void GetWorkStepPropurty(out DataTable dt)
        {
            // Statement text with no arguments, so it goes to ExecuteDataTable without quoting.
            string sql = "exec 电子看板_工序内容_工步属性_查询";
            DataLinkMesWork.DataAccess.ExecuteDataTable(sql, out dt);

        }

        /// <summary>
        /// 增加工序内容
        /// </summary>
        static public void WorkStepPropurty_Insert(string opName, int engineTypeID, int workStep, string contend, string requare, int propurtyID)
        {
            string storedProcedureName = @"电子看板_工序内容_增加";
            // opName, engineTypeID and workStep place the new step; contend, requare and
            // propurtyID are its content, requirement and attribute code.
            SqlParameter[] sqlParameters = new SqlParameter[] { 
                 new SqlParameter("@工位号",opName) ,
                 new SqlParameter("@产品型号代码",engineTypeID),
                 new SqlParameter("@工步号",workStep),
                 new SqlParameter("@操作内容",contend),
                 new SqlParameter("@技术要求",requare),
                 new SqlParameter("@工步属性",propurtyID) 
               
            };

            // The helper's result is not passed back.
            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(storedProcedureName, ref sqlParameters);


        }

        /// <summary>
        /// 修改工序内容
        /// </summary>
        static public void WorkStepPropurty_Update(int ID, string contend, string requare, int propurtyID)
        {
            string storedProcedureName = @"电子看板_工序内容_修改";
            // Only the content, requirement and attribute change. The step's position is changed
            // through WorkStepPropurty_Update_WorkStep instead.
            SqlParameter[] sqlParameters = new SqlParameter[] { 
                 new SqlParameter("@ID",ID ),
                 new SqlParameter("@操作内容",contend),
                 new SqlParameter("@技术要求",requare),
                 new SqlParameter("@工步属性",propurtyID)
               
            };

            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(storedProcedureName, ref sqlParameters);


        }

        /// <summary>
        /// 删除工序内容
        /// </summary>
        static public void WorkStepPropurty_Delete(int ID)
        {
            string storedProcedureName = @"电子看板_工序内容_删除";
            // The row is selected by ID alone.
            SqlParameter[] sqlParameters = new SqlParameter[] { 
                 new SqlParameter("@ID",ID )
        };

            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(storedProcedureName, ref sqlParameters);
        }

        /// <summary>
        /// 根据各种条件修改工步号
        /// </summary>
        static public void WorkStepPropurty_Update_WorkStep(int ID, string opName, int engineTypeID, int workStep)
        {
            string storedProcedureName = @"电子看板_工序内容_修改_修改序号";
            // Sends the row ID plus the station, product code and new step number; how any other
            // steps are affected is left to the procedure.
            SqlParameter[] sqlParameters = new SqlParameter[] { 
                  new SqlParameter("@ID",ID ),
                 new SqlParameter("@工位号",opName) ,
                 new SqlParameter("@产品型号代码",engineTypeID),
                 new SqlParameter("@工步号",workStep)
               
        };


            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(storedProcedureName, ref sqlParameters);
        }

        /// <summary>
        /// 根据工位号查询工位与名称表
        /// </summary>
        static public void GetOpNameByOpName(string opName, out DataTable dt)
        {
            string storedProcedureName = @"MES_计划BOM_工位与名称_查询_根据工位号";
            // This is the named-parameter form for a single station, unlike GetOpName, which lists
            // all rows through statement text.
            SqlParameter[] sqlParameters = new SqlParameter[] { new SqlParameter("@工位号", opName) };

            // The table comes back through dt without any check here.
            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(storedProcedureName, ref sqlParameters, out  dt);
        }

        /// <summary>
        /// 显示查询 工位与名称表
        /// </summary>
        static public void GetOpName(out DataTable dt)
        {
            string sql = "exec MES_计划BOM_工位与名称_查询";
            DataLinkMesWork.DataAccess.ExecuteDataTable(sql, out dt);


        }


        /// <summary>
        /// 显示查询 工位与名称表
        /// </summary>
        static public void GetOpName_IsMEsPC(out DataTable dt)
        {
            // Text form with no arguments; any filtering to stations with a station computer
            // happens inside the procedure.
            string sql = "exec MES_计划BOM_工位与名称_查询_工位号_有工位计算机";
            DataLinkMesWork.DataAccess.ExecuteDataTable(sql, out dt);


        }

        /// <summary>
        /// 显示查询 工位与名称表
        /// </summary>
        static public void GetOpName_IsNinJinOpName(out DataTable dt)
        {
            // Also argument-free; the selection by measurement and tightening data is made by the
            // procedure, not here.
            string sql = "exec MES_计划BOM_工位与名称_查询_工位号_是否有测量数据_有拧紧数据";
            DataLinkMesWork.DataAccess.ExecuteDataTable(sql, out dt);


        }

        /// <summary>
        /// 显示查询 机型
        /// </summary>
        static public void GetEngineBasicType(out DataTable dt)
        {
            // The leading space before "exec" is harmless in SQL text; this returns the list
            // behind the EngineBasicType methods above.
            string sql = " exec MES_基本变量_基本机型_查询";
            DataLinkMesWork.DataAccess.ExecuteDataTable(sql, out dt);

        }

        /// <summary>
        /// 保存图片到数据库
        /// </summary>
        static public void SaveImageFile(string opName, int engineTypeID, byte[] pic)
        {
            string storedProcedureName = @"电子看板_工位名称与产品型号产品图片_保存图片";
            // Because pic is a byte array, SqlParameter infers a binary type; a null pic is passed
            // as given.
            SqlParameter[] sqlParameters = new SqlParameter[] {  new SqlParameter("@工位号", opName),
                                                                   new SqlParameter("@产品型号代码", engineTypeID),    
                                                                   new SqlParameter("@产品图片", pic) };

            // Nothing is returned, so callers cannot tell from this method whether the image was
            // stored.
            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(storedProcedureName, ref sqlParameters);

        }

        /// <summary>
        /// 根据条件查询图片
        /// </summary>
        static public void GetImageFile(string opName, string engineTypeID, out byte[] pic)
        {

            // Preset to null so that the caller gets null when no table or no row comes back.
            pic = null;
            // engineTypeID is a string here, unlike the int in SaveImageFile. It is quoted, so 12
            // becomes '12' and SQL Server converts it.
            string sql = "exec 电子看板_工位名称与产品型号产品图片_查询 " + ToSqlLiteral(opName) + "," + ToSqlLiteral(engineTypeID);
            DataTable dt;
            DataLinkMesWork.DataAccess.ExecuteDataTable(sql, out dt);

            // A null table leaves pic null.
            if (dt != null)
            {
                // An empty result also leaves pic null.
                if (dt.Rows.Count > 0)
                {
                    // Only the first row is read, and extra rows are ignored; a DBNull in the
                    // image column makes this cast throw InvalidCastException.
                    pic = (byte[])dt.Rows[0]["产品图片"];
                }
            }
        }


        /// <summary>
        /// 根据工位号和发动机型号 查询轴测量保存的数据
        /// </summary>
        static public void ShaftPositionSelect(string opName, string engineTypeID, out DataTable dt)
        {
            // Takes the same two quoted arguments as GetImageFile, including engineTypeID as a
            // string.
            string sql = "exec 电子看板_工位机型_质量数据测量位置_查询 " + ToSqlLiteral(opName) + "," + ToSqlLiteral(engineTypeID);
            DataLinkMesWork.DataAccess.ExecuteDataTable(sql, out dt);

        }

        /// <summary>
        /// 根据工位号和发动机型号 查询套筒号
        /// </summary>
        static public void ShaftPositionSelect_BoltCode(string opName, string engineTypeID, out DataTable dt)
        {
            // Same arguments as ShaftPositionSelect, but it calls the socket-number variant of the
            // procedure.
            string sql = "exec 电子看板_工位机型_质量数据测量位置_套筒号_查询 " + ToSqlLiteral(opName) + "," + ToSqlLiteral(engineTypeID);
            DataLinkMesWork.DataAccess.ExecuteDataTable(sql, out dt);
        }

        /// <summary>
        /// 保存轴测量数据到数据库中
        /// </summary>
        static public void ShaftPositionSaveData(string opName, int engineTypeID, int shaftSN, int workGroup, int xPosition, int yPosition, int workStep, int taoTongHao, string Torque)
        {
            string storedProcedureName = @"电子看板_工位机型_质量数据测量位置_保存数据";
            // Nine values per position: opName and Torque are strings, and the other seven are
            // ints, so a torque value is sent as typed text.
            SqlParameter[] sqlParameters = new SqlParameter[] {  new SqlParameter("@工位号", opName),
                                                                   new SqlParameter("@产品型号代码", engineTypeID), 
                                                                   new SqlParameter("@序号", shaftSN),    
                                                                   new SqlParameter("@组号", workGroup),
                                                                   new SqlParameter("@测量位置X", xPosition),    
                                                                   new SqlParameter("@测量位置Y", yPosition),
                                                                   new SqlParameter("@工作顺序", workStep),    
                                                                   new SqlParameter("@套筒号", taoTongHao),   
                                                                    new SqlParameter("@扭矩", Torque)
            };

            // The helper's result is not passed back.
            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(storedProcedureName, ref sqlParameters);



        }


        /// <summary>
        /// 修改单条轴测量数据到数据库中
        /// </summary>
        static public void ShaftPositionSaveUpdate(string opName, int engineTypeID, int shaftSN, int workGroup, int xPosition, int yPosition, int workStep, int taoTongHao, string Torque)
        {
            string storedProcedureName = @"电子看板_工位机型_质量数据测量位置_修改";
            // Same nine parameters, in the same order, as ShaftPositionSaveData; only the
            // procedure name differs.
            SqlParameter[] sqlParameters = new SqlParameter[] {  new SqlParameter("@工位号", opName),
                                                                   new SqlParameter("@产品型号代码", engineTypeID), 
                                                                   new SqlParameter("@序号", shaftSN),    
                                                                   new SqlParameter("@组号", workGroup),
                                                                   new SqlParameter("@测量位置X", xPosition),    
                                                                   new SqlParameter("@测量位置Y", yPosition),
                                                                   new SqlParameter("@工作顺序", workStep),    
                                                                   new SqlParameter("@套筒号", taoTongHao),   
                                                                    new SqlParameter("@扭矩", Torque)
            };

            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(storedProcedureName, ref sqlParameters);
        }

        /// <summary>
        /// 修改轴测量数据到数据库中，仅仅修改序号，针对双机架
        /// </summary>
        static public void ShaftPositionSaveUpdate_OnlySN(int id, string opName, int engineTypeID, int shaftSN)
        {
            string storedProcedureName = @"电子看板_工位机型_质量数据测量位置_修改_修改序号";
            // Takes the row ID in addition to the station and product code, and changes only the
            // sequence number shaftSN.
            SqlParameter[] sqlParameters = new SqlParameter[] {
                                                                   new SqlParameter("@ID", id),
                                                                   new SqlParameter("@工位号", opName),
                                                                   new SqlParameter("@产品型号代码", engineTypeID), 
                                                                   new SqlParameter("@序号", shaftSN)
                                                            
            };

            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(storedProcedureName, ref sqlParameters);
        }


        /// <summary>
        /// 保存轴测量数据到数据库中  删除
        /// </summary>
        static public void ShaftPositionSaveDelete(string opName, int engineTypeID, int shaftSN)
        {
            string storedProcedureName = @"电子看板_工位机型_质量数据测量位置_删除";
            // A position is identified here by station, product code and sequence number; no ID is
            // sent.
            SqlParameter[] sqlParameters = new SqlParameter[] { 
                                                                   new SqlParameter("@工位号", opName),
                                                                   new SqlParameter("@产品型号代码", engineTypeID), 
                                                                   new SqlParameter("@序号", shaftSN),
                                                             
            };

            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(storedProcedureName, ref sqlParameters);

        }


                /// <summary>
        /// 只修改扭矩
        /// </summary>
        static public void ShaftPositionSaveUpdate_OnlyTorque(int shaftSN, string opName, int engineTypeID, string Torque)
        {
            string storedProcedureName = @"电子看板_工位机型_质量数据测量位置_修改_修改扭矩";
            // This method's signature puts shaftSN first, unlike the other shaft methods, so
            // callers must watch the argument order when switching between them.
            SqlParameter[] sqlParameters = new SqlParameter[] {  
                                                                   new SqlParameter("@序号", shaftSN),  
                                                                   new SqlParameter("@工位号", opName),
                                                                   new SqlParameter("@产品型号代码", engineTypeID), 
                                                                   new SqlParameter("@扭矩",Torque ) 
            
                                                             
            };


            DataLinkMesWork.DataAccess.ExecuteStoredProcedure(storedProcedureName, ref sqlParameters);

        }

        /// <summary>
        /// 把值转成带单引号转义的SQL字符串常量
        /// </summary>
        static private string ToSqlLiteral(string value)
        {
            // Null becomes an empty string, then each single quote is doubled and the result is
            // wrapped in quotes: null gives '' and a'b gives 'a''b'. Every argument of a
            // text-built exec statement in this file passes through here.
            return "'" + (value ?? string.Empty).Replace("'", "''") + "'";
        }

    }

}
