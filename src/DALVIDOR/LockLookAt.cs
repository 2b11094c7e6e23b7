/*
 * Lists the directions from which a lock part can be viewed.
 */
namespace DALVIDOR
{
    /// <summary>
    /// 鲁班锁零件的观察方向
    /// </summary>
    public enum LockLookAt
    {
        DEFAULT,
        UP,
        DOWN,
        RIGHT,
        LEFT
    }
}
