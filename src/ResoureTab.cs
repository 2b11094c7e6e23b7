/*
 * A tab button with two looks. onstate applies the active color and icon and can pulse the tip
 * image, while offState restores the normal color and icon and hides the tip. initTab stores the
 * category code and index and always starts the tab in the off look.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ResoureTab : MonoBehaviour
{
    public Color activeColor;
    public Color normalColor;
    public Image bgImg;
    public Image iconImg;
    public bool curState;
    private int categoryCode;
    public Button btn;
    private int indexOfTab;
    public Sprite normalIconSprite, activeIconSprite;
    public Image tipImg;
    public Sprite tipSprite;

    // Use this for initialization
    void Start()
    {

    }

    public void setActiveColor(Color c)
    {
        this.activeColor = c;
        // Setting the active color also resets the normal color to white.
        this.normalColor = Color.white;
    }

    public void setIconSprite(Sprite normalIcon, Sprite activeIcon)
    {
        normalIconSprite = normalIcon;
        activeIconSprite = activeIcon;
    }

    public void setTipImg(Sprite s)
    {
        this.tipSprite = s;
        tipImg.sprite = tipSprite;
    }

    public void onstate(bool isani)
    {
        bgImg.color = activeColor;
        iconImg.sprite = activeIconSprite;
        if (tipImg != null && isani)
        {
            // Alpha jumps to 0, fades to 1 over 1 second, then back to 0 over 1 second; the object
            // stays active but transparent.
            tipImg.DOFade(0, 0);
            tipImg.gameObject.SetActive(true);
            tipImg.DOFade(1f, 1f).OnComplete(() =>
            {
                tipImg.DOFade(0, 1f);
            });
        }
    }

    public void offState()
    {
        bgImg.color = normalColor;
        iconImg.sprite = normalIconSprite;
        if (tipImg != null)
        {
            tipImg.DOFade(0, 0);
            tipImg.gameObject.SetActive(false);
        }
    }

    public void initTab(string name, bool state, int code, int index)
    {
        // curState is only stored; offState runs whatever its value.
        this.curState = state;
        this.categoryCode = code;
        this.indexOfTab = index;
        offState();
    }

    public int getCategoryCode()
    {
        return categoryCode;
    }

    public int getTabIndex()
    {
        return indexOfTab;
    }
}
