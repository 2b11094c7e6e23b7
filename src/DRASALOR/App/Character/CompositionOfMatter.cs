/*
 * Drives an interactive Unity scene built around three objects, o2Fenzi, shuiFenzi and tieFenzi,
 * sequencing Animation clips, DOTween transform tweens and UI visibility. In the App stage the
 * player picks o2, shui or tie. A clip for that choice reveals a second button, which tweens the
 * object forward and enlarges it, then starts a looping clip. The return button restores the
 * object and plays a closing clip. The flags isO2Ok, isShuiOk and isTieOk record which choices are
 * done, and the result panel opens once all three are true. Clip callbacks registered in OnStart
 * and audio progress calls drive the guide and concept stages, switching captions through showTag.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.App.Character
{
    public class CompositionOfMatter : CharacterCurrencyController
    {
        #region 氧气
        [Foldout("氧气按钮", true)]
        public Button _o2Btn;

        [Foldout("氧气分子", true)]
        public GameObject o2Fenzi;

        [Foldout("氧气分子放大倍数", true)]
        public int o2FenziScale = 10;
        /// <summary>
        /// Local position that _o2FenziBtn tweens o2Fenzi to over 2 seconds; shuiPosition and
        /// tiePosition play the same role for their objects.
        /// </summary>
        public Vector3 o2Position;

        #endregion

        #region 水
        [Foldout("水按钮", true)]
        public Button _shuiBtn;

        [Foldout("水分子", true)]
        public GameObject shuiFenzi;

        [Foldout("水分子放大倍数", true)]
        public int shuiFenziScale = 10;
        public Vector3 shuiPosition;
        #endregion

        #region 铁
        [Foldout("铁按钮", true)]
        public Button _tieBtn;

        [Foldout("铁分子", true)]
        public GameObject tieFenzi;

        [Foldout("铁分子放大倍数", true)]
        public int tieFenziScale = 10;
        public Vector3 tiePosition;
        #endregion

        [Foldout("氧气分子按钮", true)]
        public Button _o2FenziBtn;

        [Foldout("水分子按钮", true)]
        public Button _shuiFenziBtn;

        [Foldout("铁分子按钮", true)]
        public Button _tieFenziBtn;

        [Foldout("tag 显示对象", true)]
        public GameObject tagPanelObject;

        [Foldout("分子运动文字对象", true)]
        public Text fenziText;

        [Foldout("返回按钮", true)]
        public Button _returnBtn;

        [Foldout("主窗口", true)]
        public GameObject _mainPanle;

        /// <summary>
        /// Each flag is set true as soon as its first-level button is clicked and set again in the
        /// closing clip callbacks; ClickApp clears all three, and all three true opens the result
        /// panel.
        /// </summary>
        private bool isO2Ok;
        private bool isShuiOk;
        private bool isTieOk;
        /// <summary>
        /// Original local position of whichever object was enlarged last; this one field is shared
        /// by all three objects, so the return button restores only the most recently chosen one.
        /// </summary>
        private Vector3 localPosition;
        /// <summary>
        /// Scale and rotation of this component's own transform, captured on each enlarge and
        /// written back by the return button.
        /// </summary>
        private Vector3 localScale;
        private Quaternion localRotation;

        protected override void OnStart()
        {
            base.OnStart();

            // Any first-level choice hides all three buttons, so only one choice runs at a time;
            // the caozuo_*_1 end callbacks then reveal the matching second button.
            _o2Btn.onClick.AddListener(() =>
            {
                isO2Ok = true;
                SetObjActive(_o2Btn, false);
                SetObjActive(_shuiBtn, false);
                SetObjActive(_tieBtn, false);

                PlayAnim("caozuo_o2_1");
            });

            _shuiBtn.onClick.AddListener(() =>
            {
                isShuiOk = true;
                SetObjActive(_o2Btn, false);
                SetObjActive(_shuiBtn, false);
                SetObjActive(_tieBtn, false);

                PlayAnim("caozuo_shui_1");
            });

            _tieBtn.onClick.AddListener(() =>
            {
                isTieOk = true;
                SetObjActive(_o2Btn, false);
                SetObjActive(_shuiBtn, false);
                SetObjActive(_tieBtn, false);

                PlayAnim("caozuo_tie_1");
            });

            // Captures this component's transform and the object's starting position before
            // tweening, so the return button can restore both.
            _o2FenziBtn.onClick.AddListener(() =>
            {
                //隐藏菜单
                localScale = transform.localScale;
                localRotation = transform.localRotation;
                SetObjActive(_mainPanle, false);

                //氧气分子
                localPosition = o2Fenzi.transform.localPosition;
                // Move and scale run in parallel over 2 seconds; with o2FenziScale at 10 the
                // object ends at ten times unit scale, which the return button resets to (1,1,1).
                o2Fenzi.transform.DOLocalMove(o2Position, 2f);
                o2Fenzi.transform.DOScale(new Vector3(o2FenziScale, o2FenziScale, o2FenziScale), 2f);

                SetObjActive(_o2FenziBtn.gameObject, false);

                PlayAnim("caozuo_o2_2");
            });

            _tieFenziBtn.onClick.AddListener(() =>
            {
                ////隐藏菜单
                localScale = transform.localScale;
                localRotation = transform.localRotation;

                //tie分子
                localPosition = tieFenzi.transform.localPosition;
                SetObjActive(_mainPanle, false);
                tieFenzi.transform.DOLocalMove(tiePosition, 2f);
                tieFenzi.transform.DOScale(new Vector3(tieFenziScale, tieFenziScale, tieFenziScale), 2f);

                SetObjActive(_tieFenziBtn.gameObject, false);
                // Unlike the o2 and shui paths, which show the caption and return button from the
                // caozuo_*_2 end callback, this path shows them right away.
                SetObjActive(fenziText.gameObject, true);
                SetObjActive(_returnBtn.gameObject, true);
                fenziText.text = "铁分子";

                PlayAnim("caozuo_tie_2");
            });

            _shuiFenziBtn.onClick.AddListener(() =>
            {
                ////隐藏菜单
                localScale = transform.localScale;
                localRotation = transform.localRotation;

                //隐藏菜单// 隐藏菜单
                localPosition = shuiFenzi.transform.localPosition;
                shuiFenzi.transform.DOLocalMove(shuiPosition, 2f);
                shuiFenzi.transform.DOScale(new Vector3(shuiFenziScale, shuiFenziScale, shuiFenziScale), 2f);

                SetObjActive(_mainPanle, false);

                SetObjActive(_shuiFenziBtn.gameObject, false);

                PlayAnim("caozuo_shui_2");
            });

            _returnBtn.onClick.AddListener(() =>
            {
                SetObjActive(fenziText.gameObject, false);
                SetObjActive(_returnBtn.gameObject, false);

                // 显示菜单
                transform.localScale = localScale;
                // Restores the scale and rotation captured when the object was enlarged.
                transform.localRotation = localRotation;
                SetObjActive(_mainPanle, true);

                // Branches on the caption text set earlier: the two matched strings select o2 or
                // shui, and any other text, including the one set by _tieFenziBtn, falls through
                // to the tie branch.
                if (fenziText.text == "氧气分子")
                {
                    // A zero-duration tween snaps the object back to the saved position.
                    o2Fenzi.transform.DOLocalMove(localPosition, 0);
                    o2Fenzi.transform.localScale = new Vector3(1, 1, 1);

                    StopAnim("caozuo_o2_3");
                    PlayAnim("caozuo_o2_4");
                }
                else if (fenziText.text == "水分子")
                {
                    shuiFenzi.transform.DOLocalMove(localPosition, 0);
                    shuiFenzi.transform.localScale = new Vector3(1, 1, 1);

                    StopAnim("caozuo_shui_3");
                    PlayAnim("caozuo_shui_4");
                }
                else
                {
                    // DOKill stops tweens still running on tieFenzi, because return can already be
                    // pressed during the 2-second enlarge on this path.
                    tieFenzi.transform.DOKill();
                    tieFenzi.transform.DOLocalMove(localPosition, 0);
                    tieFenzi.transform.localScale = new Vector3(1, 1, 1);

                    // The tie loop is stopped, caozuo_tie_3 is put into a sampled state by
                    // setAnimationEnd, then played with -0.5f; its start callback completes the
                    // tie step.
                    StopAnim("caozuo_tie_2");
                    setAnimationEnd("caozuo_tie_3");
                    PlayAnim("caozuo_tie_3", -0.5f);
                }
            });

            #region 1.引导

            // Callbacks fire at fractions of the clip length expressed as frames out of 240; for a
            // 12-second clip, 20/240 fires at 1 s and 150/240 at 7.5 s.
            float yindao_clipLen = GetAnimLength("yindao");
            m_Animation
                .AddClipCallback("yindao", yindao_clipLen * 20 / 240, () =>
                {
                    showTag(1);
                })
                .AddClipCallback("yindao", yindao_clipLen * 75 / 240, () =>
                {
                    showTag(2);
                })
                .AddClipCallback("yindao", yindao_clipLen * 150 / 240, () =>
                {
                    // Speed 0 pauses yindao on the current caption; resureDNA resumes it at 0.5
                    // after 2 seconds unless a stage switch calls CancelInvoke first.
                    SetAnimSpeed("yindao", 0);
                    showTag(3);

                    Invoke(nameof(resureDNA), 2);
                })
                .AddClipCallback("yindao", yindao_clipLen * 180 / 240, () =>
                {
                    showTag(4);
                    SetAnimSpeed("yindao", 0);

                    Invoke(nameof(resureDNA), 2);
                })
                .AddClipCallback("yindao", yindao_clipLen * 200 / 240, () =>
                {
                    // Index -1 matches no child, so every caption is hidden.
                    showTag(-1);
                })
                .AddClipCallback("yindao", yindao_clipLen * 220 / 240, () =>
                {
                    // With otherHide false the three captions are added one by one and remain
                    // visible together.
                    showTag(5, false);
                    showTag(6, false);
                    showTag(7, false);
                });

            // Slows yanshi2 to 0.3 at frame 60 of 440 and raises it to 0.5 at frame 100;
            // caozuo_shui_1 below follows the same pattern over 120 frames.
            float yanshi2_clipLen = GetAnimLength("yanshi2");

            m_Animation
                .AddClipCallback("yanshi2", yanshi2_clipLen * 60 / 440, () =>
                {
                    SetAnimSpeed("yanshi2", 0.3f);
                })
                .AddClipCallback("yanshi2", yanshi2_clipLen * 100 / 440, () =>
                {
                    SetAnimSpeed("yanshi2", 0.5f);
                });

            float caozuo_shui_1_ClipLen = GetAnimLength("caozuo_shui_1");
            m_Animation
                .AddClipCallback("caozuo_shui_1", caozuo_shui_1_ClipLen * 40 / 120, () =>
                {
                    SetAnimSpeed("caozuo_shui_1", 0.3f);
                })
                .AddClipCallback("caozuo_shui_1", caozuo_shui_1_ClipLen * 80 / 120, () =>
                {
                    SetAnimSpeed("caozuo_shui_1", 0.5f);
                });

            // Each first clip ends by revealing the button that enlarges its object.
            m_Animation.AddClipEndCallback("caozuo_o2_1", () =>
            {
                SetObjActive(_o2FenziBtn, true);
            })
            .AddClipEndCallback("caozuo_shui_1", () =>
            {
                SetObjActive(_shuiFenziBtn, true);
            })
            .AddClipEndCallback("caozuo_tie_1", () =>
            {
                SetObjActive(_tieFenziBtn, true);
            })
            ;

            // When the o2 enlarge clip ends, the caption and return button appear and caozuo_o2_3
            // starts; its own end callback resets and replays it, looping until the return button
            // stops it.
            m_Animation.AddClipEndCallback("caozuo_o2_2", () =>
            {
                SetObjActive(fenziText.gameObject, true);
                SetObjActive(_returnBtn.gameObject, true);
                fenziText.text = "氧气分子";

                //循环动画
                PlayAnim("caozuo_o2_3");
            });

            m_Animation.AddClipEndCallback("caozuo_o2_3", () =>
            {
                ResetAnim("caozuo_o2_3");

                //循环动画
                PlayAnim("caozuo_o2_3");
            });

            // 操作界面氧气动画结束回调
            m_Animation.AddClipEndCallback("caozuo_o2_4", () =>
            {
                // The flag is set again, then the other first-level buttons reappear only for
                // choices not yet made; once all three are done, no button returns and the result
                // panel opens.
                isO2Ok = true;
                SetObjActive(_shuiBtn, !isShuiOk);
                SetObjActive(_tieBtn, !isTieOk);

                if (isO2Ok && isShuiOk && isTieOk)
                {
                    showResult();
                }
            });

            m_Animation.AddClipEndCallback("caozuo_shui_2", () =>
            {
                SetObjActive(fenziText.gameObject, true);
                SetObjActive(_returnBtn.gameObject, true);
                fenziText.text = "水分子";

                //循环动画
                PlayAnim("caozuo_shui_3");
            });

            m_Animation.AddClipEndCallback("caozuo_shui_3", () =>
            {
                ResetAnim("caozuo_shui_3");

                //循环动画
                PlayAnim("caozuo_shui_3");
            });

            m_Animation.AddClipEndCallback("caozuo_shui_4", () =>
            {
                isShuiOk = true;
                SetObjActive(_o2Btn, !isO2Ok);
                SetObjActive(_tieBtn, !isTieOk);

                if (isO2Ok && isShuiOk && isTieOk)
                {
                    showResult();
                }
            }
            );

            m_Animation.AddClipEndCallback("caozuo_tie_2", () =>
            {
                //循环动画
                ResetAnim("caozuo_tie_2");
                PlayAnim("caozuo_tie_2");
            });

            // Registered on the start rather than the end of caozuo_tie_3, so the tie step counts
            // as complete as soon as the closing clip begins.
            m_Animation.AddClipStartCallback("caozuo_tie_3", () =>
            {
                isTieOk = true;
                SetObjActive(_o2Btn, !isO2Ok);
                SetObjActive(_shuiBtn, !isShuiOk);
                if (isO2Ok && isShuiOk && isTieOk)
                {
                    showResult();
                }
            });

            #endregion
        }

        /// <summary>
        /// Invoked 2 seconds after yindao is paused at speed 0; resumes it at half speed.
        /// </summary>
        private void resureDNA()
        {
            SetAnimSpeed("yindao", 0.5f);
        }

        /// <summary>
        /// 切换字样
        /// </summary>
        private void showTag(int index, bool otherHide = true)
        {
            // Activates the caption panel if needed, then shows the child at index; other children
            // are hidden only when otherHide is true, and an index outside the child range shows
            // none.
            if (!tagPanelObject.activeSelf)
                SetObjActive(tagPanelObject, true);

            //显示同类型字样
            for (int i = 0; i < tagPanelObject.transform.childCount; i++)
            {
                var _child = tagPanelObject.transform.GetChild(i);

                if (i == index)
                    SetObjActive(_child.gameObject, true);
                else
                {
                    if (otherHide)
                        SetObjActive(_child.gameObject, false);
                }
            }
        }

        /// <summary>
        /// 步骤完成显示成功弹窗
        /// </summary>
        private void showResult()
        {
            //打开结果窗
            OpenUIView(UIPanelName.ShowPanel);
        }

        /// <summary>
        /// Restarts the App stage from the result panel: closes the panel, sets the app text to
        /// index 0, then runs ClickApp to clear the flags.
        /// </summary>
        public void repeatApp()
        {
            CloseUIView(UIPanelName.ShowPanel);
            SwitchAppTxt(0);
            ClickApp();
        }

        protected override void ClickApp()
        {
            base.ClickApp();
            SetRigthButton(false);
            // CancelInvoke drops any pending resureDNA, so a paused yindao is not resumed after
            // leaving the guide; the flags are cleared so the three choices start over.
            CancelInvoke();

            isO2Ok = false;
            isShuiOk = false;
            isTieOk = false;
            ResetAnim("yanshi1_init");
        }

        /// <summary>
        /// Shows the first caption when the opening animation finishes.
        /// </summary>
        protected override void OpenAnimEnd()
        {
            showTag(0);
        }

        /// <summary>
        /// Enters the concept stage: pending invokes are cancelled, the right button is shown, and
        /// yanshi1_init is reset before yanshi1_1 plays.
        /// </summary>
        protected override void ClickConcept()
        {
            base.ClickConcept();

            CancelInvoke();

            SetRigthButton(true);

            ResetAnim("yanshi1_init");
            PlayAnim("yanshi1_1");

        }

        protected override void ClickIntroduce()
        {
            base.ClickIntroduce();

            CancelInvoke();

            SetRigthButton(true);
            showTag(0);
        }

        /// <summary>
        /// The right button is enabled before base handling. In the App state it is hidden again
        /// and ClickApp restarts the stage, while Concept with progress 0 replays yanshi1_1;
        /// ClickBtnLeft mirrors this.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {

            SetRigthButton(true);
            base.ClickBtnRight(btnState, progress);

            if (btnState == BtnState.Concept && progress == 0)
            {
                PlayAnim("yanshi1_1");
            }

            if (btnState == BtnState.App)
            {
                SetRigthButton(false);
                ClickApp();
            }
        }
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {

            SetRigthButton(true);
            base.ClickBtnLeft(btnState, progress);

            if (btnState == BtnState.Concept && progress == 0)
            {
                PlayAnim("yanshi1_1");
            }

            if (btnState == BtnState.App)
            {
                SetRigthButton(false);
                ClickApp();
            }
        }

        /// <summary>
        /// Plays the clip with value 0, sets its time to -1 and samples it, so the resulting pose
        /// is applied at once rather than on the next frame.
        /// </summary>
        private void setAnimationEnd(string aniName)
        {
            var anim = PlayAnim(aniName, 0); // 必须把动画恢复到普通状态
            SetAnimTime(aniName, -1);
            anim.Sample();
        }

        /// <summary>
        /// Audio progress handler. For Introduce0, a value between 11 and 12 starts yindao, and the
        /// !IsPlaying guard keeps repeated calls in that window from restarting it.
        /// </summary>
        public void onUIAudioPlayProgressChange(string audioName, float value)
        {
            if (audioName == "Introduce0")
            {
                // 把播放动画放回调里
                if (value > 11f && value < 12f && !IsPlaying("yindao"))
                {
                    PlayAnim("yindao");
                    showTag(0);
                }
            }

            if (audioName == "Concept0")
            {
                //燃烧
                if (value > 13f && value < 14f && !IsPlaying("yanshi1_2"))
                {
                    // Same guard as above: yanshi1_2 starts once while the Concept0 value is
                    // between 13 and 14.
                    PlayAnim("yanshi1_2");
                }
            }
        }
    }
}
