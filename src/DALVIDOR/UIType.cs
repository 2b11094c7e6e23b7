namespace DALVIDOR
{
    /// <summary>
    /// 视图类型：主页面和游戏页面
    /// </summary>
    public enum UIType
    {
        MAIN_PAGE,
        GAME_PAGE
    }
}
