/*
 * Provides a panel with no controls of its own that only hides itself once started.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using DRASALOR.Core;
using DRASALOR.App;
using MaskableGraphic = UnityEngine.UI.MaskableGraphic;

namespace DRASALOR.App{
public class MathPurePanel : PhysicsUIBase {
        
        protected override void OnStart() {
            SetActive(false);
        }
    }
}
