// Stand-in for the Jet OLE DB provider, which does not run off Windows. It holds only the members
// that DataAccess calls and hands them on to SQLite through Mono.Data.Sqlite: the file named after
// "Data source=" is opened as a SQLite database (schema in stubs/SysData/); Jet's "select top N ..."
// becomes "select ... limit N", and its @@IDENTITY becomes last_insert_rowid(). Compiled into the
// library on non-Windows builds only.
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb {
    internal class OleDbConnection {
        internal SqliteConnection conn;

        public OleDbConnection(string connectionString) {
            string key = "Data source=";
            string file = connectionString.Substring(connectionString.IndexOf(key, StringComparison.OrdinalIgnoreCase) + key.Length);
            conn = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = file }.ToString());
        }

        public ConnectionState State {
            get { return conn.State; }
        }

        public void Open() {
            conn.Open();
        }

        public void Close() {
            conn.Close();
        }
    }

    internal class OleDbCommand {
        internal SqliteCommand cmd;
        private static Regex top = new Regex(@"\G(select)\s+top\s+(\d+)\s*", RegexOptions.IgnoreCase);
        private const string identity = "@@IDENTITY";

        public OleDbCommand(string sqlstr, OleDbConnection connection) {
            cmd = new SqliteCommand(jetToSqlite(sqlstr), connection.conn);
        }

        public int ExecuteNonQuery() {
            return cmd.ExecuteNonQuery();
        }

        //Jet SQL for SQLite: select top N ... => select ... limit N, the limit at the end of that select: before its closing parenthesis when it is a subquery;
        //@@IDENTITY => last_insert_rowid(), the id this connection added last
        internal static string jetToSqlite(string sql) {
            StringBuilder sb = new StringBuilder();
            Stack<string> limits = new Stack<string>();//one entry per parenthesis level
            limits.Push(null);
            char quote = '\0';
            for (int i = 0; i < sql.Length; i++) {
                char c = sql[i];
                if (quote != '\0') {
                    if (c == quote) quote = '\0';
                } else if (c == '\'' || c == '"') {
                    quote = c;
                } else if (c == '(') {
                    limits.Push(null);
                } else if (c == ')' && limits.Count > 1) {
                    string n = limits.Pop();
                    if (n != null) sb.Append(" limit " + n);
                } else if (string.Compare(sql, i, identity, 0, identity.Length, StringComparison.OrdinalIgnoreCase) == 0) {
                    sb.Append("last_insert_rowid()");
                    i += identity.Length - 1;
                    continue;
                } else {
                    Match m = top.Match(sql, i);
                    if (m.Success && (i == 0 || !char.IsLetterOrDigit(sql[i - 1]))) {
                        limits.Pop();
                        limits.Push(m.Groups[2].Value);
                        sb.Append(m.Groups[1].Value + " ");
                        i += m.Length - 1;
                        continue;
                    }
                }
                sb.Append(c);
            }
            if (limits.Peek() != null) sb.Append(" limit " + limits.Peek());
            return sb.ToString();
        }
    }

    internal class OleDbDataAdapter {
        public OleDbCommand SelectCommand { get; set; }

        public int Fill(DataSet dataSet) {
            return new SqliteDataAdapter(SelectCommand.cmd).Fill(dataSet);
        }
    }
}
