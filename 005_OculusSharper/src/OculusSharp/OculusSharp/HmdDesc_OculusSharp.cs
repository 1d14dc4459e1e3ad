using System;

namespace OculusSharp.CAPI
{
	/// <summary>
	/// Describes the HMD, as read from its native description.
	/// </summary>
	public class HmdDesc
	{
		/// <summary>
		/// The default field of view of the first (left) eye.
		/// </summary>
		public FovPort DefaultEyeFov1;

		internal unsafe HmdDesc(ovrHmdDesc_* handle)
		{
			DefaultEyeFov1 = handle->DefaultEyeFov1;
		}
	}
}
