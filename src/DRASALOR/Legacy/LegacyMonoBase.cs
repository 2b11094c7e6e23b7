/*
 * Gives derived MonoBehaviour components a toolbox of small helpers for reading input, changing
 * visuals, toggling objects and components, searching and re-parenting the hierarchy, and setting
 * transforms. Helpers that take a target accept null and do nothing for it, and most of them
 * return null or Vector3.zero when they have nothing to work on. Each array overload loops over
 * its elements and hands each one to the single-item overload of the same name, so the null check
 * for each element lives in one place. Hierarchy and component lookups forward to LegacyUnityTool,
 * and the overloads without a target argument work on this component's own GameObject or
 * Transform. The only state the class holds is the pair of lazily cached references behind
 * GameObject and Transform.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using DG.Tweening;
using HedgehogTeam.EasyTouch;

namespace DRASALOR.Legacy
{
    /// <summary>
    /// 过时类，外部程序除了特殊情况，都不该使用此类
    /// </summary>
    public abstract class LegacyMonoBase : MonoBehaviour
    {
        /// <summary>
        /// Backing caches for the GameObject and Transform properties. They stay null until the
        /// property is first read. The other helpers in this class read Unity's gameObject and
        /// transform directly and never touch these fields.
        /// </summary>
        private GameObject _GameObject;
        private Transform _Transform;

        /// <summary>
        /// 得到 GameObject 的属性
        /// 注意：不推荐使用，效率低下，应通过编辑器挂载赋值
        /// </summary>
        public GameObject GameObject
        {
            // Fills the cache on first read and returns the cached value after that. The check
            // uses Unity's overloaded == operator, which also treats a destroyed object as null,
            // so a destroyed cached reference is fetched again instead of being returned.
            get
            {
                if (_GameObject == null)
                    return _GameObject = gameObject;
                return _GameObject;
            }
        }

        /// <summary>
        /// 得到 Transform 的属性
        /// 注意：不推荐使用，效率低下，应通过编辑器挂载赋值
        /// </summary>
        public Transform Transform
        {
            // Works the same way as the GameObject getter: the value is cached on first read and
            // fetched again whenever the cached reference compares equal to null under Unity's
            // rules.
            get
            {
                if (_Transform == null)
                    return _Transform = transform;
                return _Transform;
            }
        }

        /// <summary>
        /// 消息虚方法
        /// </summary>
        public virtual void ProcessEvent(LegacyMsgBase msg)
        {

        }

        /// <summary>
        /// 判断int类型值，是否包含在数组中
        /// </summary>
        protected bool IsIntArrContain(int[] arr, int value)
        {
            // A null or empty array counts as not containing the value, so callers don't need
            // their own guard.
            if (arr == null || arr.Length == 0)
                return false;
            // Linear scan that returns on the first match. For example, arr {3, 7} with value 7
            // fails at i = 0 and returns true at i = 1. Duplicates in the array make no difference
            // to the result.
            for (int i = 0, iMax = arr.Length; i < iMax; i++)
            {
                if (value == arr[i])
                    return true;
            }
            return false;
        }

        /// <summary>
        /// 计算鼠标位置
        /// </summary>
        protected Vector3 CalMousePos(Transform tran = null)
        {
            // Needs both the scene manager singleton and its CurrentCam. If either is missing, the
            // method falls through to Vector3.zero, which a caller can't tell apart from a real
            // hit at the world origin.
            if (LegacyManagerSingletonBase<LegacySceneMgr>.Instance != null && LegacyManagerSingletonBase<LegacySceneMgr>.Instance.CurrentCam != null)
            {
                // The projection depth is measured from this camera, so the result depends on
                // whichever camera is current at the moment of the call.
                Transform _TempTran = LegacyManagerSingletonBase<LegacySceneMgr>.Instance.CurrentCam.transform;
                // Gets the depth of the reference object along the camera's view axis: the
                // camera-to-object offset is dotted with camera.forward. The reference is tran, or
                // this component's own transform when tran is null. For example, a camera at the
                // origin facing +Z and an object at (2, 0, 10) give a depth of 10.
                // ScreenToWorldPoint takes z as this distance, so the returned point lies on the
                // plane that faces the camera and passes through the object.
                float _TempLength = Vector3.Dot((tran != null ? tran : transform).position - _TempTran.position, _TempTran.forward);

                // The touch path is used only on Android or iOS players with at least one active
                // touch. In the editor, on desktop, and on mobile with no finger down, the mouse
                // position is used instead.
                if ((Application.platform == RuntimePlatform.Android ||
                    Application.platform == RuntimePlatform.IPhonePlayer) &&
                    Input.touchCount > 0)
                {
                    // Reads only the first touch (index 0) and ignores any extra fingers, so
                    // multi-touch input moves with whichever finger Unity reports first.
                    return LegacyManagerSingletonBase<LegacySceneMgr>.Instance.CurrentCam.ScreenToWorldPoint(new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, _TempLength));
                }
                else
                {
                    // Input.mousePosition is in screen pixels. Only its x and y are kept, and z is
                    // replaced by the depth along the camera axis computed above.
                    return LegacyManagerSingletonBase<LegacySceneMgr>.Instance.CurrentCam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, _TempLength));
                }
            }
            return Vector3.zero;
        }

        /// <summary>
        /// 设置3D文字
        /// </summary>
        protected void SetText(TextMesh mesh, string str = "")
        {
            // A null mesh is ignored. Leaving str at its default of an empty string clears the
            // displayed text.
            if (mesh != null)
            {
                mesh.text = str;
            }
        }

        /// <summary>
        /// 设置3D文字
        /// </summary>
        protected void SetTexts(TextMesh[] mesh, string str = "")
        {
            // Null or empty arrays return early. Null elements inside the array are passed
            // through, and SetText skips them.
            if (mesh == null || mesh.Length == 0)
                return;
            for (int i = 0, iMax = mesh.Length; i < iMax; i++)
            {
                SetText(mesh[i], str);
            }
        }

        /// <summary>
        /// 设置粒子的播放与停止
        /// </summary>
        protected void PlayOrStopParticle(ParticleSystem particle, bool isPlay = true)
        {
            // When isPlay is true the system is played, otherwise it is stopped. This relies on
            // ParticleSystem's own Play and Stop behaviour, including how each call treats child
            // systems.
            if (particle != null)
            {
                if (isPlay)
                    particle.Play();
                else
                    particle.Stop();
            }
        }

        /// <summary>
        /// 设置粒子的播放与停止
        /// </summary>
        protected void PlayOrStopParticles(ParticleSystem[] particles, bool isPlay = true)
        {
            if (particles == null || particles.Length == 0)
                return;
            for (int i = 0, iMax = particles.Length; i < iMax; i++)
            {
                PlayOrStopParticle(particles[i], isPlay);
            }
        }

        /// <summary>
        /// 设置材质
        /// </summary>
        protected void SetMaterial(Renderer mesh, Material material)
        {
            // Swaps the renderer's first material slot for the given asset. A null renderer is
            // skipped, but the material itself is not checked.
            if (mesh != null)
            {
                mesh.material = material;
            }
        }

        /// <summary>
        /// 设置材质
        /// </summary>
        protected void SetMaterials(Renderer[] mesh, Material material)
        {
            if (mesh == null || mesh.Length == 0)
                return;
            for (int i = 0, iMax = mesh.Length; i < iMax; i++)
            {
                SetMaterial(mesh[i], material);
            }
        }

        /// <summary>
        /// 设置材质颜色
        /// </summary>
        protected void SetMaterialColor(Renderer mesh, Color color)
        {
            if (mesh != null)
            {
                // Renderer.material gives this renderer its own instance of the material, so the
                // colour change affects only this renderer and not other objects that use the same
                // asset.
                mesh.material.color = color;
            }
        }

        /// <summary>
        /// 设置材质颜色
        /// </summary>
        protected void SetMaterialColor(Renderer mesh, float alpha = 0)
        {
            if (mesh != null)
            {
                // Sets the colour to white and scales alpha from 0–255 down to Color's 0–1 range.
                // For example, alpha 128 becomes about 0.502. With the default alpha of 0 the
                // result is fully transparent white.
                mesh.material.color = new Color(1, 1, 1, alpha / 255f);
            }
        }

        /// <summary>
        /// 设置材质颜色
        /// </summary>
        protected void SetMaterialColor(Renderer mesh, float r, float g, float b, float a = 0)
        {
            if (mesh != null)
            {
                // r, g and b are used as they are, on Color's 0–1 scale, while a alone is divided
                // by 255. So (1, 0, 0, 255) gives opaque red, and leaving a at its default of 0
                // gives a fully transparent colour.
                mesh.material.color = new Color(r, g, b, a / 255f);
            }
        }

        /// <summary>
        /// 设置材质颜色
        /// </summary>
        protected void SetMaterialsColor(Renderer[] mesh, Color color)
        {
            // These array overloads share one shape: return early on a null or empty array, then
            // pass each element to the matching single-renderer overload, which skips null
            // entries.
            if (mesh == null || mesh.Length == 0)
                return;
            for (int i = 0, iMax = mesh.Length; i < iMax; i++)
            {
                SetMaterialColor(mesh[i], color);
            }
        }

        /// <summary>
        /// 设置材质颜色
        /// </summary>
        protected void SetMaterialsColor(Renderer[] mesh, float alpha = 0)
        {
            if (mesh == null || mesh.Length == 0)
                return;
            for (int i = 0, iMax = mesh.Length; i < iMax; i++)
            {
                SetMaterialColor(mesh[i], alpha);
            }
        }

        /// <summary>
        /// 设置材质颜色
        /// </summary>
        protected void SetMaterialsColor(Renderer[] mesh, float r, float g, float b, float a = 0)
        {
            if (mesh == null || mesh.Length == 0)
                return;
            for (int i = 0, iMax = mesh.Length; i < iMax; i++)
            {
                SetMaterialColor(mesh[i], r, g, b, a);
            }
        }

        /// <summary>
        /// 设置共享材质颜色
        /// </summary>
        protected void SetSharedMaterialColor(Renderer mesh, Color color)
        {
            if (mesh != null)
            {
                // sharedMaterial is the asset itself and not a per-renderer copy, so this colour
                // reaches every renderer that uses the material. In the editor it can also change
                // the asset on disk.
                mesh.sharedMaterial.color = color;
            }
        }

        /// <summary>
        /// 设置共享材质颜色
        /// </summary>
        protected void SetSharedMaterialColor(Renderer mesh, float alpha = 0)
        {
            if (mesh != null)
            {
                // Uses the same 0–255 alpha scale as SetMaterialColor, but writes it to the shared
                // material, so the change reaches every user of that material.
                mesh.sharedMaterial.color = new Color(1, 1, 1, alpha / 255f);
            }
        }

        /// <summary>
        /// 设置共享材质颜色
        /// </summary>
        protected void SetSharedMaterialColor(Renderer mesh, float r, float g, float b, float a = 0)
        {
            if (mesh != null)
            {
                // As with the instanced version, r, g and b are on the 0–1 scale and only a is
                // divided by 255.
                mesh.sharedMaterial.color = new Color(r, g, b, a / 255f);
            }
        }

        /// <summary>
        /// 设置共享材质颜色
        /// </summary>
        protected void SetSharedMaterialsColor(Renderer[] mesh, Color color)
        {
            if (mesh == null || mesh.Length == 0)
                return;
            for (int i = 0, iMax = mesh.Length; i < iMax; i++)
            {
                SetSharedMaterialColor(mesh[i], color);
            }
        }

        /// <summary>
        /// 设置共享材质颜色
        /// </summary>
        protected void SetSharedMaterialsColor(Renderer[] mesh, float alpha = 0)
        {
            if (mesh == null || mesh.Length == 0)
                return;
            for (int i = 0, iMax = mesh.Length; i < iMax; i++)
            {
                SetSharedMaterialColor(mesh[i], alpha);
            }
        }

        /// <summary>
        /// 设置材质颜色   注意：特殊材质没办法实现
        /// </summary>
        protected void SetMaterialsColor(Renderer mesh, Color color)
        {
            if (mesh != null)
            {
                // Renderer.materials returns this renderer's own material instances, one for each
                // sub-mesh slot. Setting the colour on each element therefore changes every slot
                // of this renderer without reaching other objects.
                Material[] _TempMats = mesh.materials;
                for (int i = 0, iMax = _TempMats.Length; i < iMax; i++)
                {
                    // Sets the main colour property on each material. A shader that doesn't expose
                    // that property won't show the change.
                    _TempMats[i].color = color;
                }
            }
        }

        /// <summary>
        /// 设置材质颜色   注意：特殊材质没办法实现
        /// </summary>
        protected void SetSharedMaterialsColor(Renderer mesh, Color color)
        {
            if (mesh != null)
            {
                // sharedMaterials returns the shared material assets, so the colour written to
                // each slot reaches every renderer that uses those materials.
                Material[] _TempMats = mesh.sharedMaterials;
                for (int i = 0, iMax = _TempMats.Length; i < iMax; i++)
                {
                    _TempMats[i].color = color;
                }
            }
        }

        /// <summary>
        /// 设置共享材质颜色
        /// </summary>
        protected void SetSharedMaterialsColor(Renderer[] mesh, float r, float g, float b, float a = 0)
        {
            if (mesh == null || mesh.Length == 0)
                return;
            for (int i = 0, iMax = mesh.Length; i < iMax; i++)
            {
                SetSharedMaterialColor(mesh[i], r, g, b, a);
            }
        }

        /// <summary>
        /// 过时方法，仅做兼容
        /// 添加扭转手势事件
        /// </summary>
        protected void AddTwistEvent(QuickTwist twist, UnityAction<Gesture> action)
        {
            // The listener is added only when both the gesture component and the action are
            // non-null. Each call adds another listener, so the same action registered twice runs
            // twice, and nothing in this class removes listeners.
            if (twist != null && action != null)
                twist.onTwistAction.AddListener(action);
        }

        /// <summary>
        /// 过时方法，仅做兼容
        /// 添加捏合手势事件
        /// </summary>
        protected void AddPinchEvent(QuickPinch pinch, UnityAction<Gesture> action)
        {
            // Same pattern as AddTwistEvent, attached to the pinch component's event.
            if (pinch != null && action != null)
                pinch.onPinchAction.AddListener(action);
        }

        /// <summary>
        /// 过时方法，仅做兼容
        /// 添加滑动手势事件
        /// </summary>
        protected void AddSwipeEvent(QuickSwipe swipe, UnityAction<Gesture> action)
        {
            // Same pattern as AddTwistEvent, attached to the swipe component's event.
            if (swipe != null && action != null)
                swipe.onSwipeAction.AddListener(action);
        }

        /// <summary>
        /// 设置gameobject是否显示
        /// </summary>
        protected void SetActive(bool isActive = true)
        {
            // Compares against activeSelf, which is this object's own flag, so SetActive is called
            // only when the flag actually changes. An object can still stay hidden while a parent
            // is inactive.
            if (gameObject.activeSelf != isActive)
                gameObject.SetActive(isActive);
        }

        /// <summary>
        /// 设置gameobject是否显示
        /// </summary>
        protected void SetObjActive(GameObject obj, bool isActive = true)
        {
            // Null objects are skipped. The same activeSelf guard avoids calling SetActive when
            // the object is already in the requested state.
            if (obj != null && obj.activeSelf != isActive)
                obj.SetActive(isActive);
        }

        /// <summary>
        /// 设置gameobject是否显示
        /// </summary>
        protected void SetObjsActive(GameObject[] objs, bool isActive = true)
        {
            if (objs == null || objs.Length == 0)
                return;
            for (int i = 0, iMax = objs.Length; i < iMax; i++)
            {
                SetObjActive(objs[i], isActive);
            }
        }

        /// <summary>
        /// 设置gameobject是否显示
        /// </summary>
        protected void SetObjActive(Transform tran, bool isActive = true)
        {
            // Toggles the GameObject that owns the Transform, which also shows or hides all of its
            // children.
            if (tran != null && tran.gameObject.activeSelf != isActive)
                tran.gameObject.SetActive(isActive);
        }

        /// <summary>
        /// 设置gameobject是否显示
        /// </summary>
        protected void SetObjsActive(Transform[] trans, bool isActive = true)
        {
            if (trans == null || trans.Length == 0)
                return;
            for (int i = 0, iMax = trans.Length; i < iMax; i++)
            {
                SetObjActive(trans[i], isActive);
            }
        }

        /// <summary>
        /// 设置gameobject是否显示
        /// </summary>
        protected void SetObjActive(Component component, bool isActive = true)
        {
            // Deactivates or activates the entire GameObject that holds the component, not just
            // the component. To toggle only the component, use SetMonoEnabled.
            if (component != null && component.gameObject.activeSelf != isActive)
                component.gameObject.SetActive(isActive);
        }

        /// <summary>
        /// 设置gameobject是否显示
        /// </summary>
        protected void SetObjsActive(Component[] component, bool isActive = true)
        {
            if (component == null || component.Length == 0)
                return;
            for (int i = 0, iMax = component.Length; i < iMax; i++)
            {
                SetObjActive(component[i], isActive);
            }
        }

        /// <summary>
        /// 设置collider是否启用
        /// </summary>
        protected void SetColliderEnabled(Collider box, bool isEnabled = true)
        {
            // A null collider is skipped, and enabled is written only when it differs from the
            // requested value.
            if (box != null && box.enabled != isEnabled)
                box.enabled = isEnabled;
        }

        /// <summary>
        /// 设置collider是否启用
        /// </summary>
        protected void SetCollidersEnabled(Collider[] box, bool isEnabled = true)
        {
            if (box != null && box.Length > 0)
            {
                for (int i = 0; i < box.Length; i++)
                {
                    SetColliderEnabled(box[i], isEnabled);
                }
            }
        }

        /// <summary>
        /// 设置script是否启用
        /// </summary>
        protected void SetMonoEnabled(Behaviour mono, bool isEnabled = true)
        {
            // Behaviour covers scripts and other toggleable components. Disabling a MonoBehaviour
            // stops its Update-style callbacks, but its GameObject stays active.
            if (mono != null && mono.enabled != isEnabled)
                mono.enabled = isEnabled;
        }

        /// <summary>
        /// 设置script是否启用
        /// </summary>
        protected void SetMonosEnabled(Behaviour[] mono, bool isEnabled = true)
        {
            if (mono != null && mono.Length > 0)
            {
                for (int i = 0; i < mono.Length; i++)
                {
                    SetMonoEnabled(mono[i], isEnabled);
                }
            }
        }

        /// <summary>
        /// 设置renderer是否启用
        /// </summary>
        protected void SetMonoEnabled(Renderer renderer, bool isEnabled = true)
        {
            // An overload with the same name for Renderer, which is not a Behaviour: it hides or
            // shows only the drawing, and the object's scripts and colliders keep running.
            if (renderer != null && renderer.enabled != isEnabled)
                renderer.enabled = isEnabled;
        }

        /// <summary>
        /// 设置renderer是否启用
        /// </summary>
        protected void SetMonosEnabled(Renderer[] renderers, bool isEnabled = true)
        {
            if (renderers != null && renderers.Length > 0)
            {
                for (int i = 0; i < renderers.Length; i++)
                {
                    SetMonoEnabled(renderers[i], isEnabled);
                }
            }
        }

        /// <summary>
        /// 设置LineRender的坐标数组
        /// </summary>
        protected void SetLineRendererPos(LineRenderer line, Vector3[] pos)
        {
            // SetPositions writes into the line's existing vertex slots. This method doesn't
            // change positionCount, so the caller has to set that count to match pos.
            if (line != null)
                line.SetPositions(pos);
        }

        /// <summary>
        /// 设置LineRender的开始和结束颜色
        /// </summary>
        protected void SetLineRendererPos(LineRenderer line, Color startColor, Color endColor)
        {
            if (line != null)
            {
                // Despite the method name, this overload sets only the gradient's two end colours
                // and leaves the positions alone.
                line.startColor = startColor;
                line.endColor = endColor;
            }
        }

        /// <summary>
        /// 得到组件，无则添加
        /// </summary>
        protected T GetT<T>(bool isAdd = true) where T : Component
        {
            // Runs the lookup on this component's own GameObject. isAdd is passed on to
            // LegacyUnityTool.GetComponentEx unchanged.
            return GetT<T>(gameObject, isAdd);
        }

        /// <summary>
        /// 得到组件，无则添加
        /// </summary>
        protected T GetT<T>(GameObject obj, bool isAdd = true) where T : Component
        {
            // A null object returns null without calling the tool, so callers have to handle a
            // null result.
            if (obj != null)
                return LegacyUnityTool.GetComponentEx<T>(obj, isAdd);
            return null;
        }

        /// <summary>
        /// 得到子对象
        /// </summary>
        protected Transform GetChild(string name)
        {
            // Searches under this component's own transform by name. The matching rule is defined
            // in LegacyUnityTool.GetChildEx.
            return GetChild(transform, name);
        }

        /// <summary>
        /// 得到子对象
        /// </summary>
        protected Transform GetChild(Transform tran, string name)
        {
            // Returns null for a null root. Otherwise the result comes from
            // LegacyUnityTool.GetChildEx.
            if (tran != null)
                return LegacyUnityTool.GetChildEx(tran, name);
            return null;
        }

        /// <summary>
        /// 得到子对象，无则添加
        /// </summary>
        protected T GetChildT<T>(string name, bool isAdd = true) where T : Component
        {
            // Name-based lookup from this component's own transform, with isAdd passed on
            // unchanged.
            return GetChildT<T>(transform, name, isAdd);
        }

        /// <summary>
        /// 得到子对象，无则添加
        /// </summary>
        protected T GetChildT<T>(Transform tran, string name, bool isAdd = true) where T : Component
        {
            if (tran != null)
                return LegacyUnityTool.GetChildTEx<T>(tran, name, isAdd);
            return null;
        }

        /// <summary>
        /// 得到孩子
        /// </summary>
        protected Transform[] GetChildren()
        {
            // Starts the children query at this component's transform.
            return GetChildren(transform);
        }

        /// <summary>
        /// 得到孩子
        /// </summary>
        protected Transform[] GetChildren(Transform tran)
        {
            // A null root gives null rather than an empty array, so callers must check before
            // iterating.
            if (tran != null)
                return LegacyUnityTool.GetChildrenEx(tran);
            return null;
        }

        /// <summary>
        /// 得到孩子的指定类型组件
        /// </summary>
        protected T[] GetChildrenT<T>() where T : Component
        {
            return GetChildrenT<T>(transform);
        }

        /// <summary>
        /// 得到孩子的指定类型组件
        /// </summary>
        protected T[] GetChildrenT<T>(Transform tran) where T : Component
        {
            // Same null-for-null-root rule as GetChildren.
            if (tran != null)
                return LegacyUnityTool.GetChildrenTEx<T>(tran);
            return null;
        }

        /// <summary>
        /// 得到所有子对象
        /// </summary>
        protected Transform[] GetAllChild()
        {
            return GetAllChild(transform);
        }

        /// <summary>
        /// 得到所有子对象
        /// </summary>
        protected Transform[] GetAllChild(Transform tran)
        {
            // Same null-for-null-root rule. Otherwise the result comes from
            // LegacyUnityTool.GetAllChildEx.
            if (tran != null)
                return LegacyUnityTool.GetAllChildEx(tran);
            return null;
        }

        /// <summary>
        /// 得到所有子对象的组件
        /// </summary>
        protected T[] GetAllChildT<T>(bool isAdd = true) where T : Component
        {
            return GetAllChildT<T>(transform, isAdd);
        }

        /// <summary>
        /// 得到所有子对象的组件
        /// </summary>
        protected T[] GetAllChildT<T>(Transform tran, bool isAdd = true) where T : Component
        {
            // Calls the generic GetAllChildEx overload with isAdd passed on. A null root returns
            // null.
            if (tran != null)
                return LegacyUnityTool.GetAllChildEx<T>(tran, isAdd);
            return null;
        }

        /// <summary>
        /// 添加组件，优先顺序：已有，新增
        /// </summary>
        protected T AddT<T>(bool isDestroy = false) where T : Component
        {
            // Runs on this component's own GameObject, with isDestroy passed on to
            // LegacyUnityTool.AddComponentEx unchanged.
            return AddT<T>(gameObject, isDestroy);
        }

        /// <summary>
        /// 添加组件，优先顺序：已有，新增
        /// </summary>
        protected T AddT<T>(GameObject obj, bool isDestroy = false) where T : Component
        {
            // Returns null for a null object without calling the tool.
            if (obj != null)
                return LegacyUnityTool.AddComponentEx<T>(obj, isDestroy);
            return null;
        }

        /// <summary>
        /// 对子对象添加组件，优先顺序：已有，新增
        /// </summary>
        protected T AddChildT<T>(string name) where T : Component
        {
            return AddChildT<T>(transform, name);
        }

        /// <summary>
        /// 对子对象添加组件，优先顺序：已有，新增
        /// </summary>
        protected T AddChildT<T>(Transform tran, string name) where T : Component
        {
            // The third argument to AddChildTEx is always false here, so callers of AddChildT
            // can't choose that option. Use LegacyUnityTool directly when a different value is
            // needed.
            if (tran != null)
                return LegacyUnityTool.AddChildTEx<T>(tran, name, false);
            return null;
        }

        /// <summary>
        /// 设置自身旋转
        /// </summary>
        protected void SetRotate(Quaternion rotate)
        {
            // Sets world-space rotation on this component's own transform, with no null check
            // because this component's transform always exists while it is alive.
            transform.rotation = rotate;
        }

        /// <summary>
        /// 设置对象旋转
        /// </summary>
        protected void SetRotate(Transform tran, Quaternion rotate)
        {
            if (tran != null)
            {
                tran.rotation = rotate;
            }
        }

        /// <summary>
        /// 设置对象旋转
        /// </summary>
        protected void SetRotate(Transform[] trans, Quaternion rotate)
        {
            if (trans == null || trans.Length == 0)
                return;
            for (int i = 0, iMax = trans.Length; i < iMax; i++)
            {
                SetRotate(trans[i], rotate);
            }
        }

        /// <summary>
        /// 设置自身旋转
        /// </summary>
        protected void SetRotate(Vector3 rotate)
        {
            // Euler angles are in degrees and in world space. Unity converts them to a quaternion,
            // so reading them back may give different but equivalent angles.
            transform.eulerAngles = rotate;
        }

        /// <summary>
        /// 设置对象旋转 
        /// </summary>
        protected void SetRotate(Transform tran, Vector3 rotate)
        {
            if (tran != null)
            {
                tran.eulerAngles = rotate;
            }
        }

        /// <summary>
        /// 设置对象旋转
        /// </summary>
        protected void SetRotate(Transform[] trans, Vector3 rotate)
        {
            if (trans == null || trans.Length == 0)
                return;
            for (int i = 0, iMax = trans.Length; i < iMax; i++)
            {
                SetRotate(trans[i], rotate);
            }
        }

        /// <summary>
        /// 设置自身本地旋转
        /// </summary>
        protected void SetLocalRotate(Quaternion rotate)
        {
            // Sets rotation relative to the parent. Without a parent, this is the same as the
            // world-space rotation.
            transform.localRotation = rotate;
        }

        /// <summary>
        /// 设置对象本地旋转
        /// </summary>
        protected void SetLocalRotate(Transform tran, Quaternion rotate)
        {
            if (tran != null)
            {
                tran.localRotation = rotate;
            }
        }

        /// <summary>
        /// 设置对象本地旋转
        /// </summary>
        protected void SetLocalRotate(Transform[] trans, Quaternion rotate)
        {
            if (trans == null || trans.Length == 0)
                return;
            for (int i = 0, iMax = trans.Length; i < iMax; i++)
            {
                SetLocalRotate(trans[i], rotate);
            }
        }

        /// <summary>
        /// 设置自身本地旋转
        /// </summary>
        protected void SetLocalRotate(Vector3 rotate)
        {
            // Sets local Euler angles in degrees, relative to the parent's orientation.
            transform.localEulerAngles = rotate;
        }

        /// <summary>
        /// 设置对象本地旋转
        /// </summary>
        protected void SetLocalRotate(Transform tran, Vector3 rotate)
        {
            if (tran != null)
            {
                tran.localEulerAngles = rotate;
            }
        }

        /// <summary>
        /// 设置对象本地旋转
        /// </summary>
        protected void SetLocalRotate(Transform[] trans, Vector3 rotate)
        {
            if (trans == null || trans.Length == 0)
                return;
            for (int i = 0, iMax = trans.Length; i < iMax; i++)
            {
                SetLocalRotate(trans[i], rotate);
            }
        }

        /// <summary>
        /// 设置自身位置
        /// </summary>
        protected void SetPos(Vector3 pos)
        {
            // Moves this component's own transform in world space. Any children follow.
            transform.position = pos;
        }

        /// <summary>
        /// 设置对象位置
        /// </summary>
        protected void SetPos(Transform tran, Vector3 pos)
        {
            if (tran != null)
            {
                tran.position = pos;
            }
        }

        /// <summary>
        /// 设置对象位置
        /// </summary>
        protected void SetPos(Transform tran, Transform pos)
        {
            if (tran != null && pos != null)
            {
                // Copies the other transform's world position once. tran does not keep following
                // pos afterwards.
                tran.position = pos.position;
            }
        }

        /// <summary>
        /// 设置对象位置
        /// </summary>
        protected void SetPos(Transform[] trans, Vector3 pos)
        {
            if (trans == null || trans.Length == 0)
                return;
            for (int i = 0, iMax = trans.Length; i < iMax; i++)
            {
                SetPos(trans[i], pos);
            }
        }

        /// <summary>
        /// 设置自身本地位置
        /// </summary>
        protected void SetLocalPos(Vector3 pos)
        {
            // localPosition is relative to the parent, and it equals the world position only when
            // there is no parent.
            transform.localPosition = pos;
        }

        /// <summary>
        /// 设置对象本地位置
        /// </summary>
        protected void SetLocalPos(Transform tran, Vector3 pos)
        {
            if (tran != null)
            {
                tran.localPosition = pos;
            }
        }

        /// <summary>
        /// 设置对象本地位置
        /// </summary>
        protected void SetLocalPos(Transform[] trans, Vector3 pos)
        {
            if (trans == null || trans.Length == 0)
                return;
            for (int i = 0, iMax = trans.Length; i < iMax; i++)
            {
                SetLocalPos(trans[i], pos);
            }
        }

        /// <summary>
        /// 设置自身缩放
        /// </summary>
        protected void SetScale(Vector3 scale)
        {
            // Sets localScale, which is relative to the parent. The resulting world size also
            // depends on the scale of every ancestor.
            transform.localScale = scale;
        }

        /// <summary>
        /// 设置对象缩放
        /// </summary>
        protected void SetScale(Transform tran, Vector3 scale)
        {
            if (tran != null)
            {
                tran.localScale = scale;
            }
        }

        /// <summary>
        /// 设置对象缩放
        /// </summary>
        protected void SetScale(Transform[] trans, Vector3 scale)
        {
            if (trans == null || trans.Length == 0)
                return;
            for (int i = 0, iMax = trans.Length; i < iMax; i++)
            {
                SetScale(trans[i], scale);
            }
        }

        /// <summary>
        /// 重置对象的本地PRS
        /// </summary>
        protected void ResetLocalPRS(Transform tran)
        {
            // A null transform is skipped. The actual reset is done by
            // LegacyUnityTool.ResetLocalPRSEx.
            if (tran != null)
                LegacyUnityTool.ResetLocalPRSEx(tran);
        }

        /// <summary>
        /// 设置自身的孩子
        /// </summary>
        protected void SetChild(Transform child, bool worldPositionStay = true)
        {
            // Makes child a child of this transform by passing this transform as the parent
            // argument.
            SetChildOrParent(transform, child, worldPositionStay);
        }

        /// <summary>
        /// 设置自身的父对象
        /// </summary>
        protected void SetParent(Transform parent, bool worldPositionStay = true)
        {
            // Makes this transform the child of parent, the mirror of SetChild. Passing null does
            // nothing here, so use SetParentNull to detach.
            SetChildOrParent(parent, transform, worldPositionStay);
        }

        /// <summary>
        /// 设置对象父子关系
        /// </summary>
        protected void SetChildOrParent(Transform parent, Transform child, bool worldPositionStay = true)
        {
            // The arguments are swapped on purpose when forwarding: this method takes (parent,
            // child), while SetParentEx takes the child first. Nothing happens if either side is
            // null. worldPositionStay is passed on unchanged.
            if (parent != null && child != null)
                LegacyUnityTool.SetParentEx(child, parent, worldPositionStay);
        }

        /// <summary>
        /// 清除父子关系
        /// </summary>
        protected void SetParentNull(Transform tran)
        {
            // Setting Transform.parent to null detaches the transform to the scene root and keeps
            // its current world position, rotation and scale.
            if (tran != null)
                tran.parent = null;
        }
    }
}
