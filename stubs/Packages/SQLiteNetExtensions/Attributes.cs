// Stand-in for the SQLiteNetExtensions package (not served here): the relationship attributes on the
// app's models. ManyToOne and OneToMany derive from sqlite-net's IgnoreAttribute, so sqlite-net-pcl does
// not make those properties columns; ReadOperations fills them.
using System;

namespace SQLiteNetExtensions.Attributes
{
    /// <summary>Marks the column holding the primary key of a row of ForeignType.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ForeignKeyAttribute : Attribute
    {
        public ForeignKeyAttribute(Type foreignType)
        {
            ForeignType = foreignType;
        }

        public Type ForeignType { get; }
    }

    /// <summary>The parent row named by this class's [ForeignKey(typeof(parent type))] property.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ManyToOneAttribute : SQLite.IgnoreAttribute
    {
    }

    /// <summary>A List of the child rows whose [ForeignKey(typeof(this class))] property holds this row's key.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class OneToManyAttribute : SQLite.IgnoreAttribute
    {
    }
}
