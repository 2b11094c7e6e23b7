using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// Saves pictures and videos to the device gallery. This player has no gallery, so a file that
/// exists is only logged as saved.
/// </summary>
public class ScreenshotManager
{
    public static int ScreenShotNumber;

    public static IEnumerator SaveExisting(string filePath, bool deleteOriginal)
    {
        yield return null;
        Debug.Log(File.Exists(filePath) ? "saved to gallery: " + filePath : "nothing to save at " + filePath);
    }
}
