// Stand-in for System.Data.OleDb's Jet provider on machines without the Jet engine: the settings
// file is an SQLite database, and the Jet SQL that the library sends is translated on the way
// (#date# literals, DateValue(), ? placeholders bound by position).
using System.Data.Common;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace System.Data.OleDb
{
    public enum OleDbType
    {
        Char,
        Integer,
        Date,
        VarWChar
    }

    public class OleDbConnection : SqliteConnection
    {
        // Only the Jet string's Data Source is kept.
        public override string ConnectionString
        {
            get => base.ConnectionString;
            set => base.ConnectionString = value == null ? null : new SqliteConnectionStringBuilder { DataSource = (string)new DbConnectionStringBuilder { ConnectionString = value }["Data Source"] }.ToString();
        }
    }

    public class OleDbCommand : SqliteCommand
    {
        private readonly OleDbParameterCollection parameters = new OleDbParameterCollection();

        public OleDbCommand()
        {
        }

        public OleDbCommand(string cmdText, OleDbConnection connection)
        {
            CommandText = cmdText;
            Connection = connection;
        }

        public override string CommandText
        {
            get => base.CommandText;
            set => base.CommandText = ToSqlite(value);
        }

        public new OleDbConnection Connection
        {
            get => (OleDbConnection)base.Connection;
            set => base.Connection = value;
        }

        public new OleDbParameterCollection Parameters => parameters;

        public override int ExecuteNonQuery()
        {
            base.Parameters.Clear();
            foreach (SqliteParameter parameter in parameters)
                base.Parameters.Add(parameter);
            return base.ExecuteNonQuery();
        }

        // Quoted strings stay; #date# becomes a quoted date, DateValue() SQLite's date(), and each
        // ? (or a placeholder already numbered, when more text is appended) the next @pN.
        private static string ToSqlite(string jet)
        {
            if (jet == null)
                return null;
            int n = 0;
            return Regex.Replace(jet, @"'(?:[^']|'')*'|#([^#']*)#|\?|@p\d+|\bDateValue\(", m =>
                m.Value[0] == '\'' ? m.Value
                : m.Value[0] == '#' ? "'" + m.Groups[1].Value + "'"
                : m.Value[0] == 'D' || m.Value[0] == 'd' ? "date("
                : "@p" + n++, RegexOptions.IgnoreCase);
        }
    }

    public class OleDbParameter : SqliteParameter
    {
    }

    public class OleDbParameterCollection : SqliteParameterCollection
    {
        public new OleDbParameter this[int index] => (OleDbParameter)base[index];

        public OleDbParameter Add(string name, OleDbType oleDbType)
        {
            return Add(name, oleDbType, 0);
        }

        // Jet binds by position: the parameter takes the name of its place. The size is a column
        // width, not a length to cut the value to.
        public OleDbParameter Add(string name, OleDbType oleDbType, int size)
        {
            OleDbParameter parameter = new OleDbParameter { ParameterName = "@p" + Count };
            Add(parameter);
            return parameter;
        }
    }

    public class OleDbDataAdapter : DbDataAdapter
    {
        public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection)
        {
            SelectCommand = new OleDbCommand(selectCommandText, selectConnection);
        }

        // SQLite types a column by its declared affinity, which a stored text date doesn't fit:
        // each column takes the values as they were read.
        protected override int Fill(DataTable[] dataTables, int startRecord, int maxRecords, IDbCommand command, CommandBehavior behavior)
        {
            using (IDataReader reader = command.ExecuteReader())
            {
                DataTable table = dataTables[0];
                for (int i = 0; i < reader.FieldCount; i++)
                    table.Columns.Add(reader.GetName(i), typeof(object));
                int rows = 0;
                while (reader.Read())
                {
                    object[] values = new object[reader.FieldCount];
                    reader.GetValues(values);
                    table.Rows.Add(values);
                    rows++;
                }
                return rows;
            }
        }
    }
}
