/*
 * Runs a lesson with three modes: an introduction, a concept walkthrough stepped by the left and
 * right buttons, and an interactive app loop. In the app loop, ClickApp shows heiban and rezhi and
 * then plays "fang". When that clip ends, CalorificValueOfFuelOperatePanel opens, and its confirm
 * button sends a piece count, a weighted total and a match flag back through EvvetoIEvent. The
 * handler stores these values and plays "shou". When "shou" ends, its callback shrinks the spawned
 * pieces and animates the two fill bars, then starts the App coroutine, which resets the scene and
 * plays "fang" again. The three spawn lists and the counters are shared by these callbacks, and
 * InitCharacter clears all of them except _Count.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DRASALOR.Core;

using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.App
{
    public class CalorificValueOfFuelController : PhysicsCharacterBase
    {
        #region SerializeField

        [Foldout("对象", true)] public GameObject huo;
        public GameObject fangkuai;
        public GameObject kapian;
        /// <summary>
        /// 木材
        /// </summary>
        public GameObject mu;
        public GameObject huopen;
        public GameObject ranliao;
        public GameObject rezhi;
        public GameObject heiban;

        [Foldout("App", true)] public GameObject yanwu;
        public GameObject zhu;
        public Image shenyu;
        public Image wendu;
        public Text shenyuTxt;
        public Text wenduTxt;

        [Foldout("Prefabs", true)] public GameObject mucai;
        public GameObject yanmei;
        public GameObject jiaotan;
        public Transform parent;
        public Transform muCaiPos;
        public Transform yanMeiPos;
        public Transform jiaoTanPos;

        #endregion

        #region Field

        /// <summary>
        /// Each list holds the instances spawned by its Add method. Sub removes one random entry
        /// and destroys it, and InitCharacter destroys and clears them all, so each live spawned
        /// piece sits in one list.
        /// </summary>
        readonly List<GameObject> _MuCaiObjs = new List<GameObject>(10);
        readonly List<GameObject> _JiaoTanObjs = new List<GameObject>(10);
        readonly List<GameObject> _YanMeiObjs = new List<GameObject>(10);

        /// <summary>
        /// _B, _Num and _Value are copied from the panel's message in EvvetoIEvent and read later
        /// by the "shou" clip-end callback. _Count counts consecutive non-matching results. It is
        /// reset by a match, by a total of exactly 33.6, or by the three mode-entry methods, but
        /// not by InitCharacter.
        /// </summary>
        bool _B;
        int _Count;
        int _Num;
        float _Value;

        /// <summary>
        /// Fetched in OnStart, and every use is null-checked, so the scene still runs without the
        /// panel.
        /// </summary>
        CalorificValueOfFuelOperatePanel _OperatePanel;

        #endregion

        #region Functions

        /// <summary>
        /// 木材添加
        /// </summary>
        public void MuCaiAdd(int i)
        {
            // Makes the panel's confirm button pressable, then spawns a copy of the prefab under
            // parent at muCaiPos. The copy gets a random yaw of 0 to 179 degrees, because the
            // integer Random.Range excludes its maximum, and a uniform scale of 0.8.
            if (_OperatePanel) _OperatePanel.Show();
            var obj = Instantiate(mucai);
            obj.transform.parent = parent;
            obj.transform.position = muCaiPos.position;
            obj.transform.localEulerAngles = Vector3.up * Random.Range(0, 180);
            obj.transform.localScale = Vector3.one * 0.8f;

            _MuCaiObjs.Add(obj);
        }

        public void MuCaiSub(int i)
        {
            // Hide greys the confirm button only when all three panel counters read zero. The
            // piece removed is a random one, not the newest.
            if (_OperatePanel) _OperatePanel.Hide();
            var obj = _MuCaiObjs.GetRandom();
            _MuCaiObjs.Remove(obj);
            obj.Destroy();
        }

        /// <summary>
        /// 焦炭添加
        /// </summary>
        public void JiaoTanAdd(int i)
        {
            // Same steps as MuCaiAdd, using the jiaotan prefab, jiaoTanPos and its own list.
            if (_OperatePanel) _OperatePanel.Show();
            var obj = Instantiate(jiaotan);
            obj.transform.parent = parent;
            obj.transform.position = jiaoTanPos.position;
            obj.transform.localEulerAngles = Vector3.up * Random.Range(0, 180);
            obj.transform.localScale = Vector3.one * 0.8f;

            _JiaoTanObjs.Add(obj);
        }

        public void JiaoTanSub(int i)
        {
            // Same steps as MuCaiSub, applied to the jiaotan list.
            if (_OperatePanel) _OperatePanel.Hide();
            var obj = _JiaoTanObjs.GetRandom();
            _JiaoTanObjs.Remove(obj);
            obj.Destroy();
        }

        /// <summary>
        /// 烟煤添加
        /// </summary>
        public void YanMeiAdd(int i)
        {
            // Same steps as MuCaiAdd, using the yanmei prefab, yanMeiPos and its own list.
            if (_OperatePanel) _OperatePanel.Show();
            var obj = Instantiate(yanmei);
            obj.transform.parent = parent;
            obj.transform.position = yanMeiPos.position;
            obj.transform.localEulerAngles = Vector3.up * Random.Range(0, 180);
            obj.transform.localScale = Vector3.one * 0.8f;

            _YanMeiObjs.Add(obj);
        }

        public void YanMeiSub(int i)
        {
            // Same steps as MuCaiSub, applied to the yanmei list.
            if (_OperatePanel) _OperatePanel.Hide();
            var obj = _YanMeiObjs.GetRandom();
            _YanMeiObjs.Remove(obj);
            obj.Destroy();
        }

        /// <summary>
        /// Steps the walkthrough backwards. Each case hides what the neighbouring step had shown,
        /// then shows the objects and clip that belong to the current progress. In the Introduce
        /// state it restarts the introduction instead.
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
                            ///火
                            SetObjActive(fangkuai, false);
                            SetObjActive(huo);
                            PlayAnim("huo2", 0.3f);
                            DOShowCharacter();
                            break;
                        case 1:
                            ///方块
                            SetObjActive(kapian, false);
                            SetObjActive(heiban, false);
                            SetObjActive(fangkuai);
                            PlayAnim("kuai", 0.3f);
                            DOShowCharacter();
                            break;
                        case 2:
                            SetObjActive(mu, false);
                            SetObjActive(heiban);
                            SetObjActive(kapian);
                            PlayAnim("ka", 0.25f);
                            DOShowCharacter();
                            break;
                        case 3:
                            SetObjActive(huopen, false);
                            SetObjActive(mu);
                            PlayAnim("mu", 0.3f);
                            DOShowCharacter();
                            break;
                        case 4:
                            // This step plays no clip, so any running animation is stopped before
                            // huopen is shown.
                            StopAllAnim();
                            SetObjActive(heiban, false);
                            SetObjActive(ranliao, false);
                            SetObjActive(huopen);
                            DOShowCharacter();
                            break;
                        case 5:
                            // This case resets the whole scene, including tweens and spawned
                            // pieces, before showing ranliao and heiban, so nothing from another
                            // step stays visible.
                            InitCharacter();
                            SetObjActive(ranliao);
                            SetObjActive(heiban);
                            PlayAnim("ran", 0.25f);
                            DOShowCharacter();
                            break;
                    }

                    break;
            }
        }

        /// <summary>
        /// Steps the walkthrough forwards, hiding the previous step's objects. In the App state it
        /// restarts the interactive loop through ClickApp.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            PlayAnim("huo2", 0.3f);
                            DOShowCharacter();
                            break;
                        case 1:
                            ///方块
                            SetObjActive(huo, false);
                            SetObjActive(fangkuai);
                            PlayAnim("kuai", 0.3f);
                            DOShowCharacter();
                            break;
                        case 2:
                            SetObjActive(fangkuai, false);
                            SetObjActive(kapian);
                            SetObjActive(heiban);
                            PlayAnim("ka", 0.25f);
                            DOShowCharacter();
                            break;
                        case 3:
                            SetObjActive(heiban, false);
                            SetObjActive(kapian, false);
                            SetObjActive(mu);
                            PlayAnim("mu", 0.3f);
                            DOShowCharacter();
                            break;
                        case 4:
                            StopAllAnim();
                            SetObjActive(mu, false);
                            SetObjActive(huopen);
                            DOShowCharacter();
                            break;
                        case 5:
                            SetObjActive(huopen, false);
                            SetObjActive(heiban);
                            SetObjActive(ranliao);
                            PlayAnim("ran", 0.25f);
                            DOShowCharacter();
                            break;
                    }

                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// Returns the scene to idle. StopAllCoroutines also cancels a pending App restart. Spawned
        /// pieces are destroyed, the bars go back to 0.2 fill with "20" and full fill with "100",
        /// and the tip and operate panels close. _Count survives this reset, so misses keep adding
        /// up across automatic restarts.
        /// </summary>
        public override void InitCharacter()
        {
            StopAllCoroutines();

            DOKill(m_Character, false);

            SetObjActive(huo, false);
            SetObjActive(fangkuai, false);
            SetObjActive(kapian, false);
            SetObjActive(mu, false);
            SetObjActive(huopen, false);
            SetObjActive(ranliao, false);
            SetObjActive(rezhi, false);
            SetObjActive(heiban, false);
            SetObjActive(yanwu, false);
            SetObjActive(zhu, false);

            _B = false;
            _Num = 0;
            _Value = 0;

            // Destroying before Clear ensures that no instance stays in the scene without a list
            // entry.
            _MuCaiObjs.ForEach(o => { o.Destroy(); });
            _JiaoTanObjs.ForEach(o => { o.Destroy(); });
            _YanMeiObjs.ForEach(o => { o.Destroy(); });

            _MuCaiObjs.Clear();
            _JiaoTanObjs.Clear();
            _YanMeiObjs.Clear();

            // Killing the tweens first stops a running "shou" fill from overwriting these values.
            // Because DOKill does not complete the tween here, its OnComplete restart also never
            // fires.
            if (wendu)
            {
                wendu.DOKill();
                wendu.fillAmount = 0.2f;
            }

            if (shenyu)
            {
                shenyu.DOKill();
                shenyu.fillAmount = 1f;
            }

            if (wenduTxt)
            {
                wenduTxt.text = "20";
            }

            if (shenyuTxt)
            {
                shenyuTxt.text = "100";
            }

            CloseUIView(UIPanelName.TipPanel);

            if (_OperatePanel) _OperatePanel.ClosePanel();

            StopAllAnim();
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            // Entering a mode is one of the places that clears the miss counter.
            _Count = 0;
            SetObjActive(huo);
            PlayAnim("huo1", 0.3f);
            DOShowCharacter(0.333f, 0.5f, false);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            _Count = 0;
            SetObjActive(huo);
            PlayAnim("huo2", 0.3f);
            DOShowCharacter(0.333f, 0.5f, false);
        }

        protected override void ClickApp()
        {
            // Starts the interactive loop. "fang" plays only after the fade-in tween completes,
            // and the "fang" end callback set up in OnStart opens the operate panel. If
            // DOShowCharacter returns no tween, the null-conditional skips the clip.
            InitCharacter();
            _Count = 0;
            SetObjActive(heiban);
            SetObjActive(rezhi);
            ResetAnim("idle");
            DOShowCharacter(0.333f, 0.5f, false)?.OnComplete(() =>
            {
                PlayAnim("fang", 1);
            });
        }

        protected override void EvvetoIEvent(MsgBase msg)
        {
            // Messages of any other type are ignored. The values go into fields because they are
            // read only when "shou" finishes.
            if (msg is MsgParam<int, float, bool> param)
            {
                _Num = param.Value1;
                _Value = param.Value2;
                _B = param.Value3;

                PlayAnim("shou", 1);
            }
        }

        protected override void OnCheckARCallBack(bool IsAR, Camera camera)
        {
            // After the base handling, gives the chosen camera a FlareLayer if it lacks one.
            base.OnCheckARCallBack(IsAR, camera);
            if (camera)
            {
                camera.gameObject.AddTIfNotExist<FlareLayer>();
            }
        }

        protected override void OpenAnim()
        {
            PlayAnim("huo1", 0.3f);
            base.OpenAnim();
        }

        #endregion

        #region UnityCallback

        protected override void OnStart()
        {
            _OperatePanel = this.GetUIViewT<CalorificValueOfFuelOperatePanel>(UIPanelName.OperatePanel, true);
            // These clip-end callbacks drive the app loop. When "fang" ends, the panel opens. When
            // "shou" ends, the result is played out using the values EvvetoIEvent stored.
            m_Animation.AddClipEndCallback("fang", () =>
                {
                    if (_OperatePanel) _OperatePanel.OpenPanel();
                }).
                AddClipEndCallback("shou", () =>
                {
                    int i = 0;
                    float sheng = 0;
                    float m = 0;

                    // Fewer pieces burn longer. With integer division, _Num 12 gives 120/12 = 10
                    // seconds, _Num 6 gives 20, and _Num 3 gives 40, which is clamped to 30.
                    float duration = Mathf.Clamp(120 / _Num, 10, 30);

                    // i selects the tip shown afterwards. m is the final fill of the wendu bar.
                    // sheng is the final fill of the shenyu bar and also the final scale of every
                    // piece. A matching combination gives i = 1, a full bar and nothing left over.
                    if (_B)
                    {
                        _Count = 0;
                        i = 1;
                        m = 1;
                        sheng = 0;
                    }
                    else if (_Value > 33.6f)
                    {
                        // Too much value: the temperature bar fills completely and the excess
                        // fraction remains. A total of 40 leaves (40 − 33.6) / 40 = 0.16 of each
                        // piece and of the shenyu bar.
                        _Count++;
                        i = 0;
                        m = 1;
                        sheng = (_Value - 33.6f) / _Value;
                    }
                    else if (_Value < 33.6f)
                    {
                        // Too little value: every piece burns away and the temperature falls
                        // short. A total of 16.8 gives m = 0.2 + 0.8 × 0.5 = 0.6. The 0.2 floor
                        // equals the reset fill, so the bar never moves downwards.
                        _Count++;
                        i = 2;
                        sheng = 0;
                        m = 0.2f + 0.8f * _Value / 33.6f;
                    }
                    else
                    {
                        // A total of exactly 33.6 without the match flag is treated like a match.
                        _Count = 0;
                        i = 1;
                        m = 1;
                        sheng = 0;
                    }

                    SetObjActive(zhu);

                    // Plays every particle system under parent, including those on inactive
                    // objects.
                    parent.GetComponentsInChildren<ParticleSystem>(true).
                        ForEach((j, par) => { par.Play(); });

                    if (!_JiaoTanObjs.IsNullOrEmpty())
                    {
                        _JiaoTanObjs.ForEach((o) =>
                        {
                            // Each piece scales linearly to sheng after the same 2-second delay
                            // and over the same duration as the bars. Pieces therefore vanish
                            // entirely unless the total exceeded 33.6.
                            o.transform.DOScale(sheng, duration).SetEase(Ease.Linear).
                                SetDelay(2);
                        });
                    }

                    if (!_MuCaiObjs.IsNullOrEmpty())
                    {
                        _MuCaiObjs.ForEach((o) =>
                        {
                            o.transform.DOScale(sheng, duration).SetEase(Ease.Linear).
                                SetDelay(2);
                        });
                    }

                    if (!_YanMeiObjs.IsNullOrEmpty())
                    {
                        _YanMeiObjs.ForEach((o) =>
                        {
                            o.transform.DOScale(sheng, duration).SetEase(Ease.Linear).
                                SetDelay(2);
                        });
                    }

                    // Only this tween's completion schedules the restart and the tip, so without
                    // wendu neither happens. While it fills, yanwu is shown once the fill passes
                    // 0.5, and the text shows the fill times 100, rounded up; for example, 0.2
                    // reads "20".
                    if (wendu)
                    {
                        wendu.DOFillAmount(m, duration).
                            SetEase(Ease.Linear).
                            SetDelay(2).OnUpdate(() =>
                            {
                                if (wendu.fillAmount > 0.5f)
                                {
                                    SetObjActive(yanwu);
                                }

                                if (wenduTxt)
                                {
                                    wenduTxt.text =
 Mathf.CeilToInt(wendu.fillAmount * 100).ToString();
                                }
                            }).OnComplete(() =>
                            {
                                // If the mode is left during the coroutine's 4-second wait,
                                // InitCharacter's StopAllCoroutines cancels it. After five or more
                                // misses in a row, the tip index is a random 3 or 4 instead of i.
                                StartCoroutine("App");
                                if (_Count >= 5)
                                {
                                    OpenUIView(UIPanelName.TipPanel, Random.Range(3, 5));
                                    return;
                                }

                                OpenUIView(UIPanelName.TipPanel, i);
                            });
                    }

                    if (shenyu)
                    {
                        // This bar and its text only mirror sheng and play no part in the loop's
                        // control flow.
                        shenyu.DOFillAmount(sheng, duration).
                            SetEase(Ease.Linear).
                            SetDelay(2).OnUpdate(() =>
                            {
                                if (shenyuTxt)
                                {
                                    shenyuTxt.text = Mathf.CeilToInt(shenyu.fillAmount * 100).ToString();
                                }
                            });
                    }
                });

            // Hides the scene objects at start, except huo, which keeps its state from the scene.
            SetObjActive(fangkuai, false);
            SetObjActive(kapian, false);
            SetObjActive(mu, false);
            SetObjActive(huopen, false);
            SetObjActive(ranliao, false);
            SetObjActive(rezhi, false);
            SetObjActive(heiban, false);
            SetObjActive(yanwu, false);
            SetObjActive(zhu, false);
        }

        /// <summary>
        /// Waits 4 seconds after the result, then resets the scene and replays "fang", whose end
        /// callback reopens the operate panel for another attempt.
        /// </summary>
        IEnumerator App()
        {
            yield return new WaitForSeconds(4);
            InitCharacter();
            SetObjActive(heiban);
            SetObjActive(rezhi);
            ResetAnim("idle");
            PlayAnim("fang", 1);
        }

        protected override void Destroy()
        {
            // Removes the animation event callbacks, including the clip-end callbacks added in
            // OnStart.
            RemoveAnimAllEvent();
        }

        #endregion
    }
}
