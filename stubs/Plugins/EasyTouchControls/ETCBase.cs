// Stand-in for the EasyTouch Controls asset's ETCBase and ETCAxis (plugin stand-in): the base of the
// on-screen controls, registered with ETCInput by name, and the axis a control drives.
using System;
using UnityEngine;

public abstract class ETCBase : MonoBehaviour
{
    bool _activated = true;

    public bool activated
    {
        get { return _activated; }
        set
        {
            _activated = value;
            if (!value)
            {
                ReleaseControl();
            }
        }
    }

    protected virtual void Awake()
    {
        ETCInput.RegisterControl(this);
    }

    protected virtual void OnDestroy()
    {
        ETCInput.UnRegisterControl(this);
    }

    protected abstract void ReleaseControl();
}

[Serializable]
public class ETCAxis
{
    public string name;
    public float axisValue;
    public Transform directTransform;

    public ETCAxis(string axisName)
    {
        name = axisName;
    }
}
