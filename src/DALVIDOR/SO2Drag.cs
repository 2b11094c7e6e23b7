/*
 * On release, stores the dragged oxygen atom's transform as the current drag position, then asks
 * ElementModelManager to combine the atom, identified by its index.
 */
using UnityEngine;

namespace DALVIDOR
{
    /// <summary>
    /// 拖拽氧原子，松开时落到较近的空目标位置，同 NaDrag
    /// </summary>
    public class SO2Drag : Drag
    {
        public int index;//在 oElements 中的序号

        public override void CallBack()
        {
            ElementModelManager.Instance.curDragPos = transform;
            ElementModelManager.Instance.CompoundSO2(index);
        }

    }
}
