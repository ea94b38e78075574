/*
 * Event arguments that carry one value of any type, with ToString deferring to that value.
 */
using System;

namespace DRAREREX.Misc
{
	public class ContainingEventArgs<T> : EventArgs
	{
		public T Data
		{
			get;
			private set;
		}

		public ContainingEventArgs(T data)
		{
			Data = data;
		}

		public override string ToString()
		{
			return Data.ToString();
		}
	}
}
