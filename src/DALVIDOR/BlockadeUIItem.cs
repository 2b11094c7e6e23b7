/*
 * UI entry for one kind of piece: while isDrag is true, each drag frame reports the current model
 * name through onStartDarg and ending the drag calls onEndDarg. With isSetName the entry steps
 * through modelNames by nameIndex and shows how many remain as " x N"; otherwise it always shows "
 * x 1".
 */
using System;
using DG.Tweening;
using DALVIDOR;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace DALVIDOR
{
    public class BlockadeUIItem : MonoBehaviour, IDragHandler, IEndDragHandler
    {
        public string modelName;
        public Text comNumber;
        public Action<string> onStartDarg;
        public Action onEndDarg;
        [Header("是否可以拖拽：")] public bool isDrag = true;

        public Button thisBtn;


        //滑动的模型
        public string[] modelNames;
        public int nameIndex;
        public bool isSetName = false;

        public void ResetName()
        {
            if (isSetName)
            {
                if (modelNames.Length < 1)
                {
                    return;
                }

                nameIndex = 0;
                // Count is names left from nameIndex: three names at index 0 show " x 3".
                comNumber.text = " x " + (modelNames.Length - nameIndex);
                modelName = modelNames[nameIndex];
            }
            else
            {
                comNumber.text = " x 1";
            }
        }

        /// <summary>
        /// Sets the count only: index 2 of three names shows " x 1"; modelName is picked from the
        /// new index on the next drag.
        /// </summary>
        public void SetUIModelName(int _index)
        {
            nameIndex = _index;
            comNumber.text = " x " + (modelNames.Length - nameIndex);
        }

        public void OnDrag(PointerEventData eventData)
        {
            if(!isDrag)return;
            if (isSetName)
            {
                // nameIndex must be a valid index into modelNames here; SetUIModelName does not
                // clamp it.
                modelName = modelNames[nameIndex];
            }
            if (onStartDarg != null)
            {
                onStartDarg(modelName);
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if(!isDrag)return;
            if (onEndDarg != null)
            {
                onEndDarg();
            }

        }

        /// <summary>
        /// One switch turns off both dragging and the button's interactivity.
        /// </summary>
        public void IsVisible(bool _isVisible)
        {

            isDrag = _isVisible;
            thisBtn.interactable = _isVisible;
          
        }

        public void Shake()
        {
            // Shakes horizontally by up to 50 units for 1.2 s with vibrato 10.
            transform.DOShakePosition(1.2f, new Vector3(50, 0, 0), 10);
 
        }
    }
}
