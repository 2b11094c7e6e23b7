namespace DRASALOR.Legacy.App
{
    /// <summary>
    /// 达芬奇课程常量
    /// </summary>
    public static class VinciConst
    {
        /// <summary>
        /// 消息ID of the Da Vinci characters. The values are the literal ids that
        /// VinciPanzerOperatePanel, VinciMachineGunOperatePanel, VinciAnimEvent and the shared
        /// pack panels send for the same step; the ids no sender in src fixes fill the gaps of
        /// the 6000 block in the order VinciCharacterBase lists them.
        /// </summary>
        public static class MsgCode
        {
            public const ushort OpenTerminalOperateState1 = 6011;  // info panel: step back (as SolarSystemCharacterBase)
            public const ushort OpenTerminalOperateState2 = 6012;  // info panel: step on
            public const ushort TerminalOperateState = 6016;       // drag item pressed
            public const ushort PutFinish = 6017;                  // drag item released
            public const ushort CloseTerminalOperateState = 6018;  // joystick released
            public const ushort OpenTerminalOperateState = 6019;   // joystick touched
            public const ushort FastAnim = 6025;
            public const ushort PlayPackAnim = 6026;
            public const ushort PausePackAnim = 6027;
            public const ushort ChangePackAnim = 6028;
            public const ushort ClickOperate = 6029;
            public const ushort EnterPackPanel = 6030;
            public const ushort PackStart = 6035;
            public const ushort PackAnimBack = 6036;
            public const ushort LBtnDownHandle = 6037;
            public const ushort PutDragItem = 6038;                // = LegacyGameMsgID.MatchSuccessResp
            public const ushort RBtnUpHandle = 6039;
            public const ushort RBtnDownHandle = 6040;
            public const ushort LBtnUpHandle = 6041;
            public const ushort OpenAnimEnd = 6042;
            public const ushort DisableMove = 6043;
            public const ushort ExplodeParticle = 6044;
            public const ushort GunParticle = 6045;
            public const ushort ReadyFire = 6046;
            public const ushort PlayDown = 6047;
            public const ushort PlayUp = 6048;
            public const ushort SlowlyForward = 6049;
            public const ushort SlowlyForwardR = 6050;
            public const ushort SlowlyForwardL = 6051;
            public const ushort FastForward = 6052;
            public const ushort SlowlyBack = 6053;
            public const ushort SlowlyBackL = 6054;
            public const ushort SlowlyBackR = 6055;
            public const ushort FastBack = 6056;
            public const ushort TurnRight = 6057;
            public const ushort TurnLeft = 6058;
            public const ushort StayPut = 6059;
            public const ushort WaNiEnd = 6060;
            public const ushort WaNiOn = 6061;
            public const ushort Brake = 6062;
            public const ushort StartXuLi = 6063;
            public const ushort EndXuLi = 6064;
            public const ushort Yunxing = 6065;
            public const ushort Fly1 = 6066;
            public const ushort Fly2 = 6067;
        }
    }
}
