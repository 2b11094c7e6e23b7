/*
 * Drives a five-digit entry panel. Each of five buttons shows one digit, and clicking a button
 * makes it the selected digit, tinted red with a flag marker moved under it. The add and subtract
 * buttons step the selected digit through 0 to 9 with wraparound. Every change is pushed to the
 * KnowElectricityMeterController through SetWheelValue, and then the full set of digits is
 * checked. When the digits read 1, 1, 0, 5, 0, an info image is shown and the controller's
 * CheckAppOk is called. SetCharcaterHandle must supply the controller before any add or subtract
 * click, since both dereference it.
 */
using DRASALOR.App;
using UnityEngine;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;

public class DianNengBiaoController : MonoBehaviour
{
    /// <summary>
    /// Index (1 to 5) of the selected digit button; other values make the switches below do
    /// nothing. Starting at 5 means the first selection in Start first resets button 5 to white
    /// before selecting button 4.
    /// </summary>
    int selectIndex = 5;
    GameObject buttonObj1;
    GameObject buttonObj2;
    GameObject buttonObj3;
    GameObject buttonObj4;
    GameObject buttonObj5;
    GameObject buttonAdd;
    GameObject buttonSub;
    GameObject flagObj;
    GameObject infoObj;
    /// <summary>
    /// Assigned only by SetCharcaterHandle; stays null until then.
    /// </summary>
    KnowElectricityMeterController controller;
    // Start is called before the first frame update
    void Start()
    {
        // Buttons are looked up by scene name, so the hierarchy must contain active objects with
        // these exact names or the following GetComponent call throws.
        buttonObj1 = GameObject.Find("ImputBtn1");
        buttonObj1.GetComponent<Button>().onClick.AddListener(buttonObj1Click);

        buttonObj2 = GameObject.Find("ImputBtn2"); 
        buttonObj2.GetComponent<Button>().onClick.AddListener(buttonObj2Click);

        buttonObj3 = GameObject.Find("ImputBtn3");
        buttonObj3.GetComponent<Button>().onClick.AddListener(buttonObj3Click);

        buttonObj4 = GameObject.Find("ImputBtn4");
        buttonObj4.GetComponent<Button>().onClick.AddListener(buttonObj4Click);

        buttonObj5 = GameObject.Find("ImputBtn5");
        buttonObj5.GetComponent<Button>().onClick.AddListener(buttonObj5Click);

        buttonAdd = GameObject.Find("AddBtn");
        buttonAdd.GetComponent<Button>().onClick.AddListener(DoAdd);

        buttonSub = GameObject.Find("SubBtn");
        buttonSub.GetComponent<Button>().onClick.AddListener(DoSub);

        flagObj = GameObject.Find("SelectFlag");

        infoObj = GameObject.Find("ImageInfo");
        // Hidden from the start; CheckOk shows it only while the correct digits are entered.
        infoObj.SetActive(false);

        // Button 4 is the default selection.
        buttonObj4Click();
    }

    /// <summary>
    /// Stores the handle cast to KnowElectricityMeterController; the cast throws
    /// InvalidCastException for any other PhysicsCharacterBase type.
    /// </summary>
    public void SetCharcaterHandle(PhysicsCharacterBase handle)
    {
        controller = (KnowElectricityMeterController)handle;

        // If Start has not run yet the buttons are not looked up, so only the controller is stored
        // and Start supplies the initial display instead.
        if (buttonObj1 == null)
        {
            return;
        }
        // Only the on-screen digits are reset to 0; no SetWheelValue call is made here.
        buttonObj1.transform.Find("Text").GetComponent<Text>().text = "0";
        buttonObj2.transform.Find("Text").GetComponent<Text>().text = "0";
        buttonObj3.transform.Find("Text").GetComponent<Text>().text = "0";
        buttonObj4.transform.Find("Text").GetComponent<Text>().text = "0";
        buttonObj5.transform.Find("Text").GetComponent<Text>().text = "0";

        var flagPos = flagObj.GetComponent<Transform>().position;
        flagPos.x = 0f;
        flagObj.GetComponent<Transform>().position = flagPos;

        // Moves the selection to button 4, which also repositions the flag under it, overriding
        // the x of 0 set just above.
        buttonObj4Click();
        infoObj.SetActive(false);
    }

    /// <summary>
    /// Compares the five digit texts as strings, not as numbers, against 1, 1, 0, 5, 0 for buttons
    /// 1 to 5; a match shows the info image and notifies the controller, anything else hides the
    /// image again.
    /// </summary>
    private void CheckOk()
    {
        var str1 = buttonObj1.transform.Find("Text").GetComponent<Text>().text;
        var str2 = buttonObj2.transform.Find("Text").GetComponent<Text>().text;
        var str3 = buttonObj3.transform.Find("Text").GetComponent<Text>().text;
        var str4 = buttonObj4.transform.Find("Text").GetComponent<Text>().text;
        var str5 = buttonObj5.transform.Find("Text").GetComponent<Text>().text;
        if (str1 == "1" && str2 == "1" && str3 == "0" && str4 == "5" && str5 == "0")
        {
            infoObj.SetActive(true);
            // Runs each time an add or subtract click ends on the matching digits.
            controller.CheckAppOk();
            return;
        }
        infoObj.SetActive(false);
    }

    void Timer()
    {
    }

    /// <summary>
    /// Increments the selected digit by one, wrapping 9 to 0: for example "9" parses to 9, 9 + 1 =
    /// 10 &gt; 9, so the text becomes "0". It then updates the text, sends the new digit with its
    /// 1-based index to the controller, and rechecks the whole entry.
    /// </summary>
    void DoAdd()
    {
        switch (selectIndex)
        {
            case 1:
                var txt1 = buttonObj1.transform.Find("Text").GetComponent<Text>();
                // int.Parse needs the text to be a valid integer; this class only ever writes the
                // digit strings 0 to 9 into it.
                int digit1 = int.Parse(txt1.text) + 1;
                if (digit1 > 9)
                {
                    digit1 = 0;
                }
                txt1.text = digit1.ToString();
                controller.SetWheelValue(selectIndex, digit1);
                break;
            case 2:
                var txt2 = buttonObj2.transform.Find("Text").GetComponent<Text>();
                int digit2 = int.Parse(txt2.text) + 1;
                if (digit2 > 9)
                {
                    digit2 = 0;
                }
                txt2.text = digit2.ToString();
                controller.SetWheelValue(selectIndex, digit2);
                break;
            case 3:
                var txt3 = buttonObj3.transform.Find("Text").GetComponent<Text>();
                int digit3 = int.Parse(txt3.text) + 1;
                if (digit3 > 9)
                {
                    digit3 = 0;
                }
                txt3.text = digit3.ToString();
                controller.SetWheelValue(selectIndex, digit3);
                break;
            case 4:
                var txt4 = buttonObj4.transform.Find("Text").GetComponent<Text>();
                int digit4 = int.Parse(txt4.text) + 1;
                if (digit4 > 9)
                {
                    digit4 = 0;
                }
                txt4.text = digit4.ToString();
                controller.SetWheelValue(selectIndex, digit4);
                break;
            case 5:
                var txt5 = buttonObj5.transform.Find("Text").GetComponent<Text>();
                int digit5 = int.Parse(txt5.text) + 1;
                if (digit5 > 9)
                {
                    digit5 = 0;
                }
                txt5.text = digit5.ToString();
                controller.SetWheelValue(selectIndex, digit5);
                break;
            // With no valid selection nothing changes, but CheckOk still runs.
            default:break;
        }
        CheckOk();
    }

    /// <summary>
    /// Mirror of DoAdd stepping down: "0" gives 0 - 1 = -1 &lt; 0, which wraps to 9; the controller
    /// and CheckOk are updated the same way.
    /// </summary>
    void DoSub()
    {
        switch (selectIndex)
        {
            case 1:
                var txt1 = buttonObj1.transform.Find("Text").GetComponent<Text>();
                int digit1 = int.Parse(txt1.text) - 1;
                if (digit1 < 0)
                {
                    digit1 = 9;
                }
                txt1.text = digit1.ToString();
                controller.SetWheelValue(selectIndex, digit1);
                break;
            case 2:
                var txt2 = buttonObj2.transform.Find("Text").GetComponent<Text>();
                int digit2 = int.Parse(txt2.text) - 1;
                if (digit2 < 0)
                {
                    digit2 = 9;
                }
                txt2.text = digit2.ToString();
                controller.SetWheelValue(selectIndex, digit2);
                break;
            case 3:
                var txt3 = buttonObj3.transform.Find("Text").GetComponent<Text>();
                int digit3 = int.Parse(txt3.text) - 1;
                if (digit3 < 0)
                {
                    digit3 = 9;
                }
                txt3.text = digit3.ToString();
                controller.SetWheelValue(selectIndex, digit3);
                break;
            case 4:
                var txt4 = buttonObj4.transform.Find("Text").GetComponent<Text>();
                int digit4 = int.Parse(txt4.text) - 1;
                if (digit4 < 0)
                {
                    digit4 = 9;
                }
                txt4.text = digit4.ToString();
                controller.SetWheelValue(selectIndex, digit4);
                break;
            case 5:
                var txt5 = buttonObj5.transform.Find("Text").GetComponent<Text>();
                int digit5 = int.Parse(txt5.text) - 1;
                if (digit5 < 0)
                {
                    digit5 = 9;
                }
                txt5.text = digit5.ToString();
                controller.SetWheelValue(selectIndex, digit5);
                break;
            default: break;
        }
        CheckOk();
    }

    /// <summary>
    /// Marks the button at selectIndex: sets its normal color to red and moves the flag's world x
    /// to the button's, keeping the flag's y and z.
    /// </summary>
    void SelectCurrentBtn()
    {
        switch (selectIndex)
        {
            case 1:
                Button btn1 = buttonObj1.GetComponent<Button>();
                // ColorBlock is a struct, so it is copied, edited and assigned back; assigning
                // btn1.colors.normalColor directly would not compile.
                ColorBlock c1 = btn1.colors;
                c1.normalColor = Color.red;
                btn1.colors = c1;
                var flagPos = flagObj.GetComponent<Transform>().position;
                flagPos.x = buttonObj1.transform.position.x;
                flagObj.GetComponent<Transform>().position = flagPos;
            break;
            case 2:
                Button btn2 = buttonObj2.GetComponent<Button>();
                ColorBlock c2 = btn2.colors;
                c2.normalColor = Color.red;
                btn2.colors = c2;
                var flagPos2 = flagObj.GetComponent<Transform>().position;
                flagPos2.x = buttonObj2.transform.position.x;
                flagObj.GetComponent<Transform>().position = flagPos2;
                break;
            case 3:
                Button btn3 = buttonObj3.GetComponent<Button>();
                ColorBlock c3 = btn3.colors;
                c3.normalColor = Color.red;
                btn3.colors = c3;
                var flagPos3 = flagObj.GetComponent<Transform>().position;
                flagPos3.x = buttonObj3.transform.position.x;
                flagObj.GetComponent<Transform>().position = flagPos3;
                break;
            case 4:
                Button btn4 = buttonObj4.GetComponent<Button>();
                ColorBlock c4 = btn4.colors;
                c4.normalColor = Color.red;
                btn4.colors = c4;
                var flagPos4 = flagObj.GetComponent<Transform>().position;
                flagPos4.x = buttonObj4.transform.position.x;
                flagObj.GetComponent<Transform>().position = flagPos4;
                break;
            case 5:
                Button btn5 = buttonObj5.GetComponent<Button>();
                ColorBlock c5 = btn5.colors;
                c5.normalColor = Color.red;
                btn5.colors = c5;
                var flagPos5 = flagObj.GetComponent<Transform>().position;
                flagPos5.x = buttonObj5.transform.position.x;
                flagObj.GetComponent<Transform>().position = flagPos5;
                break;
            default: break;
        }
    }

    /// <summary>
    /// Returns the current button's normal color to white; the flag is left where it is, since
    /// SelectCurrentBtn moves it next.
    /// </summary>
    void ClearCurrentBtn()
    {
        switch (selectIndex)
        {
            case 1:
                Button btn1 = buttonObj1.GetComponent<Button>();
                ColorBlock c1 = btn1.colors;
                c1.normalColor = Color.white;
                btn1.colors = c1;
                break;
            case 2:
                Button btn2 = buttonObj2.GetComponent<Button>();
                ColorBlock c2 = btn2.colors;
                c2.normalColor = Color.white;
                btn2.colors = c2;
                break;
            case 3:
                Button btn3 = buttonObj3.GetComponent<Button>();
                ColorBlock c3 = btn3.colors;
                c3.normalColor = Color.white;
                btn3.colors = c3;
                break;
            case 4:
                Button btn4 = buttonObj4.GetComponent<Button>();
                ColorBlock c4 = btn4.colors;
                c4.normalColor = Color.white;
                btn4.colors = c4;
                break;
            case 5:
                Button btn5 = buttonObj5.GetComponent<Button>();
                ColorBlock c5 = btn5.colors;
                c5.normalColor = Color.white;
                btn5.colors = c5;
                break;
            default: break;
        }
    }

    /// <summary>
    /// Each click handler must clear before changing selectIndex, because ClearCurrentBtn reads the
    /// old index to know which button to reset to white.
    /// </summary>
    void buttonObj1Click()
    {
        ClearCurrentBtn();
        selectIndex = 1;
        SelectCurrentBtn();
    }

    void buttonObj2Click()
    {
        ClearCurrentBtn();
        selectIndex = 2;
        SelectCurrentBtn();
    }

    void buttonObj3Click()
    {
        ClearCurrentBtn();
        selectIndex = 3;
        SelectCurrentBtn();
    }

    void buttonObj4Click()
    {
        ClearCurrentBtn();
        selectIndex = 4;
        SelectCurrentBtn();
    }

    void buttonObj5Click()
    {
        ClearCurrentBtn();
        selectIndex = 5;
        SelectCurrentBtn();
    }

    // Update is called once per frame
    void Update()
    {
    }
}
