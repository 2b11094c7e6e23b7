/*
 * Runs an interactive lever-balance scene. OnStart wires the UI buttons and the animation-end
 * callbacks. The Click* overrides reset state and play the clip for each section. The button
 * handlers pick a hanging point ("a" or "b") and a weight count (1 or 2), and each choice plays a
 * clip on app_anima. Every frame, Update checks the point, the weight and slider.value. When the
 * pair lands in its slider window, it reveals one of four text groups once and advances the tip
 * counter, and after all four it swaps in the conclusion objects. ClickIntroduce, ClickConcept and
 * ClickApp each return all of this shared state to its start values.
 */
using DRASALOR.App;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.EVVETO
{
    public class LeBalanceController : PhysicsEXPCharacterBase
    {
        [Foldout("Evveto", true)]
        public Transform weixuanzhong1;
        public Transform weixuanzhong2;
        public Transform xuanzhong1;
        public Transform xuanzhong2;
        /// <summary>
        /// Labels of the A and B point buttons: the selected point's label is tinted grey (0.67 on
        /// each channel) and the other is white.
        /// </summary>
        public Text xuanzhonga;
        public Text xuanzhongb;

        /// <summary>
        /// Labels of the add and remove buttons: PlayaddAnima greys zengjia, PlaydownAnima greys
        /// jianshao, and selecting a point or any reset whitens both.
        /// </summary>
        public Text zengjia;
        public Text jianshao;
        /// <summary>
        /// animation
        /// </summary>
        public Animation app_anima;
        public Transform anim;

        public Button btn_ChoosePoint;
        public Button btn_PointA;
        public Button btn_PointB;
        public Transform choosePointPanel;

        public Button btn_chooseAdd;
        public Button btn_add;
        public Button btn_down;
        public Button btn_showPanel;
        public Transform chooseAddPanel;
        public Slider slider;

        /// <summary>
        /// Mirrors whether choosePointPanel is open, so showChoosePointPanel can toggle it.
        /// </summary>
        private bool btnOpen;

        /// <summary>
        /// Selected hanging point: "a", "b", or null after a reset. Update and the play handlers
        /// compare it as a string.
        /// </summary>
        public string currentPoint;
        /// <summary>
        /// Weight count at the point: 0 after a reset, 1 after choosing a point or removing a
        /// weight, 2 after adding one.
        /// </summary>
        public int currentFama;
        /// <summary>
        /// Text groups that Update reveals, one per pair: text01 for a/1, text02 for a/2, text03
        /// for b/1, text04 for b/2.
        /// </summary>
        public Text[] text01;
        public Text[] text02;
        public Text[] text03;
        public Text[] text04;
        public bool text1;
        public bool text2;
        public bool text3;
        public bool text4;
        public Transform dingziheFirst;
        /// <summary>
        /// False until a group is revealed, and that first reveal shows the tip without advancing
        /// num.
        /// </summary>
        bool isfirstshow;
        public Transform tip;
        public Text tiping;
        /// <summary>
        /// Each stays true until Update reveals its matching text group, and only the Click* resets
        /// set it back to true.
        /// </summary>
        private bool showTa = true;
        private bool showTb = true;
        private bool showTc = true;
        private bool showTd = true;
        /// <summary>
        /// Counter shown in tiping. It starts at 1 and rises by one on each reveal after the first,
        /// so four reveals bring it to 4.
        /// </summary>
        public int num = 1;
        public Transform kong;
        public Transform jielun;
        public Transform tishi;
        /// <summary>
        /// Set once the conclusion objects have been shown, so that step runs once per reset.
        /// </summary>
        bool cantishi;
        public Transform choosePoint;
        /// <summary>
        /// Set by showChoosePointBtn, and while it is true Update hides appclose on every frame.
        /// </summary>
        bool ispart4 = false;
        public Transform appobj;
        public Transform appclose;
        /// <summary>
        /// Mirrors whether chooseAddPanel is open, so showAddPanel can toggle it.
        /// </summary>
        bool chooseADDpanel;
        /// <summary>
        /// Parameter object reused by each SendParamMsg call in showChoosePointBtn.
        /// </summary>
        MsgParam<BtnState, int> _MsgP = new MsgParam<BtnState, int>();
        private void Update()
        {
            if (num >= 4)
            {
                num = 4;
            }
            // Example: point "a", weight 1 and slider 5.5 fall in the 5 to 6.2 window. On the
            // first reveal the tip appears with num still 1. On a later reveal num becomes 2 and
            // tiping shows "2". Only one branch runs per frame, and each runs at most once per
            // reset.
            if (currentPoint == "a"&&currentFama==1&&slider.value>=5f&&slider.value<=6.2f && showTa&&currentFama!=2)
            {
                if (!isfirstshow)
                {
                    SetObjActive(tip, true);
                    isfirstshow = true;
                }
                else if (isfirstshow)
                {
                    SetObjActive(tip, true);
                    num += 1;
                    tiping.text = num.ToString();
                }
                foreach (var item in text01)
                {
                    item.gameObject.SetActive(true);
                }
                showTa = false;
            }
            else if (currentPoint=="a"&&currentFama==2&&slider.value>=3f&&slider.value<=3.2f&&showTb&&currentFama!=1)
            {
                if (!isfirstshow)
                {
                    isfirstshow = true;
                    SetObjActive(tip, true);
                }
                else if (isfirstshow)
                {
                    SetObjActive(tip, true);
                    num += 1;
                    tiping.text = num.ToString();
                }
                foreach (var item in text02)
                {
                    item.gameObject.SetActive(true);
                }
                showTb = false;
            }
            else if (currentPoint=="b"&& currentFama == 1 && slider.value >= 7.5f && slider.value <= 7.7f && showTc &&currentPoint!="a"&&currentFama!=2)
            {
                if (!isfirstshow)
                {
                    isfirstshow = true;
                    SetObjActive(tip, true);
                }
                else if (isfirstshow)
                {
                    SetObjActive(tip, true);
                    num += 1;
                    tiping.text = num.ToString();
                }
                foreach (var item in text03)
                {
                    item.gameObject.SetActive(true);
                }
                showTc = false;
            }
            else if (currentPoint=="b"&& currentFama==2&&slider.value>=3.9f&&slider.value<=4.2f&&showTd&&currentPoint!="a"&&currentFama!=1)
            {
                if (!isfirstshow)
                {
                    isfirstshow = true;
                    SetObjActive(tip, true);
                }
                else if (isfirstshow)
                {
                    SetObjActive(tip, true);
                    num += 1;
                    tiping.text = num.ToString();
                }
                foreach (var item in text04)
                {
                    item.gameObject.SetActive(true);
                }
                showTd = false;
            }
            // After all four groups are revealed, hides kong and shows jielun and tishi, and
            // cantishi keeps this to one pass.
            if (!showTa&&!showTb&&!showTc&&!showTd&&!cantishi)
            {
                SetObjActive(kong, false);
                SetObjActive(jielun, true);
                SetObjActive(tishi, true);
                cantishi = true;
            }
            if (ispart4)
            {
                SetObjActive(appclose, false);
            }
            // Exactly one of add and remove is usable: with two weights only remove, otherwise
            // (including 0 after a reset) only add.
            if (currentFama == 2)
            {
                btn_add.interactable = false;
                btn_down.interactable = true;
            }
            if (currentFama != 2)
            {
                btn_add.interactable = true;
                btn_down.interactable = false;
            }
        }
        /// <summary>
        /// Registered in OnStart as an end callback of _BalanceApp, it puts app_anima on its idle
        /// clip.
        /// </summary>
        private void openApp()
        {
            
            app_anima.Play("LeverBalanceIdel");
        }
        /// <summary>
        /// Bound to btn_showPanel. Restarts the counter at 1 and makes the next reveal count as a
        /// first one, but leaves the show flags alone, so groups already revealed stay spent.
        /// </summary>
        void clear()
        {
            num = 1;
            tiping.text = num.ToString();
            isfirstshow = false;
        }
        /// <summary>
        /// Bound to btn_down. Sets the weight count back to 1, plays the point's removal clip and
        /// closes the add panel. With no point selected, only the label colours change.
        /// </summary>
        private void PlaydownAnima()
        {
            jianshao.color = new Color(0.67f, 0.67f, 0.67f);
            zengjia.color = Color.white;
            if (currentPoint == "b")
            {
                app_anima.Play("LeverBalance20famadown");
                currentFama = 1;
                SetObjActive(chooseAddPanel, false);
                chooseADDpanel = false;
            }
            else if(currentPoint=="a")
            {
                app_anima.Play("LeverBalancefamadown");
                currentFama = 1;
                SetObjActive(chooseAddPanel, false);
                chooseADDpanel = false;

            }
        }
        /// <summary>
        /// Bound to btn_add. Sets the weight count to 2, plays the point's two-weight clip and
        /// closes the add panel. With no point selected, only the label colours change.
        /// </summary>
        void PlayaddAnima()
        {
            zengjia.color = new Color(0.67f, 0.67f, 0.67f);
            jianshao.color = Color.white;
            if (currentPoint == "b")
            {
                app_anima.Play("LeverBalance20fama2");
                currentFama = 2;
                SetObjActive(chooseAddPanel, false);
                chooseADDpanel = false;

            }
            else if (currentPoint == "a")
            {
                chooseADDpanel = false;
                SetObjActive(chooseAddPanel, false);
                currentFama = 2;
                app_anima.Play("LeverBalancefama2");
            }
        }

        /// <summary>
        /// Bound to btn_chooseAdd. Closes the point panel first so one panel at most is open, then
        /// toggles the add panel and keeps chooseADDpanel in step with it.
        /// </summary>
        private void showAddPanel()
        {
            SetObjActive(choosePointPanel, false);
            if (!chooseADDpanel)
            {
                SetObjActive(chooseAddPanel, true);
                chooseADDpanel = true;
            }
            else
            {
                chooseADDpanel = false;
                SetObjActive(chooseAddPanel, false);
            }
        }

        /// <summary>
        /// Bound to btn_PointB. Selects point b with one weight, disables its own button and
        /// re-enables A, moves the marker to xuanzhong2, reveals btn_chooseAdd and plays
        /// LeverBalanceB. From then on Update checks b's one-weight window.
        /// </summary>
        private void PlayB_Anima()
        {
            jianshao.color = Color.white;
            zengjia.color = Color.white;
            btn_PointB.interactable = false;
            btn_PointA.interactable = true;
            xuanzhongb.color = new Color(0.67f, 0.67f, 0.67f);
            xuanzhonga.color = Color.white;
            btnOpen = false;
            currentPoint = "b";
            currentFama = 1;
            SetObjActive(choosePointPanel, false);
            app_anima.Play("LeverBalanceB");
            SetObjActive(btn_chooseAdd, true);
            SetObjActive(xuanzhong1, false) ;
            SetObjActive(xuanzhong2, true);
        }

        /// <summary>
        /// Finds the Animation on anim, sets the named state's speed (default 1) and plays it. name
        /// must be a clip on that Animation, or no state is found to set.
        /// </summary>
        public void playAnima(string name, float speed = 1)
        {
            var anima = anim.GetComponent<Animation>();
            anima[name].speed = speed;
            anima.Play(name);
        }
        /// <summary>
        /// Same steps as playAnima but with a default speed of 0.2, so a clip runs at a fifth of
        /// its normal rate unless a speed is passed.
        /// </summary>
        public void playAnimaOO(string name, float speed = 0.2f)
        {
            var anima = anim.GetComponent<Animation>();
            anima[name].speed = speed;
            anima.Play(name);
        }
        /// <summary>
        /// Adds FuncName to the click listeners, and calling this twice for one button runs the
        /// handler twice per click.
        /// </summary>
        public void BtnFunc(Button button, UnityEngine.Events.UnityAction FuncName)
        {
            button.onClick.AddListener(FuncName);
        }
        /// <summary>
        /// Turns the UIFollow component on a on or off, and a must carry one.
        /// </summary>
        public void OpenScript(Transform a, bool b)
        {
            a.GetComponent<DRASALOR.Core.UIFollow>().enabled = b;
        }
        /// <summary>
        /// Same toggle for each item, and every item must carry a UIFollow.
        /// </summary>
        public void OpenScript(Transform[] a, bool b)
        {
            foreach (var item in a)
            {
                item.GetComponent<DRASALOR.Core.UIFollow>().enabled = b;
            }
        }
        /// <summary>
        /// Shows or hides each item's MeshRenderer while leaving the object active, and every item
        /// must have one.
        /// </summary>
        public void OpenMesh(Transform[] a, bool b)
        {
            foreach (var item in a)
            {
                item.GetComponent<MeshRenderer>().enabled = b;
            }
        }

        /// <summary>
        /// Bound to btn_PointA. Mirrors PlayB_Anima for point a, with marker xuanzhong1 and clip
        /// LeverBalanceA.
        /// </summary>
        private void PlayA_Anima()
        {
            jianshao.color = Color.white;
            zengjia.color = Color.white;
            SetObjActive(choosePointPanel, false);
            btnOpen = false;
            currentPoint = "a";
            currentFama = 1;
            SetObjActive(btn_chooseAdd, true);
            SetObjActive(xuanzhong1, true);
            SetObjActive(xuanzhong2, false) ;
            btn_PointA.interactable = false;
            btn_PointB.interactable = true;
            xuanzhonga.color = new Color(0.67f, 0.67f, 0.67f);
            xuanzhongb.color = Color.white;
            app_anima.Play("LeverBalanceA");
        }

        /// <summary>
        /// Bound to btn_ChoosePoint. Closes the add panel, then toggles the point panel using
        /// btnOpen.
        /// </summary>
        private void showChoosePointPanel()
        {
            SetObjActive(chooseAddPanel, false);
            if (!btnOpen)
            {
                SetObjActive(choosePointPanel, true);
                btnOpen = true;
            }
            else
            {
                SetObjActive(choosePointPanel, false);
                btnOpen = false;
            }
        }
        /// <summary>
        /// End callback of _BalanceApp. Sends a SendParamMsg carrying BtnState.App and 1 through
        /// the shared _MsgP, shows appobj and the point button, and sets ispart4 so Update keeps
        /// appclose hidden.
        /// </summary>
        private void showChoosePointBtn()
        {
            this.SendParamMsg<BtnState, int>(_MsgP, 3008, BtnState.App, 1);
            SetObjActive(appobj, true);
            ispart4 = true;
            SetObjActive(appclose, false);
            app_anima.Play("LeverBalanceIdel");
            SetObjActive(btn_ChoosePoint, true);
        }
        /// <summary>
        /// Plays the first section clip at full speed and wires each button once.
        /// showChoosePointBtn and openApp are both registered against _BalanceApp, the clip
        /// ClickApp starts.
        /// </summary>
        protected override void OnStart()
        {
            playAnima("_BalanceFirst");
            BtnFunc(btn_ChoosePoint, showChoosePointPanel);
            BtnFunc(btn_PointA, PlayA_Anima);
            BtnFunc(btn_PointB, PlayB_Anima);
            BtnFunc(btn_chooseAdd, showAddPanel);
            BtnFunc(btn_add, PlayaddAnima);
            BtnFunc(btn_down, PlaydownAnima);
            BtnFunc(btn_showPanel, clear);
            AddAnimEndEvent("_BalanceApp", showChoosePointBtn);
            AddAnimEndEvent("_BalanceApp", openApp);
        }
        /// <summary>
        /// Stepping back. Introduce resets through ClickIntroduce. In Concept, progress 0 to 4
        /// picks the section clip, each at 0.2 speed except _BalanceThird at 0.33, and returning to
        /// step 0 shows dingziheFirst again. Any other progress plays nothing.
        /// </summary>
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            SetObjActive(dingziheFirst, true);
                            playAnimaOO("_BalanceSecond");
                            break;
                        case 1:
                            playAnimaOO("_BalanceThird",0.33f);
                            break;
                        case 2:
                            playAnimaOO("_BalanceFouth");
                            break;
                        case 3:
                            playAnimaOO("_BalanceFifth");
                            break;
                        case 4:
                            playAnimaOO("_BalanceSixth");
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Stepping forward uses the same progress-to-clip mapping as ClickBtnLeft, showing
        /// dingziheFirst at step 4, and App hands over to ClickApp.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            playAnimaOO("_BalanceSecond");
                            break;
                        case 1:
                            playAnimaOO("_BalanceThird",0.33f);
                            break;
                        case 2:
                            playAnimaOO("_BalanceFouth");
                            break;
                        case 3:
                            playAnimaOO("_BalanceFifth");
                            break;
                        case 4:
                            playAnimaOO("_BalanceSixth");
                            SetObjActive(dingziheFirst, true);
                            break;
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }
        /// <summary>
        /// Full reset for the introduction: point, weight, counter, show flags, panels and app
        /// objects go back to their start values, all text groups are hidden, and _BalanceFirst
        /// plays at 0.2 speed. ClickConcept and ClickApp repeat this reset and differ in what they
        /// start.
        /// </summary>
        protected override void ClickIntroduce()
        {
            jianshao.color = Color.white;
            zengjia.color = Color.white;
            btn_PointA.interactable = true;
            btn_PointB.interactable = true;
            xuanzhonga.color = Color.white;
            currentPoint = null;
            currentFama = 0;
            xuanzhongb.color = Color.white;
            SetObjActive(xuanzhong1, false);
            SetObjActive(xuanzhong2, false) ;
            SetObjActive(tip, false);
            tiping.text = "1";
            num = 1;
            isfirstshow = false;
            showTa = true;
            showTb = true;
            showTc = true;
            showTd = true;
            cantishi = false;
            SetObjActive(jielun, false);
            SetObjActive(kong, true);
            closeText();
            ispart4 = false;
            SetObjActive(appclose, true);
            SetObjActive(chooseAddPanel, false);
            SetObjActive(choosePointPanel, false);
            chooseADDpanel = false;
            btnOpen = false;
            playAnimaOO("_BalanceFirst");
            SetObjActive(appobj, false);
            SetObjActive(btn_ChoosePoint, false);
            SetObjActive(btn_chooseAdd,false);
            SetObjActive(slider, false);
        }
        /// <summary>
        /// Same reset as ClickIntroduce, then plays _BalanceSecond at 0.2 speed.
        /// </summary>
        protected override void ClickConcept()
        {
            jianshao.color = Color.white;
            zengjia.color = Color.white;
            btn_PointA.interactable = true;
            btn_PointB.interactable = true;
            xuanzhonga.color = Color.white;
            currentPoint = null;
            currentFama = 0;
            xuanzhongb.color = Color.white;
            SetObjActive(xuanzhong1, false);
            SetObjActive(xuanzhong2, false) ;
            SetObjActive(tip, false);
            tiping.text = "1";
            num = 1;
            isfirstshow = false;
            showTa = true;
            showTb = true;
            showTc = true;
            showTd = true;
            cantishi = false;
            SetObjActive(jielun, false);
            SetObjActive(kong, true);
            closeText();
            chooseADDpanel = false;
            btnOpen = false;
            SetObjActive(chooseAddPanel, false);
            SetObjActive(choosePointPanel, false);
            ispart4 = false;
            SetObjActive(appclose, true);
            SetObjActive(appobj, false);
            SetObjActive(btn_ChoosePoint, false);
            SetObjActive(btn_chooseAdd, false);
            SetObjActive(slider, false);
            playAnimaOO("_BalanceSecond");

        }
        /// <summary>
        /// Hides all four text groups, and each reset calls this so Update can reveal them again.
        /// </summary>
        public void closeText()
        {
            SetObjsActive(text01, false);
            SetObjsActive(text02, false);
            SetObjsActive(text03, false);
            SetObjsActive(text04, false);
        }
        /// <summary>
        /// Same reset, then starts the app section: _BalanceApp plays at speed 1 from its start,
        /// app_anima goes idle, and following on choosePoint is turned off. The end callbacks
        /// registered in OnStart are tied to _BalanceApp.
        /// </summary>
        protected override void ClickApp()
        {
            jianshao.color = Color.white;
            zengjia.color = Color.white;
            btn_PointA.interactable = true;
            btn_PointB.interactable = true;
            xuanzhonga.color = Color.white;
            currentPoint = null;
            currentFama = 0;
            xuanzhongb.color = Color.white;
            SetObjActive(xuanzhong1, false);
            SetObjActive(xuanzhong2, false) ;
            num = 1;
            isfirstshow = false;
            showTa = true;
            showTb = true;
            showTc = true;
            showTd = true;
            cantishi = false;
            SetObjActive(jielun, false);
            SetObjActive(kong, true);
            closeText();
            SetObjActive(tip, false);
            tiping.text = "1";
            SetObjActive(btn_ChoosePoint, false);
            SetObjActive(btn_chooseAdd, false);
            chooseADDpanel = false;
            btnOpen = false;
            SetObjActive(chooseAddPanel, false);
            SetObjActive(choosePointPanel, false);
            playAnima("_BalanceApp");
            // Animation.Play does not rewind a clip that is already playing, so the time is set to
            // 0 to restart _BalanceApp from the beginning.
            anim.GetComponent<Animation>()["_BalanceApp"].time = 0;
            app_anima.Play("LeverBalanceIdel");
            ispart4 = false;
            SetObjActive(appclose, true);
            SetObjActive(appobj, false);
            SetObjActive(btn_ChoosePoint, false);
            OpenScript(choosePoint, false);
            SetObjActive(slider, false);
        }
    }
}
