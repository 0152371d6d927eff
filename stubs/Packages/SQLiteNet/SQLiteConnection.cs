// Stand-in for the SQLite.Net-PCL package (not served here): the connection the app's DataAccess opens.
// Storage goes to sqlite-net-pcl (namespace SQLite). sqlite-net picks the columns (it skips [Ignore]d and
// get-only properties) and converts values; this class finds the key from SQLite.Net's own
// [PrimaryKey]/[AutoIncrement] attributes, which sqlite-net does not recognise, and writes the SQL itself.
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite.Net.Interop;
using Inner = SQLite;

namespace SQLite.Net
{
    public class SQLiteConnection : IDisposable
    {
        readonly Inner.SQLiteConnection db;
        readonly object sync = new object();
        readonly Dictionary<Type, Map> maps = new Dictionary<Type, Map>();

        /// <summary>One table as this class sees it: sqlite-net's columns plus the key found here.</summary>
        sealed class Map
        {
            public Inner.TableMapping Inner;
            public string Table;
            public Inner.TableMapping.Column[] Columns;
            public Inner.TableMapping.Column PK;
            public bool AutoInc;
        }

        public SQLiteConnection(ISQLitePlatform platform, string databasePath)
        {
            if (platform == null) throw new ArgumentNullException(nameof(platform));
            db = new Inner.SQLiteConnection(databasePath);
        }

        Map GetMap(Type type)
        {
            lock (maps)
            {
                if (maps.TryGetValue(type, out var map)) return map;
                var inner = db.GetMapping(type);
                var pk = inner.Columns.FirstOrDefault(c =>
                    c.PropertyInfo != null && c.PropertyInfo.IsDefined(typeof(Attributes.PrimaryKeyAttribute), true));
                map = new Map
                {
                    Inner = inner,
                    Table = inner.TableName,
                    Columns = inner.Columns,
                    PK = pk,
                    AutoInc = pk != null && pk.PropertyInfo.IsDefined(typeof(Attributes.AutoIncrementAttribute), true),
                };
                maps[type] = map;
                return map;
            }
        }

        static string Quote(string name) => "\"" + name.Replace("\"", "\"\"") + "\"";

        string Decl(Map map, Inner.TableMapping.Column column)
        {
            var decl = Inner.Orm.SqlDecl(column, db.StoreDateTimeAsTicks, db.StoreTimeSpanAsTicks);
            if (column == map.PK) decl += map.AutoInc ? " primary key autoincrement" : " primary key";
            return decl;
        }

        /// <summary>
        /// Creates the table for T, or adds the columns it lacks; existing rows are kept.
        /// Returns the number of columns created or added.
        /// </summary>
        public int CreateTable<T>() => CreateTable(typeof(T));

        public int CreateTable(Type type)
        {
            var map = GetMap(type);
            var existing = new HashSet<string>(db.GetTableInfo(map.Table).Select(c => c.Name), StringComparer.OrdinalIgnoreCase);
            if (existing.Count == 0)
            {
                db.Execute("create table if not exists " + Quote(map.Table) + " (" +
                           string.Join(", ", map.Columns.Select(c => Decl(map, c))) + ")");
                return map.Columns.Length;
            }
            var missing = map.Columns.Where(c => !existing.Contains(c.Name)).ToList();
            foreach (var column in missing)
                db.Execute("alter table " + Quote(map.Table) + " add column " + Decl(map, column));
            return missing.Count;
        }

        /// <summary>Inserts the row; an auto-increment key is left to SQLite and written back to obj.</summary>
        public int Insert(object obj) => Write(obj, "insert");

        public int InsertOrReplace(object obj) => Write(obj, "insert or replace");

        int Write(object obj, string verb)
        {
            if (obj == null) return 0;
            var map = GetMap(obj.GetType());
            var columns = verb == "insert" && map.AutoInc ? map.Columns.Where(c => c != map.PK).ToArray() : map.Columns;
            var sql = columns.Length == 0
                ? verb + " into " + Quote(map.Table) + " default values"
                : verb + " into " + Quote(map.Table) + " (" + string.Join(", ", columns.Select(c => Quote(c.Name))) +
                  ") values (" + string.Join(", ", columns.Select(c => "?")) + ")";
            lock (sync)
            {
                var count = db.Execute(sql, columns.Select(c => c.GetValue(obj)).ToArray());
                if (map.AutoInc)
                {
                    var id = Inner.SQLite3.LastInsertRowid(db.Handle);
                    map.PK.SetValue(obj, Convert.ChangeType(id, map.PK.ColumnType));
                }
                return count;
            }
        }

        public int Update(object obj)
        {
            if (obj == null) return 0;
            var map = KeyedMap(obj.GetType(), "update");
            var columns = map.Columns.Where(c => c != map.PK).ToArray();
            if (columns.Length == 0) return 0;
            var args = columns.Select(c => c.GetValue(obj)).Concat(new[] { map.PK.GetValue(obj) }).ToArray();
            return db.Execute("update " + Quote(map.Table) + " set " +
                              string.Join(", ", columns.Select(c => Quote(c.Name) + " = ?")) +
                              " where " + Quote(map.PK.Name) + " = ?", args);
        }

        public int Delete(object obj)
        {
            if (obj == null) return 0;
            var map = KeyedMap(obj.GetType(), "delete");
            return db.Execute("delete from " + Quote(map.Table) + " where " + Quote(map.PK.Name) + " = ?", map.PK.GetValue(obj));
        }

        /// <summary>Deletes every row of T's table; returns the number deleted.</summary>
        public int DeleteAll<T>() => db.Execute("delete from " + Quote(GetMap(typeof(T)).Table));

        /// <summary>Reads every row of T's table, in rowid order.</summary>
        public List<T> Table<T>() where T : class => Rows(typeof(T)).Cast<T>().ToList();

        internal List<object> Rows(Type type)
        {
            var map = GetMap(type);
            return db.Query(map.Inner, "select * from " + Quote(map.Table));
        }

        /// <summary>The property carrying [PrimaryKey], or null.</summary>
        internal System.Reflection.PropertyInfo PrimaryKeyOf(Type type) => GetMap(type).PK?.PropertyInfo;

        Map KeyedMap(Type type, string what)
        {
            var map = GetMap(type);
            if (map.PK == null)
                throw new NotSupportedException("Cannot " + what + " " + map.Table + ": it has no [PrimaryKey]");
            return map;
        }

        public void Dispose() => db.Dispose();
    }
}
