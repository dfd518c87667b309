// Stand-in for Android.Database of the Android host (see README): SQLite databases in the device's
// data folder (DATA/databases/<name>), handed on to Mono.Data.Sqlite.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Mono.Data.Sqlite;

namespace Android.Database
{
    public interface ICursor : IDisposable
    {
        int Count { get; }

        bool MoveToPosition(int position);

        string GetString(int columnIndex);

        int GetInt(int columnIndex);

        void Close();
    }

    class Cursor : Java.Lang.Object, ICursor
    {
        internal readonly List<object[]> rows = new List<object[]>();
        int position = -1;

        public int Count => rows.Count;

        public bool MoveToPosition(int position)
        {
            this.position = position;
            return position >= 0 && position < rows.Count;
        }

        public string GetString(int columnIndex)
        {
            object v = rows[position][columnIndex];
            return v is DBNull ? null : Convert.ToString(v);
        }

        public int GetInt(int columnIndex)
        {
            object v = rows[position][columnIndex];
            return v is DBNull ? 0 : Convert.ToInt32(v);
        }

        public void Close() => rows.Clear();
    }
}

namespace Android.Database.Sqlite
{
    public class SQLiteDatabase : Java.Lang.Object
    {
        public interface ICursorFactory
        {
        }

        internal readonly SqliteConnection connection;

        internal SQLiteDatabase(string path)
        {
            connection = new SqliteConnection("Data Source=" + path);
            connection.Open();
        }

        internal int Version
        {
            get { return Convert.ToInt32(Command("PRAGMA user_version").ExecuteScalar()); }
            set { Command("PRAGMA user_version = " + value).ExecuteNonQuery(); }
        }

        SqliteCommand Command(string sql, IEnumerable<object> args = null)
        {
            var command = new SqliteCommand(sql, connection);
            foreach (object arg in args ?? new object[0])
            {
                command.Parameters.Add(new SqliteParameter { Value = arg == null ? (object)DBNull.Value : arg.ToString() });
            }
            return command;
        }

        public void ExecSQL(string sql) => Command(sql).ExecuteNonQuery();

        public void ExecSQL(string sql, Java.Lang.Object[] bindArgs) => Command(sql, bindArgs).ExecuteNonQuery();

        public ICursor Query(string table, string[] columns, string selection, string[] selectionArgs, string groupBy, string having, string orderBy, string limit)
        {
            string sql = "SELECT " + (columns == null ? "*" : string.Join(", ", columns)) + " FROM " + table;
            sql += selection == null ? "" : " WHERE " + selection;
            sql += groupBy == null ? "" : " GROUP BY " + groupBy;
            sql += having == null ? "" : " HAVING " + having;
            sql += orderBy == null ? "" : " ORDER BY " + orderBy;
            sql += limit == null ? "" : " LIMIT " + limit;
            var cursor = new Cursor();
            using (SqliteDataReader reader = Command(sql, selectionArgs).ExecuteReader())
            {
                while (reader.Read())
                {
                    var row = new object[reader.FieldCount];
                    reader.GetValues(row);
                    cursor.rows.Add(row);
                }
            }
            return cursor;
        }
    }

    public abstract class SQLiteOpenHelper : Java.Lang.Object
    {
        readonly string name;
        readonly int version;
        SQLiteDatabase database;

        protected SQLiteOpenHelper(Context context, string name, SQLiteDatabase.ICursorFactory factory, int version)
        {
            this.name = name;
            this.version = version;
        }

        public abstract void OnCreate(SQLiteDatabase db);

        public abstract void OnUpgrade(SQLiteDatabase db, int oldVersion, int newVersion);

        public SQLiteDatabase WritableDatabase
        {
            get
            {
                if (database == null)
                {
                    var db = new SQLiteDatabase(Host.DataPath("databases", name));
                    int old = db.Version;
                    // A stored version above the wanted one also goes to OnUpgrade here, unlike
                    // Android, whose default OnDowngrade throws.
                    if (old != version)
                    {
                        // OnCreate or OnUpgrade and the version write run outside any transaction
                        // here, unlike Android, which wraps them in one.
                        if (old == 0)
                        {
                            OnCreate(db);
                        }
                        else
                        {
                            OnUpgrade(db, old, version);
                        }
                        db.Version = version;
                    }
                    database = db;
                }
                return database;
            }
        }

        public SQLiteDatabase ReadableDatabase => WritableDatabase;

        public void Close()
        {
            database?.connection.Close();
            database = null;
        }
    }
}
