/*
 * Drives a three-panel help screen: buttons switch between a start panel, a type panel and a
 * making-method panel, fill their texts from the inspector string arrays, and pass the chosen mode
 * to HLPModelManager.Instance. The arrow buttons step mCurIndex through Star_Leixing with
 * wraparound, and qie turns that index into a model type and caption.
 */
using UnityEngine;
using UnityEngine.UI;
using ZENNOTIA;

public class HLPMainUI : MonoBehaviour
{
    public Text Text_Chushi;
    public Text Text_Leixing;
    public Text Text_Zhizuofangfa;
    public Text Text_Tishi;
    /// <summary>
    /// String_Qiehuan uses slots 0, 1 and 2 as the start, type and making-method panels.
    /// </summary>
    public GameObject[] Panel;
    public string[] Star_ZhijiPingzhuang;
    public string[] Star_Leixing;
    public string[] Star_Tishi;
    public string Star_Chushiyemian;

    
    public Button Btn_Zuo;
    public Button Btn_You;
    public Button Btn_Leixing;
    public Button Btn_ZZFF;
    public Button Btn_Chushi;


    /// <summary>
    /// Only values 0 to 2 make qie change the model and caption.
    /// </summary>
    public int mCurIndex;

    void Start()
    {
        Btn_Leixing.onClick.AddListener(LeixingOnClick);
        Btn_Zuo.onClick.AddListener(preZhishi);
        Btn_You.onClick.AddListener(nextZhishi);
        Btn_Chushi.onClick.AddListener(UIInitialize);
        Btn_ZZFF.onClick.AddListener(ZZFZOnClick);
    }

    public void Show()
    {
        String_Qiehuan(HLPType.初始页面);
    }

    public void preZhishi()
    {
        // From 0 the index drops to -1 and wraps to the last entry, e.g. 2 when Star_Leixing has
        // three items.
        if (mCurIndex >= 0)
        {
            mCurIndex--;
        }
        if (mCurIndex == -1)
        {
            mCurIndex = Star_Leixing.Length - 1;
        }
                qie(mCurIndex);
    }
    public void nextZhishi()
    {
        // With three items, 2 steps to 3, which is then reset to 0.
        if (mCurIndex < Star_Leixing.Length)
        {
            mCurIndex++;
        }
        if (mCurIndex == Star_Leixing.Length)
        {
            mCurIndex = 0;
        }
        qie(mCurIndex);
    }

    private void qie(int Index) {
        // Index 0 disables the left button and 1 enables it again; 2 leaves it as it was, and any
        // other index changes nothing.
        switch (Index)
        {
            case 0:
                Btn_Zuo.interactable = false;
                HLPModelManager.Instance.ModelLeixing(HLPType.类型1);
                Text_Leixing.text = "　　"+Star_Leixing[0];
                break;
            case 1:
                Btn_Zuo.interactable = true;
                HLPModelManager.Instance.ModelLeixing(HLPType.类型2);
                Text_Leixing.text = "　　"+Star_Leixing[1];
                break;
            case 2:
                HLPModelManager.Instance.ModelLeixing(HLPType.类型3);
                Text_Leixing.text = "　　"+Star_Leixing[2];
                break;
        }
    }

    public void String_Qiehuan(HLPType type) {
        switch (type)
        {
            case HLPType.初始页面:
                Btn_Chushi.gameObject.SetActive(false);
                Panel[0].SetActive(true);
                Panel[1].SetActive(false);
                Panel[2].SetActive(false);
                Text_Chushi.text = "　　" + Star_Chushiyemian;
                break;
            case HLPType.类型页面:
                Btn_Chushi.gameObject.SetActive(true);
                Panel[0].SetActive(false);
                Panel[1].SetActive(true);
                Text_Leixing.text = "　　" + Star_Leixing[0];
                break;
            case HLPType.制作方法:
                Btn_Chushi.gameObject.SetActive(true);
                Panel[0].SetActive(false);
                Panel[2].SetActive(true);
                Text_Zhizuofangfa.text = "　　" + Star_ZhijiPingzhuang[0];
                break;
        }
    }
    
    /// <summary>
    /// Index 1 to 4 selects slot 0 to 3 in both Star_Tishi and Star_ZhijiPingzhuang; any other
    /// value leaves both texts as they are.
    /// </summary>
    public void Text_TishiMethod(int Index) { 
        switch(Index)
        {
            case 1:
                Text_Tishi.text = Star_Tishi[0];
                Text_Zhizuofangfa.text = "　　" + Star_ZhijiPingzhuang[0];
                break;
            case 2:
                Text_Tishi.text = Star_Tishi[1];
                Text_Zhizuofangfa.text = "　　" + Star_ZhijiPingzhuang[1];
                break;
            case 3:
                Text_Tishi.text = Star_Tishi[2];
                Text_Zhizuofangfa.text = "　　" + Star_ZhijiPingzhuang[2];
                break;
            case 4:
                Text_Tishi.text = Star_Tishi[3];
                Text_Zhizuofangfa.text = "　　" + Star_ZhijiPingzhuang[3];
                break;
        }
    }

    private void LeixingOnClick()
    {
        String_Qiehuan(HLPType.类型页面);
        // The first type is set before the page mode, in step with the Star_Leixing[0] caption
        // that String_Qiehuan just showed.
        HLPModelManager.Instance.ModelLeixing(HLPType.类型1);
        HLPModelManager.Instance.ModelLeixing(HLPType.类型页面);
    }

    private void ZZFZOnClick()
    {
        String_Qiehuan(HLPType.制作方法);
        HLPModelManager.Instance.ModelLeixing(HLPType.制作方法);
    }

    private void UIInitialize()
    {
        Show();
        // Back to 0 so the next arrow click steps from the first entry again.
        mCurIndex = 0;
        HLPModelManager.Instance.ModelLeixing(HLPType.类型2);
        HLPModelManager.Instance.ModelInitialize();
    }
}
