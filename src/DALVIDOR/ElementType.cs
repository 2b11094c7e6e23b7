namespace DALVIDOR
{
    /// <summary>
    /// 元素模型的种类
    /// </summary>
    public enum ElementType
    {
        Al,
        O
    }
}
