/*
 * Drives the elevator lesson's UI. Start wires the page buttons, structure paging, four floor
 * buttons and the braking-model controls, and subscribes to three ElevatorController delegates so
 * the floor buttons, the running text and the back button follow the elevator. Each page handler
 * shows one panel by its pageName, fills it from DiantiInfoData.pageInfosDic and drives the
 * cameras or the elevator through their Instance singletons. curIndex pages the "结构" entries,
 * while curModelIndex and isClick track the shown braking model and whether its animation is on.
 * Start reads the "结构" entry, so the data must be filled before Start runs; Show fills it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DALVIDOR {
    public class DiantiMainPage : MonoBehaviour {
        /// <summary>
        /// 信息页面:
        /// 0：知识介绍，
        /// 1：结构，
        /// 2：运作，
        /// 3：安全制动
        /// </summary>
        public PageInfoPanel[] panels;

        [Header("初始按钮：")]
        public Button backBtn;

        [Header("结构按钮：")]
        public Button structureBtn;

        [Header("运作按钮：")]
        public Button principleBtn;

        [Header("安全制动按钮：")]
        public Button makeBtn;

        [Header("下一页按钮：")]
        public Button nextBtn;

        [Header("前一页按钮：")]
        public Button preBtn;

        /// <summary>
        /// Floor buttons for floors 1 to 4 in order; ToFloor and ChangedFloorButtonState map floor
        /// n to btns[n - 1].
        /// </summary>
        public Button[] btns;
        /// <summary>
        /// Normal floor-button sprites sit at the same indices as btns; the highlighted sprite for
        /// floor n is taken from index n + 3, so four buttons need eight entries.
        /// </summary>
        public Sprite[] images;

        public Button gameBtn;
        /// <summary>
        /// Indices 0 to 3 serve braking model 0 and indices 4 to 7 are shared by models 1 and 2.
        /// </summary>
        public Sprite[] gameImgs;

        public Button nextModelBtn;
        public Button preModelBtn;

        [SerializeField, Header("局部特写UI：")]
        GameObject texieImg;
        public Text texieTxt;

        /// <summary>
        /// Index of the shown "结构" entry, kept in 0 to structureLen - 1 by the paging handlers.
        /// </summary>
        public int curIndex = 0;
        public int curModelIndex = 0;
        /// <summary>
        /// True while ButtonEvent has started the current model's animation; each model switch
        /// clears it so the next toggle starts the new model's animation.
        /// </summary>
        public bool isClick;

        int structureLen;

        void Start() {
            //初始界面按钮：
            backBtn.onClick.AddListener(OnBackEvent);
            structureBtn.onClick.AddListener(OnStructureEvent);
            principleBtn.onClick.AddListener(OnPrincipleEvent);
            makeBtn.onClick.AddListener(OnShowModelEvent);

            //结构界面按钮：
            nextBtn.onClick.AddListener(OnNextEvent);
            preBtn.onClick.AddListener(OnPreEvent);
            // Count of structure entries, used as the wrap point for paging.
            structureLen = DiantiInfoData.pageInfosDic["结构"].mainStr.Length;

            //运行界面按钮：
            btns[0].onClick.AddListener(() => { ToFloor(1); });
            btns[1].onClick.AddListener(() => { ToFloor(2); });
            btns[2].onClick.AddListener(() => { ToFloor(3); });
            btns[3].onClick.AddListener(() => { ToFloor(4); });

            //安全制动界面按钮：
            nextModelBtn.onClick.AddListener(OnNextModelEvent);
            preModelBtn.onClick.AddListener(OnPreModelEvent);
            gameBtn.onClick.AddListener(OnGameButtonEvent);

            // These handlers are called by the controller when a trip starts, with its direction,
            // and when the door opens and finishes.
            ElevatorController.Instance.changedFloorLevel += ChangedFloorButtonState;
            ElevatorController.Instance.isLevelUp += ChangedLevelText;
            ElevatorController.Instance.resetButtonState += ResetButtonState;
        }


        /// <summary>
        /// Model 0 passes sprites 0 to 3 and animation 0; models 1 and 2 share sprites 4 to 7 and
        /// pass their own animation index.
        /// </summary>
        private void OnGameButtonEvent() {
            if (curModelIndex == 0) {
                ButtonEvent(2, 3, 0, 1, 0);
            } else if (curModelIndex == 1) {
                ButtonEvent(4, 5, 6, 7, 1);
            } else {
                ButtonEvent(4, 5, 6, 7, 2);
            }
        }

        /// <summary>
        /// Toggles the model animation. If isClick is true it stops it and shows _index1 with
        /// pressed sprite _index2; otherwise it starts it and shows _index3 with pressed _index4.
        /// It then flips isClick, and only model 0 also swaps its tips entry (1 while playing, 0
        /// when stopped). Example: model 0 with isClick false plays animation 0 and shows
        /// gameImgs[0].
        /// </summary>
        private void ButtonEvent(int _index1, int _index2, int _index3, int _index4, int _aniIndex) {
            Image img = gameBtn.GetComponent<Image>();

            if (isClick) {
                if (_aniIndex == 0) {
                    ChangedText(0, 0);
                }
                img.sprite = gameImgs[_index1];
                DiantiCameraController.Instance.PlayAni(_aniIndex, false);
                // A new SpriteState sets only the pressed sprite; its other transition sprites
                // keep their default empty values.
                gameBtn.spriteState = new SpriteState() { pressedSprite = gameImgs[_index2] };
                isClick = false;
            } else {
                if (_aniIndex == 0) {
                    ChangedText(0, 1);
                }
                DiantiCameraController.Instance.PlayAni(_aniIndex, true);
                img.sprite = gameImgs[_index3];
                gameBtn.spriteState = new SpriteState() { pressedSprite = gameImgs[_index4] };
                isClick = true;
            }
        }

        private void ChangedGameModel(int _index) {
            if (_index == 0) {
                DiantiCameraController.Instance.ZdCameraMove();
            } else if (_index == 1) {
                DiantiCameraController.Instance.AqqCameraMove();
            } else {
                DiantiCameraController.Instance.HcqCameraMove();
            }
        }

        /// <summary>
        /// Steps back through the three models, wrapping 0 to 2. ChangedText runs last, so for
        /// model 0 the tips entry ends at 0 rather than the 1 that ButtonEvent set.
        /// </summary>
        private void OnPreModelEvent() {
            isClick = false;
            curModelIndex--;
            if (curModelIndex == -1) {
                curModelIndex = 2;
            }
            ChangedGameModel(curModelIndex);
            OnGameButtonEvent();
            ChangedText(curModelIndex, 0);
        }

        private void OnNextModelEvent() {
            isClick = false;
            // Counts 0, 1, 2 and wraps 2 to 0 by stepping to 3 and resetting.
            if (curModelIndex < 3) {
                curModelIndex++;
            }
            if (curModelIndex == 3) {
                curModelIndex = 0;
            }
            ChangedGameModel(curModelIndex);
            OnGameButtonEvent();
            ChangedText(curModelIndex, 0);
        }

        /// <summary>
        /// Model 0 shows main entry 0, heading TopStr[0] and the tips line at _tipsIndex. Other
        /// models hide the tips and read main entry _index + 1 with TopStr[_index], so model 2
        /// reads main entry 3 and TopStr[2].
        /// </summary>
        private void ChangedText(int _index, int _tipsIndex) {
            if (_index == 0) {
                panels[3].SetPageInfo(DiantiInfoData.pageInfosDic, "安全制动", 1, 0);
                texieTxt.text = DiantiInfoData.pageInfosDic["安全制动"].TopStr[0];
                panels[3].tipsTxt.gameObject.SetActive(true);
                panels[3].SetPageInfo(DiantiInfoData.pageInfosDic, "安全制动", 2, _tipsIndex);
            } else {
                panels[3].SetPageInfo(DiantiInfoData.pageInfosDic, "安全制动", 1, _index + 1);
                texieTxt.text = DiantiInfoData.pageInfosDic["安全制动"].TopStr[_index];
                panels[3].tipsTxt.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Opens the braking page on model 0. isClick is cleared first so OnGameButtonEvent starts
        /// model 0's animation and sets its tips entry to 1, replacing the 0 set just above.
        /// </summary>
        private void OnShowModelEvent() {
            curModelIndex = 0;
            isClick = false;
            texieImg.SetActive(true);
            panels[0].HideTitle(false);
            ShowOrHideBackButton(true);
            ChangedPage("安全制动");
            panels[3].SetPageInfo(DiantiInfoData.pageInfosDic, "安全制动", 1, 0);

            panels[3].SetPageInfo(DiantiInfoData.pageInfosDic, "安全制动", 2, 0);
            DiantiCameraController.Instance.ZdCameraMove();
            OnGameButtonEvent();
        }

        /// <summary>
        /// Highlights the pressed button before the request, e.g. floor 2 gives btns[1] the sprite
        /// images[5]. ElevatorController drops the request when it is already running or on that
        /// floor.
        /// </summary>
        private void ToFloor(int _index) {
            ChangedButtonState(btns[_index - 1], _index + 3);
            ElevatorController.Instance.ToFloor(_index);
        }

        /// <summary>
        /// Receives the target floor when a trip starts, which leaves only that floor's button
        /// clickable, and 0 once the door has opened, which enables every button.
        /// </summary>
        private void ChangedFloorButtonState(int _index) {
            if (_index == 0) {
                for (int i = 0; i < btns.Length; i++) {
                    btns[i].interactable = true;
                }
            } else {
                for (int i = 0; i < btns.Length; i++) {
                    if (i == _index - 1) {
                        btns[i].interactable = true;
                    } else {
                        btns[i].interactable = false;
                    }
                }
            }
        }

        /// <summary>
        /// Steps back with wrap: with four entries, 0 becomes 3. Each step refills parts 1 to 3 of
        /// panel 1 and moves the tag to the same index.
        /// </summary>
        private void OnPreEvent() {
            curIndex--;
            if (curIndex == -1) {
                curIndex = structureLen - 1;
            }
            panels[1].SetPageInfo(DiantiInfoData.pageInfosDic, "结构", 1, curIndex);
            panels[1].SetPageInfo(DiantiInfoData.pageInfosDic, "结构", 2, 0);
            panels[1].SetPageInfo(DiantiInfoData.pageInfosDic, "结构", 3, curIndex + 1);

            TagManager.Instance.ShowTag(curIndex);
        }

        private void OnNextEvent() {
            // Counts up and wraps structureLen back to 0, e.g. with four entries 3 becomes 0.
            if (curIndex < structureLen) {
                curIndex++;
            }
            if (curIndex == structureLen) {
                curIndex = 0;
            }
            panels[1].SetPageInfo(DiantiInfoData.pageInfosDic, "结构", 1, curIndex);
            panels[1].SetPageInfo(DiantiInfoData.pageInfosDic, "结构", 2, 0);
            panels[1].SetPageInfo(DiantiInfoData.pageInfosDic, "结构", 3, curIndex + 1);

            TagManager.Instance.ShowTag(curIndex);
        }

        /// <summary>
        /// Shows "运作" entry 2 and asks the object named UIinterface to play clip 3, with no error
        /// if nothing receives it. It then highlights the floor 1 button.
        /// </summary>
        private void OnPrincipleEvent() {
            panels[0].HideTitle(false);
            ShowOrHideBackButton(true);
            ChangedPage("运作");
            panels[2].SetPageInfo(DiantiInfoData.pageInfosDic, "运作", 1, 2);
            GameObject.Find("UIinterface").SendMessage("playAniClip", 3, SendMessageOptions.DontRequireReceiver);
            panels[2].SetPageInfo(DiantiInfoData.pageInfosDic, "运作", 2, 0);

            ChangedButtonState(btns[0], 4);
        }

        /// <summary>
        /// Upward trips show entry 0 and clip 4, downward trips entry 1 and clip 5. A clip is only
        /// requested when the player isn't already holding it, so repeated trips in one direction
        /// don't restart it.
        /// </summary>
        private void ChangedLevelText(bool _isUp) {
            PeiYinAudioManager playAudio = GameObject.Find("UIinterface").GetComponent<PeiYinAudioManager>();
            if (_isUp) {
                panels[2].SetPageInfo(DiantiInfoData.pageInfosDic, "运作", 1, 0);
                if (playAudio.audioPlayer.clip != playAudio.anuclips[4].ac) {
                    GameObject.Find("UIinterface").SendMessage("playAniClip", 4, SendMessageOptions.DontRequireReceiver);
                }
            } else {
                panels[2].SetPageInfo(DiantiInfoData.pageInfosDic, "运作", 1, 1);
                if (playAudio.audioPlayer.clip != playAudio.anuclips[5].ac) {
                    GameObject.Find("UIinterface").SendMessage("playAniClip", 5, SendMessageOptions.DontRequireReceiver);
                }
            }
        }

        /// <summary>
        /// Opens the structure page on entry 0, with the tag and panel 1 set to match.
        /// </summary>
        private void OnStructureEvent() {
            curIndex = 0;
            panels[0].HideTitle(false);
            ShowOrHideBackButton(true);
            ChangedPage("结构");
            TagManager.Instance.ShowTag(0);

            panels[1].SetPageInfo(DiantiInfoData.pageInfosDic, "结构", 1, curIndex);
            panels[1].SetPageInfo(DiantiInfoData.pageInfosDic, "结构", 2, 0);
            panels[1].SetPageInfo(DiantiInfoData.pageInfosDic, "结构", 3, curIndex + 1);
        }

        /// <summary>
        /// ResetData stops the trip coroutine, which would otherwise have sent
        /// changedFloorLevel(0). ChangedFloorButtonState(0) is called here so the floor buttons
        /// aren't left locked after an interrupted trip.
        /// </summary>
        private void OnBackEvent() {
            panels[0].HideTitle(false);
            texieImg.SetActive(false);
            ShowOrHideBackButton(false);
            ChangedPage("知识介绍");
            TagManager.Instance.HideTag();
            ElevatorController.Instance.ResetData();
            DiantiCameraController.Instance.ReseCameraPos();
            ChangedFloorButtonState(0);
        }

        /// <summary>
        /// A name that matches no panel hides every panel.
        /// </summary>
        private void ChangedPage(string _pageName) {
            for (int i = 0; i < panels.Length; i++) {
                if (panels[i].pageName == _pageName) {
                    panels[i].Show();
                } else {
                    panels[i].Hide();
                }
            }
        }

        /// <summary>
        /// Rebuilds the shared page data on every call, then shows the intro on panel 0 without the
        /// back button.
        /// </summary>
        public void Show() {
            if (!gameObject.activeSelf) {
                gameObject.SetActive(true);
            }
            DiantiInfoData.InitData();
            panels[0].HideTitle(true);
            panels[0].SetPageInfo(DiantiInfoData.pageInfosDic, "知识介绍", 0, 0);
            panels[0].SetPageInfo(DiantiInfoData.pageInfosDic, "知识介绍", 1, 0);
            ShowOrHideBackButton(false);
        }

        public void Hide() {
            if (gameObject.activeSelf) {
                gameObject.SetActive(false);
            }
        }

        private void ShowOrHideBackButton(bool _flag) {
            backBtn.gameObject.SetActive(_flag);
        }

        /// <summary>
        /// The back button is disabled while the door opens (_isVisible true) and enabled again
        /// afterwards.
        /// </summary>
        private void ResetButtonState(bool _isVisible) {
            backBtn.interactable = !_isVisible;
        }

        /// <summary>
        /// Every floor button first gets its normal sprite images[i]; then _btn gets
        /// images[_index].
        /// </summary>
        void ChangedButtonState(Button _btn, int _index) {
            for (int i = 0; i < btns.Length; i++) {
                btns[i].GetComponent<Image>().sprite = images[i];
            }
            _btn.GetComponent<Image>().sprite = images[_index];
        }
    }
}
