// Stand-in for the Lanmenex SQL Server database, which can't be had here. LINQ to SQL, given a
// connection string whose Data Source ends in ".sdf", takes its connection from the provider
// registered as "System.Data.SqlServerCe.3.5" and reads through a type named
// System.Data.SqlServerCe.SqlCeDataReader in the connection's assembly. These classes are that
// provider: they hand the given SQL on to PostgreSQL through Npgsql, turning "exec Name args" into
// "select * from Name(args)" and "[a name]" into "a name" in double quotes, and nothing else.
namespace System.Data.SqlServerCe
{
    using System.Collections;
    using System.Data.Common;
    using System.Text.RegularExpressions;
    using Npgsql;

    /// <summary>
    /// Only CreateConnection is overridden, so CreateCommand, CreateParameter and the other factory
    /// methods return null through DbProviderFactory's defaults, unlike SQL Server Compact's
    /// factory, which creates its own objects.
    /// </summary>
    public sealed class SqlCeProviderFactory : DbProviderFactory
    {
        public static readonly SqlCeProviderFactory Instance = new SqlCeProviderFactory();

        public override DbConnection CreateConnection() => new SqlCeConnection();
    }

    /// <summary>
    /// Takes the PostgreSQL Server, User Id and Password from its connection string, and the
    /// database from Data Source less ".sdf".
    /// </summary>
    public sealed class SqlCeConnection : DbConnection
    {
        internal readonly NpgsqlConnection Inner = new NpgsqlConnection();
        private string connectionString;

        public SqlCeConnection() { }

        public SqlCeConnection(string connectionString) { ConnectionString = connectionString; }

        public override string ConnectionString
        {
            get => connectionString;
            set
            {
                // Server, User Id, Password and Data Source must all be present, because
                // DbConnectionStringBuilder's indexer throws for a missing key. SQL Server Compact
                // itself reads Data Source as a database file path instead.
                var given = new DbConnectionStringBuilder { ConnectionString = value };
                Inner.ConnectionString = new NpgsqlConnectionStringBuilder
                {
                    Host = (string)given["Server"],
                    Username = (string)given["User Id"],
                    Password = (string)given["Password"],
                    Database = Regex.Replace((string)given["Data Source"], @"\.sdf$", "", RegexOptions.IgnoreCase),
                }.ConnectionString;
                connectionString = value;
            }
        }

        public override string Database => Inner.Database;
        public override string DataSource => Inner.DataSource;
        public override string ServerVersion => Inner.ServerVersion;
        public override ConnectionState State => Inner.State;
        public override void ChangeDatabase(string databaseName) => Inner.ChangeDatabase(databaseName);
        public override void Open() => Inner.Open();
        public override void Close() => Inner.Close();
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) => Inner.BeginTransaction(isolationLevel);
        protected override DbCommand CreateDbCommand() => new SqlCeCommand { Connection = this };

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Inner.Dispose();
            base.Dispose(disposing);
        }
    }

    public sealed class SqlCeCommand : DbCommand
    {
        private readonly NpgsqlCommand inner = new NpgsqlCommand();
        private SqlCeConnection connection;

        public override string CommandText
        {
            get => inner.CommandText;
            // SQL Server Compact runs the text as given, but here it is rewritten. For example,
            // "exec GetDebtors @p0" becomes "select * from GetDebtors(@p0)", and "[Kreditmaksimum
            // (RV)]" becomes "Kreditmaksimum (RV)" in double quotes.
            set => inner.CommandText = Regex.Replace(
                Regex.Replace(value ?? "", @"^\s*exec\s+(\S+)\s*(.*?)\s*$", "select * from $1($2)", RegexOptions.IgnoreCase | RegexOptions.Singleline),
                @"\[([^\]]*)\]", "\"$1\"");
        }

        public override int CommandTimeout { get => inner.CommandTimeout; set => inner.CommandTimeout = value; }
        public override CommandType CommandType { get => inner.CommandType; set => inner.CommandType = value; }
        public override bool DesignTimeVisible { get => inner.DesignTimeVisible; set => inner.DesignTimeVisible = value; }
        public override UpdateRowSource UpdatedRowSource { get => inner.UpdatedRowSource; set => inner.UpdatedRowSource = value; }
        protected override DbParameterCollection DbParameterCollection => inner.Parameters;
        protected override DbTransaction DbTransaction { get => inner.Transaction; set => inner.Transaction = (NpgsqlTransaction)value; }

        protected override DbConnection DbConnection
        {
            get => connection;
            set
            {
                connection = (SqlCeConnection)value;
                inner.Connection = connection?.Inner;
            }
        }

        public override void Cancel() => inner.Cancel();
        public override void Prepare() => inner.Prepare();
        public override int ExecuteNonQuery() => inner.ExecuteNonQuery();
        public override object ExecuteScalar() => inner.ExecuteScalar();
        protected override DbParameter CreateDbParameter() => inner.CreateParameter();

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => new SqlCeDataReader(inner.ExecuteReader(behavior));

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                inner.Dispose();
            base.Dispose(disposing);
        }
    }

    public sealed class SqlCeDataReader : DbDataReader
    {
        private readonly DbDataReader inner;

        internal SqlCeDataReader(DbDataReader inner) { this.inner = inner; }

        public override object this[int ordinal] => inner[ordinal];
        public override object this[string name] => inner[name];
        public override int Depth => inner.Depth;
        public override int FieldCount => inner.FieldCount;
        public override bool HasRows => inner.HasRows;
        public override bool IsClosed => inner.IsClosed;
        public override int RecordsAffected => inner.RecordsAffected;
        public override bool GetBoolean(int ordinal) => inner.GetBoolean(ordinal);
        public override byte GetByte(int ordinal) => inner.GetByte(ordinal);
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) => inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);
        public override char GetChar(int ordinal) => inner.GetChar(ordinal);
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) => inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);
        public override string GetDataTypeName(int ordinal) => inner.GetDataTypeName(ordinal);
        public override DateTime GetDateTime(int ordinal) => inner.GetDateTime(ordinal);
        public override decimal GetDecimal(int ordinal) => inner.GetDecimal(ordinal);
        public override double GetDouble(int ordinal) => inner.GetDouble(ordinal);
        public override IEnumerator GetEnumerator() => inner.GetEnumerator();
        public override Type GetFieldType(int ordinal) => inner.GetFieldType(ordinal);
        public override float GetFloat(int ordinal) => inner.GetFloat(ordinal);
        public override Guid GetGuid(int ordinal) => inner.GetGuid(ordinal);
        public override short GetInt16(int ordinal) => inner.GetInt16(ordinal);
        public override int GetInt32(int ordinal) => inner.GetInt32(ordinal);
        public override long GetInt64(int ordinal) => inner.GetInt64(ordinal);
        public override string GetName(int ordinal) => inner.GetName(ordinal);
        public override int GetOrdinal(string name) => inner.GetOrdinal(name);
        public override DataTable GetSchemaTable() => inner.GetSchemaTable();
        public override string GetString(int ordinal) => inner.GetString(ordinal);
        public override object GetValue(int ordinal) => inner.GetValue(ordinal);
        public override int GetValues(object[] values) => inner.GetValues(values);
        public override bool IsDBNull(int ordinal) => inner.IsDBNull(ordinal);
        public override bool NextResult() => inner.NextResult();
        public override bool Read() => inner.Read();
        public override void Close() => inner.Close();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                inner.Dispose();
            base.Dispose(disposing);
        }
    }
}
