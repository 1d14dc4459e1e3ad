using System;

namespace OculusSharp.CAPI
{
	public class Hmd : IDisposable
	{
		/// <summary>
		/// Native handle owned by this object. It is set to null after destruction, so a second
		/// Dispose or the finalizer does nothing.
		/// </summary>
		unsafe ovrHmdDesc_* deviceHandle = null;

		/// <summary>
		/// Creates the HMD object for the device at the given index.
		/// </summary>
		/// <param name="index"></param>
		public unsafe Hmd(Int32 index)
		{
			deviceHandle = Module1.ovrHmd_Create(index);
		}

		/// <summary>
		/// Creates a debug HMD with the specified configuration. 
		/// This HMD should only be used for debuggin purposes. 
		/// Real HMD should always be used in an application.
		/// </summary>
		/// <param name="type"></param>
		public unsafe Hmd(HmdType type)
		{
			deviceHandle = Module1.ovrHmd_CreateDebug((ovrHmdType)type);
		}

		~Hmd()
		{
			// The finalizer path also destroys the native handle when Dispose was never called.
			Dispose(false);
		}

		unsafe void DestroyDevice()
		{
			if (deviceHandle != null)
			{
				Module1.ovrHmd_Destroy(deviceHandle);
			}
			// Cleared even when already null, so later calls pass null to the native functions.
			deviceHandle = null;
		}

		unsafe void FinalizeDevice()
		{
			if (deviceHandle != null)
			{
				Module1.ovrHmd_Destroy(deviceHandle);
			}
			deviceHandle = null;
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				DestroyDevice();
			}
			else
			{
				FinalizeDevice();
			}
		}

		/// <summary>
		/// Returns global, absolute high-resolution time in seconds. The time 
		/// is a double floating-point value that increments at the 
		/// rate of seconds. It is unaffected by changes in video or audio hardware or
		/// software. This is equivalent to ovr_GetTimeInSeconds
		/// </summary>
		/// <returns></returns>
		public static Double GetTimeInSeconds()
		{
			return Module1.ovr_GetTimeInSeconds();
		}

		/// <summary>
		/// Waits until the specified absolute time. 
		/// </summary>
		/// <param name="absTime"></param>
		/// <returns></returns>
		public static Double WaitTillTime(Double absTime)
		{
			return Module1.ovr_WaitTillTime(absTime);
		}

		/// <summary>
		/// Initializes all Oculus functionality.
		/// Needs to be called once, before someone creates an instance of the hmd class.
		/// </summary>
		/// <returns></returns>
		public static Boolean Initialize()
		{
			return (Module1.ovr_Initialize() != 0);
		}

		/// <summary>
		/// Shutdown. This is analogous to ovr_Shutdown.
		/// </summary>
		public static void Shutdown()
		{
			Module1.ovr_Shutdown();
		}

		/// <summary>
		/// Returns the version string representing the current version of the library.
		/// Calls internally Module1.ovr_GetVersionString
		/// </summary>
		/// <returns></returns>
		public unsafe String GetVersionString()
		{
			// Copies the native null-terminated text into a new managed string. The native buffer
			// is not freed here.
			return new String(Module1.ovr_GetVersionString());
		}

		/// <summary>
		/// Detects if an HMD is present. Returns the number of HMDs detected
		/// </summary>
		/// <returns></returns>
		public static Int32 DetectHmd()
		{
			return Module1.ovrHmd_Detect();
		}

		/// <summary>
		/// Returns information about the most recent failure. 
		/// ovrHmd_GetLastError
		/// </summary>
		/// <returns></returns>
		public unsafe String GetLastError()
		{
			return new String(Module1.ovrHmd_GetLastError(deviceHandle));
		}

		/// <summary>
		/// Returns capability bits that are enabled at this time as described by HmdCaps. 
		/// Note that this value is different front hmd.Caps, 
		/// which describe what capabilities are available.
		/// ovrHmd_GetEnabledCaps
		/// </summary>
		/// <returns></returns>
		public unsafe HmdCap GetEnabledCaps()
		{
			// The native bits are cast without a check, so bits that have no named HmdCap member
			// survive the cast.
			return (HmdCap)Module1.ovrHmd_GetEnabledCaps(deviceHandle);
		}

		/// <summary>
		/// Modifies capability bits described by HmdCaps that can be modified, 
		/// such as SetCaps.HmdCap_LowPersistance.
		/// ovrHmd_SetEnabledCaps
		/// </summary>
		/// <param name="hmdCaps"></param>
		public unsafe void SetEnabledCaps(HmdCap hmdCaps)
		{
			Module1.ovrHmd_SetEnabledCaps(deviceHandle, (UInt32)hmdCaps);
		}

		public unsafe HmdDesc GetDesc()
		{
			return new HmdDesc(deviceHandle);
		}

		/// <summary>
		/// Configures tracking with the supported and required tracking capabilities.
		/// </summary>
		/// <param name="supportedTrackingCaps"></param>
		/// <param name="requiredTrackingCaps"></param>
		/// <returns></returns>
		public unsafe Boolean ConfigureTracking(TrackingCap supportedTrackingCaps, TrackingCap requiredTrackingCaps)
		{
			// Any nonzero native result counts as success.
			return (Module1.ovrHmd_ConfigureTracking(deviceHandle, (UInt32)supportedTrackingCaps, (UInt32)requiredTrackingCaps) != 0);
		}

		/// <summary>
		/// Returns the predicted head pose to use when rendering the specified eye.
		/// ovrHmd_GetEyePose
		/// </summary>
		/// <param name="eye"></param>
		/// <returns></returns>
		public unsafe Posef GetEyePose(EyeType eye)
		{
			return Module1.ovrHmd_GetEyePose(deviceHandle, eye);
		}

		/// <summary>
		/// Computes the distortion viewport, view adjust and other rendering parameters
		/// of the specified eye for the given field of view.
		/// ovrHmd_GetRenderDesc
		/// </summary>
		/// <param name="eyeType"></param>
		/// <param name="fov"></param>
		/// <returns></returns>
		public unsafe EyeRenderDesc GetRenderDesc(EyeType eyeType, FovPort fov)
		{
			return Module1.ovrHmd_GetRenderDesc(deviceHandle, eyeType, fov);
		}

		public unsafe void RecenterPose()
		{
			Module1.ovrHmd_RecenterPose(deviceHandle);
		}

		public unsafe void EndFrameTiming()
		{
			Module1.ovrHmd_EndFrameTiming(deviceHandle);
		}

		public unsafe void ResetFrameTiming(UInt32 frameIndex)
		{
			Module1.ovrHmd_ResetFrameTiming(deviceHandle, frameIndex);
		}

		public unsafe string GetLatencyTestResult()
		{
			return new string(Module1.ovrHmd_GetLatencyTestResult(deviceHandle));
		}

		public unsafe Boolean DismissHSWDisplay()
		{
			return Module1.ovrHmd_DismissHSWDisplay(deviceHandle) != 0;
		}
		#region IDisposable Members

		public void Dispose()
		{
			Dispose(true);
			// The native handle is already released, so the finalizer is skipped.
			GC.SuppressFinalize(this);
		}

		#endregion
	}
}
