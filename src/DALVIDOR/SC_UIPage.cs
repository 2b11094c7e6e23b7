/*
 * Runs a touch UI that switches between an introduction page, a structure page, a mini-game page
 * and an assembly page, and tells SC_Controller.Instance what to do with the 3D model on each
 * page. Start wires buttons, controller events and riceInfo events to the handlers. Each page
 * handler calls ChangedPage to pick the visible PageInfoPanel by name and fills panel slots from
 * SC_DataInfo.pageInfosDic. The handlers use panels[0] with 知识介绍, panels[1] with 结构, panels[2]
 * with 小游戏 and panels[3] with 组装 data. In the mini-game, WindPower raises levelIndex up to 18, and
 * Update lowers it by one every 3 seconds until it reaches 0. ChangedGameText maps the level to
 * one of four text bands and refreshes the texts only when the band changes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
namespace DALVIDOR {
    /// <summary>
    /// UI界面总控制
    /// </summary>
    public class SC_UIPage : MonoBehaviour {
        /// <summary>
        /// 风力文本
        /// </summary>
        private string windTxt = "无";
        /// <summary>
        /// 集合：面板
        /// </summary>
        public PageInfoPanel[] panels;

        /// <summary>
        /// 起始页按钮
        /// </summary>
        [Header("初始按钮：")]
        public Button backBtn;
        /// <summary>
        /// 结构按钮
        /// </summary>
        [Header("结构按钮：")]
        public Button structureBtn;
        /// <summary>
        /// 小游戏按钮
        /// </summary>
        [Header("小游戏按钮：")]
        public Button principleBtn;
        /// <summary>
        /// 组装按钮
        /// </summary>
        [Header("组装按钮：")]
        public Button makeBtn;
        /// <summary>
        /// 下一页按钮
        /// </summary>
        [Header("下一页按钮：")]
        public Button nextBtn;
        /// <summary>
        /// 前一页按钮
        /// </summary>
        [Header("前一页按钮：")]
        public Button preBtn;
        /// <summary>
        /// 播放或暂停动画按钮
        /// </summary>
        [Header("播放暂停拆解动画按钮：")]
        public Button playBtn;
        /// <summary>
        /// 自己组装按钮
        /// </summary>
        [Header("自己组装按钮：")]
        public Button selfMakeBtn;
        /// <summary>
        /// 播放动画按钮文本
        /// </summary>
        public Text playBtnTxt;
        /// <summary>
        /// 再来一次
        /// </summary>
        public Button restOneBtn;
        /// <summary>
        /// 关闭按钮
        /// </summary>
        public Button closeBtn;

        /// <summary>
        /// 当前页面的索引
        /// </summary>
        private int curIndex;

        /// <summary>
        /// 结构页面总数量
        /// </summary>
        private int structureLen;

        /// <summary>
        /// 是否播放动画
        /// </summary>
        public bool isPlayAni;

        /// <summary>
        /// 总组装UI
        /// </summary>
        public AssembleUI assUI;

        /// <summary>
        /// 完成提示：结束UI
        /// </summary>
        public GameObject finishUI;

        /// <summary>
        /// Mini-game panel: receives slider values, the wind text and the surplus value, and raises
        /// onClosedGameEvent and onOnceEvent, which Start subscribes to.
        /// </summary>
        public SC_RiceInfo riceInfo;

        /// <summary>
        /// 添加风力按钮
        /// </summary>
        [Header("增加风力：")]
        public Button addWindBtn;

        /// <summary>
        /// 漏斗开关按钮
        /// </summary>
        [Header("打开漏斗：")]
        public Button openBtn;

        /// <summary>
        /// Its sprite is swapped by ChangedButtonState. imgs[0] and imgs[1] are the closed and open
        /// sprites, and imgs[2] and imgs[3] are the matching pressed sprites, so imgs needs at
        /// least four entries.
        /// </summary>
        [SerializeField]
        private Image openBtnImg;

        #region 改变按钮状态所对应的图片集
        /// <summary>
        /// 图片集合
        /// </summary>
        public Sprite[] imgs;
        #endregion

        /// <summary>
        /// 风力大小
        /// </summary>
        public int levelIndex;

        /// <summary>
        /// 用于记录文本值的修改
        /// </summary>
        public int txtIndex;
        /// <summary>
        /// 用于记录文本值的修改
        /// </summary>
        public int oldTxtIndex;

        /// <summary>
        /// 是否启用计时器
        /// </summary>
        public bool isTicking;
        /// <summary>
        /// 计时器
        /// </summary>
        public float mTimer;

        /// <summary>
        /// Funnel toggle state, flipped by OnOpenEvent and set back to false by ReStartGame.
        /// </summary>
        public bool isOpen;

        /// <summary>
        /// 放置模型的序号（变动的索引）
        /// </summary>
        public int index;

        // Use this for initialization
        void Start() {
            #region 初始页按钮组
            //返回
            backBtn.onClick.AddListener(OnBackEvent);
            //结构页按钮
            structureBtn.onClick.AddListener(OnStructureEvent);
            //小游戏
            principleBtn.onClick.AddListener(OnPrincipleEvent);
            //下一步
            nextBtn.onClick.AddListener(OnNextEvent);
            //上一步
            preBtn.onClick.AddListener(OnPreEvent);
            //组装
            makeBtn.onClick.AddListener(OnAssembleEvent);
            // Number of structure pages; OnPreEvent and OnNextEvent wrap curIndex within
            // 0..structureLen-1. The 结构 entry must already be in pageInfosDic when Start runs.
            structureLen = SC_DataInfo.pageInfosDic["结构"].mainStr.Length;
            //播放/暂停动画
            playBtn.onClick.AddListener(OnPlayAniEvent);
            //自己组装
            selfMakeBtn.onClick.AddListener(OnSelfMakeEvent);

            //增加风力
            addWindBtn.onClick.AddListener(WindPower);
            //启用漏斗
            openBtn.onClick.AddListener(OnOpenEvent);

            //完成提示UI
            SC_Controller.Instance.finished += FinishedUI;
            // The controller's showModelPanel event runs the same handler as selfMakeBtn, so both
            // open the assembly UI the same way.
            SC_Controller.Instance.showModelPanel += OnSelfMakeEvent;

            //完成界面的关闭
            closeBtn.onClick.AddListener(() => {
                // Closing the finish dialog hides it and returns to the introduction page through
                // OnBackEvent.
                finishUI.SetActive(false);
                // Shrinks the first child to 0 so that the next FinishedUI pop-in tween grows it
                // from nothing.
                finishUI.transform.GetChild(0).DOScale(0, 0.1f);
                OnBackEvent();
            });
            //完成界面的再来一次
            restOneBtn.onClick.AddListener(OnResetOneEvent);

            // Closing the mini-game does a full return to the introduction page.
            riceInfo.onClosedGameEvent += OnBackEvent;
            // The mini-game's "once more" event resets only the wind and funnel state; the current
            // page stays as it is.
            riceInfo.onOnceEvent += ReStartGame;
            #endregion

            //拖拽添加事件
            AddDragEvent();
        }

        /// <summary>
        /// Toggles the funnel. The button sprite follows isOpen (1 for open, 0 for closed), and
        /// SC_Controller.Open gets the new state with a second argument of 1.
        /// </summary>
        private void OnOpenEvent() {
            if (isOpen == false) {
                isOpen = true;
                ChangedButtonState(1);
                SC_Controller.Instance.Open(true, 1);
            } else {
                isOpen = false;
                ChangedButtonState(0);
                SC_Controller.Instance.Open(false, 1);
            }

        }

        /// <summary>
        /// _index is 0 (closed) or 1 (open). The normal sprite is imgs[_index] and the pressed
        /// sprite is imgs[_index + 2], so opening uses imgs[1] and imgs[3]. The new SpriteState
        /// sets only the pressed sprite; its other sprites keep their default values.
        /// </summary>
        private void ChangedButtonState(int _index) {
            openBtnImg.sprite = imgs[_index];
            openBtn.spriteState = new SpriteState() {
                pressedSprite = imgs[_index + 2]
            };
        }
        // Update is called once per frame
        void Update() {
            // The wind decays only while isTicking, which WindPower sets and the zero branch below
            // clears.
            if (isTicking) {
                mTimer += Time.deltaTime;
                // Every 3 seconds the level drops by one. From level 2 the level is 1 after 3 s
                // and 0 after 6 s; at 9 s the else branch stops the timer.
                if (mTimer > 3) {
                    mTimer = 0;
                    if (levelIndex > 0) {
                        levelIndex--;
                        // The slider is updated only when the level actually drops, not on the
                        // tick that stops the timer.
                        riceInfo.UpdateSliderValues(levelIndex);
                    } else {
                        isTicking = false;
                        mTimer = 0;
                        levelIndex = 0;
                    }
                    // Runs on every tick, including the one that stops the timer. The text and the
                    // controller's wind are refreshed even when the level stays at 0.
                    ChangedGameText(levelIndex);
                    SC_Controller.Instance.AddWind(levelIndex);
                }
            }
        }
        /// <summary>
        /// 添加风力
        /// </summary>
        void WindPower() {
            // Each press turns on the decay timer, so Update will later lower the level again.
            isTicking = true;
            // Update resets mTimer whenever it passes 3, so a press normally lands here. Setting
            // mTimer to 0 restarts the 3-second countdown, and the next decay step comes 3 s after
            // the last press.
            if (mTimer < 3) {
                mTimer = 0;
                // The level is capped at 18. Pressing at the cap still resends 18 to the slider,
                // the controller and the text.
                if (levelIndex < 18) {
                    levelIndex++;
                }
                riceInfo.UpdateSliderValues(levelIndex);
                SC_Controller.Instance.AddWind(levelIndex);
                ChangedGameText(levelIndex);
            }
        }
        /// <summary>
        /// Maps the wind level to a band: 0 is 无, 1–5 is 弱, 6–13 is 正常 and 14–18 is 强. For example,
        /// level 6 gives txtIndex 2 and 正常.
        /// </summary>
        private void ChangedGameText(int _index) {
            //无风
            if (_index == 0) {
                windTxt = "无";
                txtIndex = 0;
                //弱
            } else if (_index < 6) {
                txtIndex = 1;
                windTxt = "弱";
                //中
            } else if (_index >= 6 && _index <= 13) {
                windTxt = "正常";
                txtIndex = 2;
                //强
            } else {
                txtIndex = 3;
                windTxt = "强";
            }
            //优化内存
            if (txtIndex == oldTxtIndex) {
                return;
            }
            // Looks up the UIinterface object by name on each band change and sends it the band
            // number. DontRequireReceiver means no error is raised if that object has no
            // playAniClip method.
            GameObject.Find("UIinterface").SendMessage("playAniClip", txtIndex, SendMessageOptions.DontRequireReceiver);
            // Slot 1 of the mini-game panel shows the 小游戏 entry that matches the band.
            panels[2].SetPageInfo(SC_DataInfo.pageInfosDic, "小游戏", 1, txtIndex);
            riceInfo.UpdateWindText(windTxt);
            oldTxtIndex = txtIndex;
        }

        /// <summary>
        /// 结束界的：再来一次
        /// </summary>
        private void OnResetOneEvent() {
            // Hides the finish dialog and shrinks it back to 0 for the next pop-in, then resets
            // the assembly data. This passes true, while OnBackEvent passes false, and the current
            // page is left as it is.
            finishUI.SetActive(false);
            finishUI.transform.GetChild(0).DOScale(0, 0.1f);
            SC_Controller.Instance.ResetAssembleModelData(true);
        }

        /// <summary>
        /// 拖拽物体添加事件
        /// </summary>
        void AddDragEvent() {
            // Forwards the start and end of a drag on every assembly item to the controller. It
            // runs once, from Start; running it again would add a second handler per item.
            for (int i = 0; i < assUI.items.Length; i++) {
                //开始拖拽
                assUI.items[i].onStartDarg += SC_Controller.Instance.StartDragModel;
                //结束拖拽
                assUI.items[i].onEndDarg += SC_Controller.Instance.EndDragModel;
            }
        }

        /// <summary>
        /// Shows the finish dialog when the controller raises finished. Its first child grows to
        /// 1.2 over 0.5 s, then bounces back to 1 over 0.2 s, starting from the 0 scale set when
        /// the dialog was last closed.
        /// </summary>
        private void FinishedUI() {
            finishUI.SetActive(true);
            finishUI.transform.GetChild(0).DOScale(1.2f, 0.5f).OnComplete(() => {
                finishUI.transform.GetChild(0).DOScale(1, 0.2f).SetEase(Ease.OutBounce);
            });

        }
        #region 第三页（组装）：开始组装按钮
        /// <summary>
        /// Leaves the assembly info panel for the drag-and-drop assembly UI and has the controller
        /// start the self-assembly mode.
        /// </summary>
        private void OnSelfMakeEvent() {
            panels[3].Hide();
            assUI.Show();
            SC_Controller.Instance.Pinzhuang();
        }
        #endregion

        #region 第二页：动画播放
        /// <summary>
        /// The button label is the play state. If the label reads 播放动画, the animation starts and
        /// the label becomes 暂停动画; any other label is treated as playing and pauses it.
        /// </summary>
        private void OnPlayAniEvent() {
            if (playBtnTxt.text == "播放动画") {
                playBtnTxt.text = "暂停动画";
                SC_Controller.Instance.AssembleModel(true);
            } else {
                playBtnTxt.text = "播放动画";
                SC_Controller.Instance.AssembleModel(false);
            }
        }
        #endregion

        #region 第四页步骤按钮组
        //进入组装页
        private void OnAssembleEvent() {
            // Starts the assembly animation at once, so the label is set to 暂停动画 to keep
            // OnPlayAniEvent's toggle in step.
            SC_Controller.Instance.AssembleModel(true);
            playBtnTxt.text = "暂停动画";
            panels[0].HideTitle(false);
            ShowOrHideBackButton(true);
            ChangedPage("组装");
            panels[3].SetPageInfo(SC_DataInfo.pageInfosDic, "组装", 1, 0);
        }
        #endregion

        #region 第三页结构步骤切换
        //上一页
        private void OnPreEvent() {
            // Steps back with wrap-around. With structureLen 5, curIndex 0 becomes -1 and then 4.
            curIndex--;
            if (curIndex == -1) {
                curIndex = structureLen - 1;
            }
            // Slot 1 shows entry curIndex, slot 2 always shows entry 0, and slot 3 shows entry
            // curIndex + 1. OnNextEvent and OnStructureEvent use the same three calls and must
            // stay in step with this.
            panels[1].SetPageInfo(SC_DataInfo.pageInfosDic, "结构", 1, curIndex);
            panels[1].SetPageInfo(SC_DataInfo.pageInfosDic, "结构", 2, 0);
            panels[1].SetPageInfo(SC_DataInfo.pageInfosDic, "结构", 3, curIndex + 1);
            // The model tag follows the same index as the page text.
            TagManager.Instance.ShowTag(curIndex);
        }

        //下一页
        private void OnNextEvent() {
            // Steps forward with wrap-around. With structureLen 5, curIndex 4 becomes 5 and then
            // 0.
            if (curIndex < structureLen) {
                curIndex++;
            }

            if (curIndex == structureLen) {
                curIndex = 0;
            }
            panels[1].SetPageInfo(SC_DataInfo.pageInfosDic, "结构", 1, curIndex);
            panels[1].SetPageInfo(SC_DataInfo.pageInfosDic, "结构", 2, 0);
            panels[1].SetPageInfo(SC_DataInfo.pageInfosDic, "结构", 3, curIndex + 1);
            TagManager.Instance.ShowTag(curIndex);
        }
        #endregion

        #region 小游戏相关
        //小游戏
        private void OnPrincipleEvent() {
            //进入小游戏并打开动画控制
            SC_Controller.Instance.GameScene(true);
            // Entering the mini-game sends Open(false, 2) to the controller. The funnel's isOpen
            // and its sprite are reset by ReStartGame, not here.
            SC_Controller.Instance.Open(false, 2);
            panels[0].HideTitle(false);
            ShowOrHideBackButton(true);
            ChangedPage("小游戏");
            riceInfo.Show();
            // Slots 1 and 2 start at entry 0, the no-wind band, to match levelIndex 0.
            panels[2].SetPageInfo(SC_DataInfo.pageInfosDic, "小游戏", 1, 0);
            panels[2].SetPageInfo(SC_DataInfo.pageInfosDic, "小游戏", 2, 0);

        }
        #endregion

        #region 第二页 结构相关：此处采用父子关系而不是数据关系
        //结构
        private void OnStructureEvent() {
            // curIndex is not reset here or in OnBackEvent, so returning to the structure page
            // resumes at the last page viewed.
            panels[0].HideTitle(false);
            ShowOrHideBackButton(true);
            ChangedPage("结构");
            // The tag follows curIndex, so the tag and the page text stay on the same part.
            TagManager.Instance.ShowTag(curIndex);
            panels[1].SetPageInfo(SC_DataInfo.pageInfosDic, "结构", 1, curIndex);
            panels[1].SetPageInfo(SC_DataInfo.pageInfosDic, "结构", 2, 0);
            panels[1].SetPageInfo(SC_DataInfo.pageInfosDic, "结构", 3, curIndex + 1);
        }
        #endregion

        #region 返回按钮
        //1:进入第一页
        private void OnBackEvent() {
            //拆开已组装的模型
            assUI.Hide(null);
            // Returns everything to the introduction page. The back button is hidden, the
            // mini-game and assembly states are reset, the tags are hidden, and the controller's
            // model data, principle state and assembly animation are reset.
            ShowOrHideBackButton(false);
            SC_Controller.Instance.GameScene(false);
            ChangedPage("知识介绍");
            // Clears the wind and funnel state before the mini-game panel is hidden.
            ReStartGame();
            riceInfo.Hide();
            TagManager.Instance.HideTag();
            SC_Controller.Instance.ResetData();
            SC_Controller.Instance.RestPrinciple();
            SC_Controller.Instance.AssembleModel(false);
            SC_Controller.Instance.ResetAssembleModelData(false);
        }

        /// <summary>
        /// Resets wind level, timer and funnel state, zeroes the slider, sets the surplus to 100
        /// and shows the closed funnel sprite. It calls nothing on the controller.
        /// </summary>
        private void ReStartGame() {
            levelIndex = 0;
            isTicking = false;
            mTimer = 0;
            isOpen = false;
            riceInfo.UpdateSliderValues(0.0f);
            riceInfo.SetSurplus(100.0f);
            ChangedButtonState(0);
        }
        #endregion

        /// <summary>
        /// 改变页面
        /// </summary>
        /// <param name="_pageName"></param>
        void ChangedPage(string _pageName) {
            // Shows every panel whose pageName equals _pageName and hides the rest. A name that
            // matches no panel hides them all.
            for (int i = 0; i < panels.Length; i++) {
                if (panels[i].pageName == _pageName) {
                    panels[i].Show();
                } else {
                    panels[i].Hide();
                }
            }
        }

        /// <summary>
        /// UI显示
        /// </summary>
        public void Show() {
            // Activates the UI if needed and reloads SC_DataInfo. The introduction panel then
            // shows its title, with slots 0 and 1 set to entry 0, and the back button is hidden.
            if (!gameObject.activeSelf) {
                gameObject.SetActive(true);
            }
            //初始化数据
            SC_DataInfo.InitData();
            panels[0].HideTitle(true);
            panels[0].SetPageInfo(SC_DataInfo.pageInfosDic, "知识介绍", 0, 0);
            panels[0].SetPageInfo(SC_DataInfo.pageInfosDic, "知识介绍", 1, 0);
            ShowOrHideBackButton(false);
        }
        /// <summary>
        /// UI隐藏
        /// </summary>
        public void Hide() {
            // Deactivates the whole UI object; the page state and wind state are kept.
            if (gameObject.activeSelf) {
                gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// The back button is visible only on the structure, mini-game and assembly pages.
        /// </summary>
        private void ShowOrHideBackButton(bool _flag) {
            backBtn.gameObject.SetActive(_flag);
        }
    }
}
