/*
 * Moves an input panel up when a custom on-screen keyboard appears and back when it hides. It also
 * tracks which HideVirtualKeyboard field is selected and edits that field's text. The methods
 * inputing, deleate and keyboardHide match the names KeyBoard sends by SendMessage to its inputRT
 * object, which is how typed keys reach the selected field.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class InputKeyboard : MonoBehaviour
{
    public RectTransform input;
    
    private HideVirtualKeyboard currentInput;

    [Header ("输入框原始的Y")]
    public float InputOriginalY;

    public Sprite xuanzhongkuang;
    public Sprite weixuanzhongkuang;

    public void keyboardShow(float value)
    {
        // Tweens to value over 0.3 seconds, the same duration KeyBoard.show uses.
        input.DOAnchorPosY(value, 300.0f * 0.001f);

    }

    public void keyboardHide()
    {
        // A zero duration snaps the panel back at once. The selected field is then unhighlighted
        // and forgotten, so later keys are ignored until setCurInput runs.
        input.DOAnchorPosY(InputOriginalY, 0);

        if(currentInput != null)
        {
            currentInput.transform.Find("bg").GetComponent<Image>().sprite = weixuanzhongkuang;
            RectTransform rt = currentInput.transform.Find("bg").GetComponent<RectTransform>();
            rt.sizeDelta = new Vector2(rt.sizeDelta.x, 1);
        }

        currentInput = null;

     
    }


    /// <summary>
    /// Unhighlights the previous field and highlights i by swapping the bg sprite and setting the
    /// bg height to 6, against 1 when unselected. Each field needs a child named bg, and i must not
    /// be null because it is dereferenced.
    /// </summary>
    public void setCurInput(HideVirtualKeyboard i)
    {
        if (currentInput != null)
        {
            currentInput.transform.Find("bg").GetComponent<Image>().sprite = weixuanzhongkuang;
            RectTransform rt = currentInput.transform.Find("bg").GetComponent<RectTransform>();
            rt.sizeDelta = new Vector2(rt.sizeDelta.x, 1);
        }

        currentInput = i;
        currentInput.transform.Find("bg").GetComponent<Image>().sprite = xuanzhongkuang;
        RectTransform rt2 = currentInput.transform.Find("bg").GetComponent<RectTransform>();
        rt2.sizeDelta = new Vector2(rt2.sizeDelta.x, 6);
    }

    public void inputing(string s)
    {
        if(currentInput != null)
        {
            currentInput.text = currentInput.text + s;
        }
    }

    public void deleate()
    {
        // Empty text is left alone, so Substring never gets a negative length.
        if (currentInput != null && currentInput.text.Length >= 1)
        {
            currentInput.text = currentInput.text.Substring(0, currentInput.text.Length - 1);
        }
    }


}
