/*
 * Drives a character display by swapping between the object groups ju, zhi, ti, zhong, wen and
 * nian, plus an app object that carries an animation. The button and click overrides hide the
 * currently shown group and reveal another, then play the show tween. InitCharacter is the shared
 * reset: it hides everything and closes the operate panel, which ClickApp prepares again and opens
 * once the show tween ends. SetAnim lets the stove operate panel change the speed of the app clip.
 */
using UnityEngine;
using DG.Tweening;
using DRASALOR.Core;

namespace DRASALOR.App
{
    public class NuclearEnergyStoveController : PhysicsCharacterBase
    {
        #region 字段
        /// <summary>
        /// Display groups, in the order the concept buttons step through them: ju, zhi, ti, zhong,
        /// wen, nian.
        /// </summary>
        [Foldout("对象", true)] public GameObject ju;
        public GameObject zhi;
        public GameObject ti;
        public GameObject zhong;
        public GameObject wen;
        public GameObject nian;
        /// <summary>
        /// Object whose Animation plays the "app" clip; only ClickApp shows it.
        /// </summary>
        public GameObject app;
        #endregion

        #region 方法
        /// <summary>
        /// Replays the "app" clip at the given speed. The stove operate panel passes 0.08 normally
        /// and 0 while its EF/FE move runs.
        /// </summary>
        public void SetAnim(float speed)
        {
            PlayAnim("app", speed);
        }
        #endregion

        #region 事件

        /// <summary>
        /// Steps back for a concept progress p by hiding group p+2 and showing p+1 in the ju…nian
        /// order; for example, p=0 hides ti and shows zhi.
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
                            SetObjActive(ti, false);
                            SetObjActive(zhi, true);

                            DOShowCharacter(0.8f, 0.5f, true);
                            break;
                        case 1:
                            SwitchTagSeq(0);
                            SetObjActive(zhong, false);
                            SetObjActive(ti, true);

                            DOShowCharacter(0.8f, 0.5f, true);
                            break;
                        case 2:
                            SetObjActive(wen, false);
                            SetObjActive(zhong, true);

                            DOShowCharacter(0.8f, 0.5f, true);
                            break;
                        case 3:
                            SwitchTagSeq(0);
                            SetObjActive(nian, false);
                            SetObjActive(wen, true);

                            DOShowCharacter(0.8f, 0.5f, true);
                            break;
                        case 4:
                            // No group follows nian, so a full reset clears whatever is shown
                            // before nian reappears.
                            InitCharacter();
                            SetObjActive(nian, true);
                            DOShowCharacter(0.8f, 0.5f, true);
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Steps forward for progress p by hiding group p and showing p+1 in the ju…nian order; for
        /// example, p=3 hides zhong and shows wen. The App state goes to ClickApp.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            SetObjActive(ju, false);
                            SetObjActive(zhi, true);
                            DOShowCharacter(0.8f, 0.5f, true);
                            break;
                        case 1:
                            SetObjActive(zhi, false);
                            SetObjActive(ti, true);

                            DOShowCharacter(0.8f, 0.5f, true);
                            break;

                        case 2:
                            SetObjActive(ti, false);
                            SetObjActive(zhong, true);

                            DOShowCharacter(0.8f, 0.5f, true);
                            break;
                        case 3:
                            SwitchTagSeq(0);
                            SetObjActive(zhong, false);
                            SetObjActive(wen, true);

                            DOShowCharacter(0.8f, 0.5f, true);
                            break;
                        case 4:
                            SetObjActive(wen, false);
                            SetObjActive(nian, true);

                            DOShowCharacter(0.8f, 0.5f, true);
                            break;
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// Stops the character's tweens, hides every group and the app object, resets the tag
        /// sequence and closes the operate panel. The Introduce, Concept and App handlers all start
        /// from here.
        /// </summary>
        public override void InitCharacter()
        {
            DOKill(m_Character, false);
            SetObjActive(ju, false);
            SetObjActive(zhi, false);
            SetObjActive(ti, false);
            SetObjActive(zhong, false);
            SetObjActive(wen, false);
            SetObjActive(nian, false);

            SetObjActive(app, false);
            SwitchTagSeq(0);
            CloseUIView(UIPanelName.OperatePanel);
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();

            SetObjActive(ju, true);
            DOShowCharacter(0.8f, 0.5f);
        }

        /// <summary>
        /// Resets, then shows zhi, the first group after ju.
        /// </summary>
        protected override void ClickConcept()
        {
            InitCharacter();

            SetObjActive(zhi, true);
            DOShowCharacter(0.8f, 0.5f);
        }

        /// <summary>
        /// Shows the app object, starts its clip at 0.08 and calls InitUIView on the operate panel
        /// before the show tween. The panel opens only when that tween completes, so it appears
        /// after the character.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();

            SetObjActive(app, true);
            PlayAnim("app", 0.08f);

            InitUIView(UIPanelName.OperatePanel);
            DOShowCharacter(0.8f, 0.5f).OnComplete(() =>
            {
                OpenUIView(UIPanelName.OperatePanel);
            });
        }

        /// <summary>
        /// Opens the tag panel once the opening animation ends.
        /// </summary>
        protected override void OpenAnimEnd()
        {
            OpenUIView(UIPanelName.TagPanel);
        }

        /// <summary>
        /// Stores the app object's Animation in m_Animation and hides every group from zhi onward
        /// plus the app object; ju keeps its scene state.
        /// </summary>
        protected override void OnStart()
        {
            if (app)
            {
                m_Animation = app.GetComponent<Animation>();
            }
            SetObjActive(zhi, false);
            SetObjActive(ti, false);
            SetObjActive(zhong, false);
            SetObjActive(wen, false);
            SetObjActive(nian, false);
            SetObjActive(app, false);
        }

        #endregion
    }
}
