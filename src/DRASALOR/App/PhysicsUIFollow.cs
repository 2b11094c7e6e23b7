using DRASALOR.Core;

namespace DRASALOR.App
{
    /// <summary>
    /// 物理课程UI跟随：a label that follows its model on screen, as UIFollow
    /// </summary>
    public class PhysicsUIFollow : UIFollow
    {
    }
}
