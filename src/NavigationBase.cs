/*
 * Drives a slide-out navigation panel that lists items grouped by category. A DOTween tween moves
 * the panel between x = 0 (open) and x = 576 (collapsed), and at each end it switches a
 * tap-catching area and the expand button's alpha. initCategoryView is called once per category;
 * it adds one button per item plus a coloured label stretched to cover that category's rows. clear
 * removes both lists so they can be rebuilt.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class NavigationBase : MonoBehaviour {

    public Button emptyArea;
    public Image emptyAreaImg;
    public Button expandBtn;
    public RectTransform nabigationRT;
    public Transform itemParent;
    public Transform cateNameParent;
    Tweener shousuoAni;
    public ScrollRect scrollRect;
    public GameObject itemPrefab;
    public GameObject catePrefab;
    public ContentSizeFitter fitter;

    // Use this for initialization
    void Start () {
        expandBtn.onClick.AddListener(shousuoBtnclick);
        // Tapping outside the panel collapses it only when it is fully open; at any other position
        // the tap does nothing.
        emptyArea.onClick.AddListener(() => {
            if (nabigationRT.anchoredPosition.x == 0)
            {
                shousuoBtnclick();
            }
        });
        scrollRect.onValueChanged.AddListener(ondrag);
    }

    void itemBtnClick(ZhiShiItemBean btn)
    {
        PublicFunction.toLoadItemScene(btn,true,"");
    }

    void ondrag(Vector2 eventData)
    {
    }

    void shousuoBtnclick()
    {
        // Clicks are ignored while a slide is running, so a second click cannot start a competing
        // tween from a mid-way position.
        if (shousuoAni != null && shousuoAni.IsPlaying())
        {
            return;
        }
        // The exact comparisons hold because the tween ends on exactly 0 or 576; an in-between x
        // matches neither branch, so the click is ignored.
        if (nabigationRT.anchoredPosition.x == 0)
        {
            shousuoAni = nabigationRT.DOAnchorPosX(576, 0.3f).SetEase(Ease.Linear).OnComplete(
                ()=> {
                    // The catch area is switched off only after collapsing finishes and on only
                    // after opening finishes, so it blocks taps exactly while the panel is open.
                    emptyAreaImg.enabled = false;
                    emptyArea.enabled = false;
                    expandBtn.GetComponent<Image>().color = new Color(1, 1, 1, 0.65f);
                });
        }
        else if(nabigationRT.anchoredPosition.x == 576)
        {
            expandBtn.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            shousuoAni = nabigationRT.DOAnchorPosX(0, 0.3f).SetEase(Ease.Linear).OnComplete(
                ()=> {
                    emptyAreaImg.enabled = true;
                    emptyArea.enabled = true;
                });
        }
    }
    public void initCategoryView(List<ZhiShiItemBean> list, string name)
    {
        foreach (var item in list)
        {
            var go = GameObject.Instantiate(itemPrefab);
            // Copies the item into a local so that each button's lambda captures its own item
            // rather than a shared loop variable.
            var it = item;
            go.GetComponentInChildren<Text>().text = it.title;
            go.GetComponent<Button>().onClick.AddListener(()=> {
                itemBtnClick(it);
            });
            go.transform.SetParent(itemParent);
            go.transform.localScale = new Vector3(1, 1, 1); 
        }

        var cateLabel = GameObject.Instantiate(catePrefab);
        var image = cateLabel.GetComponent<Image>();
        cateLabel.GetComponentInChildren<Text>().text = name;
        cateLabel.transform.SetParent(cateNameParent);
        cateLabel.transform.localScale = new Vector3(1, 1, 1);
        RectTransform r = cateLabel.GetComponent<RectTransform>();
        // The label height equals the item height times the item count, so with 4 items of height
        // 80 it is 320 tall and lines up beside those 4 buttons.
        r.sizeDelta = new Vector2(r.sizeDelta.x, itemPrefab.GetComponent<RectTransform>().sizeDelta.y * list.Count);
        if (name == "爱心专区")
        {
            Color color;
            // Each known category name gets its own colour; any other name keeps the prefab's
            // colour.
            ColorUtility.TryParseHtmlString("#ff1a1a", out color);
            image.color = color;
        }
        if (name == "航空航天")
        {
            Color color;
            ColorUtility.TryParseHtmlString("#66c1ff", out color);
            image.color = color;
        }
        if (name == "远古生物")
        {
            Color color;
            ColorUtility.TryParseHtmlString("#5ce65d", out color);
            image.color = color;
        }
        if (name == "学科知识")
        {
            Color color;
            ColorUtility.TryParseHtmlString("#32d0eb", out color);
            image.color = color;
        }
        if (name == "古代智慧")
        {
            Color color;
            ColorUtility.TryParseHtmlString("#ffaa23", out color);
            image.color = color;
        }
        if (name == "自然生命")
        {
            Color color;
            ColorUtility.TryParseHtmlString("#82b60a", out color);
            image.color = color;
        }
        if (name == "机械运转")
        {
            Color color;
            ColorUtility.TryParseHtmlString("#5579ff", out color);
            image.color = color;
        }
        if (name == "科学人文")
        {
            Color color;
            ColorUtility.TryParseHtmlString("#cf85ee", out color);
            image.color = color;
            // Delayed so the new children exist before refresh toggles the fitter, which forces it
            // to recompute the content size.
            Invoke("refresh", 0.1f);
        }
    }

    private void refresh()
    {
        fitter.enabled = false;
        fitter.enabled = true;
    }

    public void clear()
    {
        destoryChild(cateNameParent);
        destoryChild(itemParent);
    }

    void destoryChild(Transform parent)
    {
        // Destroy is deferred until the end of the frame, so childCount and the child indices stay
        // stable while this loop runs.
        for (int i = 0; i < parent.childCount; i++)
        {
            Destroy(parent.GetChild(i).gameObject);
        }
    }
}
