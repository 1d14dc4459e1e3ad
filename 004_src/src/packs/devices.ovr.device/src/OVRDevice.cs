/*
 * Wraps an Oculus CAPI headset for a vvvv node. init starts the runtime, opens the first detected
 * headset or a simulated DK2, enables tracking and derives a vertical field of view and an aspect
 * ratio from the default eye field of view. update caches the left eye pose, which GetOrientation
 * and getPos then read, so it must run between init and those getters. clear disposes the headset
 * and shuts the runtime down.
 */
using System;
using OculusSharp.CAPI;

namespace VVVV.Nodes
{
	class OVRDevice
	{
		Hmd hmd;
		HmdDesc hmdDesc;

		float aspectRatio = 0.0f;
		float verticalFOV = 0.0f;

		bool initialized;

		/// <summary>
		/// Filled only by update; before the first update it holds a default pose.
		/// </summary>
		private Posef trackerData;
		
		public void init()
		{
			initialized = Hmd.Initialize();

			if (Hmd.DetectHmd() > 0)
			{
				this.hmd = new Hmd(0);
			}
			else
			{
				// If no Rift is plugged in, we create a simulated one for debugging.
                this.hmd = new Hmd(HmdType.Hmd_DK2);
			}

			// The first mask lists the tracking features to use; only orientation is passed as
			// required.
			this.hmd.ConfigureTracking(TrackingCap.TrackingCap_Orientation | TrackingCap.TrackingCap_MagYawCorrection | TrackingCap.TrackingCap_Position | TrackingCap.TrackingCap_Idle, TrackingCap.TrackingCap_Orientation);

			DistortionMesh mesh = new DistortionMesh();

			this.hmdDesc = this.hmd.GetDesc();
			var fov = this.hmdDesc.DefaultEyeFov1;
			// Each tangent is the tangent of a half-angle from the view axis, and the larger side
			// is taken so the frustum covers both.
			var horizontalTangent = Math.Max(fov.LeftTan, fov.RightTan);
			var verticalTangent = Math.Max(fov.UpTan, fov.DownTan);
			// Half-angle in radians, e.g. a tangent of 1.0 gives atan(1) ≈ 0.785 (45°).
			this.verticalFOV = (float)Math.Atan(verticalTangent);
			// A zero vertical tangent leaves the aspect ratio at 0; otherwise e.g. 1.2 / 1.0 gives
			// 1.2.
			if (verticalTangent != 0.0)
				this.aspectRatio = horizontalTangent / verticalTangent;
		}

		public void update()
		{
			// The left eye pose serves as the head pose for both getters.
			this.trackerData = this.hmd.GetEyePose(EyeType.Eye_Left);
		}

		public Quatf GetOrientation()
		{
			return this.trackerData.Orientation;
		}

		public Vector3f getPos()
		{
			return this.trackerData.Position;
		}

		public float getPupillaryDistance()
		{
			// Returns the horizontal view offset of the left eye for the default field of view.
			return hmd.GetRenderDesc(EyeType.Eye_Left, hmdDesc.DefaultEyeFov1).ViewAdjust.x;
		}

		public void clear()
		{
			this.hmd.Dispose();
			Hmd.Shutdown();
		}

		public override string ToString()
		{
			return hmd.ToString();
		}

		public float getAspectRatio()
		{
			return this.aspectRatio;
		}

		public float getVerticalFOV()
		{
			return this.verticalFOV;
		}

	    public bool IsHMDPresent()
	    {
	        return (Hmd.DetectHmd() > 0);
	    }

	    public string getLastError()
	    {
	        return this.hmd.GetLastError();
	    }
	}
}
