/*
 * Runs the main screen, whose three panels (home, principle, mini-game) are switched by buttons
 * wired in Start. Each switch also sets model state through SNModelManager.Instance. The static
 * isPlay records whether the assembly drawer RecttransForm is closed, and both assembly buttons
 * call one toggle that slides it in or out with DOTween. isLuopan makes Btn_naqi alternate between
 * the AR view and the model view, swapping the label and description text. Initialize returns to
 * the home panel, closes the drawer and calls into SNModelManager and SNPlaneController.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace ZENNOTIA
{
    public class SNMainUI : MonoBehaviour
    {
        /// <summary>
        /// Static, so every SNMainUI shares it; true means the drawer is closed and the next
        /// assembly click opens it.
        /// </summary>
        public static bool isPlay = true;
        private bool isLuopan = true;
        public SNDrag[] snDrag;
        /// <summary>
        /// Needs at least three entries: 0 home, 1 principle, 2 mini-game.
        /// </summary>
        public GameObject [] Panel;
        public Button Btn_Yuanli;
        public Button Btn_Xiaoyouxi;
        public Button Btn_Chushi;
        public Button Btn_Zuzhuang;
        public Button Btn_Zuzhuangkai;
        public GameObject Game_Wenben;
        public Text Text_Xiaoyouxi;
        public GameObject RecttransForm;
        public Button[] btn1;
        public Button Btn_naqi;
        public Text[] Text_Luopan;
        public GameObject RayImager;
        public SNOnTrageer SnOnTrageer;
        public GameObject Game_Text;
        private void Start()
        {
            Btn_Yuanli.onClick.AddListener(Yuanli);
            Btn_Xiaoyouxi.onClick.AddListener(Xiaoyouxi);
            Btn_Chushi.onClick.AddListener(Initialize);
            Btn_Zuzhuang.onClick.AddListener(ZuzhuangOnClick);
            // Both assembly buttons share one handler, and isPlay, not the button pressed, decides
            // the direction.
            Btn_Zuzhuangkai.onClick.AddListener(ZuzhuangOnClick);
            Btn_naqi.onClick.AddListener(LuoPanOnClick);
        }

        public void Show()
        {
            Panel[0].SetActive(true);
            Panel[1].SetActive(false);
            Panel[2].SetActive(false);
            // The reset button appears only once a content panel is open.
            Btn_Chushi.gameObject.SetActive(false);
        }
        /// <summary>
        /// 原理
        /// </summary>
        public void Yuanli()
        {
            commonality(1);
        }

        /// <summary>
        /// 小游戏
        /// </summary>
        public void Xiaoyouxi()
        {
            commonality(2);
        }

        public void commonality(int Index)
        {
            // Btn_naqi is offered only in AR mode. Only the home panel is hidden here, so opening
            // one content panel does not close the other.
            if (Index ==1)
            {
                if (jixie.StartManager.inArMode)
                {
                    Btn_naqi.gameObject.SetActive(true);
                }
                else
                {
                    Btn_naqi.gameObject.SetActive(false);
                }
                Panel[0].SetActive(false);
                Panel[1].SetActive(true);
                Btn_Chushi.gameObject.SetActive(true);
                SNModelManager.Instance.ShaoStart();
                SNModelManager.Instance.FangxianIs(true);
            }

            // Index 2 hides the spoon model for the mini-game; any other Index changes nothing.
            if (Index==2)
            {

                Panel[0].SetActive(false);
                Panel[2].SetActive(true);
                Btn_Chushi.gameObject.SetActive(true);
                Game_Wenben.SetActive(true);
                SNModelManager.Instance.Xiaoyouxi();
                
                Text_Xiaoyouxi.text = "\u2000\u2000《论衡》中指出“司南之杓，投之于地，其柢指南。”这里的“杓”同“勺”。为了复原司南的真实样子，我们查阅了司南发明时期的几种勺子样式，请你为司南选择一个最合适的勺形样式吧！";


            }
        }

        /// <summary>
        /// 组装
        /// </summary>
        public void ZuzhuangOnClick()
        {
            if(isPlay)
            {
                Zuzhuang(true);
                Game_Wenben.SetActive(false);
            }
            else
            {
                Zuzhuang(false);
     
            }
        }

        /// <summary>
        /// ui开启部分组装部分
        /// </summary>
        public void Zuzhuang(bool IsZuzhuang)
        {
            if (IsZuzhuang == true)
            {
                Btn_Zuzhuang.gameObject.SetActive(false);
                Btn_Zuzhuangkai.gameObject.SetActive(true);
                Game_Wenben.SetActive(false);
                // Opening slides the drawer to local X 0 in 0.5s, then shakes each btn1 button 100
                // units along X for 0.6s.
                RecttransForm.transform.DOLocalMoveX(0f, 0.5f).SetEase(Ease.Linear).OnComplete(() => {
                    #region     
                    for (int i = 0; i < btn1.Length; i++)
                    {
                        btn1[i].transform.DOShakePosition(0.6f, new Vector3(100f, 0f, 0f), 10, 90, false, true);
                    }
                    #endregion
                });
                // isPlay flips at once rather than when the slide ends, so a click during the
                // slide starts the opposite one.
                isPlay = false;
            }
            else
            {
                Btn_Zuzhuang.gameObject.SetActive(true);
                Btn_Zuzhuangkai.gameObject.SetActive(false);

                RecttransForm.transform.DOLocalMoveX(2000f, 0.5f).SetEase(Ease.Linear).OnComplete(() => {
                    #region     
                    // The text reappears only after the drawer has reached local X 2000.
                    Game_Wenben.SetActive(true);
                    #endregion
                });
                isPlay = true;
            }
        }

        /// <summary>
        /// 文本修改 切换
        /// </summary>

        public void TextcChange(bool isPlay)
        {
            // The parameter hides the static isPlay. True enters the AR view and sets isLuopan
            // false, so the next Btn_naqi click leaves it.
            if (isPlay == true)
            {
                Game_Text.SetActive(true);
                SNModelManager.Instance.ArLuoPan(true);

                Text_Luopan[0].text = "放下罗盘";
                Text_Luopan[1].text = "　　拿起罗盘后，磁勺一直指向南方，拨动罗盘使勺柄对准“午”字，此时“午”字对准南方，相应的，“子”字对准的就是北方，“酉”字对准西方，“卯”字对准东方。";
                RayImager.SetActive(false);
                isLuopan = false;
            }
            else
            {
                Game_Text.SetActive(false);
                SNModelManager.Instance.ArLuoPan(false);
                
                Text_Luopan[0].text = "拿起罗盘";
                Text_Luopan[1].text = "　　地球存在磁场，天然磁石也存在磁场，磁场之间会相互作用（同斥异吸），中国古人很早就发现了这一现象，并用它来指示方向。司南上的小勺就是由天然磁石切割打磨而成的，使用时转动磁勺，等磁勺停止后勺柄会指示南方，此时转动罗盘使勺柄对准“午”字，就可以知道其它方位。";
                RayImager.SetActive(true);
                isLuopan = true;
            }
        }
        public void LuoPanOnClick()
        {
            if (isLuopan)
            {
                TextcChange(true);

            }
            else
            {
                TextcChange(false);
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void Initialize()
        {

            // Show and then Zuzhuang(false) bring back the home panel and start closing the
            // drawer, which sets isPlay true.
            Show();
            Zuzhuang(false);

            SnOnTrageer.Game_Xianshi = null;
            SNModelManager.Instance.ModelInitialize();
            SNModelManager.Instance.ShaoInitialize();
            SN.SNPlaneController.Instance.OnRestData();
            // Repeats ModelInitialize's ArLuoPan(false), but also restores the label, the
            // description and RayImager, and sets isLuopan true.
            TextcChange(false);
        }
    }
}
