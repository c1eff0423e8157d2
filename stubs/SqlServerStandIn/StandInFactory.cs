// Stand-in for the SQL Server that the MES runs on (a host that can't be had here): an ADO.NET provider,
// registered in <system.data><DbProviderFactories>, that hands every command on to MariaDB through
// MySqlConnector. It sets sql_mode='MSSQL' on open (bracketed names work) and rewrites only the T-SQL that
// MariaDB cannot run: SELECT TOP n -> LIMIT n, exec p a,b -> CALL p(a,b), the dbo. prefix dropped; and, as
// SQL Server's parameter defaults do, a procedure's input parameter that the caller leaves out is passed as NULL.
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using MySqlConnector;

namespace SqlServerStandIn
{
    public sealed class StandInFactory : DbProviderFactory
    {
        public static readonly StandInFactory Instance = new StandInFactory();

        public override DbConnection CreateConnection() => new StandInConnection();
        public override DbCommand CreateCommand() => new StandInCommand(new MySqlCommand());
        public override DbParameter CreateParameter() => new MySqlParameter();

        private static readonly Regex Dbo = new Regex(@"\[dbo\]\.|\bdbo\.", RegexOptions.IgnoreCase);
        private static readonly Regex Exec = new Regex(@"^\s*exec(?:ute)?\s+([^\s(;]+)\s*(.*?)[\s;]*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex Top = new Regex(@"\bSELECT(\s+DISTINCT)?\s+TOP\s*\(?\s*(\d+)\s*\)?", RegexOptions.IgnoreCase);

        /// <summary>T-SQL text as MariaDB runs it.</summary>
        public static string Rewrite(string sql)
        {
            sql = Dbo.Replace(sql, "");
            Match exec = Exec.Match(sql);
            if (exec.Success)
                return "CALL " + exec.Groups[1].Value + "(" + exec.Groups[2].Value + ")";
            Match top = Top.Match(sql);
            // Only the first TOP is rewritten and LIMIT goes at the end of the whole text, so a
            // TOP inside a subquery limits the outer result here, unlike on SQL Server; TOP
            // PERCENT and WITH TIES are not handled.
            if (top.Success)
                sql = Top.Replace(sql, "SELECT$1 ", 1).TrimEnd(' ', '\t', '\r', '\n', ';') + " LIMIT " + top.Groups[2].Value;
            return sql;
        }

        /// <summary>A procedure name as MariaDB knows it: no schema, no brackets.</summary>
        public static string ProcedureName(string name) => Dbo.Replace(name, "").Trim().TrimStart('[').TrimEnd(']');
    }

    public sealed class StandInConnection : DbConnection
    {
        internal readonly MySqlConnection Inner = new MySqlConnection();

        public override string ConnectionString { get => Inner.ConnectionString; set => Inner.ConnectionString = value; }
        public override string Database => Inner.Database;
        public override string DataSource => Inner.DataSource;
        public override string ServerVersion => Inner.ServerVersion;
        public override ConnectionState State => Inner.State;
        public override void ChangeDatabase(string databaseName) => Inner.ChangeDatabase(databaseName);
        public override void Close() => Inner.Close();

        public override void Open()
        {
            Inner.Open();
            using (var cmd = new MySqlCommand("SET sql_mode='MSSQL'", Inner))
                cmd.ExecuteNonQuery();
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) => Inner.BeginTransaction(isolationLevel);
        protected override DbCommand CreateDbCommand() => new StandInCommand(new MySqlCommand()) { Connection = this };
        protected override void Dispose(bool disposing)
        {
            if (disposing) Inner.Dispose();
            base.Dispose(disposing);
        }
    }

    public sealed class StandInCommand : DbCommand
    {
        private readonly MySqlCommand inner;
        private StandInConnection connection;

        internal StandInCommand(MySqlCommand inner) { this.inner = inner; }

        public override string CommandText { get; set; }
        public override int CommandTimeout { get => inner.CommandTimeout; set => inner.CommandTimeout = value; }
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get => inner.UpdatedRowSource; set => inner.UpdatedRowSource = value; }
        protected override DbParameterCollection DbParameterCollection => inner.Parameters;
        protected override DbTransaction DbTransaction { get => inner.Transaction; set => inner.Transaction = (MySqlTransaction)value; }

        protected override DbConnection DbConnection
        {
            get => connection;
            set { connection = (StandInConnection)value; inner.Connection = connection?.Inner; }
        }

        private MySqlCommand Prepared()
        {
            inner.CommandType = CommandType;
            inner.CommandText = CommandType == CommandType.StoredProcedure
                ? StandInFactory.ProcedureName(CommandText) : StandInFactory.Rewrite(CommandText);
            if (CommandType == CommandType.StoredProcedure)
                AddLeftOutParameters();
            return inner;
        }

        private void AddLeftOutParameters()
        {
            var names = new System.Collections.Generic.List<string>();
            using (var cmd = new MySqlCommand("SELECT PARAMETER_NAME FROM information_schema.PARAMETERS WHERE SPECIFIC_SCHEMA = DATABASE() " +
                "AND SPECIFIC_NAME = @p AND PARAMETER_MODE = 'IN'", inner.Connection, inner.Transaction))
            {
                cmd.Parameters.AddWithValue("@p", inner.CommandText);
                using (var reader = cmd.ExecuteReader())
                    while (reader.Read()) names.Add(reader.GetString(0));
            }
            foreach (string name in names)
            {
                bool given = false;
                foreach (MySqlParameter p in inner.Parameters)
                    given |= string.Equals(p.ParameterName.TrimStart('@'), name, System.StringComparison.OrdinalIgnoreCase);
                // A left-out parameter goes as NULL even when the procedure declares another
                // default; SQL Server would use that default, and raises an error for a parameter
                // that has none.
                if (!given) inner.Parameters.AddWithValue("@" + name, System.DBNull.Value);
            }
        }

        public override void Cancel() => inner.Cancel();
        public override int ExecuteNonQuery() => Prepared().ExecuteNonQuery();
        public override object ExecuteScalar() => Prepared().ExecuteScalar();
        /// <summary>
        /// Does nothing; SqlCommand.Prepare prepares the statement on the server.
        /// </summary>
        public override void Prepare() { }
        protected override DbParameter CreateDbParameter() => new MySqlParameter();
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => Prepared().ExecuteReader(behavior);
        protected override void Dispose(bool disposing)
        {
            if (disposing) inner.Dispose();
            base.Dispose(disposing);
        }
    }
}
