/*
 * Steps a scene through an intro, four concept stages and an app stage by switching which objects
 * are active and which animations play. ClickBtnLeft and ClickBtnRight branch on the button state
 * and a progress index 0–3. Most concept cases hide what the neighbouring stage showed and show
 * their own objects, instead of resetting everything. InitCharacter is the common reset: it stops
 * coroutines and tweens, closes the operate panel, hides the objects and returns to "idle". The
 * DianChi and Open coroutines, started by name, wait one animation's length and then play the
 * follow-up animation; Open also opens the panel and shows u.
 */
using System.Collections;
using UnityEngine;
using DRASALOR.Core;
using DG.Tweening;

namespace DRASALOR.App
{
    /// <summary>
    /// 电能和电功率
    /// </summary>
    public class ElectricalEnergyAndPowerController : PhysicsCharacterBase
    {
        [Foldout("对象", true)]
        public GameObject benZi,dianCi, dianNengBiao, heiBan, maDa, riLi,shiYan,dengPao,xijei,xijei1,u;
        [Foldout("黑板", true)]
        public GameObject banshu1,banshu2;

        /// <summary>
        /// Looked up by panel name in OnStart and possibly null, so each use is guarded.
        /// </summary>
        private ElectricalEnergyAndPowerOperatePanel _OperatePanel;

        //重写方法
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce: // 点击场景介绍
                    ClickIntroduce();
                    break;
                case BtnState.Concept: // 点击概念教学
                    switch (progress)
                    {
                        case 0: // 介绍电池
                            // Going back to stage 0 hides the stage-1 objects and reshows heiBan,
                            // banshu1 and xijei1.
                            StopAllAnim();
                            ResetAnim("idle");
                            SetObjActive(dianCi, false);
                            SetObjActive(xijei, false);
                            SetObjActive(riLi, false);
                            SetObjActive(benZi, false);
                            SetObjActive(xijei1, true);
                            SetObjActive(heiBan, true);
                            SetObjActive(banshu1, true);
                            DOShowCharacter(1, 0.5f);
                            break;
                        case 1: // 认识电功
                            // Going back to stage 1 removes the stage-2 objects and stops "zhuan",
                            // which stage 2 started on its own layer.
                            StopAnim("zhuan");
                            SetObjActive(maDa, false);
                            SetObjActive(dengPao, false);
                            SetObjActive(dianNengBiao, true);
                            SetObjActive(xijei, true);
                            SetObjActive(riLi, true);
                            SetObjActive(benZi, true);
                            PlayAnim("rili");
                            DOShowCharacter(1, 0.5f);
                            break;
                        case 2: // 电功率
                            // StopAllCoroutines cancels an Open still waiting from stage 3.
                            // Otherwise it would later open the panel and show u after this case
                            // closed and hid them.
                            StopAllCoroutines();
                            SetObjActive(heiBan, false);
                            SetObjActive(shiYan, false);
                            SetObjActive(banshu2, false);
                            SetObjActive(u,false);
                            SetObjActive(maDa, true);
                            SetObjActive(dengPao, true);
                            PlayAnim("mada");
                            PlayAnim("zhuan");
                            if (_OperatePanel)
                                _OperatePanel.ClosePanel();
                            DOShowCharacter(1, 0.5f);
                            break;
                        case 3: // 电功计算
                            // Stage 3 starts from a full reset. Open then shows the panel and u
                            // only after the "open" clip has run its length.
                            InitCharacter();
                            SetObjActive(heiBan, true);
                            SetObjActive(shiYan, true);
                            SetObjActive(banshu2, true);
                            SetObjActive(u, false);
                            PlayAnim("open");
                            // Started by string name, so StopCoroutine("Open") or
                            // StopAllCoroutines can cancel it.
                            StartCoroutine("Open");
                            DOShowCharacter(1, 0.5f);
                            break;
                    }
                    break;
            }
        }

        //重写方法
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept: // 点击概念教学
                    switch (progress)
                    {
                        case 0: // 介绍电池
                            StopAllAnim();
                            ResetAnim("idle");
                            // Cancels a DianChi started by the intro so "dianchiLiu" does not
                            // begin over this stage. Stopping by name works because DianChi is
                            // always started by its string name.
                            StopCoroutine("DianChi");
                            SetObjActive(dianCi, false);
                            SetObjActive(dianNengBiao, true);
                            SetObjActive(heiBan, true);
                            SetObjActive(banshu1, true);
                            SetObjActive(xijei1, true);
                            DOShowCharacter(1, 0.5f);
                            break;
                        case 1: // 认识电功
                            // Forward to stage 1: the stage-0 blackboard set is hidden before the
                            // rili objects appear.
                            SetObjActive(heiBan, false);
                            SetObjActive(banshu1, false);
                            SetObjActive(xijei1, false);
                            SetObjActive(xijei, true);
                            SetObjActive(riLi, true);
                            SetObjActive(benZi, true);
                            PlayAnim("rili");
                            DOShowCharacter(1, 0.5f);
                            break;
                        case 2: // 电功率
                            // Forward to stage 2: all stage-1 objects and the stage-0 blackboard
                            // pieces are hidden before maDa and dengPao appear.
                            SetObjActive(dianNengBiao, false);
                            SetObjActive(xijei, false);
                            SetObjActive(heiBan, false);
                            SetObjActive(banshu1, false);
                            SetObjActive(riLi, false);
                            SetObjActive(benZi, false);
                            SetObjActive(maDa, true);
                            SetObjActive(dengPao, true);
                            PlayAnim("mada");
                            PlayAnim("zhuan");
                            DOShowCharacter(1, 0.5f);
                            break;
                        case 3: // 电功计算
                            // Forward to stage 3 stops "zhuan" and hides the stage-2 objects. u
                            // stays hidden until Open shows it.
                            StopAnim("zhuan");
                            SetObjActive(maDa, false);
                            SetObjActive(dengPao, false);
                            SetObjActive(u, false);
                            SetObjActive(heiBan, true);
                            SetObjActive(shiYan, true);
                            SetObjActive(banshu2, true);
                            PlayAnim("open");
                            StartCoroutine("Open");
                            DOShowCharacter(1, 0.5f);
                            break;
                    }
                    break;
                case BtnState.App: // 点击实验观察
                    ClickApp();
                    break;
            }
        }

        public override void InitCharacter()
        {
            // Coroutines stop first so a waiting DianChi or Open cannot play an animation or
            // reactivate u after the reset.
            StopAllCoroutines();
            DOKill(m_Character);
            if(_OperatePanel)
                _OperatePanel.ClosePanel();
            SetObjActive(benZi,false);
            SetObjActive(dianCi, false);
            SetObjActive(dianNengBiao, false);
            SetObjActive(heiBan, false);
            SetObjActive(maDa, false);
            SetObjActive(riLi, false);
            SetObjActive(shiYan, false);
            SetObjActive(dengPao, false);
            SetObjActive(banshu1, false);
            SetObjActive(banshu2, false);
            SetObjActive(xijei1, false);
            SetObjActive(xijei, false);
            SetObjActive(u,false);
            // Animations are stopped and "idle" restored after the objects are hidden.
            StopAllAnim();
            ResetAnim("idle");
        }

        protected override void ClickIntroduce()
        {
            // Every top-level entry point resets first, so it does not depend on the previous
            // stage's leftovers.
            InitCharacter();
            SetObjActive(dianCi, true);
            DOShowCharacter(1, 0.5f, false);
            PlayAnim("dianchiOpen");
            StartCoroutine("DianChi");
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(dianNengBiao, true);
            SetObjActive(heiBan, true);
            SetObjActive(banshu1, true);
            SetObjActive(xijei1, true);
            DOShowCharacter(1, 0.5f, false);
        }

        protected override void ClickApp()
        {
            InitCharacter();
            SetObjActive(shiYan,true);
            SetObjActive(u,true);
            PlayAnim("liu");
            // The panel is opened and Time is called only once the show tween completes. The ?.
            // skips this when no tween is returned.
            DOShowCharacter(1, 0.5f, false)?.OnComplete(()=> 
            {
                if (_OperatePanel)
                {
                    _OperatePanel.OpenPanel();
                    _OperatePanel.Time();
                }
            });
        }

        //重写方法
        protected override void OpenAnim()
        {
            // Same intro sequence as ClickIntroduce, followed by the base open animation.
            PlayAnim("dianchiOpen");
            StartCoroutine("DianChi");
            base.OpenAnim();
        }

        protected override void OnStart()
        {
            _OperatePanel = this.GetUIViewT<ElectricalEnergyAndPowerOperatePanel>(UIPanelName.OperatePanel);

            // "zhuan" is assigned layer 1. Stage 2 plays it together with "mada", and stages 1 and
            // 3 stop it by name.
            SetAnimLayer("zhuan", 1);
            // Initial visibility matches InitCharacter except that dianCi is left as it is in the
            // scene.
            SetObjActive(benZi, false);
            SetObjActive(dianNengBiao, false);
            SetObjActive(heiBan, false);
            SetObjActive(maDa, false);
            SetObjActive(riLi, false);
            SetObjActive(shiYan, false);
            SetObjActive(dengPao, false);
            SetObjActive(banshu1, false);
            SetObjActive(banshu2, false);
            SetObjActive(xijei1, false);
            SetObjActive(u,false);
            SetObjActive(xijei, false);
        }

        IEnumerator DianChi()
        {
            // Waits the full length of "dianchiOpen" so "dianchiLiu" follows it. For example, a 2
            // s clip means "dianchiLiu" starts 2 s after the coroutine begins.
            yield return new WaitForSeconds(GetAnimLength("dianchiOpen"));
            PlayAnim("dianchiLiu");
        }

        IEnumerator Open()
        {
            // Waits out "open" before showing the panel and u and starting "liu". The guard covers
            // a panel that was not found.
            yield return new WaitForSeconds(GetAnimLength("open"));
            if (_OperatePanel)
                _OperatePanel.OpenPanel();
            SetObjActive(u,true);
            PlayAnim("liu");
        }
    }
}
