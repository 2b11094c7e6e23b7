/*
 * Relays each value change of the Toggle on this GameObject to the object named Character as a
 * toggleChanged message carrying a TestSolidMassToggleParam.
 */
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.UI;

public class TestSolidMassFamaToggle : MonoBehaviour
{
    Toggle toggle;
    string name;
    // Start is called before the first frame update
    void Start()
    {
        name = gameObject.name;
        toggle = gameObject.GetComponent<Toggle>();
        toggle.onValueChanged.AddListener(OnValueChanged);
    }

    void OnValueChanged(bool isOn)
    {
        TestSolidMassToggleParam toggleParam = new TestSolidMassToggleParam();
        toggleParam.toggle = toggle;
        toggleParam.name = name;
        toggleParam.change = isOn;
        GameObject.Find("Character").SendMessage("toggleChanged", toggleParam);
    }

    public void setStillisOn()
    {
        // Runtime listeners are detached while isOn is forced to true, so this change sends no
        // toggleChanged message.
        toggle.onValueChanged.RemoveAllListeners();
        toggle.isOn = true;
        toggle.onValueChanged.AddListener(OnValueChanged);
    }
}

public class TestSolidMassToggleParam
{
    public Toggle toggle;
    public bool change;
    public string name;
}
