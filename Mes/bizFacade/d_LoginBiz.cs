/*
 * Provides static data-access helpers for station login, shift lookups, password change, station
 * setup and operator sign-off, all through DataLinkMesWork.DataAccess. Some methods call a named
 * stored procedure with SqlParameter values and read any output parameter only when the call
 * reports success. Others build a SQL string whose quoted values first pass through SqlText. The
 * inline-SQL methods set their out DataTable to null before executing. Most procedure-based
 * methods return the call's success flag and give the procedure's own verdict through a separate
 * out value.
 */
#region
using System;
using System.Data;
using System.Data.SqlClient;
#endregion

namespace bizFacade
{
    public class UserLogin
    {
        public static bool Getlogin(string opName, string message, out int IsSuccess)
        {
            // IsSuccess is assigned first because an out parameter must be set on every path,
            // including the false return. Its 0 also seeds the output parameter's value.
            IsSuccess = 0;
            string strProcName = "MES_用户管理_人员登录_扫码";
            SqlParameter[] parameters = {
                                            new SqlParameter ("@工位号",opName),
                                            new SqlParameter ("@条码",message),
                                            new SqlParameter("@是否符合",IsSuccess),
                                        };
            // The third parameter must be marked Output before execution for its value to come
            // back.
            parameters[2].Direction = ParameterDirection.Output;
            if (DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strProcName, ref parameters))
            {
                // True here only means the procedure ran; whether the scan matched the station is
                // the number in IsSuccess. Convert.ToInt32 throws if the output is left as DBNull.
                IsSuccess = Convert.ToInt32(parameters[2].Value);
                return true;
            }
            else
                return false;
        }
        public static void GetUrl(string opname, out DataTable tb)
        {
            // TOP 1 limits the result to at most one row even if the view lists the station more
            // than once.
            string strSql = "SELECT TOP 1 [WebHtml],[工位号],[工步属性],[服务器IP],[通讯端口] FROM [dbo].[MES_计划BOM_工位与名称_视图] WHERE [工位号]='" + SqlText(opname) + "'";
            tb = null;
            DataLinkMesWork.DataAccess.ExecuteDataTable(strSql, out tb);
        }

        public static bool ConfirmClass(string classes, out string confirmclass)
        {
            string strProcName = "AMES_物料拉动_人员班组管理_班次信息_查询";
            confirmclass = "";
            {
                SqlParameter[] parameters = {
                                            new SqlParameter ("@班次",SqlDbType.NVarChar,50),
                                        };
                // @班次 is output-only with size 50, which an NVarChar output needs. confirmclass
                // gets its value only on success and otherwise stays empty.
                parameters[0].Direction = ParameterDirection.Output;
                if (DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strProcName, ref parameters))
                {
                    // A DBNull output becomes an empty string through ToString rather than
                    // throwing.
                    confirmclass = parameters[0].Value.ToString();
                    return true;
                }
                else
                    return false;
            }



        }
        public static void ClassName_Select(string ClassCode, out DataTable dt)
        {
            // Looks up the description for a shift code; ClassCode_Select does the reverse.
            string strsql = "SELECT top 1 班次描述 FROM [dbo].[AMES_物料拉动_人员班组管理_班次信息] WHERE [班次代码]='" + SqlText(ClassCode) + "'";
            dt = null;
            DataLinkMesWork.DataAccess.ExecuteDataTable(strsql, out dt);
        }

        /// <summary>
        /// 修改密码
        /// </summary>
        public static void updatePassWord(string userName, string passWord, out DataTable tb)
        {
            // Every row whose 用户名 equals userName gets the given 密码 value.
            string strSql = "update [dbo].[MES_用户管理_人员] set 密码='" + SqlText(passWord) + "' WHERE [用户名]='" + SqlText(userName) + "'";
            tb = null;
            DataLinkMesWork.DataAccess.ExecuteDataTable(strSql, out tb);
        }

        /// <summary>
        /// 初始化登录页面的combobox控件
        /// </summary>
        public static void InitLoginCombobox(string clientIp, out DataTable tb)
        {
            // Lists only the stations whose 工控机IP equals the client address, so the login list
            // depends on the calling machine.
            string strSql = "SELECT [工位代码],[工位号] FROM [dbo].[MES_计划BOM_工位与名称_视图] WHERE [工控机IP]='" + SqlText(clientIp) + "'";
            tb = null;
            DataLinkMesWork.DataAccess.ExecuteDataTable(strSql, out tb);
        }

        /// <summary>
        /// 设置工序画面
        /// </summary>
        /// <param name="opNum">工序工位代码</param>
        /// <param name="opName">工序工位号</param>
        /// <param name="serverIp">服务器ip</param>
        /// <param name="serverPort">服务器端口</param>
        /// <param name="manchineIp">工控机IP</param>
        public static void submitSetOk(string opNum, string opName, string serverIp, string serverPort, string manchineIp, out DataTable tb)
        {
            // The WHERE clause matches on the passed opName, so this rewrites the code, IP, server
            // and port of an existing station but cannot change its 工位号. A name with no matching
            // row updates nothing.
            string strSql = "update [dbo].[MES_计划BOM_工位与名称] set 工位代码='" + SqlText(opNum) + "',工控机IP='" + SqlText(manchineIp) + "',工位号='" + SqlText(opName) + "',服务器IP='" + SqlText(serverIp) + "',通讯端口='" + SqlText(serverPort) + "'  WHERE [工位号]='" + SqlText(opName) + "'";
            tb = null;
            DataLinkMesWork.DataAccess.ExecuteDataTable(strSql, out tb);
        }

        /// <summary>
        /// 设置工序画面，初始化combobox控件
        /// </summary>
        public static void InitSetCombobox(out DataTable tb)
        {
            string strSql = "SELECT [工位代码],[工位号] FROM [dbo].[MES_计划BOM_工位与名称_视图]";
            tb = null;
            DataLinkMesWork.DataAccess.ExecuteDataTable(strSql, out tb);
        }

        /// <summary>
        /// 员工登陆
        /// </summary>
        /// <param name="loginUser">登陆名</param>
        /// <param name="passWord">密码</param>
        /// <param name="tb">返回表</param>
        public static bool loginUserSelect(string loginUser, string passWord, out DataTable tb)
        {
            string StrProcName = "登陆者查询_Easyui";
            DataSet Ds;
            SqlParameter[] parameters = {
                                            new SqlParameter ("@登陆名",loginUser),
                                            new SqlParameter ("@密码",passWord),
                                        };
            // The procedure's output arrives as a DataSet, and only its first table is handed
            // back. After a true result, Tables[0] must exist or the indexer throws.
            bool b = DataLinkMesWork.DataAccess.ExecuteStoredProcedure(StrProcName, ref parameters, out Ds);
            if (b)
            {
                tb = Ds.Tables[0];
                return true;
            }
            else
            {
                tb = null;
                return false;
            }
        }

        /// <summary>
        /// 根据班次描述查班次代码
        /// 由前台传过来，后台就不实例化此类了，直接调用
        /// </summary>
        public static void ClassCode_Select(string ClassName, out DataTable dt)
        {
            // Maps a shift description back to its code, the reverse of ClassName_Select.
            string strSql = "SELECT top 1 班次代码 FROM AMES_物料拉动_人员班组管理_班次信息 WHERE [班次描述]='" + SqlText(ClassName) + "'";
            dt = null;
            DataLinkMesWork.DataAccess.ExecuteDataTable(strSql, out dt);
        }

        /// <summary>
        /// 查询员工在线登陆信息
        /// 由前台传过来，后台就不实例化此类了，直接调用
        /// </summary>
        public static void SearchUrl(string opname, out DataTable dt)
        {
            string strProcName = "测量数据工位_监控系统_操作者工号_查询";
            SqlParameter[] parameters = {
                                            new SqlParameter ("@工位号",opname),
                                        };
            bool b = DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strProcName, ref parameters, out dt);
        }

        /// <summary>
        /// 员工下线
        /// </summary>
        /// <param name="Opname">工位号</param>
        /// <param name="OperatorName">操作者工号</param>
        /// <param name="OperatorManger">管理者工号</param>
        /// <param name="Password">密码</param>
        /// <param name="Type">下线类型</param>
        /// <param name="Msg">返回信息</param>
        /// <returns></returns>
        public static bool Getoff_WorkingHours(string Opname, string OperatorName, string OperatorManger, string Password, int Type, out string Msg)
        {
            string strProcName = "AMES_物料拉动_测量数据工位_监控系统_员工在线信息表_员工下线";
            SqlParameter[] parameters = {
                                            new SqlParameter ("@操作者工号",OperatorName),
                                            new SqlParameter ("@管理者工号",OperatorManger),
                                            new SqlParameter ("@工位号",Opname),
                                            new SqlParameter ("@密码", Password),
                                            new SqlParameter ("@下线类型", Type),
                                            new SqlParameter ("@Result",SqlDbType.NVarChar,50),
                                        };
            // Msg starts empty, so a failed call returns false with no message. On success it
            // carries the procedure's @Result text, up to 50 characters.
            Msg = "";
            {
                parameters[5].Direction = ParameterDirection.Output;
                if (DataLinkMesWork.DataAccess.ExecuteStoredProcedure(strProcName, ref parameters))
                {
                    Msg = parameters[5].Value.ToString();
                    return true;
                }
                else
                    return false;
            }
        }

        /// <summary>
        /// 获取班次信息
        /// </summary>
        public static void Getclasses(out DataTable tb)
        {
            // Sorting by 班次代码 keeps the shift list in a fixed order.
            string strSql = "SELECT [班次代码],[班次描述] FROM [dbo].[AMES_物料拉动_人员班组管理_班次信息] ORDER BY 班次代码 ";
            tb = null;
            DataLinkMesWork.DataAccess.ExecuteDataTable(strSql, out tb);
        }

        // SQL 字符串字面量中的单引号转义
        private static string SqlText(string value)
        {
            // Doubles every single quote so the value stays inside its quoted literal; for
            // example, O'Neil becomes O''Neil. A null value returns null, and concatenating null
            // adds nothing, so the condition compares against ''.
            return value == null ? null : value.Replace("'", "''");
        }

    }


}
