/*
 * A Drag subclass whose CallBack hands the piece to NaModelManager.HeCheng when it lies within 0.5
 * units of targetPos; at a greater distance, nothing happens.
 */
using UnityEngine;

namespace DALVIDOR
{
    /// <summary>
    /// 拖拽添加元素
    /// </summary>
    public class NaDrag : Drag
    {
        public Transform targetPos;

        public override void CallBack()
        {
            if (Vector3.Distance(transform.position, targetPos.position) < 0.5f)
            {
                NaModelManager.Instance.HeCheng(transform);
            }
        }

    }
}
