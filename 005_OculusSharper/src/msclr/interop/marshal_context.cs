using System;
using System.Collections.Generic;

namespace msclr.interop
{
	internal class marshal_context : IDisposable
	{
		// The clean-up list includes all objects that will have their Dispose method
		// called when this marshal_context is disposed
		internal readonly LinkedList<object> _clean_up_list = new LinkedList<object>();

		public marshal_context()
		{
		}

		private void clean_up_all()
		{
			// Entries are disposed in insertion order, and entries that are not IDisposable are
			// skipped.
			foreach (object cur in _clean_up_list)
			{
				IDisposable disposable = cur as IDisposable;
				if (disposable != null)
					disposable.Dispose();
			}
		}

		protected virtual void Dispose(bool disposing)
		{
			// No finalizer calls this with false, so entries are released only by an explicit
			// Dispose.
			if (disposing)
			{
				clean_up_all();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
