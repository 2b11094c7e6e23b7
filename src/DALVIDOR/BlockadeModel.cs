/*
 * Lets the user drag a 3D piece into its slot. Drag start and end from the EventTrigger call
 * StartDrag and EndDrag, and between them Update keeps the piece under the cursor at targetPos's
 * depth with targetPos's rotation. Trigger contacts decide the drop: a collider with the same name
 * sets isTrigger and recolours meshRenderers, while other objects are flagged with an error
 * material. On a valid drop the piece tweens into targetPos, targetModel is hidden and LockManager
 * is told; otherwise the piece is hidden back at its start position, and RemoveModel reverses an
 * install.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using DG.Tweening;
using DALVIDOR.Assemble.Model;

namespace DALVIDOR
{
    [RequireComponent(typeof(BoxCollider))]
    [RequireComponent(typeof(EventTrigger))]
    [RequireComponent(typeof(Rigidbody))]
    public partial class BlockadeModel : MonoBehaviour
    {
        /// <summary>
        /// Fetched in Start; AddEventFun returns without registering anything if it is null.
        /// </summary>
        EventTrigger eventTrigger;
        [Header("模型的名称：")]
        public string modelName;
        [Header("目标模型：")]
        public GameObject targetModel;
        [Header("目标模型位置：")]
        public Transform targetPos;

        //偏移量
        public float offsetX = 0.1f;
        public float offsetZ = 0.1f;
        public float moveTime = 0.2f; 
        /// <summary>
        /// World position captured in Start; ResetPosition returns the piece here after a drop that
        /// misses its slot.
        /// </summary>
        Vector3 startPos;

        /// <summary>
        /// True only between StartDrag and EndDrag; Update follows the cursor while it is set.
        /// </summary>
        bool isDrag = false;
        /// <summary>
        /// Set while this piece overlaps a collider with its own GameObject name; EndDrag installs
        /// the piece only when it is true.
        /// </summary>
        public bool isTrigger = false;
        /// <summary>
        /// Set when the placement tween finishes; after that StartDrag no longer moves the piece
        /// and EndDrag no longer installs it, until RemoveModel clears it.
        /// </summary>
        public bool isinstall = false;

        /// <summary>
        /// Renderers recoloured by ChangedMaterial; left empty, they are filled from targetModel's
        /// children on first use.
        /// </summary>
        public MeshRenderer[] meshRenderers;

        public LockUitl lockUilts;

        public LockUIModelItem uiItem;

        /// <summary>
        /// The one non-matching object currently shown with the error material, kept so it can be
        /// restored to WhiteFade later.
        /// </summary>
        MeshRenderer otherRender;


        [Header("偏移安装参数：")]
        public bool isOffsetMove = false;
        public float offsetY = 0.0f;

        public DALVIDOR.Assemble.Model.AssembleHelper helper;

        void Start()
        {
            startPos = transform.position;
            helper = GameObject.FindObjectOfType<DALVIDOR.Assemble.Model.AssembleHelper>();
            eventTrigger = GetComponent<EventTrigger>();
            AddEventFun();
        }

        void Update()
        {
            // Runs every frame while dragging, so the piece tracks the cursor and keeps the slot's
            // orientation throughout.
            if (isDrag)
            {
                transform.position = SetPosition();
                transform.rotation = targetPos.rotation;
            }
        }

        void AddEventFun()
        {
            if (eventTrigger == null)
            {
                return;
            }
            // Hooks pointer drag start and end to StartDrag and EndDrag; both are also public, so
            // other code can call them directly.
            AddEventFun(EventTriggerType.BeginDrag, (data) =>
            {
                StartDrag();
            });

            AddEventFun(EventTriggerType.EndDrag, (data) =>
            {
                EndDrag();
            });
        }


        /// <summary>
        /// Builds a fresh Entry per event type and appends it; existing entries for the same type
        /// are kept, not replaced.
        /// </summary>
        void AddEventFun(EventTriggerType eventTriggerType, UnityAction<BaseEventData> unityAction)
        {
            EventTrigger.Entry entry = new EventTrigger.Entry()
            {
                eventID = eventTriggerType,
                callback = new EventTrigger.TriggerEvent()
            };
            entry.callback.AddListener(unityAction);
            eventTrigger.triggers.Add(entry);
        }

        /// <summary>
        /// Undoes an installation: flags cleared, collider off, meshRenderers back to
        /// helper.noraml, and targetModel shown again while this piece is hidden under _tran.
        /// </summary>
        public void RemoveModel(Transform _tran)
        {
            isTrigger = false;
            isinstall = false;
            GetComponent<BoxCollider>().enabled = false;
            ChangedMaterial(helper.noraml);
            transform.SetParent(_tran);
            // position is world space, so after reparenting the piece sits at the world origin,
            // not at _tran's origin.
            transform.position = Vector3.zero;
            gameObject.SetActive(false);
            targetModel.SetActive(true);
        }
        /// <summary>
        /// Hides the piece first and then moves it back to the position captured in Start.
        /// </summary>
        void ResetPosition()
        {
            gameObject.SetActive(false);
            transform.position = startPos;
        }

        Vector3 SetPosition()
        {
            // The depth is the distance from the camera to targetPos measured along the view
            // direction, so the cursor maps onto the plane through targetPos facing the camera.
            // Example: a camera at the origin looking down +Z with targetPos at (1, 2, 5) gives
            // depth 5, and the cursor lands on the plane z = 5.
            Transform cameraTransform = Camera.main.transform;
            float cameraCenter_target = Vector3.Dot(this.targetPos.position - cameraTransform.position, cameraTransform.forward);
            Vector3 targetPos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, cameraCenter_target));
            return targetPos;
        }

        public void StartDrag()
        {
            gameObject.SetActive(true);
            GetComponent<BoxCollider>().enabled = true;
            // Activation and collider re-enabling happen before this check; an installed piece
            // skips only the move and the drag flag.
            if (isinstall) return;
            transform.position = SetPosition();
            isDrag = true;
        }
        public void EndDrag()
        {
            isDrag = false;
            // A drop installs only while the matching collider is still overlapped and the piece
            // is not yet installed; every other drop sends it back.
            if (isTrigger && !isinstall)
            {
                uiItem.IsVisible(false);
                if (isOffsetMove)
                {
                    // Local move in the current parent's space; for polySurface4 the piece stops
                    // at this offset point, SetModelToTargetPos is not called and isinstall stays
                    // false.
                    transform.DOLocalMove(targetPos.localPosition + new Vector3(offsetX, offsetY, offsetZ), moveTime).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        if (modelName!="polySurface4")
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
                // Missed drop: the piece is hidden at startPos and any error-highlighted object is
                // restored.
                ResetPosition();
                if (otherRender!=null)
                {
                    otherRender.material = lockUilts.GetMaterial(ModelMaterialType.WhiteFade);
                    otherRender = null;
                }
            
            }
        }

        /// <summary>
        /// Reparenting first makes the zero local targets equal to targetPos itself, so both 0.4 s
        /// tweens end exactly on the slot.
        /// </summary>
        void SetModelToTargetPos(System.Action action=null)
        {
            transform.SetParent(targetPos);

            transform.DOLocalRotate(Vector3.zero, 0.4f);
            transform.DOLocalMove(Vector3.zero, 0.4f).OnComplete(() =>
            {
                // polySurface4 and polySurface2 leave the UI item in the IsVisible(false) state
                // set by EndDrag.
                if (modelName != "polySurface4" && modelName != "polySurface2")
                {
                    uiItem.IsVisible(true);
                }
                // Completion order: hide targetModel, mark installed, disable the collider so no
                // more trigger events fire, notify LockManager and pass it the WhiteFade material
                // for the next model, then run the optional callback.
                targetModel.SetActive(false);
                isinstall = true;
                GetComponent<BoxCollider>().enabled = false;
                LockManager.Instance.onFinished();
                LockManager.Instance.ShowNextModel(lockUilts.GetMaterial(ModelMaterialType.WhiteFade));
                if (action!=null)
                {
                    action();
                }
            
            });
       
        }

        private void OnTriggerEnter(Collider other)
        {
            // Matching is by GameObject name: the slot object must be named exactly like this
            // piece.
            if (other.name == name)
            {
                ChangedMaterial(helper.triggerRight);
                isTrigger = true;
               
            }
            else
            {
                // Objects named Plane are ignored; any other collider becomes the single
                // error-highlighted object, after the previous one is restored.
                if (other.name!="Plane")
                {
                    if (otherRender != null)
                    {
                        otherRender.material = lockUilts.GetMaterial(ModelMaterialType.WhiteFade);
                    }
                    otherRender = other.GetComponent<MeshRenderer>();
                    otherRender.material = helper.triggerError;
                }
              
            }
        }
        private void OnTriggerExit(Collider other)
        {
            // Leaving the matching collider sets meshRenderers to helper.whiteFade and cancels the
            // pending install.
            if (other.name == name)
            {
                ChangedMaterial(helper.whiteFade);
                isTrigger = false;
                
            }
            else
            {
                // Any non-Plane exit restores whatever renderer is tracked, whichever collider
                // actually left.
                if (other.name != "Plane" && otherRender != null)
                {
                    otherRender.material = lockUilts.GetMaterial(ModelMaterialType.WhiteFade);
                    otherRender = null;
                }

            }
        }
        public void ChangedMaterial(Material _material)
        {
            // A non-empty inspector array is used as is; only an empty one is replaced by
            // targetModel's child renderers, and once filled the lookup is not repeated.
            if (meshRenderers.Length < 1)
            {
                meshRenderers = targetModel.GetComponentsInChildren<MeshRenderer>();
            }

            for (int i = 0; i < meshRenderers.Length; i++)
            {
                meshRenderers[i].material = _material;
            }
        }
    }
}
