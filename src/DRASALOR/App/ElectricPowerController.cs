/*
 * Drives a scene with two switchable loads whose on/off state lives in the flags _24 and _5.
 * EvvetoIEvent and EvvetoIIEvent set these flags from boolean messages, the coroutine S cycles
 * them on a timer, and Update turns _0_0 at a rate chosen from the pair. ClickIntroduce,
 * ClickConcept and ClickApp each call InitCharacter first. InitCharacter stops S, clears both
 * flags and returns every object, material, rotation and text to its reset state, and each caller
 * then shows its own objects. ClickApp opens the operate panel that InitCharacter closes.
 */
using DRASALOR.Core;
using System.Collections;
using UnityEngine;

namespace DRASALOR.App
{
    public class ElectricPowerController : PhysicsCharacterBase
    {
        [Foldout("对象", true)]
        public GameObject heiban;
        public GameObject xijei1;
        public GameObject xijei2;
        public GameObject jiantou;

        [Foldout("黑板", true)]
        public GameObject banshu1;
        public GameObject banshu2;
        public GameObject banshu3;
        public GameObject diannengbiao;

        [Foldout("灯", true)]
        public GameObject kiaguan;
        public GameObject zuo;

        [Foldout("Mat", true)]
        public MeshRenderer deng;
        public MeshRenderer lu;
        public Material dengNormal;
        public Material dengReplace;
        public Material luNormal;
        public Material luReplace;

        [Foldout("Evveto", true)]
        public TextMesh zhuansu;
        public GameObject li;

        /// <summary>
        /// _24 is switched by EvvetoIIEvent together with the deng material and li; _5 by EvvetoIEvent
        /// with the lu material, the jian animation and jiantou.
        /// </summary>
        bool _24;
        bool _5;

        /// <summary>
        /// Only _0_0 is rotated by Update; all five transforms are zeroed in InitCharacter.
        /// </summary>
        [Foldout("转", true)]
        public Transform _0_0;
        public Transform _0;
        public Transform _00;
        public Transform _000;
        public Transform _0000;

        /// <summary>
        /// Left-button handler: only the Introduce and Concept states act, and any concept progress
        /// other than 0, 1 or 2 falls to the empty default.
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
                        default:
                            break;

                        case 0:
                            ClickConcept();
                            break;

                        // Case 1 neither resets nor touches _24 and _5, so Update keeps rotating
                        // according to whatever the flags already hold. Unlike the right-hand case
                        // 1, it leaves xijei1, xijei2, zuo and kiaguan as they are, and it hides
                        // banshu3.
                        case 1:
                            SetText(zhuansu, " ");
                            SetObjActive(heiban, true);
                            SetObjActive(banshu1, true);
                            SetObjActive(banshu2, true);
                            SetObjActive(banshu3, false);
                            SetObjActive(li, true);
                            SetObjActive(jiantou, true);
                            SetSharedMaterial(deng, dengReplace);
                            SetSharedMaterial(lu, luReplace);
                            PlayAnim("jian", 1f, PlayMode.StopSameLayer);
                            break;

                        case 2:
                            // Case 2 starts from a full reset, so both flags are false and nothing
                            // rotates. After the reset, zuo and kiaguan are visible and xijei1 and
                            // xijei2 are hidden; heiban, banshu1 and banshu3 are then shown with
                            // the replaced materials.
                            InitCharacter();

                            SetObjActive(heiban, true);
                            SetObjActive(banshu1, true);
                            SetObjActive(banshu3, true);
                            SetObjActive(li, true);
                            SetObjActive(jiantou, true);
                            SetSharedMaterial(deng, dengReplace);
                            SetSharedMaterial(lu, luReplace);
                            PlayAnim("jian", 1f, PlayMode.StopSameLayer);
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Right-button handler: Concept by progress and App; the Introduce state does nothing
        /// here.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        default:
                            break;

                        case 0:
                            ClickConcept();
                            break;

                        // Case 1 undoes the ClickConcept layout without a reset: xijei1 and xijei2
                        // are hidden and zuo and kiaguan are shown again. It then shows banshu1
                        // and banshu2 with the replaced materials and the jian animation.
                        case 1:
                            SetText(zhuansu, " ");
                            SetObjActive(xijei1, false);
                            SetObjActive(xijei2, false);
                            SetObjActive(zuo, true);
                            SetObjActive(kiaguan, true);
                            SetObjActive(heiban, true);
                            SetObjActive(banshu1, true);
                            SetObjActive(banshu2, true);
                            SetObjActive(li, true);
                            SetObjActive(jiantou, true);
                            SetSharedMaterial(deng, dengReplace);
                            SetSharedMaterial(lu, luReplace);
                            PlayAnim("jian", 1f, PlayMode.StopSameLayer);
                            break;

                        // Case 2 only swaps banshu2 for banshu3 and reapplies the highlight. It
                        // relies on heiban and banshu1 already being visible from the current
                        // state.
                        case 2:
                            SetText(zhuansu, " ");
                            SetObjActive(banshu2, false);

                            SetObjActive(banshu3, true);
                            SetObjActive(li, true);
                            SetObjActive(jiantou, true);
                            SetSharedMaterial(deng, dengReplace);
                            SetSharedMaterial(lu, luReplace);
                            PlayAnim("jian", 1f, PlayMode.StopSameLayer);
                            break;
                    }
                    break;

                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// StopAllCoroutines must come before the flags are cleared; otherwise a running S would
        /// set them again at its next step. Zeroing all five local rotations undoes the angle
        /// Update has accumulated on _0_0.
        /// </summary>
        public override void InitCharacter()
        {
            StopAllCoroutines();

            _24 = false;
            _5 = false;

            SetObjActive(heiban, false);
            SetObjActive(xijei1, false);
            SetObjActive(xijei2, false);
            SetObjActive(jiantou, false);
            SetObjActive(banshu1, false);
            SetObjActive(banshu2, false);
            SetObjActive(banshu3, false);
            SetObjActive(diannengbiao, false);
            SetObjActive(li, false);
            SetObjActive(kiaguan, true);
            SetObjActive(zuo, true);

            SetLocalRotate(_0_0, Vector3.zero);
            SetLocalRotate(_0, Vector3.zero);
            SetLocalRotate(_00, Vector3.zero);
            SetLocalRotate(_000, Vector3.zero);
            SetLocalRotate(_0000, Vector3.zero);

            SetSharedMaterial(deng, dengNormal);
            SetSharedMaterial(lu, luNormal);
            SetText(zhuansu, " ");
            CloseUIView(UIPanelName.OperatePanel);
            StopAllAnim();
            ResetAnim("jian");
        }

        /// <summary>
        /// InitCharacter has already stopped any earlier S, so exactly one S loop runs after this
        /// call.
        /// </summary>
        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(heiban, true);
            SetObjActive(diannengbiao, true);
            StartCoroutine("S");
        }

        /// <summary>
        /// Swaps zuo and kiaguan for xijei1 and xijei2; the flags stay false from the reset, so
        /// _0_0 stays still.
        /// </summary>
        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(zuo, false);
            SetObjActive(kiaguan, false);
            SetObjActive(xijei1, true);
            SetObjActive(xijei2, true);
        }

        /// <summary>
        /// The flags stay false until EvvetoIEvent or EvvetoIIEvent messages set them through the
        /// opened panel's controls.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            SetObjActive(heiban, true);
            SetObjActive(diannengbiao, true);
            OpenUIView(UIPanelName.OperatePanel);
        }

        /// <summary>
        /// Only MsgBool messages act, and any other message is ignored. The text is chosen from
        /// both flags after _5 is updated. For example, true while _24 is set gives "5.24", and
        /// false while _24 is clear gives "0".
        /// </summary>
        protected override void EvvetoIEvent(MsgBase msg)
        {
            if (msg is MsgBool msg1)
            {
                if (msg1.Value)
                {
                    _5 = true;
                    PlayAnim("jian", 1f, PlayMode.StopSameLayer);
                    SetObjActive(jiantou, true);
                    SetSharedMaterial(lu, luReplace);
                    if (_24)
                    {
                        SetText(zhuansu, "转速n=5.24r/min");
                    }
                    else
                    {
                        SetText(zhuansu, "转速n=5.0r/min");
                    }
                }
                else
                {
                    _5 = false;
                    StopAnim("jian");
                    ResetAnim("jian");
                    SetObjActive(jiantou, false);
                    SetSharedMaterial(lu, luNormal);
                    if (_24)
                    {
                        SetText(zhuansu, "转速n=0.24r/min");
                    }
                    else
                    {
                        SetText(zhuansu, "转速n=0r/min");
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of EvvetoIEvent for the second load; the combined text pairs with the 22.2 speed
        /// case in Update.
        /// </summary>
        protected override void EvvetoIIEvent(MsgBase msg)
        {
            if (msg is MsgBool msg1)
            {
                if (msg1.Value)
                {
                    _24 = true;
                    SetSharedMaterial(deng, dengReplace);
                    SetObjActive(li, true);
                    if (_5)
                    {
                        SetText(zhuansu, "转速n=5.24r/min");
                    }
                    else
                    {
                        SetText(zhuansu, "转速n=0.24r/min");
                    }
                }
                else
                {
                    _24 = false;
                    SetSharedMaterial(deng, dengNormal);
                    SetObjActive(li, false);
                    if (_5)
                    {
                        SetText(zhuansu, "转速n=5.0r/min");
                    }
                    else
                    {
                        SetText(zhuansu, "转速n=0r/min");
                    }
                }
            }
        }

        /// <summary>
        /// Starts S without calling InitCharacter first.
        /// </summary>
        protected override void OpenAnimEnd()
        {
            StartCoroutine("S");
        }

        /// <summary>
        /// Initial hidden state. Unlike InitCharacter, it leaves heiban, diannengbiao, zuo,
        /// kiaguan, the rotations and the panel as placed in the scene.
        /// </summary>
        protected override void OnStart()
        {
            SetSharedMaterial(deng, dengNormal);
            SetSharedMaterial(lu, luNormal);
            SetObjActive(banshu1, false);
            SetObjActive(banshu2, false);
            SetObjActive(banshu3, false);
            SetObjActive(jiantou, false);
            SetObjActive(xijei1, false);
            SetObjActive(li, false);
            SetObjActive(xijei2, false);
            SetText(zhuansu, " ");
        }

        /// <summary>
        /// Each rate is multiplied by Time.deltaTime, so the angle per second does not depend on
        /// frame rate. The combined rate is the sum of the single ones: 7.2 + 15 = 22.2. With both
        /// flags false, no branch runs and _0_0 keeps its angle.
        /// </summary>
        private void Update()
        {
            if (_24 && !_5)
            {
                Rotate(_0_0, _0_0.forward, 7.2f * Time.deltaTime, Space.World);
            }
            else if (_24 && _5)
            {
                Rotate(_0_0, _0_0.forward, 22.2f * Time.deltaTime, Space.World);
            }
            else if (!_24 && _5)
            {
                Rotate(_0_0, _0_0.forward, 15f * Time.deltaTime, Space.World);
            }
        }

        /// <summary>
        /// Endless two-phase loop with a 15 s period: 5 s with only _24 on, then 10 s with only _5
        /// on. It ends only when stopped, for example by StopAllCoroutines in InitCharacter.
        /// </summary>
        IEnumerator S()
        {
            while (true)
            {
                _5 = false;
                _24 = true;
                StopAnim("jian");
                ResetAnim("jian");
                SetObjActive(jiantou, false);
                SetSharedMaterial(lu, luNormal);
                SetSharedMaterial(deng, dengReplace);
                SetObjActive(li, true);
                SetText(zhuansu, "转速n=0.24r/min");

                yield return new WaitForSeconds(5f);

                // The second phase reverses every change of the first, so the flags, materials,
                // arrow and text always match one of the two phases.
                _24 = false;
                _5 = true;
                PlayAnim("jian", 1f, PlayMode.StopSameLayer);
                SetObjActive(jiantou, true);
                SetSharedMaterial(deng, dengNormal);
                SetObjActive(li, false);
                SetSharedMaterial(lu, luReplace);
                SetText(zhuansu, "转速n=5.0r/min");

                yield return new WaitForSeconds(10f);
            }
        }
    }
}
