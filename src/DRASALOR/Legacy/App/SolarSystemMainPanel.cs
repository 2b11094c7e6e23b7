/*
 * Main panel whose reset button closes all panels and asks the planet character found in Start to
 * reset itself. It then opens the introduce panel and hides the reset button.
 */
namespace DRASALOR.Legacy.App
{
    public class SolarSystemMainPanel : LegacyMainPanel
    {
        private SolarSystemCharacterBase _CharacterBase;

        protected override void ClickInit()
        {
            CloseAllPanel();
            if (_CharacterBase)
            {
                _CharacterBase.InitSolarSystemCharacter();
            }

            OpenPanel(LegacyUIPanelName.IntroducePanel);
            SetObjActive(m_InitBtn, false);
        }

        protected override void Start()
        {
            // Looked up before base.Start runs; stays null if no SolarSystemCharacterBase is
            // found, which ClickInit checks.
            _CharacterBase =
                this.GetCharacterComponent<SolarSystemCharacterBase>(LegacyCharacterName.Character, true);
            base.Start();
        }
    }
}
