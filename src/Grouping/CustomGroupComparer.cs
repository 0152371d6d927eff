/*
 * Orders grouping results by item count, ascending by default. Setting SortDirection to anything
 * other than Ascending flips the sign of each comparison, so larger groups come first. Groups with
 * equal counts compare as 0.
 */
using System;
using System.Collections.Generic;
using MelbeTor.Models;
using Syncfusion.DataSource;
using Syncfusion.DataSource.Extensions;

namespace MelbeTor.Grouping
{
	public class CustomGroupComparer : IComparer<GroupResult>, ISortDirection
	{
		public CustomGroupComparer ()
		{
			this.SortDirection = ListSortDirection.Ascending;
		}

		public ListSortDirection SortDirection {
			get;
			set;
		}

		public int Compare (GroupResult x, GroupResult y)
		{
			int result = 0;
			int xValue = x.Count;
			int yValue = y.Count;
			if (xValue.CompareTo (yValue) > 0) {
				if (this.SortDirection != ListSortDirection.Ascending)
					return -1;
				else
					return 1;
			} else if (xValue.CompareTo (yValue) < 0) {
				if (this.SortDirection != ListSortDirection.Ascending)
					return 1;
				else
					return -1;
			}

			return result;
		}


	}
}
