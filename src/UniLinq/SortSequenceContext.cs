/*
 * Compares element positions by one key. Initialize computes each element's key once, and ties are
 * passed on to the next context.
 */
using System;
using System.Collections.Generic;

namespace UniLinq
{
	internal class SortSequenceContext<TElement, TKey> : SortContext<TElement>
	{
		private Func<TElement, TKey> selector;
		private IComparer<TKey> comparer;
		private TKey[] keys;

		public SortSequenceContext(Func<TElement, TKey> selector, IComparer<TKey> comparer,
		                           SortDirection direction, SortContext<TElement> child_context)
			: base (direction, child_context)
		{
			this.selector = selector;
			this.comparer = comparer;
		}

		public override void Initialize(TElement[] elements)
		{
			if (child_context != null)
				child_context.Initialize(elements);

			keys = new TKey[elements.Length];
			for (int i = 0; i < keys.Length; i++)
				keys[i] = selector(elements[i]);
		}

		public override int Compare(int first_index, int second_index)
		{
			int value = comparer.Compare(keys[first_index], keys[second_index]);

			if (value == 0) {
				if (child_context != null)
					return child_context.Compare(first_index, second_index);

				// Ties with no further key fall back to original position, and the descending form
				// is negated again below. For example, tied positions 2 and 5 give 3 and then -3,
				// so 2 stays first in both directions.
				value = direction == SortDirection.Descending ?
					second_index - first_index : first_index - second_index;
			}

			return direction == SortDirection.Descending ? -value : value;
		}
	}
}
