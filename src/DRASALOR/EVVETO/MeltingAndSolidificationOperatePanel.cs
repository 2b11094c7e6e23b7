/*
 * Empty panel class deriving from PhysicsUIBase, with no members of its own.
 */
using DRASALOR.App;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DRASALOR.EVVETO
{
    public class MeltingAndSolidificationOperatePanel : PhysicsUIBase
    {

    }

}
