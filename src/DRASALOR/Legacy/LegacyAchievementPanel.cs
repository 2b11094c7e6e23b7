/*
 * Pops an achievement tip in by scaling it up from zero. Its again button sends 6009 and 6035,
 * closes all panels and re-initialises the character, and its close button goes to ClickClose.
 */
using DG.Tweening;

namespace DRASALOR.Legacy
{
    public class LegacyAchievementPanel : LegacyTipPanel
    {
        public override void OpenPanel()
        {
            // Kills unfinished tweens on this transform without completing them, so a new scale-in
            // never competes with an earlier one.
            base.transform.DOKill(false);
            SetActive(true);
            SetScale(UnityEngine.Vector3.zero);
            base.transform.DOScale(1, m_OpenDuration).SetEase(Ease.OutBack);
        }

        protected override void Start()
        {
            AddBtnClickEvent("AgainBtn", () =>
            {
                ClickAgain();
            });
            AddBtnClickEvent("CloseBtn", () =>
            {
                ClickClose();
            });
            SetActive(false);
        }

        protected override void ClickAgain()
        {
            SendBoolMsg(6009, true);
            CloseAllPanel();
            InitCharacter(LegacyCharacterName.Character);
            SendMsg(6035);
        }
    }
}
