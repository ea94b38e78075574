/*
 * An ArrayList that exposes Filter-typed Add, Insert, Remove and indexer members. The
 * parameterless Add appends a new Filter and returns it. Items added through the untyped ArrayList
 * members make the indexer's cast throw.
 */
using System;
using System.Collections;
using System.ComponentModel;

namespace DRAREREX.Misc.Database.Implementation
{
	[Serializable]
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public class FilterCollection : ArrayList
	{
		public Filter Add(Filter obj)
		{
			base.Add(obj);
			return obj;
		}

		public Filter Add()
		{
			return Add(new Filter());
		}

		public void Insert(int index, Filter obj)
		{
			base.Insert(index, obj);
		}

		public void Remove(Filter obj)
		{
			base.Remove(obj);
		}

		public new Filter this[int index]
		{
			get
			{
				return (Filter)base[index];
			}
			set
			{
				base[index] = value;
			}
		}
	}
}
