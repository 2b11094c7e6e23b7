/*
 * Concrete UnityEvent subclasses for common argument types, including events with two or three
 * object arguments and a MsgBase message. Each closed generic type is marked Serializable so its
 * fields can appear and be wired in the Inspector, which a generic UnityEvent field does not allow
 * directly.
 */
using UnityEngine;
using UnityEngine.Events;

namespace DRASALOR.Core
{
    [System.Serializable]
    public class BoolEvent : UnityEvent<bool> { }

    [System.Serializable]
    public class IntEvent : UnityEvent<int> { }

    [System.Serializable]
    public class FloatEvent : UnityEvent<float> { }

    [System.Serializable]
    public class StringEvent : UnityEvent<string> { }

    [System.Serializable]
    public class ObjectEvent : UnityEvent<object> { }

    [System.Serializable]
    public class DoubleObjectEvent : UnityEvent<object, object> { }

    [System.Serializable]
    public class MultObjectEvent : UnityEvent<object, object, object> { }

    [System.Serializable]
    public class Vector2Event : UnityEvent<Vector2> { }

    [System.Serializable]
    public class GameObjectEvent : UnityEvent<GameObject> { }

    [System.Serializable]
    public class TransformEvent : UnityEvent<Transform> { }

    [System.Serializable]
    public class MsgEvent : UnityEvent<MsgBase> { }
}
