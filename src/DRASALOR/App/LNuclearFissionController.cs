/*
 * Steps a scene through its introduce, concept and app views by switching child objects and
 * playing animations. The Concept steps walk lie, neng, lian1 to lian4, with exactly one of them
 * shown per step. The right button moves forward and the left button restores the previous view.
 * InitCharacter resets everything, and each view entry calls it first. The App view shows lian3
 * and opens the operate panel after the show tween. A float message then scrubs the "hua" clip and
 * switches between lian3 and lian4, with matching animations and tip panels.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;

namespace DRASALOR.App
{
    public class LNuclearFissionController : PhysicsCharacterBase
    {
        [Foldout("对象", true)]
        public GameObject he;
        public GameObject lie;
        public GameObject neng;
        public GameObject lian1;
        public GameObject lian2;
        public GameObject lian3;
        public GameObject lian4;
        public GameObject app;
        public GameObject tu1;
        public GameObject tu2;
        
        public Animation anim1;
        public Animation anim2;

        /// <summary>
        /// Looked up in OnStart and may be null, so every use is guarded.
        /// </summary>
        private LNuclearFissionOperatePanel _OperatePanel;
        
        /// <summary>
        /// With the same progress value, the left button restores the view that the right button's
        /// step produced, and hides the one the next step showed. For example, progress 1 hides
        /// lian1 and shows neng again.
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
                            SetObjActive(neng, false);
                            SetObjActive(lie, true);
                            DOShowCharacter(1f, 0.5f);
                            break;
                        case 1:
                            SetObjActive(lian1, false);
                            SetObjActive(neng, true);
                            DOShowCharacter(1f, 0.5f);
                            break;
                        case 2:
                            SetObjActive(lian2, false);
                            SetObjActive(lian1, true);
                            DOShowCharacter(1f, 0.5f);
                            break;
                        case 3:
                            SetObjActive(lian3, false);
                            SetObjActive(lian2, true);
                            DOShowCharacter(1f, 0.5f);
                            break;
                        case 4:
                            SetObjActive(lian4, false);
                            SetObjActive(lian3, true);
                            DOShowCharacter(1f, 0.5f);
                            break;
                        case 5:
                            // lian4 is the last concept view, so this case rebuilds it from a full
                            // reset instead of hiding a later object.
                            InitCharacter();
                            SetObjActive(lian4, true);
                            DOShowCharacter(1f, 0.5f);
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Right-button progress n hides view n and shows view n+1 of he, lie, neng, lian1, lian2,
        /// lian3, lian4.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            SetObjActive(he, false);
                            SetObjActive(lie, true);
                            DOShowCharacter(1f, 0.5f);
                            break;
                        case 1:
                            SetObjActive(lie, false);
                            SetObjActive(neng, true);
                            DOShowCharacter(1f, 0.5f);
                            break;
                        case 2:
                            SetObjActive(neng, false);
                            SetObjActive(lian1, true);
                            DOShowCharacter(1f, 0.5f);
                            break;
                        case 3:
                            SetObjActive(lian1, false);
                            SetObjActive(lian2, true);
                            DOShowCharacter(1f, 0.5f);
                            break;
                        case 4:
                            SetObjActive(lian2, false);
                            SetObjActive(lian3, true);
                            DOShowCharacter(1f, 0.5f);
                            break;
                        case 5:
                            SetObjActive(lian3, false);
                            SetObjActive(lian4, true);
                            DOShowCharacter(1f, 0.5f);
                            break;
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// Shared reset used on entering each view. It kills the character tween, hides every stage
        /// object, shows tu1 and tu2 again, and closes the tip and operate panels.
        /// </summary>
        public override void InitCharacter()
        {
            DOKill(m_Character);
            SetObjActive(he, false);
            SetObjActive(lie, false);
            SetObjActive(neng, false);
            SetObjActive(lian1, false);
            SetObjActive(lian2, false);
            SetObjActive(lian3, false);
            SetObjActive(lian4, false);
            SetObjActive(app, false);
            SetObjActive(tu1, true);
            SetObjActive(tu2, true);
            CloseUIView(UIPanelName.TipPanel);
            if (_OperatePanel)
            {
                _OperatePanel.ClosePanel();
            }
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(he, true);
            DOShowCharacter(1f, 0.5f, false);
        }
		
        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(lie, true);
            DOShowCharacter(1f, 0.5f, false);
        }
		
        /// <summary>
        /// The order matters: InitCharacter runs first and would otherwise re-show tu1 and tu2
        /// after they are hidden here. Both Animation components are stopped before anim1 is reset
        /// to its "lian3" clip.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            SetObjActive(tu1, false);
            SetObjActive(tu2, false);
            SetObjActive(app, true);
            SetObjActive(lian3, true);
            StopAllAnim(anim1);
            StopAllAnim(anim2);
            ResetAnim(anim1, "lian3");
            PlayAnim("hua", 0, PlayMode.StopSameLayer);
            // The operate panel opens only after the show tween completes, so it appears once the
            // app view is fully visible.
            DOShowCharacter(1f, 0.5f, false).OnComplete(()=> {
                if (_OperatePanel)
                {
                    _OperatePanel.OpenPanel();
                }
            });
        }

        protected override void ClickBtnI(bool b)
        {
            // Plays "lian3" on anim1 and opens TipPanel with argument 0; the bool argument is not
            // used.
            PlayAnim(anim1, "lian3", 0.5f);
            OpenUIView(UIPanelName.TipPanel, 0);
        }

        protected override void EvvetoIEvent(MsgBase msg)
        {
            if (msg is MsgFloat msg2)
            {
                PlayAnim("hua", 0, PlayMode.StopSameLayer);
                // The incoming value is halved to give the normalized time of "hua". For example,
                // 1 gives 0.5 and 2 gives 1.
                SetAnimNormalizedTime("hua", msg2.Value / 2);
                // Approximately is used because the value is a float. A value at 0 returns to
                // lian3, a value at 2 plays "ting", and any other value plays "lianapp" with tip
                // 0.
                if (Mathf.Approximately(msg2.Value, 0))
                {
                    StopAllAnim(anim2);
                    SetObjActive(lian4, false);
                    SetObjActive(lian3, true);
                    CloseUIView(UIPanelName.TipPanel);
                }
                else if (Mathf.Approximately(msg2.Value, 2))
                {
                    SetObjActive(lian3, false);
                    SetObjActive(lian4, true);
                    // When "ting" ends, the handler registered in OnStart calls Ting, which opens
                    // TipPanel with argument 1.
                    PlayAnim(anim2, "ting", 1f);
                    CloseUIView(UIPanelName.TipPanel);
                }
                else
                {
                    StopAllAnim(anim2);
                    SetObjActive(lian3, false);
                    SetObjActive(lian4, true);
                    PlayAnim(anim2, "lianapp", 0.5f);
                    OpenUIView(UIPanelName.TipPanel, 0);
                }
            }
        }

        protected override void OnStart()
        {
            _OperatePanel = this.GetUIViewT<LNuclearFissionOperatePanel>(UIPanelName.OperatePanel, true);
            if (app)
            {
                // app's Animation becomes m_Animation, and it is assigned before any click handler
                // runs.
                m_Animation = app.GetComponent<Animation>();
            }
            // This registration is paired with the removal in Destroy so the callback does not
            // outlive this object.
            AddAnimEndEvent(anim2, "ting", Ting);
            SetObjActive(lie, false);
            SetObjActive(neng, false);
            SetObjActive(lian1, false);
            SetObjActive(lian2, false);
            SetObjActive(lian3, false);
            SetObjActive(lian4, false);
            SetObjActive(app, false);
        }

        protected override void Destroy()
        {
            RemoveAnimEndEvent(anim2, "ting", Ting);
        }

        private void Ting()
        {
            OpenUIView(UIPanelName.TipPanel, 1);
        }
    }
}
