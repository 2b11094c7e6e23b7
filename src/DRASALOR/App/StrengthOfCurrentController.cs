/*
 * Drives a staged scene made of GameObjects, a light and two highlight effects, changing which
 * objects are shown as the Introduce, Concept and App modes move forward or back. ClickBtnRight
 * builds each Concept step going forward, ClickBtnLeft undoes it going back, and InitCharacter is
 * the shared reset behind every mode entry. In App mode the counter _DianChiCount is raised and
 * lowered by two message handlers. It picks which of dianchi1–dianchi4 is shown, sets the light
 * intensity once the open clip ends, and keeps the operate panel's Jia and Jian buttons in step.
 * When the close clip ends, a message goes to the operate panel.
 */
using DRASALOR.Core;
using System.Collections;
using UnityEngine;
using DG.Tweening;


namespace DRASALOR.App
{
    public class StrengthOfCurrentController : PhysicsCharacterBase
    {
        /// <summary>
        /// Same id that the operate panel registers for in OnAwake, so the two constants must stay
        /// equal or the panel never shows its Btn2 again after the close clip ends.
        /// </summary>
        private const ushort MsgCircuitClosed = 3027;

        #region Parmas
        #region 角色
        [Foldout("角色", true)]
        public GameObject xiwanchi;
        public GameObject heiban;
        public GameObject chongdiantou;
        public GameObject daoxian;
        public GameObject shiyan1;
        public GameObject shiyan2;
        public GameObject[] heiban1;
        public GameObject[] heiban2;
        public GameObject xijei;
        public GameObject dianchi1;
        public GameObject dianchi2;
        public GameObject dianchi3;
        public GameObject dianchi4;
        #endregion
        #region 视觉
        [Foldout("灯光",true)]
        public Light deng;
        #endregion
        #region 音
        #endregion
        #region 发
        [Foldout("发光",true)]
        public HighlightPlus.HighlightEffect kaiguan;
        public HighlightPlus.HighlightEffect dianyuan;
        #endregion
        #region 链接
        #endregion
        [Foldout("StrengthOfCurrent Params", true)]
        public float characterScale = 1f;

        /// <summary>
        /// Looked up once in OnStart and may be null, so every use below is guarded.
        /// </summary>
        private StrengthOfCurrentOperatePanel _OperatePanel;

        /// <summary>
        /// Picks which of dianchi1–dianchi4 is visible and which intensity Open gives the light; it
        /// starts at 1 and InitCharacter sets it back to 1, and the handlers only act on values 1
        /// to 4.
        /// </summary>
        private int _DianChiCount = 1;
        #endregion
        #region Method
        /// <summary>
        /// Steps backwards: each progress case restores the scene of the step being returned to,
        /// undoing what ClickBtnRight showed for the step being left.
        /// </summary>
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            if (btnState == BtnState.Introduce)
            {
                ClickIntroduce();
            }
            else if (btnState == BtnState.Concept)
            {
                switch (progress)
                {
                    // Leaving step 1 hides the heiban group and brings back shiyan1 with the step1
                    // clip.
                    case 0:
                        SetObjActive(heiban, false);
                        SetObjsActive(heiban1,false);
                        SetObjActive(xijei,false);
                        SetObjActive(chongdiantou,false);
                        SetObjActive(shiyan1,true);
                        DOShowCharacter(characterScale,0.5f);
                        PlayAnim("step1");
                        break;
                    case 1:
                        SetObjsActive(heiban2,false);
                        break;
                    // Step3 and all clips are stopped first so that a pending dianliu play cannot
                    // fire after the heiban scene is back.
                    case 2:
                        StopCoroutine("Step3");
                        StopAllAnim();
                        SetObjActive(daoxian,false);
                        SetObjActive(heiban,true);
                        SetObjsActive(heiban1,true);
                        SetObjsActive(heiban2,true);
                        SetObjActive(xijei,true);
                        SetObjActive(chongdiantou,true);
                        DOShowCharacter(characterScale,0.5f);
                        break;
                    // InitCharacter hides everything, including m_Desk, so daoxian and m_Desk have
                    // to be shown again after it.
                    case 3:
                        InitCharacter();
                        StartCoroutine("Step3");
                        PlayAnim("qupi");
                        SetObjActive(daoxian,true);
                        SetObjActive(m_Desk,true);
                        DOShowCharacter(characterScale,0.5f);
                        break;
                }
            }
        }

        /// <summary>
        /// Steps forwards: case n builds the scene for progress n and hides what the previous step
        /// showed.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            if (btnState == BtnState.Concept)
            {
                switch (progress)
                {
                    case 0:
                        SetObjActive(xiwanchi, false);
                        SetObjActive(m_Desk,true);
                        SetObjActive(shiyan1,true);
                        DOShowCharacter(characterScale,0.5f);
                        PlayAnim("step1");
                        break;
                    case 1:
                        StopAnim("step1");
                        SetObjActive(shiyan1,false);
                        SetObjActive(heiban,true);
                        SetObjsActive(heiban1,true);
                        SetObjActive(chongdiantou,true);
                        SetObjActive(xijei,true);
                        DOShowCharacter(characterScale,0.5f);
                        break;
                    case 2:
                        SetObjsActive(heiban2,true);
                        break;
                    // Step3 is started by name because Unity's StopCoroutine(string), used in
                    // ClickBtnLeft and InitCharacter, only stops coroutines that were started by
                    // name.
                    case 3:
                        StartCoroutine("Step3");
                        PlayAnim("qupi");
                        SetObjActive(xijei,false);
                        SetObjActive(heiban,false);
                        SetObjsActive(heiban1,false);
                        SetObjsActive(heiban2,false);
                        SetObjActive(chongdiantou,false);
                        SetObjActive(daoxian,true);
                        DOShowCharacter(characterScale,0.5f);
                        break;
                }
            }
            else if (btnState == BtnState.App)
            {
                ClickApp();
            }
        }

        /// <summary>
        /// Chains dianliu after qupi by waiting for qupi's length, since step 3 starts both at the
        /// same moment.
        /// </summary>
        IEnumerator Step3()
        {
            yield return new WaitForSeconds(GetAnimLength("qupi"));
            PlayAnim("dianliu");
        }

        /// <summary>
        /// Cancels the Step3 coroutine and the tweens on m_Character, sets the count back to 1 with
        /// the same intensity 5 that Open uses for 1, hides every prop except dianchi1, closes the
        /// operate panel and leaves the animator on idle.
        /// </summary>
        public override void InitCharacter()
        {
            StopCoroutine("Step3");
            DOKill(m_Character);
            _DianChiCount = 1;
            if(deng) deng.intensity = 5;
            SetMonoEnabled(deng, false);
            SetMonoEnabled(kaiguan,false);
            SetMonoEnabled(dianyuan,false);
            SetObjActive(xiwanchi,false);
            SetObjActive(heiban,false);
            SetObjActive(chongdiantou,false);
            SetObjActive(daoxian,false);
            SetObjActive(shiyan1,false);
            SetObjActive(shiyan2,false);
            SetObjsActive(heiban1,false);
            SetObjsActive(heiban2,false);
            SetObjActive(m_Desk,false);
            SetObjActive(xijei,false);
            SetObjActive(dianchi2,false);
            SetObjActive(dianchi3,false);
            SetObjActive(dianchi4,false);
            SetObjActive(dianchi1, true);
            CloseUIView(UIPanelName.OperatePanel);
            StopAllAnim();
            ResetAllAnim();
            ResetAnim("idle");
            PlayAnim("idle", 0f);
        }

        /// <summary>
        /// Resets, then grows m_Character from zero scale with an OutBack ease while xiwanchi is
        /// shown.
        /// </summary>
        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(xiwanchi, true);
            SetScale(m_Character, Vector3.zero);
            DOScale(m_Character, characterScale, 0.4f, 0f)?.SetEase(Ease.OutBack);
            PlayAnim("normal");
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(m_Desk,true);
            SetObjActive(shiyan1,true);
            SetScale(m_Character,Vector3.zero);
            DOScale(m_Character, characterScale, 0.4f, 0f)?.SetEase(Ease.OutBack);
            PlayAnim("step1");
        }

        /// <summary>
        /// The operate panel only opens in the tween's OnComplete, after the scale-in; if DOScale
        /// returns null, the null-conditional chain skips OnComplete and the panel stays closed.
        /// ResetAnim("open") clears the clip whose end handler is Open.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            StopAllAnim();
            ResetAnim("open");
            SetObjActive(m_Desk,true);
            SetObjActive(shiyan2,true);
            SetScale(m_Character,Vector3.zero);
            DOScale(m_Character,characterScale, 0.4f, 0f)?.SetEase(Ease.OutBack)?.OnComplete(() => OpenUIView(UIPanelName.OperatePanel));
        }

        protected override void ClickOpen()
        {
            PlayAnim("open");
        }

        /// <summary>
        /// Turns the light off at once, stops the liu clip that Open started, and plays close,
        /// whose end handler Close notifies the panel.
        /// </summary>
        protected override void ClickClose()
        {
            SetMonoEnabled(deng,false);
            StopAnim("liu");
            PlayAnim("close");
        }

        /// <summary>
        /// Switching one highlight on always switches the other off, so at most one of kaiguan and
        /// dianyuan is enabled.
        /// </summary>
        protected override void ClickBtnI(bool b)
        {
            SetMonoEnabled(kaiguan,b);
            SetMonoEnabled(dianyuan, false);
        }

        protected override void ClickBtnII(bool b)
        {
            SetMonoEnabled(kaiguan, false);
            SetMonoEnabled(dianyuan, b);
        }

        /// <summary>
        /// Raises the count and shows only the matching dianchi object. At 2 and 3 both panel
        /// buttons stay enabled, and at 4 Jia is disabled. Example: from 1, one call gives 2 and
        /// shows dianchi2. A value above 4 matches no case and leaves the scene unchanged.
        /// </summary>
        protected override void EvvetoIEvent(MsgBase msg)
        {
            _DianChiCount++;
            switch (_DianChiCount)
            {
                case 2:
                    SetObjActive(dianchi3,false);
                    SetObjActive(dianchi4,false);
                    SetObjActive(dianchi1,false);
                    SetObjActive(dianchi2,true);
                    if (_OperatePanel)
                    {
                        _OperatePanel.EnableJia();
                        _OperatePanel.EnableJian();
                    }
                    break;
                case 3:
                    SetObjActive(dianchi2,false);
                    SetObjActive(dianchi4,false);
                    SetObjActive(dianchi1,false);
                    SetObjActive(dianchi3,true);
                    if (_OperatePanel)
                    {
                        _OperatePanel.EnableJia();
                        _OperatePanel.EnableJian();
                    }
                    break;
                case 4:
                    SetObjActive(dianchi2,false);
                    SetObjActive(dianchi3,false);
                    SetObjActive(dianchi1,false);
                    SetObjActive(dianchi4,true);
                    if (_OperatePanel)
                    {
                        _OperatePanel.DisableJia();
                        _OperatePanel.EnableJian();
                    }
                    break;
            }
        }

        /// <summary>
        /// Mirrors the increment handler: it lowers the count, and at 1 it disables Jian so the
        /// panel stops offering a further decrease. A value below 1 matches no case.
        /// </summary>
        protected override void EvvetoIIEvent(MsgBase msg)
        {
            _DianChiCount--;
            switch (_DianChiCount)
            {
                case 1:
                    SetObjActive(dianchi2,false);
                    SetObjActive(dianchi3,false);
                    SetObjActive(dianchi4,false);
                    SetObjActive(dianchi1,true);
                    if (_OperatePanel)
                    {
                        _OperatePanel.EnableJia();
                        _OperatePanel.DisableJian();
                    }
                    break;
                case 2:
                    SetObjActive(dianchi3,false);
                    SetObjActive(dianchi4,false);
                    SetObjActive(dianchi1,false);
                    SetObjActive(dianchi2,true);
                    if (_OperatePanel)
                    {
                        _OperatePanel.EnableJia();
                        _OperatePanel.EnableJian();
                    }
                    break;
                case 3:
                    SetObjActive(dianchi2,false);
                    SetObjActive(dianchi4,false);
                    SetObjActive(dianchi1,false);
                    SetObjActive(dianchi3,true);
                    if (_OperatePanel)
                    {
                        _OperatePanel.EnableJia();
                        _OperatePanel.EnableJian();
                    }
                    break;
            }
        }

        /// <summary>
        /// Puts m_Character on the normal clip before the base opening runs.
        /// </summary>
        protected override void OpenAnim()
        {
            PlayAnim("normal");
            base.OpenAnim();
        }

        /// <summary>
        /// Caches the panel, puts liu on animator layer 1 and open/close on layer 2, and registers
        /// Open and Close as end handlers of those clips; Destroy removes these registrations. The
        /// rest hides the props as InitCharacter does, but leaves dianchi1 and xiwanchi as they
        /// are.
        /// </summary>
        protected override void OnStart()
        {
            _OperatePanel = GetUIViewT<StrengthOfCurrentOperatePanel>(UIPanelName.OperatePanel);
            SetAnimLayer("liu",1);
            SetAnimLayer("open",2);
            SetAnimLayer("close",2);
            
            AddAnimEndEvent("open", Open);
            AddAnimEndEvent("close", Close);
            
            SetMonoEnabled(kaiguan,false);
            SetMonoEnabled(dianyuan,false);
            SetMonoEnabled(deng,false);
            SetObjActive(heiban,false);
            SetObjActive(chongdiantou,false);
            SetObjActive(daoxian,false);
            SetObjActive(shiyan1,false);
            SetObjActive(shiyan2,false);
            SetObjsActive(heiban1,false);
            SetObjsActive(heiban2,false);
            SetObjActive(m_Desk,false);
            SetObjActive(xijei,false);
            SetObjActive(dianchi2,false);
            SetObjActive(dianchi3,false);
            SetObjActive(dianchi4,false);
        }

        protected override void Destroy()
        {
            RemoveAnimAllEvent();
        }
        /// <summary>
        /// Runs when open ends: enables the light, plays liu, and sets intensity from the count as
        /// 1→5, 2→20, 3→45, 4→60. For example, after two increments the count is 3 and the light
        /// gets 45.
        /// </summary>
        private void Open()
        {
            SetMonoEnabled(deng,true);
            PlayAnim("liu");
            switch (_DianChiCount)
            {
                case 2:
                    if (deng) deng.intensity = 20;
                    break;
                case 3:
                    if (deng) deng.intensity = 45;
                    break;
                case 1:
                    if (deng) deng.intensity = 5;
                    break;
                case 4:
                    if (deng) deng.intensity = 60;
                    break;
            }
        }

        /// <summary>
        /// The panel's ProcessEvent answers this id by showing its Btn2 again, which its open and
        /// close buttons had hidden.
        /// </summary>
        private void Close()
        {
            SendMsg(MsgCircuitClosed);
        }

        
        #endregion
    }
}
