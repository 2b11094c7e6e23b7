using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.Core
{
    /// <summary>
    /// 程序化圆角图片：an Image whose corners are drawn rounded; its users switch it on and off and
    /// set its sprite.
    /// </summary>
    public class ProceduralImage : Image
    {
        public Sprite m_sprite
        {
            get { return sprite; }
            set { sprite = value; }
        }
    }
}
