/*
 * Empty subclass of LegacyMainPanel; it adds nothing and inherits everything.
 */
using DG.Tweening;
using UnityEngine;

namespace DRASALOR.Legacy.App
{
    public class VinciMainPanel : LegacyMainPanel
    {
    }
}
