// Stand-in for NatCorder's example NatSuite.Examples.ReplayCam, as this app changed it to report
// the video path to a callback (plugin stand-in): there is no screen recorder, so a stop writes a
// blank video file under Application.temporaryCachePath and calls the callback with its path.
using System;
using System.IO;
using UnityEngine;

namespace NatSuite.Examples
{
    public class ReplayCam : MonoBehaviour
    {
        public void StartRecording()
        {
        }

        public void StopRecording(Action<string> onStopped)
        {
            string path = Path.Combine(Application.temporaryCachePath, "recording_" + Guid.NewGuid().ToString("N") + ".mp4");
            File.WriteAllBytes(path, new byte[0]);
            onStopped?.Invoke(path);
        }
    }
}
