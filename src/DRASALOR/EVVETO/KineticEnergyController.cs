/*
 * Runs the kinetic energy lesson's animations. It plays clips on anim and otherAnima for each
 * button state and Concept progress step, and uses end events registered in OnStart to chain one
 * clip into the next. When a KineticDrag drop clip ("_Kinetbig1" to "_Kinetbig3", "_Kinetsmall1"
 * to "_Kinetsmall3") ends, idel plays "_KinetIdel" and resets the drag parts. The matching show
 * handler for that clip sets its own flag. ClickIntroduce, ClickConcept and ClickApp each call
 * repick, which clears the flags, resets the drag scene and hides mytip.
 */
using DG.Tweening;
using DRASALOR.App;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
namespace DRASALOR.EVVETO
{
    public class KineticEnergyController : PhysicsEXPCharacterBase
    {
        [Foldout("Evveto", true)]
        public Transform anim;
        public Transform otherAnima;
        public KineticDrag kineticDrag;
        public Transform mytip;
        /// <summary>
        /// True until the first show handler runs after a repick. repick sets it back to true.
        /// </summary>
        bool isfirst = true;
        /// <summary>
        /// One flag per drop clip, set when that clip ends. repick clears all six together.
        /// </summary>
        bool big1, big2, big3;
        bool small1, small2, small3;
        private void showend()
        {
            otherAnima.GetComponent<Animation>().Play("_kinenergr2");
        }

        private void showT()
        {
            OpenUIView(UIPanelName.TagPanel);
            otherAnima.GetComponent<Animation>().Play("_kinenergr1");
        }

        /// <summary>
        /// Runs when "_Kinet5" ends and chains into "_Kinet6" at speed 0.16. That value replaces
        /// the 0.4 set for "_Kinet6" in OnStart.
        /// </summary>
        void next6()
        {
            playAnima("_Kinet6", 0.16f);
        }
        /// <summary>
        /// Runs when "_Kinet11" ends and chains into "_Kinet4" at speed 0.13.
        /// </summary>
        void next4()
        {
            playAnima("_Kinet4", 0.13f);
        }
        /// <summary>
        /// Sets small3 the first time "_Kinetsmall3" ends after a repick. If no show handler has
        /// run yet, it also clears isfirst, so either branch leaves small3 true.
        /// </summary>
        void showsmall3()
        {
            if (small3==false)
            {
                if (isfirst==true)
                {
                    small3 = true;
                    isfirst = false;
                }
                else if(isfirst==false)
                {
                    small3 = true;
                }
            }
        }

        /// <summary>
        /// These speeds hold only until playAnima replays a clip with its own speed. For example,
        /// Concept step 1 plays "_Kinet9" at 0.15 instead of 0.4.
        /// </summary>
        protected override void OnStart()
        {
            anim.GetComponent<Animation>()["_Kinet3"].speed = 0.4f ;
            anim.GetComponent<Animation>()["_Kinet11"].speed = 0.4f;
            anim.GetComponent<Animation>()["_Kinet4"].speed = 0.4f ;
            anim.GetComponent<Animation>()["_Kinet5"].speed = 0.4f;
            anim.GetComponent<Animation>()["_Kinet6"].speed = 0.4f;
            anim.GetComponent<Animation>()["_Kinet9"].speed = 0.4f;
            otherAnima.GetComponent<Animation>()["_kinenergr2"].speed = 0.5f;
            otherAnima.GetComponent<Animation>()["_kinenergr1"].speed = 0.5f;
            // Each drop clip gets two end handlers: idel, which resets the scene, and its own show
            // handler, which records the result.
            AddAnimEndEvent("_Kinet11", next4);
            AddAnimEndEvent("_Kinet5", next6);
            AddAnimEndEvent("_Kinetbig1", idel);
            AddAnimEndEvent("_Kinetbig1", showbig1);
            AddAnimEndEvent("_Kinetbig2", showbig2);
            AddAnimEndEvent("_Kinetbig3", showbig3);
            AddAnimEndEvent("_Kinetbig2", idel);
            AddAnimEndEvent("_Kinetbig3", idel);
            AddAnimEndEvent("_Kinetsmall1", idel);
            AddAnimEndEvent("_Kinetsmall2", idel);
            AddAnimEndEvent("_Kinetsmall3", idel);
            AddAnimEndEvent("_Kinetsmall1", showsmall1);
            AddAnimEndEvent("_Kinetsmall2", showsmall2);
            AddAnimEndEvent("_Kinetsmall3", showsmall3);
        }

        /// <summary>
        /// Goes back to the idle clip and calls kineticDrag.repick, which puts da, xiao and zhuti
        /// back so the next drop can start.
        /// </summary>
        void idel()
        {
           playAnima("_KinetIdel",0.2f);
            kineticDrag.repick();
        }
        /// <summary>
        /// Works like showsmall3, but for small2 and "_Kinetsmall2".
        /// </summary>
        void showsmall2()
        {
            if (small2==false)
            {
                if (isfirst == true)
                {
                    small2 = true;
                    isfirst = false;
                }
                else if (isfirst == false)
                {
                    small2 = true;
                }
            }

        }
        /// <summary>
        /// Works like showsmall3, but for small1 and "_Kinetsmall1".
        /// </summary>
        void showsmall1()
        {
            if (small1 == false)
            {
                if (isfirst == true)
                {
                    small1 = true;
                    isfirst = false;
                }
                else if (isfirst == false)
                {
                    small1 = true;
                }
            }

        }
        /// <summary>
        /// Works like showsmall3, but for big3 and "_Kinetbig3".
        /// </summary>
        void showbig3()
        {
            if (big3==false)
            {
                if (isfirst == true)
                {
                    big3 = true;
                    isfirst = false;
                }
                else if (isfirst == false)
                {
                    big3 = true;
                }
            }

        }
        /// <summary>
        /// Works like showsmall3, but for big2 and "_Kinetbig2".
        /// </summary>
        void showbig2()
        {

            if (big2 == false)
            {
                if (isfirst == true)
                {
                    big2 = true;
                    isfirst = false;
                }
                else if (isfirst == false)
                {
                    big2 = true;
                }
            }
        }
        /// <summary>
        /// Works like showsmall3, but for big1 and "_Kinetbig1".
        /// </summary>
        void showbig1()
        {

            if (big1 == false)
            {
                if (isfirst == true)
                {
                    big1 = true;
                    isfirst = false;
                }
                else if (isfirst == false)
                {
                    big1 = true;
                }
            }
        }

        /// <summary>
        /// Clears all six flags and isfirst. Through kineticDrag it also resets the positions,
        /// parents and highlights shared by the drag parts, then passes mytip to SetObjActive with
        /// false.
        /// </summary>
        public void repick()
        {
            big1 = false;
            big2 = false;
            big3 = false;
            small2 = false;
            small3 = false;
            small1 = false;
            isfirst = true;
            kineticDrag.repick();
            SetObjActive(mytip,false);
        }

        /// <summary>
        /// The speed is written into the clip's state before Play, so the same clip can run at
        /// different speeds from different callers. The default is 0.2.
        /// </summary>
        public void playAnima(string name, float speed = 0.2f)
        {
            Animation a = anim.GetComponent<Animation>();
            a[name].speed = speed;
            a.Play(name);
        }



        /// <summary>
        /// Adds FuncName as a listener each time it is called, so calling it twice for the same
        /// button runs the action twice per click.
        /// </summary>
        public void BtnFunc(Button button, UnityAction FuncName)
        {
            button.onClick.AddListener(FuncName);
        }
        /// <summary>
        /// Turns the PhysicsUIFollow component on a single transform on or off.
        /// </summary>
        public void OpenScript(Transform a, bool b)
        {
            a.GetComponent<PhysicsUIFollow>().enabled = b;
        }
        /// <summary>
        /// Does the same for each transform in the array.
        /// </summary>
        public void OpenScript(Transform[] a, bool b)
        {
            foreach (var item in a)
            {
                item.GetComponent<PhysicsUIFollow>().enabled = b;
            }
        }
        /// <summary>
        /// Shows or hides the mesh of each transform in the array by switching its MeshRenderer.
        /// </summary>
        public void OpenMesh(Transform[] a, bool b)
        {
            foreach (var item in a)
            {
                item.GetComponent<MeshRenderer>().enabled = b;
            }
        }

        /// <summary>
        /// Introduce goes to ClickIntroduce. Concept maps progress 0 to 4 to a pair of clips, such
        /// as step 2, which plays "_Kinet11" at 0.15 with "_kinenergr3". Any other progress value
        /// plays nothing.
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
                            playAnima("_Kinet8", 0.2f);
                            otherAnima.GetComponent<Animation>().Play("_kinenergr1");
                            break;
                        case 1:
                            playAnima("_Kinet9", 0.15f);
                            otherAnima.GetComponent<Animation>().Play("_kinenergr3");
                            break;
                        case 2:
                            playAnima("_Kinet11", 0.15f);
                            otherAnima.GetComponent<Animation>().Play("_kinenergr3");
                            break;
                        case 3:
                            playAnima("_Kinet5", 0.13f);
                            otherAnima.GetComponent<Animation>().Play("_kinenergr3");
                            break;
                        case 4:
                            playAnima("_Kinet10", 0.2f);
                            otherAnima.GetComponent<Animation>().Play("_kinenergr2");
                            break;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Uses the same Concept table as ClickBtnLeft, but App goes to ClickApp and Introduce is
        /// not handled here.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            playAnima("_Kinet8", 0.2f);
                            otherAnima.GetComponent<Animation>().Play("_kinenergr1");
                            break;
                        case 1:
                            playAnima("_Kinet9", 0.15f);
                            otherAnima.GetComponent<Animation>().Play("_kinenergr3");
                            break;
                        case 2:
                            playAnima("_Kinet11", 0.15f);
                            otherAnima.GetComponent<Animation>().Play("_kinenergr3");
                            break;
                        case 3:
                            playAnima("_Kinet5", 0.13f);
                            otherAnima.GetComponent<Animation>().Play("_kinenergr3");
                            break;
                        case 4:
                            playAnima("_Kinet10", 0.2f);
                            otherAnima.GetComponent<Animation>().Play("_kinenergr2");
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
        /// Each mode entry also calls repick, so drag results from an earlier mode do not carry
        /// over.
        /// </summary>
        protected override void ClickIntroduce()
        {
            playAnima("_Kinet1", 0.2f);
            otherAnima.GetComponent<Animation>().Play("_kinenergr3");
            repick();
        }

        /// <summary>
        /// Plays the same clips as Concept step 0, then resets the drag scene through repick.
        /// </summary>
        protected override void ClickConcept()
        {
            playAnima("_Kinet8", 0.2f);
            otherAnima.GetComponent<Animation>().Play("_kinenergr1");
            repick();
        }

        /// <summary>
        /// Returns anim to the idle clip and resets the drag scene.
        /// </summary>
        protected override void ClickApp()
        {
            playAnima("_KinetIdel", 0.2f);
            otherAnima.GetComponent<Animation>().Play("_kinenergr3");
            repick();
        }
    }

}
