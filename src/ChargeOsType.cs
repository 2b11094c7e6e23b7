/// <summary>
/// Platform of a coin package, as the server's osType number (NewWebRequestModel.osType_android and osType_ios).
/// </summary>
public enum ChargeOsType
{
    Android = NewWebRequestModel.osType_android,
    IOS = NewWebRequestModel.osType_ios
}
