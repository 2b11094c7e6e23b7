/*
 * Runs a pulley lesson scene in three modes: Introduce, Concept and App. In Concept mode, the left
 * and right step buttons show and hide model parts and start the two coroutines, which reveal the
 * blackboard writing after their up and down clips. In App mode, two MsgBool handlers slide the
 * wheel lunhua to station 1 (fixed pulley) or station 2 (movable pulley), or send it back. At
 * either station, a press and release on the pulley turns the vertical travel of a check transform
 * into force readings on the show panel. Each mode entry calls InitCharacter first, which stops
 * coroutines and tweens and hides every part. OnStart must run before the rest, because it caches
 * the wheel's start position and the three panels.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.EventSystems;

namespace DRASALOR.App
{
    public class CharacteristicsOfPulleyController : PhysicsCharacterBase
    {
        [Foldout("实验", true)]
        public FloatRange dongRange = new FloatRange(0.040460960000000004f, 0.061211460000000006f);//范围可随意修改 动滑轮
        /// <summary>
        /// DingUp reads this pair the same way, so changing it rescales only the fixed-pulley
        /// readings.
        /// </summary>
        public FloatRange dingRange = new FloatRange(0.06950255f, 0.09026255f);//范围可随意修改 定滑轮

        [Foldout("CharacteristicsOfPulley Params", true)]
        public float characterScale = 1f;
        /// <summary>
        /// Seconds for each DOLocalMove of lunhua in both message handlers, toward a station and
        /// back.
        /// </summary>
        public float moveDuration = 2.5f;
        //特征模型可随意增加删除
        public GameObject dinghualun;
        public GameObject donghualun;
        public GameObject hualunZu;
        public GameObject heiban;
        public GameObject teijia;
        public GameObject cao;
        [Foldout("黑板", true)]
        public GameObject shuji1;
        public GameObject shuji2;
        public GameObject shuji3;
        public GameObject shuji4;

        [Foldout("细节", true)]
        public GameObject xijei1;
        public GameObject xijei2;
        public GameObject xijei3;

        [Foldout("操作", true)]
        public Transform dongweizhi;
        public Transform weizhi1;
        public Transform weizhi2;
        public Transform lunhua;

        [Foldout("改变UI跟随", true)]
        public UIFollow ding;
        public UIFollow dong;
        public UIFollow hua;
        /// <summary>
        /// Its local y is sampled on press and on release, and the difference between the two is
        /// the drag that DongUp converts into a reading.
        /// </summary>
        public Transform dongCheck;
        public Transform dingCheck;
        public Transform dongTarget;
        public Transform dingTarget;
        public Canvas dongCanvas;
        public Canvas dingCanvas;


        /// <summary>
        /// Direction of the last release: true only when the check ended higher than the stored
        /// baseline.
        /// </summary>
        private bool _IsUp;
        /// <summary>
        /// Set only in the arrival callback of a move, so it stays false while the wheel is still
        /// travelling. It is cleared by the opposite message, by the return message and by
        /// InitCharacter.
        /// </summary>
        private bool _IsWeiZhi1;
        private bool _IsWeiZhi2;
        /// <summary>
        /// Baseline y shared by both pulleys. It is overwritten on each press, on each release, and
        /// when a station is entered or left, so a reading never mixes the two checks.
        /// </summary>
        private float _PosRecord;
        /// <summary>
        /// Captured once in OnStart. If lunhua was unassigned, it stays at zero and later returns
        /// target the parent origin.
        /// </summary>
        private Vector3 _LunHuaOriginalPos;
        private CharacteristicsOfPulleyOperatePanel _OperatePanel;
        private CharacteristicsOfPulleyShowPanel _ShowPanel;
        private PhysicsGuidePanel _GuidePanel;

        /// <summary>
        /// Passes f on unchanged as the normalized time of the "dong" clip, so the slider scrubs
        /// the movable pulley directly.
        /// </summary>
        public void DongSlider(float f)
        {
            SetAnimNormalizedTime("dong", f);
        }

        public void DongUp(PointerEventData e)
        {
            if (dongCheck)
            {
                // The test is strict, so a release at the same height counts as downward. In that
                // case f is 0 and the branch below shows nothing.
                _IsUp = _PosRecord < dongCheck.localPosition.y;
                // The reading grows with the drag, as the fixed pulley's: f = |Δy| /
                // dongRange.Range * 5. With a Range of about 0.0208, a drag of 0.0104 gives 2.5,
                // so the value shown is "2.5" and the doubled value is "5.0". A release with no
                // drag gives 0, and no text is set.
                var f = Mathf.Abs(_PosRecord - dongCheck.localPosition.y) / dongRange.Range * 5;
                if (!Mathf.Approximately(f, 0))
                {
                    var txt = f.ToString("f1");
                    // The second force is twice the first and points the same way. For a reading
                    // of 2.5, the panel shows "2.5" and "5.0".
                    var txt1 = (f * 2).ToString("f1");
                    if (_ShowPanel)
                    {
                        if (_IsUp)
                            _ShowPanel.SetDong("0.5", txt, "竖直向上", "0.5", txt1, "竖直向上");
                        else
                            _ShowPanel.SetDong("0.5", txt, "竖直向下", "0.5", txt1, "竖直向下");
                    }
                }

                // The baseline moves to the release point even when nothing was shown, so a
                // release without a fresh press measures from here.
                _PosRecord = dongCheck.localPosition.y;
            }

            // Restores the swipe and pinch input that DongDown turned off, so dragging the pulley
            // doesn't also drive those gestures.
            EnableSwipeAndPinch();
        }

        /// <summary>
        /// The first touch on the pulley also dismisses the guide panel that pointed at it on
        /// arrival.
        /// </summary>
        public void DongDown(PointerEventData e)
        {
            DisableSwipeAndPinch();
            if (dongCheck)
                _PosRecord = dongCheck.localPosition.y;
            if (_GuidePanel)
                _GuidePanel.ClosePanel();
        }
        public void DingSlider(float f)
        {
            SetAnimNormalizedTime("ding", f);
        }

        public void DingUp(PointerEventData e)
        {
            if (dingCheck)
            {
                _IsUp = _PosRecord < dingCheck.localPosition.y;
                // As for the movable pulley, this reading grows with the drag: f = |Δy| /
                // dingRange.Range * 5. With a Range of about 0.0208, a drag of 0.0104 gives 2.5.
                // The same text appears on both sides, with opposite directions.
                var f = Mathf.Abs(_PosRecord - dingCheck.localPosition.y) / dingRange.Range * 5;
                if (!Mathf.Approximately(f, 0))
                {
                    var txt = f.ToString("f1");
                    if (_ShowPanel)
                    {
                        if (_IsUp)
                            _ShowPanel.SetDing("0.5", txt, "竖直向上", "0.5", txt, "竖直向下");
                        else
                            _ShowPanel.SetDing("0.5", txt, "竖直向下", "0.5", txt, "竖直向上");
                    }
                }

                _PosRecord = dingCheck.localPosition.y;
            }

            EnableSwipeAndPinch();
        }

        public void DingDown(PointerEventData e)
        {
            if (_GuidePanel)
                _GuidePanel.ClosePanel();
            if (dingCheck)
                _PosRecord = dingCheck.localPosition.y;
            DisableSwipeAndPinch();
        }

        /// <summary>
        /// Steps back in Concept mode. Each progress case undoes what step progress+1 of
        /// ClickBtnRight turned on. For example, case 1 stops CalDing and hides the blackboard and
        /// writing that step 2 showed.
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
                            SetObjActive(dinghualun, false);
                            SetObjActive(teijia, true);
                            SetObjActive(xijei1, true);
                            PlayAnim("teijia", 1, PlayMode.StopAll);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 1:
                            // The string form of StopCoroutine only stops coroutines started by
                            // name, which is how CalDing and CalDong are started here.
                            StopCoroutine("CalDing");
                            SetObjActive(heiban, false);
                            SetObjActive(shuji1, false);
                            SetObjActive(shuji2,false);
                            SetObjActive(xijei1, false);
                            PlayAnim("zuzhuangding", 0.35f, PlayMode.StopAll);
                            break;
                        case 2:
                            // The writing is hidden before CalDing restarts, so the coroutine
                            // reveals shuji1 and shuji2 again in order, and the later shuji3 and
                            // shuji4 vanish.
                            SetObjActive(shuji1, false);
                            SetObjActive(shuji2, false);
                            SetObjActive(shuji3, false);
                            SetObjActive(shuji4, false);
                            SetObjActive(donghualun, false);
                            SetObjActive(dinghualun, true);
                            SetObjActive(xijei1, true);
                            SetObjActive(heiban, true);
                            StartCoroutine("CalDing");
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 3:
                            StopCoroutine("CalDong");
                            SetObjActive(heiban, false);
                            SetObjActive(xijei1, false);
                            PlayAnim("zuzhuangdong", 0.35f, PlayMode.StopAll);
                            break;
                        case 4:
                            SetObjActive(shuji3, false);
                            SetObjActive(shuji4, false);
                            SetObjActive(dinghualun, false);
                            SetObjActive(donghualun, true);
                            SetObjActive(heiban, true);
                            SetObjActive(shuji1, true);
                            SetObjActive(shuji2, true);
                            StartCoroutine("CalDong");
                            DOShowCharacter(1, 0.5f, true);
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Steps forward in Concept mode: step 1 builds the fixed pulley, steps 3 and 4 the movable
        /// one, and step 5 shows both. The App state hands off to ClickApp.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            SetObjActive(hualunZu, false);
                            SetObjActive(teijia, true);
                            SetObjActive(xijei1, true);
                            PlayAnim("teijia", 1, PlayMode.StopAll);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 1:
                            SetObjActive(teijia, false);
                            SetObjActive(xijei1, false);
                            SetObjActive(dinghualun, true);
                            PlayAnim("zuzhuangding", 0.35f, PlayMode.StopAll);
                            break;
                        case 2:
                            SetObjActive(shuji1, false);
                            SetObjActive(shuji2, false);
                            SetObjActive(shuji3, false);
                            SetObjActive(shuji4, false);
                            SetObjActive(xijei1, true);
                            SetObjActive(heiban, true);
                            StartCoroutine("CalDing");
                            break;
                        case 3:
                            StopCoroutine("CalDing");
                            SetObjActive(dinghualun, false);
                            SetObjActive(heiban, false);
                            SetObjActive(xijei1, false);
                            SetObjActive(donghualun, true);
                            PlayAnim("zuzhuangdong", 0.35f, PlayMode.StopAll);
                            break;
                        case 4:
                            SetObjActive(shuji3, false);
                            SetObjActive(shuji4, false);
                            SetObjActive(heiban, true);
                            // shuji1 and shuji2 are turned on directly, because CalDong only
                            // reveals shuji3 and shuji4.
                            SetObjActive(shuji1, true);
                            SetObjActive(shuji2, true);
                            SetObjActive(xijei1, true);
                            StartCoroutine("CalDong");
                            break;
                        case 5:
                            // The coroutine may still be running. Stopping it and then turning all
                            // four writings on leaves the full blackboard regardless of how far it
                            // got.
                            StopCoroutine("CalDong");
                            SetObjActive(xijei1, false);
                            SetObjActive(donghualun, true);
                            SetObjActive(dinghualun, true);
                            SetObjActive(shuji1, true);
                            SetObjActive(shuji2, true);
                            SetObjActive(shuji3, true);
                            SetObjActive(shuji4, true);
                            
                            PlayAnim("dongandding", 0.5f, PlayMode.StopAll);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// Each wait is the clip length divided by the same 0.2 handed to PlayAnim, so a 1 s clip
        /// gives a 5 s wait before the next writing appears.
        /// </summary>
        private System.Collections.IEnumerator CalDong()
        {
            PlayAnim("dongup", 0.2f, PlayMode.StopAll);
            yield return new WaitForSeconds(GetAnimLength("dongup") / 0.2f);
            SetObjActive(shuji3, true);
            yield return new WaitForSeconds(1);
            PlayAnim("dongdown", 0.2f, PlayMode.StopAll);
            yield return new WaitForSeconds(GetAnimLength("dongdown") / 0.2f);
            SetObjActive(shuji4, true);
        }

        private System.Collections.IEnumerator CalDing()
        {
            PlayAnim("dingup", 0.2f, PlayMode.StopAll);
            yield return new WaitForSeconds(GetAnimLength("dingup") / 0.2f);
            SetObjActive(shuji1, true);
            yield return new WaitForSeconds(1);
            PlayAnim("dingdown", 0.2f, PlayMode.StopAll);
            yield return new WaitForSeconds(GetAnimLength("dingdown") / 0.2f);
            SetObjActive(shuji2, true);
        }

        /// <summary>
        /// Shared reset called by every mode entry. Coroutines are stopped first so a running
        /// CalDing or CalDong can't turn writing back on after the hide calls below.
        /// </summary>
        public override void InitCharacter()
        {
            StopAllCoroutines();
            // The wheel's tween is stopped before the wheel is put back at its start, so a running
            // move doesn't carry it off again.
            DOKill(lunhua);
            DOKill(m_Character);
            _IsUp = false;
            _IsWeiZhi1 = false;
            _IsWeiZhi2 = false;
            SetLocalPos(lunhua, _LunHuaOriginalPos);
            if (_OperatePanel)
                _OperatePanel.ClosePanel();
            if (_GuidePanel)
                _GuidePanel.ClosePanel();

            CloseUIView(UIPanelName.TipPanel);
            SetMonoEnabled(ding, false);
            SetMonoEnabled(dong, false);
            // Only the hua follower stays enabled. ding and dong are switched on only when the
            // wheel reaches their station.
            SetMonoEnabled(hua, true);
            SetObjActive(dinghualun,false);
            SetObjActive(donghualun,false);
            SetObjActive(hualunZu,false);
            SetObjActive(heiban,false);
            SetObjActive(teijia,false);
            SetObjActive(shuji1,false);
            SetObjActive(shuji2,false);
            SetObjActive(shuji3,false);
            SetObjActive(shuji4, false);
            SetObjActive(xijei1,false);
            SetObjActive(xijei2, false);
            SetObjActive(xijei3,false);
            SetObjActive(cao,false);
            // The reset clears the previous clip state before idle is played, so any pose left
            // from a slider or step clip is dropped.
            ResetAnim("idle");
            PlayAnim("idle", 0f, PlayMode.StopAll);
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(hualunZu, true);
            PlayAnim("normal", 0.5f, PlayMode.StopAll);
            DOShowCharacter(characterScale, 0.5f, false);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(teijia, true);
            SetObjActive(xijei1, true);
            PlayAnim("teijia", 1, PlayMode.StopAll);
            DOShowCharacter(characterScale, 0.5f, false);
        }

        protected override void ClickApp()
        {
            InitCharacter();
            SetObjActive(xijei2,true);
            SetObjActive(teijia,true);
            SetObjActive(cao,true);
            // The operate panel opens only after the show tween completes. If DOShowCharacter
            // returns null, the panel is not opened here.
            DOShowCharacter(characterScale, 0.5f, false)?.OnComplete(() => { if (_OperatePanel)_OperatePanel.OpenPanel(); });
        }

        /// <summary>
        /// A true message moves the wheel to station 1, and a false one sends it back. Messages of
        /// any other type are ignored.
        /// </summary>
        protected override void EvvetoIEvent(MsgBase msg)
        {
            if (msg is MsgBool msgBool)
            {
                if (msgBool.Value)
                {
                    // Coming from station 2, the movable-pulley state is removed and the wheel is
                    // placed at dongweizhi, so the move to station 1 starts from there.
                    if (_IsWeiZhi2)
                    {
                        CloseUIView(UIPanelName.TipPanel);
                        if (_GuidePanel)
                            _GuidePanel.ClosePanel();
                        SetPos(lunhua, dongweizhi.position);
                        SetMonoEnabled(dong, false);
                        SetMonoEnabled(hua, true);
                        SetObjActive(xijei3, false);
                        SetObjActive(donghualun, false);
                        SetObjActive(cao, true);
                    }
                    _IsWeiZhi2 = false;
                    if (weizhi1 && lunhua)
                        // ReSharper disable once Unity.InefficientPropertyAccess
                        lunhua.DOLocalMove(weizhi1.localPosition, moveDuration).OnComplete(() =>
                        {
                            _IsWeiZhi1 = true;
                            SetObjActive(cao, false);
                            SetMonoEnabled(hua, false);
                            SetMonoEnabled(ding, true);
                            SetObjActive(xijei3, true);
                            SetObjActive(dinghualun, true);
                            ResetAnim("ding");
                            PlayAnim("ding", 0, PlayMode.StopSameLayer);
                            // The tip panel index is 0 for the fixed pulley here and 1 for the
                            // movable pulley in EvvetoIIEvent.
                            OpenUIView(UIPanelName.TipPanel, 0);
                            if (_ShowPanel)
                                _ShowPanel.SetDingFirst();
                            if (_GuidePanel)
                            {
                                // The guide sits 80 units below dingTarget here and 80 above
                                // dongTarget at station 2.
                                _GuidePanel.OpenPanel(dingTarget, new Vector2(0, -80));
                            }
                            if (_OperatePanel)
                            {
                                _OperatePanel.Show();
                                _OperatePanel.ShowDing();
                            }
                            SwitchAppTxt(1);
                        });
                }
                else
                {
                    // The flag is cleared at once, and the move still heading to station 1 is
                    // stopped, before the return move is started.
                    _IsWeiZhi1 = false;
                    DOKill(lunhua);
                    SetMonoEnabled(ding, false);
                    SetMonoEnabled(hua, true);
                    SetObjActive(dinghualun, false);
                    SetObjActive(xijei3, false);
                    SetObjActive(cao, true);
                    CloseUIView(UIPanelName.TipPanel);
                    if (_GuidePanel)
                        _GuidePanel.ClosePanel();
                    if (lunhua)
                        // ReSharper disable once Unity.InefficientPropertyAccess
                        lunhua.DOLocalMove(_LunHuaOriginalPos, moveDuration).OnComplete(() => { if (_OperatePanel)_OperatePanel.Show(); });
                    // The baseline is taken from the fixed-pulley check on leaving, so a later
                    // reading doesn't start from a stale value.
                    if (dingCheck)
                        _PosRecord = dingCheck.localPosition.y;
                    SwitchAppTxt(0);
                }

            }
        }

        /// <summary>
        /// A true message moves the wheel to station 2, and a false one sends it back. Messages of
        /// any other type are ignored.
        /// </summary>
        protected override void EvvetoIIEvent(MsgBase msg)
        {
            if (msg is MsgBool msgBool)
            {
                if (msgBool.Value)
                {
                    // This mirrors EvvetoIEvent: if the wheel sits at position 1, the fixed-pulley
                    // state is removed before the move toward position 2.
                    if (_IsWeiZhi1)
                    {
                        CloseUIView(UIPanelName.TipPanel);
                        if (_GuidePanel)
                            _GuidePanel.ClosePanel();
                        SetMonoEnabled(ding, false);
                        SetMonoEnabled(hua, true);
                        SetObjActive(xijei3, false);
                        SetObjActive(dinghualun, false);
                        SetObjActive(cao, true);
                    }

                    _IsWeiZhi1 = false;
                    if (weizhi2 && lunhua)
                        // ReSharper disable once Unity.InefficientPropertyAccess
                        lunhua.DOLocalMove(weizhi2.localPosition, moveDuration).OnComplete(() =>
                        {
                            _IsWeiZhi2 = true;
                            SetObjActive(cao, false);
                            SetMonoEnabled(hua, false);
                            SetMonoEnabled(dong, true);
                            SetObjActive(xijei3, true);
                            SetObjActive(donghualun, true);
                            ResetAnim("dong");
                            PlayAnim("dong", 0, PlayMode.StopSameLayer);
                            OpenUIView(UIPanelName.TipPanel, 1);
                            if (_ShowPanel)
                                _ShowPanel.SetDongFirst();
                            if (_GuidePanel)
                            {
                                _GuidePanel.OpenPanel(dongTarget, new Vector2(0, 80));
                            }
                            if (_OperatePanel)
                            {
                                _OperatePanel.Show();
                                _OperatePanel.ShowDong();
                            }
                            // The baseline is taken from the movable-pulley check on arrival.
                            if (dongCheck)
                                _PosRecord = dongCheck.localPosition.y;
                            SwitchAppTxt(1);
                        });
                }
                else
                {
                    _IsWeiZhi2 = false;
                    DOKill(lunhua);
                    // Unlike the return from station 1, the wheel is first placed at dongweizhi
                    // and moves back from there.
                    SetPos(lunhua, dongweizhi.position);
                    SetMonoEnabled(dong, false);
                    SetMonoEnabled(hua, true);
                    SetObjActive(donghualun, false);
                    SetObjActive(xijei3, false);
                    SetObjActive(cao, true);
                    CloseUIView(UIPanelName.TipPanel);
                    if (_GuidePanel)
                        _GuidePanel.ClosePanel();
                    if (lunhua)
                        // ReSharper disable once Unity.InefficientPropertyAccess
                        lunhua.DOLocalMove(_LunHuaOriginalPos, moveDuration).OnComplete(() => { if (_OperatePanel)_OperatePanel.Show(); });
                    SwitchAppTxt(0);
                }

            }
        }

        /// <summary>
        /// Both world-space canvases get the current camera only when both are assigned. The normal
        /// clip is started before the base open animation runs.
        /// </summary>
        protected override void OpenAnim()
        {
            if (dongCanvas && dingCanvas)
            {
                dingCanvas.worldCamera = CurrentCam;
                dongCanvas.worldCamera = CurrentCam;
            }
            PlayAnim("normal", 0.5f, PlayMode.StopAll);
            base.OpenAnim();
        }

        /// <summary>
        /// Panels are looked up once here, and every later use is guarded by a Unity null check, so
        /// a missing panel is skipped. This start-up hide leaves hualunZu and hua as they are,
        /// unlike InitCharacter.
        /// </summary>
        protected override void OnStart()
        {
            if (lunhua)
                _LunHuaOriginalPos = lunhua.localPosition;
            _OperatePanel = this.GetUIViewT<CharacteristicsOfPulleyOperatePanel>(UIPanelName.OperatePanel);
            _ShowPanel = this.GetUIViewT<CharacteristicsOfPulleyShowPanel>(UIPanelName.ShowPanel);
            _GuidePanel = this.GetUIViewT<PhysicsGuidePanel>(UIPanelName.GuidePanel);
            SetMonoEnabled(ding, false);
            SetMonoEnabled(dong, false);
            SetObjActive(dinghualun,false);
            SetObjActive(donghualun,false);
            SetObjActive(cao,false);
            SetObjActive(heiban,false);
            SetObjActive(teijia,false);
            SetObjActive(shuji1,false);
            SetObjActive(shuji2,false);
            SetObjActive(shuji3,false);
            SetObjActive(shuji4, false);
            SetObjActive(xijei1,false);
            SetObjActive(xijei2, false);
            SetObjActive(xijei3,false);
        }
    }
}
