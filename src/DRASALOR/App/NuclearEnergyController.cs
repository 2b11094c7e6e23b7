/*
 * Steps a scene through its introduce, concept and app views by switching child objects. The
 * Concept steps walk tu, cheng, li, neng, with the right button moving forward and the left button
 * restoring the previous view. In the app view, string message 6024 selects one of four names. The
 * selected name shows the operate panel with that name and enables its UIFollow, and a repeated
 * click on it hides the panel. A bool message shrinks click, grows qiu1 or qiu2, and schedules a
 * full app restart 15 seconds later. InitCharacter is the shared reset that undoes all of this.
 */
using DG.Tweening;
using DRASALOR.Core;
using System.Collections;
using UnityEngine;

namespace DRASALOR.App
{
    public class NuclearEnergyController : PhysicsCharacterBase
    {
        [Foldout("对象", true)]
        public GameObject fen;
        public GameObject tu;
        public GameObject cheng;
        public GameObject li;
        public GameObject neng;
        public GameObject app;
        
        [Foldout("App", true)]
        public UIFollow heFollow;
        public UIFollow dianFollow;
        public UIFollow zhongFollow;
        public UIFollow zhiFollow;
        public Transform click;
        public Transform qiu1;
        public Transform qiu2;
        /// <summary>
        /// At most one of these four flags is true after any 6024 message. _HeClick starts true to
        /// match heFollow being the enabled follow after a reset.
        /// </summary>
        private bool _HeClick = true;
        private bool _DianClick = false;
        private bool _ZhongClick = false;
        private bool _ZhiClick = false;
        private NuclearEnergyOperatePanel _OperatePanel;
        
        /// <summary>
        /// With the same progress value, the left button restores the view that the right button's
        /// step produced. For example, progress 2 hides neng and shows li again.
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
                            SetObjActive(cheng, false);
                            SetObjActive(tu, true);
                            DOShowCharacter(1f, 0.5f);
                            break;
                        case 1:
                            // SwitchTagSeq(0) is called whenever li is left, in either direction,
                            // and also in InitCharacter.
                            SwitchTagSeq(0);
                            SetObjActive(li, false);
                            SetObjActive(cheng, true);
                            DOShowCharacter(1f, 0.5f);
                            break;
                        case 2:
                            SetObjActive(neng, false);
                            SetObjActive(li, true);
                            DOShowCharacter(1f, 0.5f);
                            break;
                        case 3:
                            // neng is the last concept view, so it is rebuilt from a full reset.
                            InitCharacter();
                            SetObjActive(neng, true);
                            DOShowCharacter(1f, 0.5f);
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
                        case 0:
                            SetObjActive(fen, false);
                            SetObjActive(tu, true);
                            DOShowCharacter(1f, 0.5f);
                            break;
                        case 1:
                            SetObjActive(tu, false);
                            SetObjActive(cheng, true);
                            DOShowCharacter(1f, 0.5f);
                            break;
                        case 2:
                            SetObjActive(cheng, false);
                            SetObjActive(li, true);
                            DOShowCharacter(1f, 0.5f);
                            break;
                        case 3:
                            SwitchTagSeq(0);
                            SetObjActive(li, false);
                            SetObjActive(neng, true);
                            DOShowCharacter(1f, 0.5f);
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
            // Stopping coroutines cancels a pending Restart, so a reset done within its 15 second
            // wait does not trigger a second ClickApp.
            StopAllCoroutines();
            DOKill(m_Character);
            // Tweens on click and on both qiu objects are killed before their scales are set.
            // Otherwise a running tween would overwrite the reset scales.
            DOKill(click);
            DOKill(qiu1);
            DOKill(qiu2);
            _HeClick = true;
            _DianClick = false;
            _ZhongClick = false;
            _ZhiClick = false;
            SetScale(click, Vector3.one);
            SetScale(qiu1, Vector3.zero);
            SetScale(qiu2, Vector3.zero);
            // Only heFollow is enabled, matching _HeClick being true.
            SetMonoEnabled(heFollow, true);
            SetMonoEnabled(dianFollow, false);
            SetMonoEnabled(zhongFollow, false);
            SetMonoEnabled(zhiFollow, false);
            SetObjActive(fen, false);
            SetObjActive(tu, false);
            SetObjActive(cheng, false);
            SetObjActive(li, false);
            SetObjActive(neng, false);
            SetObjActive(app, false);
            SwitchTagSeq(0);
            CloseUIView(UIPanelName.TipPanel);
            if (_OperatePanel)
            {
                _OperatePanel.ClosePanel();
            }
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(fen, true);
            DOShowCharacter(1f, 0.5f, false);
        }
		
        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(tu, true);
            DOShowCharacter(1f, 0.5f, false);
        }
		
        protected override void ClickApp()
        {
            InitCharacter();
            SetObjActive(app, true);
            if (_OperatePanel)
            {
                // The panel is initialized before the show tween and opened only when the tween
                // completes.
                _OperatePanel.InitPanel();
            }
            DOShowCharacter(1f, 0.5f, false).OnComplete(()=> {
                if (_OperatePanel)
                {
                    _OperatePanel.OpenPanel();
                }
            });
        }

        protected override void EvvetoIEvent(MsgBase msg)
        {
            // Runs only while click is assigned. msg2 is captured by the closure, so its Value
            // picks the ball when the 2.5 second shrink finishes.
            if (msg is MsgBool msg2 && click)
            {
                if (_OperatePanel)
                {
                    _OperatePanel.ClosePanel();
                }
                // Total animation time is 5 seconds: 2.5 seconds to shrink click, then 2.5 seconds
                // to grow qiu1 (true) or qiu2 (false).
                click.DOScale(0, 2.5f).OnComplete(()=> {
                    if (msg2.Value)
                    {
                        qiu1.DOScale(1, 2.5f).SetEase(Ease.OutBack);
                    }
                    else
                    {
                        qiu2.DOScale(1, 2.5f).SetEase(Ease.OutBack);
                    }
                });
                // It is started by name, and StopAllCoroutines in InitCharacter can cancel it.
                StartCoroutine("Restart");
            }
        }

        /// <summary>
        /// After 15 seconds, ClickApp resets everything and reopens the app view, so the
        /// shrink-and-grow animation can be run again.
        /// </summary>
        private IEnumerator Restart()
        {
            yield return new WaitForSeconds(15);
            ClickApp();
        }

        protected override void OpenAnimEnd()
        {
            OpenUIView(UIPanelName.TagPanel);
        }

        protected override void OnAwake()
        {
            // Subscribes to ID 6024, the only ID HandleEvent acts on.
            Bind(6024);
        }

        /// <summary>
        /// Each case toggles its own flag and clears the other three. Example: from the reset state
        /// (_HeClick true), "dian" sets _DianClick to true and calls Show("dian"). A second "dian"
        /// sets it false and calls Hide. A first "he" instead turns _HeClick false and hides the
        /// panel. The matching UIFollow is enabled whether the flag turned on or off. Strings other
        /// than these four change nothing.
        /// </summary>
        protected override void HandleEvent(ushort msgId, MsgBase msg)
        {
            switch (msgId)
            {
                case 6024:
                    if (msg is MsgString msg2)
                    {
                        switch (msg2.Value)
                        {
                            case "he":
                                _HeClick = !_HeClick;
                                _DianClick = false;
                                _ZhongClick = false;
                                _ZhiClick = false;
                                if (_OperatePanel)
                                {
                                    if (_HeClick)
                                    {
                                        _OperatePanel.Show("he");
                                    }
                                    else
                                    {
                                        _OperatePanel.Hide();
                                    }
                                }
                                SetMonoEnabled(heFollow, true);
                                SetMonoEnabled(dianFollow, false);
                                SetMonoEnabled(zhongFollow, false);
                                SetMonoEnabled(zhiFollow, false);
                                break;
                            case "dian":
                                _DianClick = !_DianClick;
                                _HeClick = false;
                                _ZhongClick = false;
                                _ZhiClick = false;
                                if (_OperatePanel)
                                {
                                    if (_DianClick)
                                    {
                                        _OperatePanel.Show("dian");
                                    }
                                    else
                                    {
                                        _OperatePanel.Hide();
                                    }
                                }
                                SetMonoEnabled(dianFollow, true);
                                SetMonoEnabled(heFollow, false);
                                SetMonoEnabled(zhongFollow, false);
                                SetMonoEnabled(zhiFollow, false);
                                break;
                            case "zhong":
                                _ZhongClick = !_ZhongClick;
                                _HeClick = false;
                                _DianClick = false;
                                _ZhiClick = false;
                                if (_OperatePanel)
                                {
                                    if (_ZhongClick)
                                    {
                                        _OperatePanel.Show("zhong");
                                    }
                                    else
                                    {
                                        _OperatePanel.Hide();
                                    }
                                }
                                SetMonoEnabled(zhongFollow, true);
                                SetMonoEnabled(zhiFollow, false);
                                SetMonoEnabled(heFollow, false);
                                SetMonoEnabled(dianFollow, false);
                                break;
                            case "zhi":
                                _ZhiClick = !_ZhiClick;
                                _HeClick = false;
                                _DianClick = false;
                                _ZhongClick = false;
                                if (_OperatePanel)
                                {
                                    if (_ZhiClick)
                                    {
                                        _OperatePanel.Show("zhi");
                                    }
                                    else
                                    {
                                        _OperatePanel.Hide();
                                    }
                                }
                                SetMonoEnabled(zhiFollow, true);
                                SetMonoEnabled(heFollow, false);
                                SetMonoEnabled(dianFollow, false);
                                SetMonoEnabled(zhongFollow, false);
                                break;
                        }
                    }
                    break;
            }
        }

        protected override void OnStart()
        {
            // Fetched once here; later uses check for null.
            _OperatePanel = this.GetUIViewT<NuclearEnergyOperatePanel>(UIPanelName.OperatePanel, true);
            // The initial state mirrors InitCharacter, but heFollow and fen are left as they are
            // in the scene.
            SetScale(qiu1, Vector3.zero);
            SetScale(qiu2, Vector3.zero);
            SetMonoEnabled(dianFollow, false);
            SetMonoEnabled(zhongFollow, false);
            SetMonoEnabled(zhiFollow, false);
            SetObjActive(tu, false);
            SetObjActive(cheng, false);
            SetObjActive(li, false);
            SetObjActive(neng, false);
            SetObjActive(app, false);
        }
    }
}
