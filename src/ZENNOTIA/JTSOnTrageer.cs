using UnityEngine;

namespace ZENNOTIA
{
    /// <summary>
    /// 此脚本用来处理拖拽放置的 类型,各个类型是每个零件的第几个类型
    /// </summary>
    public class JTSOnTrageer : MonoBehaviour
    {
        public JTSPlaneType thisType;

    }
}
