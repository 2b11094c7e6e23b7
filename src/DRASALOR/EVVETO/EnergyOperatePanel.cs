/*
 * Shows tip when the pointer is released on the slider, but only while EnergyController.showTip is
 * true, that is whenever the flame is not lit by _dianhuo.
 */
using DRASALOR.App;
using DRASALOR.Core;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;


namespace DRASALOR.EVVETO
{
    public class EnergyOperatePanel : PhysicsUIBase
    {
        public Slider slider;
        public Transform tip;
        protected override void OnStart()
        {
            AddPointerUpEvent(slider.transform, closeall);
        }
        private void closeall(PointerEventData arg0)
        {
            if (EnergyController.showTip==true)
            {
                this.SetObjActive(tip, true);
            }
        }
    }
   
}
