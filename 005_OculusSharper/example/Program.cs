/*
 * Calls the Hmd wrapper as an application would and prints each result. Initialize comes first,
 * and an Hmd is opened only after DetectHmd. Tracking is configured before eye poses are read.
 * Dispose is called before Shutdown.
 */
using System;
using OculusSharp.CAPI;

namespace OculusSharp.Example
{
	/// <summary>
	/// Runs the Hmd API in order, as an application would, and prints what each call returns.
	/// </summary>
	static class Program
	{
		static string Show(Posef pose)
		{
			Quatf q = pose.Orientation;
			Vector3f p = pose.Position;
			// Invariant formatting keeps a point as the decimal separator in any culture.
			return FormattableString.Invariant($"orientation ({q.x}, {q.y}, {q.z}, {q.w}), position ({p.x}, {p.y}, {p.z})");
		}

		static void Main()
		{
			Console.WriteLine("Initialize: " + Hmd.Initialize());
			int detected = Hmd.DetectHmd();
			Console.WriteLine("DetectHmd: " + detected);
			// If DetectHmd counts at least one device, device index 0 is opened; with zero, a DK2
			// is created by type instead.
			Hmd hmd = detected > 0 ? new Hmd(0) : new Hmd(HmdType.Hmd_DK2);
			Console.WriteLine("Version: " + hmd.GetVersionString());
			Console.WriteLine(FormattableString.Invariant($"Time: {Hmd.GetTimeInSeconds()} s"));

			// Both eyes' render descriptions below get this left-eye FOV.
			FovPort fov = hmd.GetDesc().DefaultEyeFov1;
			Console.WriteLine(FormattableString.Invariant($"Left eye default FOV: up {fov.UpTan}, down {fov.DownTan}, left {fov.LeftTan}, right {fov.RightTan}"));
			Console.WriteLine("ConfigureTracking: " + hmd.ConfigureTracking(TrackingCap.TrackingCap_Orientation | TrackingCap.TrackingCap_MagYawCorrection | TrackingCap.TrackingCap_Position, TrackingCap.TrackingCap_Orientation));
			foreach (EyeType eye in new[] { EyeType.Eye_Left, EyeType.Eye_Right })
			{
				Vector3f viewAdjust = hmd.GetRenderDesc(eye, fov).ViewAdjust;
				Console.WriteLine(FormattableString.Invariant($"{eye}: {Show(hmd.GetEyePose(eye))}, ViewAdjust ({viewAdjust.x}, {viewAdjust.y}, {viewAdjust.z})"));
			}

			hmd.SetEnabledCaps(HmdCap.HmdCap_LowPersistence | HmdCap.HmdCap_DynamicPrediction | HmdCap.HmdCap_Present);
			Console.WriteLine("Enabled caps: " + hmd.GetEnabledCaps());
			hmd.RecenterPose();
			Console.WriteLine("After RecenterPose: " + Show(hmd.GetEyePose(EyeType.Eye_Left)));
			// The second call shows what dismissing returns once the display is already dismissed.
			Console.WriteLine("DismissHSWDisplay: " + hmd.DismissHSWDisplay() + ", again: " + hmd.DismissHSWDisplay());
			Console.WriteLine("Latency test result: \"" + hmd.GetLatencyTestResult() + "\"");
			Console.WriteLine("Last error: \"" + hmd.GetLastError() + "\"");

			// The target time is 0.1 s past the current time; the wait is shown to three decimals.
			Console.WriteLine(FormattableString.Invariant($"WaitTillTime(now + 0.1 s) waited {Hmd.WaitTillTime(Hmd.GetTimeInSeconds() + 0.1):0.000} s"));
			hmd.ResetFrameTiming(0);
			hmd.EndFrameTiming();
			hmd.Dispose();
			Hmd.Shutdown();
			Console.WriteLine("Disposed and shut down");
		}
	}
}
