/*
 * A vvvv node that opens a head-mounted display tracker when Enabled switches on and releases it
 * when Enabled switches off. On opening, it writes the fixed lens values (pupillary distance,
 * aspect ratio and vertical field of view) to their outputs once. After that, each evaluation
 * reports the last error text, then the current orientation and position. While the device field
 * is null, no per-frame read happens.
 */
using System;
using System.ComponentModel.Composition;  

using VVVV.PluginInterfaces.V1;
using VVVV.PluginInterfaces.V2;
using VVVV.Core.Logging;
using VVVV.Utils.VMath;

using OculusSharp.CAPI;

namespace VVVV.Nodes
{
	
	#region PluginInfo
	[PluginInfo(Name = "OVRDevice", Category = "Value", Version = "1", Help = "ovrdevicve", Tags = "")]
	#endregion PluginInfo
	public class template : IPluginEvaluate
	{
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

        [Import]
        public ILogger FLogger;

		#region fields & pins
		OVRDevice device;
		#endregion fields & pins

		//called when data for any output pin is requested
		public void Evaluate(int SpreadMax)
		{
			// Setup and teardown run only when Enabled changes, so the device is opened once per
			// switch-on and not every frame; only slice 0 is read.
			if (FEnabled.IsChanged)
            {
                if (FEnabled[0])
                {
                    InitializeDevice();
                }
                else if (device != null)
                {
                    // clear disposes the handle and shuts the library down; nulling the field then
                    // stops the polling block below.
                    device.clear();
                    device = null;
                }
            }

			if (device != null)
			{
				// Writes FDebug[0], which depends on InitializeDevice having set that spread to
				// one slice.
				CheckIfRiftPresent();

				device.update();

				Quatf tempQuat = device.GetOrientation();
				FOutput.SliceCount = 1;
				// The quaternion goes into the vector in x, y, z, w order.
				FOutput[0] = new Vector4D(tempQuat.x, tempQuat.y, tempQuat.z, tempQuat.w);

				Vector3f tempMat = device.getPos();
				position.SliceCount = 1;
				position[0] = new Vector3D(tempMat.x, tempMat.y, tempMat.z);
			}
		}

		public void InitializeDevice()
		{
			device = new OVRDevice();
			device.init();

			FInterpupillaryDistance.SliceCount = 1;
            FInterpupillaryDistance[0] = device.getPupillaryDistance();

			FAspectRatio.SliceCount = 1;
            FAspectRatio[0] = device.getAspectRatio();

			FVerticalFOV.SliceCount = 1;
            FVerticalFOV[0] = device.getVerticalFOV();
			
			
			FLogger.Log(LogType.Debug, "Device:  " + device.ToString() + "  initialized");
            FDebug.SliceCount = 1;
            FDebug[0] = "initializing..";
		}

		private void CheckIfRiftPresent()
		{
			//error handling
			string msg = device.getLastError();
			if (msg != null)
			{
				FDebug[0] = msg;
			}
			else
			{
				// The literal text "null" is shown when no error message comes back.
				FDebug[0] = "null";
			}
		}
	}
}
