/*
 * Main page of the engine demo, with four panels (introduction, structure, principle and
 * experiment), one of which is shown at a time. ShowPage shows the introduction and calls
 * AddEvent, which clears each button's script listeners before adding its handler. The principle
 * and experiment pages are click-driven step sequences: ylIndex cycles 0–4 and expIndex cycles
 * 0–2. Each click shows the current step and then advances. Entering a page resets its index and
 * runs step 0. The model's animations, fire, rotation and icons are driven through
 * Stl_ModelController.Instance, and TagManager shows or hides part tags.
 */
using UnityEngine;
using UnityEngine.UI;
namespace DALVIDOR {
    public class Stl_MainPage : ElementViewBase {
        /// <summary>
        /// 介绍页面板
        /// </summary>
        [SerializeField]
        private GameObject jieshaoPanel;
        /// <summary>
        /// 结构页面板
        /// </summary>
        [SerializeField]
        private GameObject jiegouPanel;
        /// <summary>
        /// 原理页面板
        /// </summary>
        [SerializeField]
        private GameObject yuanliPanel;
        /// <summary>
        /// 游戏页面板
        /// </summary>
        [SerializeField]
        private GameObject gamePanel;

        /// <summary>
        /// 返回按钮
        /// </summary>
        [SerializeField]
        private Button resetBtn;
        /// <summary>
        /// 结构按钮
        /// </summary>
        [SerializeField]
        private Button jieGouBtn;
        /// <summary>
        /// 原理按钮
        /// </summary>
        [SerializeField]
        private Button yuanLiBtn;
        /// <summary>
        /// 实验开始按钮
        /// </summary>
        [SerializeField]
        private Button expBtn;
        /// <summary>
        /// 实验操作按钮
        /// </summary>
        [SerializeField]
        private Button stateBtn;

        /// <summary>
        /// The Header attribute belongs to ylIndex, the next field, even though the #region sits in
        /// between.
        /// </summary>
        [Header("原理步骤：")]
        #region 原理相关
        /// <summary>
        /// 原理步骤的索引
        /// </summary>
        public int ylIndex;
        /// <summary>
        /// 原理开始按钮
        /// </summary>
        [SerializeField]
        private Button yl_StartBtn;
        /// <summary>
        /// 原理开始按钮文本
        /// </summary>
        [SerializeField]
        private Text yl_StartTxt;
        /// <summary>
        /// 原理提示文本
        /// </summary>
        [SerializeField]
        private Text yl_tipsTxt;
        /// <summary>
        /// 原理主题文本
        /// </summary>
        [SerializeField]
        private Text yl_TopicTxt;
        /// <summary>
        /// 原理文本
        /// </summary>
        [SerializeField]
        private Text yl_Txt;
        #endregion

        /// <summary>
        /// As above, this header is drawn over expIndex.
        /// </summary>
        [Header("实验步骤：")]
        #region 实验操作相关
        /// <summary>
        /// 实验步骤 的 索引
        /// </summary>
        public int expIndex;
        /// <summary>
        /// 实验操作步骤
        /// </summary>
        [SerializeField]
        private Text exp_Txt;
        /// <summary>
        /// 图片集合
        /// </summary>
        [SerializeField]
        private Sprite[] imgs;
        /// <summary>
        /// Experiment button image: imgs[0] is used in steps 0 and 2 and imgs[1] in step 1, so imgs
        /// needs at least two sprites.
        /// </summary>
        [SerializeField]
        private Image stateBtnimg;
        #endregion
        /// <summary>
        /// Shown only in experiment step 2. Clicking it restarts the experiment at step 0 through
        /// BoDongEvent.
        /// </summary>
        [SerializeField]
        private Button bdBtn;

        /// <summary>
        /// RemoveAllListeners clears only listeners added from script, so calling ShowPage again
        /// does not stack click handlers. Listeners set in the Inspector stay.
        /// </summary>
        private void AddEvent() {
            //返回初始页
            resetBtn.onClick.RemoveAllListeners();
            resetBtn.onClick.AddListener(OnStartEvent);
            //进入结构页
            jieGouBtn.onClick.RemoveAllListeners();
            jieGouBtn.onClick.AddListener(JieGouEvnet);
            //进入原理页
            yuanLiBtn.onClick.RemoveAllListeners();
            yuanLiBtn.onClick.AddListener(YuanLiEvent);
            //进入实验页
            expBtn.onClick.RemoveAllListeners();
            expBtn.onClick.AddListener(ExpEvent);
            //原理页中的开始
            yl_StartBtn.onClick.RemoveAllListeners();
            yl_StartBtn.onClick.AddListener(YL_StartEvent);
            //实验操作
            stateBtn.onClick.RemoveAllListeners();
            stateBtn.onClick.AddListener(ExpCaozuoEvent);

            //波动
            bdBtn.onClick.RemoveAllListeners();
            bdBtn.onClick.AddListener(BoDongEvent);
            // Lets the model controller re-enable the experiment button, which steps 1 and 2
            // disable.
            Stl_ModelController.Instance.buttonState += () => { ExpButtonState(true); };
        }
        /// <summary>
        /// 按钮禁用或启用（false：禁用）
        /// </summary>
        /// <param name="_flag"></param>
        public void ExpButtonState(bool _flag) {
            // Turns only the experiment step button on or off; the other buttons are not touched.
            stateBtn.interactable = _flag;
        }
        /// <summary>
        /// 波动演示
        /// </summary>
        private void BoDongEvent() {
            // Restarts the experiment by running step 0, which relights the fire, starts ZD and
            // leaves expIndex at 1. It then re-enables the step button and stops the tween that
            // step 2 started.
            expIndex = 0;
            ExpCaozuoEvent();
            ExpButtonState(true);
            Stl_ModelController.Instance.LiModelTweenStop();
        }

        /// <summary>
        /// 实验操作事件
        /// </summary>
        private void ExpCaozuoEvent() {
            // Each experiment step first hides the principle texts and the flywheel button and
            // relights the fire. Step 1 turns the fire off again and step 2 shows the button.
            yl_Txt.gameObject.SetActive(false);
            yl_tipsTxt.gameObject.SetActive(false);
            bdBtn.gameObject.SetActive(false);
            Stl_ModelController.Instance.OnOffFire(true);
            switch (expIndex) {
                case 0:
                    stateBtnimg.sprite = imgs[0];
                    Stl_ModelController.Instance.LiModelTweenStop();
                    Stl_ModelController.Instance.OnOffFire(true);
                    // Step 0: the engine runs with the fire lit and the UIinterface clip 0.
                    Stl_ModelController.Instance.PlayAni(false, "ZD", 10);
                    GameObject.Find("UIinterface").SendMessage("playAniClip", 0, SendMessageOptions.DontRequireReceiver);
                    exp_Txt.text = "　　酒精灯燃烧过程中，斯特林发动机气缸中的气体经过膨胀，冷却，压缩和吸热的过程，带动飞轮转动。请熄灭酒精灯观察发动机的状态。";
                    break;
                case 1:
                    stateBtnimg.sprite = imgs[1];
                    // Step 1: the fire is out and the button stays disabled until the controller
                    // raises buttonState.
                    ExpButtonState(false);
                    Stl_ModelController.Instance.OnOffFire(false);
                    Stl_ModelController.Instance.PlayAni(true, "ZD", 10);
                    exp_Txt.text = "　　酒精灯熄灭之后，斯特林发动机热缸余热会使活塞推动曲轴转动一段时间，最终慢慢停止。请点燃酒精灯使热缸升温。";
                    GameObject.Find("UIinterface").SendMessage("playAniClip", 1, SendMessageOptions.DontRequireReceiver);
                    break;
                case 2:
                    // Step 2: the engine is stopped, the step button stays disabled and the
                    // flywheel button is the way forward.
                    ExpButtonState(false);
                    stateBtnimg.sprite = imgs[0];
                    bdBtn.gameObject.SetActive(true);
                    Stl_ModelController.Instance.LiModelTween();
                    Stl_ModelController.Instance.StopAni();
                    exp_Txt.text = "　　请拨动飞轮，使斯特林发动机开始运转。";
                    GameObject.Find("UIinterface").SendMessage("playAniClip", 2, SendMessageOptions.DontRequireReceiver);
                    break;
            }
            // Moves to the next step with wrap-around: 2 becomes 3 and then 0. A value above 2
            // matches no case and is left unchanged.
            if (expIndex <= 2) {
                expIndex++;
            }
            if (expIndex == 3) {
                expIndex = 0;
            }
        }


        /// <summary>
        /// 原理开始事件
        /// </summary>
        private void YL_StartEvent() {
            // Each principle step shows the step label and tip and keeps the fire lit. Steps 1–4
            // hide the tip again.
            yl_Txt.gameObject.SetActive(true);
            yl_tipsTxt.gameObject.SetActive(true);
            Stl_ModelController.Instance.OnOffFire(true);
            //根据ylIndex修改文本内容（界面的内容变化当中都是事件触发导致的变化）
            switch (ylIndex) {
                // Step 0 is the introduction, with an empty step label, a visible tip and a button
                // reading 开始.
                case 0:
                    yl_StartTxt.text = "开始";
                    yl_Txt.text = "";
                    yl_TopicTxt.text = "　　该斯特林发动机模型由酒精灯提供热量作用于气缸内的空气，使空气经过吸热、膨胀、冷却、压缩一个周期的循环来输出动力。点燃酒精灯为热缸充分加热，使空气受热膨胀，拨动飞轮转动，打破平衡。";
                    yl_tipsTxt.text = "　　操作提示：请点击开始按钮，了解其运作原理。";
                    break;
                case 1:
                    yl_StartTxt.text = "下一步";
                    yl_tipsTxt.gameObject.SetActive(false);
                    // Steps 1–4 each play their own Bz_ clip. Icon set 1 is shown in step 1 and
                    // set 0 from step 2 on.
                    Stl_ModelController.Instance.PlayAni("Bz_1", 0.4f, null);
                    Stl_ModelController.Instance.ShowOrHideTubiao(1);
                    yl_Txt.text = "吸热";
                    yl_TopicTxt.text = "　　热缸的气体被酒精灯加热后膨胀，推动活塞运动，带动飞轮转动。";
                    break;
                case 2:
                    yl_StartTxt.text = "下一步";
                    yl_tipsTxt.gameObject.SetActive(false);
                    Stl_ModelController.Instance.ShowOrHideTubiao(0);
                    Stl_ModelController.Instance.PlayAni("Bz_2", 0.4f, null);
                    yl_Txt.text = "膨胀";
                    yl_TopicTxt.text = "　　热缸内的气体继续膨胀，部分气体进入冷缸。";
                    break;
                case 3:
                    yl_StartTxt.text = "下一步";
                    yl_tipsTxt.gameObject.SetActive(false);
                    Stl_ModelController.Instance.PlayAni("Bz_3", 0.4f, null);
                    yl_Txt.text = "冷却";
                    yl_TopicTxt.text = "　　气体进入入冷缸后，推动冷缸活塞和曲轴向下运动，带动飞轮转动。同时进入冷缸的气体开始降温冷却。";
                    break;
                case 4:
                    // The label reads 再看一次 because the next click wraps to step 0, which shows the
                    // introduction again before step 1.
                    yl_StartTxt.text = "再看一次";
                    yl_tipsTxt.gameObject.SetActive(false);
                    Stl_ModelController.Instance.PlayAni("Bz_4", 0.4f, null);
                    yl_Txt.text = "压缩";
                    yl_TopicTxt.text = "　　冷缸中的空气充分冷却后，体积变小，飞轮由于惯性继续转动，热缸和冷缸中的空气都被活塞压缩。压缩结束后，发动机回到了初始状态。";
                    break;
            }
            // Moves to the next step with wrap-around: 4 becomes 5 and then 0.
            if (ylIndex <= 4) {
                ylIndex++;
            }
            if (ylIndex == 5) {
                ylIndex = 0;
            }
        }

        /// <summary>
        /// 返回按钮：回到初始页
        /// </summary>
        private void OnStartEvent() {
            // Returns to the starting view. The ZD animation restarts with the model turned 180
            // about Y, icon set 5 and the fire lit, the LiModel is hidden, only the introduction
            // panel is shown, the back button is hidden, the experiment button is re-enabled and
            // the tags are hidden.
            Stl_ModelController.Instance.StopAni();
            Stl_ModelController.Instance.ModelRotation(180, new Vector3(0, 1, 0));
            Stl_ModelController.Instance.PlayAni("ZD", 10, null);
            Stl_ModelController.Instance.ShowOrHideTubiao(5);
            Stl_ModelController.Instance.OnOffFire(true);
            Stl_ModelController.Instance.ShowOrHideLiModel(false);
            jiegouPanel.SetActive(false);
            jieshaoPanel.SetActive(true);
            yuanliPanel.SetActive(false);
            gamePanel.SetActive(false);
            yl_Txt.gameObject.SetActive(false);
            resetBtn.gameObject.SetActive(false);
            ExpButtonState(true);
            TagManager.Instance.HideTag();
        }

        /// <summary>
        /// 实验操作
        /// </summary>
        private void ExpEvent() {
            // Turns the model 180, shows only the experiment panel and runs step 0, which leaves
            // expIndex at 1, so the first button click goes to step 1.
            Stl_ModelController.Instance.ModelRotation(180, new Vector3(0, 1, 0));
            resetBtn.gameObject.SetActive(true);
            jieshaoPanel.SetActive(false);
            jiegouPanel.SetActive(false);
            gamePanel.SetActive(true);
            yuanliPanel.SetActive(false);
            expIndex = 0;
            ExpCaozuoEvent();
        }

        /// <summary>
        /// 原理解析事件
        /// </summary>
        private void YuanLiEvent() {
            // Shows only the principle panel and runs step 0, which leaves ylIndex at 1, so the
            // first 开始 click plays Bz_1.
            resetBtn.gameObject.SetActive(true);
            jieshaoPanel.SetActive(false);
            jiegouPanel.SetActive(false);
            gamePanel.SetActive(false);
            yuanliPanel.SetActive(true);
            ylIndex = 0;
            YL_StartEvent();
            // These controller calls come after YL_StartEvent, so they set the model's animation
            // and rotation for the principle page's opening view.
            Stl_ModelController.Instance.StopAni();
            Stl_ModelController.Instance.PlayAni("Bz_4", 5, null);
            Stl_ModelController.Instance.ModelRotation(0, new Vector3(0, 1, 0));
        }

        /// <summary>
        /// 初始按钮「发动机结构」
        /// </summary>
        private void JieGouEvnet() {
            // Turns the model 180, stops its animation, puts out the fire and shows only the
            // structure panel.
            Stl_ModelController.Instance.ModelRotation(180, new Vector3(0, 1, 0));
            Stl_ModelController.Instance.StopAni();
            Stl_ModelController.Instance.OnOffFire(false);
            resetBtn.gameObject.SetActive(true);
            jieshaoPanel.SetActive(false);
            jiegouPanel.SetActive(true);
            yuanliPanel.SetActive(false);
            gamePanel.SetActive(false);
            // curIndex and isInit belong to the base class. When isInit is set, the page resets to
            // the first one, and ChangedPage(1) shows tag 0.
            if (isInit) {
                curIndex = 0;
                ChangedPage(curIndex + 1);
            }
        }

        #region 重写父类接口
        /// <summary>
        /// Shows only the introduction panel with the back button hidden, then re-registers all
        /// button handlers.
        /// </summary>
        public override void ShowPage() {
            base.ShowPage();
            resetBtn.gameObject.SetActive(false);
            jieshaoPanel.SetActive(true);
            jiegouPanel.SetActive(false);
            yuanliPanel.SetActive(false);
            gamePanel.SetActive(false);
            AddEvent();
        }
        public override void GameEvent() {
            base.GameEvent();
        }
        /// <summary>
        /// 改变数据
        /// </summary>
        /// <param name="_index"></param>
        public override void ChangedPage(int _index) {
            // Pages are numbered from 1 and tags from 0, so page 1 shows tag 0.
            base.ChangedPage(_index);
            TagManager.Instance.ShowTag(_index - 1);
        }
        #endregion

    }
}
