/*
 * Fluent extension methods on Unity components. Each one tests the component with Unity's bool
 * conversion, which is false both for null and for a destroyed object, and returns default in that
 * case. Otherwise it applies one change and returns the same component, so calls can be chained.
 * Show and Hide forward to the GameObject extensions of the same name. The single-axis setters
 * copy the current vector into a static scratch field, change one axis and assign the whole vector
 * back. Each call overwrites the field before reading it, so nothing carries over between calls.
 */
using UnityEngine;

namespace DRASALOR.Core
{
    public static partial class ComponentEx
    {
        /// <summary>
        /// Scratch vectors for the single-axis setters. Transform position and scale are returned
        /// as struct copies, so they must be copied out, edited and assigned back whole.
        /// </summary>
        private static Vector3 _LocalPos;
        private static Vector3 _Scale;
        private static Vector3 _Pos;

        public static T Enable<T>(this T mono) where T : MonoBehaviour
        {
            // Unity's overloaded bool check treats a destroyed MonoBehaviour like null, so both
            // cases return default, which is null here.
            if (!mono)
                return default;

            mono.enabled = true;
            return mono;
        }

        public static T Disable<T>(this T mono) where T : MonoBehaviour
        {
            if (!mono)
                return default;

            mono.enabled = false;
            return mono;
        }

        /// <summary>
        /// Removes only this component, at the end of the frame. DestroyGameObject below removes
        /// the whole object it is attached to, with its other components and children.
        /// </summary>
        public static void Destroy(this Component component)
        {
            if (component)
                Object.Destroy(component);
        }

        /// <summary>
        /// Destroys the component at once instead of at the end of the frame.
        /// </summary>
        public static void DestroyImmediate(this Component component)
        {
            if (component)
                Object.DestroyImmediate(component);
        }

        public static void DestroyGameObject(this Component component)
        {
            if (component)
                Object.Destroy(component.gameObject);
        }

        public static void DestroyImmediateGameObject(this Component component)
        {
            if (component)
                Object.DestroyImmediate(component.gameObject);
        }

        public static T Show<T>(this T component) where T : Component
        {
            if (!component)
                return default;

            // Goes through GameObjectEx.Show, which sets only the object's own active flag. The
            // object still stays hidden if a parent is inactive.
            component.gameObject.Show();
            return component;
        }

        public static T Hide<T>(this T component) where T : Component
        {
            if (!component)
                return default;

            component.gameObject.Hide();
            return component;
        }

        public static T Layer<T>(this T component, int layer) where T : Component
        {
            if (!component)
                return default;

            component.gameObject.layer = layer;
            return component;
        }

        public static T Layer<T>(this T component, string layerName) where T : Component
        {
            if (!component)
                return default;

            // LayerMask.NameToLayer returns -1 for a name not defined in the project's layer
            // settings.
            component.gameObject.layer = LayerMask.NameToLayer(layerName);
            return component;
        }

        public static T Parent<T>(this T component, Component parentComponent) where T : Component
        {
            if (!component)
                return default;

            // A null parentComponent detaches the transform to the scene root, the same as
            // AsRootTransform. The single-argument SetParent keeps the world position, so the
            // local values change.
            component.transform.SetParent(parentComponent == null ? null : parentComponent.transform);
            return component;
        }

        public static T AsRootTransform<T>(this T component) where T : Component
        {
            if (!component)
                return default;

            component.transform.SetParent(null);
            return component;
        }

        public static T LocalPosition<T>(this T component, Vector3 localPos) where T : Component
        {
            if (!component)
                return default;

            component.transform.localPosition = localPos;
            return component;
        }

        public static T LocalPosition<T>(this T component, float x, float y, float z) where T : Component
        {
            if (!component)
                return default;

            component.transform.localPosition = new Vector3(x, y, z);
            return component;
        }

        public static T LocalPositionX<T>(this T component, float x) where T : Component
        {
            if (!component)
                return default;

            // localPosition returns a copy, so its x cannot be set in place. The vector is copied,
            // edited and assigned back, so (1,2,3) with x=5 becomes (5,2,3).
            _LocalPos = component.transform.localPosition;
            _LocalPos.x = x;
            component.transform.localPosition = _LocalPos;
            return component;
        }

        public static T LocalPositionY<T>(this T component, float y) where T : Component
        {
            if (!component)
                return default;

            _LocalPos = component.transform.localPosition;
            _LocalPos.y = y;
            component.transform.localPosition = _LocalPos;
            return component;
        }

        public static T LocalPositionZ<T>(this T component, float z) where T : Component
        {
            if (!component)
                return default;

            _LocalPos = component.transform.localPosition;
            _LocalPos.z = z;
            component.transform.localPosition = _LocalPos;
            return component;
        }

        public static T LocalScale<T>(this T component, Vector3 scale) where T : Component
        {
            if (!component)
                return default;

            component.transform.localScale = scale;
            return component;
        }

        public static T LocalScale<T>(this T component, float xyz) where T : Component
        {
            if (!component)
                return default;

            // Uniform scale: a value of 2 gives (2,2,2).
            component.transform.localScale = Vector3.one * xyz;
            return component;
        }

        public static T LocalScale<T>(this T component, float x, float y, float z) where T : Component
        {
            if (!component)
                return default;

            // All three axes are replaced, so the result is (x, y, z) whatever the previous scale
            // was.
            _Scale = component.transform.localScale;
            _Scale.x = x;
            _Scale.y = y;
            _Scale.z = z;
            component.transform.localScale = _Scale;
            return component;
        }

        public static T LocalScaleX<T>(this T component, float x) where T : Component
        {
            if (!component)
                return default;

            // Changes one axis and keeps the other two: (1,1,1) with x=3 becomes (3,1,1).
            _Scale = component.transform.localScale;
            _Scale.x = x;
            component.transform.localScale = _Scale;
            return component;
        }

        public static T LocalScaleY<T>(this T component, float y) where T : Component
        {
            if (!component)
                return default;

            _Scale = component.transform.localScale;
            _Scale.y = y;
            component.transform.localScale = _Scale;
            return component;
        }

        public static T LocalScaleZ<T>(this T component, float z) where T : Component
        {
            if (!component)
                return default;

            _Scale = component.transform.localScale;
            _Scale.z = z;
            component.transform.localScale = _Scale;
            return component;
        }

        public static T Position<T>(this T component, Vector3 position) where T : Component
        {
            if (!component)
                return default;

            // Sets world-space position, and Unity derives the local position from the parent's
            // transform. The Local methods above work relative to the parent instead.
            component.transform.position = position;
            return component;
        }

        public static T Position<T>(this T component, float x, float y, float z) where T : Component
        {
            if (!component)
                return default;

            component.transform.position = new Vector3(x, y, z);
            return component;
        }

        public static T PositionX<T>(this T component, float x) where T : Component
        {
            if (!component)
                return default;

            // Same copy, edit and assign steps as LocalPositionX, but in world coordinates.
            _Pos = component.transform.position;
            _Pos.x = x;
            component.transform.position = _Pos;
            return component;
        }

        public static T PositionY<T>(this T component, float y) where T : Component
        {
            if (!component)
                return default;

            _Pos = component.transform.position;
            _Pos.y = y;
            component.transform.position = _Pos;
            return component;
        }

        public static T PositionZ<T>(this T component, float z) where T : Component
        {
            if (!component)
                return default;

            _Pos = component.transform.position;
            _Pos.z = z;
            component.transform.position = _Pos;
            return component;
        }

    }
}
