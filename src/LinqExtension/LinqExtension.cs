/*
 * Helpers that return the first element whose selected key equals the smallest or largest key in
 * the sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LinqExtension
{
	public static class LinqExtension
	{
		public static TSource FindMin<TSource,TResult>(this IEnumerable<TSource> self, Func<TSource, TResult> selector)
		{
			// Ties go to the earliest element; for keys 3, 1, 1 the second element is returned.
			return self.FirstOrDefault(c => selector(c).Equals(self.Min(selector)));
		}

		public static TSource FindMax<TSource, TResult>(this IEnumerable<TSource> self, Func<TSource, TResult> selector)
		{
			return self.FirstOrDefault(c => selector(c).Equals(self.Max(selector)));
		}

	}
}
