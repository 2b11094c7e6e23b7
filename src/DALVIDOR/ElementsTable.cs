/*
 * Controls a world-space canvas table and its display model: it binds the canvas to the current
 * main camera, tweens the table to a local position, and shows the table and its model.
 */
using DG.Tweening;
using UnityEngine;

namespace DALVIDOR
{
    /// <summary>
    /// 物质信息表格（世界空间画布）
    /// </summary>
    public class ElementsTable : MonoBehaviour
    {
        [SerializeField]
        private Canvas canvas;
        [SerializeField]
        private GameObject model;//表格中展示的模型

        /// <summary>
        /// 多相机处理：画布使用当前主相机
        /// </summary>
        public void SetCanvasCamera()
        {
            // The camera is read when this is called, so it has to be called again if a different
            // camera later becomes Camera.main.
            canvas.worldCamera = Camera.main;
        }

        public void MoveTo(Vector3 _pos, float _time)
        {
            // The target is local, relative to the table's parent; the tween runs through DOTween.
            transform.DOLocalMove(_pos, _time);
        }

        public void ShowModel()
        {
            gameObject.SetActive(true);
            model.SetActive(true);
        }
    }
}
