/*
 * Defines ushort message ids as compile-time constants, so sender and receiver compare the same
 * numbers, and a change reaches both after recompiling.
 */
namespace DRASALOR.App
{
    /// <summary>
    /// 比热容/热传递课程消息ID: switch 6073, slider and choices 6078/6079.
    /// </summary>
    public static class PhysicsClientEvent
    {
        public const ushort UIActive = 6073;
        public const ushort SpecificHeatControllerChange = 6078;
        public const ushort HeatTransferSelectYJ = 6078;
        public const ushort HeatTransferSelectRCAF = 6079;
    }
}
