/*
 * Binds one resource tile: its name, its version, a highlight if its name equals the selected
 * name, and a picture from the sprite cache. The picture's height is fitted once it loads. A click
 * highlights this tile and passes its bean to the handler set by setClickHandler.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class zhutiDetailViewItem : MonoBehaviour
    {
        //气泡名字
        public Text nameText;
    [SerializeField]
    public Image picImg;
    public GameObject loadingImgObj;
        //气泡数值
        public Text numText;
	    public Text VersionText;
        public Button clickBtn;
		public Image bgImg;
	   public Sprite resourceNormalUI; 
	    public Sprite resourceClickedUI; 
        private Action<BookResourceItemBean> clickhandler ;
        private BookResourceItemBean mdata;

        // Use this for initialization
        public void init()
        {
            clickBtn.onClick.AddListener(click);
        }
		
		public void setClickHandler(Action<BookResourceItemBean> click){
			 clickhandler = click;
		}

        public void initData(BookResourceItemBean data,string curSelectName)
        {
            mdata = data;
            nameText.text = data.name;
			if(data.name==curSelectName){
				bgImg.sprite = resourceClickedUI;
			}else{
				bgImg.sprite = resourceNormalUI;
			}
            SpriteCacheUtils.getSpriteCache().load(data.resImgurl,picImg,calculateImageRect);
            VersionText.text = data.version;
        }

        private void calculateImageRect(string backurl){
            // The tile may have been rebound to another entry before the image arrived, so only
            // the current URL resizes it. Height keeps the sprite's aspect ratio at the fixed
            // width, e.g. width 200 and a 400x600 sprite give 300.
            if(backurl==mdata.resImgurl){
                var rt = picImg.GetComponent<RectTransform>();
                float width = rt.sizeDelta.x;
                float  height = width*picImg.sprite.rect.height/picImg.sprite.rect.width;
                loadingImgObj.SetActive(false);
                rt.sizeDelta=new Vector2(rt.sizeDelta.x,height);
                picImg.DOColor(new Color(1,1,1,1),0.5f);
            }
        }

        private void click()
        {
			// Only this tile's background changes; other tiles keep theirs until they are rebound.
			bgImg.sprite = resourceClickedUI;
            if (clickhandler!=null)
            {
                clickhandler(mdata);
            }
        }
		
    }
