using UnityEngine;

/// <summary>
/// Sends the user to the place where the app is updated: the download address of the latest
/// version that NewWebRequestModel.checkVersion reports.
/// </summary>
public class VersionController
{
    public static void appstore()
    {
        NewWebRequestModel.checkVersion((bool success, object result, string reson) =>
        {
            VersionBean bean = result as VersionBean;
            if (success && bean != null && !string.IsNullOrEmpty(bean.downloadurl))
            {
                Application.OpenURL(bean.downloadurl);
            }
            else
            {
                PublicFunction.Toast("获取更新地址失败");
            }
        });
    }
}
