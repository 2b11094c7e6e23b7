namespace DRASALOR.App
{
    /// <summary>
    /// 通用角色消息ID: gestures, rotate, reset and tracking share the numbers of MsgIdARModel and MsgIdApp; CharacterHide (the operate handle) is the operate button's click that RoerOperatePanel sends; the rest (MsgInt or no payload) are CommonCharacterBase's own.
    /// </summary>
    public enum UIEventID : ushort
    {
        BtnCharacterDisablePinchAndSwipe = 6047,
        BtnCharacterEnablePinchAndSwipe = 6048,
        BtnCharacterDisablePinch = 6054,
        BtnCharacterEnablePinch = 6055,
        BtnCharacterDisableSwipe = 6067,
        BtnCharacterEnableSwipe = 6068,
        CharacterInRotateY = 6005,
        CharacterReScale = 6014,
        TrackingFound = 6020,
        TrackingLost = 6021,
        Video = 6083,
        Img3D = 6084,
        Res3D = 6085,
        Play = 6086,
        Img = 6087,
        CharacterTrackingFound = 6088,
        CharacterShow = 6089,
        CharacterHide = 6036,
    }
}
