/*
 * A UI tile that pieces are dragged out of. OnDrag raises onStartDarg with the current modelName,
 * and OnEndDrag raises onEndDarg, in both cases only while isDrag is true. With isSetName, the
 * tile hands out a fixed sequence of piece names: nameIndex picks the current name and comNumber
 * shows how many remain. Without it, the tile shows a count of one. IsVisible switches dragging
 * and button interactivity together.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
/// <summary>
/// 鲁班锁UI模型脚本
/// </summary>

namespace DALVIDOR
{
    public class LockUIModelItem : MonoBehaviour, IDragHandler, IEndDragHandler
    {

        public string modelName;

        public Text comNumber;

        public Action<string> onStartDarg;
        public Action onEndDarg;

       
        [Header("是否可以拖拽：")]
        public bool isDrag = true;

        public Button thisBtn;

        public string[] modelNames;

        public int nameIndex;

        public bool isSetName;
        // Start is called before the first frame update
        void Start()
        {
            if (isSetName)
            {
                // Seventeen names, filled only in Start; the count shown is their number minus
                // nameIndex, so a nameIndex of 3 shows " x 14".
                modelNames = new string[] {   "polySurface17","polySurface16",
            "polySurface8","polySurface7","polySurface6","polySurface5",
            "polySurface15","polySurface14","polySurface18","polySurface19",
            "polySurface20","polySurface13","polySurface12","polySurface9",
            "polySurface10","polySurface11","polySurface4"};
            }
        }

        public void ResetName()
        {
            if (isSetName)
            {
                if (modelNames.Length<1) return;
                nameIndex = 0;

                comNumber.text = " x " + (modelNames.Length - nameIndex);
                modelName = modelNames[nameIndex];
            }
            else
            {
                comNumber.text = " x 1";
            }
        }

        /// <summary>
        /// Only the index and the count change here; OnDrag reads the matching name from modelNames
        /// on the next drag.
        /// </summary>
        public void SetUIModelName(int _index)
        {
            nameIndex = _index;
            comNumber.text = " x " + (modelNames.Length - nameIndex);
        }
        /// <summary>
        /// 拖拽中
        /// </summary>
        /// <param name="eventData"></param>
        public void OnDrag(PointerEventData eventData)
        {
            if (!isDrag) return;
            if (isSetName)
            {
                modelName = modelNames[nameIndex];
            }
            if (onStartDarg == null) return;
            // Raised on every drag event, not just the first one, so receivers get the name
            // repeatedly during a drag.
            onStartDarg(modelName);
        }
        /// <summary>
        /// 结束拖拽
        /// </summary>
        /// <param name="eventData"></param>
        public void OnEndDrag(PointerEventData eventData)
        {
            if (!isDrag) return;
            if (onEndDarg == null) return;
            onEndDarg();
        }
        /// <summary>
        /// 是否可视化
        /// </summary>
        /// <param name="_isVisible"></param>
        public void IsVisible(bool _isVisible)
        {
            isDrag = _isVisible;
            thisBtn.interactable = _isVisible;
        }

        public void Shake()
        {
            transform.DOShakePosition(1.2f, new Vector3(50f, 0, 0));
        }
    }
}
