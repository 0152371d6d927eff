// Stand-in for the Syncfusion.DataSource package (not served here): the sort-direction and group types
// the app's CustomGroupComparer implements and compares.
using System.Collections;
using System.Collections.Generic;

namespace Syncfusion.DataSource
{
    public enum ListSortDirection
    {
        Ascending,
        Descending,
    }

    public interface ISortDirection
    {
        ListSortDirection SortDirection { get; set; }
    }

    /// <summary>
    /// One group: its key and its items in source order. It enumerates its items, so a ListView with
    /// IsGroupingEnabled can take DataSource.Groups as ItemsSource and show Key as the group header.
    /// </summary>
    public class GroupResult : IEnumerable<object>
    {
        public GroupResult(object key, IList<object> items)
        {
            Key = key;
            Items = items;
        }

        public object Key { get; }

        public IList<object> Items { get; }

        public int Count => Items.Count;

        public IEnumerator<object> GetEnumerator() => Items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public override string ToString() => Key?.ToString() ?? string.Empty;
    }

    /// <summary>How to group: by KeySelector when set, else by the item's PropertyName value.</summary>
    public class GroupDescriptor
    {
        public string PropertyName { get; set; }

        public System.Func<object, object> KeySelector { get; set; }

        /// <summary>Orders the groups; when null they are ordered by key, ascending.</summary>
        public IComparer<GroupResult> Comparer { get; set; }
    }
}
