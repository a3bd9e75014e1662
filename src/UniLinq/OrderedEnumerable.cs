/*
 * Base for sorted sequences: nothing is sorted until enumeration, when GetEnumerator passes the
 * unsorted source to the subclass's Sort, so every enumeration sorts again.
 * CreateOrderedEnumerable adds a further key by making a new sequence that keeps this one as its
 * parent and shares the same source.
 */
using System;
using System.Collections.Generic;

namespace UniLinq
{
	internal abstract class OrderedEnumerable<TElement> : IOrderedEnumerable<TElement>
	{
		private IEnumerable<TElement> source;

		public abstract SortContext<TElement> CreateContext(SortContext<TElement> current);
		protected abstract IEnumerable<TElement> Sort(IEnumerable<TElement> source);

		protected OrderedEnumerable(IEnumerable<TElement> source)
		{
			this.source = source;
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public virtual IEnumerator<TElement> GetEnumerator()
		{
			return Sort(source).GetEnumerator();
		}

		public IOrderedEnumerable<TElement> CreateOrderedEnumerable<TKey>(Func<TElement, TKey> selector, IComparer<TKey> comparer, bool descending)
		{
			return new OrderedSequence<TElement, TKey>(this, source, selector, comparer, descending ? SortDirection.Descending : SortDirection.Ascending);
		}
	}
}
