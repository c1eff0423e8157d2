/*
 * Runs SQL text and stored procedures against the database named by the "MES" connection-string
 * entry, using whichever ADO.NET provider that entry names. Every public method passes through
 * Execute. Execute opens a fresh connection, builds one command, copies the caller's SqlParameter
 * objects onto provider parameters, runs an action supplied by the caller, and copies output
 * values back. The result-returning overloads assign their table, data set or scalar to a local
 * inside that action. On any failure the caller therefore gets false plus an empty table, an empty
 * set or zero. Exceptions never escape.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

namespace DataLinkMesWork
{
    /// <summary>
    /// 数据库访问：连接串 MES，数据提供程序由其 providerName 指定（DbProviderFactories）
    /// </summary>
    public static class DataAccess
    {
        /// <summary>
        /// The provider always comes from the "MES" entry. A non-null connectionString replaces
        /// only the connection text, so it must suit that same provider. The connection comes back
        /// already open, and the caller must dispose it.
        /// </summary>
        private static DbConnection Open(string connectionString)
        {
            ConnectionStringSettings cs = ConfigurationManager.ConnectionStrings["MES"];
            DbConnection conn = DbProviderFactories.GetFactory(cs.ProviderName).CreateConnection();
            conn.ConnectionString = connectionString ?? cs.ConnectionString;
            conn.Open();
            return conn;
        }

        /// <summary>
        /// 执行命令；parms 为 SqlParameter，复制到提供程序的参数，执行后输出参数写回；rows 不为空时每行执行一次（按 SourceColumn 取值）
        /// </summary>
        private static bool Execute(string text, CommandType type, SqlParameter[] parms, DataTable rows, Action<DbCommand> run, string connectionString = null)
        {
            try
            {
                using (DbConnection conn = Open(connectionString))
                using (DbCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = text;
                    cmd.CommandType = type;
                    // Copies are added in the same order as parms, so cmd.Parameters[i] always
                    // matches parms[i]; the row loop and the write-back below depend on this. A
                    // Size of 0 keeps the provider's default, and a null Value is sent as DBNull.
                    foreach (SqlParameter sp in parms ?? new SqlParameter[0])
                    {
                        DbParameter p = cmd.CreateParameter();
                        p.ParameterName = sp.ParameterName;
                        p.Direction = sp.Direction;
                        p.DbType = sp.DbType;
                        if (sp.Size != 0) p.Size = sp.Size;
                        p.Value = sp.Value ?? DBNull.Value;
                        cmd.Parameters.Add(p);
                    }
                    if (rows == null)
                    {
                        run(cmd);
                    }
                    else
                    {
                        // In batch mode the one command runs again for each row. Each run
                        // overwrites only the parameters that have a SourceColumn, and the others
                        // keep their earlier values. An empty table runs nothing and still returns
                        // true.
                        foreach (DataRow row in rows.Rows)
                        {
                            for (int i = 0; i < parms.Length; i++)
                            {
                                if (!string.IsNullOrEmpty(parms[i].SourceColumn))
                                    cmd.Parameters[i].Value = row[parms[i].SourceColumn];
                            }
                            run(cmd);
                        }
                    }
                    // Output, input-output and return-value parameters are written back into the
                    // caller's SqlParameter objects. After a batch they hold the values from the
                    // last row run.
                    for (int i = 0; parms != null && i < parms.Length; i++)
                    {
                        if (parms[i].Direction != ParameterDirection.Input)
                            parms[i].Value = cmd.Parameters[i].Value;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // A failure in opening, copying parameters or running ends here, so the caller
                // sees only false; the command text and the error message go to standard error.
                Console.Error.WriteLine("DataAccess: " + text + ": " + ex.Message);
                return false;
            }
        }

        private static DataTable Fill(DbCommand cmd)
        {
            DataSet ds = FillSet(cmd);
            // Only the first result set is kept. A command that returns no result set gives an
            // empty table rather than null.
            return ds.Tables.Count > 0 ? ds.Tables[0] : new DataTable();
        }

        private static DataSet FillSet(DbCommand cmd)
        {
            DataSet ds = new DataSet();
            using (DbDataReader reader = cmd.ExecuteReader())
            {
                // DataTable.Load consumes one result set and moves the reader to the next one,
                // closing it after the last. Each pass therefore adds one table, in the order the
                // server returned them.
                while (!reader.IsClosed)
                {
                    DataTable dt = new DataTable();
                    dt.Load(reader);
                    ds.Tables.Add(dt);
                }
            }
            return ds;
        }

        public static bool ExecuteStoredProcedure(string procName, ref SqlParameter[] parms)
        {
            return Execute(procName, CommandType.StoredProcedure, parms, null, cmd => cmd.ExecuteNonQuery());
        }

        public static bool ExecuteStoredProcedure(string procName, ref SqlParameter[] parms, out DataTable dt)
        {
            return ExecuteStoredProcedure(null, procName, parms, out dt);
        }

        /// <summary>
        /// 以给定连接串（同一提供程序）执行返回表的存储过程
        /// </summary>
        internal static bool ExecuteStoredProcedure(string connectionString, string procName, SqlParameter[] parms, out DataTable dt)
        {
            DataTable result = new DataTable();
            bool ok = Execute(procName, CommandType.StoredProcedure, parms, null, cmd => result = Fill(cmd), connectionString);
            dt = result;
            return ok;
        }

        public static bool ExecuteStoredProcedure(string procName, ref SqlParameter[] parms, out DataSet ds)
        {
            DataSet result = new DataSet();
            bool ok = Execute(procName, CommandType.StoredProcedure, parms, null, cmd => result = FillSet(cmd));
            ds = result;
            return ok;
        }

        public static bool ExecuteStoredProcedure(string procName, ref SqlParameter[] parms, DataTable rows)
        {
            return Execute(procName, CommandType.StoredProcedure, parms, rows, cmd => cmd.ExecuteNonQuery());
        }

        public static bool ExecuteStoredProcedure(string procName, out DataTable dt)
        {
            SqlParameter[] parms = null;
            return ExecuteStoredProcedure(procName, ref parms, out dt);
        }

        public static bool ExecuteDataTable(string sql, out DataTable dt)
        {
            DataTable result = new DataTable();
            bool ok = Execute(sql, CommandType.Text, null, null, cmd => result = Fill(cmd));
            dt = result;
            return ok;
        }

        public static bool ExecuteSQL(string sql)
        {
            return Execute(sql, CommandType.Text, null, null, cmd => cmd.ExecuteNonQuery());
        }

        public static bool ExecuteSQL(string sql, ref SqlParameter[] parms, DataTable rows)
        {
            return Execute(sql, CommandType.Text, parms, rows, cmd => cmd.ExecuteNonQuery());
        }

        /// <summary>
        /// Takes the first column of the first row. A query that returns no rows gives 0, because
        /// Convert.ToInt32 turns null into 0.
        /// </summary>
        public static bool ExecuteOutNum(string sql, out int num)
        {
            int result = 0;
            bool ok = Execute(sql, CommandType.Text, null, null, cmd => result = Convert.ToInt32(cmd.ExecuteScalar()));
            num = result;
            return ok;
        }

        /// <summary>
        /// 插入并返回新的标识值（同一连接上的 @@IDENTITY）
        /// </summary>
        public static bool ExecuteNonQuery_newID(string sql, out long newId)
        {
            long result = 0;
            bool ok = Execute(sql, CommandType.Text, null, null, cmd =>
            {
                cmd.ExecuteNonQuery();
                // Both statements run on the same open connection, which @@IDENTITY needs in order
                // to report the identity made by the insert just run. Reusing the command only
                // swaps its text.
                cmd.CommandText = "SELECT @@IDENTITY";
                result = Convert.ToInt64(cmd.ExecuteScalar());
            });
            newId = result;
            return ok;
        }
    }
}
