// Stand-in for the Vuforia Engine's runtime classes (VuforiaBehaviour, VuforiaARController,
// VuforiaRuntimeUtilities, TrackerManager, StateManager, the trackers and DataSet). Vuforia runs
// only while an AR camera's VuforiaBehaviour is active; as it starts it loads and activates the
// data sets the app carries (StreamingAssets/Vuforia/<name>.xml), which makes one trackable
// ("New Game Object", named in the data set) per image target. The device's fusion provider is
// vision-only (no ground plane) unless a test sets VuforiaRuntimeUtilities.FusionProvider. The
// initialized callback never runs and nothing is tracked unless a test calls OnTrackerUpdate.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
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
        // The device's fusion provider: a test sets another to stand for a device with ground plane.
        public static FusionProviderType FusionProvider = FusionProviderType.VUFORIA_VISION_ONLY;

        public static bool IsVuforiaEnabled()
        {
            VuforiaBehaviour camera = UnityEngine.Object.FindObjectOfType<VuforiaBehaviour>();
            return camera != null && camera.enabled;
        }

        public static FusionProviderType GetActiveFusionProvider()
        {
            return FusionProvider;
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

        // Vuforia starts: each data set the app carries is loaded and activated.
        void Start()
        {
            string dir = Path.Combine(Application.streamingAssetsPath, "Vuforia");
            ObjectTracker tracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
            foreach (string file in Directory.Exists(dir) ? Directory.GetFiles(dir, "*.xml") : new string[0])
            {
                DataSet dataSet = tracker.CreateDataSet();
                if (dataSet.Load(Path.GetFileNameWithoutExtension(file)))
                    tracker.ActivateDataSet(dataSet);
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

        // Only a loaded data set can be activated: Vuforia makes a trackable of each of its targets.
        public bool ActivateDataSet(DataSet dataSet)
        {
            if (dataSet.Targets == null)
                return false;
            foreach (string name in dataSet.Targets)
                new GameObject().AddComponent<TrackableBehaviour>().mTrackableName = name;
            return true;
        }
    }

    public class PositionalDeviceTracker : Tracker
    {
        public bool Reset()
        {
            return IsActive;
        }
    }

    // A Vuforia device database that the app carries (StreamingAssets/Vuforia/<name>.xml): its
    // image targets' names, once loaded.
    public class DataSet
    {
        internal List<string> Targets;

        static string FilePath(string name)
        {
            return Path.Combine(Application.streamingAssetsPath, "Vuforia", name + ".xml");
        }

        public static bool Exists(string name)
        {
            return File.Exists(FilePath(name));
        }

        public bool Load(string name)
        {
            if (!Exists(name))
                return false;
            Targets = XDocument.Load(FilePath(name)).Descendants("ImageTarget").Select(t => (string)t.Attribute("name")).ToList();
            return true;
        }
    }
}
