// Stand-in for the SQLiteNetExtensions package (not served here): GetAllWithChildren, which the app's
// DataAccess calls. It reads the rows of T and fills their [ManyToOne] and [OneToMany] properties one
// level deep, matching keys through [ForeignKey] properties.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using SQLite.Net;
using SQLiteNetExtensions.Attributes;

namespace SQLiteNetExtensions.Extensions
{
    public static class ReadOperations
    {
        /// <summary>
        /// All rows of T passing the filter, with their relations loaded. Children's own relations are
        /// not loaded, whatever recursive says.
        /// </summary>
        public static List<T> GetAllWithChildren<T>(this SQLiteConnection conn, Expression<Func<T, bool>> filter = null,
            bool recursive = false) where T : class
        {
            var rows = conn.Table<T>();
            // Runs the compiled filter in memory over every row, unlike SQLiteNetExtensions, which
            // passes it to sqlite-net's Table<T>().Where to become SQL; a filter sqlite-net cannot
            // turn into SQL works here but fails there.
            if (filter != null) rows = rows.Where(filter.Compile()).ToList();
            foreach (var prop in typeof(T).GetProperties())
            {
                if (prop.IsDefined(typeof(ManyToOneAttribute), true)) FillManyToOne(conn, typeof(T), rows, prop);
                else if (prop.IsDefined(typeof(OneToManyAttribute), true)) FillOneToMany(conn, typeof(T), rows, prop);
            }
            return rows;
        }

        static void FillManyToOne(SQLiteConnection conn, Type owner, IEnumerable rows, PropertyInfo prop)
        {
            var parentType = prop.PropertyType;
            var fk = ForeignKey(owner, parentType, prop);
            var pk = PrimaryKey(conn, parentType);
            var parents = new Dictionary<string, object>();
            foreach (var parent in conn.Rows(parentType))
            {
                var key = Key(pk.GetValue(parent));
                if (key != null && !parents.ContainsKey(key)) parents[key] = parent;
            }
            foreach (var row in rows)
            {
                var key = Key(fk.GetValue(row));
                prop.SetValue(row, key != null && parents.TryGetValue(key, out var parent) ? parent : null);
            }
        }

        static void FillOneToMany(SQLiteConnection conn, Type owner, IEnumerable rows, PropertyInfo prop)
        {
            var childType = prop.PropertyType.IsGenericType ? prop.PropertyType.GetGenericArguments()[0] : null;
            var listType = childType == null ? null : typeof(List<>).MakeGenericType(childType);
            if (listType == null || !prop.PropertyType.IsAssignableFrom(listType))
                throw new NotSupportedException(owner.Name + "." + prop.Name + ": [OneToMany] needs a List<> property");
            var fk = ForeignKey(childType, owner, prop);
            var pk = PrimaryKey(conn, owner);
            var children = conn.Rows(childType).ToLookup(child => Key(fk.GetValue(child)));
            foreach (var row in rows)
            {
                var list = (IList)Activator.CreateInstance(listType);
                var key = Key(pk.GetValue(row));
                if (key != null)
                    foreach (var child in children[key]) list.Add(child);
                prop.SetValue(row, list);
            }
        }

        static PropertyInfo ForeignKey(Type type, Type target, PropertyInfo relation) =>
            type.GetProperties().FirstOrDefault(p => p.GetCustomAttribute<ForeignKeyAttribute>(true)?.ForeignType == target)
            ?? throw new InvalidOperationException(relation.DeclaringType?.Name + "." + relation.Name + ": " + type.Name +
                                                   " has no [ForeignKey(typeof(" + target.Name + "))] property");

        static PropertyInfo PrimaryKey(SQLiteConnection conn, Type type) =>
            conn.PrimaryKeyOf(type) ?? throw new InvalidOperationException(type.Name + " has no [PrimaryKey] property");

        // Keys are compared as invariant text, so an int key matches a long foreign key.
        static string Key(object value) => value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
    }
}
