/*
 * Acts as a clickable piece in the matching exercise. Each click toggles the piece's highlight and
 * tells the controller to select or release it, and the controller resets the piece after judging
 * a pair. The controller must call OnStart before any click so that the highlight effect and
 * anchors are in place.
 */
using HighlightPlus;
using DRASALOR.Core;
using UnityEngine;

namespace DRASALOR.App
{
    public class IntegralMultiplicationFormulaDrag : MonoBehaviour
    {
        [HideInInspector]
        public bool isClick;

        [HideInInspector]
        public Transform left;

        [HideInInspector]
        public Transform right;

        [HideInInspector]
        public HighlightEffect effect;

        IntegralMultiplicationFormulaController _Controller;

        public void Init()
        {
            isClick = false;
            effect.SetHighlighted(false);
        }

        public void OnStart(IntegralMultiplicationFormulaController energyUtilizationController)
        {
            this._Controller = energyUtilizationController;
            effect = GetComponent<HighlightEffect>();
            // These are the anchors used by DrawLine; either one is null when the piece has no
            // child of that name.
            left = transform.Find("l");
            right = transform.Find("r");
            effect.SetHighlighted(false);
        }

        /// <summary>
        /// Clicks that land on UI elements are ignored.
        /// </summary>
        void OnMouseUpAsButton()
        {
            if (!UITool.IsPointerOverUIObject())
            {
                isClick = !isClick;
                if (isClick)
                {
                    effect.SetHighlighted(true);
                    if (_Controller)
                    {
                        _Controller.Select(this);
                    }
                }
                else
                {
                    effect.SetHighlighted(false);
                    if (_Controller)
                    {
                        _Controller.Cancel(this);
                    }
                }
            }
        }
    }
}
