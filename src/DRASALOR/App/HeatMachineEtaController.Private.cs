/*
 * Internal state and message handling for the heat-machine 4.1 model. Zhuan loops four clips on
 * reJiAnim with a _Time wait per phase, and exits at once if reJiAnim is missing. HandleEvent
 * turns the string messages "1", "2" and "3" into three mutually exclusive toggles. Opening one
 * hides the other two, shows its own object and freezes the app clip, and closing it plays app
 * again. OnStart sets _Time, moves the tu clip to layer 1 and hides the optional parts.
 */
using System.Collections;
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;

#pragma warning disable 0618

namespace DRASALOR.App
{
    /// <summary>
    ///     热机 4.1 内部功能
    /// </summary>
    public partial class HeatMachineEtaController
    {
        /// <summary>
        /// After any HandleEvent call at most one of these is true; InitCharacter clears all three.
        /// </summary>
        private bool _F1;
        private bool _F2;
        private bool _F3;
        private float _Time;

        private IEnumerator Zhuan()
        {
            if (!reJiAnim)
                yield break;
            while (true)
            {
                ResetAnim(reJiAnim, "xiqireset");
                PlayAnim(reJiAnim, "xiqi", 0.1f);
                yield return new WaitForSeconds(_Time);
                StopAnim(reJiAnim, "xiqi");
                ResetAnim(reJiAnim, "yasuoreset");
                PlayAnim(reJiAnim, "yasuo", 0.1f);
                yield return new WaitForSeconds(_Time);
                StopAnim(reJiAnim, "yasuo");
                ResetAnim(reJiAnim, "zuogongreset");
                PlayAnim(reJiAnim, "zuogong", 0.1f);
                yield return new WaitForSeconds(_Time);
                StopAnim(reJiAnim, "zuogong");
                ResetAnim(reJiAnim, "paiqireset");
                PlayAnim(reJiAnim, "paiqi", 0.1f);
                yield return new WaitForSeconds(_Time);
            }
        }

        protected override void OnCheckARCallBack(bool IsAR, Camera camera)
        {
            base.OnCheckARCallBack(IsAR, camera);
            if (camera)
            {
                // FlareLayer is the Unity camera component needed to draw lens flares; only a
                // non-null camera gets it.
                camera.gameObject.AddTIfNotExist<FlareLayer>();
            }
        }

        protected override void OpenAnim()
        {
            OpenUIView(UIPanelName.TagPanel);
            PlayAnim("huo", 0.35f);
            base.OpenAnim();
        }
    }

    /// <summary>
    ///     热机 4.1 内部功能 生命周期
    /// </summary>
    public partial class HeatMachineEtaController
    {
        protected override void OnAwake()
        {
            // Binds message id 6024; HandleEvent itself never checks msgId.
            Bind(6024);
        }

        protected override void HandleEvent(ushort msgId, MsgBase msg)
        {
            // Messages that are not MsgString, and strings other than "1" to "3", are ignored.
            if (msg is MsgString p)
            {
                switch (p.Value)
                {
                    case "1":
                        _F2 = false;
                        _F3 = false;
                        SetObjActive(F3, false);
                        SetObjActive(F2, false);
                        // Trace: with all flags off, "1" turns F1 on, shows it and sets the app
                        // speed to 0. A following "2" clears _F1, hides F1, turns F2 on and leaves
                        // app frozen. Another "2" turns F2 off and plays app at 0.25.
                        _F1 = !_F1;
                        if (_F1)
                        {
                            SetObjActive(F1, true);
                            // Speed 0 pauses app while the F1 object is shown.
                            SetAnimSpeed("app", 0);
                        }
                        else
                        {
                            SetObjActive(F1, false);
                            // Plays app again at 0.25, the same factor ClickApp uses.
                            PlayAnim("app", 0.25f);
                        }

                        break;
                    case "2":
                        _F1 = false;
                        _F3 = false;
                        SetObjActive(F3, false);
                        SetObjActive(F1, false);
                        _F2 = !_F2;
                        if (_F2)
                        {
                            SetObjActive(F2, true);
                            SetAnimSpeed("app", 0);
                        }
                        else
                        {
                            SetObjActive(F2, false);

                            PlayAnim("app", 0.25f);
                        }

                        break;
                    case "3":
                        _F2 = false;
                        _F1 = false;
                        SetObjActive(F1, false);
                        SetObjActive(F2, false);
                        _F3 = !_F3;
                        if (_F3)
                        {
                            SetObjActive(F3, true);
                            SetAnimSpeed("app", 0);
                        }
                        else
                        {
                            SetObjActive(F3, false);
                            PlayAnim("app", 0.25f);
                        }

                        break;
                }
            }
        }

        protected override void OnStart()
        {
            // Layer 1 separates tu from default-layer clips, so it can play together with zheng3,
            // which the step 3 handlers start just before it.
            SetAnimLayer("tu", 1);
            // _Time stays zero when reJiAnim is missing, and Zhuan then exits before it uses
            // _Time.
            if (reJiAnim)
                _Time = GetAnimLength(reJiAnim, "xiqi")/0.1f;
            SetObjActive(neiranji, false);
            SetObjActive(zhengqiji, false);
            SetObjActive(tu, false);

            SetObjActive(F1, false);
            SetObjActive(F2, false);
            SetObjActive(F3, false);
        }
    }
}
