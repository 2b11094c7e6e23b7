/*
 * Drives an interactive step-by-step lab scene on top of CharacterCurrencyController. In app mode
 * the user must pick three items (_shuicaoBtn, _shaobeiBtn, _o2pingBtn) in any order. Picking
 * _mno2Btn, _h2o2Btn or _zhuangzhiBtn instead reopens the tip panel and blinks that item's
 * highlight. Once all three are picked, each later step is unlocked by an animation clip's end
 * callback, which reveals the next button or slider; each button or slider then plays or scrubs
 * the next clip, ending in the result panel. The bubble animation loops by restarting itself, and
 * timed intro callbacks switch the tag children of tagPanelObject.
 */
using System;
using DG.Tweening;
using HighlightPlus;
using NPinyin;
using DRASALOR;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace DRASALOR.App.Character
{
    public class DrainageGasCollectionDevice : CharacterCurrencyController
    {
        #region 高亮按钮
        [DRASALOR.Core.Foldout("水槽按钮", true)]
        public Button _shuicaoBtn;
        [DRASALOR.Core.Foldout("水槽高亮", true)]
        public HighlightEffect _shuicaoEffect;
        [DRASALOR.Core.Foldout("烧杯按钮", true)]
        public Button _shaobeiBtn;
        [DRASALOR.Core.Foldout("烧杯高亮", true)]
        public HighlightEffect _shaobeiEffect;
        [DRASALOR.Core.Foldout("氧气瓶按钮", true)]
        public Button _o2pingBtn;
        [DRASALOR.Core.Foldout("氧气瓶高亮", true)]
        public HighlightEffect _o2pingEffect;
        [DRASALOR.Core.Foldout("二氧化锰按钮", true)]
        public Button _mno2Btn;
        [DRASALOR.Core.Foldout("二氧化锰高亮", true)]
        public HighlightEffect _mno2Effect;
        [DRASALOR.Core.Foldout("h2o2按钮", true)]
        public Button _h2o2Btn;
        [DRASALOR.Core.Foldout("h2o2高亮", true)]
        public HighlightEffect _h2o2Effect;
        [DRASALOR.Core.Foldout("装置按钮", true)]
        public Button _zhuangzhiBtn;
        [DRASALOR.Core.Foldout("装置高亮", true)]
        public HighlightEffect _zhuangzhiEffect;
        #endregion
        [DRASALOR.Core.Foldout("tag 显示对象", true)]
        public GameObject tagPanelObject;
        [DRASALOR.Core.Foldout("烧杯倒水滑动条", true)]
        public ArcSlider _shaobeiSlider;
        [DRASALOR.Core.Foldout("盖玻璃盖滑动条", true)]
        public Slider _pinggaiSlider;
        [DRASALOR.Core.Foldout("集气瓶移动按钮", true)]
        public Button _o2pingyiBtn;
        [DRASALOR.Core.Foldout("装置移动按钮", true)]
        public Button _zhuangzhiyiBtn;
        [DRASALOR.Core.Foldout("倒h2o2滑动条", true)]
        public ArcSlider _h2o2Slider;
        [DRASALOR.Core.Foldout("集气瓶进入导管按钮", true)]
        public Button _o2pingShouJiBtn;
        [DRASALOR.Core.Foldout("集气瓶盖按钮", true)]
        public Button _o2pingGaiBtn;
        [DRASALOR.Core.Foldout("气泡动画对象", true)]
        public Animation qipaoAni;
        /// <summary>
        /// currentEffect and effectCount are shared between the three wrong-pick handlers and
        /// effectInvoke; each wrong pick resets both before starting a new blink.
        /// </summary>
        private HighlightEffect currentEffect;
        private int effectCount;
        protected override void OnStart()
        {
            base.OnStart();
            // The three correct picks only light their own highlight and hide their button;
            // doNextJudge decides when all three are done.
            _shuicaoBtn.onClick.AddListener(() =>
            {
                _shuicaoEffect.enabled = true;
                SetObjActive(_shuicaoBtn.gameObject, false);
                doNextJudge();
            });
            _shaobeiBtn.onClick.AddListener(() =>
            {
                _shaobeiEffect.enabled = true;
                SetObjActive(_shaobeiBtn.gameObject, false);
                doNextJudge();
            });
            _o2pingBtn.onClick.AddListener(() =>
            {
                _o2pingEffect.enabled = true;
                SetObjActive(_o2pingBtn.gameObject, false);
                doNextJudge();
            });
            // A wrong pick. The highlight enabled here is switched off again by
            // disableErrorHightEffect, so the blink starts from off. CancelInvoke comes before
            // InvokeRepeating so a blink from an earlier wrong pick stops first. The method is
            // invoked by name, so renaming effectInvoke would silently stop the blink.
            _mno2Btn.onClick.AddListener(() =>
            {
                _mno2Effect.enabled = true;
                SetObjActive(_mno2Btn.gameObject, false);
                effectCount = 0;
                CancelInvoke();
                disableErrorHightEffect();
                OpenUIView(DRASALOR.Core.UIPanelName.TipPanel, 0);
                currentEffect = _mno2Effect;
                InvokeRepeating("effectInvoke", 1, 1);
            });
            _h2o2Btn.onClick.AddListener(() =>
            {
                _h2o2Effect.enabled = true;
                SetObjActive(_h2o2Btn.gameObject, false);
                effectCount = 0;
                CancelInvoke();
                disableErrorHightEffect();
                OpenUIView(DRASALOR.Core.UIPanelName.TipPanel, 0);
                currentEffect = _h2o2Effect;
                InvokeRepeating("effectInvoke", 1, 1);
            });
            _zhuangzhiBtn.onClick.AddListener(() =>
            {
                _zhuangzhiEffect.enabled = true;
                SetObjActive(_zhuangzhiBtn.gameObject, false);
                effectCount = 0;
                CancelInvoke();
                disableErrorHightEffect();
                OpenUIView(DRASALOR.Core.UIPanelName.TipPanel, 0);
                currentEffect = _zhuangzhiEffect;
                InvokeRepeating("effectInvoke", 1, 1);
            });
            // Each of these four buttons hides itself and plays one clip; the matching end
            // callback below reveals the next control.
            _o2pingyiBtn.onClick.AddListener(() =>
            {
                SetObjActive(_o2pingyiBtn.gameObject, false);
                PlayAnim("caozuo5_yi", 0.5f, PlayMode.StopAll);
            });
            _zhuangzhiyiBtn.onClick.AddListener(() =>
            {
                SetObjActive(_zhuangzhiyiBtn.gameObject, false);
                PlayAnim("caozuo6", 0.5f, PlayMode.StopAll);
            });
            _o2pingShouJiBtn.onClick.AddListener(() =>
            {
                SetObjActive(_o2pingShouJiBtn.gameObject, false);
                SwitchAppTxt(6);
                PlayAnim("caozuo9", 0.5f, PlayMode.StopAll);
            });
            _o2pingGaiBtn.onClick.AddListener(() =>
            {
                SetObjActive(_o2pingGaiBtn.gameObject, false);
                PlayAnim("caozuo10", 0.5f, PlayMode.StopAll);
            });
            if (_shaobeiSlider)
            {
                _shaobeiSlider.onValueChanged.AddListener((value) =>
                {
                    // The clip is played with no fade, then positioned and sampled by hand so the
                    // pose follows the slider. The slider starts at 1 (set when caozuo1_out ends),
                    // so time = (1 - value) * length: value 1 shows the first frame, and 0.25
                    // shows three quarters of the clip.
                    Animation anim = PlayAnim("caozuo2_dao", 0, PlayMode.StopAll);
                    //将滑块的实际角度转换为动画的正确播放比例
                    float aniLength = GetAnimLength("caozuo2_dao");
                    SetAnimTime("caozuo2_dao", (1 - value) * aniLength);
                    anim.Sample();
                    // A value within 0.01 of 0 ends the pour step. It hides this slider and hands over to
                    // the cover slider, which is reset to 0 before its range is set.
                    if (value <= 0.01)
                    {
                        SetObjActive(_shaobeiSlider.gameObject.transform.parent.gameObject, false);
                        SetObjActive(_pinggaiSlider.gameObject.transform.parent.gameObject, true);
                        SwitchAppTxt(2);
                        _pinggaiSlider.value = 0;
                        _pinggaiSlider.maxValue = GetAnimLength("caozuo3_gai");

                    }
                });
            }
            if (_h2o2Slider)
            {
                _h2o2Slider.onValueChanged.AddListener((value) =>
                {
                    // Here the slider starts at 0 (set when caozuo6 ends) and time = value *
                    // length, so for a 2 s clip value 0.5 shows 1 s. Within 0.01 of 1, the bubble
                    // loop starts, the slider is hidden and caozuo8 plays; its end callback
                    // reveals _o2pingShouJiBtn.
                    Animation anim = PlayAnim("caozuo7_dao", 0, PlayMode.StopAll);
                    float aniLength = GetAnimLength("caozuo7_dao");
                    //将滑块的实际角度转换为动画的正确播放比例
                    SetAnimTime("caozuo7_dao", value * aniLength);
                    anim.Sample();
                    if ((1 - value) <= 0.01)
                    {
                        SetObjActive(qipaoAni.gameObject, true);
                        ResetAnim(qipaoAni, "qipao");
                        qipaoAni.Play("qipao");
                        SetObjActive(_h2o2Slider.gameObject.transform.parent.gameObject, false);
                        PlayAnim("caozuo8", 0.5f, PlayMode.StopAll);
                    }
                });
            }
            if (_pinggaiSlider)
            {
                _pinggaiSlider.onValueChanged.AddListener((value) =>
                {
                    Animation anim = PlayAnim("caozuo3_gai", 0, PlayMode.StopAll);
                    //将滑块的实际角度转换为动画的正确播放比例
                    float aniLength = GetAnimLength("caozuo3_gai");
                    // The slider value is used as a time directly, because maxValue was set to
                    // this clip's length when the pour step ended.
                    SetAnimTime("caozuo3_gai", value);
                    anim.Sample();
                    // Exact equality works because a Unity Slider clamps its value to maxValue, so
                    // dragging to the end lands on it.
                    if (value == _pinggaiSlider.maxValue)
                    {
                        SetObjActive(_pinggaiSlider.gameObject.transform.parent.gameObject, false);
                        PlayAnim("caozuo4", 0.5f, PlayMode.StopAll);
                    }
                });
            }
            // Callback times are fractions of each clip's length, so they keep their place if a
            // clip is retimed. For a 3.4 s yindao, showTag(0) fires at 3.4 * 50 / 170 = 1.0 s and
            // all tags hide at 2.8 s.
            float aniDaoLength = GetAnimLength("yindao");
            float aniyanshi3Length = GetAnimLength("yanshi3");
            m_Animation.AddClipCallback("yindao", aniDaoLength * 50 / 170, () =>
            {
                showTag(0);
            }).AddClipCallback("yindao", aniDaoLength * 140 / 170, () =>
            {
                showTag(-1);
            }).AddClipCallback("yanshi3", aniyanshi3Length * 70/270, () =>
            {
                showTag(-1);
                showTag(3);
            }).AddClipCallback("yanshi3", aniyanshi3Length * 160 / 270, () =>
            {
                showTag(-1);
            }).AddClipCallback("yanshi3", aniyanshi3Length * 170 / 270, () =>
            {
                SetObjActive(qipaoAni.gameObject, true);
                ResetAnim(qipaoAni, "qipao");
                qipaoAni.Play("qipao");
            }).AddClipStartCallback("yanshi4", () =>
            {
                SetObjActive(qipaoAni.gameObject, true);
                ResetAnim(qipaoAni, "qipao");
                qipaoAni.Play("qipao");
            }).AddClipEndCallback("yanshi4", () =>
            {
                // Clears all tags, then shows children 1 and 2 together; passing false keeps child
                // 1 visible when child 2 is shown.
                showTag(-1);
                showTag(1, false);
                showTag(2, false);
            }).AddClipEndCallback("caozuo1_out", () =>
            {
                // The pour slider starts at Progress 1, which the scrub handler above maps to the
                // start of caozuo2_dao.
                SetObjActive(_shaobeiSlider.gameObject.transform.parent.gameObject, true);
                _shaobeiSlider.Progress = 1;
                _shaobeiSlider.initAngle = 30;
            }).AddClipEndCallback("caozuo4", () =>
            {
                SwitchAppTxt(3);
                SetObjActive(_o2pingyiBtn.gameObject, true);
            }).AddClipEndCallback("caozuo5_yi", () =>
            {
                SetObjActive(_zhuangzhiyiBtn.gameObject, true);
            }).AddClipEndCallback("caozuo6", () =>
            {
                SwitchAppTxt(5);
                SetObjActive(_h2o2Slider.gameObject.transform.parent.gameObject, true);
                _h2o2Slider.Progress = 0;
                _h2o2Slider.initAngle = 30;
            }).AddClipEndCallback("caozuo8", () =>
            {
                SwitchAppTxt(4);
                SetObjActive(_o2pingShouJiBtn.gameObject, true);
            }).AddClipEndCallback("caozuo9", () =>
            {
                SetObjActive(_o2pingGaiBtn.gameObject, true);
            }).AddClipEndCallback("caozuo10",()=>
            {
                showResult();
            });
            // Loops qipao by restarting it at each end, but only while its object is active.
            // ClickApp deactivates and stops it, which ends the loop.
            qipaoAni.AddClipEndCallback("qipao", () =>
            {
                if (qipaoAni.gameObject.activeInHierarchy)
                {
                    ResetAnim(qipaoAni, "qipao");
                    qipaoAni.Play("qipao");
                }
            });
        }
        /// <summary>
        /// Runs after each correct pick and clears any wrong-pick highlight. It proceeds only once
        /// all three correct highlights are on, whatever the click order. It then stops any running
        /// blink, turns every highlight off, hides all six pick buttons and plays caozuo1_out,
        /// whose end callback opens the pour slider.
        /// </summary>
        private void doNextJudge()
        {
            disableErrorHightEffect();
            if (_shuicaoEffect.enabled && _o2pingEffect.enabled && _shaobeiEffect.enabled)
            {
                CancelInvoke();
                disableHightEffect();
                SetObjActive(_shuicaoBtn.gameObject, false);
                SetObjActive(_o2pingBtn.gameObject, false);
                SetObjActive(_h2o2Btn.gameObject, false);
                SetObjActive(_mno2Btn.gameObject, false);
                SetObjActive(_zhuangzhiBtn.gameObject, false);
                SetObjActive(_shaobeiBtn.gameObject, false);
                SwitchAppTxt(1);
                PlayAnim("caozuo1_out", 0.5f, PlayMode.StopAll);
            }
        }
        /// <summary>
        /// Called once a second after a wrong pick, starting from off. Tick 1 turns the highlight
        /// on, tick 2 turns it off, and tick 3 turns it on; it is then forced off and the repeat is
        /// cancelled. The result is one visible blink from 1 s to 2 s.
        /// </summary>
        private void effectInvoke()
        {
            effectCount++;
            currentEffect.enabled = !currentEffect.enabled;
            if (effectCount == 3)
            {
                currentEffect.enabled = false;
                CancelInvoke();
            }
        }
        private void showResult()
        {
            OpenUIView(DRASALOR.Core.UIPanelName.ShowPanel);
        }

        /// <summary>
        /// Closes the result panel, resets the text to step 0 and shows all six pick buttons again
        /// before ClickApp resets the scene.
        /// </summary>
        public void repeatApp()
        {
            CloseUIView(DRASALOR.Core.UIPanelName.ShowPanel);
            SwitchAppTxt(0);
            SetObjActive(_shuicaoBtn.gameObject,true);
            SetObjActive(_o2pingBtn.gameObject, true);
            SetObjActive(_h2o2Btn.gameObject, true);
            SetObjActive(_mno2Btn.gameObject, true);
            SetObjActive(_zhuangzhiBtn.gameObject, true);
            SetObjActive(_shaobeiBtn.gameObject, true);
            ClickApp();
        }
        /// <summary>
        /// Turns off only the three wrong-pick highlights, leaving correct picks lit.
        /// </summary>
        private void disableErrorHightEffect()
        {
            _mno2Effect.enabled = false;
            _h2o2Effect.enabled = false;
            _zhuangzhiEffect.enabled = false;
        }
        private void disableHightEffect()
        {
            _shuicaoEffect.enabled = false;
            _shaobeiEffect.enabled = false;
            _o2pingEffect.enabled = false;
            _mno2Effect.enabled = false;
            _h2o2Effect.enabled = false;
            _zhuangzhiEffect.enabled = false;
        }
        /// <summary>
        /// CancelInvoke stops a pending blink. The bubble object is hidden and stopped so its
        /// self-restarting loop ends, and the scene is reset to yanshi_init.
        /// </summary>
        protected override void ClickApp()
        {
            base.ClickApp();
            SetRigthButton(false);
            CancelInvoke();
            SetObjActive(qipaoAni.gameObject, false);
            qipaoAni.Stop();
            ResetAnim("yanshi_init");
            OpenUIView(DRASALOR.Core.UIPanelName.TipPanel ,0);
        }
        /// <summary>
        /// Poses the intro start and starts the bubbles; the qipao end callback keeps them looping
        /// while the object is active.
        /// </summary>
        protected override void OpenAnimEnd()
        {
            ResetAnim("yindao_init");
            qipaoAni.Play("qipao");
        }
        protected override void ClickConcept()
        {
            base.ClickConcept();
            // Stops any blink so effectInvoke cannot toggle a highlight after leaving app mode.
            CancelInvoke();
            SetRigthButton(true);
            disableHightEffect();
        }
        protected override void ClickIntroduce()
        {
            base.ClickIntroduce();
            CancelInvoke();
            SetRigthButton(true);
            ResetAnim("yindao_init");
            qipaoAni.Play("qipao");
            disableHightEffect();
        }
        /// <summary>
        /// The right button is enabled before the base call and disabled again only when the new
        /// state is App.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            SetRigthButton(true);
            base.ClickBtnRight(btnState, progress);
            if (btnState == BtnState.App)
            {
                SetRigthButton(false);
                ClickApp();
            }
        }
        /// <summary>
        /// Same pattern for the left button. Introduce and Concept are also handled here, so
        /// returning to them resets the scene and the highlights.
        /// </summary>
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            SetRigthButton(true);
            base.ClickBtnLeft(btnState, progress);

            if (btnState == BtnState.Introduce)
                ClickIntroduce();
            if (btnState == BtnState.Concept)
            {
                disableHightEffect();
            }
            if (btnState == BtnState.App)
            {
                SetRigthButton(false);
                ClickApp();
            }
        }
        /// <summary>
        /// Starts yindao when the Introduce0 audio progress is strictly between 11 and 12. Progress
        /// events arrive repeatedly in that window, so IsPlaying keeps the clip from restarting on
        /// each one.
        /// </summary>
        public void onUIAudioPlayProgressChange(string audioName, float value)
        {
            if (audioName == "Introduce0")
            {
                if (value > 11 && (value < 12))
                {
                    if (!IsPlaying("yindao"))
                        PlayAnim("yindao", 0.5f, PlayMode.StopAll);
                }
            }
        }
        /// <summary>
        /// 静置动画 定格在最后一帧 模拟已运行结束的状态
        /// </summary>
        private void setAnimationEnd(string aniName)
        {
            // Plays with no fade so that Sample applies the pose at once rather than blending.
            Animation anim = PlayAnim(aniName, 0, PlayMode.StopAll);
            SetAnimTime(aniName, -1);
            anim.Sample();
        }

        /// <summary>
        /// Shows the tagPanelObject child at index and, unless otherHide is false, hides the rest.
        /// An index outside the children, such as -1, matches none and so hides every tag.
        /// </summary>
        private void showTag(int index, bool otherHide=true)
        {
            if (!tagPanelObject.activeSelf)
                SetObjActive(tagPanelObject, true);
            for (int i = 0; i < tagPanelObject.transform.childCount; i++)
            {
                Transform tag = tagPanelObject.transform.GetChild(i);
                if (i == index)
                    SetObjActive(tag.gameObject, true);
                else if (otherHide)
                    SetObjActive(tag.gameObject, false);
            }
        }
    }
}
