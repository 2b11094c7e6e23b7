using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace DRASALOR.Core
{
    /// <summary>
    /// UI工具
    /// </summary>
    public static class UITool
    {
        /// <summary>
        /// True when a UI element lies under the mouse or the first touch.
        /// </summary>
        public static bool IsPointerOverUIObject()
        {
            if (!EventSystem.current)
                return false;
            PointerEventData eventData = new PointerEventData(EventSystem.current);
            eventData.position = Input.touchCount > 0 ? Input.GetTouch(0).position : (Vector2)Input.mousePosition;
            List<RaycastResult> results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(eventData, results);
            return results.Count > 0;
        }
    }
}
