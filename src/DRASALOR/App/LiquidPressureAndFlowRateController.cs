/*****************************************************************************
// File Name :  LiquidPressureAndFlowRateController.cs
// Version :    1.0.0
// Date :       2023.08.30
// Description :物理 - 液体压强与流速 -  物理控制器
*****************************************************************************/
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using DRASALOR.Core;
namespace DRASALOR.App
{
    /// <summary>
    /// Steers a liquid-pressure and flow-rate lesson by toggling scene objects. Introduce shows
    /// liu, and Concept steps through jing with h1 and heiban, then qi, ye and fei1, then fei2 with
    /// h2 and heiban. App shows the app model and opens OperatePanel once its show tween ends.
    /// InitCharacter hides all these objects and closes that panel, so each mode starts empty.
    /// Progress maps a float to one of the clips d0 to d3, and OnStart takes m_Animation from app.
    /// </summary>
    public class LiquidPressureAndFlowRateController : PhysicsCharacterBase
    {
        [Core.Foldout("对象", true)]
        public GameObject h1;	//大漏斗 测试用
        public GameObject h2;	//小漏斗 测试用
        public GameObject liu;	//流体压强与流速概念
        public GameObject jing;	//晶体对性质影响
        public GameObject qi;	//气体电离实验
        public GameObject ye;	//液体电离实验
        public GameObject fei1;	//非晶体对性质影响
        public GameObject fei2;	//非晶体手
        public GameObject app;	//演示操作模型
        public GameObject heiban;	//黑板
        /// <summary>
        /// The cast truncates toward zero: 2.7 gives 2 and plays "d2", -0.5 gives 0 and plays "d0",
        /// and 4 or more, or -1 or less, plays nothing.
        /// </summary>
        public void Progress(float f)
        {
            int index = (int)f;
            switch (index)
            {
                case 0:
                    PlayAnim("d0");
                    break;
                case 1:
                    PlayAnim("d1");
                    break;
                case 2:
                    PlayAnim("d2");
                    break;
                case 3:
                    PlayAnim("d3");
                    break;
            }
        }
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
                        // Each backward step undoes the forward step of the same progress. Step 0
                        // swaps qi back out for jing, heiban and h1.
                        case 0:
                            SetObjActive(qi, false);
                            SetObjActive(jing, true);
                            SetObjActive(heiban, true);
                            SetObjActive(h1, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 1:
                            SetObjActive(ye, false);
                            SetObjActive(qi, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 2:
                            SetObjActive(fei1, false);
                            SetObjActive(ye, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        // Going back from step 4 hides heiban, fei2 and h2, the three objects that
                        // step 4 turns on together.
                        case 3:
                            SetObjActive(heiban, false);
                            SetObjActive(fei2, false);
                            SetObjActive(h2, false);
                            SetObjActive(fei1, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 4:
                            // This is the only backward step that calls InitCharacter, which hides
                            // app and closes OperatePanel before step 4 is rebuilt.
                            InitCharacter();
                            SetObjActive(heiban, true);
                            SetObjActive(fei2, true);
                            SetObjActive(h2, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                    }
                    break;
            }
        }
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        // Leaving Introduce: liu is swapped for jing, heiban and h1.
                        case 0:
                            SetObjActive(liu, false);
                            SetObjActive(jing, true);
                            SetObjActive(heiban, true);
                            SetObjActive(h1, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 1:
                            // Clears all three objects from step 0, so qi is shown on its own.
                            SetObjActive(h1, false);
                            SetObjActive(jing, false);
                            SetObjActive(heiban, false);
                            SetObjActive(qi, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 2:
                            SetObjActive(qi, false);
                            SetObjActive(ye, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 3:
                            SetObjActive(ye, false);
                            SetObjActive(fei1, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 4:
                            SetObjActive(fei1, false);
                            SetObjActive(fei2, true);
                            SetObjActive(h2, true);
                            SetObjActive(heiban, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }
        public override void InitCharacter()
        {
            // Kills tweens on m_Character, hides every object field including app, and closes the
            // OperatePanel that ClickApp opens.
            DOKill(m_Character);
            SetObjActive(heiban, false);
            SetObjActive(h1, false);
            SetObjActive(h2, false);
            SetObjActive(liu, false);
            SetObjActive(jing, false);
            SetObjActive(qi, false);
            SetObjActive(ye, false);
            SetObjActive(fei1, false);
            SetObjActive(fei2, false);
            SetObjActive(app, false);
            SetObjActive(heiban, false);
            CloseUIView(UIPanelName.OperatePanel);
        }
        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(liu, true);
            DOShowCharacter(1, 0.5f);
        }
        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(jing, true);
            SetObjActive(h1, true);
            SetObjActive(heiban, true);
            DOShowCharacter(1, 0.5f);
        }
        protected override void ClickApp()
        {
            InitCharacter();
            SetObjActive(app, true);
            // OperatePanel opens only if DOShowCharacter returns a tween, and then only when that
            // tween completes.
            DOShowCharacter(1, 0.5f)?.OnComplete(() =>
            {
                OpenUIView(DRASALOR.Core.UIPanelName.OperatePanel);
            });
        }
        /// <summary>
        /// m_Animation is replaced only when app is assigned. liu is not hidden here;
        /// ClickIntroduce shows it.
        /// </summary>
        protected override void OnStart()
        {
            //模型
            if (app)
                m_Animation = app.GetComponent<Animation>();
            SetObjActive(h1, false);
            SetObjActive(h2, false);
            SetObjActive(jing, false);
            SetObjActive(qi, false);
            SetObjActive(ye, false);
            SetObjActive(fei1, false);
            SetObjActive(fei2, false);
            SetObjActive(app, false);
            SetObjActive(heiban, false);
        }
    }
}
