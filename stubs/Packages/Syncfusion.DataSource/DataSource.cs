// Stand-in for the Syncfusion.DataSource package (not served here): groups a list of items by the first
// group descriptor, and regroups when Source, its contents, or the descriptors change.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Syncfusion.DataSource.Extensions;

namespace Syncfusion.DataSource
{
    public class DataSource : INotifyPropertyChanged
    {
        IEnumerable source;
        IList<GroupResult> groups = new GroupResult[0];

        public DataSource()
        {
            GroupDescriptors.CollectionChanged += (s, e) => Refresh();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>The items; an INotifyCollectionChanged source is regrouped whenever it changes.</summary>
        public IEnumerable Source
        {
            get => source;
            set
            {
                if (ReferenceEquals(source, value)) return;
                if (source is INotifyCollectionChanged oldSource) oldSource.CollectionChanged -= SourceChanged;
                source = value;
                if (source is INotifyCollectionChanged newSource) newSource.CollectionChanged += SourceChanged;
                OnPropertyChanged(nameof(Source));
                Refresh();
            }
        }

        public ObservableCollection<GroupDescriptor> GroupDescriptors { get; } = new ObservableCollection<GroupDescriptor>();

        /// <summary>The groups of Source under the first descriptor; empty when there is none.</summary>
        public IList<GroupResult> Groups => groups;

        void SourceChanged(object sender, NotifyCollectionChangedEventArgs e) => Refresh();

        /// <summary>Regroups Source and raises PropertyChanged("Groups").</summary>
        public void Refresh()
        {
            var descriptor = GroupDescriptors.FirstOrDefault();
            if (descriptor == null || source == null)
            {
                groups = new GroupResult[0];
            }
            else
            {
                Func<object, object> keyOf = descriptor.KeySelector ?? (item => item.GetPropertyValue(descriptor.PropertyName));
                var made = source.Cast<object>()
                    .GroupBy(keyOf)
                    .Select(g => new GroupResult(g.Key, g.ToList()));
                made = descriptor.Comparer != null
                    ? made.OrderBy(g => g, descriptor.Comparer)
                    : made.OrderBy(g => g.Key, KeyComparer);
                groups = made.ToList().AsReadOnly();
            }
            OnPropertyChanged(nameof(Groups));
        }

        // Nulls first, then keys of one comparable type by their own order, else by their text.
        static readonly IComparer<object> KeyComparer = Comparer<object>.Create((x, y) =>
        {
            if (x == null || y == null) return x == null ? (y == null ? 0 : -1) : 1;
            if (x.GetType() == y.GetType() && x is IComparable comparable) return comparable.CompareTo(y);
            return string.CompareOrdinal(x.ToString(), y.ToString());
        });

        protected void OnPropertyChanged(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
}
