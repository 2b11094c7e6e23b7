/*
 * Runs a scene of buttons, highlights and Animation clips on the anim object. OnStart hooks each
 * button to a private handler and ties clip names to callbacks such as showda and showxiao.
 * Through those callbacks, the clip that guan plays is followed by a handler that shows the choice
 * buttons again. The flags isopen, iskai and isbg and the string currXian are shared by all
 * handlers and decide which branch each click takes. The base-class hooks for intro, concept and
 * app choose clips by state and progress, while repick and ClickApp put flags and widgets back to
 * their starting values.
 */
using DG.Tweening;
using HighlightPlus;
using DRASALOR.App;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;


namespace DRASALOR.EVVETO
{
    public class ResController : PhysicsEXPCharacterBase
    {
        #region Variable

        /// <summary>
        /// anim must carry an Animation component holding every clip name passed to playAnima,
        /// because playAnima fetches that component on each call.
        /// </summary>
        [Foldout("Evveto", true)]
        public Transform anim;

        public Slider slider;
        public Transform dianzusi;
        public Transform kaiguan;
        public Button btn_kaiguan;
        public Transform kaibg;
        public Button btn_open;
        public Button btn_close;
        /// <summary>
        /// True while kaibg is shown by kaiguanbg; openbg, playniege, playAnimatongsi, repick and
        /// ClickApp clear it whenever they hide kaibg.
        /// </summary>
        public bool isbg = false;
        public Button btn_chosse;
        public Button btn_tongsi;
        public Button btn_niege;
        public Transform bg;
        /// <summary>
        /// True while bg is shown by openbg; kai, guan, kaiguanbg, repick and ClickApp clear it
        /// together with hiding bg.
        /// </summary>
        public bool iskai = false;
        public Transform da;
        public Transform xiao;
        public Transform _tip;
        public Transform _tiplianjiadianlu;
        public Transform xuanniege;
        public Transform xuantoingsi;
        public Text niege;
        public Text tongsi;
        /// <summary>
        /// Starts true; guan, showda and showxiao set it false, while kai, repick and ClickApp set
        /// it true. When it is false, openbg shows _tip instead of toggling bg.
        /// </summary>
        public bool isopen = true;
        /// <summary>
        /// Null until playniege or playAnimatongsi sets it to "niege" or "tongsi". guan picks its
        /// clip from this value, and kaiguanbg will not toggle kaibg while it is null. Neither
        /// repick nor ClickApp clears it, so a choice survives those resets.
        /// </summary>
        public string currXian;

        #endregion Variable


        #region Function

        /// <summary>
        /// Registered in OnStart against "_res3" through AddAnimEndEvent, so "_res7" is tied to the
        /// concept step that plays "_res3".
        /// </summary>
        private void play7()
        {
            playAnima("_res7", 0.35f);
        }
        /// <summary>
        /// Runs every frame. While _tip is active in the hierarchy, da is deactivated and the
        /// ProceduralImage on both da and xiao is disabled; otherwise both images are re-enabled,
        /// but da's active state is left as it is. da and xiao must both carry a ProceduralImage,
        /// or the enabled access throws.
        /// </summary>
        void Update()
        {
            if (_tip.gameObject.activeInHierarchy)
            {
                SetObjActive(da, false);
                da.GetComponent<ProceduralImage>().enabled = false;
                xiao.GetComponent<ProceduralImage>().enabled = false;
            }
            else if (!_tip.gameObject.activeInHierarchy)
            {
                da.GetComponent<ProceduralImage>().enabled = true;
                xiao.GetComponent<ProceduralImage>().enabled = true;
            }
        }
        /// <summary>
        /// Puts flags and widgets back to the state the handlers expect at the start: isopen true
        /// with btn_close showing, iskai and isbg false, both highlights off and neither choice
        /// marked. It is called by concept progress 2, ClickIntroduce and ClickConcept.
        /// </summary>
        public void repick()
        {
            SetObjActive(kaibg, false);
            SetObjActive(bg, false);
            iskai = false;
            isbg = false;
            isopen = true;
            SetObjActive(btn_open, false);
            SetObjActive(btn_close, true);
            SetObjActive(btn_kaiguan, false);
            SetObjActive(btn_chosse, false);
            kaiguan.GetComponent<HighlightEffect>().enabled = false;
            dianzusi.GetComponent<HighlightEffect>().enabled = false;
            SetObjActive(_tip, false);
            SetObjActive(da, false);
            SetObjActive(xiao, false);
            btn_niege.interactable = true;
            btn_tongsi.interactable = true;
            tongsi.color = Color.white;
            niege.color = Color.white;
            SetObjActive(xuantoingsi, false);
            SetObjActive(xuanniege, false);
            SetObjActive(_tiplianjiadianlu, false);
        }
        /// <summary>
        /// Sets the clip's speed before Play, so each call overrides any earlier speed for that
        /// clip. Indexing the Animation by a name it lacks yields null, and the speed assignment
        /// then throws.
        /// </summary>
        public void playAnima(string name, float speed = 0.35f)
        {
            Animation anima = anim.GetComponent<Animation>();
            anima[name].speed = speed;
            anima.Play(name);
        }
        /// <summary>
        /// Adds a listener without removing earlier ones, so calling it twice for one button makes
        /// a single click run the handler twice.
        /// </summary>
        public void BtnFunc(Button button, UnityEngine.Events.UnityAction FuncName)
        {
            button.onClick.AddListener(FuncName);
        }
        /// <summary>
        /// Enables or disables the PhysicsUIFollow component on one transform; the array overload
        /// does the same for each element.
        /// </summary>
        public void OpenScript(Transform a, bool b)
        {
            a.GetComponent<PhysicsUIFollow>().enabled = b;
        }
        public void OpenScript(Transform[] a, bool b)
        {
            foreach (Transform item in a)
            {
                item.GetComponent<PhysicsUIFollow>().enabled = b;

            }
        }
        /// <summary>
        /// Toggles the MeshRenderer on each transform in the array; every element must have one.
        /// </summary>
        public void OpenMesh(Transform[] a, bool b)
        {
            foreach (Transform item in a)
            {
                item.GetComponent<MeshRenderer>().enabled = b;

            }
        }
        private void closeall()
        {

        }
        /// <summary>
        /// Registered in OnStart against "_resplaytongsi", the clip that guan plays for "tongsi".
        /// It shows the choice and kaiguan buttons again, keeps btn_open showing with isopen false,
        /// which matches what guan left, and plays "_resplaytongsidianliu".
        /// </summary>
        private void showxiao()
        {
            SetObjActive(btn_chosse, true);
            SetObjActive(btn_kaiguan, true);
            isopen = false;
            SetObjActive(btn_open, true);
            SetObjActive(btn_close, false);

            playAnima("_resplaytongsidianliu", 0.35f);

        }
        /// <summary>
        /// Same as showxiao, but it is tied to "_resplayniege" and plays "_resplayniegedianliu".
        /// </summary>
        private void showda()
        {
            SetObjActive(btn_chosse, true);
            SetObjActive(btn_kaiguan, true);
            isopen = false;
            SetObjActive(btn_open, true);
            SetObjActive(btn_close, false);
            playAnima("_resplayniegedianliu", 0.35f);

        }

        /// <summary>
        /// Records "tongsi" in currXian and closes kaibg. It makes btn_tongsi non-interactable
        /// while btn_niege stays usable, so the current choice cannot be picked twice in a row, and
        /// xuantoingsi marks the pick.
        /// </summary>
        private void playAnimatongsi()
        {
            currXian = "tongsi";
            SetObjActive(kaibg, false);
            isbg = false;
            SetObjActive(btn_open, false);
            SetObjActive(btn_close, true);
            playAnima("_restongsi", 0.35f);
            btn_niege.interactable = true;
            btn_tongsi.interactable = false;
            SetObjActive(xuantoingsi, true);
            SetObjActive(xuanniege, false);
            SetObjActive(btn_kaiguan, true);
            SetObjActive(btn_chosse, true);

        }
        /// <summary>
        /// Mirror of playAnimatongsi for "niege": it disables btn_niege, re-enables btn_tongsi and
        /// marks xuanniege instead.
        /// </summary>
        private void playniege()
        {
            currXian = "niege";
            SetObjActive(kaibg, false);
            isbg = false;
            SetObjActive(btn_open, false);
            SetObjActive(btn_close, true);
            playAnima("_resniege", 0.35f);
            btn_niege.interactable = false;
            btn_tongsi.interactable = true;
            SetObjActive(xuantoingsi, false);
            SetObjActive(xuanniege, true);
            SetObjActive(btn_kaiguan, true);
            SetObjActive(btn_chosse, true);

        }
        /// <summary>
        /// Toggles bg with iskai only while isopen is true, moving the highlight to dianzusi when
        /// bg opens and clearing both highlights when it closes. For example, with iskai false and
        /// isopen true, a click shows bg and sets iskai; a second click takes the middle branch and
        /// hides bg. With isopen false it shows _tip, and Update then keeps the da and xiao images
        /// off. Every branch closes kaibg, so this click never leaves both panels open.
        /// </summary>
        private void openbg()
        {
            if (!iskai && isopen)
            {
                SetObjActive(bg, true);
                iskai = true;
                kaiguan.GetComponent<HighlightEffect>().enabled = false;
                dianzusi.GetComponent<HighlightEffect>().enabled = true;
            }
            else if (iskai && isopen)
            {
                SetObjActive(bg, false);
                iskai = false;
                kaiguan.GetComponent<HighlightEffect>().enabled = false;
                dianzusi.GetComponent<HighlightEffect>().enabled = false;
            }
            else if (!isopen)
            {
                SetObjActive(_tip, true);
                SetObjActive(da, false);
                SetObjActive(xiao, false);
            }
            SetObjActive(kaibg, false);
            isbg = false;
        }
        /// <summary>
        /// Sets isopen false, hides bg and swaps to btn_open, then plays "_resplayniege" or
        /// "_resplaytongsi" depending on currXian. When currXian is null, no clip is played here.
        /// </summary>
        private void guan()
        {
            isopen = false;
            SetObjActive(bg, false);
            iskai = false;
            SetObjActive(btn_close, false);
            SetObjActive(btn_open, true);


            if (currXian == "niege")
            {
                playAnima("_resplayniege", 0.35f);
            }
            else if (currXian == "tongsi")
            {
                playAnima("_resplaytongsi", 0.35f);
            }
            dianzusi.GetComponent<HighlightEffect>().enabled = false;
        }
        /// <summary>
        /// Reverse of guan. It sets isopen true so openbg can toggle bg again, plays "_resopen" and
        /// clears the dianzusi highlight, leaving kaiguan's highlight as it is.
        /// </summary>
        private void kai()
        {
            SetObjActive(bg, false);
            iskai = false;
            SetObjActive(btn_close, true);
            SetObjActive(btn_open, false);
            playAnima("_resopen", 0.35f);
            isopen = true;
            dianzusi.GetComponent<HighlightEffect>().enabled = false;
        }
        /// <summary>
        /// Toggles kaibg with isbg once currXian holds a choice, and both of those branches hide bg
        /// and clear iskai. The open branch highlights kaiguan, and the close branch clears both
        /// highlights. With currXian null, it only shows _tiplianjiadianlu. Example: after
        /// playniege, the first click opens kaibg with isbg true, and the second closes it.
        /// </summary>
        private void kaiguanbg()
        {
            if (!isbg && currXian != null)
            {
                SetObjActive(kaibg, true);
                SetObjActive(bg, false);
                iskai = false;
                isbg = true;
                kaiguan.GetComponent<HighlightEffect>().enabled = true;
                dianzusi.GetComponent<HighlightEffect>().enabled = false;
            }
            else if (isbg && currXian != null)
            {
                SetObjActive(kaibg, false);
                SetObjActive(bg, false);
                iskai = false;
                isbg = false;
                kaiguan.GetComponent<HighlightEffect>().enabled = false;
                dianzusi.GetComponent<HighlightEffect>().enabled = false;
            }
            else if (currXian == null)
            {
                SetObjActive(_tiplianjiadianlu, true);
            }

        }

        #endregion Function

     
        #region Override

        /// <summary>
        /// Hooks each button to its handler and links callbacks to clip names: showda to
        /// "_resplayniege", showxiao to "_resplaytongsi" and play7 to "_res3".
        /// </summary>
        protected override void OnStart()
        {
            BtnFunc(btn_kaiguan, kaiguanbg);
            BtnFunc(btn_open, kai);
            BtnFunc(btn_close, guan);
            BtnFunc(btn_chosse, openbg);
            BtnFunc(btn_niege, playniege);
            BtnFunc(btn_tongsi, playAnimatongsi);
            AddAnimEndEvent("_resplayniege", showda);
            AddAnimStartEvent("_resplayniege", closeall);
            AddAnimEndEvent("_resplaytongsi", showxiao);
            AddAnimStartEvent("_resplaytongsi", closeall);
            AddAnimEndEvent("_res3", play7);
        }
        /// <summary>
        /// Introduce reruns ClickIntroduce. Concept plays "_res2", "_res3" or "_res4" for progress
        /// 0, 1 or 2 and hides the slider, and only progress 2 also calls repick. Any other
        /// progress or state does nothing. Example: Concept with progress 1 plays "_res3", the clip
        /// play7 is registered against.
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
                            playAnima("_res2", 0.35f);
                            SetObjActive(slider, false);
                            break;
                        case 1:
                            playAnima("_res3", 0.35f);
                            SetObjActive(slider, false);
                            break;
                        case 2:
                            playAnima("_res4", 0.35f);
                            SetObjActive(slider, false);
                            repick();

                            break;

                    }
                    break;

            }
        }
        /// <summary>
        /// Same Concept mapping as ClickBtnLeft, but here the App state calls ClickApp and
        /// Introduce is not handled.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            playAnima("_res2", 0.35f);
                            SetObjActive(slider, false);
                            break;
                        case 1:
                            playAnima("_res3", 0.35f);
                            SetObjActive(slider, false);
                            break;
                        case 2:
                            playAnima("_res4", 0.35f);
                            SetObjActive(slider, false);
                            repick();

                            break;
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
              
            }
        }
        /// <summary>
        /// Plays "_res11" and shows the slider, the same as ClickIntroduce but without repick.
        /// </summary>
        protected override void OpenAnimEnd()
        {
            playAnima("_res11", 0.35f);
            SetObjActive(slider, true);
        }
        protected override void ClickIntroduce()
        {
            SetObjActive(slider, true);
            playAnima("_res11", 0.35f);
            repick();
         

        }
        /// <summary>
        /// Plays "_res2", as progress 0 does in the button handlers, and adds a repick reset.
        /// </summary>
        protected override void ClickConcept()
        {
            playAnima("_res2", 0.35f);
            SetObjActive(slider, false);
            repick();
        }
        /// <summary>
        /// Resets like repick, plays "_res5" and hides the slider. It shows btn_chosse so a choice
        /// can be made at once, and it leaves the highlight components and _tiplianjiadianlu as
        /// they are.
        /// </summary>
        protected override void ClickApp()
        {
            playAnima("_res5", 0.35f);
            SetObjActive(btn_chosse, true);
            SetObjActive(slider, false);
            SetObjActive(kaibg, false);
            SetObjActive(bg, false);
            iskai = false;
            isbg = false;
            isopen = true;
            SetObjActive(btn_open, false);
            SetObjActive(btn_close, true);
            SetObjActive(btn_kaiguan, false);
         
           
            
            SetObjActive(_tip, false);
            SetObjActive(da, false);
            SetObjActive(xiao, false);
            btn_niege.interactable = true;
            btn_tongsi.interactable = true;
            tongsi.color = Color.white;
            niege.color = Color.white;
            SetObjActive(xuantoingsi, false);
            SetObjActive(xuanniege, false);
          
          
        }

        #endregion Override
    }
}
