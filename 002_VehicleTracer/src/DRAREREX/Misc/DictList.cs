/*
 * Keeps a key list and a value list in step by position, for order and index access, beside a
 * dictionary for lookup by key; every mutator updates all three stores together. Key-based Add and
 * Remove scan the key list, so they take time in proportion to the count. The generic and
 * non-generic list interfaces read the value list; their adding and inserting members throw
 * NotSupportedException, while their removals go through Remove(TKey).
 */
using System.Collections;
using System.Collections.Generic;

namespace DRAREREX.Misc
{
    /// <summary>
    /// A list whose items are also found by key. Add puts an item at the end or, with atEnd false,
    /// at the head; index 0 is the head.
    /// </summary>
    public class DictList<TKey, TValue> : IList<TValue>, IList
    {
        /// <summary>
        /// Parallel to _values: the key at index i owns the value at index i.
        /// </summary>
        private readonly List<TKey> _keys = new List<TKey>();
        private readonly List<TValue> _values = new List<TValue>();
        /// <summary>
        /// Lookup copy of the same pairs, so this[TKey] and ContainsKey need no scan.
        /// </summary>
        private readonly Dictionary<TKey, TValue> _items = new Dictionary<TKey, TValue>();

        /// <summary>
        /// A key already present is replaced in place.
        /// </summary>
        public void Add(TKey key, TValue value, bool atEnd)
        {
            // Replacing keeps the position: with keys [a, b], Add(b, x, false) leaves b at index
            // 1, while Add(c, x, false) gives [c, a, b].
            int index = _keys.IndexOf(key);
            if (index >= 0)
            {
                _values[index] = value;
            }
            else if (atEnd)
            {
                _keys.Add(key);
                _values.Add(value);
            }
            else
            {
                _keys.Insert(0, key);
                _values.Insert(0, value);
            }
            _items[key] = value;
        }

        public bool ContainsKey(TKey key) { return _items.ContainsKey(key); }
        public int IndexOf(TKey key) { return _keys.IndexOf(key); }
        public TValue this[TKey key] { get { return _items[key]; } }
        /// <summary>
        /// Setting by index also refreshes the dictionary entry of that position's key, so both
        /// stores keep the same value.
        /// </summary>
        public TValue this[int index] { get { return _values[index]; } set { _values[index] = value; _items[_keys[index]] = value; } }
        public int Count { get { return _values.Count; } }

        public bool Remove(TKey key)
        {
            int index = _keys.IndexOf(key);
            if (index < 0)
                return false;
            _keys.RemoveAt(index);
            _values.RemoveAt(index);
            _items.Remove(key);
            return true;
        }

        public void Clear()
        {
            _keys.Clear();
            _values.Clear();
            _items.Clear();
        }

        public IEnumerator<TValue> GetEnumerator() { return _values.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return _values.GetEnumerator(); }
        public int IndexOf(TValue item) { return _values.IndexOf(item); }
        public bool Contains(TValue item) { return _values.Contains(item); }
        public void CopyTo(TValue[] array, int arrayIndex) { _values.CopyTo(array, arrayIndex); }
        public bool IsReadOnly { get { return true; } }
        void ICollection<TValue>.Add(TValue item) { throw new System.NotSupportedException(); }
        void IList<TValue>.Insert(int index, TValue item) { throw new System.NotSupportedException(); }
        void IList<TValue>.RemoveAt(int index) { Remove(_keys[index]); }
        /// <summary>
        /// With the same value stored under several keys, only the key at its first position is
        /// removed.
        /// </summary>
        bool ICollection<TValue>.Remove(TValue item) { int i = _values.IndexOf(item); return i >= 0 && Remove(_keys[i]); }

        object IList.this[int index] { get { return _values[index]; } set { throw new System.NotSupportedException(); } }
        bool IList.IsFixedSize { get { return false; } }
        bool ICollection.IsSynchronized { get { return false; } }
        object ICollection.SyncRoot { get { return _values; } }
        int IList.Add(object value) { throw new System.NotSupportedException(); }
        /// <summary>
        /// A null or a value of another type is never counted as contained, since the is test fails
        /// for null.
        /// </summary>
        bool IList.Contains(object value) { return value is TValue && _values.Contains((TValue)value); }
        int IList.IndexOf(object value) { return value is TValue ? _values.IndexOf((TValue)value) : -1; }
        void IList.Insert(int index, object value) { throw new System.NotSupportedException(); }
        void IList.Remove(object value) { if (value is TValue) ((ICollection<TValue>)this).Remove((TValue)value); }
        void IList.RemoveAt(int index) { Remove(_keys[index]); }
        void ICollection.CopyTo(System.Array array, int index) { ((ICollection)_values).CopyTo(array, index); }
    }
}
