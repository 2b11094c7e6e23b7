// Stand-in for Unity's UnityEngine.UI Graphic, MaskableGraphic, Image, RawImage and Text (engine
// stand-in): colours, sprites, text and the dirty callbacks are kept for real; no mesh is generated,
// so OnPopulateMesh only runs when something calls it. CrossFade* tints the CanvasRenderer over time.
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight
    }

    public struct UILineInfo
    {
        public int startCharIdx;
    }

    // Text layout is rendering; the stand-in generates no glyphs, so the line list stays empty.
    public sealed class TextGenerator
    {
        public IList<UILineInfo> lines { get; } = new List<UILineInfo>();
    }
}

namespace UnityEngine.UI
{
    // Meshes are not generated; the helper only carries the call through OnPopulateMesh.
    public class VertexHelper
    {
        public void Clear() { }
    }

    [RequireComponent(typeof(RectTransform))]
    [RequireComponent(typeof(CanvasRenderer))]
    [DisallowMultipleComponent]
    public abstract class Graphic : UIBehaviour
    {
        protected Material m_Material;
        Color m_Color = Color.white;
        bool m_RaycastTarget = true;
        UnityAction m_OnDirtyVertsCallback;
        [System.NonSerialized] Coroutine m_Fade;

        public virtual Color color
        {
            get { return m_Color; }
            set
            {
                if (m_Color != value)
                {
                    m_Color = value;
                    SetVerticesDirty();
                }
            }
        }

        public virtual bool raycastTarget
        {
            get { return m_RaycastTarget; }
            set { m_RaycastTarget = value; }
        }

        public virtual Material material
        {
            // With no material set this returns null, where Unity falls back to the default
            // material; the setter also marks nothing dirty, unlike Unity's.
            get { return m_Material; }
            set { m_Material = value; }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        public CanvasRenderer canvasRenderer
        {
            get
            {
                CanvasRenderer r = GetComponent<CanvasRenderer>();
                return r != null ? r : gameObject.AddComponent<CanvasRenderer>();
            }
        }

        public virtual void SetAllDirty()
        {
            SetLayoutDirty();
            SetVerticesDirty();
            SetMaterialDirty();
        }

        /// <summary>
        /// Both do nothing in this stub, where Unity queues the graphic for a rebuild and runs the
        /// matching registered callbacks.
        /// </summary>
        public virtual void SetLayoutDirty() { }
        public virtual void SetMaterialDirty() { }

        public virtual void SetVerticesDirty()
        {
            // Only the registered callback runs, and it runs even on an inactive graphic; Unity
            // returns at once when IsActive() is false and otherwise also queues a mesh rebuild.
            m_OnDirtyVertsCallback?.Invoke();
        }

        public void RegisterDirtyVerticesCallback(UnityAction action)
        {
            m_OnDirtyVertsCallback += action;
        }

        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
        }

        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
            CrossFadeColor(targetColor, duration, ignoreTimeScale, useAlpha, true);
        }

        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha, bool useRGB)
        {
            if (!useRGB && !useAlpha)
            {
                return;
            }
            CanvasRenderer r = canvasRenderer;
            Color start = r.GetColor();
            Color end = new Color(useRGB ? targetColor.r : start.r, useRGB ? targetColor.g : start.g, useRGB ? targetColor.b : start.b, useAlpha ? targetColor.a : start.a);
            // A fade toward the colour already shown still restarts here, where Unity stops any
            // running tween and returns when the current colour equals the target.
            if (m_Fade != null)
            {
                StopCoroutine(m_Fade);
                m_Fade = null;
            }
            if (duration <= 0f || !isActiveAndEnabled)
            {
                r.SetColor(end);
                return;
            }
            m_Fade = StartCoroutine(Fade(r, start, end, duration, ignoreTimeScale));
        }

        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            CrossFadeColor(new Color(1f, 1f, 1f, alpha), duration, ignoreTimeScale, true, false);
        }

        IEnumerator Fade(CanvasRenderer r, Color start, Color end, float duration, bool ignoreTimeScale)
        {
            float elapsed = 0f;
            while (elapsed < duration)
            {
                elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
                r.SetColor(Color.Lerp(start, end, Mathf.Clamp01(elapsed / duration)));
                yield return null;
            }
            m_Fade = null;
        }

        protected override void OnDisable()
        {
            // A fade stops with its object; Unity's tween runner then leaves the colour where it is.
            m_Fade = null;
            base.OnDisable();
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        Sprite m_Sprite;
        Sprite m_OverrideSprite;
        float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set
            {
                if (m_Sprite != value)
                {
                    m_Sprite = value;
                    SetAllDirty();
                }
            }
        }

        public Sprite overrideSprite
        {
            get { return m_OverrideSprite != null ? m_OverrideSprite : sprite; }
            set
            {
                if (m_OverrideSprite != value)
                {
                    m_OverrideSprite = value;
                    SetAllDirty();
                }
            }
        }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set
            {
                float v = Mathf.Clamp01(value);
                if (m_FillAmount != v)
                {
                    m_FillAmount = v;
                    SetVerticesDirty();
                }
            }
        }
    }

    public class RawImage : MaskableGraphic
    {
        Texture m_Texture;

        public Texture texture
        {
            get { return m_Texture; }
            set
            {
                if (m_Texture != value)
                {
                    m_Texture = value;
                    SetVerticesDirty();
                    SetMaterialDirty();
                }
            }
        }
    }

    public class Text : MaskableGraphic
    {
        protected string m_Text = string.Empty;
        readonly TextGenerator m_TextCache = new TextGenerator();
        int m_FontSize = 14;
        TextAnchor m_Alignment = TextAnchor.UpperLeft;

        public virtual string text
        {
            get { return m_Text; }
            set
            {
                value = value ?? string.Empty;
                if (m_Text != value)
                {
                    m_Text = value;
                    SetVerticesDirty();
                    SetLayoutDirty();
                }
            }
        }

        public int fontSize
        {
            get { return m_FontSize; }
            set
            {
                if (m_FontSize != value)
                {
                    m_FontSize = value;
                    SetVerticesDirty();
                    SetLayoutDirty();
                }
            }
        }

        public TextAnchor alignment
        {
            get { return m_Alignment; }
            set
            {
                if (m_Alignment != value)
                {
                    m_Alignment = value;
                    SetVerticesDirty();
                    SetLayoutDirty();
                }
            }
        }

        public TextGenerator cachedTextGenerator
        {
            get { return m_TextCache; }
        }
    }
}
