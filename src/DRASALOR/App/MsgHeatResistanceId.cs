namespace DRASALOR.App
{
    /// <summary>
    /// 电流热效应展示面板消息ID: the panel's foldout (3039), its content change and its open/close 6016/6017.
    /// </summary>
    public enum MsgHeatResistanceId : ushort
    {
        ClickBtnFoldout = 3039,
        ChageContent = 6091,
        OpenHeatResistanceShowPanel = 6016,
        CloseHeatResistanceShowPanel = 6017,
    }
}
