/*
 * Steps a gravity scene with clips on anim and otheranim, plus a chooser with three settings:
 * diqiu, yueqiu and taikong. Each setting handler disables its own button, shows its mark, greys
 * its label and plays its _gravity clip, so the active setting cannot be pressed again. clearAll
 * returns to the diqiu setting without playing a clip and calls gravityDrag.record() to reset the
 * dragged object's throw state. OnStart wires the four buttons; the step and view handlers decide
 * when the chooser is visible.
 */
using DRASALOR.App;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.EVVETO
{

    public class GravityController : PhysicsEXPCharacterBase
    {
        [Foldout("Evveto", true)] public Transform anim;
        public Transform otheranim;
        public GravityDrag gravityDrag;
        public Transform diuqiusc;
        public Transform yueqiusc;
        public Transform taikongsc;
        public Button btn_choose;
        public Transform bg;
        public Button btn_diqiu;
        public Button btn_yueqiu;
        public Button btn_taikong;
        public Transform diqiuxuanzhong;
        public Transform yueqiuxuanzhong;
        public Transform taikongxuanzhong;
        public Text textdiqiu;
        public Text textyueqiu;
        public Text texttaikong;

        /// <summary>
        /// Open state of bg. kai toggles it, and the three settings and clearAll close it.
        /// </summary>
        bool isopen;

        /// <summary>
        /// Its button becomes non-interactable and its label grey (0.67,0.67,0.67), while the other
        /// two buttons are re-enabled and turn white; then _gravity6 plays at 0.35 and the list
        /// closes.
        /// </summary>
        private void taikong()
        {
            btn_diqiu.interactable = true;
            btn_taikong.interactable = false;
            btn_yueqiu.interactable = true;
            SetObjActive(diqiuxuanzhong, false);
            SetObjActive(yueqiuxuanzhong, false);
            SetObjActive(taikongxuanzhong, true);
            texttaikong.color = new Color(0.67f,0.67f,0.67f);
            textdiqiu.color = Color.white;
            textyueqiu.color = Color.white;
            playAnima("_gravity6", 0.35f);
            isopen = false;
            SetObjActive(bg, false);

        }
        /// <summary>
        /// Same pattern as taikong, with _gravity8.
        /// </summary>
        private void yueqiu()
        {
            btn_diqiu.interactable = true;
            btn_taikong.interactable = true;
            btn_yueqiu.interactable = false;
            SetObjActive(diqiuxuanzhong, false);
            SetObjActive(yueqiuxuanzhong, true);
            SetObjActive(taikongxuanzhong, false);
             textyueqiu.color = new Color(0.67f, 0.67f, 0.67f);
             textdiqiu.color = Color.white;
            texttaikong.color = Color.white;
            playAnima("_gravity8", 0.35f);
            isopen = false;
            SetObjActive(bg, false);

        }
        /// <summary>
        /// Same pattern as taikong, with _gravity7, the clip ClickApp also starts with.
        /// </summary>
        private void diqiu()
        {
            btn_diqiu.interactable = false;
            btn_taikong.interactable = true;
            btn_yueqiu.interactable = true;
            SetObjActive(diqiuxuanzhong, true);
            SetObjActive(yueqiuxuanzhong, false);
            SetObjActive(taikongxuanzhong, false);
             textdiqiu.color = new Color(0.67f, 0.67f, 0.67f);
             textyueqiu.color = Color.white;
            texttaikong.color = Color.white;
            playAnima("_gravity7", 0.35f);
            isopen = false;
            SetObjActive(bg, false);

        }
        /// <summary>
        /// Chooser click: opens or closes the settings list.
        /// </summary>
        private void kai()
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
        /// Sets the UI to the diqiu-selected state but plays no clip. gravityDrag must be assigned;
        /// record() clears its drag flags so the next drag does not push the object against its
        /// previous throw.
        /// </summary>
        public void clearAll()
        {
            gravityDrag.record();
            btn_diqiu.interactable = false;
            btn_taikong.interactable = true;
            btn_yueqiu.interactable = true;
            SetObjActive(diqiuxuanzhong, true);
            SetObjActive(yueqiuxuanzhong, false);
            SetObjActive(taikongxuanzhong, false);
            textdiqiu.color = new Color(0.67f, 0.67f, 0.67f);
            textyueqiu.color = Color.white;
            texttaikong.color = Color.white;
            isopen = false;
            SetObjActive(bg, false);
        }
        /// <summary>
        /// The speed is set on the clip's state before playing; an unknown name gives a null state
        /// and throws.
        /// </summary>
        public void playAnima(string name,float speed=0.35f) {
            Animation anan = anim.GetComponent<Animation>();
            anan[name].speed = speed;
            anan.Play(name);
        }
        /// <summary>
        /// Same as playAnima, on otheranim, with a default speed of 0.28.
        /// </summary>
        public void playAnimaOOO(string name, float speed = 0.28f)
        {
            Animation anan = otheranim.GetComponent<Animation>();
            anan[name].speed = speed;
            anan.Play(name);
        }
        /// <summary>
        /// Listeners accumulate, so each button must be wired only once.
        /// </summary>
        public void BtnFunc(Button button, UnityEngine.Events.UnityAction FuncName)
        {

            button.onClick.AddListener(FuncName);

        }

        public void OpenScript(Transform a, bool b)
        {
            a.GetComponent<PhysicsUIFollow>().enabled = b;
        }
        public void OpenScript(Transform[] a, bool b)
        {
            foreach (Transform aa in a)
            {
                aa.GetComponent<PhysicsUIFollow>().enabled = b;
            }
        }
        public void OpenMesh(Transform[] a, bool b)
        {
            foreach (Transform aa in a)
            {
                aa.GetComponent<MeshRenderer>().enabled = b;
            }
        }


        /// <summary>
        /// Only wires buttons; each clip gets its speed from the play call that starts it.
        /// </summary>
        protected override void OnStart()
        {

            BtnFunc(btn_choose, kai);
            BtnFunc(btn_diqiu, diqiu);
            BtnFunc(btn_yueqiu, yueqiu);
            BtnFunc(btn_taikong, taikong);

            
        }



        /// <summary>
        /// Concept steps 0 to 4. Step 0 only plays _elast6 on otheranim, while step 0 in
        /// ClickBtnRight also plays _gravity2. Step 4 plays _gravity5, resets the setting and hides
        /// the chooser.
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
                            {
                                playAnimaOOO("_elast6", 0.28f);
                                break;
                            }
                        case 1:
                            {
                                playAnima("_gravity2", 0.35f);
                                playAnimaOOO("_elast8", 0.28f);
                                break;
                            }
                        case 2:
                            {
                                playAnima("_gravity3", 0.35f);
                               
                                break;
                            }
                        case 3:
                            {
                                playAnima("_gravity4", 0.35f);
                             
                                break;
                            }
                        case 4:
                            {
                                playAnima("_gravity5", 0.35f);
                                clearAll();
                                SetObjActive(btn_choose,false);
                                break;
                            }
                    }
                    break;
            }
        }

        /// <summary>
        /// Step 4 here only plays _gravity5 and leaves the chooser and selection as they are.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:

                    switch (progress)
                    {
                        case 0:
                            {
                                playAnima("_gravity2", 0.35f);
                                playAnimaOOO("_elast6", 0.28f);
                                break;
                            }
                        case 1:
                            {
                                playAnima("_gravity2", 0.35f);
                                playAnimaOOO("_elast8", 0.28f);
                                break;
                            }
                        case 2:
                            {
                                playAnima("_gravity3", 0.35f);
                                break;
                            }
                        case 3:
                            {
                                playAnima("_gravity4", 0.35f);
                                break;
                            }
                        case 4:
                            {
                                playAnima("_gravity5", 0.35f);
                                break;
                            }
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }
        /// <summary>
        /// Hides the chooser, plays _gravity1, and resets the selection and drag state.
        /// </summary>
        protected override void ClickIntroduce()
        {
            SetObjActive(btn_choose, false);
            playAnima("_gravity1", 0.35f);
            clearAll();
        }
        protected override void ClickConcept()
        {
            SetObjActive(btn_choose, false);
            playAnima("_gravity2", 0.35f);
            playAnimaOOO("_elast6", 0.28f);
            clearAll();
        }
        /// <summary>
        /// Shows the chooser and plays _gravity7, the same clip as the diqiu setting that clearAll
        /// marks as selected.
        /// </summary>
        protected override void ClickApp()
        {
            SetObjActive(btn_choose, true);
            playAnima("_gravity7", 0.35f);          
            clearAll();
        }

    }
}
