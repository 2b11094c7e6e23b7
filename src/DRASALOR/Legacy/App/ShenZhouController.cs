/*
 * Runs a spacecraft launch sequence in two parts: an opening spin, then Launching(step) for steps
 * 0 to 9. Each step starts DOTween tweens, clips on the back Animation and effect audio, and ends
 * by calling SendShowBtnMsg with the next step. With auto-play off, a finished step only sends
 * message 3003 and waits for an outside Launching call. With auto-play on, the next step is
 * reported as message 3004 and runs at once. OnStart caches child transforms and their starting
 * poses, which ResetCharacter later restores, and the Alpha property writes each change to the
 * earth's shared material.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace DRASALOR.Legacy.App
{
    public class ShenZhouController : SpaceExploreCharacterBase
    {
        #region 字段
        /// <summary>
        /// 渐变值最大值
        /// </summary>
        [Space(10f)]
        [Tooltip("渐变最大值")]
        public float alphaMax = 255f;
        /// <summary>
        /// 渐变值最小值
        /// </summary>
        [Tooltip("渐变最小值")]
        public float alphaMin;
        /// <summary>
        /// 开场动画等待时间
        /// </summary>
        [Tooltip("开场动画等待时间")]
        public float openAnimWaitTime = 3f;
        /// <summary>
        /// 开场动画旋转速度
        /// </summary>
        [Tooltip("开场动画旋转速度")]
        public float rotateSpeed = 60f;
        /// <summary>
        /// 地球旋转速度
        /// </summary>
        [Tooltip("地球旋转速度")] public float earthRotateSpeed = 15f;
        /// <summary>
        /// 地球缩放延时
        /// </summary>
        [Tooltip("地球缩放延时")]
        public float earthScaleDuartion = 0.5f;
        /// <summary>
        /// 角色移动延时
        /// </summary>
        [Tooltip("角色移动延时")]
        public float moveOrRotateDuration = 1f;
        /// <summary>
        /// 减速时长
        /// </summary>
        public float slowDownDuration = 1.5f;
        /// <summary>
        /// 发射第一阶段时长
        /// </summary>
        public float adjustDuration1 = 3.5f;
        /// <summary>
        /// 发射第二阶段时长
        /// </summary>
        public float adjustDuration2 = 2.5f;
        /// <summary>
        /// 发射第三阶段时长
        /// </summary>
        public float adjustDuration3 = 2.5f;
        /// <summary>
        /// 发射第四阶段时长
        /// </summary>
        public float adjustDuration4 = 3.5f;
        /// <summary>
        /// 发射第五阶段时长
        /// </summary>
        public float adjustDuration5 = 4.5f;
        /// <summary>
        /// 发射第六阶段时长
        /// </summary>
        public float adjustDuration6 = 2.5f;
        /// <summary>
        /// 地球缩放倍数
        /// </summary>
        public float earthScale1 = 0.13f;
        /// <summary>
        /// 地球缩小倍数
        /// </summary>
        public float earthScale2 = 0.15f;
        /// <summary>
        /// 地球缩小倍数
        /// </summary>
        public float earthScale3 = 0.17f;
        /// <summary>
        /// 地球缩小倍数
        /// </summary>
        public float earthScale4 = 0.51f;
        /// <summary>
        /// 地球缩小倍数
        /// </summary>
        public float earthScale5 = 0.52f;
        /// <summary>
        /// 地球缩小倍数
        /// </summary>
        public float earthScale6 = 0.53f;
        /// <summary>
        /// 烟雾
        /// </summary>
        public GameObject smoke;
        /// <summary>
        /// 尾焰
        /// </summary>
        public GameObject fire1;
        /// <summary>
        /// 尾气
        /// </summary>
        public GameObject fire2;
        /// <summary>
        /// 焰火
        /// </summary>
        public GameObject middleFire;
        /// <summary>
        /// 轨道舱
        /// </summary>
        public GameObject guidaocang;
        /// <summary>
        /// 推进舱
        /// </summary>
        public GameObject tuijincang;
        /// <summary>
        /// 降落伞
        /// </summary>
        public GameObject jiangluoshang;

        #endregion

        #region Local Varable

        /// <summary>
        /// 是否自动播放
        /// </summary>
        private bool _IsAutoPlay;

        /// <summary>
        /// 是否进行开场动画旋转
        /// </summary>
        private bool _IsRotateSate;

        /// <summary>
        /// 是否旋转地球
        /// </summary>
        private bool _IsRotateEarth;

        /// <summary>
        /// 渐变值
        /// </summary>
        private float _Alpha;

        /// <summary>
        /// 后面过场动画组件
        /// </summary>
        private Animation _BackAnim;

        /// <summary>
        /// 地球
        /// </summary>
        private Transform _Earth;

        /// <summary>
        /// 地球
        /// </summary>
        private Transform _DiQiu;

        #region 选择

        /// <summary>
        /// UI根节点
        /// </summary>
        private Transform _Plane;

        /// <summary>
        /// 渐变护盾盘
        /// </summary>
        private Transform _Replace;

        /// <summary>
        /// 护盾盘初始化位置信息
        /// </summary>
        private LegacyRecordPRS _ReplacePRS;

        /// <summary>
        /// 地球初始化位置信息
        /// </summary>
        private LegacyRecordPRS _EarthPRS;

        /// <summary>
        /// 地球材质组件
        /// </summary>
        private MeshRenderer _Mesh;
        /// <summary>
        /// Local position the UI root moves to when the fade in step 6 finishes; ResetCharacter
        /// puts it back at zero.
        /// </summary>
        private Vector3 planePos;
        /// <summary>
        /// Local Euler angles that _Replace turns to in step 3, over slowDownDuration.
        /// </summary>
        private Vector3 slowDownAngle;
        /// <summary>
        /// adjust1 to adjust3 are local Euler angles for _Replace in steps 1, 4 and 6, and adjust4
        /// to adjust6 are local positions it moves to in steps 6, 7 and 8; each adjustN is tweened
        /// over adjustDurationN.
        /// </summary>
        private Vector3 adjust1, adjust2, adjust3, adjust4, adjust5, adjust6;
        /// <summary>
        /// _DiQiu's local scale, captured in OnStart before any tween, so ResetCharacter can undo
        /// the earthScale4 to earthScale6 tweens.
        /// </summary>
        private Vector3 _DiqiuScale;

        #endregion
        #endregion

        /// <summary>
        /// These poses are private and unserialized, so they keep the values set here and can't be
        /// edited in the Inspector.
        /// </summary>
        public ShenZhouController()
        {
            planePos = new Vector3(0f, -0.4f, 0f);
            slowDownAngle = new Vector3(10f, -34f, 0f);
            adjust1 = new Vector3(14f, -34f, 0f);
            adjust2 = new Vector3(14f, -34f, -26f);
            adjust3 = new Vector3(0f, -34f, 0f);
            adjust4 = new Vector3(0f, 0.05f, 0f);
            adjust5 = new Vector3(0f, -0.3f, 0.2f);
            adjust6 = new Vector3(0f, -0.4f, 0.4f);
        }

        #region 属性

        /// <summary>
        /// 升降值
        /// </summary>
        /// <value>The alpha.</value>
        public float Alpha
        {
            set
            {
                _Alpha = value;
                // The value goes straight to _Mesh's shared material, which is how the DOTween.To
                // in step 6 fades the earth; a shared material change reaches every renderer that
                // uses it.
                SetSharedMaterialColor(_Mesh, _Alpha);
            }
            get
            {
                return _Alpha;
            }
        }
        #endregion

        #region 角色重置
        /// <summary>
        /// Returns the scene to its pre-launch state: flags off, earth at alphaMax, recorded poses
        /// and _DiQiu's scale restored, effects hidden.
        /// </summary>
        protected override void ResetCharacter()
        {
            _IsAutoPlay = false;
            _IsRotateEarth = false;
            _IsRotateSate = false;
            Alpha = alphaMax;
            // m_IsFirstPlay is cleared in step 2, the first step that plays a clip on _BackAnim,
            // so the clips are only rewound after a run got that far; setting the flag again makes
            // a second reset skip this.
            if (!m_IsFirstPlay)
            {
                m_IsFirstPlay = true;

                ResetAllAnim(_BackAnim);
            }

            // Null only when OnStart found no replace child, as with _EarthPRS below.
            if (_ReplacePRS != null)
            {
                _ReplacePRS.ResetPRS();
            }

            if (_EarthPRS != null)
            {
                _EarthPRS.ResetPRS();
            }
            //角色缩放
            SetScale(_DiQiu, _DiqiuScale);
            //UI信息显示
            SetLocalPos(_Plane, Vector3.zero);

            // Hides any effect a step left on and shows guidaocang, tuijincang and jiangluoshang
            // again, which steps 2, 5 and 8 hide.
            SetObjActive(smoke, false);
            SetObjActive(fire1, false);
            SetObjActive(fire2, false);
            SetObjActive(middleFire, false);
            SetObjActive(jiangluoshang, true);
            SetObjActive(tuijincang, true);
            SetObjActive(guidaocang, true);
            SetObjActive(_Earth, false);
            SetObjActive(_Replace, false);
            SetObjActive(_Plane, true);

            InitPanel(LegacyUIPanelName.AnimPanel);
        }
        #endregion

        #region 动画相关
        protected override void OpenAnim()
        {
            // Update spins the whole object while this is true; OpenAnimFinish clears it after
            // openAnimWaitTime seconds, and message 3002 is sent false now and true then.
            _IsRotateSate = true;
            SendBoolMsg(3002, false);
            ResetAnim("normal");
            PlayAnim("normal", 1, PlayMode.StopSameLayer);

            // Started by name, so this string must keep matching the coroutine's method name; a
            // rename still compiles but fails only at runtime.
            StartCoroutine("OpenAnimFinish");

            base.OpenAnim();
        }
        private IEnumerator OpenAnimFinish()
        {
            yield return new WaitForSeconds(openAnimWaitTime);

            _IsRotateSate = false;
            SendBoolMsg(3002, true);
        }
        /// <summary>
        /// 第一次播放
        /// </summary>
        protected override void ClickFeature()
        {
            Launching(0);
        }
        /// <summary>
        /// 发射阶段
        /// </summary>
        protected override void Launching(int step)
        {
            // Every step ends in a callback that calls SendShowBtnMsg with the next number, so
            // steps run in order 0 to 8; step 9 turns auto-play on and restarts at 0.
            switch (step)
            {
                case 0:
                    //界面信息
                    SetSwipeActive(false);
                    SetPinchActive(false);

                    SetObjActive(_Plane, false);

                    // Both the character and _Replace go back to their recorded poses before the
                    // character is tweened onto _Replace's pose.
                    if (m_CharacterPRS != null)
                    {
                        m_CharacterPRS.ResetPRS();
                    }
                    if (_ReplacePRS != null)
                    {
                        _ReplacePRS.ResetPRS();
                    }

                    ResetCharacterPRS();
                    //拼接飞船与宇航员
                    if (m_Character && _Replace)
                    {
                        // Rotation and move share moveOrRotateDuration, so when the move completes
                        // the character sits on _Replace's pose and is swapped for it before step
                        // 1 is requested.
                        m_Character.DOLocalRotate(_Replace.localEulerAngles, moveOrRotateDuration);
                        m_Character.DOLocalMove(_Replace.localPosition, moveOrRotateDuration).OnComplete(() =>
                        {
                            SetObjActive(_Replace, true);
                            SetObjActive(m_Character, false);
                            SendShowBtnMsg(1);
                        });
                    }
                    //过渡显示地球
                    SetObjActive(_Earth, true);
                    // Starting at zero scale makes the earth grow to its recorded scale; it only
                    // starts spinning once that grow completes.
                    SetScale(_Earth, Vector3.zero);
                    if (_Earth && _EarthPRS != null)
                    {
                        _Earth.DOScale(_EarthPRS.Scale, earthScaleDuartion).OnComplete(() =>
                        {
                            _IsRotateEarth = true;
                        });
                    }
                    break;
                case 1:
                    // Passes 1 during auto-play and 0.2 otherwise; every PlayEffectMusic2 call in
                    // the steps below uses the same choice.
                    PlayEffectMusic2(LegacyAudioClipName.起飞, _IsAutoPlay ? 1f : 0.2f);
                    SetObjActive(fire1, true);

                    if (_Earth)
                    {
                        // DOScale with a float scales all three axes uniformly; Ease.OutBack
                        // overshoots a little before settling.
                        _Earth.DOScale(earthScale1, adjustDuration1).SetEase(Ease.OutBack);
                    }

                    if (_Replace)
                    {
                        _Replace.DOLocalRotate(adjust1, adjustDuration1).OnComplete(() =>
                       {
                           StopEffectMusic2();
                           SetObjActive(fire1, false);
                           SendShowBtnMsg(2);
                       });
                    }
                    break;
                case 2:
                    // Marks that _BackAnim is about to play, so a later ResetCharacter rewinds its
                    // clips.
                    m_IsFirstPlay = false;
                    PlayEffectMusic2(LegacyAudioClipName.过场1, _IsAutoPlay ? 1f : 0.2f);

                    if (_Earth)
                    {
                        // The duration is the step1 clip length, so the shrink ends together with
                        // the clip that GuiDaoCang plays and waits for.
                        _Earth.DOScale(earthScale2, GetAnimLength(_BackAnim, "step1")).SetEase(Ease.OutBack);
                    }
                    // Also started by name; GuiDaoCang requests step 3 when the clip is done.
                    StartCoroutine("GuiDaoCang");
                    break;
                case 3:
                    SetObjActive(middleFire, true);
                    PlayEffectMusic2(LegacyAudioClipName.推入轨道舱, _IsAutoPlay ? 1f : 0.2f);
                    if (_Replace)
                    {
                        _Replace.DOLocalRotate(slowDownAngle, slowDownDuration).OnComplete(() =>
                            {
                                StopEffectMusic2();
                                SetObjActive(middleFire, false);
                                SendShowBtnMsg(4);
                            });
                    }
                    if (_Earth)
                    {
                        _Earth.DOScale(earthScale3, slowDownDuration).SetEase(Ease.OutBack);
                    }
                    break;
                case 4:
                    PlayEffectMusic2(LegacyAudioClipName.调姿动作开始, _IsAutoPlay ? 1f : 0.2f);
                    if (_Replace)
                    {
                        _Replace.DOLocalRotate(adjust2, adjustDuration2).OnComplete(() =>
                        {
                            StopEffectMusic2();
                            SendShowBtnMsg(5);

                        });
                    }
                    // From step 4 on, the scale tweens act on _DiQiu instead of _Earth.
                    if (_DiQiu)
                    {
                        _DiQiu.DOScale(earthScale4, adjustDuration2).SetEase(Ease.OutBack);
                    }
                    break;
                case 5:
                    PlayEffectMusic2(LegacyAudioClipName.过场1, _IsAutoPlay ? 1f : 0.2f);
                    if (_DiQiu)
                    {
                        _DiQiu.DOScale(earthScale5, GetAnimLength(_BackAnim, "step2")).SetEase(Ease.OutBack);
                    }
                    StartCoroutine("TuiJinCang");
                    break;
                case 6:
                    PlayAnim(_BackAnim, "step3", 1f, PlayMode.StopSameLayer);
                    if (_DiQiu)
                    {
                        _DiQiu.DOScale(earthScale6, adjustDuration3).SetEase(Ease.OutBack);
                    }
                    // Fades Alpha from its current value to alphaMin over adjustDuration3 through
                    // the property setter; at the end the earth stops spinning and is hidden, and
                    // the UI root returns at planePos.
                    DOTween.To(() => Alpha, (x => Alpha = x), alphaMin, adjustDuration3).OnComplete(() =>
                    {
                        _IsRotateEarth = false;
                        SetObjActive(_Earth, false);
                        SetObjActive(_Plane, true);
                        SetLocalPos(_Plane, planePos);
                    });


                    if (_Replace)
                    {
                        // The rotation runs alongside the fade, and the move to adjust4 starts
                        // only after it, so step 7 is requested adjustDuration3 + adjustDuration4
                        // seconds in, 2.5 + 3.5 = 6 with the defaults.
                        _Replace.DOLocalRotate(adjust3, adjustDuration3).OnComplete(() =>
                          {
                              PlayEffectMusic2(LegacyAudioClipName.惯性分离, _IsAutoPlay ? 1f : 0.2f);
                              SetObjActive(fire2, true);
                              _Replace.DOLocalMove(adjust4, adjustDuration4).OnComplete(() =>
                             {
                                 SetObjActive(fire2, false);
                                 StopEffectMusic2();
                                 SendShowBtnMsg(7);
                             });
                          });
                    }
                    break;
                case 7:
                    PlayEffectMusic2(LegacyAudioClipName.滑行, _IsAutoPlay ? 1f : 0.2f);
                    PlayAnim(_BackAnim, "step4", 1f, PlayMode.StopSameLayer);
                    if (_Replace)
                    {
                        _Replace.DOLocalMove(adjust5, adjustDuration5).OnComplete(() =>
                         {
                             StopEffectMusic2();
                             SendShowBtnMsg(8);
                         });
                    }
                    break;
                case 8:
                    SetObjActive(jiangluoshang, false);
                    SetObjActive(smoke, true);
                    PlayEffectMusic2(LegacyAudioClipName.放回舱口, _IsAutoPlay ? 1f : 0.2f);
                    if (_Replace)
                    {
                        _Replace.DOLocalMove(adjust6, adjustDuration6).OnComplete(() =>
                         {
                             StopEffectMusic2();
                             SetObjActive(smoke, false);
                             // Last step: during auto-play it reports 9 through 3004 but doesn't
                             // call Launching(9) itself; 3003 is sent in both modes.
                             if (_IsAutoPlay)
                             {
                                 SendIntMsg(3004, 9);
                             }
                             SendMsg(3003);
                         });
                    }
                    break;
                case 9:
                    // Restores the character, turns auto-play on and runs step 0 at once, after
                    // which each step chains to the next by itself.
                    InitCharacter();
                    _IsAutoPlay = true;
                    StopEffectMusic1();
                    SendIntMsg(3004, 0);
                    Launching(0);
                    break;
            }
        }

        /// <summary>
        /// Plays step1 on _BackAnim, waits the clip's length, then hides guidaocang and requests
        /// step 3.
        /// </summary>
        private IEnumerator GuiDaoCang()
        {
            PlayAnim(_BackAnim, "step1", 1f, PlayMode.StopSameLayer);
            yield return new WaitForSeconds(GetAnimLength(_BackAnim, "step1"));
            StopEffectMusic2();
            SetObjActive(guidaocang, false);
            SendShowBtnMsg(3);
        }
        /// <summary>
        /// Same pattern with the step2 clip: hides tuijincang when it ends and requests step 6.
        /// </summary>
        private IEnumerator TuiJinCang()
        {
            PlayAnim(_BackAnim, "step2", 1f, PlayMode.StopSameLayer);
            yield return new WaitForSeconds(GetAnimLength(_BackAnim, "step2"));
            StopEffectMusic2();
            SetObjActive(tuijincang, false);
            SendShowBtnMsg(6);
        }

        /// <summary>
        /// 发送按钮显示信息
        /// </summary>
        private void SendShowBtnMsg(int step)
        {
            // In auto-play the next step is reported as 3004 and run synchronously inside the
            // calling tween or coroutine callback; otherwise only 3003 is sent and the sequence
            // waits for an outside Launching call.
            if (_IsAutoPlay)
            {
                SendIntMsg(3004, step);
                Launching(step);
            }
            else
            {
                SendMsg(3003);
            }
        }
        #endregion

        #region MonoBehaviour Action
        /// <summary>
        /// Caches children by name and records their starting poses and _DiQiu's scale before
        /// anything moves them; ResetCharacter and step 0 rely on these, and _Plane is taken only
        /// if the scene manager singleton exists.
        /// </summary>
        protected override void OnStart()
        {
            _Replace = GetChild("replace");
            _Earth = GetChild("earth");
            _DiQiu = GetChild("diqiu");
            if (LegacyManagerSingletonBase<LegacySceneMgr>.Instance)
            {
                _Plane = LegacyManagerSingletonBase<LegacySceneMgr>.Instance.Plane;
            }
            if (_DiQiu)
            {
                _DiqiuScale = _DiQiu.localScale;
            }
            if (_Earth)
            {
                _EarthPRS = new LegacyRecordPRS(_Earth);
                // The true argument includes inactive children, so the renderer is found even
                // though the earth is hidden further down.
                _Mesh = _Earth.GetComponentInChildren<MeshRenderer>(true);
            }
            if (_Replace)
            {
                _ReplacePRS = new LegacyRecordPRS(_Replace);
                _BackAnim = _Replace.GetComponentEx<Animation>(true);
            }

            // Goes through the property so the shared material starts at alphaMax.
            Alpha = alphaMax;

            SetObjActive(smoke, false);
            SetObjActive(fire1, false);
            SetObjActive(fire2, false);
            SetObjActive(middleFire, false);

            SetObjActive(_Earth, false);
            SetObjActive(_Replace, false);
        }

        private void Update()
        {
            if (_IsRotateSate)
            {
                // Scaled by Time.deltaTime so speed is per second: rotateSpeed 60 turns 60 degrees
                // a second, 1 degree a frame at 60 fps; the minus sign sets the direction.
                transform.Rotate(transform.up, -rotateSpeed * Time.deltaTime);
            }
            if (_IsRotateEarth)
            {
                // Only spins while _IsRotateEarth is set, from the end of the grow in step 0 to
                // the end of the fade in step 6.
                if (_DiQiu)
                {
                    _DiQiu.Rotate(_DiQiu.up, -earthRotateSpeed * Time.deltaTime);
                }
            }
        }
        #endregion
    }
}
