/*
 * Frees its native pointer with Module1.free, either through Dispose or, if never disposed, from
 * the finalizer.
 */
using System;

namespace msclr.interop
{
	internal class native_string_context_node : context_node_base, IDisposable
	{
		private unsafe sbyte* _ptr;

		~native_string_context_node()
		{
			Dispose(false);
		}

		private unsafe void free_memory()
		{
			Module1.free(_ptr);
		}

		protected virtual unsafe void Dispose(bool disposing)
		{
			if (disposing)
			{
				Module1.free(_ptr);
			}
			else
			{
				free_memory();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			// Stops the finalizer from freeing the same pointer a second time.
			GC.SuppressFinalize(this);
		}
	}
}
