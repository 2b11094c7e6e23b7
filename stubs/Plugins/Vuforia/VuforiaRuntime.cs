// Stand-in for the Vuforia Engine's runtime classes (VuforiaBehaviour, VuforiaARController,
// VuforiaRuntimeUtilities, TrackerManager, StateManager, the trackers and DataSet). Vuforia is
// never enabled or initialized here: the fusion provider is vision-only (no ground plane), the
// initialized callback never runs, data sets do not load and nothing is ever tracked.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
    public enum FusionProviderType
    {
        UNKNOWN = 0,
        VUFORIA_VISION_ONLY = 1,
        VUFORIA_SENSOR_FUSION = 2,
        PLATFORM_SENSOR_FUSION = 4
    }

    public static class VuforiaRuntimeUtilities
    {
        public static bool IsVuforiaEnabled()
        {
            return false;
        }

        public static FusionProviderType GetActiveFusionProvider()
        {
            return FusionProviderType.VUFORIA_VISION_ONLY;
        }
    }

    // The AR camera's behaviour. Instance finds the one in the scenes, or adds one on a new
    // "ARCamera" object when the scene has none.
    public class VuforiaBehaviour : MonoBehaviour
    {
        static VuforiaBehaviour instance;

        public static VuforiaBehaviour Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<VuforiaBehaviour>();
                }
                if (instance == null)
                {
                    instance = new GameObject("ARCamera").AddComponent<VuforiaBehaviour>();
                }
                return instance;
            }
        }
    }

    public class VuforiaARController
    {
        public static VuforiaARController Instance { get; } = new VuforiaARController();

        // Vuforia never initializes here, so a registered callback is kept and never called.
        readonly List<Action> initialized = new List<Action>();

        public void RegisterVuforiaInitializedCallback(Action callback)
        {
            initialized.Add(callback);
        }
    }

    public class TrackerManager
    {
        public static TrackerManager Instance { get; } = new TrackerManager();

        readonly Dictionary<Type, Tracker> trackers = new Dictionary<Type, Tracker>();
        readonly StateManager stateManager = new StateManager();

        public T GetTracker<T>() where T : Tracker
        {
            if (!trackers.TryGetValue(typeof(T), out Tracker tracker))
            {
                tracker = (Tracker)Activator.CreateInstance(typeof(T), true);
                trackers[typeof(T)] = tracker;
            }
            return (T)tracker;
        }

        public StateManager GetStateManager()
        {
            return stateManager;
        }
    }

    public class StateManager
    {
        public IEnumerable<TrackableBehaviour> GetTrackableBehaviours()
        {
            return UnityEngine.Object.FindObjectsOfType<TrackableBehaviour>();
        }
    }

    public abstract class Tracker
    {
        public bool IsActive { get; private set; }

        public virtual bool Start()
        {
            IsActive = true;
            return true;
        }

        public virtual void Stop()
        {
            IsActive = false;
        }
    }

    public class ObjectTracker : Tracker
    {
        public DataSet CreateDataSet()
        {
            return new DataSet();
        }

        // Only a loaded data set can be activated, and none ever loads.
        public bool ActivateDataSet(DataSet dataSet)
        {
            return false;
        }
    }

    public class PositionalDeviceTracker : Tracker
    {
        public bool Reset()
        {
            return IsActive;
        }
    }

    // A Vuforia device database (.xml/.dat). No database exists on this player: Load fails.
    public class DataSet
    {
        public static bool Exists(string name)
        {
            return false;
        }

        public bool Load(string name)
        {
            return false;
        }
    }
}
