/*
 * Controls whether a touch area's image is drawn, and can resize the area to a quarter of its
 * parent, anchored in a chosen corner. The show flag is read only in Awake, so changing it later
 * does not affect the Image.
 */
using UnityEngine;
using System;

[Serializable]
public class ETCArea : MonoBehaviour {

    public enum AreaPreset {Choose,TopLeft,TopRight,BottomLeft,BottomRight};
    public bool show;

    /// <summary>
    /// Sets the default before Unity applies serialized values, so new components start with the
    /// area shown.
    /// </summary>
    public ETCArea()
    {
        this.show = true;
    }

    public void Awake()
    {
        // Needs an Image on the same object; without one, GetComponent returns null and the
        // enabled assignment throws.
        UnityEngine.UI.Image img = this.GetComponent<UnityEngine.UI.Image>();
        img.enabled = this.show;
    }

    public void ApplyPreset(AreaPreset preset)
    {
        // Needs a parent with a RectTransform; every size below is taken from that parent's rect.
        RectTransform parentRect = transform.parent.GetComponent<RectTransform>();
        // Choose matches no case and leaves the rect unchanged.
        switch (preset)
        {
            // Each corner case sizes the area to half the parent's width and height, pins both
            // anchors to that corner and moves it inward by half its size. Example: a parent of
            // 800 by 600 gives a size of 400 by 300, anchors (1,1) and position (-200,-150), which
            // with a centred pivot fills the top-right quarter.
            case AreaPreset.TopRight:
                this.rectTransform().anchoredPosition = new Vector2 (parentRect.rect.width / 4,parentRect.rect.height/4);
                this.rectTransform().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, parentRect.rect.width / 2);
                this.rectTransform().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, parentRect.rect.height /2);            
                this.rectTransform().anchorMin = new Vector2(1.0f, 1.0f);
                this.rectTransform().anchorMax = new Vector2(1.0f, 1.0f);
                // With both anchors at one point, sizeDelta equals the rect's size, which is why
                // it serves as the offset here.
                this.rectTransform().anchoredPosition = new Vector2( - this.rectTransform().sizeDelta.x / 2 , - this.rectTransform().sizeDelta.y / 2);
                break;

            case AreaPreset.TopLeft:
                this.rectTransform().anchoredPosition = new Vector2(-parentRect.rect.width / 4, parentRect.rect.height / 4);
                this.rectTransform().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, parentRect.rect.width / 2);
                this.rectTransform().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, parentRect.rect.height / 2);
                this.rectTransform().anchorMin = new Vector2(0.0f, 1.0f);
                this.rectTransform().anchorMax = new Vector2(0.0f, 1.0f);
                this.rectTransform().anchoredPosition = new Vector2(this.rectTransform().sizeDelta.x / 2, -this.rectTransform().sizeDelta.y / 2);
                break;

            case AreaPreset.BottomRight:
                this.rectTransform().anchoredPosition = new Vector2(parentRect.rect.width / 4, -parentRect.rect.height / 4);
                this.rectTransform().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, parentRect.rect.width / 2);
                this.rectTransform().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, parentRect.rect.height / 2);
                this.rectTransform().anchorMin = new Vector2(1.0f, 0.0f);
                this.rectTransform().anchorMax = new Vector2(1.0f, 0.0f);
                this.rectTransform().anchoredPosition = new Vector2(-this.rectTransform().sizeDelta.x / 2, this.rectTransform().sizeDelta.y / 2);
                break;

            case AreaPreset.BottomLeft:
                this.rectTransform().anchoredPosition = new Vector2(-parentRect.rect.width / 4, -parentRect.rect.height / 4);
                this.rectTransform().SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, parentRect.rect.width / 2);
                this.rectTransform().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, parentRect.rect.height / 2);
                this.rectTransform().anchorMin = new Vector2(0.0f, 0.0f);
                this.rectTransform().anchorMax = new Vector2(0.0f, 0.0f);
                this.rectTransform().anchoredPosition = new Vector2(this.rectTransform().sizeDelta.x / 2, this.rectTransform().sizeDelta.y / 2);
                break;
        }
    }
}
