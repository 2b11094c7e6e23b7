/*
 * Each frame moves the ui rect to the target's screen point, with y measured down from the
 * screen's top edge.
 */
using UnityEngine;
using UnityEngine.Networking;

public class LookatTest: MonoBehaviour
{
    public GameObject target;
    public RectTransform ui;

    void Start()
    {
   
    }

    void Update()
    {
        Vector3 screenPos = Camera.main.WorldToScreenPoint(target.transform.position);
        ui.anchoredPosition =
            new Vector2(screenPos.x, screenPos.y - Screen.height);
    }
}
