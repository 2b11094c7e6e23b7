/*
 * Each frame while checking is on, measures the AR camera's distance to the main model and swaps
 * it for one detail model when the camera is close enough. OnOffModelShow sets the flag and the
 * model index; turning checking off restores the main model at once. ShowNear keeps every detail
 * model hidden except the chosen one, and only hides the main model when a valid detail model is
 * shown.
 */
using UnityEngine;

namespace DALVIDOR
{
    /// <summary>
    /// AR下摄像机靠近模型时显示指定的细节模型，离开时恢复主模型
    /// </summary>
    public class ARCameraController : MonoBehaviour
    {
        [SerializeField]
        private Transform arCamera;
        [SerializeField]
        private GameObject mainModel;
        [Header("需要显示的模型组：")]
        public GameObject[] models;
        [Header("靠近的距离：")]
        public float distance = 0.6f;
        public bool isCheck;
        public int Index;

        /// <summary>
        /// 开关检测；index 超出模型组时只检测不显示
        /// </summary>
        public void OnOffModelShow(bool _flag, int _index)
        {
            isCheck = _flag;
            Index = _index;
            if (!_flag)
            {
                ShowNear(false);
            }
        }

        private void Update()
        {
            // No check runs while checking is off, the camera is not assigned, or the camera
            // object is inactive, so the models stay in their last state.
            if (!isCheck || arCamera == null || !arCamera.gameObject.activeInHierarchy)
            {
                return;
            }
            // Example: with distance 0.6, a camera 0.5 away counts as near and one 0.7 away does
            // not; the boundary value 0.6 counts as near.
            ShowNear(Vector3.Distance(arCamera.position, mainModel.transform.position) <= distance);
        }

        private void ShowNear(bool _isNear)
        {
            // Example: with three models, Index 1 shows models[1] and hides the main model; Index
            // 5 or -1 hides every detail model and keeps the main model visible.
            bool hasModel = Index >= 0 && Index < models.Length;
            for (int i = 0; i < models.Length; i++)
            {
                models[i].SetActive(_isNear && i == Index);
            }
            mainModel.SetActive(!(_isNear && hasModel));
        }
    }
}
