/*
 * Limits a double to the range min to max; for example, 5.0.Clamp(0, 3) returns 3.
 */
using System;

namespace MelbeTor.Helpers
{
	public static class DoubleExtensions
	{
		public static Double Clamp(this Double self, Double min, Double max)
		{
			return Math.Min(max, Math.Max(self, min));
		}
	}
}
