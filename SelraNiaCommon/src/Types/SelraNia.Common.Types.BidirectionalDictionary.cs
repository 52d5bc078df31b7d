using System;
using System.Collections.Generic;

namespace SelraNia.Common.Types
{
	/// <summary>
	/// Special dictionary with a flip capability
	/// </summary>
	/// <typeparam name="TKey"></typeparam>
	/// <typeparam name="TValue"></typeparam>
	[Serializable]
	public sealed class BidirectionalDictionary<TKey, TValue>
	{
		/// <summary>
		/// Keys and Values are parallel lists: the value for Keys[i] is Values[i], so every change
		/// must keep both lists the same length and order.
		/// </summary>
		private List<TKey> m_Keys = new List<TKey>();
		private List<TValue> m_Values = new List<TValue>();

		public int Count
		{
			get { return Keys.Count; }
		}

		/// <summary>
		/// Lookup by key; an absent key gives index -1 and the list indexer throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public TValue this[TKey item]
		{
			get { return Values[Keys.IndexOf(item)]; }
			// The set is ignored when the key is absent or the value is already used by another
			// key, so values stay unique.
			set { if (ContainsKey(item) && !ContainsValue(value)) Values[Keys.IndexOf(item)] = value; }
		}

		/// <summary>
		/// Reverse lookup by value; when TKey and TValue are the same type, calls resolve to the
		/// first indexer.
		/// </summary>
		public TKey this[TValue item]
		{
			get { return Keys[Values.IndexOf(item)]; }
			// The set is ignored when the value is absent or the new key already exists, so keys
			// stay unique.
			set { if (ContainsValue(item) && !ContainsKey(value)) Keys[Values.IndexOf(item)] = value; }
		}

		/// <summary>
		/// Replacing either list directly can break the parallel-list pairing.
		/// </summary>
		public List<TKey> Keys
		{
			get { return m_Keys; }
			set { m_Keys = value; }
		}

		public List<TValue> Values
		{
			get { return m_Values; }
			set { m_Values = value; }
		}

		/// <summary>
		/// determines whether the bi-directional dictionary
		/// contains the specified key
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public bool ContainsKey(TKey key)
		{
			return Keys.Contains(key);
		}

		/// <summary>
		/// determines whether the bi-directional dictionary
		/// contains the specified value
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public bool ContainsValue(TValue value)
		{
			return Values.Contains(value);
		}

		/// <summary>
		/// Checks if by the key <paramref name="key"/> the value <paramref name="value"/> exits in the dictionary
		/// </summary>
		/// <param name="key"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		public bool ContainsPair(TKey key, TValue value)
		{
			// Calls Equals on the stored value, so a null stored value throws
			// NullReferenceException.
			if (ContainsKey(key))
				return Values[Keys.IndexOf(key)].Equals(value);
			return false;
		}

		/// <summary>
		/// adds the specified key and value to the
		/// bi-directional dictionary
		/// </summary>
		/// <param name="key"></param>
		/// <param name="value"></param>
		public void Add(TKey key, TValue value)
		{
			// A duplicate key or a duplicate value is dropped silently instead of throwing.
			if (!ContainsKey(key) && !ContainsValue(value))
			{
				Keys.Add(key);
				Values.Add(value);
			}
		}

		/// <summary>
		/// removes the specified key from
		/// the dictionary
		/// </summary>
		/// <param name="key"></param>
		public void RemoveKey(TKey key)
		{
			if (this.ContainsKey(key))
			{
				// Remove the value by index before removing the key, because the index comes from
				// Keys.
				this.Values.RemoveAt(this.Keys.IndexOf(key));
				this.Keys.Remove(key);
			}
		}

		/// <summary>
		/// removes the specified value from
		/// the dictionary
		/// </summary>
		/// <param name="value"></param>
		public void RemoveValue(TValue value)
		{
			if (this.ContainsValue(value))
			{
				// Remove the key by index before removing the value, because the index comes from
				// Values.
				this.Keys.RemoveAt(this.Values.IndexOf(value));
				this.Values.Remove(value);
			}
		}
	}
}
