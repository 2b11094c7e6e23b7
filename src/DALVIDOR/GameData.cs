namespace DALVIDOR
{
    /// <summary>
    /// 课程的全局数据
    /// </summary>
    public static class GameData
    {
        /// <summary>
        /// 当前知识页（从 1 开始）
        /// </summary>
        public static int curPageIndex;
    }
}
