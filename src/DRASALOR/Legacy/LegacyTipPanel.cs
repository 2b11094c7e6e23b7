/*
 * Wires AgainBtn and CloseBtn in Start. Again closes every panel and re-initialises the default
 * character. Close closes only this panel.
 */
namespace DRASALOR.Legacy
{
    /// <summary>
    /// 提示面板："again" replays the lesson, "close" closes the panel
    /// </summary>
    public class LegacyTipPanel : LegacyUIBase
    {
        protected virtual void ClickAgain()
        {
            CloseAllPanel();
            InitCharacter(LegacyCharacterName.Character);
        }

        protected void ClickClose()
        {
            ClosePanel();
        }

        protected override void Start()
        {
            // The base Start runs before the buttons are bound.
            base.Start();
            AddBtnClickEvent("AgainBtn", ClickAgain);
            AddBtnClickEvent("CloseBtn", ClickClose);
        }
    }
}
