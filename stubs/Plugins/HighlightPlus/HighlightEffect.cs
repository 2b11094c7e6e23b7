// Stand-in for the Highlight Plus asset's HighlightPlus.HighlightEffect (plugin stand-in): holds the
// highlight state and outline colour; nothing is rendered.
using UnityEngine;

namespace HighlightPlus
{
    public class HighlightEffect : MonoBehaviour
    {
        public Color outlineColor = Color.black;
        bool _highlighted;

        public bool highlighted
        {
            get { return _highlighted; }
            set { SetHighlighted(value); }
        }

        public void SetHighlighted(bool state)
        {
            _highlighted = state;
        }

        public void Enable()
        {
            SetHighlighted(true);
        }

        public void Disable()
        {
            SetHighlighted(false);
        }
    }
}
