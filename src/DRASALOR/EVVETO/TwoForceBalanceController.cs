/*
 * Runs a balance round in which the user picks 50 or 100 for each side, may turn car in 30° steps,
 * then presses ok to see a result. OnStart wires the buttons, and animation end events chain the
 * steps: each finished clip reveals the next button (addLeft, then addright, then ok and chosPos).
 * currleft, currright and rotateStep are shared state. shifang reads them to pick a result clip
 * and tip, while Update moves zuo and you every frame from rotateStep. A result either ends in a
 * clip whose end event calls startbtn, or sets noth so timeup restarts the round 2.5 seconds
 * later.
 */
using DRASALOR.App;
using DRASALOR.Core;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine;

namespace DRASALOR.EVVETO
{
    public class TwoForceBalanceController : PhysicsEXPCharacterBase
    {
        /// <summary>
        /// Marker transforms. Update copies one pair of their positions onto zuo and you, chosen by
        /// rotateStep: 0 uses pos6/pos5, 1 pos1/pos9, 2 pos2/pos10, -1 pos3/pos7, -2 pos4/pos8.
        /// </summary>
        [Foldout("Evveto", true)]
        public Transform pos1;
        public Transform pos2;
        public Transform pos3;
        public Transform pos4;
        public Transform pos7;
        public Transform pos8;
        public Transform pos9;
        public Transform pos10;
        public Transform pos5;
        public Transform pos6;
        public Transform zuo;
        public Transform you;
        /// <summary>
        /// anim must carry an Animation component holding every clip name passed to playAnima.
        /// otheranima is played directly in the Concept steps.
        /// </summary>
        public Transform anim;
        public Transform otheranima;
        public Button chosPos;
        public Transform posBG;
        /// <summary>
        /// chosopen mirrors whether posBG is shown. Every place that hides posBG also clears it, so
        /// the next openPos click shows the panel instead of hiding one that is already hidden.
        /// </summary>
        private bool chosopen = false;


        public Button left;
        public Button right;
        //开始按钮
        void startbtn()
        {
            // End event of the result clips; it returns to the placement step. It shows addLeft,
            // zeroes rotateStep so Update puts zuo and you back on pos6/pos5, re-enables both
            // rotate buttons and closes posBG. currleft and currright are left as they are; the
            // next placements overwrite them.
            SetObjActive(addLeft, true);
            rotateStep = 0;
            left.interactable = true;
            right.interactable = true;

            SetObjActive(posBG, false);
            chosopen = false;
            playAnima("_force8", 0.32f);

        }

        /// <summary>
        /// End event of all four _fangyou clips: once the right side is placed, it reveals ok for
        /// the result and chosPos for optional rotation.
        /// </summary>
        void showshifang()
        {
            SetObjActive(ok, true);
            SetObjActive(chosPos, true);
        }
        /// <summary>
        /// End event of _fangzuo50 and _fangzuo100, so addright only appears after the left
        /// placement clip has finished.
        /// </summary>
        void shownextbtn()
        {
            SetObjActive(addright, true);
        }
        public Button ok;
        public Button addLeft;
        public Transform addbg1;
        public Button left50;
        public Button left100;
        /// <summary>
        /// Mirrors addbg1 visibility, using the same toggle pattern as chosopen.
        /// </summary>
        private bool leftopen = false;
        /// <summary>
        /// Picks the placement clip for the pair (currleft, 100), so playleft50 or playleft100 must
        /// have set currleft first. With currleft still 0, no clip plays here, so no _fangyou end
        /// event fires to show ok.
        /// </summary>
        void playright100()
        {
            if (currleft == 50)
            {
                playAnima("_fangyou50100", 0.32f);
            }
            else if (currleft == 100)
            {
                playAnima("_fangyou100100", 0.32f);
            }

            SetObjActive(addbg2, false);
            rightopen = false;
            SetObjActive(addright, false);
            currright = 100;
            SetObjActive(addbg2, false);
            rightopen = false;
        }

        /// <summary>
        /// Same as playright100 but with 50: the clip is chosen by currleft (5050 or 10050) and
        /// currright becomes 50.
        /// </summary>
        void playright50()
        {
            if (currleft == 50)
            {
                playAnima("_fangyou5050", 0.32f);
            }
            else if (currleft == 100)
            {
                playAnima("_fangyou10050", 0.32f);
            }
            SetObjActive(addbg2, false);
            rightopen = false;
            SetObjActive(addright, false);
            SetObjActive(addbg2, false);
            rightopen = false;
            currright = 50;
        }
        public Button addright;
        public Transform addbg2;
        public Button right50;
        public Button right100;

        /// <summary>
        /// Toggle for the addbg2 choice panel. rightopen tracks its state so one button both opens
        /// and closes it.
        /// </summary>
        void showbg2()
        {
            if (!rightopen)
            {
                SetObjActive(addbg2, true);
                rightopen = true;
                return;
            }
            else if (rightopen)
            {
                SetObjActive(addbg2, false);
                rightopen = false;
                return;
            }

        }
        private bool rightopen = false;

        /// <summary>
        /// Left value set by playleft50 or playleft100. It is 0 until the first choice, since int
        /// fields default to zero, and neither record nor apprecord clears it.
        /// </summary>
        int currleft;
        /// <summary>
        /// Starts the left placement clip, closes both choice panels and hides addLeft. The left
        /// side then can't be picked again until startbtn, timeup or apprecord shows addLeft; the
        /// clip's end event shows addright.
        /// </summary>
        void playleft100()
        {
            playAnima("_fangzuo100", 0.32f);
            SetObjActive(addbg2, false);
            rightopen = false;
            SetObjActive(addLeft, false);
            currleft = 100;
            SetObjActive(addbg1, false);
            leftopen = false;

        }

        void playleft50()
        {
            playAnima("_fangzuo50", 0.32f);

            SetObjActive(addbg2, false);
            rightopen = false;
            SetObjActive(addLeft, false);
            currleft = 50;
            SetObjActive(addbg1, false);
            leftopen = false;
        }

        void showBG1()
        {
            if (!leftopen)
            {
                SetObjActive(addbg1, true);
                leftopen = true;
                return;
            }
            else if (leftopen)
            {
                SetObjActive(addbg1, false);
                leftopen = false;
                return;
            }
        }

        /// <summary>
        /// Count of 30° turns applied to car, kept within -2..2 by rotaleft and rotaright. The sign
        /// gives the direction and 0 means unturned.
        /// </summary>
        private int rotateStep = 0;
        private int currright;
        /// <summary>
        /// qinxieTip is shown for results that play a clip, pinghengTip and falTip for the two
        /// results that set noth. startbtn and timeup leave them showing; only record and apprecord
        /// hide them.
        /// </summary>
        public Transform qinxieTip;
        public Transform pinghengTip;
        public Transform falTip;
        /// <summary>
        /// Set by Update from rotateStep: false at 0, true at ±1. At ±2 Update leaves it alone, so
        /// it keeps the true it got while the step passed ±1 on an earlier frame.
        /// </summary>
        private bool isPos = false;
        /// <summary>
        /// Marks a result that plays no clip and so gets no end event. timeup then restarts the
        /// round after 2.5 seconds instead.
        /// </summary>
        private bool noth = false;
        /// <summary>
        /// Result of pressing ok, chosen from currleft, currright and isPos. Unturned: unequal
        /// values play one of two tilt clips and equal values show pinghengTip. Turned: equal 50s
        /// pick _force13..16 and equal 100s pick _force9..12 by rotateStep, while unequal values
        /// show falTip. Example: 100 on both sides with rotateStep -1 plays _force11. A combination
        /// matching no branch, such as one side still 0 and the other set, shows nothing.
        /// </summary>
        void shifang()
        {

            if (currright == 100 && currleft == 50 && !isPos)
            {
                playAnima("_50100youqin", 0.32f);
                SetObjActive(qinxieTip, true);
            }
            else if (currright == 50 && currleft == 100 && !isPos)
            {
                playAnima("_10050zuoqin", 0.32f);
                SetObjActive(qinxieTip, true);
            }
            else if (currleft == currright && !isPos)
            {
                SetObjActive(pinghengTip, true);
                noth = true;
            }
            else if (currright == 50 && currleft == 50 && isPos)
            {
                if (rotateStep == 1)
                {
                    playAnima("_force13", 0.32f);
                }
                else if (rotateStep == 2)
                {
                    playAnima("_force14", 0.32f);
                }
                else if (rotateStep == -1)
                {
                    playAnima("_force15", 0.32f);
                }
                else if (rotateStep == -2)
                {
                    playAnima("_force16", 0.32f);
                }
                SetObjActive(qinxieTip, true);
            }
            else if (currright == 100 && currleft == 100 && isPos)
            {
                if (rotateStep == 1)
                {
                    playAnima("_force9", 0.32f);
                }
                else if (rotateStep == 2)
                {
                    playAnima("_force10", 0.32f);
                }
                else if (rotateStep == -1)
                {
                    playAnima("_force11", 0.32f);
                }
                else if (rotateStep == -2)
                {
                    playAnima("_force12", 0.32f);
                }
                SetObjActive(qinxieTip, true);


            }
            else if (currleft != currright && isPos)
            {
                SetObjActive(falTip, true);
                noth = true;
            }
            // Hidden after every outcome, so ok can't be pressed again before the round restarts.
            SetObjActive(hand, false);
            SetObjActive(chosPos, false);
            SetObjActive(ok, false);
        }
        /// <summary>
        /// Full reset for the App stage. It clears the timer and noth, closes every panel along
        /// with its flag, re-enables both rotate buttons, zeroes rotateStep and isPos and hides all
        /// three tips. It differs from record only in showing addLeft; currleft and currright are
        /// kept.
        /// </summary>
        public void apprecord()
        {
            _time = 0;
            noth = false;
            SetObjActive(addLeft, true);
            SetObjActive(addright, false);
            SetObjActive(chosPos, false);

            SetObjActive(posBG, false);
            chosopen = false;
            rightopen = false;
            leftopen = false;
            left.interactable = true;
            right.interactable = true;
            rotateStep = 0;
            isPos = false;

            SetObjActive(addbg2, false);
            rightopen = false;
            SetObjActive(addbg1, false);
            leftopen = false;
            SetObjActive(pinghengTip, false);
            SetObjActive(falTip, false);
            SetObjActive(qinxieTip, false);
        }
        /// <summary>
        /// Same reset as apprecord but with addLeft hidden. It is called from ClickIntroduce,
        /// ClickConcept and Concept step 5 of ClickBtnLeft, so no placement can start in those
        /// stages.
        /// </summary>
        public void record()
        {
            _time = 0;
            noth = false;
            SetObjActive(addLeft, false);
            SetObjActive(addright, false);
            SetObjActive(chosPos, false);

            SetObjActive(posBG, false);
            chosopen = false;
            rightopen = false;
            leftopen = false;
            left.interactable = true;
            right.interactable = true;
            rotateStep = 0;
            isPos = false;

            SetObjActive(addbg2, false);
            rightopen = false;
            SetObjActive(addbg1, false);
            leftopen = false;
            SetObjActive(pinghengTip, false);
            SetObjActive(falTip, false);
            SetObjActive(qinxieTip, false);
        }
        public Transform car;
        /// <summary>
        /// Seconds accumulated by timeup while noth is set.
        /// </summary>
        private float _time = 0;
        /// <summary>
        /// Called each frame from Update. While noth is set, it adds the frame time. Once more than
        /// 2.5 seconds have built up, it performs the same restart as startbtn and clears noth and
        /// _time. Example: at 60 frames per second, about 150 frames pass before the restart.
        /// </summary>
        public void timeup()
        {
            if (noth)
            {
                _time += Time.deltaTime;
                if (_time > 2.5f)
                {
                    SetObjActive(addLeft, true);
                    rotateStep = 0;
                    left.interactable = true;
                    right.interactable = true;
                    SetObjActive(posBG, false);
                    chosopen = false;
                    playAnima("_force8", 0.32f);
                    _time = 0;
                    noth = false;
                }

            }
        }
        /// <summary>
        /// Runs timeup first, then positions zuo and you from rotateStep. At 2 the right button is
        /// disabled and at -2 the left one, so turning stops at the limit; rotaleft and rotaright
        /// re-enable the opposite button.
        /// </summary>
        private void Update()
        {
            timeup();
            if (rotateStep == 2)
            {
                right.interactable = false;
                zuo.position = pos2.position;
                you.position = pos10.position;
            }
            else if (rotateStep == -2)
            {
                left.interactable = false;
                zuo.position = pos4.position;
                you.position = pos8.position;
            }
            else if (rotateStep == 0)
            {
                isPos = false;
                zuo.position = pos6.position;
                you.position = pos5.position;
            }
            else if (rotateStep != 0)
            {
                isPos = true;
            }

            // At ±1 the chain above only sets isPos, so the positions for those steps are applied
            // here.
            if (rotateStep == 1)
            {
                zuo.position = pos1.position;
                you.position = pos9.position;
            }
            if (rotateStep == -1)
            {
                zuo.position = pos3.position;
                you.position = pos7.position;
            }
        }
        /// <summary>
        /// Sets the speed of the named AnimationState on anim before playing it. The indexer
        /// returns null for a name with no clip, so an unknown name throws on the speed assignment.
        /// </summary>
        public void playAnima(string name, float speed = 0.32f)
        {
            Animation anima = anim.GetComponent<Animation>();
            anima[name].speed = speed;
            anima.Play(name);
        }
        /// <summary>
        /// Adds a listener without removing earlier ones, so registering the same pair twice makes
        /// each click call the handler twice.
        /// </summary>
        public void BtnFunc(Button button, UnityAction FuncName)
        {
            button.onClick.AddListener(FuncName);
        }


        /// <summary>
        /// Toggles the PhysicsUIFollow component on a. GetComponent returns null when it is
        /// missing, and the assignment then throws.
        /// </summary>
        public void OpenScript(Transform a, bool b)
        {
            a.GetComponent<PhysicsUIFollow>().enabled = b;

        }
        /// <summary>
        /// Applies the same toggle to each element in order, stopping with an exception at the
        /// first element lacking the component.
        /// </summary>
        public void OpenScript(Transform[] a, bool b)
        {
            foreach (Transform item in a)
            {
                item.GetComponent<PhysicsUIFollow>().enabled = b;
            }
        }

        public void OpenMesh(Transform[] a, bool b)
        {
            foreach (Transform item in a)
            {
                item.GetComponent<MeshRenderer>().enabled = b;
            }
        }
        /// <summary>
        /// Turns car 30° around its local Y axis and raises rotateStep by one, up to 2. It also
        /// closes posBG and re-enables left, which Update may have disabled at -2. The turn happens
        /// even when rotateStep is already 2, but Update disables right at that step, so clicks
        /// can't reach that case through the button.
        /// </summary>
        void rotaright()
        {
            car.Rotate(new Vector3(0, 30, 0));
            SetObjActive(posBG, false);
            chosopen = false;
            left.interactable = true;

            if (rotateStep < 2)
            {
                rotateStep++;

            }
            else if (rotateStep == 2)
            {
                rotateStep = 2;
            }

        }
        /// <summary>
        /// Mirror of rotaright: turns -30°, lowers rotateStep down to -2 and re-enables right.
        /// </summary>
        void rotaleft()
        {
            car.Rotate(new Vector3(0, -30, 0));
            SetObjActive(posBG, false);
            chosopen = false;
            right.interactable = true;

            if (rotateStep > -2)
            {

                rotateStep--;
            }
            else if (rotateStep == -2)
            {
                rotateStep = -2;
            }


        }

        /// <summary>
        /// Toggle for posBG, with chosopen recording whether it is open.
        /// </summary>
        void openPos()
        {
            if (!chosopen)
            {
                SetObjActive(posBG, true);
                chosopen = true;
                return;
            }
            else if (chosopen)
            {
                SetObjActive(posBG, false);
                chosopen = false;
                return;
            }
        }



        public Transform hand;

        /// <summary>
        /// Wires every button once and chains the round. Left placement clips end in shownextbtn,
        /// right placement clips end in showshifang, and the ten result clips end in startbtn.
        /// Outcomes in shifang that play no clip have no entry here and rely on noth and timeup
        /// instead.
        /// </summary>
        protected override void OnStart()
        {
            BtnFunc(chosPos, openPos);
            BtnFunc(left, rotaleft);
            BtnFunc(right, rotaright);
            BtnFunc(ok, shifang);
            BtnFunc(addLeft, showBG1);
            BtnFunc(left50, playleft50);
            BtnFunc(left100, playleft100);
            BtnFunc(addright, showbg2);
            BtnFunc(right50, playright50);
            BtnFunc(right100, playright100);

            AddAnimEndEvent("_fangzuo50", shownextbtn);
            AddAnimEndEvent("_fangzuo100", shownextbtn);

            AddAnimEndEvent("_fangyou50100", showshifang);
            AddAnimEndEvent("_fangyou10050", showshifang);
            AddAnimEndEvent("_fangyou100100", showshifang);
            AddAnimEndEvent("_fangyou5050", showshifang);


            AddAnimEndEvent("_force9", startbtn);
            AddAnimEndEvent("_force10", startbtn);
            AddAnimEndEvent("_force11", startbtn);
            AddAnimEndEvent("_force12", startbtn);
            AddAnimEndEvent("_force13", startbtn);
            AddAnimEndEvent("_force14", startbtn);
            AddAnimEndEvent("_force15", startbtn);
            AddAnimEndEvent("_force16", startbtn);
            AddAnimEndEvent("_50100youqin", startbtn);
            AddAnimEndEvent("_10050zuoqin", startbtn);
        }
        /// <summary>
        /// Steps back through the Concept clips by progress, each with its own speed; steps 2 and 3
        /// also play a clip on otheranima. Reaching step 5 from this side also calls record, which
        /// step 5 of ClickBtnRight does not. Introduce goes to ClickIntroduce; other states do
        /// nothing.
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
                            playAnima("_force2", 0.35f);
                            break;
                        case 1:
                            playAnima("_force3", 0.48f);
                            break;
                        case 2:
                            playAnima("_force4", 0.25f);
                            otheranima.GetComponent<Animation>().Play("__erli1");
                            break;
                        case 3:
                            playAnima("_force5", 0.38f);
                            otheranima.GetComponent<Animation>().Play("_erli2");
                            break;
                        case 4:
                            playAnima("_force6", 0.28f);
                            break;
                        case 5:
                            playAnima("_force7", 1.72f);
                            record();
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
        /// Same Concept clip table as ClickBtnLeft, without the record call at step 5. The App
        /// state enters ClickApp.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            playAnima("_force2", 0.35f);
                            break;
                        case 1:
                            playAnima("_force3", 0.48f);
                            break;
                        case 2:
                            playAnima("_force4", 0.25f);
                            otheranima.GetComponent<Animation>().Play("__erli1");
                            break;
                        case 3:
                            playAnima("_force5", 0.38f);
                            otheranima.GetComponent<Animation>().Play("_erli2");
                            break;
                        case 4:
                            playAnima("_force6", 0.28f);
                            break;
                        case 5:
                            playAnima("_force7", 1.72f);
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
        /// <summary>
        /// Plays the first Introduce clip and calls record, so the App controls are hidden and the
        /// round state is reset.
        /// </summary>
        protected override void ClickIntroduce()
        {
            playAnima("_force1", 0.32f);
            record();
        }
        /// <summary>
        /// Plays the first Concept clip, matching progress 0 in both button handlers, then resets
        /// the round through record.
        /// </summary>
        protected override void ClickConcept()
        {
            playAnima("_force2", 0.35f);
            record();
        }

        /// <summary>
        /// apprecord already shows addLeft. _force8 is the same clip that startbtn and timeup play
        /// when a round restarts.
        /// </summary>
        protected override void ClickApp()
        {
            apprecord();
            playAnima("_force8", 0.32f);
            SetObjActive(addLeft, true);
        }
    }
}
