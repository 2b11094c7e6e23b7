namespace DRASALOR.App
{
    /// <summary>
    /// 电功/电动机课程消息ID: the panel shows its buttons on 3027-3029 (as SimpleMotorController sends them); its switches reach the lesson on the operate ids 6069-6075.
    /// </summary>
    public enum PhysicsMsgId : ushort
    {
        CurrentWorkDianyaAppOperate = 3038,
        SimpleMotorClickPowerSupply = 3027,
        SimpleMotorClickSwitch = 3028,
        SimpleMotorClickSwitch2 = 3029,
        SimpleMotorClickOpen = 6071,
        SimpleMotorClickClose = 6072,
        SimpleMotorControlPowerSupply = 6073,
        SimpleMotorControlSwitch = 6074,
        SimpleMotorControlSwitch2 = 6075,
        SimpleMotorControlSwitchPosition = 6069,
        SimpleMotorControlSwitch2Position = 6070,
    }
}
