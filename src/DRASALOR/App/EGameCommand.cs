namespace DRASALOR.App
{
    /// <summary>
    /// 通电螺线管课程消息ID: buttons 3027/3028 of the operate panel (EnergizedSolenoidController sends them); its controls reach the lesson on the operate ids.
    /// </summary>
    public enum EGameCommand : ushort
    {
        CLICK_PVC_BTN1 = 3027,
        CLICK_PVC_BTN2 = 3028,
        SET_LIFT_MOTOR_POWER = 6073,
        SET_VOLTAGE = 6074,
        SELECT_POWER = 6069,
        RECORD_POWER_STATE = 6082,
        OPEN_SOLENOID = 6071,
        CLOSE_SOLENOID = 6072,
    }
}
