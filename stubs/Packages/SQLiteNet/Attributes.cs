// Stand-in for the SQLite.Net-PCL package (not served here): the column attributes the app's models use.
// sqlite-net-pcl 1.11 only honours its own PrimaryKey/AutoIncrement attribute types (exact type match),
// so SQLiteConnection reads these two itself; Ignore derives from sqlite-net's IgnoreAttribute, which
// sqlite-net does honour on subclasses.
using System;

namespace SQLite.Net.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class PrimaryKeyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class AutoIncrementAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class IgnoreAttribute : SQLite.IgnoreAttribute
    {
    }
}
