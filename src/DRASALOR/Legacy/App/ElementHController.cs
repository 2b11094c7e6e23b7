/*
 * Drives one interactive element through a reset, a feature-card view with open, close and explode
 * clips, and a two-stage structure display. In that display a draggable part slides away from the
 * character, bobs, and is snapped onto the nearer of two anchors once the user drags it close
 * enough. A separate object, fly, can be lifted each frame while either fly flag is set, and it
 * explodes once it rises above heightMax. It can also be thrown with Rigidbody physics, which a
 * coroutine freezes again after four seconds. Flags, tweens and transforms are shared through
 * base-class fields and the local records, and DOTween.RewindAll is called before most layout
 * changes so earlier tweens do not carry over. The fly record, place record, rigidbody and m_Drag
 * are only filled by OnStart, and until then every use of them is skipped by null checks.
 */
using UnityEngine;
using DG.Tweening;

namespace DRASALOR.Legacy.App
{
    /// <summary>
    /// Overrides the ElementCharacterBase hooks; the base class decides when each hook runs, and
    /// this class only supplies the per-element behaviour.
    /// </summary>
    public class ElementHController : ElementCharacterBase
    {
        /// <summary>
        /// forceFactor scales the throw in stage 2 of SlowFly and QuickFly as Min(localScale.x *
        /// forceFactor, 1); at 1.2 a scale of 0.5 gives 0.6, and any scale of about 0.834 or more
        /// is capped at 1.
        /// </summary>
        [Space(10)]
        // 力度因子
        public float forceFactor = 1.2f;

        // 高度最大值
        public float heightMax = 5f;

        //飞行速度
        private float _FlySpeed;

        //临时记录飞行参数
        private LegacyRecordPRS _FlyPRS;

        //飞行物
        private Rigidbody _Rig;

        /// <summary>
        /// Seconds the camera tween takes to reach camMovePos in SlowFly stages 0 and 1, used only
        /// outside AR mode.
        /// </summary>
        public float slowlyDuration = 10f;

        /// <summary>
        /// The same camera tween length for QuickFly; the default is shorter than slowlyDuration,
        /// so the camera arrives sooner.
        /// </summary>
        public float quickDuration = 8f;

        //碰撞体
        public BoxCollider box;

        /// <summary>
        /// Toggled by PlayOrStopParticle both from Explode and when fly passes heightMax in Update.
        /// </summary>
        public ParticleSystem effect;

        // 抛出物
        public Transform fly;

        // 球球完全体
        public GameObject qiqiuShow;

        //球球爆炸后的结构
        public GameObject[] qiqiu;

        // 球球爆炸体
        public GameObject qiqiuExplode;

        // 是否飞行
        private bool _IsFlyH, _IsFlyHe;

        // 放置的临时数据
        private LegacyRecordPRS _PlacePRS;
        /// <summary>
        /// Local position the scene camera tweens toward during fly stages 0 and 1; every such
        /// tween uses this one target.
        /// </summary>
        private Vector3 camMovePos;

        /// <summary>
        /// The camera target is fixed once at construction and is never changed afterwards.
        /// </summary>
        public ElementHController()
        {
            camMovePos = new Vector3(0, 2.37f, -11f);
        }

        /// <summary>
        /// Returns the element to its resting layout: lift flags off, body frozen, drag reparented
        /// to the container, box off, explosion pieces hidden and recorded transforms reset, with
        /// the base reset running last.
        /// </summary>
        protected override void ResetCharacter()
        {
            _IsFlyH = false;
            _IsFlyHe = false;
            if (_Rig != null)
            {
                // Freezing the body here stops a throw still in flight from stage 2 of SlowFly or
                // QuickFly.
                _Rig.useGravity = false;
                _Rig.isKinematic = true;
            }

            SetChildOrParent(m_Container, m_Drag);
            SetColliderEnabled(box, false);
            SetObjActive(qiqiuShow, true);
            SetObjActive(qiqiuExplode, false);
            SetObjsActive(qiqiu, false);

            // Both records are created in OnStart, and _FlyPRS only when fly is assigned, so
            // either can still be null here.
            if (_FlyPRS != null)
            {
                _FlyPRS.ResetPRS();
            }
            if (_PlacePRS != null)
            {
                _PlacePRS.ResetPRS();
            }

            base.ResetCharacter();
        }

        // 初始化
        public override void InitElementCharacter()
        {
            // Cancels a pending Stop coroutine, so it cannot later freeze the body or disable box
            // after this init.
            StopAllCoroutines();

            // 将所有动画倒带
            DOTween.RewindAll(true);

            // 是否飞
            _IsFlyH = false;
            _IsFlyHe = false;
            if (_Rig != null)
            {
                _Rig.useGravity = false;
                _Rig.isKinematic = true;
            }


            SetColliderEnabled(box, false);
            // Scale goes back to m_CurrentScale, which ClickFeature captures before it shrinks the
            // object, and rotation goes back to m_OriginalRot.
            SetScale(m_CurrentScale);
            SetLocalRotate(m_OriginalRot);
            if (_FlyPRS != null)
            {
                _FlyPRS.ResetPRS();
            }
            if (_PlacePRS != null)
            {
                _PlacePRS.ResetPRS();
            }

            SetObjActive(m_Character, true);
            SetObjActive(qiqiuShow, true);
            SetObjActive(m_Test, false);
            SetObjActive(qiqiuExplode, false);
            SetObjsActive(qiqiu, false);

            ResetAllAnim();

            ClosePanel(LegacyUIPanelName.FeaturePanel);
            ShowPanel(LegacyUIPanelName.InfoPanel);

            // Progress picks the starting layout; values other than 0, 1 or 2 get only the common
            // reset above and the scene-state message below.
            switch (Progress)
            {
                // Entry state: full alpha, open animation restarted and tag sequence 0.
                case 0:
                    {
                        // 分子进来
                        Alpha = m_AlphaMax;
                        if (m_OpenAnim != null)
                        {
                            m_OpenAnim.Restart();
                        }
                        SwitchTagSeq(0);
                    }
                    break;
                // Same as case 0 but at m_AlphaMin and without switching the tag sequence.
                case 1:
                    {
                        // 分子出去
                        Alpha = m_AlphaMin;
                        if (m_OpenAnim != null)
                        {
                            m_OpenAnim.Restart();
                        }
                    }
                    break;
                // m_IsFenZi is set true only when the snap in Update finishes, and set false by
                // ShowStruLeft step 1 and ShowStruRight step 0. It chooses between the snapped
                // layout and the split drag-ready layout.
                case 2:
                    {
                        // 刚开始拖动到结构位置
                        SetObjActive(m_Drag, true);

                        // 开始判断分子与结构的距离
                        if (m_IsFenZi)
                        {
                            // 可以操作缩放和旋转
                            SetSwipeActive(true);
                            SetPinchActive(true);

                            if (m_OpenAnim != null)
                            {
                                m_OpenAnim.Restart();
                            }

                            SwitchTagSeq(1);
                        }
                        else
                        {
                            // 不可以操作缩放和旋转
                            SetSwipeActive(false);
                            SetPinchActive(false);

                            // 结构分子自己开始搬迁
                            SetChildOrParent(m_Container, m_Drag);
                            // Rebuilds the end state of ShowStruRight step 2 without tweening: the
                            // character is shifted left and the drag right by
                            // m_CharacterAndDragMove, with the sphere collider on so the drag can
                            // be grabbed at once.
                            SetColliderEnabled(m_SphereColl[0], true);
                            SetLocalPos(m_Character, new Vector3(-m_CharacterAndDragMove, 0, 0));
                            SetLocalPos(m_Drag, new Vector3(m_CharacterAndDragMove, 0, 0));
                            SetObjActive(m_DianZi, true);
                            SetObjActive(m_DianZiD, true);

                            // 拖拽结构的上下滑稽效果
                            if (m_DragAnim != null)
                            {
                                m_DragAnim.Restart();

                            }
                            if (m_OpenAnim != null)
                            {
                                m_OpenAnim.Restart();
                            }
                        }
                    }
                    break;
            }

            // 切换场景状态
            SendBoolMsg(LegacyEventID.SwitchSceneState, true);
        }

        // 点击卡片
        protected override void ClickFeature()
        {
            // 这里进来后要同时倒带一下比较好 之前有个bug是动画倒带了才进来这里缩放就从最大开始了
            // again 处有比较详细
            m_CurrentScale = transform.localScale;
            // The scale is read before this rewind and before SetScale(Vector3.zero), so the
            // pop-in below grows back to the user's current pinch scale rather than to zero or the
            // rewound scale.
            DOTween.RewindAll(true);

            SetLocalRotate(m_OriginalRot);
            SetSwipeActive(true);
            SetPinchActive(true);

            // 显示那个触
            SetObjActive(m_Test, true);
            SetObjActive(qiqiuShow, true);

            // 隐藏
            SetObjActive(m_Character, false);
            SetObjActive(m_Drag, false);
            SetObjActive(qiqiuExplode, false);
            SetObjsActive(qiqiu, false);

            // Starting from zero with Ease.OutBack makes the object overshoot slightly before
            // settling at m_CurrentScale after m_OpenAnimDuration.
            SetScale(Vector3.zero);
            transform.DOScale(m_CurrentScale, m_OpenAnimDuration).SetEase(Ease.OutBack);

            // 打开
            OpenPanel(LegacyUIPanelName.PopPanel);
            OpenPanel(LegacyUIPanelName.FeaturePanel);

            // 关闭信息界面
            HidePanel(LegacyUIPanelName.InfoPanel);
            ClosePanel(LegacyUIPanelName.GuidePathPanel);

            // Tag sequence -1 is the same value ShowStruRight step 1 passes when it closes the
            // left/right switching UI.
            SwitchTagSeq(-1);

            // 显示特征UI
            SendBoolMsg(LegacyEventID.ShowFeatureUI, true);
        }

        // 再点击卡片
        protected override void ClickAgain()
        {
            // 这里必须倒带 不然会有问题比如有缩放的时候我再次点击卡片就会变大 之前是可以的 因为之前点击卡片
            // 里面进来还是倒带了也就是回到原点
            DOTween.RewindAll(true);

            // Clears the lift the same way InitElementCharacter does, but no coroutines are
            // stopped here, so a Stop started by a throw still runs its four-second freeze.
            _IsFlyH = false;
            _IsFlyHe = false;
            if (_Rig != null)
            {
                _Rig.useGravity = false;
                _Rig.isKinematic = true;
            }

            // Called with the fly reset because the SlowFly and QuickFly stages tween the scene
            // camera toward camMovePos.
            LegacySceneMgr.Instance.ResetCamPRS();
            SetColliderEnabled(box, false);
            ResetAllAnim();
            // Only the fly record is reset here; _PlacePRS is left as it is.
            if (_FlyPRS != null)
            {
                _FlyPRS.ResetPRS();
            }

            // 可以旋转缩放
            SetPinchActive(true);
            SetSwipeActive(true);

            SetObjActive(qiqiuShow, true);
            SetObjActive(qiqiuExplode, false);
            SetObjsActive(qiqiu, false);
        }

        // 冲
        protected override void Chong()
        {
            // 不能旋转缩放
            SetPinchActive(false);
            // Gestures stay off while "open" plays; Fang turns them back on.
            SetSwipeActive(false);

            // m_IsFirstPlay is a base-class flag and is cleared on every call, not only the first.
            m_IsFirstPlay = false;
            PlayAnim("open");
        }

        // 放
        protected override void Fang()
        {
            // 可以旋转缩放
            SetPinchActive(true);
            SetSwipeActive(true);

            // "open" is stopped before "close" starts, so the two clips never play over each
            // other.
            StopAnim("open");

            // 播放爆炸动画，里面会使用when函数，等待播放完毕再切换结构
            PlayAnim("close");
        }

        // 爆炸
        protected override void Explode()
        {
            // Plays the same clip and particle pair that Update triggers when fly passes
            // heightMax.
            PlayAnim("explode");

            // 播放特效
            PlayOrStopParticle(effect);
        }

        // 缓慢地飞
        protected override void SlowFly(int value)
        {
            // value picks the stage. 0 and 1 each start the per-frame lift with their own flag and
            // a fresh random speed of 0.1–0.3 units per second, so a later call overwrites the
            // earlier speed. 2 throws fly with physics instead.
            switch (value)
            {
                case 0:
                    // 开始起飞
                    _IsFlyH = true;
                    _FlySpeed = Random.Range(0.1f, 0.3f);

                    // 摄像机飞
                    if (!LegacySceneMgr.Instance.IsARMode && LegacySceneMgr.Instance.CurrentCam != null)
                    {
                        LegacySceneMgr.Instance.CurrentCam.transform.DOLocalMove(camMovePos, slowlyDuration);
                    }
                    break;
                case 1:
                    // 开始起飞
                    _IsFlyHe = true;
                    _FlySpeed = Random.Range(0.1f, 0.3f);

                    // 摄像机飞
                    if (!LegacySceneMgr.Instance.IsARMode && LegacySceneMgr.Instance.CurrentCam != null)
                    {
                        LegacySceneMgr.Instance.CurrentCam.transform.DOLocalMove(camMovePos, slowlyDuration);
                    }
                    break;
                case 2:
                    // 碰撞体开启
                    SetColliderEnabled(box, true);

                    // 找飞行脚本 这里用了物理效果
                    if (_Rig != null && fly != null)
                    {
                        _Rig.useGravity = true;
                        _Rig.isKinematic = false;

                        // The int overload of Random.Range excludes the upper bound, so the base
                        // force is 10 to 14. At scale 0.5 with forceFactor 1.2 it becomes 6 to 8.4
                        // along -fly.forward. As a single ForceMode.Force call it acts for one
                        // physics step.
                        _Rig.AddForce(-fly.forward * Random.Range(10, 15) * Mathf.Min(transform.localScale.x * forceFactor, 1), ForceMode.Force);
                        // Started by name, so it can be cancelled by StopAllCoroutines; each throw
                        // starts its own four-second timer.
                        StartCoroutine("Stop");
                    }
                    break;
            }
        }

        // 快速地飞
        protected override void QuickFly(int value)
        {
            // Mirrors SlowFly with faster lift speeds of 0.3–0.5 units per second and a shorter
            // camera tween.
            switch (value)
            {
                case 0:
                    // 开始起飞
                    _IsFlyH = true;
                    _FlySpeed = Random.Range(0.3f, 0.5f);

                    // 摄像机飞
                    if (!LegacySceneMgr.Instance.IsARMode && LegacySceneMgr.Instance.CurrentCam != null)
                    {
                        LegacySceneMgr.Instance.CurrentCam.transform.DOLocalMove(camMovePos, quickDuration);
                    }
                    break;
                case 1:
                    // 开始起飞
                    _IsFlyHe = true;
                    _FlySpeed = Random.Range(0.3f, 0.5f);

                    // 摄像机飞
                    if (!LegacySceneMgr.Instance.IsARMode && LegacySceneMgr.Instance.CurrentCam != null)
                    {
                        LegacySceneMgr.Instance.CurrentCam.transform.DOLocalMove(camMovePos, quickDuration);
                    }
                    break;
                case 2:
                    // 碰撞体开启
                    SetColliderEnabled(box, true);

                    // 找飞行脚本 这里用了物理效果
                    if (_Rig != null && fly != null)
                    {
                        _Rig.useGravity = true;
                        _Rig.isKinematic = false;

                        // The base force here is 15 to 19. At scale 1 with forceFactor 1.2 the
                        // multiplier is capped at 1, so the push stays 15 to 19.
                        _Rig.AddForce(-fly.forward * Random.Range(15, 20) * Mathf.Min(transform.localScale.x * forceFactor, 1), ForceMode.Force);
                        StartCoroutine("Stop");
                    }
                    break;
            }
        }

        /// <summary>
        /// Four seconds after a throw, the body is frozen wherever it has come to rest and box is
        /// disabled again.
        /// </summary>
        private System.Collections.IEnumerator Stop()
        {
            yield return new WaitForSeconds(4);

            if (_Rig != null)
            {
                _Rig.useGravity = false;
                _Rig.isKinematic = true;
            }

            // 碰撞体关闭
            SetColliderEnabled(box, false);
        }

        // 显示前面的结构
        protected override void ShowStruLeft(int step)
        {
            // Step 0 only fades in and hides effects; step 1 undoes the split drag layout and
            // shows the character alone.
            switch (step)
            {
                case 0:
                    {
                        // 特效隐藏
                        SetObjsActive(m_Effects, false);

                        // Tweens the Alpha property from its current value to m_AlphaMax over
                        // m_ShowOrHideDuration.
                        DOTween.To(() => { return Alpha; }, x => { Alpha = x; }, m_AlphaMax, m_ShowOrHideDuration);

                        // 开启切换左右位置的UI
                        SwitchTagBack(0);
                    }

                    break;
                case 1:
                    {
                        // 将所有动画倒带
                        DOTween.RewindAll(true);
                        // Clearing the flag makes a later init with Progress 2 rebuild the split
                        // drag layout instead of the snapped one.
                        m_IsFenZi = false;

                        // 颜色显示最大值
                        if (m_OpenAnim != null)
                        {
                            m_OpenAnim.Restart();
                        }

                        // 可以操作UI
                        SetPinchActive(true);
                        SetSwipeActive(true);

                        // The drag goes back under the container at the origin, and the character
                        // returns to the origin, undoing both the split offsets and any snap
                        // reparenting.
                        SetChildOrParent(m_Container, m_Drag);
                        SetLocalPos(m_Drag, Vector3.zero);
                        SetLocalPos(m_Character, Vector3.zero);
                        SetColliderEnabled(m_SphereColl[0], false);
                        SetObjActive(m_DianZi, true);
                        SetObjActive(m_DianZiD, true);
                        SetObjActive(m_Character, true);

                        // 特效开启
                        SetObjsActive(m_Effects, true);

                        // The drag is hidden after it is repositioned, so ShowStruRight step 2
                        // reveals it from the origin.
                        SetObjActive(m_Drag, false);

                        // 计时
                        SendMsg((ushort)LegacyEventID.CountDown);

                        // 开启切换左右位置的UI
                        SwitchTagBack(-1);

                        SendIntMsg(LegacyEventID.ShowTest, 0);
                    }

                    break;
            }
        }

        //显示后面的结构
        protected override void ShowStruRight(int step)
        {
            // Step 0 resets to the unsplit layout with alpha rising to max, step 1 fades Alpha to
            // 0, and step 2 splits character and drag and arms dragging.
            switch (step)
            {
                case 0:
                    {
                        // 开始选择位置的时候，必须填定原患者新位置可以操作了

                        // 将所有动画倒带
                        DOTween.RewindAll(true);
                        m_IsFenZi = false;

                        // 颜色显示最大值
                        if (m_OpenAnim != null)
                        {
                            m_OpenAnim.Restart();
                        }

                        // 可以操作UI
                        SetPinchActive(true);
                        SetSwipeActive(true);

                        SetChildOrParent(m_Container, m_Drag);
                        SetLocalPos(m_Drag, Vector3.zero);
                        SetLocalPos(m_Character, Vector3.zero);
                        SetColliderEnabled(m_SphereColl[0], false);
                        SetObjActive(m_DianZi, true);
                        SetObjActive(m_DianZiD, true);
                        SetObjActive(m_Character, true);

                        SetObjActive(m_Drag, false);

                        // 特效关闭
                        SetObjsActive(m_Effects, false);

                        // 患者的大小显示最大
                        DOTween.To(() => { return Alpha; }, x => { Alpha = x; }, m_AlphaMax, m_ShowOrHideDuration);

                        // 计时
                        SendMsg((ushort)LegacyEventID.CountDown);

                        // 开启切换左右位置的UI
                        SwitchTagBack(0);

                        SendIntMsg(LegacyEventID.ShowTest, 0);
                    }

                    break;
                case 1:
                    {
                        // 特效开启
                        SetObjsActive(m_Effects, true);

                        // 患者的大小显示最小
                        DOTween.To(() => { return Alpha; }, x => { Alpha = x; }, 0, m_ShowOrHideDuration);

                        // 关闭切换左右位置的UI
                        SwitchTagSeq(-1);
                    }
                    break;
                case 2:
                    {
                        DOTween.RewindAll(true);

                        // 不能操作
                        SetSwipeActive(false);
                        SetPinchActive(false);

                        // 颜色显示最小值
                        SetSharedMaterialColor(m_KeMesh, m_AlphaMin);

                        SetScale(m_OriginalScale);
                        SetLocalPos(m_Character, Vector3.zero);
                        SetLocalRotate(m_OriginalRot);

                        SetObjActive(m_Drag, true);

                        // 流动特效开启
                        SetObjsActive(m_Effects, true);

                        // 移动
                        if (m_Character)
                        {
                            // The two tweens share one duration and run at the same time in
                            // opposite directions, so the parts end 2 * m_CharacterAndDragMove
                            // apart; a move of 1 leaves them 2 units apart.
                            m_Character.DOLocalMoveX(-m_CharacterAndDragMove, m_CharacterAndDragMoveDuration).OnComplete(() =>
                            {
                                // 进行动画
                                if (m_OpenAnim != null)
                                {
                                    m_OpenAnim.Restart();
                                }
                            });
                        }

                        if (m_Drag)
                        {
                            m_Drag.DOLocalMoveX(m_CharacterAndDragMove, m_CharacterAndDragMoveDuration).OnComplete(() =>
                            {
                                // m_Drag is checked again because the object may be gone by the
                                // time the tween completes.
                                if (m_Drag)
                                {
                                    // 拖动物体的上下移动
                                    m_DragAnim = DOTween.Sequence()
                                    .Append(m_Drag.DOLocalMoveY(m_OpenAnimUpDown, m_OpenAnimUpDownDuration).SetEase(Ease.Linear))
                                    .Append(m_Drag.DOLocalMoveY(0, m_OpenAnimUpDownDuration).SetEase(Ease.Linear))
                                    .Append(m_Drag.DOLocalMoveY(-m_OpenAnimUpDown, m_OpenAnimUpDownDuration).SetEase(Ease.Linear))
                                    .Append(m_Drag.DOLocalMoveY(0, m_OpenAnimUpDownDuration).SetEase(Ease.Linear))
                                    .SetLoops(-1);
                                }

                                // 拖拽开启
                                SetColliderEnabled(m_SphereColl[0], true);

                                // 开启提示界面
                                OpenPanel(LegacyUIPanelName.GuidePathPanel);

                                // 通知可以拖动
                                SendMsg((ushort)LegacyEventID.DragReady);
                            });
                        }

                        // ShowTest receives 1 here, while ShowStruLeft step 1 and ShowStruRight
                        // step 0 send 0.
                        SendIntMsg(LegacyEventID.ShowTest, 1);
                    }
                    break;
            }
        }

        // 开始拖动
        protected override void StartDrag(int id)
        {
            // Setting the flag arms the distance check in Update, which may clear it again before
            // EndDrag runs.
            m_IsDrag = true;

            // 记录拖动物体的位置   
            if (m_DragAnim != null)
            {
                // 拖拽时上下移动要停止
                m_DragAnim.Rewind(true);
            }

            // 停止显示动画
            if (m_OpenAnim != null)
            {
                // Rewinding the bob first puts m_Drag back at the start of its bob, so the
                // position recorded next is the resting spot EndDrag returns to.
                m_OpenAnim.Rewind(true);
            }

            // 记录位置
            m_CurrentDragPos = m_Drag.localPosition;

            SendMsg((ushort)LegacyEventID.CountDown);

        }

        // 结束拖动
        protected override void EndDrag(int id)
        {
            // Update clears m_IsDrag when the snap starts; the snap tweens then own the object.
            if (!m_IsDrag)
            {
                return;
            }
            m_IsDrag = false;

            // A release that did not snap: the collider stays off while the drag tweens back over
            // m_DragResturePosDuration, then dragging and both animations resume.
            if (m_Drag != null)
            {
                // 不能拖动
                SetColliderEnabled(m_SphereColl[0], false);

                // 恢复到原位置
                m_Drag.DOLocalMove(m_CurrentDragPos, m_DragResturePosDuration).OnComplete(() =>
                {
                    // 允许拖动
                    SetColliderEnabled(m_SphereColl[0], true);

                    // 进行再次动画
                    if (m_DragAnim != null)
                    {
                        m_DragAnim.Restart();
                    }
                    if (m_OpenAnim != null)
                    {
                        m_OpenAnim.Restart();
                    }
                });
            }


        }

        // 把自己操作和分子都存起来
        protected override void OnStart()
        {
            // m_Drag is looked up by the child name "drag" and can be null, which the later checks
            // in this class allow for.
            m_Drag = GetChild("drag");
            _PlacePRS = new LegacyRecordPRS(LegacySceneMgr.Instance.Plane);

            if (m_Drag != null)
            {
                m_DragPRS = new LegacyRecordPRS(m_Drag);
            }
            if (fly != null)
            {
                _FlyPRS = new LegacyRecordPRS(fly);
                // The rigidbody is only looked up when fly is assigned, so without fly both the
                // lift and the throw stay inactive.
                _Rig = fly.GetComponentEx<Rigidbody>(true);
            }

            // The drag stays hidden until ShowStruRight step 2 or an init with Progress 2 shows
            // it.
            SetObjActive(m_Drag, false);
        }

        /// <summary>
        /// Runs three jobs each frame: the height-triggered explosion, the lift of fly, and the
        /// snap check for the dragged part.
        /// </summary>
        private void Update()
        {
            // The height test runs before the lift, so once world y exceeds heightMax (default 5)
            // both flags clear, fly stops this same frame and the explosion plays once.
            if (_IsFlyH || _IsFlyHe)
            {
                if (fly != null)
                {
                    if (fly.position.y > heightMax)
                    {
                        _IsFlyH = false;
                        _IsFlyHe = false;

                        PlayAnim("explode");

                        // 烟雾特效
                        PlayOrStopParticle(effect);
                    }
                }
            }

            // 如果正在飞行 让他起飞
            if (_IsFlyH && fly != null)
            {
                // Moves along fly.up in world space at _FlySpeed units per second; at 0.2 a rise
                // of 5 units takes 25 seconds. When both flags are set, fly moves twice per frame
                // at double speed.
                fly.Translate(fly.up * _FlySpeed * Time.deltaTime, Space.World);
            }
            if (_IsFlyHe && fly != null)
            {
                fly.Translate(fly.up * _FlySpeed * Time.deltaTime, Space.World);
            }

            // 如果有拖拽的物体，那么进行距离判定
            if (m_IsDrag && m_Drag != null && m_Character != null && LegacyUnityTool.DistancePow(m_Drag.position, m_Character.position) <= m_DragCheckDistancePow)
            {
                // Clearing m_IsDrag here means this block runs once per drag and the early return
                // in EndDrag skips the drag-back tween.
                m_IsDrag = false;

                // The first drag item is initialised and the sphere collider turned off, so the
                // part cannot be grabbed again while it snaps.
                if (m_DragItems != null && m_DragItems[0] != null)
                {
                    m_DragItems[0].Init();
                }
                SetColliderEnabled(m_SphereColl[0], false);

                // 吸附动画
                if (LegacyUnityTool.DistancePow(m_Drag.position, m_Pos1.position) > LegacyUnityTool.DistancePow(m_Drag.position, m_Pos2.position))
                {
                    // Snaps to whichever anchor is nearer, with ties going to m_Pos1. First an
                    // OutSine tween stops m_DragPauseFactor units short of m_Pos2 along the line
                    // from m_Pos2 toward the drag, then an InBack tween finishes at m_Pos2.
                    m_Drag.DOMove(m_Pos2.position + (m_Drag.position - m_Pos2.position).normalized * m_DragPauseFactor, m_DragMoveDuration1).SetEase(Ease.OutSine).OnComplete(() =>
                    {
                        // After this tween the drag is made a child of m_Character, so it moves
                        // with the character during the centring tween that follows.
                        m_Drag.DOMove(m_Pos2.position, m_DragMoveDuration2).SetEase(Ease.InBack).OnComplete(() =>
                        {
                            // 父物体都改变
                            m_Drag.parent = m_Character;

                            SetObjActive(m_DianZi, false);
                            SetObjActive(m_DianZiD, false);

                            // 特效位置设置
                            if (m_Effect)
                            {
                                m_Effect.transform.position = m_EffectPos2.position;
                                m_Effect.Play();
                            }

                            // After m_DragMoveCenterDelay the character slides to m_MovePos2. Only
                            // when that ends is m_IsFenZi set and gestures re-enabled, so an init
                            // with Progress 2 treats the snap as complete.
                            m_Character.DOLocalMove(m_MovePos2, m_DragMoveCenterDuration).SetDelay(m_DragMoveCenterDelay).OnComplete(() =>
                            {
                                m_IsFenZi = true;

                                // 可以操作缩放和旋转
                                SetPinchActive(true);
                                SetSwipeActive(true);

                                // 进行动画
                                if (m_OpenAnim != null)
                                {
                                    m_OpenAnim.Restart();
                                }

                                SwitchTagSeq(1);
                            });
                        });
                    });
                }
                else
                {
                    // Mirror of the m_Pos2 branch, using m_Pos1, m_EffectPos1 and m_MovePos1.
                    m_Drag.DOMove(m_Pos1.position + (m_Drag.position - m_Pos1.position).normalized * m_DragPauseFactor, m_DragMoveDuration1).SetEase(Ease.OutSine).OnComplete(() =>
                    {
                        m_Drag.DOMove(m_Pos1.position, m_DragMoveDuration2).SetEase(Ease.InBack).OnComplete(() =>
                        {
                            // 父物体都改变
                            m_Drag.parent = m_Character;

                            SetObjActive(m_DianZi, false);
                            SetObjActive(m_DianZiD, false);

                            // 特效位置设置
                            if (m_Effect)
                            {
                                m_Effect.transform.position = m_EffectPos1.position;
                                m_Effect.Play();
                            }

                            // As in the other branch, the flag and gestures change only after the
                            // character reaches m_MovePos1.
                            m_Character.DOLocalMove(m_MovePos1, m_DragMoveCenterDuration).SetDelay(m_DragMoveCenterDelay).OnComplete(() =>
                            {
                                m_IsFenZi = true;

                                // 可以操作缩放和旋转
                                SetPinchActive(true);
                                SetSwipeActive(true);

                                // 进行动画
                                if (m_OpenAnim != null)
                                {
                                    m_OpenAnim.Restart();
                                }

                                SwitchTagSeq(1);
                            });
                        });
                    });
                }
            }
        }
    }
}
