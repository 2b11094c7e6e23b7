/*
 * Runs a lesson scene through the base class's modes and step buttons, and each entry method
 * resets a set of objects and starts a clip on the Animation of anim. In App mode, two buttons
 * turn appRuler about its local y axis in 15-degree steps and hide the eight pos markers. Update
 * then shows the marker whose fixed yaw matches the current rotation. ispart4 false makes Update
 * hide all markers every frame, and ispratApp true enables the matching. ClickApp sets both flags;
 * the other mode entries and both Concept step 4 handlers clear them.
 */
using DRASALOR.App;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DRASALOR.EVVETO
{
    public class LengthController : PhysicsEXPCharacterBase
    {
        [Foldout("Evveto", true)]
        public Transform anim;
        public Transform obj;
        public Button btn_Rota;//加载物体的
        public Transform rotaPanel;//加载物体的UI
        public Button btn_left;
        public Button btn_right;
        public Transform appRuler;
        public Transform _mytip;
        public LengthDrag ldrag;
        public Transform appObj;
        public Transform pos1;
        public Transform pos2;
        public Transform pos3;
        public Transform pos4;
        public Transform pos5;
        public Transform pos6;
        public Transform pos7;
        public Transform pos8;
        public Transform youbiakachi;
        public Transform[] needCloseObj;

        /// <summary>
        /// Static flag read by openRotaPanel; while it is true, btn_Rota does not show rotaPanel.
        /// Each mode entry here resets it to false.
        /// </summary>
        public static bool isopen;

        /// <summary>
        /// In App mode this only ever activates markers; hiding is left to the turn handlers. So a
        /// matched marker stays shown until the next turn.
        /// </summary>
        private void Update()
        {
            if (!ispart4)
            {
                SetObjActive(pos1, false);
                SetObjActive(pos2, false);
                SetObjActive(pos3, false);
                SetObjActive(pos4, false);
                SetObjActive(pos5, false);
                SetObjActive(pos6, false);
                SetObjActive(pos7, false);
                SetObjActive(pos8, false);
            }
            if (ispratApp)
            {
                // Matching runs only while the static LengthDrag.enterPos is false. Yaw maps to
                // markers as: 0 pos1, 45 pos5, 90 pos4, 135 pos8, 180 pos2, 225 pos6, 270 pos3,
                // 315 pos7. Yaws such as 15 or 30 match no branch, so every marker stays hidden.
                if (!LengthDrag.enterPos)
                {
                    // Unity's Quaternion == compares the dot product against a tolerance, which
                    // absorbs rounding after repeated turns. A yaw and that yaw minus 360 give
                    // quaternions of opposite sign, with dot -1, so each test lists both forms:
                    // Euler(0, 90, 0) is (0, 0.707, 0, 0.707) and Euler(0, -270, 0) is its
                    // negation.
                    if (appRuler.localRotation == Quaternion.Euler(0, 90, 0) || appRuler.localRotation == Quaternion.Euler(0, -270, 0))
                    {
                        SetObjActive(pos4, true);
                    }
                    else if (appRuler.localRotation == Quaternion.Euler(0, 0, 0) || appRuler.localRotation == Quaternion.Euler(0, 360, 0))
                    {
                        SetObjActive(pos1, true);
                    }
                    else if (appRuler.localRotation == Quaternion.Euler(0, -180, 0) || appRuler.localRotation == Quaternion.Euler(0, 180, 0))
                    {
                        SetObjActive(pos2, true);
                    }
                    else if (appRuler.localRotation == Quaternion.Euler(0, 270, 0) || appRuler.localRotation == Quaternion.Euler(0, -90, 0))
                    {
                        SetObjActive(pos3, true);
                    }
                    else if (appRuler.localRotation == Quaternion.Euler(0, 135, 0) || appRuler.localRotation == Quaternion.Euler(0, -225, 0))
                    {
                        SetObjActive(pos8, true);
                    }
                    else if (appRuler.localRotation == Quaternion.Euler(0, 315, 0) || appRuler.localRotation == Quaternion.Euler(0, -45, 0))
                    {
                        SetObjActive(pos7, true);
                    }
                    else if (appRuler.localRotation == Quaternion.Euler(0, 45, 0) || appRuler.localRotation == Quaternion.Euler(0, -315, 0))
                    {
                        SetObjActive(pos5, true);
                    }
                    else if (appRuler.localRotation == Quaternion.Euler(0, 225, 0) || appRuler.localRotation == Quaternion.Euler(0, -135, 0))
                    {
                        SetObjActive(pos6, true);
                    }
                }
            }



        }

        /// <summary>
        /// Sets the named state's speed on anim's Animation and plays it. An unknown clip name
        /// gives a null state, which throws.
        /// </summary>
        public void playAnima(string name, float speed = 0.35f)
        {
            Animation ani = anim.GetComponent<Animation>();
            ani[name].speed = speed;
            ani.Play(name);
        }

        /// <summary>
        /// Adds a listener rather than replacing one, so binding the same button twice runs the
        /// handler twice per click.
        /// </summary>
        public void BtnFunc(Button button, UnityAction FuncName)
        {

            button.onClick.AddListener(FuncName);

        }

        /// <summary>
        /// Enables or disables PhysicsUIFollow on one transform; the overload below does the same
        /// for each element of an array.
        /// </summary>
        public void OpenScript(Transform a, bool b)
        {
            a.GetComponent<PhysicsUIFollow>().enabled = b;
        }
        public void OpenScript(Transform[] a, bool b)
        {
            foreach (var item in a)
            {
                item.GetComponent<PhysicsUIFollow>().enabled = b;
            }

        }
        /// <summary>
        /// Toggles only the MeshRenderer, so each object stays active and its scripts keep running.
        /// </summary>
        public void OpenMesh(Transform[] a, bool b)
        {
            foreach (var item in a)
            {
                item.GetComponent<MeshRenderer>().enabled = b;
            }
        }
        /// <summary>
        /// Rotate defaults to local space, so this adds 15 degrees of local yaw. All markers are
        /// hidden, and Update shows the new match afterwards. Three clicks from 0 reach 45, which
        /// shows pos5.
        /// </summary>
        void rotaRight()
        {
            appRuler.Rotate(new Vector3(0, 15, 0));
            SetObjActive(pos1, false);
            SetObjActive(pos2, false);
            SetObjActive(pos3, false);
            SetObjActive(pos4, false);
            SetObjActive(pos5, false);
            SetObjActive(pos6, false);
            SetObjActive(pos7, false);
            SetObjActive(pos8, false);
        }
        /// <summary>
        /// Mirror of rotaRight. One click from 0 gives -15, which matches no marker.
        /// </summary>
        void rotaLeft()
        {
            SetObjActive(pos1, false);
            SetObjActive(pos2, false);
            SetObjActive(pos3, false);
            SetObjActive(pos4, false);
            SetObjActive(pos5, false);
            SetObjActive(pos6, false);
            SetObjActive(pos7, false);
            SetObjActive(pos8, false);
            appRuler.Rotate(new Vector3(0, -15, 0));
        }

        /// <summary>
        /// Click handler for btn_Rota, bound in OnStart. It shows rotaPanel unless isopen is set.
        /// </summary>
        void openRotaPanel()
        {
            if (!isopen)
            {
                SetObjActive(rotaPanel, true);
            }


        }
        /// <summary>
        /// Left-button handler that returns to the given Concept step or to the introduction. Step
        /// 2 hides youbiakachi again after step 3 showed it. Step 4 clears both flags, so Update
        /// hides the markers.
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
                            playAnima("Length1", 0.35f);
                            CloseUIView(UIPanelName.TagPanel);
                            break;
                        case 1:

                            CloseUIView(UIPanelName.TagPanel);
                            playAnima("Length2", 0.35f);
                            break;
                        case 2:
                            OpenUIView(UIPanelName.TagPanel);
                            SetObjActive(youbiakachi, false);
                            SwitchTagBack(0);

                            playAnima("Length3", 0.35f);


                            break;
                        case 3:

                            SwitchTagBack(1);
                            playAnima("Length6", 0.35f);
                            SetObjActive(youbiakachi, true);
                            // Setting time to 0 before Play starts youbiaokachi from its beginning
                            // each time step 3 is entered.
                            youbiakachi.GetComponent<Animation>()["youbiaokachi"].time = 0;
                            youbiakachi.GetComponent<Animation>().Play("youbiaokachi");
                            break;
                        case 4:
                            SetObjActive(youbiakachi, false);
                            SetObjActive(appObj, false);
                            SetObjActive(btn_Rota, false);
                            SetObjActive(rotaPanel, true);
                            SetObjActive(pos1, false);
                            SetObjActive(pos2, false);
                            SetObjActive(obj, false);
                            SetObjActive(pos3, false);
                            SetObjActive(pos4, false);
                            SetObjActive(pos5, false);
                            SetObjActive(pos6, false);
                            ispart4 = false;
                            ispratApp = false;
                            SetObjActive(pos7, false);
                            SetObjActive(pos8, false);
                            playAnima("Length4", 0.35f);
                            break;
                    }

                    break;
            }
        }
        /// <summary>
        /// True only in App mode; it enables marker matching in Update.
        /// </summary>
        bool ispratApp;
        /// <summary>
        /// While this is false, Update hides all markers every frame. ClickApp sets it true.
        /// </summary>
        bool ispart4;
        /// <summary>
        /// Right-button handler that moves forward to a Concept step or enters App mode. Steps 0
        /// and 1 close the tag panel, step 2 opens it, and step 4 closes it again. This side calls
        /// SwitchTagSeq where the left side calls SwitchTagBack.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:

                            CloseUIView(UIPanelName.TagPanel);
                            playAnima("Length1", 0.35f);
                            break;
                        case 1:
                            CloseUIView(UIPanelName.TagPanel);
                            playAnima("Length2", 0.35f);
                            break;
                        case 2:
                            OpenUIView(UIPanelName.TagPanel);
                            SwitchTagSeq(0);
                            playAnima("Length3", 0.35f);
                            break;
                        case 3:
                            playAnima("Length6", 0.35f);
                            SetObjActive(youbiakachi, true);
                            youbiakachi.GetComponent<Animation>()["youbiaokachi"].time = 0;
                            youbiakachi.GetComponent<Animation>().Play("youbiaokachi");
                            SwitchTagSeq(1);
                            break;
                        case 4:
                            SetObjActive(youbiakachi, false);
                            SetObjActive(obj, false);
                            ispart4 = false;
                            // Going forward to step 4 also clears ispratApp, so marker matching
                            // stops. Going back (ClickBtnLeft) clears it as well.
                            ispratApp = false;
                            CloseUIView(UIPanelName.TagPanel);
                            playAnima("Length4", 0.35f);
                            break;
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }

        }





        /// <summary>
        /// Binds the rotate-panel button and the two turn buttons. No method here removes these
        /// listeners, so they stay bound across mode changes.
        /// </summary>
        protected override void OnStart()
        {
            BtnFunc(btn_Rota, openRotaPanel);

            BtnFunc(btn_left, rotaLeft);
            BtnFunc(btn_right, rotaRight);



        }
        /// <summary>
        /// Enters the introduction: it resets the youbiaokachi clip time, ldrag, both flags and the
        /// markers, then plays "Length". rotaPanel is hidden and then shown again, so it ends
        /// active, while btn_Rota ends hidden.
        /// </summary>
        protected override void ClickIntroduce() //点动画开始
        {
            youbiakachi.GetComponent<Animation>()["youbiaokachi"].time = 0;
            SetObjActive(youbiakachi, false);
            ldrag.repick();
            SetObjActive(btn_Rota, false);
            isopen = false;
            SetObjActive(appObj, false);
            SetObjActive(rotaPanel, false);
            CloseUIView(UIPanelName.TagPanel);
            playAnima("Length", 0.35f);
            SetObjActive(btn_Rota, false);
            SetObjActive(rotaPanel, true);
            SetObjActive(pos1, false);
            SetObjActive(pos2, false);
            ispratApp = false;
            SetObjActive(pos3, false);
            SetObjActive(pos4, false);
            SetObjActive(pos5, false);
            SetObjActive(pos6, false);
            ispart4 = false;
            SetObjActive(obj, false);
            SetObjActive(pos7, false);
            SetObjActive(pos8, false);

        }
        /// <summary>
        /// Same reset as ClickIntroduce, but it plays "Length1". rotaPanel again ends active.
        /// </summary>
        protected override void ClickConcept()
        {
            SetObjActive(youbiakachi, false);
            youbiakachi.GetComponent<Animation>()["youbiaokachi"].time = 0;
            ldrag.repick();
            ispratApp = false;
            SetObjActive(appObj, false);
            CloseUIView(UIPanelName.TagPanel);
            SetObjActive(btn_Rota, false);
            isopen = false;
            SetObjActive(rotaPanel, false);
            playAnima("Length1", 0.35f);
            SetObjActive(btn_Rota, false);
            SetObjActive(rotaPanel, true);
            SetObjActive(pos1, false);
            SetObjActive(pos2, false);
            ispart4 = false;
            SetObjActive(obj, false);
            SetObjActive(pos3, false);
            SetObjActive(pos4, false);
            SetObjActive(pos5, false);
            SetObjActive(pos6, false);
            SetObjActive(pos7, false);
            SetObjActive(pos8, false);
        }
        /// <summary>
        /// Enters App mode and plays "Length5". rotaPanel ends hidden until btn_Rota is clicked,
        /// and openRotaPanel then shows it because isopen was reset here. Setting ispart4 and
        /// ispratApp starts marker matching in Update.
        /// </summary>
        protected override void ClickApp()
        {
            ispart4 = true;
            SetObjActive(youbiakachi, false);
            youbiakachi.GetComponent<Animation>()["youbiaokachi"].time = 0;
            SetObjActive(pos1, false);
            SetObjActive(pos2, false);
            ldrag.repick();
            SetObjActive(pos3, false);
            SetObjActive(pos4, false);
            SetObjActive(pos5, false);
            SetObjActive(pos6, false);
            CloseUIView(UIPanelName.TagPanel);
            SetObjActive(pos7, false);
            SetObjActive(pos8, false);
            playAnima("Length5", 0.35f);
            SetObjActive(btn_Rota, false);
            isopen = false;
            SetObjActive(rotaPanel, false);
            SetObjActive(btn_Rota, true);
            ispratApp = true;
            SetObjActive(obj, true);
            SetObjActive(appObj, true);
        }

        /// <summary>
        /// Base-class hook; it plays "Length", the same clip ClickIntroduce starts.
        /// </summary>
        protected override void OpenAnimEnd()
        {
            playAnima("Length", 0.35f);
        }

    }
}
