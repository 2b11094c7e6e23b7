/*
 * Drives a scene with an animated circuit model. OnStart wires the switch, slider and open/close
 * buttons, and the PhysicsEXPCharacterBase overrides move between an intro clip on otherchar,
 * stepwise concept clips and a drag phase. Clips on the main model all go through playAnima on
 * anim's Animation. isduankai marks the circuit open and locks the slider panel. isSliderShow and
 * isKaiguanShow keep at most one of sliderBG and kaiguanBG visible, each with its HighlightEffect.
 * backToZ and explore.repick reset this state whenever a mode is entered.
 */
using DRASALOR.App;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;
using DRASALOR.EVVETO;
using UnityEngine.EventSystems;
using HighlightPlus;
using UnityEngine.Events;

namespace DRASALOR.EVVETO
{
    public class VoltammterController : PhysicsEXPCharacterBase
    {
        [Foldout("Evveto", true)]
        public Transform anim;
        public Transform otherchar;
        public Transform chara;
        public Transform part1;
        public Transform part2;
        public Transform _light;
        public Slider liangdu;
        public Transform liangduBG;
        public Button btn_kaiguan;
        public Button btn_bihe;
        public Button btn_kaiqi;
        public Slider slider;
        public Button btn_slider;
        public Transform sliderBG;
        public Transform myTip;

        public Transform kaiguanBG;
        public Transform bianzuqi;
        public Transform kaiguan;
        public VoltammterOperatePanel explore;

        /// <summary>
        /// One message object reused by every SendParamMsg call here.
        /// </summary>
        private MsgParam<BtnState, int> _MsgP = new MsgParam<BtnState, int>();

        private bool isSliderShow;
        /// <summary>
        /// Starts true, so the slider panel stays locked until playBihe runs.
        /// </summary>
        private bool isduankai = true;
        private bool isKaiguanShow;
        private void changeValue(float arg0)
        {
            // The slider value is used directly as the clip time in seconds, so a value of 1.5
            // jumps to 1.5 s. playAnima then writes a speed of 0.2 over the 0 set next and plays
            // from that time.
            anim.GetComponent<Animation>()["_voltmmNew"].time = slider.value;
            anim.GetComponent<Animation>()["_voltmmNew"].speed = 0;
            playAnima("_voltmmNew", 0.2f);
        }

        /// <summary>
        /// Returns the switch UI to its start: toggle buttons and panels hidden, highlights off,
        /// close button shown, open button hidden and both panel flags cleared.
        /// </summary>
        public void backToZ() //置零
        {
            SetObjActive(btn_kaiguan, false);
            SetObjActive(btn_slider, false);
            SetObjActive(kaiguanBG, false);
            SetObjActive(sliderBG, false);
            kaiguan.GetComponent<HighlightEffect>().enabled = false;
            bianzuqi.GetComponent<HighlightEffect>().enabled = false;
            SetObjActive(kaiguanBG, false);
            SetObjActive(sliderBG, false);
            SetObjActive(btn_bihe, true);
            SetObjActive(btn_kaiqi, false);
            SetObjActive(myTip, false);

            isKaiguanShow = false;
            isSliderShow = false;
        }

        public void playAnima(string name, float speed = 0.2f)
        {
            // name must be a state on anim's Animation. The speed is written before Play, so each
            // call overrides any speed set earlier for that state.
            Animation a = anim.GetComponent<Animation>();
            a[name].speed = speed;
            a.Play(name);
        }

        public void BtnFunc(Button button, UnityAction FuncName)
        {
            // Each call adds one more listener, so wiring a button twice runs its action twice per
            // click.
            button.onClick.AddListener(FuncName);
        }
        public void OpenScript(Transform a, bool b)
        {
            // Every Transform given must carry a PhysicsUIFollow, and for OpenMesh a MeshRenderer,
            // or GetComponent yields null and the assignment throws.
            a.GetComponent<PhysicsUIFollow>().enabled = b;
        }
        public void OpenScript(Transform[] a, bool b)
        {
            foreach (Transform i in a)
            {
                i.GetComponent<PhysicsUIFollow>().enabled = b;
            }
        }
        public void OpenMesh(Transform[] a, bool b)
        {
            foreach (Transform i in a)
            {
                i.GetComponent<MeshRenderer>().enabled = b;
            }
        }


        private void playBihe()
        {
            // Closes the circuit: reports progress 2 for App, plays _voltmmbihe, enables the
            // slider button and clears isduankai so showSliderBG can open its panel.
            SendParamMsg(_MsgP, CustomerMsgType.ChangeButtonSate,BtnState.App, 2);
            // Setting the value through the property raises onValueChanged when it changes, so
            // changeValue may start _voltmmNew at 0. Playing _voltmmbihe afterwards stops it and
            // leaves the close clip running.
            slider.value = 0f;
            playAnima("_voltmmbihe", 0.2f);
            SetObjActive(btn_slider, true);
            isduankai = false;

            kaiguan.GetComponent<HighlightEffect>().enabled = false;
            bianzuqi.GetComponent<HighlightEffect>().enabled = false;

            SetObjActive(btn_bihe, false);
            SetObjActive(btn_kaiqi, true);

            SetObjActive(sliderBG, false);
            SetObjActive(kaiguanBG, false);
            isSliderShow = false;
            isKaiguanShow = false;
        }

        private void playKaiqi()
        {
            // Reverse of playBihe: reports progress 1 and sets isduankai, so showSliderBG shows
            // myTip instead of its panel.
            playAnima("_voltmmduankai", 0.2f);
            SendParamMsg(_MsgP, CustomerMsgType.ChangeButtonSate, BtnState.App, 1);
            isduankai = true;

            kaiguan.GetComponent<HighlightEffect>().enabled = false;
            bianzuqi.GetComponent<HighlightEffect>().enabled = false;

            SetObjActive(btn_kaiqi, false);
            SetObjActive(btn_bihe, true);

            SetObjActive(sliderBG, false);
            SetObjActive(kaiguanBG, false);
            isSliderShow = false;
            isKaiguanShow = false;
        }
        private void showSliderBG()
        {
            // Closed circuit with the panel hidden opens sliderBG and highlights bianzuqi; closed
            // with it shown hides both panels and highlights. An open circuit only shows myTip and
            // leaves the flags alone.
            if (isSliderShow == false && isduankai == false)
            {
                SetObjActive(kaiguanBG, false);
                SetObjActive(sliderBG, true);
                bianzuqi.GetComponent<HighlightEffect>().enabled = true;
                kaiguan.GetComponent<HighlightEffect>().enabled = false;
                isSliderShow = true;
                isKaiguanShow = false;
            }
            else if (isSliderShow == true && isduankai == false)
            {
                kaiguan.GetComponent<HighlightEffect>().enabled = false;
                bianzuqi.GetComponent<HighlightEffect>().enabled = false;
                SetObjActive(kaiguanBG, false);
                SetObjActive(sliderBG, false);

                isSliderShow = false;
                isKaiguanShow = false;
            }
            else if (isduankai == true)
            {

                SetObjActive(myTip, true);
                kaiguan.GetComponent<HighlightEffect>().enabled = false;
                bianzuqi.GetComponent<HighlightEffect>().enabled = false;


            }
        }

        private void showKaiguanBG()
        {
            // Toggles kaiguanBG and the kaiguan highlight whatever isduankai is; both branches
            // hide sliderBG, so the two panels never show together.
            if (isKaiguanShow == false)
            {
                SetObjActive(kaiguanBG, true);
                SetObjActive(sliderBG, false);
                kaiguan.GetComponent<HighlightEffect>().enabled = true;
                bianzuqi.GetComponent<HighlightEffect>().enabled = false;
                isKaiguanShow = true;
                isSliderShow = false;

            }
            else if (isKaiguanShow == true)
            {
                kaiguan.GetComponent<HighlightEffect>().enabled = false;
                bianzuqi.GetComponent<HighlightEffect>().enabled = false;
                SetObjActive(kaiguanBG, false);


                SetObjActive(sliderBG, false);

                isKaiguanShow = false;
                isSliderShow = false;
            }
        }
        #region 基类方法

        protected override void OnStart()
        {
            SetObjActive(_light, false);
            BtnFunc(btn_kaiguan, showKaiguanBG);
            BtnFunc(btn_slider, showSliderBG);
            BtnFunc(btn_kaiqi, playKaiqi);
            BtnFunc(btn_bihe, playBihe);
            slider.onValueChanged.AddListener(changeValue);
        }

        protected override void OpenAnimEnd()
        {
            // Restarts _voltamm0-350 from time 0 at speed 0.8. ClickIntroduce plays the same clip
            // without resetting its time.
            otherchar.GetComponent<Animation>()["_voltamm0-350"].time = 0;
            otherchar.GetComponent<Animation>()["_voltamm0-350"].speed = 0.8f;
            otherchar.GetComponent<Animation>().Play("_voltamm0-350");
        }

        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:
                    // Progress 0 to 5 selects Introduce01 to Introduce06, with speeds rising from
                    // 0.2 to 0.52; other values do nothing. Only progress 0 also swaps otherchar
                    // for chara.
                    switch (progress)
                    {
                        case 0:
                            SetObjActive(otherchar, false);
                            SetObjActive(chara, true);

                            playAnima(VoltammAnima.Introduce01, 0.2f);
                            break;
                        case 1:
                            playAnima(VoltammAnima.Introduce02, 0.2f);
                            break;
                        case 2:
                            playAnima(VoltammAnima.Introduce03, 0.34f);
                            break;
                        case 3:
                            playAnima(VoltammAnima.Introduce04, 0.38f);
                            break;
                        case 4:
                            playAnima(VoltammAnima.Introduce05, 0.40f);
                            break;
                        case 5:
                            playAnima(VoltammAnima.Introduce06, 0.52f);
                            break;
                        default:

                            break;
                    }
                    break;
                default:
                    break;
            }
        }

        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            // Same progress-to-clip table as ClickBtnLeft, so the two have to be changed together.
            // Here progress 0 also hides liangduBG, and App rebuilds app mode through ClickApp.
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            SetObjActive(otherchar, false);
                            SetObjActive(chara, true);
                            SetObjActive(liangduBG, false);


                            playAnima(VoltammAnima.Introduce01, 0.2f);
                            break;
                        case 1:
                            playAnima(VoltammAnima.Introduce02, 0.2f);
                            break;
                        case 2:
                            playAnima(VoltammAnima.Introduce03, 0.34f);
                            break;
                        case 3:
                            playAnima(VoltammAnima.Introduce04, 0.38f);
                            break;
                        case 4:
                            playAnima(VoltammAnima.Introduce05, 0.40f);
                            break;
                        case 5:
                            playAnima(VoltammAnima.Introduce06, 0.52f);
                            break;
                        default:

                            break;
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
                default:
                    break;
            }
        }

        protected override void ClickIntroduce()
        {
            // Resets the reading panel and switch UI, then shows otherchar in place of chara.
            SetObjActive(m_Character, true);
            SetObjActive(m_Drag, false);
            SetObjActive(m_Replace, false);
            explore.repick();
            backToZ();
            SetObjActive(otherchar, true);
            SetObjActive(chara, false);

            otherchar.GetComponent<Animation>()["_voltamm0-350"].speed = 0.8f;
            otherchar.GetComponent<Animation>().Play("_voltamm0-350");
        }

        protected override void ClickConcept()
        {


            // Same resets as ClickIntroduce, but shows chara and starts the first concept clip, as
            // progress 0 does in the click handlers.
            SetObjActive(m_Character, true);
            SetObjActive(m_Drag, false);
            SetObjActive(m_Replace, false);
            explore.repick();
            backToZ();
            SetObjActive(liangduBG, false);
            SetObjActive(otherchar, false);
            SetObjActive(chara, true);

            playAnima(VoltammAnima.Introduce01,0.2f);
        }

        protected override void ClickApp()
        {
            explore.repick();
            // Runs after explore.repick and before backToZ. chara stays visible while m_Character
            // is hidden and the drag and replace objects are shown.
            InitCharacter();
            backToZ();
            SetObjActive(otherchar, false);
            SetObjActive(chara, true);
            SetObjActive(liangduBG, false);
            SetObjActive(m_Character, false);
            SetObjActive(m_Drag, true);
            SetObjActive(m_Replace, true);
            ShowDrag(0.03f);
           
        }

        protected override void FinishAllDrag()
        {
            // Reports progress 1 for App, swaps part1 for part2, reveals the switch button and
            // plays Introduce07, which holds _voltmmConcept6.
            SendParamMsg(_MsgP, CustomerMsgType.ChangeButtonSate, BtnState.App, 1);
            SetObjActive(part1, false);
            SetObjActive(part2, true);
            SetObjActive(btn_kaiguan, true);
            playAnima(VoltammAnima.Introduce07, 0.2f);
        }

        #endregion


    }

    /// <summary>
    /// Clip names used by the controller. playKaiqi and playBihe pass the values of Addakai and
    /// Addaguan as literals, so renaming either clip means changing both places.
    /// </summary>
    internal class VoltammAnima
    {
        public const string jianjieName = "_currvolt0-160";
        public const string Introduce01 = "_voltmmConcept0";
        public const string Introduce02 = "_voltmmConcept1";
        public const string Introduce03 = "_voltmmConcept2";
        public const string Introduce04 = "_voltmmConcept3";
        public const string Introduce05 = "_voltmmConcept4";
        public const string Introduce06 = "_voltmmConcept5";
        public const string Introduce07 = "_voltmmConcept6";
        public const string Addakai = "_voltmmduankai";
        public const string Addaguan = "_voltmmbihe";
    }
}
