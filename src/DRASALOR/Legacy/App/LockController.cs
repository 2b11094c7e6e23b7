/*
 * Runs a lock model through three modes: reassembling it by dragging parts, a two-key unlocking
 * demo, and a step-by-step structure walkthrough. OnStart caches the start positions, colliders
 * and drag items that ResetCharacter later restores. ClickPack or PackStart play the "close" clip
 * and then show the drag parts; each PackFinish lowers dragItemCount, and Update plays "unlocking"
 * once it reaches zero. ClickOperate raises both ready keys, gives their click ids a random order
 * and enables clicks; ClickModel then runs YaoShiR1, which returns the key for another try, or
 * YaoShiR2, which ends the session. ShowStruLeft and ShowStruRight step the walkthrough forward or
 * back.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace DRASALOR.Legacy.App
{
    public class LockController : MachineOperationCharacterBase
    {
        #region 属性

        /// <summary>
        /// Put back to unit scale by Btn().
        /// </summary>
        public RectTransform btn;

        /// <summary>
        /// Seconds passed with tag 0 to SwitchTagSeq when the walkthrough starts.
        /// </summary>
        public float showTagZeroTime = 1.0f;

        [Space(10)]
        public int dragItemCount;

        /// <summary>
        /// Speed at which "unlocking" resumes after its pause in YaoShiR2. Walkthrough step 4 also
        /// plays it at this speed.
        /// </summary>
        public float unlockingAnimSpeed = 1.5f;

        public float yaoshi1AnimSpeed = 1.5f;

        /// <summary>
        /// Not read anywhere in this class.
        /// </summary>
        public float yaoshiRotateSpeed = 20F;

        /// <summary>
        /// Bob amplitude: an idle ready key moves between +yaoshiUpDown and -yaoshiUpDown around
        /// local Y 0.
        /// </summary>
        public float yaoshiUpDown = 0.01F;

        /// <summary>
        /// Length of one bob leg and of the label pop-in. A bob cycle has four legs, so 0.3 gives
        /// 1.2 s per cycle.
        /// </summary>
        public float yaoshiUpDownDuration = 0.3F;

        /// <summary>
        /// Local Y where the ready keys are placed before they rise to 0 over yaoshiMoveDuration.
        /// </summary>
        public float yaoshiPosY = -0.3F;

        public float yaoshiMoveDuration = 1.5F;

        /// <summary>
        /// Seconds into the "yaoshi1" clip where YaoShiR1 freezes it. With a clip 5 s long and
        /// speed 1.5, the remaining wait is (5 - 2.11) / 1.5 ≈ 1.93 s.
        /// </summary>
        public float yaoshi1PauseTime = 2.11F;
        /// <summary>
        /// Freeze point in the "unlocking" clip for YaoShiR2, used in the same way as
        /// yaoshi1PauseTime.
        /// </summary>
        public float yaoshi2PauseTime = 2.7F;

        public float shakeDuration = 0.5F;
        public float shakeStrength = 0.05F;

        public Material highLighting;

        public Material normal;

        public GameObject suoxin;

        public GameObject ring;

        public Transform yaoshi1;

        public Transform yaoshi2;

        public Transform upPart;

        public Transform yaoshiReady1;

        public Transform yaoshiReady2;

        public Transform yaoshi1Txt;

        public Transform yaoshi2Txt;

        public MeshRenderer[] tanzi;
        public MeshRenderer[] tanhuang;

        public GameObject line1;
        public GameObject line2;
        #endregion

        #region 变量

        //是否第一次人物出现
        private bool _IsFirstShow = true;
        //停止状态
        private bool _IsPause;
        /// <summary>
        /// Set at random by SwitchYaoShi. When true, yaoshiReady1 carries click id 1; when false,
        /// the ids are swapped. Every branch in ClickModel and the YaoShiR coroutines reads it to
        /// find which physical key was clicked.
        /// </summary>
        private bool _IsYaoShi1 = true;
        //是否面向相机的钥匙1说明文字
        private bool _IsLookAtCam1;
        //是否面向相机的钥匙2说明文字
        private bool _IsLookAtCam2;
        //拖拽物个数
        private int _DragCount;
        /// <summary>
        /// Number of drag items found in OnStart. It stays 0 when none exist, and all the loops
        /// over _DragItems use it as their bound.
        /// </summary>
        private int _Len;
        /// <summary>
        /// Label scale taken from yaoshi1Txt's local X. Both labels pop to it as a uniform scale.
        /// </summary>
        private float _TxtScale;

        //钥匙1的碰撞框
        private BoxCollider _Yaoshi1Box;
        //钥匙2的碰撞框
        private BoxCollider _Yaoshi2Box;
        //钥匙1的点击碰撞
        private LegacyClickModel _Yaoshi1Coll;
        //钥匙2的点击碰撞
        private LegacyClickModel _Yaoshi2Coll;

        //让钥匙1的就绪状态，上下运动
        private Sequence _YaoShi1;
        //让钥匙2的就绪状态，上下运动
        private Sequence _YaoShi2;

        /// <summary>
        /// Child objects found by name in OnStart. They are shown together only while the drag
        /// stage is active.
        /// </summary>
        private Transform _Replace;
        private Transform _Drag;
        /// <summary>
        /// Local positions captured in OnStart so that resets and ClickOperate can restore the
        /// starting layout.
        /// </summary>
        private Vector3 _YaoShi1Pos, _YaoShi2Pos, _YaoShiReady1Pos, _YaoShiReady2Pos, _UpPartPos;

        /// <summary>
        /// 可拖拽的弹子集合
        /// </summary>
        protected LegacyDragItemByTrigger[] _DragItems;
        #endregion

        /// <summary>
        /// Restores btn to unit scale.
        /// </summary>
        public void Btn() => btn.localScale = Vector3.one;

        /// <summary>
        /// Returns every object, flag and counter to the state before any mode has run. Both key
        /// colliders stay off until ClickOperate's rise animation finishes.
        /// </summary>
        protected override void ResetCharacter()
        {
            SetActive(true);

            _YaoShi1 = null;
            _YaoShi2 = null;

            _IsPause = false;
            _IsFirstShow = true;
            _IsLookAtCam1 = false;
            _IsLookAtCam2 = false;

            // Restores the countdown that PackFinish lowers. _IsPause is cleared above, so Update
            // can detect completion again.
            dragItemCount = _DragCount;
            if (_DragItems != null && _DragItems.Length > 0)
            {
                for (var i = 0; i < _Len; i++)
                {
                    _DragItems[i].InitItem();
                }
            }

            // Undoes any swap SwitchYaoShi made in a previous run.
            if (_Yaoshi1Coll) _Yaoshi1Coll.id = 1;
            if (_Yaoshi2Coll) _Yaoshi2Coll.id = 2;
            // The play paths clear m_IsFirstPlay, so a false value here means clips were played
            // and must be reset.
            if (!m_IsFirstPlay)
            {
                m_IsFirstPlay = true;
                ResetAllAnim();
            }

            // A highlight coroutine may have stopped partway, so both renderer sets are forced
            // back to the normal material.
            SetMaterials(tanzi, normal);
            SetMaterials(tanhuang, normal);

            SetLocalPos(yaoshi1, _YaoShi1Pos);
            SetLocalPos(yaoshi2, _YaoShi2Pos);
            SetLocalPos(yaoshiReady1, _YaoShiReady1Pos);
            SetLocalPos(yaoshiReady2, _YaoShiReady2Pos);
            SetLocalPos(upPart, _UpPartPos);

            SetColliderEnabled(_Yaoshi1Box, false);
            SetColliderEnabled(_Yaoshi2Box, false);

            SetObjActive(_Replace, false);
            SetObjActive(_Drag, false);
            SetObjActive(yaoshi1Txt, false);
            SetObjActive(yaoshi2Txt, false);
            SetObjActive(yaoshi1, false);
            SetObjActive(yaoshi2, false);
            SetObjActive(yaoshiReady1, false);
            SetObjActive(yaoshiReady2, false);
            SetObjActive(line1, false);
            SetObjActive(line2, false);

            SetObjActive(ring, true);
            SetObjActive(suoxin, true);
            SetObjActive(upPart, true);
        }

        #region 拖拽动作及动画的播放，播放拆解完毕动画
        protected override void ClickPack()
        {
            StopEffectMusic1();
            // Started by string name, the form Unity needs for stopping by name. ShowStruRight's
            // StopAllCoroutines also cancels it.
            StartCoroutine(nameof(PlayOpenAnim));
            ClosePanel(LegacyUIPanelName.IntroducePanel);
            OpenPanel(LegacyUIPanelName.AssemblePanel);
        }

        protected override void PackStart()
        {
            StartCoroutine(nameof(PlayOpenAnim));
            OpenPanel(LegacyUIPanelName.AssemblePanel);
        }

        /// <summary>
        /// Only counts down; Update acts on the result. Extra calls push the count below zero, and
        /// the &lt;= 0 test plus the _IsPause latch still fire the unlock once.
        /// </summary>
        protected override void PackFinish(string name)
        {
            dragItemCount--;
        }

        /// <summary>
        /// Items are matched by GameObject name, so every item sharing the name receives the call.
        /// </summary>
        protected override void DragEnd(string name)
        {
            if (_DragItems != null && _Len > 0)
            {
                for (var i = 0; i < _Len; i++)
                {
                    if (name == _DragItems[i].name)
                    {
                        _DragItems[i].DragEnd();
                    }
                }
            }
        }

        protected override void DragStart(string name)
        {
            if (_DragItems != null && _Len > 0)
            {
                for (var i = 0; i < _Len; i++)
                {
                    if (name == _DragItems[i].name)
                    {
                        // Activated before DragStart so the item is visible while it is dragged.
                        SetObjActive(_DragItems[i] , true);
                        _DragItems[i].DragStart();
                    }
                }
            }
        }

        /// <summary>
        /// Waits the full "close" clip, then swaps the character for the replace and drag parts.
        /// </summary>
        IEnumerator PlayOpenAnim()
        {
            m_IsFirstPlay = false;
            PlayAnim("close");
            yield return new WaitForSeconds(GetAnimLength("close"));
            SetObjActive(m_Character, false);

            SetObjActive(_Replace, true);
            SetObjActive(_Drag, true);
        }
        #endregion

        /// <summary>
        /// Starts the key demo. Both keys are hidden, their labels and ready keys are shown, and
        /// the ready keys rise from yaoshiPosY. Clicks stay disabled until the second key finishes
        /// rising.
        /// </summary>
        protected override void ClickOperate()
        {
            StopEffectMusic1();
            m_IsFirstPlay = false;
            _IsLookAtCam1 = true;
            _IsLookAtCam2 = true;
            SetLocalPos(yaoshi1, _YaoShi1Pos);
            SetLocalPos(yaoshi2, _YaoShi2Pos);
            SetLocalPos(upPart, _UpPartPos);

            SetColliderEnabled(_Yaoshi1Box, false);
            SetColliderEnabled(_Yaoshi2Box, false);
            SetObjActive(yaoshi1, false);
            SetObjActive(yaoshi2, false);
            SetObjActive(line1, false);
            SetObjActive(line2, false);
            SetObjActive(ring, false);
            SetObjActive(suoxin, false);
            SetObjActive(yaoshi1Txt, true);
            SetObjActive(yaoshi2Txt, true);
            SetObjActive(yaoshiReady1, true);
            SetObjActive(yaoshiReady2, true);

            SwitchYaoShi();

            PlayAnim("open");
            // Kills every DOTween tween in the scene, including bob sequences left from an earlier
            // run, before new tweens start.
            DOTween.KillAll();

            SetLocalPos(yaoshiReady1, new Vector3(_YaoShiReady1Pos.x, yaoshiPosY, _YaoShiReady1Pos.z));
            SetLocalPos(yaoshiReady2, new Vector3(_YaoShiReady2Pos.x, yaoshiPosY, _YaoShiReady2Pos.z));
            // Labels start at scale zero and grow to _TxtScale over one bob-leg duration.
            if (yaoshi1Txt)
            {
                yaoshi1Txt.localScale = Vector3.zero;
                yaoshi1Txt.DOScale(_TxtScale, yaoshiUpDownDuration).SetEase(Ease.OutCubic);
            }
            if (yaoshi2Txt)
            {
                yaoshi2Txt.localScale = Vector3.zero;
                yaoshi2Txt.DOScale(_TxtScale, yaoshiUpDownDuration).SetEase(Ease.OutCubic);
            }
            if (yaoshiReady1)
                yaoshiReady1.DOLocalMoveY(0, yaoshiMoveDuration).SetEase(Ease.OutCubic).OnComplete(() =>
                {
                    // Endless bob loop: up, centre, down, centre, each leg yaoshiUpDownDuration
                    // long. It is stored so ClickModel can kill it.
                    _YaoShi1 = DOTween.Sequence()
                        .Append(yaoshiReady1.DOLocalMoveY(yaoshiUpDown, yaoshiUpDownDuration).SetEase(Ease.InOutSine))
                        .Append(yaoshiReady1.DOLocalMoveY(0, yaoshiUpDownDuration).SetEase(Ease.InOutSine))
                        .Append(yaoshiReady1.DOLocalMoveY(-yaoshiUpDown, yaoshiUpDownDuration).SetEase(Ease.InOutSine))
                        .Append(yaoshiReady1.DOLocalMoveY(0, yaoshiUpDownDuration).SetEase(Ease.InOutSine))
                        .SetLoops(-1);
                });
            if (yaoshiReady2)
                yaoshiReady2.DOLocalMoveY(0, yaoshiMoveDuration).SetEase(Ease.OutCubic).OnComplete(() =>
                {
                    // Only the second key's rise callback enables clicks and opens ShowPanel. Both
                    // rises share yaoshiMoveDuration, so they finish together.
                    SetObjActive(upPart, false);

                    SetColliderEnabled(_Yaoshi1Box, true);
                    SetColliderEnabled(_Yaoshi2Box, true);

                    _YaoShi2 = DOTween.Sequence()
                        .Append(yaoshiReady2.DOLocalMoveY(yaoshiUpDown, yaoshiUpDownDuration).SetEase(Ease.InOutSine))
                        .Append(yaoshiReady2.DOLocalMoveY(0, yaoshiUpDownDuration).SetEase(Ease.InOutSine))
                        .Append(yaoshiReady2.DOLocalMoveY(-yaoshiUpDown, yaoshiUpDownDuration).SetEase(Ease.InOutSine))
                        .Append(yaoshiReady2.DOLocalMoveY(0, yaoshiUpDownDuration).SetEase(Ease.InOutSine))
                        .SetLoops(-1);

                    // _IsFirstShow is cleared on the first click, so ShowPanel and 3015 appear
                    // only until a key is first chosen after a reset.
                    if (_IsFirstShow)
                    {
                        OpenPanel(LegacyUIPanelName.ShowPanel);
                        SendMsg(3015);
                    }
                });
        }

        /// <summary>
        /// The id comes from the clicked LegacyClickModel. Because SwitchYaoShi may swap the ids,
        /// each branch uses _IsYaoShi1 to pick the physical key that was clicked, then hides its
        /// label, stops its bob and plays its removal clip.
        /// </summary>
        protected override void ClickModel(int id)
        {
            //如果点击，就不再监听点击，直到该动画执行完毕
            SetColliderEnabled(_Yaoshi1Box, false);
            // Both colliders are disabled; YaoShiR1 turns them back on, and YaoShiR2 ends the
            // session.
            SetColliderEnabled(_Yaoshi2Box, false);

            if (_IsFirstShow)
            {
                _IsFirstShow = false;
                SendMsg(3014);
            }
            //选择1
            if (id == 1)
            {
                //是钥匙1
                if (_IsYaoShi1)
                {
                    _IsLookAtCam1 = false;
                    SetObjActive(yaoshi1Txt, false);
                    _YaoShi1?.Kill();
                    PlayAnim("yaoshiR1");
                }
                else
                {
                    _IsLookAtCam2 = false;
                    SetObjActive(yaoshi2Txt, false);
                    _YaoShi2?.Kill();
                    PlayAnim("yaoshiR2");
                }

                // Id 1 leads to a demo after which the key comes back for another try.
                StartCoroutine(nameof(YaoShiR1));
            }
            else //选择2
            {
                //是钥匙1
                if (_IsYaoShi1)
                {
                    _IsLookAtCam2 = false;
                    SetObjActive(yaoshi2Txt, false);
                    _YaoShi2?.Kill();
                    PlayAnim("yaoshiR2");
                }
                else
                {
                    _IsLookAtCam1 = false;
                    SetObjActive(yaoshi1Txt, false);
                    _YaoShi1?.Kill();
                    PlayAnim("yaoshiR1");
                }

                // Id 2 leads to the full unlock, which ends the session.
                StartCoroutine(nameof(YaoShiR2));
            }
        }

        /// <summary>
        /// Waits for the clicked key's removal clip, then plays "unlocking" with yaoshi1 shown. It
        /// freezes at yaoshi2PauseTime and blinks line2. It then finishes the clip, hides the other
        /// key's label and closes the character behind PopPanel.
        /// </summary>
        IEnumerator YaoShiR2()
        {
            if (_IsYaoShi1)
            {
                yield return new WaitForSeconds(GetAnimLength("yaoshiR2"));
                SetObjActive(yaoshiReady2, false);
            }
            else
            {
                yield return new WaitForSeconds(GetAnimLength("yaoshiR1"));
                SetObjActive(yaoshiReady1, false);
            }

            SetObjActive(yaoshi1, true);
            PlayAnim("unlocking");

            yield return new WaitForSeconds(yaoshi2PauseTime);
            SetAnimSpeed("unlocking", 0);

            SendIntMsg(3005, 2);

            // Three 1.5 s blinks with 1.5 s gaps, 7.5 s in all, while the clip is frozen.
            SetObjActive(line2, true);
            yield return new WaitForSeconds(1.5f);
            SetObjActive(line2, false);
            yield return new WaitForSeconds(1.5f);
            SetObjActive(line2, true);
            yield return new WaitForSeconds(1.5f);
            SetObjActive(line2, false);
            yield return new WaitForSeconds(1.5f);
            SetObjActive(line2, true);
            yield return new WaitForSeconds(1.5f);
            SetObjActive(line2, false);
            SetAnimSpeed("unlocking", unlockingAnimSpeed);
            // Remaining clip time at the resumed speed. For a clip 6 s long, (6 - 2.7) / 1.5 = 2.2
            // s.
            yield return new WaitForSeconds((GetAnimLength("unlocking") - yaoshi2PauseTime) / unlockingAnimSpeed);
            SetObjActive(_IsYaoShi1 ? yaoshi1Txt : yaoshi2Txt, false);
            OpenPanel(LegacyUIPanelName.PopPanel);
            SetActive(false);
        }

        /// <summary>
        /// Plays "yaoshi1" with yaoshi2 shown and pauses it at yaoshi1PauseTime while line1 blinks.
        /// It then resumes and shakes the whole character. Afterwards it brings back the clicked
        /// ready key and its label and re-enables clicks.
        /// </summary>
        IEnumerator YaoShiR1()
        {
            if (_IsYaoShi1)
            {
                yield return new WaitForSeconds(GetAnimLength("yaoshiR1"));
                SetObjActive(yaoshiReady1, false);
            }
            else
            {
                yield return new WaitForSeconds(GetAnimLength("yaoshiR2"));
                SetObjActive(yaoshiReady2, false);

            }

            SetObjActive(yaoshi2, true);
            PlayAnim("yaoshi1");

            yield return new WaitForSeconds(yaoshi1PauseTime);
            SetAnimSpeed("yaoshi1", 0);

            SendIntMsg(3005, 1);

            // Three 1.5 s blinks with 2 s gaps, 8.5 s in all.
            SetObjActive(line1, true);
            yield return new WaitForSeconds(1.5f);
            SetObjActive(line1, false);
            yield return new WaitForSeconds(2f);
            SetObjActive(line1, true);
            yield return new WaitForSeconds(1.5f);
            SetObjActive(line1, false);
            yield return new WaitForSeconds(2f);
            SetObjActive(line1, true);
            yield return new WaitForSeconds(1.5f);
            SetObjActive(line1, false);
            SetAnimSpeed("yaoshi1", yaoshi1AnimSpeed);
            // The shake runs alongside the rest of the clip, and TipPanel opens when the shake
            // ends rather than when the clip ends.
            transform.DOShakePosition(shakeDuration, new Vector3(shakeStrength, shakeStrength, 0.0f), 10, 90, false, true).OnComplete(() =>
            {
                OpenPanel(LegacyUIPanelName.TipPanel);
            });
            yield return new WaitForSeconds((GetAnimLength("yaoshi1") - yaoshi1PauseTime) / yaoshi1AnimSpeed);

            SetObjActive(yaoshi2, false);
            // Only the clicked key, found through _IsYaoShi1, is shown again and has its removal
            // clip played through PlayAnimBackRunSetTime.
            if (_IsYaoShi1)
            {
                SetObjActive(yaoshiReady1, true);
                PlayAnimBackRunSetTime("yaoshiR1");
                yield return new WaitForSeconds(GetAnimLength("yaoshiR1"));
                _IsLookAtCam1 = true;
                SetObjActive(yaoshi1Txt, true);
            }
            else
            {
                SetObjActive(yaoshiReady2, true);
                PlayAnimBackRunSetTime("yaoshiR2");
                yield return new WaitForSeconds(GetAnimLength("yaoshiR2"));
                _IsLookAtCam2 = true;
                SetObjActive(yaoshi2Txt, true);
            }
            // Clicks come back 0.5 s after the key returns, followed by message 3005 with 0.
            yield return new WaitForSeconds(0.5f);
            SetColliderEnabled(_Yaoshi1Box, true);
            SetColliderEnabled(_Yaoshi2Box, true);

            SendIntMsg(3005, 0);
        }

        /// <summary>
        /// Random.Range with int arguments excludes the upper bound, so it returns 0 or 1 and each
        /// mapping has a 50% chance.
        /// </summary>
        void SwitchYaoShi()
        {
            _IsYaoShi1 = Random.Range(0, 2) == 0;

            if (_IsYaoShi1)
            {
                if (_Yaoshi1Coll) _Yaoshi1Coll.id = 1;
                if (_Yaoshi2Coll) _Yaoshi2Coll.id = 2;
            }
            else
            {
                if (_Yaoshi1Coll) _Yaoshi1Coll.id = 2;
                if (_Yaoshi2Coll) _Yaoshi2Coll.id = 1;
            }
        }
        #region 按步骤展示
        /// <summary>
        /// 按步骤展示结构
        /// </summary>
        protected override void ShowStru()
        {
            // Clearing m_IsFirstPlay makes the next ResetCharacter call ResetAllAnim.
            m_IsFirstPlay = false;
            PlayAnim("open");
            StartCoroutine(SwitchTagSeq(0, showTagZeroTime));
        }

        /// <summary>
        /// Stepping back undoes what the matching forward step showed. Case 1 stops the tanhuang
        /// blink and replays the tanzi one; case 2 hides yaoshi1 and replays the tanhuang blink.
        /// </summary>
        protected override void ShowStruLeft(int step)
        {
            switch (step)
            {
                case 0:
                    // Stopping by name only affects coroutines started by string, which is why
                    // TanZiAnim and TanHuangAnim are always started that way.
                    StopCoroutine("TanZiAnim");
                    SetMaterials(tanzi, normal);
                    SetObjActive(suoxin, true);
                    SetObjActive(ring, true);
                    SwitchTagBack(0);
                    break;
                case 1:
                    StopCoroutine("TanHuangAnim");
                    SetMaterials(tanhuang, normal);

                    StartCoroutine("TanZiAnim");
                    break;
                case 2:
                    SetObjActive(yaoshi1, false);
                    StartCoroutine("TanHuangAnim");
                    break;

                case 3:
                    ResetAnim("unlocking");
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Each step shows one part in turn: ring and suoxin hidden, tanzi blink, tanhuang blink,
        /// yaoshi1 shown, then "unlocking".
        /// </summary>
        protected override void ShowStruRight(int step)
        {
            switch (step)
            {
                case 0:
                    ResetAnim("unlocking");
                    SetObjActive(yaoshi1, false);
                    SetObjActive(suoxin, true);
                    SetObjActive(ring, true);
                    SwitchTagBack(0);
                    break;
                case 1:
                    if (IsPlaying("open"))
                    {
                        // StopAllCoroutines also ends the SwitchTagSeq started by ShowStru and any
                        // other coroutine on this behaviour. The "open" clip is then sped up so
                        // the step does not wait for it.
                        StopAllCoroutines();
                        SetAnimSpeed("open", m_FastAnimSpeed);
                    }

                    SetObjActive(ring, false);
                    SetObjActive(suoxin, false);

                    StartCoroutine("TanZiAnim");
                    break;

                case 2:
                    StopCoroutine("TanZiAnim");

                    SetMaterials(tanzi, normal);

                    StartCoroutine("TanHuangAnim");
                    break;

                case 3:
                    StopCoroutine("TanHuangAnim");

                    SetMaterials(tanhuang, normal);
                    SetObjActive(yaoshi1, true);
                    break;
                case 4:
                    PlayAnim("unlocking", unlockingAnimSpeed);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Three 0.5 s highlight pulses with 0.5 s gaps, 2.5 s in all, ending on the normal
        /// material.
        /// </summary>
        private IEnumerator TanZiAnim()
        {
            var tan = tanzi;
            SetMaterials(tan, highLighting);
            yield return new WaitForSeconds(0.5f);
            SetMaterials(tan, normal);
            yield return new WaitForSeconds(0.5f);
            SetMaterials(tan, highLighting);
            yield return new WaitForSeconds(0.5f);
            SetMaterials(tan, normal);
            yield return new WaitForSeconds(0.5f);
            SetMaterials(tan, highLighting);
            yield return new WaitForSeconds(0.5f);
            SetMaterials(tan, normal);
        }

        /// <summary>
        /// Same 2.5 s three-pulse pattern as TanZiAnim, applied to the tanhuang renderers.
        /// </summary>
        private IEnumerator TanHuangAnim()
        {
            var tan = tanhuang;
            SetMaterials(tan, highLighting);
            yield return new WaitForSeconds(0.5f);
            SetMaterials(tan, normal);
            yield return new WaitForSeconds(0.5f);
            SetMaterials(tan, highLighting);
            yield return new WaitForSeconds(0.5f);
            SetMaterials(tan, normal);
            yield return new WaitForSeconds(0.5f);
            SetMaterials(tan, highLighting);
            yield return new WaitForSeconds(0.5f);
            SetMaterials(tan, normal);
        }
        #endregion

        #region 机械角色初始化
        /// <summary>
        /// 机械角色初始化
        /// </summary>
        protected override void OnStart()
        {
            // Keeps the inspector count so ResetCharacter can restore it after PackFinish has
            // lowered it.
            _DragCount = dragItemCount;

            _Replace = GetChild("replace");
            _Drag = GetChild("drag");

            // Each found item gets _Replace in its OnStart call.
            _DragItems = this.GetAllChildT<LegacyDragItemByTrigger>(_Drag, false);
            if (_DragItems != null)
            {
                _Len = _DragItems.Length;
                for (var i = 0; i < _Len; i++)
                {
                    _DragItems[i].OnStart(_Replace);
                }
            }

            if (yaoshi1)
            {
                _YaoShi1Pos = yaoshi1.localPosition;
            }

            if (yaoshi2)
            {
                _YaoShi2Pos = yaoshi2.localPosition;
            }

            if (yaoshiReady1)
            {
                _YaoShiReady1Pos = yaoshiReady1.localPosition;
                // The click model and box collider are looked up under each ready key. Ids and
                // enabling are later set through these references.
                _Yaoshi1Coll = yaoshiReady1.GetComponentEx<LegacyClickModel>(true);
                _Yaoshi1Box = yaoshiReady1.GetComponentEx<BoxCollider>(true);
            }

            if (yaoshiReady2)
            {
                _YaoShiReady2Pos = yaoshiReady2.localPosition;
                _Yaoshi2Coll = yaoshiReady2.GetComponentEx<LegacyClickModel>(true);
                _Yaoshi2Box = yaoshiReady2.GetComponentEx<BoxCollider>(true);
            }

            if (yaoshi1Txt)
            {
                _TxtScale = yaoshi1Txt.localScale.x;
            }

            if (upPart)
            {
                _UpPartPos = upPart.localPosition;
            }

            // Both stay hidden until PlayOpenAnim reveals them after the "close" clip.
            SetObjActive(_Replace, false);
            SetObjActive(_Drag, false);
        }
        #endregion

        /// <summary>
        /// While their flags are set, the key labels turn toward the current camera each frame. The
        /// checks skip this when no scene manager or camera exists.
        /// </summary>
        private void Update()
        {
            if (_IsLookAtCam1 && LegacySceneMgr.Instance && LegacySceneMgr.Instance.CurrentCam)
            {
                yaoshi1Txt.LookAt(LegacySceneMgr.Instance.CurrentCam.transform);
            }

            if (_IsLookAtCam2 && LegacySceneMgr.Instance && LegacySceneMgr.Instance.CurrentCam)
            {
                yaoshi2Txt.LookAt(LegacySceneMgr.Instance.CurrentCam.transform);
            }

            // _IsPause latches after the first trigger, so the unlock block runs once per reset.
            if (!_IsPause && dragItemCount <= 0)
            {
                _IsPause = true;

                SetObjActive(m_Character, true);
                SetObjActive(_Replace, false);
                SetObjActive(_Drag, false);
                SetObjActive(suoxin, false);

                SetObjActive(yaoshi1, true);
                PlayAnim("unlocking");
                StartCoroutine(nameof(UnlockingFinish));
            }
        }

        /// <summary>
        /// Waits the full "unlocking" clip, then hides the character and opens AchievementPanel.
        /// </summary>
        IEnumerator UnlockingFinish()
        {
            yield return new WaitForSeconds(GetAnimLength("unlocking"));
            SetActive(false);
            OpenPanel(LegacyUIPanelName.AchievementPanel);
        }
    }
}
