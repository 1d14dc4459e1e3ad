/*
 * A vvvv plugin node that doubles each input slice into Output and, once an Init bang creates a
 * Device, publishes head tracking each frame. Device starts the Oculus runtime, opens the first
 * detected headset or otherwise a DK2-type one, and configures orientation, yaw-correction and
 * position tracking. After that, every Evaluate reads the left-eye pose for single-slice
 * Orientation and Position outputs. A GetTimeTrigger bang logs the current orientation.
 */
using System;
using System.ComponentModel.Composition;

using VVVV.PluginInterfaces.V1;
using VVVV.PluginInterfaces.V2;
using VVVV.Core.Logging;
using VVVV.Utils.VMath;
using OculusSharp;
using OculusSharp.CAPI;

namespace VVVV.Nodes
{
	#region PluginInfo
	[PluginInfo(Name = "OVRDevice", Category = "Value", Version = "1", Help = "Basic template with one value in/out", Tags = "")]
	#endregion PluginInfo
	public class C1ValueOVRDeviceNode : IPluginEvaluate
	{
		#region fields & pins
		[Input("Input", DefaultValue = 1.0)]
		public ISpread<double> FInput;

		[Output("Orientation")]
		ISpread<Vector4D> vector;

        [Output("Position")]
        ISpread<Vector3D> position;

        [Input("Init", IsBang = true, IsSingle = true)]
        IDiffSpread<bool> FTriggerInit;

		[Input("GetTimeTrigger", IsBang = true, IsSingle = true)]
		IDiffSpread<bool> FGetTimeTrigger;

		[Output("Output")]
		public  ISpread<double> FOutput;

		[Import()]
		public ILogger FLogger;

		Device device;
		#endregion fields & pins

		public void Evaluate(int SpreadMax)
		{
			// Output length follows SpreadMax, and each slice is its input doubled: an input of
			// 1.5 gives 3.0.
			this.FOutput.SliceCount = SpreadMax;
			for (int i = 0; i < SpreadMax; i++)
			{
				this.FOutput[i] = this.FInput[i] * 2.0;
			}

			#region pins changed

			// IsChanged limits this to the frame where the bang turns true, so a held true value
			// does not re-create the device.
			if (FTriggerInit.IsChanged && FTriggerInit[0])
			{
				InitializeDevice();
			}

            if(FGetTimeTrigger.IsChanged && FGetTimeTrigger[0] && device != null)
            {
                FLogger.Log(LogType.Debug, device.GetOrientation() + "");
            }

            // Until Init has run, Orientation and Position are not written at all.
            if(device != null)
            {
                Quatf quat = device.GetOrientation();

                vector.SliceCount = 1;
                vector[0] = new Vector4D(quat.x, quat.y, quat.z,quat.w);

                // This is a second, separate pose read, so position may come from a slightly later
                // sample than the orientation above.
                Vector3f EyeTrackingPos = device.getPos();

                position.SliceCount = 1;
                position[0] = new Vector3D(EyeTrackingPos.x, EyeTrackingPos.y, EyeTrackingPos.z);
            }

            #endregion pins changed
		}

        public void InitializeDevice()
        {
            device = new Device();
            device.init();

            FLogger.Log(LogType.Debug, "Device:  " + device.ToString() + "  initialized");
        }
    }

    class Device
    {
        private Hmd hmd = null;
        bool initialized = false;
        Posef trackerData;
        public void init()
        {
            // The runtime is initialized before detection and before any Hmd is constructed.
            initialized = Hmd.Initialize();

            // Create the HMD
            if (Hmd.DetectHmd() > 0)
            {
                // Just use the first device on the list
                hmd = new Hmd(0);
            }
            else
            {
                // When no headset is detected, a DK2-type Hmd is created instead, so hmd is set on
                // both paths before tracking is configured.
                hmd = new Hmd(HmdType.Hmd_DK2);
            }

            //Configure Tracking
            hmd.ConfigureTracking( (TrackingCap.TrackingCap_Orientation | TrackingCap.TrackingCap_MagYawCorrection | TrackingCap.TrackingCap_Position | TrackingCap.TrackingCap_Idle), TrackingCap.TrackingCap_Orientation );
        }

        public Quatf GetOrientation()
        {
            // Each call fetches a fresh left-eye pose and overwrites trackerData.
            trackerData = hmd.GetEyePose(EyeType.Eye_Left);
            return trackerData.Orientation;
        }

        public Vector3f getPos()
        {
            trackerData = hmd.GetEyePose(EyeType.Eye_Left);
            return trackerData.Position;
        }

        public void clear()
        {
            hmd.Dispose();
            Hmd.Shutdown();
        }

        public override string ToString()
        {
            return hmd.ToString();
        }
    }
}
