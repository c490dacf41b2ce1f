// Stand-in for the Vuforia AR engine, which can't run here: image targets whose tracking status the host
// sets in the camera's place (TrackableBehaviour.SetStatus), and the camera direction setting.
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
    public interface ITrackableEventHandler
    {
        void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
    }

    public class TrackableBehaviour : MonoBehaviour
    {
        public enum Status
        {
            NO_POSE,
            DETECTED,
            TRACKED,
            EXTENDED_TRACKED
        }

        readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();
        public string TrackableName;
        public Status CurrentStatus;

        public void RegisterTrackableEventHandler(ITrackableEventHandler handler)
        {
            handlers.Add(handler);
        }

        // Host side: the camera reports a new status for this target to each registered handler.
        public void SetStatus(Status newStatus)
        {
            Status previousStatus = CurrentStatus;
            CurrentStatus = newStatus;
            foreach (ITrackableEventHandler handler in handlers)
                handler.OnTrackableStateChanged(previousStatus, newStatus);
        }
    }

    public class CameraDevice
    {
        public enum CameraDirection
        {
            CAMERA_BACK,
            CAMERA_FRONT
        }

        public static readonly CameraDevice Instance = new CameraDevice();

        // The camera faces the way that the configuration holds.
        public CameraDirection GetCameraDirection()
        {
            return VuforiaConfiguration.Instance.Vuforia.CameraDirection;
        }
    }

    public class VuforiaConfiguration
    {
        public class GenericVuforiaConfiguration
        {
            public CameraDevice.CameraDirection CameraDirection;
        }

        public static readonly VuforiaConfiguration Instance = new VuforiaConfiguration();
        public readonly GenericVuforiaConfiguration Vuforia = new GenericVuforiaConfiguration();
    }
}
