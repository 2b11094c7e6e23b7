/*
 * Forwards each public call as one or two numbered messages through SendMsg. ShowTagOne,
 * ShowTagTwo and PlayPackAnimFinish send only when the matching setter has turned their flag on.
 * InitEvent clears all three flags, and Awake creates the inherited message objects.
 */
namespace DRASALOR.Legacy.App
{
    public class VinciAnimEvent : LegacyApplicationBase
    {
        private bool _IsPackFinish;
        private bool _IsShowTwo;
        private bool _IsShowOne;

        /// <summary>
        /// Turns all three gates off, so the gated methods send nothing until their setters are
        /// called again.
        /// </summary>
        public void InitEvent()
        {
            _IsShowOne = false;
            _IsShowTwo = false;
            _IsPackFinish = false;
        }

        public void SetShowOne(bool isShow = true)
        {
            _IsShowOne = isShow;
        }

        public void SetShowTwo(bool isShow = true)
        {
            _IsShowTwo = isShow;
        }

        public void SetIsPackFinish(bool isPackFinish = true)
        {
            _IsPackFinish = isPackFinish;
        }

        public void ShowTagOne()
        {
            // The flag is not cleared here, so each call while it is set repeats both the tag
            // sequence and message 6061.
            if (_IsShowOne)
            {
                ShowTagSeq(1);
                SendMsg(6061);
            }
        }
        public void ShowTagTwo()
        {
            if (_IsShowTwo)
            {
                ShowTagSeq(2);
                SendMsg(6061);
            }
        }

        public void PackAnimBackRun()
        {
            SendMsg(6036);
        }

        public void PlayPackAnimFinish()
        {
            // Message 6035 is sent only after SetIsPackFinish has turned the flag on.
            if (_IsPackFinish)
                SendMsg(6035);
        }
        public void ActiveOperate()
        {
            SendMsg(6042);
            SendMsg(3019);
        }

        public void GunParticle()
        {
            SendMsg(6045);
        }

        public void ExplodeParticle()
        {
            SendMsg(6044);
        }

        public void ReadyFire()
        {
            SendMsg(6046);
            SendMsg(3023);
        }

        public void LeftLight()
        {
            SendMsg(6043);
            SendMsg(3025);
        }
        public void RightLight()
        {
            SendMsg(6043);
            SendMsg(3026);
        }

        public void WaNiEnd()
        {
            SendMsg(6060);
        }

        private void Awake()
        {
            // Creates the inherited message objects when the component wakes, before Start or any
            // later call to these methods.
            m_Msg = new LegacyMsgBase();
            m_MsgI = new LegacyMsgInt();
        }
	}
}
