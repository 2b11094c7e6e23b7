/*
 * Stages a rated voltage and rated power lesson by showing and hiding scene objects, playing named
 * animation clips and rewriting the u and p text meshes. The left and right button handlers
 * rebuild each Concept step's scene for the progress index. The Introduce, Concept and App entry
 * points first call InitCharacter to reset shared state. Clip callbacks registered in OnStart
 * write step values as shiyan2 and shiyan3 play, and the Deng coroutine swaps the bulb material
 * after a delay. In App mode, float messages scrub the hua clip and recompute the readings.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using DRASALOR.Core;

namespace DRASALOR.App
{
    public class RatedVoltageAndRatedPowerController : PhysicsCharacterBase
    {
        [Foldout("物体")]
        public GameObject deng;
        public GameObject dianlu, xijei;
        [Foldout("Text")]
        public TextMesh u, p;
        [Foldout("灯")]
        public Light l;
        public GameObject zuo, kaiguan;
        [Foldout("Time")]
        public float time1 = 1.11f, time2 = 2.55f, time3 = 4.09f, time4 = 5.15f;
        public Material normal, replace;
        public MeshRenderer paoMesh;
        public GameObject li;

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
                            // Undoes step 1. The named coroutine is stopped before its objects are
                            // hidden, so its delayed material swap cannot run afterwards.
                            StopCoroutine("Deng");
                            SetObjActive(li, false);
                            SetObjActive(deng, false);
                            SetObjActive(dianlu, true);
                            SetObjActive(zuo, true);
                            SetObjActive(kaiguan, true);
                            SetObjActive(u, true);
                            SetObjActive(p, true);
                            PlayAnim("shiyan2", 0.5f);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 1:
                            SetObjActive(dianlu, false);
                            SetObjActive(li, true);
                            SetObjActive(deng, true);
                            SetSharedMaterial(paoMesh, normal);
                            DOShowCharacter(1, 0.5f, true);
                            StartCoroutine("Deng");
                            break;
                        case 2:
                            InitCharacter();
                            SetObjActive(dianlu, true);
                            SetObjActive(u, true);
                            SetObjActive(p, false);
                            PlayAnim("shiyan3", 0.5f);
                            DOShowCharacter(1, 0.5f, true);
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
                            SetObjActive(u, true);
                            SetObjActive(p, true);
                            PlayAnim("shiyan2", 0.5f);
                            break;
                        case 1:
                            SetObjActive(dianlu, false);
                            SetObjActive(deng, true);
                            SetObjActive(li, true);
                            SetSharedMaterial(paoMesh, normal);
                            DOShowCharacter(1, 0.5f, true);
                            StartCoroutine("Deng");
                            break;
                        case 2:
                            // Step 1 may have let Deng finish, which hides zuo and kaiguan and
                            // shows xijei, so all three are put back here.
                            StopCoroutine("Deng");
                            SetObjActive(li, false);
                            SetObjActive(deng, false);
                            SetObjActive(xijei, false);
                            SetObjActive(zuo, true);
                            SetObjActive(kaiguan, true);
                            SetObjActive(dianlu, true);
                            SetObjActive(u, true);
                            SetObjActive(p, false);
                            PlayAnim("shiyan3", 0.5f);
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
        /// Returns the scene to a common baseline: it stops tweens on the character and the Deng
        /// coroutine, closes the operate panel and restores the normal bulb material that Deng
        /// replaces. It leaves u and p as they are, so each caller sets them.
        /// </summary>
        public override void InitCharacter()
        {
            DOKill(m_Character);
            StopCoroutine("Deng");
            CloseUIView(UIPanelName.OperatePanel);
            SetSharedMaterial(paoMesh, normal);
            SetObjActive(deng, false);
            SetObjActive(dianlu, false);
            SetObjActive(li, false);
            SetObjActive(xijei, false);
            SetObjActive(zuo, true);
            SetObjActive(kaiguan, true);
            StopAllAnim();
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(dianlu, true);
            SetObjActive(u, false);
            SetObjActive(p, false);
            PlayAnim("shiyan1", 0.5f);
            DOShowCharacter(1, 0.5f, false);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(dianlu, true);
            SetObjActive(u, true);
            SetObjActive(p, true);
            PlayAnim("shiyan2", 0.5f);
            DOShowCharacter(1, 0.5f, false);
        }

        protected override void ClickApp()
        {
            InitCharacter();
            SetObjActive(dianlu, true);
            // Speed 0 holds hua still so incoming float values can position it. The texts start at
            // the readings for value 0, and the panel opens only after the character has finished
            // showing.
            l.intensity = 10;
            PlayAnim("liu", 1f);
            PlayAnim("hua", 0);
            SetText(u, "U=1.0V");
            SetText(p, "P=0.20W");
            DOShowCharacter(1, 0.5f, false).OnComplete(() =>
            {
                SetObjActive(u, true);
                SetObjActive(p, true);
                OpenUIView(UIPanelName.OperatePanel);
            });
        }

        protected override void OpenAnim()
        {
            PlayAnim("shiyan1", 0.5f);
            base.OpenAnim();
        }

        /// <summary>
        /// Maps a value v in 0..1 to hua's normalized time, to U = 1 + 2v volts and to P = 0.2 +
        /// 0.76v watts; for example, v 0.5 gives U=2.0V and P=0.58W. Messages other than MsgFloat
        /// are ignored here.
        /// </summary>
        protected override void EvvetoIEvent(MsgBase msg)
        {
            if (msg is MsgFloat m)
            {
                SetAnimNormalizedTime("hua", m.Value);
                SetText(u, "U=" + (1f + 2f * m.Value).ToString("f1") + "V");
                SetText(p, "P=" + (0.2f + 0.76f * m.Value).ToString("f2") + "W");
            }
        }

        protected override void OnStart()
        {
            SetSharedMaterial(paoMesh, normal);
            // Puts liu on layer 1 and chains clip callbacks. shiyan2 steps the readings through 0,
            // 2.5, 3, 1 and 0 volts, so at the default time2 of 2.55 s the texts read U=3V and
            // P=0.96W. shiyan3 steps the comparison text through =, > and < and then back to
            // blank.
            SetAnimLayer("liu", 1)
                .AddClipStartCallback("shiyan2", P0)
                .AddClipCallback("shiyan2", time1, P25)
                .AddClipCallback("shiyan2", time2, P3)
                .AddClipCallback("shiyan2", time3, P1)   
                .AddClipCallback("shiyan2", time4, P0)
                .AddClipStartCallback("shiyan3", V)
                .AddClipCallback("shiyan3", time1, Vdeng)
                .AddClipCallback("shiyan3", time2, Vda)
                .AddClipCallback("shiyan3", time3, Vxiao)
                .AddClipCallback("shiyan3", time4, V);

            SetObjActive(u, false);
            SetObjActive(p, false);
            SetObjActive(xijei, false);
            SetObjActive(deng, false);
            SetObjActive(li, false);
        }

        /// <summary>
        /// Removes the animation callbacks chained in OnStart.
        /// </summary>
        protected override void Destroy()
        {
            RemoveAnimAllEvent();
        }

        /// <summary>
        /// Started and stopped by its string name, because StopCoroutine with a name only stops
        /// coroutines started through the string overload. After 12 seconds it switches the bulb to
        /// the replace material, hides li, zuo and kaiguan, and shows xijei.
        /// </summary>
        IEnumerator Deng()
        {
            yield return new WaitForSeconds(12);
            SetSharedMaterial(paoMesh, replace);
            SetObjActive(li, false);
            SetObjActive(zuo, false);
            SetObjActive(kaiguan, false);
            SetObjActive(xijei, true);
        }

        /// <summary>
        /// Writes a comparison between the two U labels built by StringEx.Sized at size 75.
        /// </summary>
        private void Vxiao()
        {
            SetText(u, "U" + StringEx.Sized("实", 75) + "<U" + StringEx.Sized("额", 75));
        }

        private void Vda()
        {
            SetText(u, "U" + StringEx.Sized("实", 75) + ">U" + StringEx.Sized("额", 75));
        }

        private void Vdeng()
        {
            SetText(u, "U" + StringEx.Sized("实", 75) + "=U" + StringEx.Sized("额", 75));
        }
        private void V() { SetText(u, " "); }
        private void V1() { SetText(u, "U=1V"); }
        private void V3() { SetText(u, "U=3V"); }
        private void V0() { SetText(u, "U=0V"); }
        private void V25() { SetText(u, "U=2.5V"); }
        /// <summary>
        /// Each P helper first sets U through its V helper, so the voltage and power shown always
        /// form a matching pair.
        /// </summary>
        private void P1() { V1();SetText(p, "P=0.2W"); }
        private void P3() { V3();SetText(p, "P=0.96W"); }
        private void P0() { V0();SetText(p, "P=0W"); }
        private void P25() { V25();SetText(p, "P=0.75W");}
    }
}
