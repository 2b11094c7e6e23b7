/*
 * Names the ushort ids of the math lesson's character messages: tag rotation, scale and rotation
 * reset, image tracking found or lost, the three stage buttons and the operate panel's left and
 * right buttons.
 */
namespace DRASALOR.App
{
    /// <summary>
    /// 数学课程角色消息ID (same numbers as MsgIdApp and MsgIdAppUI).
    /// </summary>
    public enum LogicMsg : ushort
    {
        TAG_ROTATE = 6005,
        RESET_SCALE = 6014,
        RESET_ROTATE = 6015,
        TRACKING_FOUND = 6020,
        TRACKING_LOST = 6021,
        CLICK_BTN_INTRODUCE = 6064,
        CLICK_BTN_CONCEPT = 6065,
        CLICK_BTN_APP = 6066,
        OPERATE_PANEL_LEFT_BTN_CLICK = 6010,
        OPERATE_PANEL_RIGHT_BTN_CLICK = 6011,
    }
}
