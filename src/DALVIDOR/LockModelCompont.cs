/*
 * Drives one 3D lock piece through drag and install. A UI tile's drag calls StartDrag, Update then
 * keeps the piece under the mouse at targetPos's depth, and EndDrag either installs it or sends it
 * back. The trigger callbacks set isTrigger on a same-named collider and paint other pieces with
 * the error material. Installing tweens the piece onto targetPos, hides targetModel and asks
 * LockManager for the next piece. RemoveModel reverses an install.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 鲁班锁零件模型脚本
/// </summary>

namespace DALVIDOR
{
    public partial class LockModelCompont : MonoBehaviour
    {
        [Header("模型的名称：")]
        public string modelName;
        /// <summary>
        /// Hidden once this piece is installed and shown again by RemoveModel; its child renderers
        /// are what ChangedMaterial paints when meshRenderers is empty.
        /// </summary>
        [Header("目标模型：")]
        public GameObject targetModel;
        /// <summary>
        /// Gives the drag depth, the rotation held while dragging and the final parent; once
        /// installed, the piece sits at this transform's local origin.
        /// </summary>
        [Header("目标模型位置：")]
        public Transform targetPos;

        private bool isDrag;
        public bool isTrigger;

        public bool isinstall;

        public MeshRenderer[] meshRenderers;

        public LockUitl lockUilts;

        public LockUIModelItem uiItem;

        /// <summary>
        /// The last non-matching piece painted with the error material, kept so that a failed drop
        /// can restore it.
        /// </summary>
        private MeshRenderer otherRender;


        /// <summary>
        /// Used only when isOffsetMove is set: the piece first moves linearly to
        /// targetPos.localPosition plus (offsetX, offsetY, offsetZ) in moveTime seconds before
        /// seating, so a local target of (1, 2, 3) with the defaults gives (1.1, 2, 3.1) in 0.2 s.
        /// </summary>
        [Header("偏移安装参数：")]
        public bool isOffsetMove;
        public float offsetX = 0.1f;
        public float offsetY;
        public float offsetZ = 0.1f;
        public float moveTime = 0.2f;
        private Vector3 startPos;
        /// <summary>
        /// 开始
        /// </summary>
        void Start()
        {
            // Captured once, so ResetPosition always returns the piece to where it stood on its
            // first frame.
            startPos = transform.position;
        }
        /// <summary>
        /// 初始化数据
        /// </summary>
        public void InitModelData()
        {
            gameObject.SetActive(false);
        }
        /// <summary>
        /// 更新
        /// </summary>
        private void Update()
        {
            if (isDrag)
            {
                transform.position = SetPosition();
                transform.rotation = targetPos.rotation;
            }
        }
        /// <summary>
        /// 移除
        /// </summary>
        /// <param name="_tran"></param>
        public void RemoveModel(Transform _tran)
        {
            isTrigger = false;
            isinstall = false;
            GetComponent<BoxCollider>().enabled = false;
            transform.SetParent(_tran);
            ChangedMaterial(ModelMaterialType.Normal);
            transform.position = Vector3.zero;
            gameObject.SetActive(false);
            targetModel.SetActive(true);
        }

        /// <summary>
        /// 开始结束重置
        /// </summary>
        private void ResetPosition()
        {
            gameObject.SetActive(false);
            transform.position = startPos;
        }
        /// <summary>
        /// 拖拽设置位置
        /// </summary>
        /// <returns></returns>
        private Vector3 SetPosition()
        {
            Transform cam = Camera.main.transform;
            // Depth is the distance from the camera to targetPos along the view direction, so the
            // mouse point lands on the plane through targetPos that faces the camera; a camera at
            // the origin looking down +z with targetPos at (0, 0, 5) gives a depth of 5.
            float dis = Vector3.Dot(targetPos.position - cam.position, cam.forward);
            return Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, dis));
        }
        /// <summary>
        /// 开始拖拽
        /// </summary>
        public void StartDrag()
        {
            gameObject.SetActive(true);
            GetComponent<BoxCollider>().enabled = true;
            // The collider is enabled before this check, so an installed piece can still raise
            // triggers while a drag is in progress.
            if (isinstall) return;
            transform.position = SetPosition();
            isDrag = true;
        }
        /// <summary>
        /// 结束拖拽
        /// </summary>
        public void EndDrag()
        {
            isDrag = false;
            // An installed piece stays in place; only the collider that StartDrag turned on is
            // turned off again.
            if (isinstall)
            {
                GetComponent<BoxCollider>().enabled = false;
                return;
            }
            if (isTrigger && !isinstall)
            {
                // Dragging from the UI tile is blocked during the install tweens;
                // SetModelToTargetPos re-enables it for every piece except polySurface4 and
                // polySurface2.
                uiItem.IsVisible(false);
                if (isOffsetMove)
                {
                    //这里需要偏移安装
                    transform.DOLocalMove(targetPos.localPosition + new Vector3(offsetX, offsetY, offsetZ), moveTime).SetEase(Ease.Linear).OnComplete(delegate()
                    {
                        // polySurface4 first lifts the first two transforms from
                        // LockManager.GetModelCompont to local y 0.125, then drops to its target
                        // height and seats, and finally lowers them to 0.1475; the list must hold
                        // at least two entries.
                        if (modelName == "polySurface4")
                        {
                            List<Transform> tempList = LockManager.Instance.GetModelCompont();
                            tempList[0].DOLocalMoveY(0.125f, 0.5f);
                            tempList[1].DOLocalMoveY(0.125f, 0.5f).OnComplete(() =>
                            {
                                transform.DOLocalMoveY(targetPos.localPosition.y, 0.5f).OnComplete(() =>
                                {
                                    SetModelToTargetPos(() =>
                                     {
                                         tempList[0].DOLocalMoveY(0.1475f, 0.5f);
                                         tempList[1].DOLocalMoveY(0.1475f, 0.5f);
                                     });
                                });
                            });
                        }
                        else
                        {
                            SetModelToTargetPos();
                        }
                    });
                }
                else
                {
                    SetModelToTargetPos();
                }
            }
            else
            {
                ResetPosition();
                if (otherRender != null)
                {
                    otherRender.material = lockUilts.GetMaterial(ModelMaterialType.WhiteFade);
                    otherRender = null;
                }
            }
        }
        /// <summary>
        /// 设置模型到目标位置下
        /// </summary>
        private void SetModelToTargetPos(Action action = null)
        {
            // Reparenting first makes the zero local move and rotation land exactly on targetPos
            // over 0.4 s.
            transform.SetParent(targetPos);
            transform.DOLocalRotate(Vector3.zero, 0.4f);
            transform.DOLocalMove(Vector3.zero, 0.4f).OnComplete(delegate ()
            {
                if (modelName != "polySurface4" && modelName != "polySurface2")
                {
                    uiItem.IsVisible(true);
                }
                targetModel.SetActive(false);
                isinstall = true;
                GetComponent<BoxCollider>().enabled = false;

                // LockManager is told only after isinstall is set and the collider is off, and the
                // optional action runs last.
                LockManager.Instance.onFinished();
                LockManager.Instance.ShowNextModel(lockUilts.GetMaterial(ModelMaterialType.WhiteFade));
                if (action != null) action();
            });
        }

        /// <summary>
        /// 模型碰撞的检测
        /// </summary>
        /// <param name="other"></param>
        private void OnTriggerEnter(Collider other)
        {
            // A collider whose GameObject has the same name as this piece counts as the correct
            // slot.
            if (other.name == name)
            {
                ChangedMaterial(ModelMaterialType.GreenTriggerEnter);
                isTrigger = true;
            }
            else
            {
                // Colliders named "Plane" are ignored, and if several other pieces are touched,
                // only the latest one is remembered.
                if (other.name != "Plane")
                {
                    otherRender = other.GetComponent<MeshRenderer>();
                    otherRender.material = lockUilts.GetMaterial(ModelMaterialType.RedError);
                }
            }
        }
        /// <summary>
        /// 结束碰撞
        /// </summary>
        /// <param name="other"></param>
        private void OnTriggerExit(Collider other)
        {
            if (other.name == name)
            {
                ChangedMaterial(ModelMaterialType.WhiteFade);
                isTrigger = false;
            }
            else
            {
                if (other.name != "Plane")
                {
                    // The piece being left is restored directly, and the kept reference is
                    // cleared only when it is that piece.
                    MeshRenderer exitRender = other.GetComponent<MeshRenderer>();
                    exitRender.material = lockUilts.GetMaterial(ModelMaterialType.WhiteFade);
                    if (otherRender == exitRender) otherRender = null;
                }
            }
        }

        /// <summary>
        /// 从这里设置它的材质
        /// </summary>
        /// <param name="modelMaterialType"></param>
        public void ChangedMaterial(ModelMaterialType modelMaterialType)
        {
            if (meshRenderers.Length < 1)
            {
                // Filled from targetModel's children whenever the array is empty, then reused.
                meshRenderers = targetModel.GetComponentsInChildren<MeshRenderer>();
            }
            for (int i = 0; i < meshRenderers.Length; i++)
            {
                meshRenderers[i].material = lockUilts.GetMaterial(modelMaterialType);
            }
        }
    }

}
