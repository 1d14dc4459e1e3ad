/*
 * Exposes the headset as a vvvv node. When the Enabled input changes, a true value creates and
 * initializes an OVRDevice and writes the static outputs once, while a false value clears and
 * drops the device. On every Evaluate with a live device, the node writes the device's last error
 * to Debug, refreshes the pose, and writes orientation and position as single slices. Only slice 0
 * of Enabled is read.
 */
using System;
using System.ComponentModel.Composition;
using VVVV.PluginInterfaces.V1;
using VVVV.PluginInterfaces.V2;
using VVVV.Utils.VColor;
using VVVV.Utils.VMath;

using VVVV.Core.Logging;

using OculusSharp.CAPI;
using VVVV.Nodes;

namespace VVVV.Nodes
{
	[PluginInfo(Name = "OVRDevice", Category = "Value", Version = "1", Help = "ovrdevicve", Tags = "")]
	public class template : IPluginEvaluate
	{
		#region fields & pins
		[Output("Position")]
		ISpread<Vector3D> position;

		[Input("Enabled")]
		IDiffSpread<bool> FEnabled;

		[Output("Orientation")]
		ISpread<Vector4D> FOutput;

		[Output("InterpupillaryDistance")]
		ISpread<float> FInterpupillaryDistance;

		[Output("LensOffset")]
		ISpread<Vector2D> FLensOffset;

		[Output("VerticalFOV")]
		ISpread<float> FVerticalFOV;

		[Output("AspectRatio")]
		ISpread<float> FAspectRatio;

		[Output("DistK")]
		ISpread<Vector4D> FDistK;

		[Output("DistortionScale")]
		ISpread<float> FDistortionScale;

		[Output("Debug")]
		ISpread<string> FDebug;

		[Import()]
		public ILogger FLogger;

		OVRDevice device;
		#endregion fields & pins
		//called when data for any output pin is requested
		public void Evaluate(int SpreadMax)
		{
            // Acting only on a change keeps the device from being recreated on every frame.
            if (FEnabled.IsChanged)
            {
                if (FEnabled[0])
                {
                    InitializeDevice();
                }
                else if (device != null)
                {
                    device.clear();
                    device = null;
                }
            }

		    if (device != null)
		    {
                CheckIfRiftPresent();
		        device.update();

                Quatf quaternion = device.GetOrientation();
                FOutput.SliceCount = 1;
                // The quaternion goes out in x, y, z, w order as a Vector4D.
                FOutput[0] = new Vector4D(quaternion.x, quaternion.y, quaternion.z, quaternion.w);

                var p = device.getPos();
                position.SliceCount = 1;
                position[0] = new Vector3D(p.x, p.y, p.z);
		    }
		}

		public void InitializeDevice()
		{
			device = new OVRDevice();
			device.init();

			// dane statyczne, inicjowane
			FInterpupillaryDistance.SliceCount = 1;
			// These values are written once here and are not refreshed per frame.
			FInterpupillaryDistance[0] = device.getPupillaryDistance();

			FAspectRatio.SliceCount = 1;
			FAspectRatio[0] = device.getAspectRatio();

			FVerticalFOV.SliceCount = 1;
			FVerticalFOV[0] = device.getVerticalFOV();

			FLogger.Log(LogType.Debug, "Device:  " + device.ToString() + "  initialized");
            FDebug.SliceCount = 1;
		    FDebug[0] = "initializing..";
        }
        
        /// <summary>
        /// Reports the device's last error on Debug, or the text "null" when there is none. It
        /// writes slice 0 directly, which relies on InitializeDevice having set Debug to one slice.
        /// </summary>
        private void CheckIfRiftPresent()
        {
            var error = device.getLastError();
            if (error != null)
            {
                this.FDebug[0] = error;
            }
            else this.FDebug[0] = "null";
        }
    }
}
