/*
 * Holds key/name pairs that a derived class supplies through DoLoad, fetching them the first time
 * a lookup, enumeration or collection member is used. Each of these calls Load first, which builds
 * a new list under a lock and swaps it into _data in one assignment. Lookups scan the list
 * linearly, key to name or name to key, and report a miss as an empty string.
 */
using System;
using System.Collections;

namespace Jalnelin.Renvera
{
	/// <summary>
	/// A key/name dictionary whose items are loaded on first access
	/// </summary>
	public class LoadedOnDemandDictionary : ICollection, IEnumerable
	{
		/// <summary>
		/// Never filled in place, only replaced by Load with a complete list.
		/// </summary>
		private ArrayList _data = new ArrayList();
		/// <summary>
		/// True only while DoLoad runs; because the lock is reentrant for the loading thread, this
		/// stops a DoLoad that reads this dictionary from starting another load.
		/// </summary>
		private bool _isLoading = false;

		public LoadedOnDemandDictionary()
		{
		}

		/// <summary>
		/// True if the items have been loaded
		/// </summary>
		public bool IsInititalized
		{
			get
			{
				// Loaded means non-empty, so a DoLoad that returns null or no items, or throws,
				// leaves this false and the next access tries again.
				return _data.Count != 0;
			}
		}

		/// <summary>
		/// Returns the name of the item with the given key
		/// </summary>
		/// <param name="elementKey">The key of the item</param>
		/// <returns>The name, or an empty string if the key was not found</returns>
		public string GetName(string elementKey)
		{
			Load();
			foreach (LoadedOnDemandDictionaryItem item in _data)
			{
				// The first match wins when keys repeat; an unknown key or a failed load gives "".
				if (item.key == elementKey)
					return item.name;
			}
			return "";
		}

		public string this[string elementKey]
		{
			get
			{
				return GetName(elementKey);
			}
		}

		/// <summary>
		/// Returns the key of the item with the given name
		/// </summary>
		/// <param name="elementName">The name of the item</param>
		/// <returns>The key, or an empty string if the name was not found</returns>
		public string GetKey(string elementName)
		{
			Load();
			foreach (LoadedOnDemandDictionaryItem item in _data)
			{
				if (item.name == elementName)
					return item.key;
			}
			return "";
		}

		public IEnumerator GetEnumerator()
		{
			Load();
			return _data.GetEnumerator();
		}

		public bool IsSynchronized
		{
			get
			{
				Load();
				return _data.IsSynchronized;
			}
		}

		public int Count
		{
			get
			{
				Load();
				return _data.Count;
			}
		}

		/// <summary>
		/// Copies the item names into the array
		/// </summary>
		public void CopyTo(Array array, int index)
		{
			Load();
			if (array == null)
				throw new ArgumentNullException();
			if (index < 0)
				throw new ArgumentOutOfRangeException();
			// Example: a 5-element array with index 2 has room for 3 names, so 4 loaded items
			// throw.
			if (array.Rank != 1 || array.Length - index < _data.Count)
				throw new ArgumentException();

			int i = index;
			foreach (LoadedOnDemandDictionaryItem item in _data)
			{
				array.SetValue(item.name, i);
				i++;
			}
		}

		public object SyncRoot
		{
			get
			{
				Load();
				return _data.SyncRoot;
			}
		}

		/// <summary>
		/// Loads the items if they have not been loaded yet
		/// </summary>
		public void Load()
		{
			if (IsInititalized)
				return;

			lock (this)
			{
				// a thread that waited here while another loaded finds the items there
				if (_isLoading || IsInititalized)
					return;

				try
				{
					try
					{
						_isLoading = true;
						ArrayList data = new ArrayList();
						LoadedOnDemandDictionaryItem[] items = DoLoad();
						if (items != null)
						{
							foreach (LoadedOnDemandDictionaryItem item in items)
								data.Add(item);
						}
						// Assigned only after the whole list is built, so the unlocked
						// IsInititalized check never sees a partial list.
						_data = data;
					}
					catch (Exception)
					{
					}
				}
				finally
				{
					_isLoading = false;
				}
			}
		}

		/// <summary>
		/// Loads the items; must be overridden by derived classes
		/// </summary>
		/// <returns>The items</returns>
		protected virtual LoadedOnDemandDictionaryItem[] DoLoad()
		{
			// Load catches this exception, so an instance that does not override DoLoad stays
			// empty and every lookup returns "".
			throw new NotSupportedException("Function LoadedOnDemandDictionary.DoLoad must be overloaded!");
		}
	}
}
