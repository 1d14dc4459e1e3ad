using System;
using System.Collections;
using System.Runtime.CompilerServices;

namespace CrtImplementationDetails
{
	using System; 
	using System.Collections; 
	using System.Security;
	using System.Security.Permissions;
	using System.Runtime.CompilerServices;
	using System.Runtime.ConstrainedExecution;
	using System.Runtime.Serialization;
	using System.Threading;

	/// <summary>
	/// Stack of handlers run when the domain unloads or the process exits. Enumerating a Stack
	/// yields the most recently pushed item first, so handlers run in reverse order of
	/// registration.
	/// </summary>
	internal class ModuleUninitializer : Stack
	{
		/// <summary>
		/// Guards the stack for both registration and the unload pass. It is created in the static
		/// constructor before the singleton, so it exists before any AddHandler call.
		/// </summary>
		private static object @lock;

		internal static ModuleUninitializer _ModuleUninitializer;

		[SecuritySafeCritical]
		internal void AddHandler(EventHandler handler)
		{
			bool flag = false;
			// Marks the following try so its finally is prepared ahead of time and the lock is
			// released even under resource pressure.
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
				RuntimeHelpers.PrepareConstrainedRegions();
				// flag becomes true only once the lock is actually taken, so the finally block
				// never exits a monitor it does not hold.
				Monitor.Enter(@lock, ref flag);
				// Prepares the handler's code now, so invoking it during unload does not need to
				// compile it then.
				RuntimeHelpers.PrepareDelegate(handler);
				base.Push(handler);
			}
			finally
			{
				if (flag)
				{
					Monitor.Exit(@lock);
				}
			}
		}

		[SecurityCritical]
		static ModuleUninitializer()
		{
			ModuleUninitializer.@lock = new object();
			ModuleUninitializer._ModuleUninitializer = new ModuleUninitializer();
		}

		[SecuritySafeCritical]
		private ModuleUninitializer()
		{
			EventHandler value = new EventHandler(this.SingletonDomainUnload);
			// The same delegate is subscribed to both events, so the handlers run whether the
			// domain is unloaded or the process exits.
			AppDomain.CurrentDomain.DomainUnload += value;
			AppDomain.CurrentDomain.ProcessExit += value;
		}

		[SecurityCritical, PrePrepareMethod]
		private void SingletonDomainUnload(object source, EventArgs arguments)
		{
			bool flag = false;
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
				RuntimeHelpers.PrepareConstrainedRegions();
				// The lock stays held while the handlers run. A handler must not call AddHandler,
				// because pushing during enumeration makes MoveNext throw.
				Monitor.Enter(@lock, ref flag);
				IEnumerator enumerator = base.GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						((EventHandler)enumerator.Current)(source, arguments);
					}
				}
				finally
				{
					// IDisposable is checked because the non-generic IEnumerator does not have to
					// implement it.
					IDisposable disposable = enumerator as IDisposable;
					if (disposable != null)
					{
						disposable.Dispose();
					}
				}
			}
			finally
			{
				if (flag)
				{
					Monitor.Exit(@lock);
				}
			}
		}
	}

	[Serializable]
	internal class OpenMPWithMultipleAppdomainsException : Exception
	{
		/// <summary>
		/// A [Serializable] exception needs this constructor so it can be rebuilt when
		/// deserialized.
		/// </summary>
		protected OpenMPWithMultipleAppdomainsException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		public OpenMPWithMultipleAppdomainsException()
		{
		}
	}
}
namespace OculusSharp.CAPI {
	/// <summary>
	/// Field order must match the native struct. In a 32-bit process the four pointers (16 bytes)
	/// plus four pads (16 bytes) fill the 32 bytes of PlatformData0..7 in RenderAPIConfig.
	/// </summary>
	public struct D3D11ConfigData {
		public RenderAPIConfigHeader Header;
		public IntPtr pDevice;
		public IntPtr pDeviceContext;
		public IntPtr pBackBufferRT;
		public IntPtr pSwapChain;
		public UInt32 _pad1;
		public UInt32 _pad2;
		public UInt32 _pad3;
		public UInt32 _pad4;
	}
	/// <summary>
	/// In a 32-bit process the two pointers (8 bytes) plus six pads (24 bytes) fill the 32 bytes of
	/// PlatformData0..7 in Texture.
	/// </summary>
	public struct D3D11TextureData {
		public TextureHeader Header;
		public IntPtr pTexture;
		public IntPtr pSRView;
		public UInt32 _pad1;
		public UInt32 _pad2;
		public UInt32 _pad3;
		public UInt32 _pad4;
		public UInt32 _pad5;
		public UInt32 _pad6;
	}
	/// <summary>
	/// Bit values must match the native library, and members are combined with bitwise OR.
	/// </summary>
	[Flags]
	public enum DistortionCap {
		DistortionCap_Chromatic = 0x01, /// Enable chromatic aberration correction, reduces eye strain.
		DistortionCap_TimeWarp = 0x02, /// Enables timewarp, reduces motion artifacts.
		DistortionCap_Vignette = 0x08, /// Enables vignetting around the edges of view, further reducing eye strain.
		DistortionCap_NoRestore = 0x10, /// Disables saving and restoring the graphics state when applying distortion.
		DistortionCap_FlipInput = 0x20, /// Indicates that the application renders the eye images upside-down and that Oculus SDK should flip them as it reads. This little bit of magic can be very helpful when using certain rendering engines.
		DistortionCap_SRGB = 0x40, /// Indicates the the incoming textures are sRGB gamma and that Oculus SDK should perform an sRGB->linear conversion on them when reading before rendering them to the screen.
		DistortionCap_Overdrive = 0x80, /// Enable LCD overdrive/dynamic black level for low-persistence mode; based on Hmd Caps
		DistortionCap_ProfileNoTimewarpSpinWaits = 0x10000, /// Preserve legacy rendering behavior,
	}
	public struct DistortionVertex {
		public Vector2f ScreenPosNDC; /// [-1,+1],[-1,+1] over the entire framebuffer.
		public float TimeWarpFactor; /// Lerp factor between time-warp matrices. Can be encoded in Pos.z.
		public float VignetteFactor; /// Vignette fade factor. Can be encoded in Pos.w.
		public Vector2f TanEyeAnglesR; /// The tangents of the horizontal and vertical eye angles for the red channel.
		public Vector2f TanEyeAnglesG; /// The tangents of the horizontal and vertical eye angles for the green channel.
		public Vector2f TanEyeAnglesB; /// The tangents of the horizontal and vertical eye angles for the blue channel.
	}
	public struct EyeRenderDesc {
		public EyeType Eye;
		public FovPort Fov;
		public Recti DistortedViewport;
		public Vector2f PixelsPerTanAngleAtCenter;
		public Vector3f ViewAdjust;
	}

	public enum EyeType {
		Eye_Left = 0,
		Eye_Right = 1,
		/// <summary>
		/// Not an eye: the number of eyes, used to size per-eye arrays.
		/// </summary>
		Eye_Count = 2,
	}
	public struct FovPort {
		/// The tangent of the angle between the viewing vector and the top edge of the field of view.
		public float UpTan;

		/// The tangent of the angle between the viewing vector and the bottom edge of the field of view.
		public float DownTan;

		/// The tangent of the angle between the viewing vector and the left edge of the field of view.
		public float LeftTan;

		public float RightTan; /// The tangent of the angle between the viewing vector and the right edge of the field of view.
	}
	public struct FrameTiming {
		public float DeltaSeconds;
		public double ThisFrameSeconds;
		public double TimewarpPointSeconds;
		public double NextFrameSeconds;
		public double ScanoutMidpointSeconds;
		public double EyeScanoutSeconds1;
		public double EyeScanoutSeconds2;
	}
	public struct HSWDisplayState {
		/// If true, then the warning should be currently visible.
		public bool Displayed;

		/// The time at which the display was made visible.
		public double StartTime;

		public double DismissibleTime; /// The time at which the display will become dismissible.
	}
	/// <summary>
	/// Writable_Mask 0x33F0 is 0x2000|0x1000|0x0200|0x0100|0x0080|0x0040|0x0020|0x0010. It leaves
	/// out the read-only low bits 0x000F. Service_Mask 0x23F0 is the same set without NoVSync
	/// (0x1000).
	/// </summary>
	[Flags]
	public enum HmdCap {
		/// (read only) The HMD is plugged in and detected by the system. Though usually the HMD will also be "available", unless it is already owned.
		HmdCap_Present = 0x0001,

		/// (read only) The HMD is plugged in and detected by the system, and is not owned by another application.
		HmdCap_Available = 0x0002,

		/// (read only) Set to 'true' if the application captured ownership of the HMD (i.e.)
		HmdCap_Captured = 0x0004,

		/// (read only) Means the display driver has been successfully extended into this mode 
		/// so we can read data from it, but not used to actually draw without going nativehmd.
		HmdCap_ExtendDesktop = 0x0008,

		/// (read only) Disables mirroring of HMD output to the window. This may improve 
		/// rendering performance slightly (only if 'ExtendDesktop' is off).
		HmdCap_NoMirrorToWindow = 0x2000,

		/// Turns off HMD screen and output (only if 'ExtendDesktop' is off).
		HmdCap_DisplayOff = 0x0040,

		/// HMD supports low persistence mode.
		HmdCap_LowPersistence = 0x0080,

		/// Adjust prediction dynamically based on internally measured latency.
		HmdCap_DynamicPrediction = 0x0200,

		/// (read only) Defaults for HMD. Disable VSync. 
		/// Note: with VSync off, using Direct3D 11 swap chain buffers greater than two will result in a performance penalty.
		HmdCap_NoVSync = 0x1000,

		/// These bits can be modified by SetCaps.
		HmdCap_Writable_Mask = 0x33F0,

		/// (read only) These flags are intended for use with the new driver display mode.
		HmdCap_Service_Mask = 0x23F0,
	}
	/// <summary>
	/// Values are not consecutive because they must equal the native type codes.
	/// </summary>
	public enum HmdType {
		Hmd_None = 0,
		Hmd_DK1 = 3,
		Hmd_DKHD = 4,
		Hmd_DK2 = 6,
		Hmd_Other = 7,
	}
	public struct PoseStatef {
		public Posef Pose; /// Position and orientation
		public Vector3f AngularVelocity; /// Angular velocity in radians per second
		public Vector3f LinearVelocity; /// Velocity in meters per second
		public Vector3f AngularAcceleration; /// Angular acceleration in radians per second per second
		public Vector3f LinearAcceleration; /// Acceleration in meters per second per second
		public double TimeInSeconds; /// Absolute time of this state sample.
	}
	public struct Posef {
		public Quatf Orientation;
		public Vector3f Position;
	}
	public struct Quatf {
		public float x;
		public float y;
		public float z;
		public float w;
	}
	public struct Recti {
		public Vector2i Pos;
		public Sizei Size;
	}
	public struct RenderAPIConfig {
		public RenderAPIConfigHeader Header;
		public UInt32 PlatformData0;
		public UInt32 PlatformData1;
		public UInt32 PlatformData2;
		public UInt32 PlatformData3;
		public UInt32 PlatformData4;
		public UInt32 PlatformData5;
		public UInt32 PlatformData6;
		public UInt32 PlatformData7;
	}
	public struct RenderAPIConfigHeader {
		public RenderAPIType API;
		public Sizei RTSize;
		public Int32 Multisample;
	}
	public enum RenderAPIType {
		RenderAPI_None = 0,
		RenderAPI_OpenGL = 1,
		RenderAPI_Android_GLES = 2, /// May include extra native platform interface
		RenderAPI_D3D9 = 3, /// Deprecated and not supported as of SDK 0.4
		RenderAPI_D3D10 = 4, /// Deprecated and not supported as of SDK 0.4
		RenderAPI_D3D11 = 5,
		RenderAPI_Count = 6,
	}
	public struct SensorData {
		public Vector3f Accelerometer; /// Acceleration reading in m/s^2 (if present)
		public Vector3f Gyro; /// Rotation rate in rad/s (if present)
		public Vector3f Magnetometer; /// potentially magnetic field in Tesla (if present)
		public float Temperature; /// Temperature in degrees Celsius
		public float TimeInSeconds;
	}
	public struct Sizei {
		public Int32 w;
		public Int32 h;
	}
	/// <summary>
	/// Not marked [Flags], yet each value is a single bit tested against TrackingState.StatusFlags,
	/// e.g. (StatusFlags &amp; 0x0002) != 0 for position tracking.
	/// </summary>
	public enum Status {
		Status_OrientationTracked = 0x0001, /// Orientation is currently tracked. Always there
		Status_PositionTracked = 0x0002, /// Positional tracking is currently tracked.
		Status_CameraPoseTracked = 0x0004, /// The optional camera is currently tracked.
		Status_PositionConnected = 0x0020, /// Position tracking hardware is connected.
		Status_HmdConnected = 0x0080, /// HMD Display is available and connected.
	}
	public struct Texture {
		public TextureHeader Header;
		public UInt32 PlatformData0;
		public UInt32 PlatformData1;
		public UInt32 PlatformData2;
		public UInt32 PlatformData3;
		public UInt32 PlatformData4;
		public UInt32 PlatformData5;
		public UInt32 PlatformData6;
		public UInt32 PlatformData7;
	}
	public struct TextureHeader {
		public RenderAPIType API;
		public Sizei TextureSize;
		public Recti RenderViewport; /// Pixel viewport in texture that holds eye image.
	}
	/// <summary>
	/// Values start at 0x0010 and must equal the native bits passed through ConfigureTracking.
	/// </summary>
	[Flags]
	public enum TrackingCap {
		TrackingCap_Orientation = 0x0010,
		TrackingCap_MagYawCorrection = 0x0020,
		TrackingCap_Position = 0x0040,
		TrackingCap_Idle = 0x0100,
	}
	public struct TrackingState {
		public PoseStatef HeadPose;
		public Posef CameraPose;
		public Posef LeveledCameraPose;
		public SensorData RawSensorData;
		public UInt32 StatusFlags;
	}
	public struct Vector2f {
		public float x;
		public float y;
	}
	public struct Vector2i {
		public Int32 x;
		public Int32 y;
	}
	public struct Vector3f {
		public float x;
		public float y;
		public float z;
	}

}
