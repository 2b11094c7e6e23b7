/*
 * Runs a slide-out navigation panel for a book's items. The expand button toggles the panel
 * between x 0 (open) and x 576 (collapsed) with a 0.3 second tween and dims itself while
 * collapsed. The empty area only collapses the panel. Each item button looks its label up among
 * the subject items and opens the match. Scrolling updates the book name label and a set of
 * section markers from the vertical scroll position.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class WuliNavigationController : MonoBehaviour
{
    public Button emptyArea;
    public Image emptyAreaImg;
    public Button expandBtn;
    public RectTransform nabigationRT;

    public Transform itemParent;

    Tweener shousuoAni;


    public Text bookName;

    public ScrollRect scrollRect;
    public GameObject bashang, baxiatop, baxiabottom, jiu;

    void Start()
    {
        expandBtn.onClick.AddListener(shousuoBtnclick);
        emptyArea.onClick.AddListener(()=> {
            if(nabigationRT.anchoredPosition.x == 0)
            {
                shousuoBtnclick();
            }
        });

        Button[] btns = itemParent.GetComponentsInChildren<Button>();
        for (int i = 0; i < btns.Length; i++)
        {
            // Copying into a loop-local variable gives each closure its own button; capturing the
            // index instead would leave every handler with the index's final value.
            Button btn = btns[i];
            btn.onClick.AddListener(()=> {
                itemBtnClick(btn);
            });
        }

        scrollRect.onValueChanged.AddListener(ondrag);
    }


    void shousuoBtnclick()
    {
        // Clicks during a running tween are ignored. Only the exact positions 0 and 576 are acted
        // on, so a click at any other x does nothing.
        if (shousuoAni != null && shousuoAni.IsPlaying())
        {
            return;
        }
        if (nabigationRT.anchoredPosition.x == 0)
        {

            // Collapsing disables the empty area and dims the expand button once the tween ends.
            // Expanding restores full opacity first and re-enables the empty area afterwards.
            shousuoAni=nabigationRT.DOAnchorPosX(576, 0.3f).SetEase(Ease.Linear).OnComplete(()=> {
                emptyAreaImg.enabled = false;
                emptyArea.enabled = false;
                expandBtn.GetComponent<Image>().color = new Color(1, 1, 1, 0.65f);
            });
        }
        else if (nabigationRT.anchoredPosition.x == 576)
        {
            expandBtn.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            shousuoAni=nabigationRT.DOAnchorPosX(0, 0.3f).SetEase(Ease.Linear).OnComplete(() =>
            {
                emptyAreaImg.enabled = true;
                emptyArea.enabled = true;
            });
        }

    }

    void itemBtnClick(Button btn)
    {
        // The title is every space-separated word after the first, joined without spaces: "1 A B"
        // gives "AB". The first item with that title is opened; if none matches, a toast is shown.
        string[] strs = btn.transform.Find("Text").GetComponent<Text>().text.Split(' ');

        string itemname="";
        for (int i=0;i< strs.Length;i++)
        {
            if(i>0)
            {
                itemname += strs[i];
            }
        }
        PublicFunction.Log(itemname);
        bool found = false;
        List<ZhiShiItemBean> totalDatas = XueKeCategaryDataSource.getTotalData();
        foreach (ZhiShiItemBean zs in totalDatas)
        {
            if (zs.title == itemname)
            {
                found = true;
                PublicFunction.toLoadItemScene(zs,true,"");
                break;
            }
        }

        if (!found)
        {
            PublicFunction.Toast("没用找到对应的知识");
        }
    }


    /// <summary>
    /// eventData is the scroll rect's normalized position, with y running from 0 at the bottom to 1
    /// at the top. The ranges overlap, so several markers can show at once. At y 0.70 the third
    /// book name is chosen, baxiatop and bashang are active, the name label is hidden, and
    /// baxiabottom and jiu are off.
    /// </summary>
    void ondrag(Vector2 eventData)
    {
        Debug.Log(eventData.y);
        if (eventData.y <= 0.4122f)
        {
            bookName.text = "九年级全一册";
        }
        else if (eventData.y > 0.4122f && eventData.y <= 0.6954f)
        {
            bookName.text = "八年级下册";

        }
        else
        {
            bookName.text = "八年级上册";

        }
        if (eventData.y <= 0.733f && eventData.y >= 0.6954f)
        {
            baxiatop.SetActive(true);
        }
        else
        {
            baxiatop.SetActive(false);
        }

        if (eventData.y <= 0.7124f && eventData.y >= 0.669f)
        {
            bashang.SetActive(true);
        }
        else
        {
            bashang.SetActive(false);
        }
        // The name label is hidden inside two narrow bands, each next to one of the y values where
        // the chosen book name changes.
        if ((eventData.y <= 0.7124f && eventData.y> 0.6954f)|| (eventData.y <= 0.4244f&& eventData.y>0.4091f))
        {
            bookName.gameObject.SetActive(false);
        }
        else
        {
            bookName.gameObject.SetActive(true);

        }
        if (eventData.y <= 0.4244f && eventData.y >= 0.386f)
        {
            baxiabottom.SetActive(true);
        }
        else
        {
            baxiabottom.SetActive(false);

        }
        if (eventData.y <= 0.4503f && eventData.y >= 0.4091f)
        {
            jiu.SetActive(true);
        }
        else
        {
            jiu.SetActive(false);
        }
    }
}
