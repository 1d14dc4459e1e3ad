// Stand-in for the native side of the OculusSharp C++/CLI module: the Oculus SDK 0.4 library (LibOVR) and the
// C runtime. Neither the SDK nor a Rift can be had here, so it simulates one debug Rift DK2 and no plugged-in HMD.
// The environment variable OVR_POSE sets the simulated head pose as "qx qy qz qw px py pz".
using System;
using System.Diagnostics;
using System.Globalization;
using System.Numerics;
using System.Runtime.InteropServices;
using System.Threading;
using OculusSharp.CAPI;

/// <summary>
/// The native HMD type; the stand-in creates a DK2 for any.
/// </summary>
internal enum ovrHmdType
{
}

/// <summary>
/// The native description of an HMD, with the state that the simulated device keeps.
/// </summary>
internal unsafe struct ovrHmdDesc_
{
	public FovPort DefaultEyeFov1;
	public FovPort DefaultEyeFov2;
	public Sizei Resolution;
	public float InterpupillaryDistance;
	public uint EnabledCaps;
	public uint TrackingCaps;
	public Posef Origin;
	public uint FrameIndex;
	public bool HSWDisplayed;
	public sbyte* LastError;
}

/// <summary>
/// The module's native functions: the LibOVR C API and the C runtime's free.
/// </summary>
internal static unsafe class Module1
{
	const uint DK2TrackingCaps = (uint)(TrackingCap.TrackingCap_Orientation | TrackingCap.TrackingCap_MagYawCorrection | TrackingCap.TrackingCap_Position);

	static sbyte* lastError;

	static readonly sbyte* versionString = NewString("LibOVR stand-in 0.4 (simulated debug DK2)");

	static sbyte* NewString(string text)
	{
		return (sbyte*)Marshal.StringToHGlobalAnsi(text);
	}

	static void SetError(ref sbyte* error, string text)
	{
		free(error);
		error = NewString(text);
	}

	internal static byte ovr_Initialize()
	{
		// Always 1 here. The real LibOVR can report that initialization failed.
		return 1;
	}

	/// <summary>
	/// Empty here. The real LibOVR releases its resources.
	/// </summary>
	internal static void ovr_Shutdown()
	{
	}

	internal static double ovr_GetTimeInSeconds()
	{
		return Stopwatch.GetTimestamp() / (double)Stopwatch.Frequency;
	}

	/// <summary>
	/// Waits until the absolute time and answers the seconds waited.
	/// </summary>
	internal static double ovr_WaitTillTime(double absTime)
	{
		double start = ovr_GetTimeInSeconds();
		while (ovr_GetTimeInSeconds() < absTime)
		{
			Thread.Sleep(1);
		}
		return ovr_GetTimeInSeconds() - start;
	}

	internal static sbyte* ovr_GetVersionString()
	{
		return versionString;
	}

	internal static int ovrHmd_Detect()
	{
		// Always 0 here. The real LibOVR counts the plugged-in HMDs.
		return 0;
	}

	/// <summary>
	/// Always fails here and leaves the error in the global lastError. Real LibOVR opens the HMD at
	/// that index when one is present.
	/// </summary>
	internal static ovrHmdDesc_* ovrHmd_Create(int index)
	{
		SetError(ref lastError, "No HMD at index " + index);
		return null;
	}

	internal static ovrHmdDesc_* ovrHmd_CreateDebug(ovrHmdType type)
	{
		ovrHmdDesc_* hmd = (ovrHmdDesc_*)Marshal.AllocHGlobal(sizeof(ovrHmdDesc_));
		*hmd = new ovrHmdDesc_
		{
			DefaultEyeFov1 = new FovPort { UpTan = 1.33f, DownTan = 1.33f, LeftTan = 1.06f, RightTan = 0.94f },
			DefaultEyeFov2 = new FovPort { UpTan = 1.33f, DownTan = 1.33f, LeftTan = 0.94f, RightTan = 1.06f },
			Resolution = new Sizei { w = 1920, h = 1080 },
			InterpupillaryDistance = 0.064f,
			Origin = new Posef { Orientation = new Quatf { w = 1 } },
			HSWDisplayed = true,
		};
		return hmd;
	}

	internal static void ovrHmd_Destroy(ovrHmdDesc_* hmd)
	{
		if (hmd != null)
		{
			free(hmd->LastError);
			free(hmd);
		}
	}

	internal static sbyte* ovrHmd_GetLastError(ovrHmdDesc_* hmd)
	{
		return hmd == null ? lastError : hmd->LastError;
	}

	internal static uint ovrHmd_GetEnabledCaps(ovrHmdDesc_* hmd)
	{
		return hmd == null ? 0 : hmd->EnabledCaps;
	}

	internal static void ovrHmd_SetEnabledCaps(ovrHmdDesc_* hmd, uint hmdCaps)
	{
		if (hmd != null)
		{
			hmd->EnabledCaps = hmdCaps & (uint)HmdCap.HmdCap_Writable_Mask;
		}
	}

	internal static byte ovrHmd_ConfigureTracking(ovrHmdDesc_* hmd, uint supportedTrackingCaps, uint requiredTrackingCaps)
	{
		if (hmd == null)
		{
			return 0;
		}
		hmd->TrackingCaps = supportedTrackingCaps;
		if ((requiredTrackingCaps & ~DK2TrackingCaps) != 0)
		{
			SetError(ref hmd->LastError, "The DK2 does not have the required tracking caps " + (TrackingCap)requiredTrackingCaps);
			return 0;
		}
		return 1;
	}

	/// <summary>
	/// The head pose that OVR_POSE sets; unset, identity orientation at the origin.
	/// </summary>
	static Posef ReadPose()
	{
		string text = Environment.GetEnvironmentVariable("OVR_POSE");
		if (text == null)
		{
			return new Posef { Orientation = new Quatf { w = 1 } };
		}
		float[] v = Array.ConvertAll(text.Split(' ', StringSplitOptions.RemoveEmptyEntries), s => float.Parse(s, CultureInfo.InvariantCulture));
		return new Posef { Orientation = new Quatf { x = v[0], y = v[1], z = v[2], w = v[3] }, Position = new Vector3f { x = v[4], y = v[5], z = v[6] } };
	}

	internal static Posef ovrHmd_GetEyePose(ovrHmdDesc_* hmd, EyeType eye)
	{
		if (hmd == null)
		{
			return default(Posef);
		}
		Posef origin = hmd->Origin, pose = ReadPose();
		Quaternion inverse = Quaternion.Conjugate(new Quaternion(origin.Orientation.x, origin.Orientation.y, origin.Orientation.z, origin.Orientation.w));
		Quaternion q = inverse * new Quaternion(pose.Orientation.x, pose.Orientation.y, pose.Orientation.z, pose.Orientation.w);
		Vector3 p = Vector3.Transform(new Vector3(pose.Position.x - origin.Position.x, pose.Position.y - origin.Position.y, pose.Position.z - origin.Position.z), inverse);
		return new Posef { Orientation = new Quatf { x = q.X, y = q.Y, z = q.Z, w = q.W }, Position = new Vector3f { x = p.X, y = p.Y, z = p.Z } };
	}

	internal static void ovrHmd_RecenterPose(ovrHmdDesc_* hmd)
	{
		if (hmd != null)
		{
			hmd->Origin = ReadPose();
		}
	}

	internal static EyeRenderDesc ovrHmd_GetRenderDesc(ovrHmdDesc_* hmd, EyeType eyeType, FovPort fov)
	{
		if (hmd == null)
		{
			return default(EyeRenderDesc);
		}
		bool left = eyeType == EyeType.Eye_Left;
		int width = hmd->Resolution.w / 2;
		return new EyeRenderDesc
		{
			Eye = eyeType,
			Fov = fov,
			DistortedViewport = new Recti { Pos = new Vector2i { x = left ? 0 : width }, Size = new Sizei { w = width, h = hmd->Resolution.h } },
			ViewAdjust = new Vector3f { x = (left ? 0.5f : -0.5f) * hmd->InterpupillaryDistance },
		};
	}

	internal static void ovrHmd_ResetFrameTiming(ovrHmdDesc_* hmd, uint frameIndex)
	{
		if (hmd != null)
		{
			hmd->FrameIndex = frameIndex;
		}
	}

	internal static void ovrHmd_EndFrameTiming(ovrHmdDesc_* hmd)
	{
		if (hmd != null)
		{
			hmd->FrameIndex++;
		}
	}

	/// <summary>
	/// No latency tester is attached.
	/// </summary>
	internal static sbyte* ovrHmd_GetLatencyTestResult(ovrHmdDesc_* hmd)
	{
		return null;
	}

	/// <summary>
	/// Hides the health-and-safety warning; true only while it shows.
	/// </summary>
	internal static byte ovrHmd_DismissHSWDisplay(ovrHmdDesc_* hmd)
	{
		if (hmd == null || !hmd->HSWDisplayed)
		{
			return 0;
		}
		hmd->HSWDisplayed = false;
		return 1;
	}

	/// <summary>
	/// Frees native memory; null is a no-op.
	/// </summary>
	internal static void free(void* memory)
	{
		Marshal.FreeHGlobal((IntPtr)memory);
	}
}
