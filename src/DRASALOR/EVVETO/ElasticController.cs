/*
 * Drives an Animation on anim where btn_fama toggles bg, and addF and downF step currFa between 0
 * and 5. Each step plays the clip joining the two neighbouring values, from "_elast0-1" to
 * "_elast4-5": forward from time 0 when adding, and backward from the clip's end when removing, so
 * one clip set covers both directions. The base class's step buttons play the fixed clips
 * "_elast1" to "_elast7", and recordall returns currFa, bg and both step buttons to their starting
 * state. The only shared fields are currFa and isopen, each kept in step with the buttons'
 * interactable flags and with bg's visibility.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DRASALOR.Core;
using DRASALOR.App;
namespace DRASALOR.EVVETO
{
    public class ElasticController : App.PhysicsEXPCharacterBase
    {
        [Foldout("Evveto", true)] 
        public Button btn_fama;
        public Transform bg;
        public Button addF;
        public Button downF;
        /// <summary>
        /// Mirrors whether bg is showing, for openBG; addfama, downfama and recordall hide bg and
        /// clear this flag together.
        /// </summary>
        bool isopen;
        /// <summary>
        /// Stays in 0 to 5 through the buttons: addfama disables addF on reaching 5 and downfama
        /// disables downF on reaching 0.
        /// </summary>
        int currFa;
        public Transform anim;
  
      
        /// <summary>
        /// Example: with currFa 4, _elast3-4 is moved to its last frame and played at -0.3, so it
        /// runs back to its start, and currFa becomes 3. Stepping down from 5 enables addF again;
        /// reaching 0 disables downF.
        /// </summary>
        private void downfama()
        {
            SetObjActive(bg, false);
            isopen = false;

                if (currFa == 5)
                {

                    anim.GetComponent<Animation>()["_elast4-5"].time = anim.GetComponent<Animation>()["_elast4-5"].length;
                    // This speed of -1 is overwritten by playAnima with its negative argument, so
                    // the clip runs backwards from the time set above.
                    anim.GetComponent<Animation>()["_elast4-5"].speed = -1;
                    playAnima("_elast4-5", -0.3f);
                    currFa = 4;
                    addF.interactable = true;
                }
                else if (currFa == 4)
                {
                    anim.GetComponent<Animation>()["_elast3-4"].time = anim.GetComponent<Animation>()["_elast3-4"].length;
                    anim.GetComponent<Animation>()["_elast3-4"].speed = -1;
                    playAnima("_elast3-4", -0.3f);
                    currFa = 3;
                }
                else if (currFa == 3)
                {
                    anim.GetComponent<Animation>()["_elast2-3"].time = anim.GetComponent<Animation>()["_elast2-3"].length;
                    anim.GetComponent<Animation>()["_elast2-3"].speed = -1;
                    playAnima("_elast2-3", -0.3f);
                    currFa = 2;
                }
                else if (currFa == 2)
                {
                    anim.GetComponent<Animation>()["_elast1-2"].time = anim.GetComponent<Animation>()["_elast1-2"].length;
                    anim.GetComponent<Animation>()["_elast1-2"].speed = -1;
                    playAnima("_elast1-2", -0.3f);
                    currFa = 1;
                }
                else if (currFa == 1)
                {
                    anim.GetComponent<Animation>()["_elast0-1"].time = anim.GetComponent<Animation>()["_elast0-1"].length;
                    anim.GetComponent<Animation>()["_elast0-1"].speed = -1;
                    playAnima("_elast0-1", -0.3f);
                    currFa = 0;
                    downF.interactable = false;
                }
              

            
           


        }
        private void addfama()
        {
            SetObjActive(bg, false);
            isopen = false;
         
                if (currFa == 0)
                {
                    // Rewinds to time 0 because a reverse step leaves the clip with a negative
                    // speed; playAnima then sets 0.3, so the clip plays forward in full. Leaving 0
                    // enables downF again.
                    anim.GetComponent<Animation>()["_elast0-1"].time = 0;
                    anim.GetComponent<Animation>()["_elast0-1"].speed = 1;
                    playAnima("_elast0-1", 0.3f);
                    currFa = 1;
                    downF.interactable = true;
                }
                else if (currFa == 1)
                {
                    anim.GetComponent<Animation>()["_elast1-2"].time = 0;
                    anim.GetComponent<Animation>()["_elast1-2"].speed = 1;
                    playAnima("_elast1-2", 0.3f);
                    currFa = 2;
                }
                else if (currFa == 2)
                {
                    anim.GetComponent<Animation>()["_elast2-3"].time = 0;
                    anim.GetComponent<Animation>()["_elast2-3"].speed = 1;
                    playAnima("_elast2-3", 0.3f);
                    currFa = 3;
                }
                else if (currFa == 3)
                {
                    anim.GetComponent<Animation>()["_elast3-4"].time = 0;
                    anim.GetComponent<Animation>()["_elast3-4"].speed = 1;
                    playAnima("_elast3-4", 0.3f);
                    currFa = 4;
                }
                else if (currFa == 4)
                {
                    anim.GetComponent<Animation>()["_elast4-5"].time = 0;
                    anim.GetComponent<Animation>()["_elast4-5"].speed = 1;
                    playAnima("_elast4-5", 0.3f);
                currFa = 5;
                addF.interactable = false;
            }

           


        }

        private void openBG()
        {
            // Toggles bg and keeps isopen in step with it.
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
        /// Plays _elast1 when the base class reports that its opening animation has ended.
        /// </summary>
        protected override void OpenAnimEnd()
        {
            playAnima("_elast1", 0.3f);
        }
        /// <summary>
        /// Matches the 0 end of the range: btn_fama hidden, bg closed, addF on and downF off. Only
        /// ClickApp shows btn_fama again.
        /// </summary>
        public void recordall()
        {
            SetObjActive(btn_fama, false);
            isopen = false;
             currFa = 0;
            SetObjActive(bg, false);
            addF.interactable = true;
            downF.interactable = false;
        }
        #region 将动画拿出来用
        /// <summary>
        /// The speed passed here replaces the clip's current speed before Play; a negative value,
        /// as downfama uses, runs the clip backward.
        /// </summary>
        public void playAnima(string name, float speed = 0.3f)
        {
            Animation anima = anim.GetComponent<Animation>();
            anima[name].speed = speed;
            anima.Play(name);
        }
        #endregion
        #region 将初始化代码合并
        /// <summary>
        /// AddListener keeps earlier listeners; OnStart binds each button once.
        /// </summary>
        public void BtnFunc(Button button, UnityEngine.Events.UnityAction FuncName)
        {
            button.onClick.AddListener(FuncName);
        }
        #endregion
        #region 此部分用于打开物体上随鼠标移动脚本(UI)的开关
        /// <summary>
        /// Each transform must carry a PhysicsUIFollow component, because the GetComponent result
        /// is used without a check.
        /// </summary>
        public void OpenScript(Transform a, bool b)
        {
            a.GetComponent<PhysicsUIFollow>().enabled = b;
        }
        public void OpenScript(Transform[] a, bool b)
        {
            foreach (Transform v in a)
            {
                v.GetComponent<PhysicsUIFollow>().enabled = b;
            }
        }
        #endregion
        #region 此部分用于打开和关闭物体的渲染（仅针对3d模型对象）
        /// <summary>
        /// Each transform must carry a MeshRenderer, because the GetComponent result is used
        /// without a check.
        /// </summary>
        public void OpenMesh(Transform[] a, bool b)
        {
            foreach (Transform v in a)
            {
                v.GetComponent<MeshRenderer>().enabled = b;
            }
        }
        #endregion
        /// <summary>
        /// Binds the three buttons once; no animation events are used in this class.
        /// </summary>
        protected override void OnStart()
        {
            BtnFunc(btn_fama, openBG);
            BtnFunc(addF, addfama);
            BtnFunc(downF, downfama);

        }
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
           

            // Introduce goes to ClickIntroduce; Concept 0 to 4 play _elast2 to _elast6, and only
            // here does step 4 also call recordall.
            switch (btnState)
            {
                #region   简介
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                #endregion
                    #region    轨道
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            playAnima("_elast2", 0.3f);
                            break;
                        case 1:
                            playAnima("_elast3", 0.3f);
                            break;
                        case 2:
                            playAnima("_elast4", 0.3f);
                            break;
                        case 3:
                            playAnima("_elast5", 0.3f);
                            break;
                        case 4:
                            playAnima("_elast6", 0.3f);
                            recordall();
                            break;

                    }
                    break;
                    #endregion
            }
        }

        protected override void ClickBtnRight(BtnState btnState, int progress)
        {

            // Has no Introduce case; App runs ClickApp, and Concept step 4 does not call recordall
            // here.
            switch (btnState)
            {
                #region    轨道
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            playAnima("_elast2", 0.3f);
                            break;
                        case 1:
                            playAnima("_elast3", 0.3f);
                            break;
                        case 2:
                            playAnima("_elast4", 0.3f);
                            break;
                        case 3:
                            playAnima("_elast5", 0.3f);
                            break;
                        case 4:
                            playAnima("_elast6", 0.3f);
                            break;

                    }
                    break;
                    #endregion
                #region   右侧按钮
                case BtnState.App:
                    ClickApp();
                    break;
                    #endregion
            }
        }
        protected override void ClickIntroduce()
        {
            // Both entry points call recordall, so the step panel starts again from currFa 0.
            playAnima("_elast1", 0.3f);
            recordall();
        }
        protected override void ClickConcept()
        {
            playAnima("_elast2", 0.3f);
            recordall();
        }
        protected override void ClickApp()
        {
       
            // Shows btn_fama without touching currFa, so the step position and button states carry
            // over unless recordall ran first.
            playAnima("_elast7", 0.3f);
            SetObjActive(btn_fama, true);
        }
    }
}
