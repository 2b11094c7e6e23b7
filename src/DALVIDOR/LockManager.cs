/*
 * Coordinates the lock assembly as a singleton holding the LockBase, the draggable
 * LockModelCompont parts and the UI, and it toggles zoom and rotation on the main model. Dragging
 * turns rotation off until EndDrag. Each finished step goes through onFinished; once every part
 * reports installed, it hides the model panel, sends all parts back to modelStartPos and starts
 * the last LockBase item blinking. modeIndex counts which LockBase item to reveal next, and a
 * stack records installed LockItems.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DALVIDOR
{
    public class LockManager : MonoBehaviour
    {
        public static LockManager Instance;

        public LockItem curLockItem = null;
        public LockBase lockbase;

        [SerializeField]
        private GameObject mainModel;
        [SerializeField]
        [Header("模型的缩放组件：")]
        private ModelZoom modelZoom;
        [SerializeField]
        [Header("模型的旋转组件：")]
        private LeanTouchRotateX rotateX;
        public LockUIModelItem[] uiItems;
        public LockUIPnael uiPanel;

        public int modeIndex = 0;

        public Stack<LockItem> lockItems;

        [Header("需要组装的模型组件：")]
        [SerializeField]
        private LockModelCompont[] assModels;

        [Header("当前正在组装的模型组件：")]
        public LockModelCompont curAssModel = null;

        [Header("组装模型组件开始所在的根节点：")]
        public Transform modelStartPos;

        private void Awake()
        {
            // The first instance to awake keeps the slot; later ones leave Instance unchanged.
            if (Instance == null)
            {
                Instance = this;
            }
        }

        private void Start()
        {
            // When mainModel is set, its components replace any ModelZoom or LeanTouchRotateX
            // assigned in the inspector.
            if (mainModel != null)
            {
                modelZoom = mainModel.GetComponent<ModelZoom>();
            }
            if (mainModel != null)
            {
                rotateX = mainModel.GetComponent<LeanTouchRotateX>();
            }
        }

        public void StartInit()
        {
            lockbase.InitData();
        }

        /// <summary>
        /// 显示下一个模型
        /// </summary>
        public void ShowNextModel(Material mat)
        {
            // Trace with three assembly parts: modeIndex 2 becomes 3, items[3] is shown and no UI
            // name is set, and further calls keep showing items[3]. lockbase.items needs at least
            // assModels.Length + 1 entries.
            if (modeIndex < assModels.Length)
            {
                modeIndex++;
            }
            lockbase.items[modeIndex].gameObject.SetActive(true);
            lockbase.items[modeIndex].SetMaterial(mat);
            if (modeIndex != assModels.Length)
            {
                uiItems[0].SetUIModelName(modeIndex);
            }
        }


        /// <summary>
        /// 需要拼装的零件名称
        /// </summary>
        /// <returns></returns>
        public List<Transform> GetModelCompont()
        {
            List<Transform> tran_list = new List<Transform>();
            for (int i = 0; i < assModels.Length; i++)
            {
                // Only parts named polySurface7 or polySurface8 contribute, in array order; the
                // list is empty if none match.
                if (assModels[i].modelName == "polySurface7" || assModels[i].modelName == "polySurface8")
                {
                    tran_list.Add(assModels[i].targetPos);
                }
            }
            return tran_list;
        }

        /// <summary>
        /// 模型初始化
        /// </summary>
        public void AssembleInit()
        {
            for (int i = 0; i < assModels.Length; i++)
            {
                assModels[i].InitModelData();
            }
        }

        /// <summary>
        /// 开始拖拽
        /// </summary>
        public void StartDrag(string _modelName)
        {
            // Rotation is off during a drag so the gesture only moves the part.
            rotateX.enabled = false;

            for (int i = 0; i < assModels.Length; i++)
            {
                // Every part with a matching name starts dragging, and the last match becomes
                // curAssModel.
                if (assModels[i].modelName == _modelName)
                {
                    assModels[i].StartDrag();
                    curAssModel = assModels[i];
                }
            }
        }

        /// <summary>
        /// 拖拽结束
        /// </summary>
        public void EndDrag()
        {
            rotateX.enabled = true;
            // curAssModel is not cleared here, so a later EndDrag without a new StartDrag ends the
            // same part again.
            if (curAssModel != null)
            {
                curAssModel.EndDrag();
            }
        }

        /// <summary>
        /// 当前步骤结束
        /// </summary>
        public void onFinished()
        {
            if (AllCompleted())
            {
                //安装完成后关闭按钮
                uiPanel.modelPanel.Hide();
                RemoveAllItem();
                lockbase.items[lockbase.items.Length - 1].OpenTwinkle();
            }
        }

        /// <summary>
        /// 判断是否安装结束
        /// </summary>
        public bool AllCompleted()
        {
            bool allInstalled = true;
            // An empty assModels counts as all installed.
            for (int i = 0; i < assModels.Length; i++)
            {
                if (!assModels[i].isinstall)
                {
                    allInstalled = false;
                }
            }
            return allInstalled;
        }

        /// <summary>
        /// 重置组装的数据---整体拆除
        /// </summary>
        public void ResetAssembleModelData(bool _isOnce)
        {
            // Rewinding modeIndex to 0 makes the next ShowNextModel reveal items[1] again.
            modeIndex = 0;

            for (int i = 0; i < assModels.Length; i++)
            {
                assModels[i].RemoveModel(modelStartPos);
            }
        }
        //一次性全部拆装
        public void RemoveAllItem()
        {
            for (int i = 0; i < assModels.Length; i++)
            {
                assModels[i].RemoveModel(modelStartPos);
            }
        }

        /// <summary>
        /// 移除物体
        /// </summary>
        public void RevokeItem()
        {
            // Does nothing when the stack is missing or empty; otherwise the top part is discarded
            // with no other change.
            if (lockItems == null || lockItems.Count <= 0) return;
            lockItems.Pop();
        }

        /// <summary>
        /// 安装
        /// </summary>
        /// <param name="_item"></param>
        public void Install(LockItem _item)
        {
            if (lockItems == null)
            {
                lockItems = new Stack<LockItem>();
            }
            // Contains scans the whole stack, so a part is recorded once however often it is
            // installed.
            if (!lockItems.Contains(_item))
            {
                lockItems.Push(_item);
            }
        }

        public void IsZoomOrRotate(bool _isZoom, bool _isRotate)
        {
            // isCheck drives ModelZoom and enabled drives LeanTouchRotateX. Both components must
            // have been found in Start or set in the inspector.
            modelZoom.isCheck = _isZoom;
            rotateX.enabled = _isRotate;
        }
    }
}
