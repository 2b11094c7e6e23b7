namespace DRASALOR.Legacy.App
{
    /// <summary>
    /// Receives the planet clips' animation events (on the "character" child). Each tag event
    /// shows its tag only while its flag is set; ResetCharacter resets the planet only while the
    /// init flag is set, when the open clip was run backwards to close it.
    /// </summary>
    public class SolarSystemAnimEvent : LegacyApplicationBase
    {
        private bool _IsInit;
        private bool _IsShowZero;
        private bool _IsShowThree;
        private bool _IsShowFour;

        /// <summary>
        /// Clears all flags, so the events are ignored until they are set again.
        /// </summary>
        public void InitEvent()
        {
            _IsInit = false;
            _IsShowZero = false;
            _IsShowThree = false;
            _IsShowFour = false;
        }

        public void SetIsInit(bool isInit = true)
        {
            _IsInit = isInit;
        }

        public void SetShowZero(bool isShow = true)
        {
            _IsShowZero = isShow;
        }

        public void SetShowThree(bool isShow = true)
        {
            _IsShowThree = isShow;
        }

        public void SetShowFour(bool isShow = true)
        {
            _IsShowFour = isShow;
        }

        public void ShowTagZero()
        {
            if (_IsShowZero)
                ShowTagSeq(0);
        }

        public void ShowTagThree()
        {
            if (_IsShowThree)
                ShowTagSeq(3);
        }

        public void ShowTagFour()
        {
            if (_IsShowFour)
                ShowTagSeq(4);
        }

        public void ResetCharacter()
        {
            if (!_IsInit)
                return;
            _IsInit = false;
            SolarSystemCharacterBase character = GetComponentInParent<SolarSystemCharacterBase>();
            if (character)
                character.InitCharacter();
        }

        private void Awake()
        {
            m_Msg = new LegacyMsgBase();
            m_MsgI = new LegacyMsgInt();
        }
    }
}
