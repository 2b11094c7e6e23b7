/*
 * Runs a physics demonstration with three stages. Introduce and concept show groups of scene
 * objects (tanhuang, qiu, che1/che2, jidan/heiban) and play matching clips. The app stage shows
 * the _Test object and enables two QuickDrag handles. In that stage, Update compares each handle's
 * x position with the value cached in _X1 or _X2 and plays the z1 or z2 clip forwards, backwards
 * or at speed 0, turned by the camera's facing. SwitchPower and SwitchNS disable the handles while
 * n1/s1 or n2/s2 play. The clip-end callbacks Func1 and Func2 enable them again only after every
 * switch clip started has finished. Gestures and switch calls clear _IsExecute, which stops Update
 * driving the clips until a drag starts or a switch clip ends.
 */
using DG.Tweening;
using HedgehogTeam.EasyTouch;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.Events;

namespace DRASALOR.App
{
    public class PowerPController : PhysicsCharacterBase
    {
        #region 面板参数

        [Foldout("Power Params", true)]
        public QuickDrag drag1;

        public QuickDrag drag2;
        public GameObject qiu;
        public GameObject che1;
        public GameObject che2;

        public GameObject heiban;
        public GameObject jidan;
        public GameObject tanhuang;
        public Animation anim;

        /// <summary>
        /// While true, the qiu clip's start callback and its 3.06 s event open the tag panel.
        /// </summary>
        private bool _IsShowTag;
        /// <summary>
        /// Gates Update: only while true are z1/z2 driven from handle movement.
        /// </summary>
        private bool _IsExecute;
        /// <summary>
        /// _PowerClipDone and _NSClipDone record whether the n1 or s1 clip and the n2 or s2 clip have finished.
        /// The drags are enabled again only when both are true.
        /// </summary>
        private bool _PowerClipDone = true;
        private bool _NSClipDone = true;
        /// <summary>
        /// Last sampled x positions of drag1 and drag2. Update compares against them each frame,
        /// and every path that pauses or resumes tracking re-samples them so that motion made
        /// meanwhile isn't read as a drag.
        /// </summary>
        private float _X1;
        private float _X2;
        private Transform _Test;
        /// <summary>
        /// Found under _Test in OnStart. Either may be null, so InitCharacter resets each only when
        /// present.
        /// </summary>
        private PhysicsResetModel _CiTieReset1;
        private PhysicsResetModel _CiTieReset2;

        #endregion

        /// <summary>
        /// Plays both z clips at speed 0 on their own layers.
        /// </summary>
        public void Stop()
        {
            PlayAnim(anim, "z1", 0.0f, PlayMode.StopSameLayer);
            PlayAnim(anim, "z2", 0.0f, PlayMode.StopSameLayer);
        }

        #region Btn

        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;

                case BtnState.Concept:
                    // Concept steps going back. Step 0 reruns the qiu clip with tags off, step 1
                    // shows qiu with tags on, step 2 shows the che pair, and step 3 resets
                    // everything before showing jidan and heiban.
                    switch (progress)
                    {
                        case 0:
                            _IsShowTag = false;
                            CloseUIView(UIPanelName.TagPanel);
                            // Stopping first makes the replay restart from the beginning instead
                            // of continuing.
                            StopAnim("qiu");
                            PlayAnim("qiu", 0.36f);
                            break;

                        case 1:
                            _IsShowTag = true;
                            SetObjActive(qiu, true);
                            SetObjActive(che1, false);
                            SetObjActive(che2, false);
                            PlayAnim("qiu", 0.36f);
                            DOShowCharacter(isKill: true);
                            break;

                        case 2:
                            _IsShowTag = false;
                            SetObjActive(jidan, false);
                            SetObjActive(heiban, false);
                            SetObjActive(che1, true);
                            SetObjActive(che2, true);
                            PlayAnim("che", 0.36f);
                            DOShowCharacter(isKill: true);
                            break;

                        case 3:
                            InitCharacter();
                            SetObjActive(jidan, true);
                            SetObjActive(heiban, true);
                            PlayAnim("dan", 0.36f);
                            DOShowCharacter(isKill: true);
                            break;
                    }
                    break;

                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    // Concept steps going forward. Step 0 swaps tanhuang for qiu, step 1 restarts
                    // qiu with tags on, step 2 closes the tag panel and shows the che pair, and
                    // step 3 swaps the che pair for jidan and heiban.
                    switch (progress)
                    {
                        case 0:
                            _IsShowTag = false;
                            SetObjActive(tanhuang, false);
                            SetObjActive(qiu, true);
                            PlayAnim("qiu", 0.36f);
                            DOShowCharacter(isKill: true);
                            break;

                        case 1:
                            _IsShowTag = true;
                            StopAnim("qiu");
                            PlayAnim("qiu", 0.36f);
                            break;

                        case 2:
                            _IsShowTag = false;
                            CloseUIView(UIPanelName.TagPanel);
                            SetObjActive(qiu, false);
                            SetObjActive(che1, true);
                            SetObjActive(che2, true);
                            PlayAnim("che", 0.36f);
                            DOShowCharacter(isKill: true);
                            break;

                        case 3:
                            SetObjActive(che1, false);
                            SetObjActive(che2, false);
                            SetObjActive(jidan, true);
                            SetObjActive(heiban, true);
                            PlayAnim("dan", 0.36f);
                            DOShowCharacter(isKill: true);
                            break;
                    }
                    break;

                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        #endregion

        #region 状态

        /// <summary>
        /// Resets every flag to the idle state. Both clip-done flags become true so that a later
        /// switch clip's end can re-enable the drags, and all stage objects are hidden and both
        /// handles disabled before clips stop.
        /// </summary>
        public override void InitCharacter()
        {
            DOKill(m_Character);
            DOKill(_Test);
            _IsShowTag = false;
            _IsExecute = false;
            _PowerClipDone = true;
            _NSClipDone = true;

            CloseUIView(UIPanelName.TagPanel);
            CloseUIView(UIPanelName.OperatePanel);
            
            SetObjActive(qiu, false);
            SetObjActive(che1, false);
            SetObjActive(che2, false);
            SetObjActive(heiban, false);
            SetObjActive(jidan, false);
            SetObjActive(tanhuang, false);
            SetObjActive(_Test, false);
            
            SetMonoEnabled(drag1, false);
            SetMonoEnabled(drag2, false);
            // Returns the drag models under _Test to their stored state, so the app stage restarts
            // from the same layout.
            if (_CiTieReset1) _CiTieReset1.ResetModel();
            if (_CiTieReset2) _CiTieReset2.ResetModel();
            
            StopAllAnim();
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(tanhuang, true);
            PlayAnim("tan", 0.36f);
            DOShowCharacter();
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(qiu, true);
            PlayAnim("qiu", 0.36f);
            DOShowCharacter();
        }

        protected override void ClickApp()
        {
            InitCharacter();
            // The handles are enabled here but _IsExecute stays false, so Update waits for the
            // first drag start.
            SetObjActive(_Test, true);
            SetMonoEnabled(drag1, true);
            SetMonoEnabled(drag2, true);
            
            // The operate panel opens only when the show tween completes. With no tween returned,
            // it never opens.
            var t = DOShowCharacter(_Test);
            if (t == null) return;
            t.OnComplete(() =>
            {
                OpenUIView(UIPanelName.OperatePanel);
            });
        }
        
        #region 手势事件

        protected override void AddScaleEvent(Transform tran = null)
        {
            // Any pinch stops handle tracking and re-samples both positions, so scaling the view
            // can't drive z1/z2. Tracking resumes only on the next drag start or switch clip end.
            AddPinchEvent(m_Pinch, gesture =>
            {
                if (gesture == null) return;
                _IsExecute = false;
                _X1 = drag1.transform.position.x;
                _X2 = drag2.transform.position.x;
                if (tran)
                {
                    ScaleCharacter(tran, gesture.deltaPinch);
                }
                else
                {
                    ScaleCharacter(gesture.deltaPinch);
                }
            });
        }
        
        protected override void AddRotateLocalYEvent(Transform tran = null)
        {
            AddSwipeEvent(m_Swipe, gesture =>
            {
                if (gesture == null) return;
                _IsExecute = false;
                _X1 = drag1.transform.position.x;
                _X2 = drag2.transform.position.x;
                // The larger swipe axis wins: horizontal swipes rotate by -delta.x, vertical ones
                // by delta.y. For example, delta (5, -2) rotates by -5, and (1, 4) by 4.
                Vector2 delta = gesture.deltaPosition;
                if (tran)
                {
                    RotateCharacterLocalY(tran, Mathf.Abs(delta.x) > Mathf.Abs(delta.y) ? -delta.x : delta.y);
                }
                else
                {
                    RotateCharacterLocalY(Mathf.Abs(delta.x) > Mathf.Abs(delta.y) ? -delta.x : delta.y);
                }
            });
        }

        /// <summary>
        /// Plays n1 or s1 at speed 1 while the drags are disabled. Func1 re-enables them when the
        /// clip ends, and only if _NSClipDone is also true.
        /// </summary>
        protected override void SwitchPower(bool b)
        {
            SetMonoEnabled(drag1, false);
            SetMonoEnabled(drag2, false);
            Stop();
            _IsExecute = false;
            // Cleared before the clip starts, so Func1 can tell the drags stay off until this clip
            // ends. If SwitchNS runs before n1 ends, the drags come back only when both clips have
            // ended.
            _PowerClipDone = false;
            _X1 = drag1.transform.position.x;
            _X2 = drag2.transform.position.x;
            if (b)
            {
                PlayAnim(anim, "n1", 1, PlayMode.StopSameLayer);
            }
            else
            {
                PlayAnim(anim, "s1", 1, PlayMode.StopSameLayer);
            }
        }

        /// <summary>
        /// The same pattern as SwitchPower, for n2 or s2 and _NSClipDone. Func2 re-enables the drags.
        /// </summary>
        protected override void SwitchNS(bool b)
        {
            SetMonoEnabled(drag1, false);
            SetMonoEnabled(drag2, false);
            Stop();
            _IsExecute = false;
            // Same gate as _PowerClipDone, cleared by this call and set again by Func2.
            _NSClipDone = false;
            _X1 = drag1.transform.position.x;
            _X2 = drag2.transform.position.x;
            if (b)
            {
                PlayAnim(anim, "n2", 1, PlayMode.StopSameLayer);
            }
            else
            {
                PlayAnim(anim, "s2", 1, PlayMode.StopSameLayer);
            }
        }
        
        #endregion
        
        #endregion
        
        #region 动画

        protected override void OpenAnim()
        {
            PlayAnim("tan", 0.36f);
            
            base.OpenAnim();
        }

        #endregion

        #region 启动与更新

        protected override void OnStart()
        {
            // Drag hooks are added only when both handles are assigned. Starting either drag
            // enables tracking and re-samples both baselines, so the first Update sees only
            // movement from that moment.
            if (drag1 && drag2)
            {
                _X1 = drag1.transform.position.x;
                _X2 = drag2.transform.position.x;
                drag1.onDragStart.AddListener(g =>
                {
                    _IsExecute = true;
                    _X1 = drag1.transform.position.x;
                    _X2 = drag2.transform.position.x;
                });
                drag2.onDragStart.AddListener(g =>
                {
                    _IsExecute = true;
                    _X1 = drag1.transform.position.x;
                    _X2 = drag2.transform.position.x;
                });
            }

            // Both the clip start and a 3.06 s event open the tag panel, so it appears whether
            // _IsShowTag was set before or during playback.
            AddAnimEvent("qiu", 3.06f, () =>
            {
                if (_IsShowTag)
                {
                    OpenUIView(UIPanelName.TagPanel);
                }
            }).AddClipStartCallback("qiu", () =>
            {
                if (_IsShowTag)
                {
                    OpenUIView(UIPanelName.TagPanel);
                }
            });
            
            // n1/s1, n2/s2, z1 and z2 get layers 1, 2, 3 and 4, so a StopSameLayer play of one
            // clip stops only clips on its own layer.
            SetAnimLayer(anim, "n1", 1);
            SetAnimLayer(anim, "s1", 1);
            SetAnimLayer(anim, "n2", 2);
            SetAnimLayer(anim, "s2", 2);
            SetAnimLayer(anim, "z1", 3);
            SetAnimLayer(anim, "z2", 4);

            // n1 and s1 end in Func1, and n2 and s2 end in Func2, which releases the drags once
            // both gates are set.
            anim.AddClipEndCallback("n1", Func1)
                .AddClipEndCallback("n2", Func2)
                .AddClipEndCallback("s1", Func1)
                .AddClipEndCallback("s2", Func2);

            // Looked up by child name, then hidden with the other stage objects until a stage
            // shows them.
            _Test = GetAssignChild("test");
            _CiTieReset1 = this.GetAssignChildT<PhysicsResetModel>(_Test, "drag1");
            _CiTieReset2 = this.GetAssignChildT<PhysicsResetModel>(_Test, "drag2");
            
            SetMonoEnabled(drag1, false);
            SetMonoEnabled(drag2, false);
            SetObjActive(qiu, false);
            SetObjActive(che1, false);
            SetObjActive(che2, false);
            SetObjActive(heiban, false);
            SetObjActive(jidan, false);
            SetObjActive(_Test, false);
        }
        
        void Update()
        {
            if (!_IsExecute) return;
            // t is the dot product of the camera's and the model's forward directions flattened
            // onto the horizontal plane: positive when they face roughly the same way, negative
            // when opposed. It flips the playback direction so that on-screen movement maps to the
            // same visual motion from either side.
            var cur = Vector3.ProjectOnPlane(CurrentCam.transform.forward, Vector3.up).normalized;
            var target = Vector3.ProjectOnPlane(Transform.forward, Vector3.up).normalized;
            var t = Vector3.Dot(cur, target);
            // An unmoved handle plays z1 at speed 0. A moved one picks speed ±1 from the move
            // direction and t. For example, with _X1 = 0.5, x = 0.7 and t = 0.8, z1 plays at 1 and
            // _X1 becomes 0.7.
            if (Mathf.Approximately(_X1, drag1.transform.position.x))
            {
                PlayAnim(anim, "z1", 0.0f, PlayMode.StopSameLayer);
            }
            else
            {
                if (drag1.transform.position.x - _X1 > 0)
                {
                    if (t > 0)
                    {
                        PlayAnim(anim, "z1", 1, PlayMode.StopSameLayer);
                    }
                    else
                    {
                        PlayAnim(anim, "z1", -1, PlayMode.StopSameLayer);
                    }
                    
                }
                else
                {
                    if (t > 0)
                    {
                        PlayAnim(anim, "z1", -1, PlayMode.StopSameLayer);
                    }
                    else
                    {
                        PlayAnim(anim, "z1", 1, PlayMode.StopSameLayer);
                    }
                }
                _X1 = drag1.transform.position.x;
            }

            // z2 uses the opposite sign mapping to z1: moving drag2 towards +x with t > 0 plays z2
            // at -1.
            if (Mathf.Approximately(_X2, drag2.transform.position.x))
            {
                PlayAnim(anim, "z2", 0.0f, PlayMode.StopSameLayer);
            }
            else
            {
                if (drag2.transform.position.x - _X2 > 0)
                {
                    if (t > 0)
                    {
                        PlayAnim(anim, "z2", -1, PlayMode.StopSameLayer);
                    }
                    else
                    {
                        PlayAnim(anim, "z2", 1, PlayMode.StopSameLayer);
                    }
                    
                }
                else
                {
                    if (t > 0)
                    {
                        PlayAnim(anim, "z2", 1, PlayMode.StopSameLayer);
                    }
                    else
                    {
                        PlayAnim(anim, "z2", -1, PlayMode.StopSameLayer);
                    }
                }
                _X2 = drag2.transform.position.x;
            }
        }

        /// <summary>
        /// Marks n1/s1 done. When the n2/s2 gate is also set, it enables both handles, resumes
        /// tracking and re-samples baselines so movement made during the clip isn't replayed.
        /// </summary>
        private void Func1()
        {
            _PowerClipDone = true;
            if (_PowerClipDone && _NSClipDone)
            {
                SetMonoEnabled(drag1, true);
                SetMonoEnabled(drag2, true);
                _IsExecute = true;
                _X1 = drag1.transform.position.x;
                _X2 = drag2.transform.position.x;
            }
        }

        private void Func2()
        {
            _NSClipDone = true;
            if (_PowerClipDone && _NSClipDone)
            {
                SetMonoEnabled(drag1, true);
                SetMonoEnabled(drag2, true);
                _IsExecute = true;
                _X1 = drag1.transform.position.x;
                _X2 = drag2.transform.position.x;
            }
        }

        protected override void Destroy()
        {
            // Clears events on both the anim component and the default animation, since OnStart
            // registered on both.
            RemoveAnimAllEvent(anim);
            RemoveAnimAllEvent();
        }

       #endregion
    }
}
