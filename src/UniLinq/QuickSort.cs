/*
 * Sorts by copying the source into an array and sorting a separate array of positions, using the
 * sort context as comparer. It then yields elements in that sorted position order, so the copied
 * elements themselves never move.
 */
using System;
using System.Collections.Generic;

namespace UniLinq
{
	internal class QuickSort<TElement>
	{
		private TElement[] elements;
		private int[] indexes;
		private SortContext<TElement> context;

		private QuickSort(IEnumerable<TElement> source, SortContext<TElement> context)
		{
			List<TElement> list = new List<TElement> ();
			foreach (TElement ele in source) {
				list.Add (ele);
			}
			elements = list.ToArray ();
			indexes = CreateIndexes(elements.Length);
			this.context = context;
		}

		static int[] CreateIndexes(int length)
		{
			int[] ret = new int[length];

			for (int i = 0; i < length; i++)
				ret[i] = i;

			return ret;
		}

		void PerformSort()
		{
			if (elements.Length <= 1)
				return;

			context.Initialize(elements);
			// The context compares keys that Initialize precomputes, so Initialize has to run
			// before Array.Sort.
			Array.Sort(indexes, context);
		}

		public static IEnumerable<TElement> Sort(IEnumerable<TElement> source, SortContext<TElement> context)
		{
			// Sort is an iterator, so copying and sorting happen only when enumeration begins.
			var sorter = new QuickSort<TElement>(source, context);
			sorter.PerformSort();

			for (int i = 0; i < sorter.elements.Length; i++)
				yield return sorter.elements[sorter.indexes[i]];
		}
	}
}
