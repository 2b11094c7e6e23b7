/*
 * Runs a scene with introduce, concept and app modes, where each mode or step plays a named clip
 * on the Animation found on anim. In app mode three buttons choose a state, kept in currNum: 0
 * none, 1 btn_haimian, 2 btn_moajin, 3 btn_no. Each choice plays the transition clip from the
 * previous state. OnStart maps each transition clip's end event to showxiao, showjiaochang or
 * showchang, which reveal one of xiao, jiaoda or da plus a shuju panel. record and ClickApp reset
 * the choice state.
 */
using DG.Tweening;
using DRASALOR.App;
using UnityEngine;
using UnityEngine.UI;
using DRASALOR.Core;

namespace DRASALOR.EVVETO
{
    public class NewtonFirstLawController : PhysicsEXPCharacterBase
    {
        /// <summary>
        /// 牛顿第一定律
        /// </summary>
        [Foldout("Evveto", true)]
        public Transform anim;
        public Transform shuju1;
        public Transform shuju2;
        public Transform shuju3;
        public Transform xiao;
        public Transform jiaoda;
        public Transform da;
        public Button btn_chosobj;
        public Transform bg;
        public Button btn_moajin;
        public Button btn_haimian;
        public Button btn_no;
        /// <summary>
        /// Tracks whether bg is shown so that showbg can toggle it; every choice handler hides bg
        /// and clears this.
        /// </summary>
        bool isopen;
        /// <summary>
        /// The current choice, which picks the transition clip for the next choice; for example,
        /// going from 1 to 2 plays _ndqumianbufangmaojin.
        /// </summary>
        private int currNum = 0;
        public Transform xuanzhonghai;
        public Text hai;
        public Transform xuanzhongmao;
        public Text mao;
        public Transform no;
        public Text thre;
        /// <summary>
        /// End event of each clip that finishes in the btn_moajin state: shows only xiao of the
        /// three and reveals shuju1. shuju panels are not hidden here, so panels from earlier
        /// choices stay visible until record or ClickApp.
        /// </summary>
        void showxiao()
        {
            SetObjActive(da, false);
            SetObjActive(xiao, true);
            SetObjActive(jiaoda, false);
            SetObjActive(shuju1, true);
            SetObjActive(btn_chosobj, true);

        }

        /// <summary>
        /// Resets the choice to state 0: bg closed, all three buttons enabled, labels white, every
        /// shuju panel and result object hidden and btn_chosobj hidden.
        /// </summary>
        public void record()
        {
            SetObjActive(btn_chosobj, false);
            SetObjActive(bg, false);
            isopen = false;
            btn_haimian.interactable = true;
            btn_moajin.interactable = true;
            btn_no.interactable = true;
            hai.color = Color.white;
            mao.color = Color.white;
            thre.color = Color.white;
            currNum = 0;
            SetObjActive(xuanzhonghai, true);
            SetObjActive(xuanzhongmao, false);
            SetObjActive(no, false);
            SetObjActive(shuju1, false);
            SetObjActive(shuju2, false);
            SetObjActive(shuju3, false);
            SetObjActive(xiao, false);
            SetObjActive(da, false);
            SetObjActive(jiaoda, false);
        }

        /// <summary>
        /// Defaults to half speed; the speed is set on the state before Play so it applies to this
        /// playback.
        /// </summary>
        public void playAnima(string name, float speed = 0.5f)
        {
            var a = anim.GetComponent<Animation>();
            a[name].speed = speed;
            a.Play(name);
        }

        public void BtnFunc(Button button, UnityEngine.Events.UnityAction FuncName)
        {
            button.onClick.AddListener(FuncName);
        }

        /// <summary>
        /// Enables or disables PhysicsUIFollow on the given Transform, or on each Transform in the
        /// array overload; each must carry that component.
        /// </summary>
        public void OpenScript(Transform a, bool b)
        {
            a.GetComponent<PhysicsUIFollow>().enabled = b;
        }
        public void OpenScript(Transform[] a, bool b)
        {
            foreach (var i in a)
            {
                i.GetComponent<PhysicsUIFollow>().enabled = b;
            }
        }
        /// <summary>
        /// Shows or hides each Transform's MeshRenderer without deactivating its GameObject.
        /// </summary>
        public void OpenMesh(Transform[] a, bool b)
        {
            foreach (var i in a)
            {
                i.GetComponent<MeshRenderer>().enabled = b;
            }
        }

        /// <summary>
        /// End event of clips that finish in the btn_haimian state: shows jiaoda and reveals
        /// shuju2.
        /// </summary>
        void showjiaochang()
        {
            SetObjActive(da, false);
            SetObjActive(xiao, false);
            SetObjActive(jiaoda, true);
            SetObjActive(shuju2, true);
            SetObjActive(btn_chosobj, true);
        }
        /// <summary>
        /// End event of clips that finish in the btn_no state: shows da and reveals shuju3.
        /// </summary>
        void showchang()
        {
            SetObjActive(da, true);
            SetObjActive(xiao, false);
            SetObjActive(jiaoda, false);
            SetObjActive(shuju3, true);
            SetObjActive(btn_chosobj, true);
        }
        /// <summary>
        /// Picks the clip from the state being left; from currNum 2 it plays _ndqumaojinfangche.
        /// With currNum already 3 no branch matches and no clip plays, and btn_no is disabled in
        /// that state. It then disables btn_no, enables the other two, greys thre to 0.67 and sets
        /// currNum to 3.
        /// </summary>
        void playno()
        {
            if (currNum == 0)
            {
                playAnima("_ndfangche");
            }
            else if (currNum == 1)
            {
                playAnima("_ndqumianbufangche");
            }
            else if (currNum == 2)
            {
                playAnima("_ndqumaojinfangche");
            }
            btn_no.interactable = false;
            btn_haimian.interactable = true;
            btn_moajin.interactable = true;
            SetObjActive(btn_chosobj, false);
            SetObjActive(xuanzhonghai, false);
            SetObjActive(xuanzhongmao, false);
            SetObjActive(no, true);
            currNum = 3;
            SetObjActive(bg, false);
            isopen = false;
            hai.color = Color.white;
            mao.color = Color.white;
            thre.color = new Color(0.67f, 0.67f, 0.67f);
        }
        /// <summary>
        /// Same scheme for state 2: coming from 0, 1 or 3 it plays the matching clip, for example
        /// _quchefangmaojin from 3; it greys mao and disables btn_moajin.
        /// </summary>
        void playmao()
        {
            if (currNum == 0)
            {
                playAnima("_ndfangmaojin");
            }
            else if (currNum == 1)
            {
                playAnima("_ndqumianbufangmaojin");
            }
            else if (currNum == 3)
            {
                playAnima("_quchefangmaojin");
            }
            btn_no.interactable = true;
            btn_haimian.interactable = true;
            btn_moajin.interactable = false;
            SetObjActive(btn_chosobj, false);
            SetObjActive(bg, false);
            isopen = false;
            SetObjActive(xuanzhonghai, false);
            SetObjActive(xuanzhongmao, true);
            SetObjActive(no, false);
            currNum = 2;
            hai.color = Color.white;
            thre.color = Color.white;
            mao.color = new Color(0.67f, 0.67f, 0.67f);
        }

        /// <summary>
        /// Same scheme for state 1: from 2 it plays _ndqumaojinfangmianbu; it greys hai and
        /// disables btn_haimian.
        /// </summary>
        void playhai()
        {
            if (currNum == 0)
            {
                playAnima("_ndfangmianbu");
            }
            else if (currNum == 2)
            {
                playAnima("_ndqumaojinfangmianbu");
            }
            else if (currNum == 3)
            {
                playAnima("_quchefangmianbu");
            }
            btn_no.interactable = true;
            btn_haimian.interactable = false;
            btn_moajin.interactable = true;
            currNum = 1;
            SetObjActive(btn_chosobj, false);
            SetObjActive(bg, false);
            isopen = false;
            SetObjActive(xuanzhonghai, true);
            SetObjActive(xuanzhongmao, false);
            SetObjActive(no, false);
            hai.color = new Color(0.67f, 0.67f, 0.67f);
            thre.color = Color.white;
            mao.color = Color.white;
        }

        /// <summary>
        /// Toggles bg on each btn_chosobj click, using isopen as the current visibility.
        /// </summary>
        void showbg()
        {
            if (!isopen)
            {
                SetObjActive(bg, true);
                isopen = true;
            }
            else if (isopen)
            {
                SetObjActive(bg, false);
                isopen = false;
            }

        }
        /// <summary>
        /// Wires btn_chosobj and the three choice buttons. It maps all nine transition clips to the
        /// end handler for the state they finish in: names ending in fangche go to showchang,
        /// fangmianbu to showjiaochang and fangmaojin to showxiao.
        /// </summary>
        protected override void OnStart()
        {
            BtnFunc(btn_chosobj, showbg);
            BtnFunc(btn_haimian, playhai);
            BtnFunc(btn_moajin, playmao);
            BtnFunc(btn_no, playno);
            AddAnimEndEvent("_ndfangche", showchang);
            AddAnimEndEvent("_ndqumianbufangche", showchang);
            AddAnimEndEvent("_ndqumaojinfangche", showchang);
            AddAnimEndEvent("_quchefangmianbu", showjiaochang);
            AddAnimEndEvent("_ndqumaojinfangmianbu", showjiaochang);
            AddAnimEndEvent("_ndfangmianbu", showjiaochang);
            AddAnimEndEvent("_ndfangmaojin", showxiao);
            AddAnimEndEvent("_ndqumianbufangmaojin", showxiao);
            AddAnimEndEvent("_quchefangmaojin", showxiao);
        }

        /// <summary>
        /// Left button: each Concept progress value replays that step's clip and sets the tag
        /// panel. Progress 4 also calls record before playing _niudun6 at 1.8 speed, which the
        /// right button's case 4 does not.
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
                            OpenUIView(UIPanelName.TagPanel);
                            SwitchTagSeq(0);
                            playAnima("_niudun2", 0.35f);
                            break;
                        case 1:
                            OpenUIView(UIPanelName.TagPanel);
                            SwitchTagSeq(1);
                            playAnima("_niudun3");
                            break;
                        case 2:
                            CloseUIView(UIPanelName.TagPanel);
                            playAnima("_niudun4", 0.45f);
                            break;
                        case 3:
                            playAnima("_niudun5");
                            break;
                        case 4:
                            record();
                            CloseUIView(UIPanelName.TagPanel);
                            playAnima("_niudun6", 1.8f);
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Right button: Concept progress 0 to 4 plays _niudun2 to _niudun6, closing the tag panel
        /// from progress 2; App enters ClickApp, and other states take no action.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            OpenUIView(UIPanelName.TagPanel);
                            SwitchTagSeq(0);
                            playAnima("_niudun2", 0.35f);
                            break;
                        case 1:
                            SwitchTagSeq(1);
                            playAnima("_niudun3");
                            break;
                        case 2:
                            CloseUIView(UIPanelName.TagPanel);
                            playAnima("_niudun4", 0.45f);
                            break;
                        case 3:
                            playAnima("_niudun5");
                            break;
                        case 4:
                            playAnima("_niudun6", 1.8f);
                            break;
                        default:
                            break;
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// Enters the introduction: closes the tag panel, resets the choice state and plays
        /// _niudun1 at 0.35.
        /// </summary>
        protected override void ClickIntroduce()
        {
            CloseUIView(UIPanelName.TagPanel);
            record();
            playAnima("_niudun1", 0.35f);
        }

        /// <summary>
        /// Enters concept mode at its first tag and clip, resetting the choice state first.
        /// </summary>
        protected override void ClickConcept()
        {
            OpenUIView(UIPanelName.TagPanel);
            SwitchTagSeq(0);
            record();
            playAnima("_niudun2", 0.35f);
        }

        /// <summary>
        /// Enters app mode with _niudun7 and the same reset as record, except that btn_chosobj is
        /// shown and xuanzhonghai hidden so the user can open bg and choose.
        /// </summary>
        protected override void ClickApp()
        {
            SwitchTagSeq(0);
            OpenUIView(UIPanelName.TagPanel);
            playAnima("_niudun7");
            SetObjActive(btn_chosobj, true);
            SetObjActive(bg, false);
            isopen = false;
            btn_haimian.interactable = true;
            btn_moajin.interactable = true;
            btn_no.interactable = true;
            currNum = 0;
            SetObjActive(xuanzhonghai, false);
            SetObjActive(xuanzhongmao, false);
            SetObjActive(no, false);
            hai.color = Color.white;
            mao.color = Color.white;
            thre.color = Color.white;
            SetObjActive(shuju1, false);
            SetObjActive(shuju2, false);
            SetObjActive(shuju3, false);
            SetObjActive(xiao, false);
            SetObjActive(da, false);
            SetObjActive(jiaoda, false);

        }

    }
}
