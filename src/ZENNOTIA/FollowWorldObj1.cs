using UnityEngine;

namespace ZENNOTIA
{
// FollowWorldObj with several targets: Index picks the world object the UI follows
public class FollowWorldObj1 : MonoBehaviour
{
    [SerializeField] private GameObject[] worldPos; // 要跟随的目标物体
    [SerializeField] private RectTransform rectTrans; // 要跟随的目标物体UI
    public Vector2 offset; // 偏移量
    public int Index; // 当前跟随的目标

    void Update()
    {
        Vector2 v = Camera.main.WorldToScreenPoint(worldPos[Index].transform.position);  // 坐标倒换
        rectTrans.position = v + offset;  // 赋值,与目标物体偏移一个位置
    }
}
}
