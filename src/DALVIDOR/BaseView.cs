/*
 * Base for UI pages, where showing or hiding a page toggles the active state of its whole
 * GameObject, and subclasses may override both.
 */
using UnityEngine;

namespace DALVIDOR
{
    public class BaseView : MonoBehaviour
    {
        public UIType _uiName;

        public virtual void ShowPage()
        {
            gameObject.SetActive(true);
        }

        public virtual void HidePage()
        {
            gameObject.SetActive(false);
        }
    }
}
