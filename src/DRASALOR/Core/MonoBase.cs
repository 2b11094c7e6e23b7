/*
 * Abstract MonoBehaviour base that gives subclasses protected helpers for finding children,
 * getting or adding components, switching objects and components on or off, and setting
 * transforms, so call sites need no null checks of their own. The GameObject and Transform
 * properties cache the engine's gameObject and transform on first read. Every overload without a
 * target argument forwards to its twin, passing those cached values. The helpers test their target
 * with Unity's bool conversion, so a null or destroyed target gives back null, default(T) or
 * false, or is left untouched, rather than throwing. Most single-object setters return their
 * argument so calls can be chained, and each array version runs its single-object setter over
 * every element.
 */
using UnityEngine;

namespace DRASALOR.Core
{
    public abstract class MonoBase : MonoBehaviour
    {
        /// <summary>
        /// Backing field for the GameObject property, filled lazily by its getter.
        /// </summary>
        [HideInInspector]
        private GameObject _GameObject;
        /// <summary>
        /// 缓存的GameObject
        /// </summary>
        public GameObject GameObject{
            // Unity's bool conversion on a UnityEngine.Object is false for null and for destroyed
            // objects, so the first read stores gameObject. The assignment expression then yields
            // the stored value, which becomes the result.
            get { return _GameObject ? _GameObject : _GameObject = gameObject; }

        }

        /// <summary>
        /// Backing field for the Transform property, filled lazily the same way.
        /// </summary>
        [HideInInspector]
        private Transform _Transform;

        /// <summary>
        /// 缓存的Transform
        /// </summary>
        public Transform Transform
        {
            // Same lazy caching as GameObject: the first read stores transform and returns it, and
            // later reads return the cached reference.
            get { return _Transform ? _Transform : _Transform = transform; }
            
        }

        /// <summary>
        /// Empty by default. Nothing in this class calls it; subclasses override it to react to
        /// MsgBase messages passed to them.
        /// </summary>
        public virtual void ProcessEvent(MsgBase msg) { }

        /// <summary>
        /// 查找子节点并获取其T组件
        /// </summary>
        protected T FindChildT<T>(string path) where T : Component { return FindChildT<T>(Transform, path); }

        /// <summary>
        /// Overload that searches under an explicit root instead of this object's own Transform.
        /// </summary>
        protected T FindChildT<T>(Transform tran, string path) where T : Component
        {
            // The path is resolved by Transform.Find relative to tran. A slash-separated path such
            // as "Panel/Button" walks down one level per segment.
            Transform child = FindChild(tran, path);

            // Always passes true for the GetT extension's isAdd flag; the other component helpers
            // let the caller choose it. If the child is not found, the result is default(T), which
            // is null for a component type.
            return child ? child.GetT<T>(true) : default(T);
        }

        protected Transform FindChild(string path) { return FindChild(Transform, path); }
        protected Transform FindChild(Transform tran, string path)
        {
            // Uses == null instead of the bool conversion. Unity's overloaded == also counts
            // destroyed objects as null. Transform.Find itself returns null when no child matches.
            return tran == null ? null : tran.Find(path);
        }


        protected T GetT<T>(bool isAdd = true) where T : Component { return GetT<T>(GameObject, isAdd); }
        protected T GetT<T>(GameObject obj, bool isAdd = true) where T : Component
        {
            // A null or destroyed obj gives default(T) without calling the extension.
            return obj ? obj.GetT<T>(isAdd) : default(T);
        }

        /// <summary>
        /// 获取指定名称的子节点
        /// </summary>
        protected Transform GetAssignChild(string name) { return GetAssignChild(Transform, name); }
        /// <summary>
        /// 获取指定名称的子节点
        /// </summary>
        protected Transform GetAssignChild(Transform tran, string name)
        {
            // Lookup by name is delegated to the Transform extension. A missing or destroyed root
            // returns null.
            return tran ? tran.GetAssignChild(name) : null;
        }

        protected T GetAssignChildT<T>(string name, bool isAdd = true) where T : Component { return GetAssignChildT<T>(Transform, name, isAdd); }

        /// <summary>
        /// 获取指定名称的子节点，并获取该子节点的组件（isAdd为false时，没有改组件将会是null）
        /// </summary>
        protected T GetAssignChildT<T>(Transform tran, string name, bool isAdd = true) where T : Component
        {
            // isAdd is passed through unchanged. As the summary states, with false and no
            // component present, the result is null.
            return tran ? tran.GetAssignChildT<T>(name, isAdd) : default(T);
        }

        /// <summary>
        /// 获取所有子节点
        /// </summary>
        /// <param name="isExclude">是否排除自身</param>
        protected Transform[] GetChildren(bool isExclude = true) { return GetChildren(Transform, isExclude); }
        /// <summary>
        /// 获取所有子节点
        /// </summary>
        /// <param name="tran">根节点</param>
        /// <param name="isExclude">是否排除自身</param>
        protected Transform[] GetChildren(Transform tran, bool isExclude = true)
        {
            // isExclude is forwarded to the extension, which decides whether the root itself is in
            // the array. A dead root returns null, not an empty array.
            return tran ? tran.GetChildren(isExclude) : null;
        }

        protected T[] GetChildrenT<T>(bool isExclude = true) where T : Component { return GetChildrenT<T>(Transform, isExclude); }

        /// <summary>
        /// 获取子节点T组件
        /// </summary>
        protected T[] GetChildrenT<T>(Transform tran, bool isExclude = true) where T : Component
        {
            // Same forwarding as GetChildren, but the extension collects T components; a dead root
            // returns null.
            return tran ? tran.GetChildrenT<T>(isExclude) : null;
        }

        protected Transform[] GetLinealChild() { return GetLinealChild(Transform); }

        protected Transform[] GetLinealChild(Transform tran)
        {
            // Delegates to the extension; a dead root returns null rather than an empty array.
            return tran ? tran.GetLinealChild() : null;
        }

        protected T[] GetLinealChildT<T>(bool isAdd = true) where T : Component { return GetLinealChildT<T>(Transform, isAdd); }
        /// <summary>
        /// 获取第一层所有子节点的组件
        /// </summary>
        protected T[] GetLinealChildT<T>(Transform tran, bool isAdd = true) where T : Component
        {
            // Per the summary, only the first layer of children is used; isAdd is forwarded as
            // given.
            return tran ? tran.GetLinealChildT<T>(isAdd) : null;
        }

        protected T AddT<T>(bool isDestroy = false) where T : Component { return AddT<T>(GameObject, isDestroy); }
        protected T AddT<T>(GameObject obj, bool isDestroy = false) where T : Component
        {
            // isDestroy is passed straight to the AddT extension; a dead obj returns default(T).
            return obj ? obj.AddT<T>(isDestroy) : default(T);
        }

        protected T AddAssignChildT<T>(string name, bool idDestroy = false) where T : Component { return AddAssignChildT<T>(Transform, name, idDestroy); }

        /// <summary>
        /// 增加指定名称的子节点组件
        /// </summary>
        protected T AddAssignChildT<T>(Transform tran, string name, bool isDestroy = false) where T : Component
        {
            // Forwards name and isDestroy to the Transform extension for the child called name.
            return tran ? tran.AddAssignChildT<T>(name, isDestroy) : default(T);
        }

        /// <summary>
        /// 销毁子节点的组件
        /// </summary>
        protected bool DestroyT<T>(Transform tran, bool isAll = true) where T : Component
        {
            // Returns false without calling the extension when tran is null or destroyed.
            // Otherwise the extension's result is returned.
            return tran ? tran.DestroyT<T>(isAll) : false;
        }

        /// <summary>
        /// Acts on the whole GameObject, so deactivating it also stops this component's Update and
        /// other per-frame callbacks until the object is switched on again.
        /// </summary>
        protected GameObject SetActive(bool isActive = true) { return SetObjActive(GameObject, isActive); }

        #region Object
        protected GameObject SetObjActive(GameObject obj, bool isActive = true)
        {
            // Compares activeSelf, the object's own flag, which ignores its parents. SetActive is
            // called only when the flag actually changes.
            if (obj && obj.activeSelf != isActive)
                obj.SetActive(isActive);
            return obj;
        }

        protected void SetObjsActive(GameObject[] objs, bool isActive = true)
        {
            // A null or empty array is skipped. Null entries inside it are skipped by
            // SetObjActive's own check.
            if (!objs.IsNullOrEmpty())
            {
                for (int i = 0, imax = objs.Length; i < imax; i++)
                    SetObjActive(objs[i], isActive);
            }
        }

        protected Transform SetObjActive(Transform tran, bool isActive = true)
        {
            // Same change-only toggle, applied to the GameObject that owns the Transform.
            if (tran && tran.gameObject.activeSelf != isActive)
                tran.gameObject.SetActive(isActive);
            return tran;
        }

        protected void SetObjsActive(Transform[] trans, bool isActive = true)
        {
            if (!trans.IsNullOrEmpty())
            {
                for (int i = 0, imax = trans.Length; i < imax; i++)
                    SetObjActive(trans[i], isActive);
            }
        }

        protected Component SetObjActive(Component component, bool isActive = true)
        {
            // Switches the owning GameObject, not the component's enabled flag. For that, use
            // SetMonoEnabled.
            if (component && component.gameObject.activeSelf != isActive)
                component.gameObject.SetActive(isActive);
            return component;
        }
        protected void SetObjsActive(Component[] component, bool isActive = true)
        {
            if (!component.IsNullOrEmpty())
            {
                for (int i = 0, imax = component.Length; i < imax; i++)
                    SetObjActive(component[i], isActive);
            }
        }

        /// <summary>
        /// Sets enabled only when it differs. A disabled collider stays on its object but takes no
        /// part in collisions.
        /// </summary>
        protected Collider SetColliderEnabled(Collider box, bool isEnabled = true)
        {
            if (box && box.enabled != isEnabled)
                box.enabled = isEnabled;
            return box;
        }

        protected void SetCollidersEnabled(Collider[] box, bool isEnabled = true)
        {
            if (!box.IsNullOrEmpty())
            {
                for (int i = 0, imax = box.Length; i < imax; i++)
                    SetColliderEnabled(box[i], isEnabled);
            }
        }
        /// <summary>
        /// Behaviour covers MonoBehaviour and the other toggleable components. Renderer gets its
        /// own overload below because it derives from Component, not Behaviour.
        /// </summary>
        protected Behaviour SetMonoEnabled(Behaviour mono, bool isEnabled = true)
        {
            if (mono && mono.enabled != isEnabled)
                mono.enabled = isEnabled;
            return mono;
        }
        protected void SetMonosEnabled(Behaviour[] mono, bool isEnabled = true)
        {
            if (!mono.IsNullOrEmpty())
            {
                for (int i = 0, imax = mono.Length; i < imax; i++)
                    SetMonoEnabled(mono[i], isEnabled);
            }
        }
        /// <summary>
        /// Same change-only toggle for renderers. A disabled renderer hides the object while its
        /// scripts and colliders keep running.
        /// </summary>
        protected Renderer SetMonoEnabled(Renderer renderer, bool isEnabled = true)
        {
            if (renderer && renderer.enabled != isEnabled)
                renderer.enabled = isEnabled;
            return renderer;
        }

        protected void SetMonosEnabled(Renderer[] renderers, bool isEnabled = true)
        {
            if (!renderers.IsNullOrEmpty())
            {
                for (int i = 0, imax = renderers.Length; i < imax; i++)
                    SetMonoEnabled(renderers[i], isEnabled);
            }
        }

        #endregion

        #region 节点处理
        /// <summary>
        /// 旋转
        /// </summary>
        protected Transform SetRotate(Quaternion rotate) { return SetRotate(Transform, rotate); }
        /// <summary>
        /// Writes world rotation. Compare SetLocalRotate, which is relative to the parent.
        /// </summary>
        protected Transform SetRotate(Transform tran, Quaternion rotate)
        {
            if (tran)
                tran.rotation = rotate;
            return tran;
        }

        protected void SetRotate(Transform[] trans, Quaternion rotate)
        {
            if (!trans.IsNullOrEmpty())
            {
                for (int i = 0, imax = trans.Length; i < imax; i++)
                    SetRotate(trans[i], rotate);
            }
        }
        protected Transform SetRotate(Vector3 rotate) { return SetRotate(Transform, rotate); }
        /// <summary>
        /// eulerAngles are world-space angles in degrees, e.g. new Vector3(0, 90, 0) turns the
        /// object to face world +X.
        /// </summary>
        protected Transform SetRotate(Transform tran, Vector3 rotate)
        {
            if (tran)
                tran.eulerAngles = rotate;
            return tran;
        }

        protected void SetRotate(Transform[] trans, Vector3 rotate)
        {
            if (!trans.IsNullOrEmpty())
            {
                for (int i = 0, imax = trans.Length; i < imax; i++)
                    SetRotate(trans[i], rotate);
            }
        }

        /// <summary>
        /// 本地旋转
        /// </summary>
        protected Transform SetLocalRotate(Quaternion rotate) { return SetLocalRotate(Transform, rotate); }
        /// <summary>
        /// localRotation is relative to the parent; at the scene root it equals world rotation.
        /// </summary>
        protected Transform SetLocalRotate(Transform tran, Quaternion rotate)
        {
            if (tran)
                tran.localRotation = rotate;
            return tran;
        }

        protected void SetLocalRotate(Transform[] trans, Quaternion rotate)
        {
            if (!trans.IsNullOrEmpty())
            {
                for (int i = 0, imax = trans.Length; i < imax; i++)
                    SetLocalRotate(trans[i], rotate);
            }
        }
        protected Transform SetLocalRotate(Vector3 rotate) { return SetLocalRotate(Transform, rotate); }
        /// <summary>
        /// Local Euler angles in degrees, relative to the parent's rotation.
        /// </summary>
        protected Transform SetLocalRotate(Transform tran, Vector3 rotate)
        {
            if (tran)
                tran.localEulerAngles = rotate;
            return tran;
        }

        protected void SetLocalRotate(Transform[] trans, Vector3 rotate)
        {
            if (!trans.IsNullOrEmpty())
            {
                for (int i = 0, imax = trans.Length; i < imax; i++)
                    SetLocalRotate(trans[i], rotate);
            }
        }

        /// <summary>
        /// 位置
        /// </summary>
        protected Transform SetPos(Transform tran, Vector3 pos)
        {
            // Sets world position; the local position is recomputed from the parent.
            if (tran)
                tran.position = pos;
            return tran;
        }
        protected Transform SetPos(Vector3 pos) { return SetPos(Transform, pos); }
        /// <summary>
        /// Copies only the world position of pos, not its rotation or scale. Nothing changes unless
        /// both transforms are alive.
        /// </summary>
        protected Transform SetPos(Transform tran, Transform pos)
        {
            if (tran && pos)
                tran.position = pos.position;
            return tran;
        }

        protected void SetPos(Transform[] trans, Vector3 pos)
        {
            if (!trans.IsNullOrEmpty())
            {
                for (int i = 0, imax = trans.Length; i < imax; i++)
                    SetPos(trans[i], pos);
            }
        }



        /// <summary>
        /// 本地位置
        /// </summary>
        protected Transform SetLocalPos(Vector3 pos) { return SetLocalPos(Transform, pos); }
        /// <summary>
        /// localPosition is an offset in the parent's space, so the same value lands elsewhere
        /// under a moved or scaled parent.
        /// </summary>
        protected Transform SetLocalPos(Transform tran, Vector3 pos)
        {
            if (tran)
                tran.localPosition = pos;
            return tran;
        }

        protected void SetLocalPos(Transform[] trans, Vector3 pos)
        {
            if (!trans.IsNullOrEmpty())
            {
                for (int i = 0, imax = trans.Length; i < imax; i++)
                    SetLocalPos(trans[i], pos);
            }
        }

        protected Transform SetScale(Vector3 scale) { return SetScale(Transform, scale); }
        /// <summary>
        /// Writes localScale, the scale relative to the parent. The world scale (lossyScale) is
        /// read-only in Unity and comes from the parent chain.
        /// </summary>
        protected Transform SetScale(Transform tran, Vector3 scale)
        {
            if (tran)
                tran.localScale = scale;
            return tran;
        }

        protected void SetScale(Transform[] trans, Vector3 scale)
        {
            if (!trans.IsNullOrEmpty())
            {
                for (int i = 0, imax = trans.Length; i < imax; i++)
                    SetScale(trans[i], scale);
            }
        }

        /// <summary>
        /// Delegates to the ResetLocalPosition extension and returns tran for chaining.
        /// </summary>
        protected Transform ResetLocalPRS(Transform tran)
        {
            if (tran)
                tran.ResetLocalPosition();
            return tran;
        }
        /// <summary>
        /// 清空节点的父对象
        /// </summary>
        protected Transform SetParentNull() { return SetParentNull(Transform); }
        protected Transform SetParentNull(Transform tran)
        {
            // Assigning null to parent moves the object to the scene root while keeping its world
            // position, so local values are recomputed.
            if (tran)
                tran.parent = null;
            return tran;
        }

        #endregion
    }

}
