using System;
using System.Runtime.InteropServices;

namespace msclr.interop
{
	internal class std_string_to_marshaled_context_node : context_node_base, IDisposable
	{
		private IntPtr _ip;

		/// <summary>Constructor for the to-native string marshaling context node.</summary>
		/// <param name="_to_object">Receives a pointer to the translated string.</param>
		/// <param name="_from_object">The string being translated.</param>
		public unsafe std_string_to_marshaled_context_node(char** _to_object, string _from_object)
		{
			// Allocates an unmanaged null-terminated UTF-16 copy. A null string gives IntPtr.Zero,
			// so the caller receives a null pointer. The caller's pointer stays valid only until
			// this node is disposed or finalized.
			_ip = Marshal.StringToHGlobalUni(_from_object);
			*_to_object = (char*)_ip.ToPointer();
		}

		~std_string_to_marshaled_context_node()
		{
			Dispose(false);
		}

		private void free_memory()
		{
			if (_ip != IntPtr.Zero)
				Marshal.FreeHGlobal(_ip);
		}

		protected virtual void Dispose(bool disposing)
		{
			// Freed whatever the value of disposing, because the memory is unmanaged and the
			// finalizer must release it too.
			free_memory();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
