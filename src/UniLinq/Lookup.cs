/*
 * Holds groups of elements by key for UniLinq's grouping queries. The constructor takes a finished
 * key-to-list dictionary and wraps each list as a Grouping. Elements whose key was null are passed
 * separately and kept as their own group outside the dictionary. Count, the indexer, Contains and
 * enumeration all check that separate group first.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace UniLinq
{

	public class Lookup<TKey, TElement> :
		IEnumerable<IGrouping<TKey, TElement>>,
		ILookup<TKey, TElement>
	{
		private IGrouping<TKey, TElement> nullGrouping;
		private Dictionary<TKey, IGrouping<TKey, TElement>> groups;

		internal Lookup(Dictionary<TKey, List<TElement>> lookup, IEnumerable<TElement> nullKeyElements)
		{
			// Reuses the input dictionary's comparer, so lookups here treat keys as equal exactly
			// as they were when the lists were built.
			groups = new Dictionary<TKey, IGrouping<TKey, TElement>>(lookup.Comparer);
			foreach (var item in lookup) {
				//IL2CPP を 迂回する為、Mono の List を渡して、継承した Grouping 型に変更して格納させる
				groups.Add (item.Key, new Grouping<TKey, TElement> (item.Key, item.Value));
			}

			// A null argument means no element had a null key; an empty but non-null sequence
			// still creates a null group, which Count then includes.
			if (nullKeyElements != null)
			{
				this.nullGrouping = new Grouping<TKey, TElement>(default(TKey), nullKeyElements);
			}
		}

		public int Count
		{
			get
			{
				if (nullGrouping != null)
					return groups.Count + 1;

				return groups.Count;
			}
		}

		public IEnumerable<TElement> this[TKey key]
		{
			get
			{
				if (key == null && nullGrouping != null)
					return nullGrouping;

				IGrouping<TKey, TElement> value;
				if (key != null && groups.TryGetValue(key, out value))
					return value;

				// An unknown key gets a fresh empty array rather than null, so callers can always
				// enumerate the result.
				return new TElement[0];
			}
		}

		public IEnumerable<TResult> ApplyResultSelector<TResult>(Func<TKey, IEnumerable<TElement>, TResult> resultSelector)
		{
			if (nullGrouping != null)
				yield return resultSelector(nullGrouping.Key, nullGrouping);

			foreach (var grouping in groups.Values)
				yield return resultSelector(grouping.Key, grouping);
		}

		public bool Contains(TKey key)
		{
			if (key == null)
				return nullGrouping != null;

			return groups.ContainsKey(key);
		}

		public IEnumerator<IGrouping<TKey, TElement>> GetEnumerator()
		{
			if (nullGrouping != null)
				yield return nullGrouping;

			foreach (var g in groups.Values)
				yield return g;
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
