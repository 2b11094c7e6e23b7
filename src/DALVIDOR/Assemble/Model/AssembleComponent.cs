/*
 * A part the user drags onto a matching target model. Start finds the target as the same-named
 * child of the sibling "TargetModel" node and registers drag handlers; while dragging, Update
 * keeps the part under the mouse with the target's rotation. Trigger contacts tint models with
 * AssembleHelper materials and set isTrigger. EndDrag either tweens the part onto the target,
 * hides the target and pushes the part onto AssembleController's stack, or hides the part at its
 * start position. RemoveModel shows the target again and hides the part.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace DALVIDOR.Assemble.Model
{
    [DisallowMultipleComponent]
    /// <summary>
    /// 组装部件：
    /// 默认情况下，组装部件在起始位置处，
    /// 并且目标模型已经添加到对应的位置中，
    /// 组装部件选中之后，组装部件对象随鼠标移动，
    /// 当碰触到目标模型之后，选择释放之后吸附到目标位置
    /// 离开目标碰触区域之后组件处于起始位置，部件对象消失
    /// </summary>
    [RequireComponent(typeof(EventTrigger))]
    [RequireComponent(typeof(Rigidbody))]
    public partial class AssembleComponent : MonoBehaviour
    {


        [Header("模型名称")]
        public string modelName;
        /// <summary>
        /// 目标模型
        /// </summary>
        [Header("目标模型：")]
        [SerializeField]
        GameObject targetModel;

        /// <summary>
        /// 是否已安装
        /// </summary>
        [Header("是否已安装：")]
        public bool isinstall = false;

        /// <summary>
        /// 是否处于拖拽状态
        /// </summary>
        [Header("是否处于拖拽状态：")]
        public bool isDraging = false;

        /// <summary>
        /// 是否碰撞到目标模型
        /// </summary>
        [Header("是否碰到目标模型：")]
        public bool isTrigger = false;

        /// <summary>
        /// 碰撞的对象的渲染器
        /// </summary>
        MeshRenderer otherRender;

        /// <summary>
        /// 目标模型的渲染器
        /// </summary>
        MeshRenderer[] meshRenderers;
        AssembleHelper assHelper;

        /// <summary>
        /// 目标模型的父节点
        /// </summary>
        Transform targetParent;
        EventTrigger eventTrigger;
        Vector3 startPos, startRotate;
        BoxCollider _boxCollider;
        /// <summary>
        /// Each access looks up the BoxCollider, adds one if there is none, and makes it a trigger,
        /// so contacts arrive as OnTriggerEnter and OnTriggerExit.
        /// </summary>
        public BoxCollider ThisBoxCollider
        {
            get
            {
                _boxCollider = GetComponent<BoxCollider>();
                if (_boxCollider==null)
                {
                    _boxCollider = this.gameObject.AddComponent<BoxCollider>();

                }
                _boxCollider.isTrigger = true;
                return _boxCollider;
            }
        }

        private void Start()
        {
            eventTrigger = GetComponent<EventTrigger>();
            // The order matters: targetParent must be set before SetTargetModel runs, and
            // eventTrigger before AddEventTriggerFun.
            targetParent = transform.parent.Find("TargetModel").transform;
            assHelper = FindObjectOfType<AssembleHelper>();
            startPos = transform.position;
            startRotate = new Vector3(transform.rotation.x, transform.rotation.y, transform.rotation.z);
            // The inspector value is replaced by the object's name, which is what
            // AssembleController.StartDrag compares against.
            modelName = gameObject.name;
            SetTargetModel();
            AddEventTriggerFun();
        }

        private void Update()
        {
            //是否是拖拽状态
            if (isDraging)
            {
                //随着鼠标变化
                transform.position = SetPosition();
                //旋转的方向需要和目标对象保持一致
                transform.rotation = targetModel.transform.rotation;
            }
        }

        /// <summary>
        /// 添加事件
        /// </summary>
        private void AddEventTriggerFun()
        {
            // Only BeginDrag and EndDrag are handled. The EndDrag handler passes no callback, so
            // completion events come only through AssembleController.EndDrag.
            if (eventTrigger == null)
                return;
            //开始拖拽
            AddEventTriggerFun(EventTriggerType.BeginDrag, baseEventData =>
             {
                 //组装部件开始拖拽
                 StartDrag();
             });

            //结束拖拽
            AddEventTriggerFun(EventTriggerType.EndDrag, baseEventData =>
            {
                //组装部件结束拖拽
                EndDrag();
            });
        }

        /// <summary>
        /// 鼠标事件
        /// </summary>
        /// <param name="eventTriggerType">事件类型</param>
        /// <param name="unityAction">事件响应</param>
        private void AddEventTriggerFun(EventTriggerType eventTriggerType, UnityAction<BaseEventData> unityAction)
        {
            // Each call appends a new entry, so registering one event type twice runs both
            // handlers.
            EventTrigger.Entry entry = new EventTrigger.Entry();
            entry.eventID = eventTriggerType;
            entry.callback = new EventTrigger.TriggerEvent();
            UnityAction<BaseEventData> callback = new UnityAction<BaseEventData>(unityAction);
            entry.callback.AddListener(callback);
            eventTrigger.triggers.Add(entry);
        }

        /// <summary>
        /// 设置部件的坐标
        /// </summary>
        /// <returns></returns>
        Vector3 SetPosition()
        {
            //使用三角形相似的原理确定鼠标在屏幕外的坐标，然后转换为世界坐标
            Transform cameraTran = Camera.main.transform;
            // The dot product is the target's depth along the camera's view direction. With the
            // target 10 units ahead, the mouse point is placed 10 units deep, which keeps the part
            // in the camera-facing plane through the target.
            float dot = Vector3.Dot(targetModel.transform.position - cameraTran.position, cameraTran.forward);
            //鼠标在屏幕的位置
            return Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, dot));


        }

        /// <summary>
        /// 设置目标模型
        /// </summary>
        void SetTargetModel()
        {
            if (targetParent == null)
                return;
            // The loop does not stop at a match, so with duplicate names the last matching child
            // wins; with no match, targetModel keeps its inspector value.
            for (int i = 0; i < targetParent.childCount; i++)
            {
                if (targetParent.GetChild(i).name == this.gameObject.name)
                {
                    targetModel = targetParent.GetChild(i).gameObject;
                }
            }
        }

        /// <summary>
        /// 移除模型
        /// </summary>
        public void RemoveModel(Transform _transform)
        {
            //释放时被标记为false，不允许被碰撞的状态
            isTrigger = false;
            //标记为安装状态
            isinstall = false;
            //关闭组装部件
            ThisBoxCollider.enabled = false;
            // The target's renderers go back to the normal material before the target is shown
            // again.
            ChangedMaterial(assHelper.noraml);
            //位置附着到目标上来
            transform.SetParent(_transform);
            // The part takes the target's world pose under the new parent, then is hidden while
            // the target appears in its place.
            transform.position = targetModel.transform.position;
            transform.rotation = targetModel.transform.rotation;

            this.gameObject.SetActive(false);
            //打开目标对象
            targetModel.SetActive(true);
        }

        /// <summary>
        /// 重置坐标
        /// </summary>
        void ResetPosition()
        {
            // The part is hidden at its start position, and its rotation is left unchanged.
            this.gameObject.SetActive(false);
            transform.position = startPos;
        }



        /// <summary>
        /// 碰撞检测
        /// 物体和物体碰撞，进入碰撞缓冲区的时候会进来
        /// </summary>
        /// <param name="other"></param>
        private void OnTriggerEnter(Collider other)
        {
            //1.确保正确组件，只能碰撞对应的目标模型
            if (other.name == this.name)
            {
                // Only a collider with exactly this part's name counts as the right target.
                // "Plane" is ignored. Any other collider gets the error material on its own
                // renderer, which is kept in otherRender so it can be restored later.
                ChangedMaterial(assHelper.triggerRight);
                isTrigger = true;
            }
            else if (other.name == "Plane")
            {
                return;
            }
            else
            {
                Debug.LogError(other.name);
                otherRender = other.GetComponent<MeshRenderer>();
                otherRender.material = assHelper.triggerError;
            }

        }


        /// <summary>
        /// 碰撞离开：
        /// 物体碰撞的时候，离开碰撞检测缓冲区，就会进
        /// </summary>
        /// <param name="other"></param>
        private void OnTriggerExit(Collider other)
        {
            // Leaving the matching target fades it and clears isTrigger, so a release from here
            // resets the part.
            if (other.name == this.name)
            {
                ChangedMaterial(assHelper.whiteFade);
                isTrigger = false;
            }
            else if (other.name == "Plane")
            {
                return;
            }
            else
            {
                // Restores the renderer of the collider being left; the remembered renderer is
                // cleared only when it is that one.
                MeshRenderer exitRender = other.GetComponent<MeshRenderer>();
                exitRender.material = assHelper.whiteFade;
                if (otherRender == exitRender)
                    otherRender = null;
            }
        }

        /// <summary>
        /// 开始拖拽
        /// </summary>
        public void StartDrag()
        {
            this.gameObject.SetActive(true);
            ThisBoxCollider.enabled=true;
            // The part and its collider are switched on even when it is already installed, but an
            // installed part is not moved or dragged.
            if (isinstall)
                return;
            transform.position = SetPosition();
            isDraging = true;
        }

        /// <summary>
        /// 拖拽完成回调
        /// </summary>
        public void EndDrag(System.Action _callBack = null)
        {
            isDraging = false;
            // Snapping needs contact with the matching target and a part that is not yet
            // installed. Otherwise the part resets and any error-tinted renderer is faded back.
            if (isTrigger && !isinstall)
            {
                // The target's local rotation and position are copied over 0.2 seconds. The state
                // changes, the stack push and the callback all happen only when the move tween
                // completes.
                transform.DOLocalRotate(targetModel.transform.localEulerAngles, 0.2f);
                transform.DOLocalMove(targetModel.transform.localPosition, 0.2f).OnComplete(() =>
                {
                    targetModel.SetActive(false);
                    isinstall = true;
                    isTrigger = false;
                    ThisBoxCollider.enabled = false;

                    //当前拖拽完成的模型保存
                    AssembleController.Instance.AddModelToStack(this);

                    if (_callBack != null)
                    {
                        _callBack();
                    }

                });
            }
            else
            {
                ResetPosition();
                if (otherRender == null)
                    return;
                otherRender.material = assHelper.whiteFade;
                otherRender = null;
            }
        }

        /// <summary>
        /// 改变材质
        /// </summary>
        /// <param name="_material"></param>
        private void ChangedMaterial(Material _material)
        {
            // The material is applied to every MeshRenderer found under the target, the target's
            // own included.
            meshRenderers = targetModel.GetComponentsInChildren<MeshRenderer>();
            for (int i = 0; i < meshRenderers.Length; i++)
            {
                meshRenderers[i].material = _material;
            }
        }
    }
}
