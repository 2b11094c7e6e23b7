// Stand-in for the EasyTouch Controls asset's ETCInput (plugin stand-in): the registry of controls
// by name, read by GetControlJoystick, GetButton and SetAxisDirecTransform.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// RegisterControl and UnRegisterControl manage one static list. Lookups first drop destroyed
/// entries, then return the most recently registered control of the asked type whose name matches,
/// or null.
/// </summary>
public class ETCInput
{
    public enum InputType
    {
    }

    static readonly List<ETCBase> controls = new List<ETCBase>();

    public static void RegisterControl(ETCBase control)
    {
        if (!controls.Contains(control))
        {
            controls.Add(control);
        }
    }

    public static void UnRegisterControl(ETCBase control)
    {
        controls.Remove(control);
    }

    static T Find<T>(string name) where T : ETCBase
    {
        controls.RemoveAll(c => c == null);
        for (int i = controls.Count - 1; i >= 0; i--)
        {
            if (controls[i] is T t && t.name == name)
            {
                return t;
            }
        }
        return null;
    }

    public static ETCJoystick GetControlJoystick(string joystickName)
    {
        return Find<ETCJoystick>(joystickName);
    }

    public static bool GetButton(string buttonName)
    {
        ETCButton button = Find<ETCButton>(buttonName);
        return button != null && button.isPressed;
    }

    public static void SetAxisDirecTransform(string axisName, Transform tr)
    {
        controls.RemoveAll(c => c == null);
        foreach (ETCBase c in controls)
        {
            if (c is ETCJoystick j)
            {
                if (j.axisX.name == axisName) j.axisX.directTransform = tr;
                if (j.axisY.name == axisName) j.axisY.directTransform = tr;
            }
            else if (c is ETCButton b && b.axis.name == axisName)
            {
                b.axis.directTransform = tr;
            }
        }
    }
}
