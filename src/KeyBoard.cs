/*
 * An on-screen keyboard that slides in from below, switches between letter and symbol panels and
 * toggles letter case. It forwards each key's label to inputRT by SendMessage as inputing, deleate
 * or keyboardHide. With DontRequireReceiver, nothing fails if inputRT has no matching method.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class KeyBoard : MonoBehaviour
{
    public GameObject fuhaoMain;
    public GameObject zimuMain;
    public Text[] zimus;
    private bool xiaoxie = true;
    public Image daxiaoxieQiehuan1;
    public Image daxiaoxieQiehuan2;
    [Header("0小写，1大写")] public Sprite[] daxiaoxieSprites;

    private bool isFuhaoState;

    private RectTransform rectTransform;

    public GameObject inputRT;

    public Button[] btns;

    void Start()
    {
        rectTransform = GetComponent<RectTransform>();

        foreach (Button b in btns)
        {
            // The label is read at click time, so after changeDaxiaoxie the upper-case text is
            // what gets sent.
            b.onClick.AddListener(()=>{click(b.gameObject.GetComponentInChildren<Text>().text);});
        }

    }

    /// <summary>
    /// true符号，false字母
    /// </summary>
    /// <param name="b"></param>
    public void fuhaoOrzimu(bool b)
    {
        fuhaoMain.SetActive(b);
        zimuMain.SetActive(!b);
        isFuhaoState = b;
    }


    public void changeDaxiaoxie()
    {
        // Case toggling is ignored while the symbol panel is showing.
        if (isFuhaoState == true)
        {
            return;
        }

        if (xiaoxie)
        {
            foreach (Text t in zimus)
            {
                t.text = t.text.ToUpper();
            }


            daxiaoxieQiehuan1.sprite = daxiaoxieSprites[1];
            daxiaoxieQiehuan2.sprite = daxiaoxieSprites[1];
        }
        else
        {
            foreach (Text t in zimus)
            {
                t.text = t.text.ToLower();
            }
            daxiaoxieQiehuan1.sprite = daxiaoxieSprites[0];
            daxiaoxieQiehuan2.sprite = daxiaoxieSprites[0];
        }

        // xiaoxie flips only after the labels and sprites change, so the next call takes the other
        // branch.
        xiaoxie = !xiaoxie;
    }

    public void show()
    {
        // If the keyboard is already fully shown at y 230, return so the slide-in does not
        // restart.
        if (rectTransform.anchoredPosition.y == 230)
        {
            return;
        }

        // Starting from -230 makes every show a full slide up from the hidden position, taking 0.3
        // seconds.
        rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x, -230);
        rectTransform.DOAnchorPosY(230, 300.0f * 0.001f);
    }

    public void dismiss()
    {

        // Hides instantly rather than animating, then tells inputRT to restore its own layout.
        rectTransform.DOAnchorPosY(-230, 0);

        if(inputRT != null)
        {

            inputRT.SendMessage("keyboardHide", SendMessageOptions.DontRequireReceiver);
        }
        
    }



    public void click(string s)
    {
        if(inputRT != null)
        {
            inputRT.SendMessage("inputing", s, SendMessageOptions.DontRequireReceiver);
        }
        
    }

    public void backClick()
    {
        if (inputRT != null)
        {
            inputRT.SendMessage("deleate", SendMessageOptions.DontRequireReceiver);
        }
    }

}
