using System;
using OculusSharp.CAPI;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The rules that OculusSharp's Hmd jobs rest on.
	/// </summary>
	public class HmdTests
	{
		[Fact]
		public void DebugDK2DescribesItsLeftEyeAndRendersEachEyeApart()
		{
			using Hmd hmd = new Hmd(HmdType.Hmd_DK2);
			FovPort fov = hmd.GetDesc().DefaultEyeFov1;
			Assert.Equal((1.33f, 1.33f, 1.06f, 0.94f), (fov.UpTan, fov.DownTan, fov.LeftTan, fov.RightTan));

			EyeRenderDesc left = hmd.GetRenderDesc(EyeType.Eye_Left, fov);
			EyeRenderDesc right = hmd.GetRenderDesc(EyeType.Eye_Right, fov);
			// The 1920-pixel width splits into two 960-pixel halves, and the left half starts at x
			// = 0. The eye offset is 0.5 × 0.064 = 0.032 for the left eye and −0.032 for the
			// right.
			Assert.Equal((EyeType.Eye_Left, 0.032f, 0), (left.Eye, left.ViewAdjust.x, left.DistortedViewport.Pos.x));
			Assert.Equal((EyeType.Eye_Right, -0.032f, 960), (right.Eye, right.ViewAdjust.x, right.DistortedViewport.Pos.x));
		}

		[Fact]
		public void EyePoseFollowsOVR_POSEAndRecenterPoseMakesItRelative()
		{
			using Hmd hmd = new Hmd(HmdType.Hmd_DK2);
			// The origin starts at identity, so this first pose comes back unchanged.
			Environment.SetEnvironmentVariable("OVR_POSE", "0 0.7071068 0 0.7071068 1 2 3");  // turned 90 degrees about y
			Posef pose = hmd.GetEyePose(EyeType.Eye_Left);
			Assert.Equal((0.7071068f, 0.7071068f, 1f, 3f), (pose.Orientation.y, pose.Orientation.w, pose.Position.x, pose.Position.z));

			hmd.RecenterPose();
			Environment.SetEnvironmentVariable("OVR_POSE", "0 0.7071068 0 0.7071068 2 2 3");  // then 1 m along x, the head's z
			pose = hmd.GetEyePose(EyeType.Eye_Left);
			// The expected values are worked out as follows. RecenterPose stores the first pose as
			// the origin, so the offset is (2,2,3) − (1,2,3) = (1,0,0). Rotating that offset by
			// the origin's inverse, −90° about y, gives (0,0,1). The orientation becomes identity,
			// with w = 1. Five digits allow for 0.7071068 not being exact.
			Assert.Equal(1, pose.Orientation.w, 5);
			Assert.Equal(0, pose.Position.x, 5);
			Assert.Equal(1, pose.Position.z, 5);
		}

		[Fact]
		public void SetEnabledCapsKeepsOnlyTheWritableBits()
		{
			using Hmd hmd = new Hmd(HmdType.Hmd_DK2);
			// HmdCap_Present lies outside the writable mask, so the setter drops it.
			hmd.SetEnabledCaps(HmdCap.HmdCap_LowPersistence | HmdCap.HmdCap_DynamicPrediction | HmdCap.HmdCap_Present);
			Assert.Equal(HmdCap.HmdCap_LowPersistence | HmdCap.HmdCap_DynamicPrediction, hmd.GetEnabledCaps());
		}

		[Fact]
		public void FailuresLeaveAnErrorForGetLastError()
		{
			using (Hmd missing = new Hmd(0))
			{
				// A failed open leaves its message where GetLastError can still read it.
				Assert.Equal("No HMD at index 0", missing.GetLastError());
			}
			using Hmd hmd = new Hmd(HmdType.Hmd_DK2);
			Assert.True(hmd.ConfigureTracking(TrackingCap.TrackingCap_Orientation | TrackingCap.TrackingCap_Position, TrackingCap.TrackingCap_Orientation));
			Assert.Equal("", hmd.GetLastError());
			// Idle is not among the DK2's tracking caps, so the call fails and names the required
			// caps.
			Assert.False(hmd.ConfigureTracking(TrackingCap.TrackingCap_Orientation, TrackingCap.TrackingCap_Orientation | TrackingCap.TrackingCap_Idle));
			Assert.Contains("TrackingCap_Idle", hmd.GetLastError());
		}

		[Fact]
		public void DismissHSWDisplayAnswersTrueOnceThenFalse()
		{
			using Hmd hmd = new Hmd(HmdType.Hmd_DK2);
			// The warning starts out shown, and the first dismissal clears it.
			Assert.True(hmd.DismissHSWDisplay());
			Assert.False(hmd.DismissHSWDisplay());
		}
	}
}
