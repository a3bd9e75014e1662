/*
 * One sort key in an OrderBy/ThenBy chain, holding its selector, comparer and direction plus a
 * link to the previous key's sequence. Sorting runs from the last sequence in the chain over the
 * original source.
 */
using System;
using System.Collections.Generic;

namespace UniLinq
{
	internal class OrderedSequence<TElement, TKey> : OrderedEnumerable<TElement>
	{
		private OrderedEnumerable<TElement> parent;
		private Func<TElement, TKey> selector;
		private IComparer<TKey> comparer;
		private SortDirection direction;

		internal OrderedSequence(IEnumerable<TElement> source, Func<TElement, TKey> key_selector, IComparer<TKey> comparer, SortDirection direction)
			: base (source)
		{
			this.selector = key_selector;
			// A null comparer falls back to the default comparer for the key type.
			this.comparer = comparer ?? Comparer<TKey>.Default;
			this.direction = direction;
		}

		internal OrderedSequence(OrderedEnumerable<TElement> parent, IEnumerable<TElement> source, Func<TElement, TKey> keySelector, IComparer<TKey> comparer, SortDirection direction)
			: this (source, keySelector, comparer, direction)
		{
			this.parent = parent;
		}

		public override IEnumerator<TElement> GetEnumerator()
		{
			return base.GetEnumerator ();
		}

		public override SortContext<TElement> CreateContext(SortContext<TElement> current)
		{
			// Contexts are built from the last key back to the first: for OrderBy(a).ThenBy(b),
			// b's context is made first and handed to a, so a compares first and b only settles
			// a's ties.
			var context = new SortSequenceContext<TElement, TKey>(selector, comparer, direction, current);

			if (parent != null)
				return parent.CreateContext(context);

			return context;
		}

		protected override IEnumerable<TElement> Sort(IEnumerable<TElement> source)
		{
			return QuickSort<TElement>.Sort(source, CreateContext(null));
		}
	}
}
