// Stand-in for NatCorder's example NatSuite.Examples.ReplayCam, as this app changed it to report
// the video path to a callback (plugin stand-in): there is no screen recorder, so no video is
// made and the callback is never called.
using System;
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
        }
    }
}
