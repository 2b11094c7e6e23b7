/*
 * Styles one coin option toggle: it shows the platform's price and switches both labels between
 * white when selected and their normal colours.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChargePageToggleTextColor : MonoBehaviour
{
    public Text kexuebi;
    public Text money;
    private Color selectColor;
    public int coinId = 0;

    public Color normalKexuebiColor;
    public Color normalmoneyColor;

    public string coinName;

    public string iosPrice = "";
    public string androidPrice = "";

    // Start is called before the first frame update
    void Start()
    {
        selectColor = Color.white;
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // The price text is set once here from the price field that matches the platform.
            money.text = iosPrice + "元";
        }
        else
        {
            money.text = androidPrice + "元";
        }
    }


    /// <summary>
    /// Toggle value callback, where true means this option is selected.
    /// </summary>
    public void valueChange(bool v)
    {
        if (v)
        {
            kexuebi.color = selectColor;
            money.color = selectColor;
        }
        else
        {
            kexuebi.color = normalKexuebiColor;
            money.color = normalmoneyColor;
        }
    }
}
