/*
 * Base class for lookup lists of id/description pairs that fill themselves on first use. Every
 * public member calls Load, which runs the subclass's DoLoad and keeps the items in an ArrayList.
 * Lookups scan that list linearly, by id or by description, and CopyTo exports only descriptions.
 * An empty result counts as not loaded, so a failed or empty DoLoad is tried again on the next
 * access.
 */
namespace Jalnelin.Renvera
{
	using System;
	using System.Collections;
	using System.Windows.Forms;
	using CookComputing.XmlRpc;
    
	public class LoadedOnDemandCollection : ICollection
	{
		#region static data members
		#endregion // static data members

		#region private members
		/// <summary>
		/// Load replaces this list as a whole and never edits it in place. A Count of zero means it
		/// is not loaded yet.
		/// </summary>
		ArrayList _data = new ArrayList();
		/// <summary>
		/// Stops re-entry. Subclasses pump UI messages inside DoLoad, and lock lets the same thread
		/// in again, so a nested access during loading returns early and sees an empty list.
		/// </summary>
		bool _isLoading = false;
		#endregion // private members

		#region construction and finalization
		public LoadedOnDemandCollection()
		{
		}
		#endregion //construction and finalization

		#region events

		#endregion // events

		#region public properties
		public bool IsInititalized
		{
			get { return !(_data.Count == 0); }
		}
		#endregion // public properties

		#region public methods	    

		public string GetName(int elementID)
		{
			Load();

			foreach( LoadedOnDemandCollectionItem enum_item in _data )
			{
				if ( enum_item.id == elementID )
					return (enum_item.description);
			}
			
			// Unknown ids, or a failed load, give an empty string.
			return("");
		}

		public string this[int elementID]    
		{
			get
			{
				return(GetName(elementID));
			}
		}	

		public int GetID(string elementName)
		{
			Load();

			foreach( LoadedOnDemandCollectionItem enum_item in _data )
			{
				if ( enum_item.description == elementName )
					return (enum_item.id);
			}
			
			// Unknown names give 0, the same value as a real entry with id 0.
			return(0);
		}

		public IEnumerator GetEnumerator()
		{
			Load();

			return (_data.GetEnumerator());
		}

		#region ICollection Members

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

		public void CopyTo(Array array, int index)
		{
			Load();

			if (array == null)
			{
				throw new ArgumentNullException();
			}
			if (index < 0)
			{
				throw new ArgumentOutOfRangeException();
			}

			if (array.Rank != 1 || ((array.Length - index) < Count))
				throw new ArgumentException();

			int array_index = index;

			foreach( LoadedOnDemandCollectionItem enum_item in _data )
			{
				// Only descriptions are copied, so the array must accept strings. For example, the
				// item (3, "Bar") is stored as "Bar".
				array.SetValue( enum_item.description, array_index );
				array_index++;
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
		#endregion

		public void Load()
		{
			// This check sits outside the lock; a second thread that passes it during a load
			// waits on the lock and then finds the items loaded. The items are put in place
			// whole, so no thread sees a part of them.
			if ( IsInititalized )
				return;

			lock(this)
			{
				if ( _isLoading || IsInititalized )
					return;

				try
				{	_isLoading = true;
					ArrayList data = new ArrayList();

					// An exception from DoLoad is swallowed below and _data stays empty, so the
					// next access calls DoLoad again.
					LoadedOnDemandCollectionItem[] tmpData = DoLoad();
					if ( tmpData != null )
						foreach (LoadedOnDemandCollectionItem item in tmpData )
							data.Add(item);
					_data = data;
				}
				catch(Exception exc) { } // just swallow
				finally
				{	_isLoading = false;
				}
			}
		}

		protected virtual LoadedOnDemandCollectionItem[] DoLoad()
		{
			throw new NotImplementedException("Function LoadedOnDemandCollection.DoLoad must be overloaded!");
		}
		#endregion // public methods	    
	}	
}
