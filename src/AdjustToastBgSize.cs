using UnityEngine;
using UnityEngine.UI;

public class AdjustToastBgSize : MonoBehaviour
{
    public RectTransform rt;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        adjustPosition();
    }

    /// <summary>
    /// Runs every frame and moves the rect left by half its width, e.g. width 300 gives x = -150; y
    /// is kept.
    /// </summary>
    public void adjustPosition()
    {
        float w = rt.sizeDelta.x;
        rt.anchoredPosition = new Vector2(-w / 2, rt.anchoredPosition.y );
    }
}
