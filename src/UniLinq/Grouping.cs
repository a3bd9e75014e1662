/*
 * Wraps a key and an existing sequence as an IGrouping for Lookup. Enumeration goes straight to
 * the wrapped sequence, and the key can still be changed through its setter.
 */
using System.Collections.Generic;

namespace UniLinq {

	internal class Grouping<K, T> : IGrouping<K, T> {
		private readonly IEnumerable<T> group;
		private K key;

		public Grouping(K key, IEnumerable<T> group) {
			this.group = group;
			this.key = key;
		}

		public K Key {
			get {
				return key;
			}
			set {
				key = value;
			}
		}

		public IEnumerator<T> GetEnumerator() {
			return group.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
			return group.GetEnumerator();
		}
	}
}
