/*
 * Trigger zone for one part type: when an EngineDrag of the matching PlaneType enters,
 * PlaneController highlights that type's parts, and leaving restores them, judged by the drag
 * captured on entry.
 */
using UnityEngine;
/// <summary>
/// 发动机材质管理类
/// </summary>
public class EngineOnTrageer : MonoBehaviour
{
    public PlaneType thisType;
    EngineDrag drag;
    public void OnTriggerEnter(Collider other)
    {
        drag = other.GetComponent<EngineDrag>();
        if (drag.typeIndex == thisType)
        {
            PlaneController.Instance.ChangedColor(true, this.thisType);
        }
    }

    public void OnTriggerExit(Collider other)
    {
        if (drag.typeIndex == thisType)
        {
            PlaneController.Instance.ChangedColor(false, this.thisType);
        }
    }

}
