/*
 * Makes an object selectable for EnergyUtilizationController: a completed click outside any UI
 * element toggles its highlight and reports it to the controller as selected or cancelled. OnStart
 * must run before any click or Init, because it caches the controller, the highlight and the l and
 * r children.
 */
using HighlightPlus;
using UnityEngine;
using DRASALOR.Core;

namespace DRASALOR.App
{
    public class EnergyUtilzaztionDrag : MonoBehaviour
    {
        [HideInInspector]
        public bool isClick;
        [HideInInspector]
        public Transform left;
        [HideInInspector]
        public Transform right;
        [HideInInspector] 
        public HighlightEffect effect;
        private EnergyUtilizationController _Controller;

        public void Init()
        {
            isClick = false;
            effect.Disable();
        }

        public void OnStart(EnergyUtilizationController energyUtilizationController)
        {
            _Controller = energyUtilizationController;
            effect = GetComponent<HighlightEffect>();
            left = transform.GetAssignChild("l");
            right = transform.GetAssignChild("r");
            effect.Disable();
        }

        /// <summary>
        /// Unity calls this when the mouse is released over the same collider it was pressed on.
        /// Clicks that land on UI are ignored.
        /// </summary>
        void OnMouseUpAsButton()
        {
            if (!UITool.IsPointerOverUIObject())
            {
                isClick = !isClick;
                if (isClick)
                {
                    effect.Enable();
                    if (_Controller)
                    {
                        _Controller.Select(this);
                    }
                }
                else
                {
                    effect.Disable();
                    if (_Controller)
                    {
                        _Controller.Cancel(this);
                    }
                }
            }
        }
    }
}
