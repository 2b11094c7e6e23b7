/*
 * Stages a small bulb power lesson. Button handlers rebuild each Concept step by toggling heiban
 * and the banshu objects and playing named clips, and the Introduce, Concept and App entry points
 * reset through InitCharacter first. Clip callbacks registered in OnStart reveal banshu pieces and
 * write power values into u, and the V coroutine clears that text after 3.5 seconds. App mode
 * hides the character for a drag task; afterwards the open clip's callbacks raise the light and
 * start liu and hua, and float messages then scrub hua and step the light intensity.
 */
using System.Collections;
using UnityEngine;
using DRASALOR.Core;

namespace DRASALOR.App
{
    public class SmallBulbPowerController : PhysicsEXPCharacterBase
    {
        [Foldout("对象")]
        public GameObject heiban, banshu1, banshu2, banshu3;
        public TextMesh u, shi;
        public Light li;
        [Foldout("Time")]
        public float t1 = 4.04f, t2 = 10.1f, t3 = 17.02f, t4 = 5.1f, t5 = 1.06f;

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
                            PlayAnim("zhuang", 1f);
                            break;
                        case 1:
                            SetObjActive(heiban, false);
                            ResetAnim("idle");
                            PlayAnim("xian", 1f);
                            break;
                        case 2:
                            SetObjActive(banshu1, false);
                            SetObjActive(banshu2, false);
                            SetObjActive(banshu3, false);
                            PlayAnim("shiyan1", 0.35f);
                            break;
                        case 3:
                            SetObjActive(banshu1, true);
                            SetObjActive(banshu2, false);
                            SetObjActive(banshu3, false);
                            PlayAnim("shiyan2", 0.35f);
                            break;
                        case 4:
                            SetObjActive(shi, false);
                            SetObjActive(u, false);
                            SetObjActive(banshu1, true);
                            SetObjActive(banshu2, true);
                            SetObjActive(banshu3, false);
                            PlayAnim("shiyan3", 0.35f);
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
                            // Cancels a pending V, so a stale clear cannot blank u after this step
                            // starts.
                            StopAllCoroutines();
                            SetObjActive(u, false);
                            SetObjActive(shi, false);
                            ResetAnim("idle");
                            PlayAnim("zhuang", 1f);
                            break;
                        case 1:
                            PlayAnim("xian", 1f);
                            break;
                        case 2:
                            SetObjActive(heiban, true);
                            SetObjActive(banshu1, false);
                            SetObjActive(banshu2, false);
                            SetObjActive(banshu3, false);
                            PlayAnim("shiyan1", 0.35f);
                            break;
                        case 3:
                            SetObjActive(banshu1, true);
                            PlayAnim("shiyan2", 0.35f);
                            break;
                        case 4:
                            SetObjActive(banshu1, true);
                            SetObjActive(banshu2, true);
                            PlayAnim("shiyan3", 0.35f);
                            break;
                        case 5:
                            // Replays the whole shiyan clip with every banshu shown, so its
                            // callbacks rewrite the power readings.
                            SetObjActive(u, true);
                            SetObjActive(banshu1, true);
                            SetObjActive(banshu2, true);
                            SetObjActive(banshu3, true);
                            PlayAnim("shiyan", 0.5f);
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
            // Runs the base reset first, then stops coroutines, closes the operate panel, hides
            // the board objects and texts, and rewinds to idle. The light is turned off only when
            // li is assigned.
            base.InitCharacter();
            StopAllCoroutines();
            CloseUIView(UIPanelName.OperatePanel);

            SetObjActive(heiban, false);
            SetObjActive(banshu1, false);
            SetObjActive(banshu2, false);
            SetObjActive(banshu3, false);

            SetObjActive(u, false);
            SetObjActive(shi, false);
            StopAllAnim();
            ResetAnim("idle");
            if (li) li.intensity = 0;
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(u, true);
            PlayAnim("shiyan", 0.5f);
            DOShowCharacter(1, 0.5f, false);
        }

        protected override void ClickConcept()
        {
            InitCharacter();

            PlayAnim("zhuang", 1f);
            DOShowCharacter(1, 0.5f, false);
        }

        protected override void ClickApp()
        {
            InitCharacter();
            // Speed 0 holds hua for later scrubbing while the character is swapped for the drag
            // objects.
            PlayAnim("hua", 0);
            SetObjActive(m_Character, false);
            SetObjActive(m_Drag, true);
            SetObjActive(m_Replace, true);
            ShowDrag(0.03f);
        }

        protected override void FinishAllDrag()
        {
            // The open clip's callbacks, Open at t5 and OpenEnd at its end, raise the light and
            // start liu and hua.
            SwitchAppTxt(1);
            PlayAnim("open", 1f);
        }

        protected override void OpenAnim()
        {
            PlayAnim("shiyan", 0.5f);
            base.OpenAnim();
        }

        protected override void EvvetoIEvent(MsgBase msg)
        {
            // Divides by 4 so values 0 to 4 span hua's full normalized time. The switch matches
            // only exact whole values, giving intensity 20 + 20 × value. A value of 2 sets hua to
            // 0.5 and intensity to 60, while 2.5 moves hua to 0.625 and leaves the intensity
            // unchanged.
            if (msg is MsgFloat m)
            {
                SetAnimNormalizedTime("hua", m.Value / 4);
                switch (m.Value)
                {
                    case 0:
                        if (li)
                        {
                            li.intensity = 20;
                        }
                        break;
                    case 1:
                        if (li)
                        {
                            li.intensity = 40;
                        }
                        break;
                    case 2:
                        if (li)
                        {
                            li.intensity = 60;
                        }
                        break;
                    case 3:
                        if (li)
                        {
                            li.intensity = 80;
                        }
                        break;
                    case 4:
                        if (li)
                        {
                            li.intensity = 100;
                        }
                        break;
                }

            }
        }

        protected override void OnStart()
        {
            // Puts open, hua and liu on layers 2, 3 and 4 and chains the callbacks: shiyan writes
            // blank, then 0.2 W, 0.73 W and 0.96 W at t1, t2 and t3.
            SetAnimLayer("open", 2);
            SetAnimLayer("hua", 3);
            SetAnimLayer("liu", 4);
            m_Animation.AddClipStartCallback("shiyan", P0)
                .AddClipCallback("shiyan", t1, P1)
                .AddClipCallback("shiyan", t2, P25)
                .AddClipCallback("shiyan", t3, P3)
                .AddClipCallback("shiyan1", t4, Shi1)
                .AddClipCallback("shiyan2", t4, Shi2)
                .AddClipCallback("shiyan3", t4, Shi3)
                .AddClipCallback("open", t5, Open)
                .AddClipEndCallback("open", OpenEnd);
            // u starts as a single space, the same text that P0 and the V coroutine write.
            SetText(u," ");
            SetObjActive(shi, false);
            SetObjActive(heiban, false);
            SetObjActive(banshu1, false);
            SetObjActive(banshu2, false);
            SetObjActive(banshu3, false);
        }


        protected override void Destroy()
        {
            RemoveAnimAllEvent();
        }


        /// <summary>
        /// Dims the light to 15 as liu starts, before OpenEnd raises it to 20.
        /// </summary>
        private void Open()
        {
            if (li)
                li.intensity = 15;
            PlayAnim("liu", 1f);
        }

        /// <summary>
        /// Light 20 matches the intensity for value 0. The int message 3030 with 0 and the message
        /// 3027 are sent after hua is held at its start.
        /// </summary>
        private void OpenEnd()
        {
            if (li) li.intensity = 20;
            PlayAnim("hua", 0);
            SendIntMsg(3030, 0);
            SendMsg(3027);
        }

        /// <summary>
        /// Each power callback starts its own V by name. With the default t1 of 4.04 s, the text
        /// appears then and is cleared at about 7.54 s, before t2 at 10.1 s writes the next one.
        /// </summary>
        private void P1()
        {
            SetObjActive(shi, true);
            SetText(u, "P" + StringEx.Sized("实", 80) + "=0.2W");
            StartCoroutine("V");
        }

        private void P3()
        {
            SetObjActive(shi, true);
            SetText(u, "P" + StringEx.Sized("实", 80) + "=0.96W");
            StartCoroutine("V");
        }

        private void P0() { SetText(u," "); }
        private void P25()
        {
            SetObjActive(shi, true);
            SetText(u, "P" + StringEx.Sized("实", 80) + "=0.73W");
            StartCoroutine("V");
        }

        /// <summary>
        /// Reveal one banshu each as shiyan1, shiyan2 and shiyan3 reach t4.
        /// </summary>
        private void Shi3() { SetObjActive(banshu3, true); }
        private void Shi2() { SetObjActive(banshu2, true); }
        private void Shi1() { SetObjActive(banshu1, true); }

        IEnumerator V()
        {
            yield return new WaitForSeconds(3.5f);
            P0();
            SetObjActive(shi, false);
        }
    }
}
