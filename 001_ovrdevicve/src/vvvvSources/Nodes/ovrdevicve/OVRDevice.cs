using System;
using OculusSharp; //using OVR Sharp wrapper
using OculusSharp.CAPI;
using VVVV.Utils.VMath;

namespace VVVV.Nodes
{
	/// <summary>
	/// HMD Tracker
	/// </summary>
	class OVRDevice
	{
		private Hmd hmd;
		private HmdDesc hmdDesc;

		private bool initialized;
		private float aspectRatio;
		private float verticalFOV;

		private Posef trackerData;	//store sensore data

		public void init()
		{
			initialized = Hmd.Initialize();

			// With no headset detected, a device is still created from the DK2 type so later calls
			// have an hmd.
			if (Hmd.DetectHmd() > 0)
			{
				hmd = new Hmd(0);
			}
			else {
				hmd = new Hmd(HmdType.Hmd_DK2);
			}
			
			// The first set lists what tracking may use and the second what it requires; only
			// orientation is required.
			hmd.ConfigureTracking(TrackingCap.TrackingCap_Orientation | TrackingCap.TrackingCap_MagYawCorrection | TrackingCap.TrackingCap_Position | TrackingCap.TrackingCap_Idle, TrackingCap.TrackingCap_Orientation);
			
			//get HMD distortion mesh 
			DistortionMesh distMesh = new DistortionMesh();

			//get hmd description and values
			hmdDesc = hmd.GetDesc();

			//aspect ratio
			FovPort fov = hmdDesc.DefaultEyeFov1; //use the first eye fov 
			float horizontalTangent = Math.Max(fov.LeftTan, fov.RightTan);
			float verticalTangent = Math.Max(fov.UpTan, fov.DownTan);
			// This is the half-angle in radians of the larger tangent, so a tangent of 1.0 gives
			// about 0.785.
			verticalFOV = (float)Math.Atan(verticalTangent);

			// if  values are correct eyesize width / height
			if (verticalTangent != 0)
			{
				aspectRatio = horizontalTangent / verticalTangent;
			}

		}
		
		//get sensor data
		/// <summary>
		/// Update tracker data
		/// </summary>
		public void update()
		{
			// Only the left eye's pose feeds orientation and position.
			trackerData = hmd.GetEyePose(EyeType.Eye_Left);
		}

		/// <summary>
		/// tracker quaternion
		/// </summary>
		public Quatf GetOrientation()
		{
			return trackerData.Orientation;
		}
		/// <summary>
		/// position vector
		/// </summary>
		public Vector3f getPos()
		{
			return trackerData.Position;
		}

		//get pupillary distance
		public float getPupillaryDistance()
		{
			return hmd.GetRenderDesc(EyeType.Eye_Left, hmdDesc.DefaultEyeFov1).ViewAdjust.x;
		}

	

		//close device
		public void clear()
		{
			// The hmd is released before the library shuts down.
			hmd.Dispose();
			Hmd.Shutdown();
		}
		public override string ToString()
		{
			return hmd.ToString();
		}
		public float getAspectRatio()
		{
			return aspectRatio;
		}
	
		public float getVerticalFOV()
		{
			return verticalFOV;
		}
		public bool IsHMDPresent()
		{
			return Hmd.DetectHmd() > 0 ? true : false;
		}

		public string getLastError()
		{
			return hmd.GetLastError();
		}


		
	}
}
