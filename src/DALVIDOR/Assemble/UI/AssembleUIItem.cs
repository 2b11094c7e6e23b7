/*
 * Represents one draggable part button that stands for a list of model names and shows how many
 * remain as "name x count". During a drag it reports the current modelName through startDrag, and
 * ending the drag raises endDrag. NextModelName advances through modelNames after each use and
 * makes the button non-interactable once the list runs out, while ResetModelName goes back to the
 * first entry. Start reads modelNames[0], so the array needs at least one entry by then.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace DALVIDOR.Assemble.UI
{
    public class AssembleUIItem : MonoBehaviour, IDragHandler, IEndDragHandler
    {
        public string modelName;
        [SerializeField]
        [Header("UI面板显示名称：")]
        private string uiShowName;
        [SerializeField]
        public string[] modelNames;
        [SerializeField]
        [Header("是否可以拖拽：")]
        private bool isDrag = true;

        [SerializeField]
        private Text numberText;
        [SerializeField]
        private Button thisBtn;
        private bool isVisible = true;
        [Header("模型名称索引：")]
        public int nameIndex;
        public Action<string> startDrag;
        public Action endDrag;
        void Start()
        {
            thisBtn = GetComponent<Button>();
            if (thisBtn != null)
            {
                numberText = thisBtn.GetComponentInChildren<Text>();
            }
            if (numberText != null)
            {
                // The count is the number of entries from nameIndex onward, e.g. 3 names with
                // nameIndex 0 show "x 3".
                numberText.text = uiShowName + " x " + (modelNames.Length - nameIndex);
            }
            modelName = modelNames[0];
        }
        /// <summary>
        /// 是否可拖拽
        /// </summary>
        public bool IsDrag
        {
            get
            {
                return isDrag;
            }
            set
            {
                isDrag = value;
            }
        }
        /// <summary>
        /// 是否可见
        /// </summary>
        public bool IsVisible
        {
            get
            {
                // Reading the property also pushes the stored flag onto the button's interactable
                // state.
                thisBtn.interactable = isVisible;
                return isVisible;
            }
            set
            {
                isVisible = value;
                thisBtn.interactable = isVisible;
            }
        }

        /// <summary>
        /// 初始化模型名称
        /// </summary>
        /// <param name="_names"></param>
        public void InitNames(params string[] _names)
        {
            // Only replaces the list; nameIndex, modelName and the label stay as they were until
            // ResetModelName or a NextModelName call.
            modelNames = _names;
        }
        /// <summary>
        /// 拖拽事件
        /// </summary>
        /// <param name="eventData"></param>
        public void OnDrag(PointerEventData eventData)
        {
            if (!IsDrag)
            {
                return;
            }
            if (modelNames.Length < 1)
            {
                return;
            }
            if(startDrag != null)
            {
                // OnDrag fires on every pointer move while dragging, so the receiver gets repeated
                // calls with the same name during one gesture.
                startDrag(modelName);
            } 
        }
        /// <summary>
        /// 拖拽结束事件
        /// </summary>
        /// <param name="eventData"></param>
        public void OnEndDrag(PointerEventData eventData)
        {
            if (endDrag != null)
            {
                endDrag();
            }
        }
        /// <summary>
        /// 重置模型名称
        /// </summary>
        public void ResetModelName()
        {
            if (modelNames == null || modelNames.Length == 0)
            {
                return;
            }
            modelName = modelNames[0];
            nameIndex = 0;
            if (numberText != null)
            {
                numberText.text = uiShowName + " x " + (modelNames.Length - nameIndex);
            }
        }
        /// <summary>
        /// UI显示名称
        /// </summary>
        /// <param name="_name"></param>
        public void UIShowName(string _name)
        {
            numberText.text = _name;
        }
        /// <summary>
        /// 下一个模型名
        /// </summary>
        public void NextModelName()
        {
            // Example with 3 names: from index 2 the index becomes 3 and the label shows "x 0";
            // the index is then clamped back to 2 and the button is disabled, so modelName stays
            // on the last name.
            if (nameIndex < modelNames.Length)
            {
                nameIndex++;
            }
            numberText.text = uiShowName + " x " + (modelNames.Length - nameIndex);
            if (nameIndex > modelNames.Length - 1)
            {
                nameIndex = modelNames.Length - 1;
                IsVisible = false;
            }
            else
            {
                modelName = modelNames[nameIndex];
            }
        }
        /// <summary>
        ///  根据索引切换到对应的模型名
        /// </summary>
        /// <param name="_index"></param>
        public void NextModelName(int _index)
        {
            // An index past the last entry leaves the index, name and label unchanged.
            if (_index > modelNames.Length - 1)
            {
                return;
            }
            nameIndex = _index;
            modelName = modelNames[nameIndex];
            numberText.text = uiShowName + " x " + (modelNames.Length - nameIndex);
        }
        /// <summary>
        /// 抖动动画
        /// </summary>
        public void Shake()
        {
            // Shakes sideways by up to 50 units for 1.2 s with 10 vibrations and randomness 90,
            // without snapping and fading out toward the end.
            transform.DOShakePosition(1.2f, new Vector3(50, 0, 0), 10, 90, false, true);
        }
    }
}
