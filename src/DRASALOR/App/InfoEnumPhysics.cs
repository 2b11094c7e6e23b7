namespace DRASALOR.App.Client
{
    /// <summary>
    /// 磁场强度展示面板消息ID: fill (to the panel), get and music stop (to the lesson), open 6016.
    /// </summary>
    public enum InfoEnumPhysics : ushort
    {
        MagneticStrengthFill = 3040,
        MagneticStrengthGet = 6092,
        PhysicsMusicStop = 6093,
        PhysicsPanelOpen = 6016,
    }
}
