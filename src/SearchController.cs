/*
 * The search screen: it loads hot search words on Start, runs keyword searches and keeps a short
 * search history. Hot words and history entries are Searchitem chips whose button copies the full
 * word into the input and calls doSearch(true). doSearch(true) records history, clears the result
 * layouts, requests results and builds cards from prefabs of sibling components when the response
 * arrives. doSearch(false) rebuilds the history chips instead. History lives in PlayerPrefs as a
 * count key plus one indexed key per word.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System;
/// <summary>
/// 搜索页面
/// </summary>
public class SearchController : MonoBehaviour
{
    #region 页面节点
    public GameObject searchPage;

    public GameObject searchCompletePage;

    public InputField searchText;

    public Text kexueText, zhutiText, tushuText;

    public Transform kexueLayout, zhutiLayout, tushuLayout;
    #endregion


    # region 主脚本
    MainPageController kexueScript;
    ZhuTiDataSource zhutiScript;
    BookDataSource bookScript;
    #endregion

    #region 生动知识和知识包数据
    public GameObject searchDataPre;

    public Transform remenLayout;
    public Text searchOfMainPage;
    #endregion

    #region 历史记录数据结构
    public Transform lishiLayout;

    #endregion
    //搜索最大的相关数量
    [Tooltip("搜索结果最大数量")]
    public int searchCount=1000;

    public ContentSizeFitter c;
    /// <summary>
    /// Once the stored history is longer than this, addHistory drops the oldest word for each new
    /// one.
    /// </summary>
    public int resultDataCount = 10;
    // Use this for initialization
    void Start()
    {
        // These scripts must sit on the same GameObject; their prefabs and click handling are used
        // when building result cards.
        kexueScript = this.GetComponent<MainPageController>();
        zhutiScript = this.GetComponent<ZhuTiDataSource>();
        bookScript = this.GetComponent<BookDataSource>();
        ZhiShiWebRequestModel.getHotSearch(1000, 1
            , (success, result, reason) =>
            {

                List<HotSearchBean> hotSearches = new List<HotSearchBean>();
                if (success)
                {
                    hotSearches = (List<HotSearchBean>)result;
                }
                HandleOnRequestHotSearch(success, hotSearches, reason);
            }
            );
    }

    private void HandleOnRequestHotSearch(bool success, List<HotSearchBean> result, string reson)
    {

        if (success)
        {
            if (result != null)
            {
                for (int i = 0; i < result.Count; i++)
                {
                    HotSearchBean bean = result[i];
                    if (i == 0)
                    {
                        // The first hot word also becomes the prompt text on the main page.
                        searchOfMainPage.text = bean.hotsearchword;
                    }

                    GameObject child = GameObject.Instantiate(searchDataPre);

                    child.transform.parent = remenLayout;
                    // Parenting through transform.parent keeps world scale, so local scale is
                    // reset to 1 to size the chip to the layout.
                    child.transform.localScale = new Vector3(1, 1, 1);

                    Searchitem s = child.GetComponent<Searchitem>();
                    s.init(bean.hotsearchword);
                    s.btn.onClick.AddListener(() =>
                    {
                        // Uses the chip's stored full word, not its possibly shortened label.
                        searchText.text = s.content;
                        doSearch(true);
                    });
                }
            }
        }

    }


    public void doSearch(bool now)
    {
        //执行搜索
        if (now)
        {
            if (string.IsNullOrEmpty(searchText.text))
            {
                // An empty input returns before the pages switch, so the screen stays as it was.
                return;
            }
            //保存搜索历史
            addHistory(searchText.text);
            // Old cards are destroyed and unparented before new results arrive.
            clearChildren(kexueLayout);
            clearChildren(tushuLayout);
            clearChildren(zhutiLayout);
            // Only the product count and list are filled from this response.
            ZhiShiWebRequestModel.getSearchResult(searchText.text, searchCount, 1
            , (success, result, reson) =>
            {
                List<ZhiShiItemBean> products = new List<ZhiShiItemBean>();
                if (success)
                {
                    products = (List<ZhiShiItemBean>)result;
                }
                SearchResultBean searchResult = new SearchResultBean();
                searchResult.productcount = products.Count;
                searchResult.productlist = products;
                HandleOnRequestSearchResult(success, searchResult, reson);
            }
            );

        }
        //会显示历史记录
        else
        {
            clearChildren(lishiLayout);
            // When nothing is stored this is a one-element array holding null, which the empty
            // check below skips.
            string[] values = GetStringArray();
            values = values.Distinct().ToArray();
            foreach (string value in values)
            {
                if (!string.IsNullOrEmpty(value))
                {
                    GameObject child = GameObject.Instantiate(searchDataPre);

                    child.transform.parent = lishiLayout;
                    child.transform.localScale = new Vector3(1, 1, 1);

                    Searchitem s = child.GetComponent<Searchitem>();
                    s.init(value);
                    s.btn.onClick.AddListener(() =>
                    {
                        searchText.text = s.content;
                        doSearch(true);
                    });
                }
            }

        }
        // Pages switch at once; result cards appear later, when the request returns.
        searchPage.SetActive(!now);
        searchCompletePage.SetActive(now);
    }

    /// <summary>
    /// 处理服务器的搜索数据
    /// </summary>
    /// <param name="success"></param>
    /// <param name="srb"></param>
    /// <param name="reson"></param>
    private void HandleOnRequestSearchResult(bool success, SearchResultBean srb, string reson)
    {
        if (success)
        {
            if (srb != null)
            {
                initData(srb);

                // refresh is invoked by name after 0.1 seconds, so the layout is recomputed once
                // the new cards are in place.
                Invoke("refresh", 0.1f);
            }
        }
    }

    private void clearChildren(Transform layout)
    {
        foreach (Transform child in layout)
        {
            Destroy(child.gameObject);
        }
        // Destroy only takes effect at the end of the frame, so the children are also detached now
        // to leave the layout empty at once.
        layout.DetachChildren();
    }

    void refresh()
    {
        // Turning the fitter off and on makes it recompute its size for the new content.
        c.enabled = false;
        c.enabled = true;
    }

    public void canCel()
    {
    }

    /// <summary>
    /// 初始化搜索界面
    /// </summary>
    /// <param name="data"></param>
    private void initData(SearchResultBean data)
    {
        kexueText.text = "生动科学（" + data.productcount + ")";
        zhutiText.text = "主题包（" + data.themecount + ")";
        tushuText.text = "图书配套（" + data.bookcount + ")";
        if (data.productcount > 0)
        {
            kexueLayout.gameObject.SetActive(true);
            //生动科学
            for (int i = 0; i < data.productcount; i++)
            {
                ZhiShiItemBean t = data.productlist[i];

                // data is assigned before initResourceCard because that method reads it.
                GameObject card = GameObject.Instantiate(kexueScript.ZhiShiCard);
                card.transform.parent = kexueLayout;
                card.transform.localScale = new Vector3(1, 1, 1);

                ResourceItem ri = card.GetComponent<ResourceItem>();
                ri.data = t;
                int visitedCount = 0;
                visitedCount = t.visitedcount;
                ri.initResourceCard(t.id, visitedCount, t.title, t.subtitle, false, false, t.iconpath);
                // Clicks go to MainPageController; ResourceItem.init is not called here.
                ri.btn.onClick.AddListener(() =>
                {
                    kexueScript.doResourseItemClickAction(ri.data);
                });
            }
        }
        else
        {
            kexueLayout.gameObject.SetActive(false);
        }
        if (data.bookcount > 0)
        {
            tushuLayout.gameObject.SetActive(true);
             //图书配套
            for (int i = 0; i < data.bookcount; i++)
            {
                BookItemBean t = data.booklist[i];

                GameObject card = GameObject.Instantiate(bookScript.bookPrefab);
                BookItem bi = card.GetComponent<BookItem>();
                bi.init(t);
                bi.init();
                card.transform.parent = tushuLayout;
                card.transform.localScale = new Vector3(1, 1, 1);
            }
        }
        else
        {
            tushuLayout.gameObject.SetActive(false);
        }
        // The theme section is only hidden here; no theme cards are built.
        if (data.themecount<=0)
        {
            zhutiLayout.gameObject.SetActive(false);
        }
    }


    #region 搜索历史
    /// <summary>
    /// The count is stored under HistoryKeyWordsStringArray, and each word under that key plus its
    /// index; two words use indexes 0 and 1 with count 2.
    /// </summary>
    static string historyKey = "HistoryKeyWords";

    public static void SetStringArray(string[] value)
    {

        for (int i = 0; i < value.Length; i++)
        {
            PlayerPrefs.SetString(historyKey + "StringArray" + i, value[i]);
        }

        // A shorter array leaves older indexed keys in place, but reads stop at the stored count.
        PlayerPrefs.SetInt(historyKey + "StringArray", value.Length);
    }

    public static string[] GetStringArray()
    {
        // With no stored count this returns a one-element array holding null; addHistory treats
        // that as first use.
        string[] value = new string[1];

        if (PlayerPrefs.GetInt(historyKey + "StringArray") != 0)
        {
            value = new string[PlayerPrefs.GetInt(historyKey + "StringArray")];
            for (int i = 0; i < value.Length; i++)
            {
                value[i] = PlayerPrefs.GetString(historyKey + "StringArray" + i);
            }
        }

        return value;
    }

    void addHistory(string word)
    {
        string[] history = GetStringArray();
        //首次进入应用为空
        if (history.Length == 1 && string.IsNullOrEmpty(history[0]))
        {
            history[0] = word;
            SetStringArray(history);
            return;
        }
        //被搜索的关键词存在
        foreach (string s in history)
        {
            // A word already in history returns without moving it.
            if (word.Equals(s))
            {
                return;
            }
        }
        // History grows while its length is at most resultDataCount, so with 10 it reaches 11.
        // After that, each new word shifts every entry left, dropping the oldest, and is written
        // at the end.
        if (history.Length > resultDataCount)
        {
            for (int i = 0; i < history.Length; i++)
            {
                if (i < history.Length - 1)
                {
                    history[i] = history[i + 1];
                }
                else
                {
                    history[i] = word;
                }
            }
            history = history.Distinct().ToArray();
            SetStringArray(history);
        }
        else
        {
            string[] newHistory = new string[history.Length + 1];
            for (int i = 0; i < history.Length; i++)
            {
                newHistory[i] = history[i];
            }
            newHistory[history.Length] = word;
            newHistory = newHistory.Distinct().ToArray();
            SetStringArray(newHistory);
        }
    }

    #endregion

    /// <summary>
    /// Unlike clearChildren, this destroys children without detaching them, so childCount stays the
    /// same until the end of the frame.
    /// </summary>
    public void release()
    {
        for (int i = 0; i < kexueLayout.childCount; i++)
        {

            Destroy(kexueLayout.GetChild(i).gameObject);
        }
        for (int i = 0; i < tushuLayout.childCount; i++)
        {

            Destroy(tushuLayout.GetChild(i).gameObject);
        }
        for (int i = 0; i < zhutiLayout.childCount; i++)
        {

            Destroy(zhutiLayout.GetChild(i).gameObject);
        }
        for (int i = 0; i < lishiLayout.childCount; i++)
        {

            Destroy(lishiLayout.GetChild(i).gameObject);
        }
    }
}
