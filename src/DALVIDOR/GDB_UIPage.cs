/*
 * Drives a three-page info screen over a model: an intro page, a structure page that steps through
 * parts with next and previous buttons, and a principle page with a flooding toggle. Each page
 * button first sets up GDB_ModdelController (zoom, rotation, display) and then shows one panel
 * through ChangedPage. The controller calls back into this page through two delegates subscribed
 * in Start: one sets whether the flooding button is interactable, and the other changes the
 * principle text. curIndex is shared by the structure handlers and survives leaving the page. Show
 * reactivates the object and refills the intro panel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace DALVIDOR
{
    public class GDB_UIPage : MonoBehaviour
    {
        /// <summary>
        /// Indexed by position elsewhere: 0 receives 知识介绍 data, 1 receives 结构 and 2 receives 原理.
        /// ChangedPage selects panels by pageName instead, so this order has to agree with each
        /// panel's pageName.
        /// </summary>
        public PageInfoPanel[] panels;
        [Header("初始按钮：")]
        public Button backBtn;
        [Header("结构按钮：")]
        public Button structureBtn;
        [Header("原理按钮：")]
        public Button principleBtn;
        [Header("下一页按钮：")]
        public Button nextBtn;
        [Header("前一页按钮：")]
        public Button preBtn;
        [SerializeField]
        private Button zhushuiBtn;

        /// <summary>
        /// Local copy of the flooding toggle. OnWaterFloodingEvent overwrites it from
        /// GDB_ModdelController on every click before deciding, so the controller's value is the
        /// one that counts.
        /// </summary>
        public bool isFlood = true;

        /// <summary>
        /// Index of the structure part on show. The next and previous handlers wrap it into
        /// 0..structureLen-1.
        /// </summary>
        private int curIndex = 0;

        private int structureLen = 0;


        private void Start()
        {
            backBtn.onClick.AddListener(OnBackEvent);
            structureBtn.onClick.AddListener(OnStructureEvent);
            principleBtn.onClick.AddListener(OnPrincipleEvent);
            nextBtn.onClick.AddListener(OnNextEvent);
            preBtn.onClick.AddListener(OnPreEvent);

            // Reads the 结构 entry directly, so pageInfosDic must already hold that key when Start
            // runs, or the lookup throws KeyNotFoundException.
            structureLen = GDB_InfoData.pageInfosDic["结构"].mainStr.Length;
            zhushuiBtn.onClick.AddListener(OnWaterFloodingEvent);
            // The controller raises these two callbacks to enable or disable the flooding button
            // and to move the principle text as flooding goes on.
            GDB_ModdelController.Instance.floodButtonState += FloodButtonState;
            GDB_ModdelController.Instance.setPrincipleText += SetPrincipleTextInfo;
        }

        /// <summary>
        /// 注水的按钮
        /// </summary>
        private void OnWaterFloodingEvent()
        {
            isFlood = GDB_ModdelController.Instance.isFlood;
            if (isFlood)
            {
                GDB_ModdelController.Instance.WaterFlooding();
                var peiyinMgr = GameObject.Find("UIinterface").GetComponent<PeiYinAudioManager>();
                // Starts narration clip 1 only when it is not already the loaded clip, so repeated
                // toggling does not restart it. DontRequireReceiver keeps SendMessage silent when
                // nothing handles playAniClip.
                if (peiyinMgr.audioPlayer.clip != peiyinMgr.anuclips[1].ac)
                {
                    GameObject.Find("UIinterface").SendMessage("playAniClip", 1, SendMessageOptions.DontRequireReceiver);
                }
                // Starting the flood resets the principle text to index 1; later indexes arrive
                // through SetPrincipleTextInfo.
                panels[2].SetPageInfo(GDB_InfoData.pageInfosDic, "原理", 1, 1);
                isFlood = false;
            }
            else
            {
                GDB_ModdelController.Instance.StopWaterFlooding();
                isFlood = true;
            }

        }


        //设置注水的文本
        private void SetPrincipleTextInfo(int _index)
        {
            panels[2].SetPageInfo(GDB_InfoData.pageInfosDic, "原理", 1, _index);
            // Reaching principle index 2 also starts narration clip 2.
            if (_index == 2)
            {
                GameObject.Find("UIinterface").SendMessage("playAniClip", 2, SendMessageOptions.DontRequireReceiver);
            }
        }

        //设置注水按钮的状态
        private void FloodButtonState(bool _isShow)
        {
            zhushuiBtn.interactable = _isShow; 
        }

        private void OnPreEvent()
        {
            // Wraps backwards: with structureLen 5, stepping back from 0 gives -1, which becomes
            // 4.
            curIndex--;
            if (curIndex == -1)
            {
                curIndex = structureLen - 1;
            }
            // The same three calls appear in OnNextEvent and OnStructureEvent. The third passes
            // curIndex + 1, one past the index given to the first.
            panels[1].SetPageInfo(GDB_InfoData.pageInfosDic, "结构", 1, curIndex);
            panels[1].SetPageInfo(GDB_InfoData.pageInfosDic, "结构", 2, 0);
            panels[1].SetPageInfo(GDB_InfoData.pageInfosDic, "结构", 3, curIndex + 1);

            TagManager.Instance.ShowTag(curIndex);
        }

        private void OnNextEvent()
        {
            // Trace with structureLen 5: curIndex 4 becomes 5, which equals structureLen and wraps
            // to 0.
            if (curIndex < structureLen)
            {
                curIndex++;
            }
            if (curIndex == structureLen)
            {
                curIndex = 0;
            }
            panels[1].SetPageInfo(GDB_InfoData.pageInfosDic, "结构", 1, curIndex);
            panels[1].SetPageInfo(GDB_InfoData.pageInfosDic, "结构", 2, 0);
            panels[1].SetPageInfo(GDB_InfoData.pageInfosDic, "结构", 3, curIndex + 1);

            TagManager.Instance.ShowTag(curIndex);
        }

        private void OnPrincipleEvent()
        {
            GDB_ModdelController.Instance.IsOnModelZoom(false);
            GDB_ModdelController.Instance.SetModelRotate(90f, 0.1f);
            GDB_ModdelController.Instance.IsCompletelyShow(false, true);
            panels[0].HideTitle(false);
            ShowOrHideBackButton(true);
            ChangedPage("原理");
            panels[2].SetPageInfo(GDB_InfoData.pageInfosDic, "原理", 1, 0);
        }


        private void OnStructureEvent()
        {
            GDB_ModdelController.Instance.IsOnModelZoom(true);
            GDB_ModdelController.Instance.SetModelRotate(90f);
            GDB_ModdelController.Instance.IsCompletelyShow(false, false);
            panels[0].HideTitle(false);
            ShowOrHideBackButton(true);
            ChangedPage("结构");
            TagManager.Instance.ShowTag(curIndex);
            // curIndex is kept between visits, so the tag and the text reopen on the part left.
            panels[1].SetPageInfo(GDB_InfoData.pageInfosDic, "结构", 1, curIndex);
            panels[1].SetPageInfo(GDB_InfoData.pageInfosDic, "结构", 2, 0);
            panels[1].SetPageInfo(GDB_InfoData.pageInfosDic, "结构", 3, curIndex + 1);
        }

        private void OnBackEvent()
        {
            // Restores the start rotation, zoom and full display and resets the water before the
            // intro page returns. Setting isFlood to true makes the next flooding click start from
            // the flooding branch.
            GDB_ModdelController.Instance.SetModelRotate(0, 0f);
            GDB_ModdelController.Instance.IsOnModelZoom(true);
            GDB_ModdelController.Instance.IsCompletelyShow(true);
            GDB_ModdelController.Instance.RestFloodWater();
            ShowOrHideBackButton(false);
            isFlood = true;

            ChangedPage("知识介绍");

            TagManager.Instance.HideTag();
        }

        /// <summary>
        /// 切换页面
        /// </summary>
        /// <param name="_pageName"></param>
        private void ChangedPage(string _pageName)
        {
            // Shows exactly the panels whose pageName matches; if none matches, every panel ends
            // up hidden.
            for (int i = 0; i < panels.Length; i++)
            {
                if (panels[i].pageName == _pageName)
                    panels[i].Show();
                else
                    panels[i].Hide();
            }
        }

        public void Show()
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
            // Data is reinitialised after the object is active and before the intro panel reads
            // pageInfosDic.
            GDB_InfoData.InitData();
            panels[0].HideTitle(true);
            panels[0].SetPageInfo(GDB_InfoData.pageInfosDic, "知识介绍", 0, 0);
            panels[0].SetPageInfo(GDB_InfoData.pageInfosDic, "知识介绍", 1, 0);
            ShowOrHideBackButton(false);
        }

        public void Hide()
        {
            if (gameObject.activeSelf)
            {
                gameObject.SetActive(false);
            }
        }

        private void ShowOrHideBackButton(bool _flag)
        {
            backBtn.gameObject.SetActive(_flag);
        }
    }
}
