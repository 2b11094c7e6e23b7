/*
 * Registers a chemistry character whose handlers are all empty, so the introduce, concept, app,
 * left and right buttons change nothing on screen.
 */
namespace DRASALOR.App
{
    public class PACPropertyController : ChemistryCharacterBase
    {
        protected override void ClickApp()
        {
        }

        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
        }

        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
        }

        protected override void ClickConcept()
        {
        }

        protected override void ClickIntroduce()
        {
        }
    }
}
