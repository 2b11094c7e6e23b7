/*
 * Holds Inspector-assigned references to a list item's text, arrow, waiting icon and refresh
 * images; it has no behavior of its own.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SuperScrollView
{
    public class ListItem0 : MonoBehaviour
    {
        public GameObject mRoot;
        public Text mText;
        public GameObject mArrow;
        public GameObject mWaitingIcon;
        public GameObject startImg;
        public GameObject aniImg;
        public GameObject waitRefreshImg;
        public GameObject waitRefreshImg2;
    }
}
