/*
 * Drives a lesson scene on the character in three modes. Introduce shows feiji with its "fei"
 * clip. Concept steps through six pages (shi, tan, dong, gun, dan, then dan and gun together) as
 * the left and right buttons pass a progress value. App shows gun and dan, then opens the operate
 * panel. In App mode, float messages scrub the "normalgun" and "normaldan" clips through V1 and
 * V2. On release, a value either plays an arrow clip, whose end callback starts a 3-second
 * coroutine, or is tweened back, and both paths end in Show1 or Show2 on the cached panel. Every
 * mode entry calls InitCharacter first so nothing from an earlier step fires late.
 */
using DG.Tweening;
using DRASALOR.Core;
using System.Collections;
using UnityEngine;

namespace DRASALOR.App
{
    //机械能和内能的转化
    public class MechanicalEnergyAndTransController : PhysicsCharacterBase
    {
        [Foldout("对象", true)]
        public GameObject feiji;
        /// <summary>
        /// feijitu
        /// </summary>
        public GameObject feijiTu;
        /// <summary>
        /// shi
        /// </summary>
        public GameObject shi;
        /// <summary>
        /// shitu
        /// </summary>
        public GameObject shiTu;
        /// <summary>
        /// 探
        /// </summary>
        public GameObject tan;
        /// <summary>
        /// 探图
        /// </summary>
        public GameObject tanTu;
        /// <summary>
        /// 恫
        /// </summary>
        public GameObject dong;
        /// <summary>
        /// 恫图
        /// </summary>
        public GameObject dongTu;
        /// <summary>
        /// 滚
        /// </summary>
        public GameObject gun;
        /// <summary>
        /// 滚图
        /// </summary>
        public GameObject gunTu;
        /// <summary>
        /// 滚动画的滚图
        /// </summary>
        public GameObject gunTu2;
        /// <summary>
        /// 箭头大滚图
        /// </summary>
        public GameObject gunTuA;
        /// <summary>
        /// 弹
        /// </summary>
        public GameObject dan;
        /// <summary>
        /// 弹图
        /// </summary>
        public GameObject danTu;
        /// <summary>
        /// 弹动画的弹图
        /// </summary>
        public GameObject danTu2;
        /// <summary>
        /// 箭头大弹图
        /// </summary>
        public GameObject danTuA;
        /// <summary>
        /// 黑板
        /// </summary>
        public GameObject heiban;
        /// <summary>
        /// Backing value for V1; assigned only in the setter, so EvvetoIEvent's direct seek leaves
        /// it unchanged.
        /// </summary>
        float _V1;
        /// <summary>
        /// Each assignment replays "normalgun" and seeks it to the value as normalized time (0 is
        /// the first frame, 1 the last), so a tween driving V1 scrubs the clip.
        /// </summary>
        public float V1
        {
            get
            {
                return _V1;
            }
            set
            {
                _V1 = value;
                PlayAnim("normalgun", 0, PlayMode.StopSameLayer);
                SetAnimNormalizedTime("normalgun", _V1);
            }
        }

        float _V2;
        /// <summary>
        /// Same scrubbing for "normaldan"; 0.5 is its rest point, set by ClickApp and targeted by
        /// the _T2 tween.
        /// </summary>
        public float V2
        {
            get
            {
                return _V2;
            }
            set
            {
                _V2 = value;
                PlayAnim("normaldan", 0, PlayMode.StopSameLayer);
                SetAnimNormalizedTime("normaldan", _V2);
            }
        }

        /// <summary>
        /// Back button: in Concept, each progress case hides the page after it and shows page
        /// progress, replaying that page's clip and calling DOShowCharacter; Introduce restarts the
        /// introduction, and App has no case here.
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
                            SetObjActive(tan, false);
                            SetObjActive(tanTu, false);
                            SetObjActive(shi, true);
                            SetObjActive(shiTu, true);
                            PlayAnim("shi", 0.35f);
                            DOShowCharacter(1, 0.5f);
                            break;
                        case 1:
                            SetObjActive(dong, false);
                            SetObjActive(dongTu, false);
                            SetObjActive(tan, true);
                            SetObjActive(tanTu, true);
                            PlayAnim("tan", 0.35f);
                            DOShowCharacter(1, 0.5f);
                            break;
                        case 2:
                            SetObjActive(gun, false);
                            SetObjActive(gunTu, false);
                            SetObjActive(dong, true);
                            SetObjActive(dongTu, true);
                            PlayAnim("dong", 0.25f);
                            DOShowCharacter(1, 0.5f);
                            break;

                        case 3:
                            // Going back from the dan page also removes the blackboard, which only
                            // the dan page shows.
                            SetObjActive(heiban, false);
                            SetObjActive(dan, false);
                            SetObjActive(danTu, false);

                            SetObjActive(gun, true);
                            SetObjActive(gunTu, true);
                            PlayAnim("gun", 0.35f);
                            DOShowCharacter(1, 0.5f);
                            break;

                        case 4:
                            // The paired dan2 and gun2 clips are stopped before their objects are
                            // hidden, so they do not keep running on their separate layers.
                            StopAllAnim();

                            SetObjActive(gun, false);
                            SetObjActive(danTu2, false);
                            SetObjActive(gunTu2, false);

                            SetObjActive(heiban, true);
                            SetObjActive(dan, true);
                            SetObjActive(danTu, true);
                            PlayAnim("dan", 0.35f);
                            DOShowCharacter(1, 0.5f);
                            break;
                        case 5:
                            // Page 5 takes a full reset instead of hiding single objects, then
                            // shows dan and gun together with their second drawings.
                            InitCharacter();
                            SetObjActive(dan, true);
                            SetObjActive(gun, true);
                            SetObjActive(danTu2, true);
                            SetObjActive(gunTu2, true);

                            PlayAnim("dan2", 0.35f);
                            PlayAnim("gun2", 0.35f);
                            DOShowCharacter(1, 0.5f);
                            break;

                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Forward button: each Concept case hides the previous page and shows page progress, with
        /// case 0 leaving the introduction by hiding feiji; App hands over to ClickApp, and
        /// Introduce has no case, so it does nothing.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            SetObjActive(feiji, false);
                            SetObjActive(feijiTu, false);
                            SetObjActive(shi, true);
                            SetObjActive(shiTu, true);
                            PlayAnim("shi", 0.35f);
                            DOShowCharacter(1, 0.5f);
                            break;
                        case 1:
                            SetObjActive(shi, false);
                            SetObjActive(shiTu, false);
                            SetObjActive(tan, true);
                            SetObjActive(tanTu, true);
                            PlayAnim("tan", 0.35f);
                            DOShowCharacter(1, 0.5f);
                            break;
                        case 2:
                            SetObjActive(tan, false);
                            SetObjActive(tanTu, false);
                            SetObjActive(dong, true);
                            SetObjActive(dongTu, true);
                            PlayAnim("dong", 0.25f);
                            DOShowCharacter(1, 0.5f);
                            break;

                        case 3:
                            SetObjActive(dong, false);
                            SetObjActive(dongTu, false);
                            SetObjActive(gun, true);
                            SetObjActive(gunTu, true);
                            PlayAnim("gun", 0.35f);
                            DOShowCharacter(1, 0.5f);
                            break;

                        case 4:
                            StopAllAnim();
                            SetObjActive(gun, false);
                            SetObjActive(gunTu, false);

                            SetObjActive(heiban, true);
                            SetObjActive(dan, true);
                            SetObjActive(danTu, true);
                            PlayAnim("dan", 0.35f);
                            DOShowCharacter(1, 0.5f);
                            break;
                        case 5:

                            // The single dan clip is stopped before dan2 and gun2 start; danTu
                            // gives way to danTu2 while dan stays visible.
                            StopAllAnim();

                            SetObjActive(heiban, false);
                            SetObjActive(danTu, false);
                            SetObjActive(dan, true);
                            SetObjActive(gun, true);
                            SetObjActive(danTu2, true);
                            SetObjActive(gunTu2, true);
                            PlayAnim("dan2", 0.35f);
                            PlayAnim("gun2", 0.35f);

                            DOShowCharacter(1, 0.5f);
                            break;

                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// Return tweens started on release; kept so InitCharacter can kill them.
        /// </summary>
        Tweener _T1, _T2;
        /// <summary>
        /// Shared reset. Stopping coroutines first means a pending GunA or DanAB cannot call Show1
        /// or Show2 afterwards. Killing the tweens (DOTween's Kill does not fire OnComplete by
        /// default) keeps their callbacks from reaching the panel, and DOKill stops any tween still
        /// running on m_Character.
        /// </summary>
        public override void InitCharacter()
        {
            StopAllCoroutines();
            _T1?.Kill();
            _T2?.Kill();
            _T1 = null;
            _T2 = null;
            DOKill(m_Character);

            SetObjActive(feiji, false);
            SetObjActive(feijiTu, false);

            SetObjActive(shi, false);
            SetObjActive(shiTu, false);
            SetObjActive(tan, false);
            SetObjActive(tanTu, false);
            SetObjActive(dong, false);
            SetObjActive(dongTu, false);
            SetObjActive(gun, false);
            SetObjActive(gunTu, false);
            SetObjActive(gunTu2, false);
            SetObjActive(gunTuA, false);
            SetObjActive(dan, false);
            SetObjActive(danTu, false);
            SetObjActive(danTu2, false);
            SetObjActive(danTuA, false);
            SetObjActive(heiban, false);
            // Both panels close here, so App mode must reopen the operate panel itself, which
            // ClickApp does after the character is shown.
            CloseUIViews(UIPanelName.OperatePanel, UIPanelName.TipPanel);
            StopAllAnim();
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(feiji, true);
            SetObjActive(feijiTu, true);
            PlayAnim("fei", 0.35f);
            DOShowCharacter(1, 0.5f, false);

        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(shi, true);
            SetObjActive(shiTu, true);
            PlayAnim("shi", 0.35f);
            DOShowCharacter(1, 0.5f, false);

        }

        protected override void ClickApp()
        {
            InitCharacter();

            // Puts "normalgun" at its first frame and "normaldan" at its middle frame, the point
            // the bounce tween later returns to.
            V1 = 0;
            V2 = 0.5f;

            SetObjActive(gun, true);
            SetObjActive(dan, true);

            // The operate panel opens only when the show tween completes; if DOShowCharacter
            // returns null, the ?. skips OnComplete and the panel never opens.
            DOShowCharacter(1, 0.5f, false)?.OnComplete(() =>
                {
                    OpenUIView(UIPanelName.OperatePanel);

                }
            );



        }


        protected override void OpenAnimEnd()
        {
            PlayAnim("fei", 0.35f);
        }

        /// <summary>
        /// Live scrub of the rolling clip; it seeks "normalgun" straight from the message value, so
        /// V1 keeps its old value until the release handler sets it.
        /// </summary>
        protected override void EvvetoIEvent(MsgBase msg)
        {
            if (msg is MsgFloat mf)
            {
                PlayAnim("normalgun", 0, PlayMode.StopSameLayer);
                SetAnimNormalizedTime("normalgun", mf.Value);

            }
        }



        /// <summary>
        /// Release of the rolling control. At 0.95 or more, the arrow drawing gunTuA appears and
        /// "gunA" plays, and its end callback starts GunA; below that, the clip is sent back while
        /// the tip panel is open.
        /// </summary>
        protected override void EvvetoIIEvent(MsgBase msg)
        {
            if (msg is MsgFloat mf)
            {
                if (mf.Value >= 0.95f)
                {
                    SetObjActive(gunTuA, true);
                    PlayAnim("gunA");
                }
                else
                {
                    V1 = mf.Value;
                    OpenUIView(UIPanelName.TipPanel, 0);
                    // The duration is 2.5 × value, so V1 returns to 0 at a constant 0.4 per
                    // second: a release at 0.4 takes 1.0 s. On completion, Show1 resets the slider
                    // to 0 and shows Btn1 again.
                    _T1 = DOTween.To(() => V1, p => V1 = p, 0, 2.5f * mf.Value).
                        OnComplete(() =>
                        {
                            if (_OperatePanel)
                                _OperatePanel.Show1();

                        }
                        );
                }

            }
        }

        /// <summary>
        /// Live scrub of the bounce clip, the counterpart of EvvetoIEvent; it does not store the
        /// value in _V2 either.
        /// </summary>
        protected override void EvvetoIIIEvent(MsgBase msg)
        {
            if (msg is MsgFloat mf)
            {
                PlayAnim("normaldan", 0, PlayMode.StopSameLayer);
                // Drag of the arc slider, inverted the same way as V2 in EvvetoIVEvent.
                SetAnimNormalizedTime("normaldan", 1 - mf.Value);
            }
        }

        /// <summary>
        /// Release of the bounce control. Values at either end (0.9 or more, 0.1 or less) show
        /// danTuA and play "danA" or "danB", and both clips end in DanAB; anything in between is
        /// tweened back to the 0.5 rest point.
        /// </summary>
        protected override void EvvetoIVEvent(MsgBase msg)
        {
            if (msg is MsgFloat mf)
            {
                if (mf.Value >= 0.9f)
                {
                    SetObjActive(danTuA, true);
                    PlayAnim("danA", 0.5f);
                }
                else if (mf.Value <= 0.1f)
                {
                    SetObjActive(danTuA, true);
                    PlayAnim("danB", 0.5f);
                }
                else
                {
                    // The arc progress runs opposite to the clip, so it is inverted here and in
                    // EvvetoIIIEvent; both must change together.
                    V2 = 1 - mf.Value;
                    OpenUIView(UIPanelName.TipPanel, 0);
                    // The duration is 2.5 times the larger of value and 1 − value, not the
                    // distance to 0.5. A release at 0.3 sets V2 to 0.7 and takes 1.75 s; a release
                    // at 0.8 sets V2 to 0.2 and takes 2.0 s. Ease.OutBack overshoots 0.5 before
                    // settling, so the clip swings past its middle frame.
                    _T2 = DOTween.To(() => V2, p => V2 = p, 0.5f, 2.5f * (mf.Value > 0.5f ? mf.Value : 1 - mf.Value)).
                         SetEase(Ease.OutBack).OnComplete(() =>
                         {
                             if (_OperatePanel)
                                 _OperatePanel.Show2();

                         }
                         );
                }

            }
        }

        /// <summary>
        /// Fetched once in OnStart and possibly null; every use checks it with Unity's boolean test
        /// before calling Show1 or Show2.
        /// </summary>
        MechanicalEnergyAndTransOperatePanel _OperatePanel;
        protected override void OnStart()
        {
            _OperatePanel = GetUIViewT<MechanicalEnergyAndTransOperatePanel>(UIPanelName.OperatePanel);

            // The bounce clips share layer 1 and the rolling clips share layer 2, so "dan2" and
            // "gun2", or the two normal clips, can play together. A PlayMode.StopSameLayer call only
            // stops clips on the same layer.
            SetAnimLayer("dan2", 1);
            SetAnimLayer("gun2", 2);
            SetAnimLayer("normaldan", 1);
            SetAnimLayer("normalgun", 2);
            SetAnimLayer("danA", 1);
            SetAnimLayer("danB", 1);
            SetAnimLayer("gunA", 2);
            // The end callbacks start coroutines by name, so the strings must match GunA and
            // DanAB; both bounce arrow clips share DanAB.
            m_Animation
                .AddClipEndCallback("gunA", () =>
                {
                    StartCoroutine("GunA");
                }).AddClipEndCallback("danA", () =>
                {
                    StartCoroutine("DanAB");
                }).AddClipEndCallback("danB", () =>
                {
                    StartCoroutine("DanAB");
                });

            SetObjActive(shi, false);
            SetObjActive(shiTu, false);
            SetObjActive(tan, false);
            SetObjActive(tanTu, false);
            SetObjActive(dong, false);
            SetObjActive(dongTu, false);
            SetObjActive(gun, false);
            SetObjActive(gunTu, false);

            SetObjActive(gunTu2, false);
            SetObjActive(gunTuA, false);
            SetObjActive(dan, false);
            SetObjActive(danTu, false);

            SetObjActive(danTu2, false);
            SetObjActive(danTuA, false);
            SetObjActive(heiban, false);
        }

        /// <summary>
        /// Runs when "gunA" ends: the arrow stays for 3 seconds, then hides, and Show1 brings the
        /// slider button back. InitCharacter's StopAllCoroutines cancels it during the wait.
        /// </summary>
        IEnumerator GunA()
        {
            yield return new WaitForSeconds(3);
            SetObjActive(gunTuA, false);
            if (_OperatePanel)
                _OperatePanel.Show1();
        }

        /// <summary>
        /// The same 3-second hold for the danA or danB arrow, ending in Show2, which resets the arc
        /// slider and shows Btn2.
        /// </summary>
        IEnumerator DanAB()
        {
            yield return new WaitForSeconds(3);
            SetObjActive(danTuA, false);
            if (_OperatePanel)
                _OperatePanel.Show2();
        }
        protected override void Destroy()
        {
            RemoveAnimAllEvent();
        }
    }
}
