using UnityEngine;


/// <summary>
/// 使物体不断自转
/// </summary>
public class SelfRotate : MonoBehaviour
{

    #region 参数

    /// <summary>
    /// 旋转速度
    /// </summary>
    public float rotSpeed = 60;

    /// <summary>
    /// 是否是相反的自转方向，默认是顺时针转动
    /// </summary>
    [Header("是否是相反的自转方向，默认是顺时针转动")]
    public bool RotateDirectionDiff = false;

    #endregion //参数

    #region Unity声明周期    
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // rotSpeed is in degrees per second; multiplying by deltaTime keeps the spin rate
        // independent of frame rate, e.g. 60 gives one full turn every 6 seconds.
        if (RotateDirectionDiff)
        {
            transform.Rotate(Vector3.down, rotSpeed * Time.deltaTime);
        }
        else
        {
            transform.Rotate(Vector3.up, rotSpeed * Time.deltaTime);
        }

    }
    #endregion //Unity声明周期
}
