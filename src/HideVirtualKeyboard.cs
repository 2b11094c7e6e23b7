using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Input field that asks for keyboard type -1, which matches no named TouchScreenKeyboardType, so
/// text comes from the on-screen KeyBoard instead.
/// </summary>
public class HideVirtualKeyboard : InputField
{
    // Start is called before the first frame update
    protected override void Start()
    {
        this.keyboardType = (TouchScreenKeyboardType)(-1);

        base.Start();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
