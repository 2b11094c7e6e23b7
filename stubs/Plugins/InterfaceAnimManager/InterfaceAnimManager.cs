// Stand-in for the Interface Animation Manager asset's InterfaceAnimManager (plugin stand-in): the
// appear and disappear animations are visual only, so both calls do nothing.
using UnityEngine;

public class InterfaceAnimManager : MonoBehaviour
{
    public void startAppear(bool instant = false)
    {
    }

    public void startDisappear(bool instant = false)
    {
    }
}
