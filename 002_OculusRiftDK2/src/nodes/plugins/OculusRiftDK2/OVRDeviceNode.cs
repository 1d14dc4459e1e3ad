/*
 * Plugin node that exposes an OVRDevice's head pose on vvvv pins. Each Evaluate first reacts to
 * the Init bang by creating and starting a new device. It then reacts to the GetTimeTrigger bang
 * by logging the current orientation. Once a device exists, it writes one slice of orientation and
 * one of position. Of the outputs, only the orientation and position pins are written here; until
 * Init fires they keep whatever slices they already hold.
 */
using System;
using System.ComponentModel.Composition;
using VVVV.PluginInterfaces.V1;
using VVVV.PluginInterfaces.V2;
using VVVV.Utils.VColor;
using VVVV.Utils.VMath;
using VVVV.Utils.VGizmo;
using VVVV.Utils.VImage;

//VVVV.Core
using VVVV.Core.Logging;
using OculusSharp.CAPI;

namespace VVVV.Nodes
{
    #region PluginInfo
    [PluginInfo(Name = "OVRDevice",
                Category = "Value",
                Version = "1",
                Help = "Basic template with one value in/out",
                Tags = "")]
    #endregion PluginInfo
    public class template : IPluginEvaluate
    {
        [Input("N-Input", DefaultValue = 1)]
        public ISpread<double> FInput;

        [Output("N-Orientation")]
        private ISpread<Vector4D> vector;

        [Output("N-Position")]
        private ISpread<Vector3D> position;

        [Input("N-Init", IsBang = true, IsSingle = true)]
        private IDiffSpread<bool> FTriggerInit;
        
        [Input("N-GetTimeTrigger", IsBang = true, IsSingle = true)]
        private IDiffSpread<bool> FGetTimeTrigger;
        
        [Input("Enabled")]
        private IDiffSpread<bool> FEnabled;
        
        // Output pins
        [Output("Output")]
        private ISpread<Vector4D> FOutput;
        
        [Output("Working")]
        private ISpread<bool> FWorking;
        
        [Output("InterpupillaryDistance")]
        private ISpread<float> FInterpupillaryDistance;
        
        [Output("LensOffset")]
        private ISpread<Vector2D> FLensOffset;
        
        [Output("VerticalFOV")]
        private ISpread<float> FVerticalFOV;
        
        [Output("AspectRatio")]
        private ISpread<float> FAspectRatio;
        
        [Output("DistK")]
        private ISpread<Vector4D> FDistK;
        
        [Output("DistortionScale")]
        private ISpread<float> FDistortionScale;
        
        [Output("Debug")]
        private ISpread<string> FDebug;

        // Import host
        [Import()]
        public ILogger FLogger;

        // Data
        OVRDevice device;

        //called when data for any output pin is requested
        public void Evaluate(int SpreadMax)
        {
            // IsChanged together with the value check runs init only on the frame the bang turns
            // true, not when it falls back to false.
            if (FTriggerInit.IsChanged)
                if (FTriggerInit[0])
                    InitializeDevice();

            // The null check keeps this bang harmless before Init has created a device.
            if (FGetTimeTrigger.IsChanged)
                if (FGetTimeTrigger[0] && device != null)
                    FLogger.Log(LogType.Debug, "" + device.GetOrientation());

            // Without a device, nothing is written, so the pose pins are left unchanged.
            if (device != null)
            {
                // Quatf components go into Vector4D in x, y, z, w order.
                Quatf rotationQuat = this.device.GetOrientation();
                // The output is one slice whatever SpreadMax is, since there is only one headset.
                this.vector.SliceCount = 1;
                this.vector[0] = new Vector4D(rotationQuat.x, rotationQuat.y, rotationQuat.z, rotationQuat.w);

                // This is a second pose read, so position may be from a slightly later sample than
                // the orientation above.
                Vector3f posVec = this.device.getPos();
                position.SliceCount = 1;
                position[0] = new Vector3D(posVec.x, posVec.y, posVec.z);
            }
        }

        public void InitializeDevice()
        {
            // Each Init bang replaces the field with a fresh device; init then starts the runtime
            // and configures tracking on it.
            device = new OVRDevice();
            device.init();
            FLogger.Log(LogType.Debug, "Device:  " + device.ToString() + "  initialized");
        }

    }
}
