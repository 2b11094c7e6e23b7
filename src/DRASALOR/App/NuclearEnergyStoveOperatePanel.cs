/*
 * Lets the user pick two of six toggles, and the pair, read from the toggles' GameObject names,
 * decides where the move transform flies. _Toggles keeps the picks in order. CallBack runs on each
 * toggle change: it snaps move back to the pose of xian, hides the four result UIs and calls Judge
 * once exactly two toggles are picked. Judge tweens move to the local pose of yuan, jin, di or tai
 * and reveals the matching UI, or shows tip 0 for any other pair. Btn1 separately opens and closes
 * its background.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DRASALOR.Core;

namespace DRASALOR.App
{
    public class NuclearEnergyStoveOperatePanel : PhysicsUIBase
    {
        [Foldout("OperatePanel", true)]
        public CToggle a;
        public CToggle b;
        public CToggle c;
        public CToggle d;
        public CToggle e;
        public CToggle f;

        /// <summary>
        /// Result UIs, one per target; Judge shows one when move lands.
        /// </summary>
        public GameObject taiUI;
        public GameObject diUI;
        public GameObject yuanUI;
        public GameObject jinUI;

        /// <summary>
        /// Targets whose local scale, rotation and position move is tweened to.
        /// </summary>
        public Transform tai;
        public Transform di;
        public Transform yuan;
        public Transform jin;

        /// <summary>
        /// move is the animated piece and xian gives its start pose; xian is scaled to zero while
        /// move is in flight.
        /// </summary>
        public Transform move;
        public Transform xian;

        /// <summary>
        /// pos is enabled only after the EF/FE move lands and is disabled by each reset.
        /// </summary>
        public PosFollow pos;
        public NuclearEnergyStoveController controller;

        /// <summary>
        /// Picked toggles in the order they were switched on; Judge reads the first two.
        /// </summary>
        List<CToggle> _Toggles = new List<CToggle>(2);
        /// <summary>
        /// Whether Btn1's background is open; each click flips it.
        /// </summary>
        private bool _Btn1Flag;
        private Button _Btn1;
        private Transform _Btn1Bg;

        /// <summary>
        /// Fades in from alpha 0 over m_OpenDuration and accepts raycasts only once the fade
        /// completes.
        /// </summary>
        public override void OpenPanel(params object[] objs)
        {
            SetActive(true);

            if (m_CanvasGroup)
            {
                m_CanvasGroup.DOKill(false);
                m_CanvasGroup.alpha = 0f;
                m_CanvasGroup.blocksRaycasts = false;
                m_CanvasGroup.DOFade(1f, m_OpenDuration).OnComplete(() =>
                {
                    m_CanvasGroup.blocksRaycasts = true;
                });
            }
        }

        /// <summary>
        /// Restores a fresh state. It stops move and background tweens, unticks every toggle
        /// through IsOn, disables pos, puts move back on xian's pose and hides it, and hides all
        /// result UIs. It also empties the picks and closes Btn1's background at scale zero with
        /// the flag false, so the next click opens it.
        /// </summary>
        public override void InitPanel(params object[] objs)
        {
            DOKill(move, false);
            DOKill(_Btn1Bg, false);
            if (a)
            {
                a.IsOn = false;
            }
            if (b)
            {
                b.IsOn = false;
            }
            if (c)
            {
                c.IsOn = false;
            }
            if (d)
            {
                d.IsOn = false;
            }
            if (e)
            {
                e.IsOn = false;
            }
            if (f)
            {
                f.IsOn = false;
            }

            SetMonoEnabled(pos, false);
            SetScale(xian, Vector3.one);
            SetScale(move, Vector3.one);
            SetLocalRotate(move, xian.localEulerAngles);
            SetLocalPos(move, xian.localPosition);
            SetObjActive(move, false);

            SetObjActive(taiUI, false);
            SetObjActive(diUI, false);
            SetObjActive(yuanUI, false);
            SetObjActive(jinUI, false);

            _Toggles.Clear();
            _Btn1Flag = false;
            SetScale(_Btn1Bg, Vector3.zero);
            SetObjActive(_Btn1, true);
        }

        protected override void OnStart()
        {
            // Btn1 and its "BG" child are found by name; if Btn1 is missing, _Btn1Bg stays null.
            _Btn1 = this.GetAssignChildT<Button>("Btn1");
            if (_Btn1)
            {
                _Btn1Bg = _Btn1.transform.GetAssignChild("BG");
            }
            // Each click flips the flag and either grows the background from zero with OutBack or
            // shrinks it with InBack over 0.4 s. The previous tween is killed so a quick second
            // click takes over from the first.
            AddBtnClickEvent(_Btn1, () =>
            {
                _Btn1Flag = !_Btn1Flag;

                DOKill(_Btn1Bg, false);

                if (_Btn1Flag)
                {
                    SetScale(_Btn1Bg, Vector3.zero);
                    DOScale(_Btn1Bg, 1f, 0.4f).SetEase(Ease.OutBack);
                }
                else
                {
                    DOScale(_Btn1Bg, 0f, 0.4f).SetEase(Ease.InBack);
                }
            });

            if (a)
            {
                // Inside this lambda, b is the new toggle value and hides the field b; b's own
                // handler names the value o instead.
                a.onValueChange.AddListener((b) =>
                {
                    CallBack(a, b);
                });
            }
            if (b)
            {
                b.onValueChange.AddListener((o) =>
                {
                    CallBack(b, o);
                });
            }
            if (c)
            {
                c.onValueChange.AddListener((b) =>
                {
                    CallBack(c, b);
                });
            }
            if (d)
            {
                d.onValueChange.AddListener((b) =>
                {
                    CallBack(d, b);
                });
            }
            if (e)
            {
                e.onValueChange.AddListener((b) =>
                {
                    CallBack(e, b);
                });
            }

            if (f)
            {
                f.onValueChange.AddListener((b) =>
                {
                    CallBack(f, b);
                });
            }

            SetMonoEnabled(pos, false);
            SetObjActive(move, false);

            SetObjActive(taiUI, false);
            SetObjActive(diUI, false);
            SetObjActive(yuanUI, false);
            SetObjActive(jinUI, false);

            SetActive(false);
        }

        /// <summary>
        /// Each change first undoes the last result: it stops move, brings back Btn1, disables pos,
        /// snaps move to xian, hides move and the result UIs, and sets the app clip to 0.08. Only
        /// then is the pick list updated and judged.
        /// </summary>
        private void CallBack(CToggle t, bool b)
        {
            DOKill(move, false);
            SetObjActive(_Btn1, true);
            SetMonoEnabled(pos, false);
            SetScale(xian, Vector3.one);
            SetScale(move, Vector3.one);
            SetLocalRotate(move, xian.localEulerAngles);
            SetLocalPos(move, xian.localPosition);
            SetObjActive(move, false);

            SetObjActive(taiUI, false);
            SetObjActive(diUI, false);
            SetObjActive(yuanUI, false);
            SetObjActive(jinUI, false);

            if (controller)
            {
                controller.SetAnim(0.08f);
            }

            if (b)
            {
                // Example: turning on a and then c gives a count of two, and Judge reads their
                // names in that order.
                _Toggles.AddT(t);

                if (_Toggles.Count == 2)
                {
                    Judge();
                }
                else if (_Toggles.Count > 2)
                {
                    // A third pick turns the oldest pick off. The list is back to two only when
                    // that toggle's off event runs this method and removes it, which then judges
                    // the two newer picks.
                    _Toggles.First().isOn = false;
                }
            }
            else
            {
                // Removing one of three picks leaves two, which are judged; with fewer than two
                // left nothing is judged and move stays hidden.
                _Toggles.RemoveT(t);

                if (_Toggles.Count == 2)
                {
                    Judge();
                }
            }
        }

        void Judge()
        {
            // Joins the two names in pick order, so each pair is listed in both orders below. If
            // either entry is null, the empty string falls through to the default tip.
            var combineStr = _Toggles[0] && _Toggles[1] ? _Toggles[0].name + _Toggles[1].name : string.Empty;
            switch (combineStr)
            {
                // Each matched pair hides xian and Btn1, tweens move's scale and rotation over 2.4
                // s and its position over 2.5 s. The position tween finishes last, and its
                // OnComplete restores Btn1 and xian and shows the matching UI. The SwitchExtendTxt
                // argument differs per pair.
                case "AC":
                case "CA":

                    SwitchExtendTxt(3);
                    CloseUIView(UIPanelName.TipPanel);
                    SetObjActive(move, true);
                    SetObjActive(_Btn1, false);
                    SetScale(xian, Vector3.zero);
                    move.DOScale(yuan.localScale, 2.4f);
                    move.DOLocalRotate(yuan.localEulerAngles, 2.4f);
                    move.DOLocalMove(yuan.localPosition, 2.5f).OnComplete(() =>
                    {
                        SetObjActive(_Btn1, true);
                        SetScale(xian, Vector3.one);
                        SetObjActive(yuanUI, true);
                    });


                    break;
                case "BD":
                case "DB":
                    SwitchExtendTxt(0);
                    CloseUIView(UIPanelName.TipPanel);
                    SetObjActive(move, true);
                    SetObjActive(_Btn1, false);
                    SetScale(xian, Vector3.zero);
                    move.DOScale(jin.localScale, 2.4f);
                    move.DOLocalRotate(jin.localEulerAngles, 2.4f);
                    move.DOLocalMove(jin.localPosition, 2.5f).OnComplete(() =>
                     {
                         SetObjActive(_Btn1, true);
                         SetScale(xian, Vector3.one);
                         SetObjActive(jinUI, true);
                     });
                    break;
                case "EF":
                case "FE":
                    SwitchExtendTxt(2);
                    CloseUIView(UIPanelName.TipPanel);
                    SetObjActive(move, true);
                    SetObjActive(_Btn1, false);
                    SetScale(xian, Vector3.zero);
                    // For this pair the app clip speed drops to 0 during the move and returns to
                    // 0.08 on landing, when pos is also enabled.
                    if (controller)
                    {
                        controller.SetAnim(0f);
                    }
                    move.DOScale(di.localScale, 2.4f);
                    move.DOLocalRotate(di.localEulerAngles, 2.4f);
                    move.DOLocalMove(di.localPosition, 2.5f).OnComplete(() =>
                    {
                        SetObjActive(_Btn1, true);
                        SetScale(xian, Vector3.one);
                        SetObjActive(diUI, true);
                        SetMonoEnabled(pos, true);
                        if (controller)
                        {
                            controller.SetAnim(0.08f);
                        }
                        
                    });
                    break;
                case "CD":
                case "DC":
                    SwitchExtendTxt(1);
                    CloseUIView(UIPanelName.TipPanel);
                    SetObjActive(move, true);
                    SetObjActive(_Btn1, false);
                    SetScale(xian, Vector3.zero);
                    move.DOScale(tai.localScale, 2.4f);
                    move.DOLocalRotate(tai.localEulerAngles, 2.4f);
                    move.DOLocalMove(tai.localPosition, 2.5f).OnComplete(() =>
                {
                    SetObjActive(_Btn1, true);
                    SetScale(xian, Vector3.one);
                    SetObjActive(taiUI, true);
                });
                    break;
                default:
                    // Any pair not listed shows tip 0 and leaves move hidden.
                    OpenUIView(UIPanelName.TipPanel, 0);
                    break;
            }
        }
    }
}
