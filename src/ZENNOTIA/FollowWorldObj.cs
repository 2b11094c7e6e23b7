/*
 * Each frame, places the UI element at the target object's screen position plus offset; the cast
 * to Vector2 drops the depth.
 */
using UnityEngine;

namespace ZENNOTIA
{
public class FollowWorldObj : MonoBehaviour
{
    [SerializeField] private GameObject worldPos; // 要跟随的目标物体
    [SerializeField] private RectTransform rectTrans; // 要跟随的目标物体UI
    public Vector2 offset; // 偏移量

    void Update()
    {
        Vector2 v = Camera.main.WorldToScreenPoint(worldPos.transform.position);  // 坐标倒换
        rectTrans.position = v + offset;  // 赋值,与目标物体偏移一个位置
    }
}
}
