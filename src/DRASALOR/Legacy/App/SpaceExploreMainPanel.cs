using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.Legacy.App
{
    /// <summary>
    /// Main panel of the flight lessons (SpaceExploreCharacterBase). The feature button starts the
    /// flight at step 0; each step ends with 3003, which shows the next button, and the next button
    /// sends the following step (6012). After the last step it sends the autoplay step, which flies
    /// the whole flight again by itself.
    /// </summary>
    public class SpaceExploreMainPanel : LegacyMainPanel
    {
        private const ushort ShowNextBtnMsgId = 3003;
        private const ushort LaunchingMsgId = 6012;
        private const int AutoPlayStep = 9;

        private Button _NextBtn;
        private int _Step;

        protected override void OnAwake()
        {
            m_MsgIds = new List<ushort> { ShowNextBtnMsgId };
            RegistSelf(this, m_MsgIds);
        }

        public override void ProcessEvent(LegacyMsgBase msg)
        {
            if (msg.MsgId == ShowNextBtnMsgId)
            {
                SetObjActive(_NextBtn, true);
            }
        }

        protected override void ClickInit()
        {
            SetObjActive(_NextBtn, false);
            base.ClickInit();
        }

        protected override void ClickFeature()
        {
            _Step = 0;
            SetObjActive(_NextBtn, false);
            base.ClickFeature();
        }

        private void ClickNext()
        {
            SetObjActive(_NextBtn, false);
            _Step = Mathf.Min(_Step + 1, AutoPlayStep);
            SendIntMsg(LaunchingMsgId, _Step);
        }

        protected override void Start()
        {
            base.Start();
            _NextBtn = this.GetChildT<Button>(LegacyUIName.BTN_NEXT, true);
            AddBtnClickEvent(_NextBtn, ClickNext);
            SetObjActive(_NextBtn, false);
        }
    }
}
