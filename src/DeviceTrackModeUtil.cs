/*
 * Static helpers for Vuforia device tracking: one reports support only when the active fusion
 * provider is anything other than vision-only, and the other resets and then stops the positional
 * device tracker if the tracker manager returns one.
 */
using UnityEngine;
using Vuforia;

public class DeviceTrackModeUtil
{
    /// <summary>
    /// 如果是仅视觉的提供者则代表不支持GP
    /// </summary>
    /// <returns></returns>
    public static bool deviceSupportGP()
    {
        if (VuforiaRuntimeUtilities.GetActiveFusionProvider() .Equals( FusionProviderType.VUFORIA_VISION_ONLY))
        {
            return false;
        }
        return true;
    }


    public static void imageTargetMode()
    {
        PositionalDeviceTracker deviceTracker = TrackerManager.Instance.GetTracker<PositionalDeviceTracker>();
        if (deviceTracker != null)
        {
            deviceTracker.Reset();
            deviceTracker.Stop();
        }
    }

    public static void planeGroundMode()
    {

      
    }
    
}
