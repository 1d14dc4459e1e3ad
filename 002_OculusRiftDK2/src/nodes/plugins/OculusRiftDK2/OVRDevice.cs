/*
 * Wraps an OculusSharp headset handle. init starts the runtime, opens headset 0 when one is
 * detected and otherwise builds an Hmd from the DK2 type, then sets up tracking. The getters each
 * read a fresh left-eye pose, so init must run before them, and clear must run last.
 */
using OculusSharp.CAPI;

namespace VVVV.Nodes
{
    class OVRDevice
    {
        private Hmd hmd;
        private bool initialized;
        private Posef trackerData;

        public void init(){
            
            initialized = Hmd.Initialize();

            // A count above zero means a headset is present. The fallback still gives the getters
            // a non-null handle to call.
            if (Hmd.DetectHmd() > 0)
            {
                hmd = new Hmd(0);
            }
            else
            {
                hmd = new Hmd(HmdType.Hmd_DK2);  // help in case of not plugged device!
            }          

            // The first mask lists the tracking features to use; the second makes orientation the
            // only required one.
            hmd.ConfigureTracking(TrackingCap.TrackingCap_Orientation | TrackingCap.TrackingCap_MagYawCorrection | TrackingCap.TrackingCap_Position | TrackingCap.TrackingCap_Idle, TrackingCap.TrackingCap_Orientation);
        }

        public Quatf GetOrientation(){

            // The pose is re-read on every call, so orientation and position come from two
            // separate reads.
            this.trackerData = hmd.GetEyePose(EyeType.Eye_Left);
            return trackerData.Orientation;
        }

        public Vector3f getPos(){
            this.trackerData = hmd.GetEyePose(EyeType.Eye_Left);
            return trackerData.Position;
        }

        public void clear(){
            // The handle is disposed before the runtime is shut down.
            hmd.Dispose();
            Hmd.Shutdown();
        }

        public override string ToString()
        {
            return hmd.ToString();
        }
    }
}
