/*
 * Holds the UI pieces of one book card and fills them from a BookResourceItemBean, loading the
 * cover through the sprite cache and resizing it once it arrives.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BookResourceItemEle
{
    public GameObject mRootObj;
    public Text nameText;
    public Image picImg;
    public GameObject loadingImgObj;
    public Text pageText;
    public Text numText;
    public Text VersionText;
    public Button clickBtn;

    private BookResourceItemBean mdata;

    public void setImg(BookResourceItemBean itemData, string numStr)
    {
        // Kept so the async callback can tell whether this slot still shows the same entry.
        this.mdata = itemData;
        this.mRootObj.SetActive(true);
        this.nameText.text = itemData.name;
        this.VersionText.text = "版本：" + itemData.version;
        this.pageText.text = string.Format("第{0}页", itemData.pageNum);
        this.numText.text = numStr;
        SpriteCacheUtils.getSpriteCache().load(itemData.resImgurl, picImg, (String backurl) =>
        {
            // A reused slot may be given another entry before the load finishes; a URL that no
            // longer matches leaves the slot untouched.
            if (backurl == mdata.resImgurl)
            {
                RectTransform rs = picImg.GetComponent<RectTransform>();
                // Keeps the sprite's aspect ratio at the current width: width 200 and a 400x600
                // sprite give height 300.
                float hg = rs.sizeDelta.x * picImg.sprite.rect.height / picImg.sprite.rect.width;
                this.loadingImgObj.SetActive(false);
            
                rs.sizeDelta = new Vector2(rs.sizeDelta.x, hg);

                picImg.DOColor(new Color(1, 1, 1, 1), 0.5f);   
                
            }
         
        });
    }
}
