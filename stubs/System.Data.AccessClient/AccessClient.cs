// Stand-in for System.Data.AccessClient, the Access database client that no registry serves.
// It hands on to SQLite through Mono.Data.Sqlite and reads Access's SQL the way Jet does:
// #date# literals (month first) and DateTime parameters become 'yyyy-MM-dd HH:mm:ss' text,
// "double-quoted" literals become single-quoted ones, and a result column whose name occurs more
// than once is named alias.column. Commands on one connection run one at a time, each reader
// read to its end before the next command runs.
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.AccessClient
{
    public class AccessConnection : DbConnection
    {
        internal readonly SqliteConnection Inner = new SqliteConnection();
        internal readonly object Lock = new object();

        public override string ConnectionString
        {
            get { return Inner.ConnectionString; }
            set { Inner.ConnectionString = value; }
        }

        public override string Database { get { return Inner.Database; } }
        public override string DataSource { get { return Inner.DataSource; } }
        public override string ServerVersion { get { return Inner.ServerVersion; } }
        public override ConnectionState State { get { return Inner.State; } }

        public override void ChangeDatabase(string databaseName)
        {
            Inner.ChangeDatabase(databaseName);
        }

        /// <summary>
        /// Opening an open connection leaves it open.
        /// </summary>
        public override void Open()
        {
            lock (Lock)
            {
                if (Inner.State != ConnectionState.Open) Inner.Open();
            }
        }

        public override void Close()
        {
            lock (Lock) Inner.Close();
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            lock (Lock) return Inner.BeginTransaction();
        }

        protected override DbCommand CreateDbCommand()
        {
            AccessCommand command = new AccessCommand();
            command.Connection = this;
            return command;
        }
    }

    public class AccessCommand : DbCommand
    {
        private readonly SqliteCommand _inner = new SqliteCommand();
        private AccessConnection _connection;

        public override string CommandText { get; set; }
        /// <summary>
        /// CommandTimeout is only stored and never handed to the SQLite command, so unlike an
        /// ADO.NET provider's timeout it never stops a slow command.
        /// </summary>
        public override int CommandTimeout { get; set; }
        public override CommandType CommandType { get; set; }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }

        protected override DbConnection DbConnection
        {
            get { return _connection; }
            set { _connection = (AccessConnection)value; }
        }

        protected override DbParameterCollection DbParameterCollection { get { return _inner.Parameters; } }

        protected override DbTransaction DbTransaction
        {
            get { return _inner.Transaction; }
            set { _inner.Transaction = (SqliteTransaction)value; }
        }

        public override void Cancel() { }
        public override void Prepare() { }

        protected override DbParameter CreateDbParameter()
        {
            return _inner.CreateParameter();
        }

        public override int ExecuteNonQuery()
        {
            lock (_connection.Lock) return Prepared().ExecuteNonQuery();
        }

        public override object ExecuteScalar()
        {
            lock (_connection.Lock) return Prepared().ExecuteScalar();
        }

        /// <summary>
        /// Reads the whole result before it returns, so that the next command can run.
        /// </summary>
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            // The behavior argument is ignored, so CloseConnection, SingleRow and the other flags
            // have no effect here, unlike ADO.NET providers, which honour them.
            DataTable table = new DataTable();
            lock (_connection.Lock)
            {
                using (SqliteDataReader reader = Prepared().ExecuteReader())
                {
                    DataTable schema = reader.GetSchemaTable();
                    Dictionary<string, string> aliases = Aliases(CommandText);
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        string name = reader.GetName(i);
                        int count = 0;
                        for (int j = 0; j < reader.FieldCount; j++)
                            if (string.Equals(reader.GetName(j), name, StringComparison.OrdinalIgnoreCase)) count++;
                        if (count > 1)
                        {
                            string tableName = schema.Rows[i]["BaseTableName"].ToString();
                            string alias;
                            name = (aliases.TryGetValue(tableName, out alias) ? alias : tableName) + "." + name;
                        }
                        table.Columns.Add(name, reader.GetFieldType(i));
                    }
                    object[] values = new object[reader.FieldCount];
                    while (reader.Read())
                    {
                        reader.GetValues(values);
                        table.Rows.Add(values);
                    }
                }
            }
            return table.CreateDataReader();
        }

        private SqliteCommand Prepared()
        {
            _inner.Connection = _connection.Inner;
            _inner.CommandText = Translate(CommandText);
            foreach (SqliteParameter parameter in _inner.Parameters)
                if (parameter.Value is DateTime) parameter.Value = SqlDate((DateTime)parameter.Value);
            return _inner;
        }

        private static string SqlDate(DateTime Date)
        {
            return Date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Turns Access's #date# and "text" literals into SQLite's, leaving quoted text alone.
        /// </summary>
        internal static string Translate(string Sql)
        {
            StringBuilder sql = new StringBuilder();
            int i = 0;
            while (i < Sql.Length)
            {
                char c = Sql[i];
                if (c == '\'' || c == '"' || c == '#')
                {
                    StringBuilder literal = new StringBuilder();
                    int j = i + 1;
                    while (j < Sql.Length)
                    {
                        if (Sql[j] == c && c != '#' && j + 1 < Sql.Length && Sql[j + 1] == c) { literal.Append(c); j += 2; continue; }
                        if (Sql[j] == c) break;
                        literal.Append(Sql[j]);
                        j++;
                    }
                    string text = literal.ToString();
                    if (c == '#') text = SqlDate(DateTime.Parse(text, CultureInfo.InvariantCulture));
                    sql.Append('\'').Append(text.Replace("'", "''")).Append('\'');
                    i = j + 1;
                }
                else
                {
                    sql.Append(c);
                    i++;
                }
            }
            return sql.ToString();
        }

        /// <summary>
        /// The aliases that the outer FROM clause gives its tables, by table name.
        /// </summary>
        private static Dictionary<string, string> Aliases(string Sql)
        {
            Dictionary<string, string> aliases = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            Match from = Regex.Match(Sql, @"\bfrom\s+(.*?)(\bwhere\b|\border\b|\bgroup\b|$)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (!from.Success) return aliases;
            foreach (string part in from.Groups[1].Value.Split(','))
            {
                string[] words = part.Trim().Split(new char[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length > 0) aliases[words[0]] = words[words.Length - 1];
            }
            return aliases;
        }
    }
}
