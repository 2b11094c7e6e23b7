/*
 * Fills one topic card from a zhuTiBean: title, subtitle, visit count, a background image from the
 * sprite cache, and a new badge. For purchased topics it also slides in a label with the remaining
 * time. init() must be called once to wire the click, which opens the topic scene with the bound
 * data.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ZhuTiItem : MonoBehaviour
    {
        public Button clickBtn;
        public Text titleText;
        public Text subTitleText;
        public Image bgImg;
		public GameObject freeFlag;
		public GameObject updateFlag;
		public GameObject weekNewFlag;
		private zhuTiBean mdata;
        public Text downloadCountText;
        public GameObject yidingyueObj;
        public Text dingyueLeftTimeText;

		public void init(){
			clickBtn.onClick.AddListener(clickItem);
		}
		
		private void clickItem(){
            // Skipped while zhutiItemScene is already loaded, so repeated taps do not open it
            // twice.
            if(!SceneManager.GetSceneByName("zhutiItemScene").isLoaded){
                PublicFunction.toZhuTiBaoOpenScene(mdata);
            }
		}
		
		
        public void initData(zhuTiBean bean)
        {
            yidingyueObj.SetActive(false);
            mdata = bean;
            titleText.text = bean.title;
            subTitleText.text = bean.subtitle;
            downloadCountText.text = bean.visitedcount + "";
            SpriteCacheUtils.getSpriteCache().load(bean.imageUrl, bgImg);

            int weekNew = PublicFunction.newZhishiState(bean.createdatetime);
            PublicFunction.Log(bean.title + "      " + weekNew);
            // A value of 7 or less from newZhishiState shows the new badge.
            if (weekNew <= 7)
            {
                weekNewFlag.SetActive(true);
            }
            else
            {
                weekNewFlag.SetActive(false);
            }
            // ispurchased is nullable, and null counts as not purchased. An empty remaining-time
            // string keeps the label hidden.
            if (mdata.ispurchased!=null&&(bool)mdata.ispurchased)
            {
                string leftTimeStr = PublicFunction.getLeftTime(mdata.enddate);
                if(!string.IsNullOrEmpty(leftTimeStr)){
                    yidingyueObj.SetActive(true);
                    dingyueLeftTimeText.text ="已购买（剩余"+leftTimeStr+"）";
                    var rt= yidingyueObj.GetComponent<RectTransform>();
                    // Label width and start offset follow the length of the time string: 2, 3 and
                    // 4 characters give 230, 250 and 270, and any other length gives 280. The
                    // label snaps to -width, then slides to 0 over 0.6 seconds.
                    int lp = 280;
                    if(leftTimeStr.Length==2){
                        rt.sizeDelta =new Vector2(230f,rt.sizeDelta.y);
                        lp = 230;
                    }else if(leftTimeStr.Length==3){
                        rt.sizeDelta =new Vector2(250f,rt.sizeDelta.y);
                        lp = 250;
                    }else if(leftTimeStr.Length==4){
                        rt.sizeDelta =new Vector2(270f,rt.sizeDelta.y);
                        lp = 270;
                    }
                    rt.DOAnchorPosX(-lp,0f);
                    rt.DOAnchorPosX(0,0.6f);
                }
            }
        }

        
    }
