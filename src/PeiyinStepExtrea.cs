/*
 * Plays a ring of step clips on one AudioSource with its own index. nextZhishi and preZhishi wrap
 * at both ends, and intoConstruct jumps back to the first step. The logic matches
 * PeiYinAudioManager's step methods.
 */
using UnityEngine;

/// <summary>
/// 配音
/// </summary>
public class PeiyinStepExtrea : MonoBehaviour
{
    public AudioClip[] stepClips; //指示

    public AudioSource audioPlayer;




    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// 播放音频
    /// </summary>
    void playAudioClip(AudioClip ac)
    {
        audioPlayer.clip = ac;
        audioPlayer.Play();
    }

    /// <summary>
    /// Starts at 0, so the first nextZhishi call plays the second clip.
    /// </summary>
    int mCurIndex = 0;

    /// <summary>
    /// step playaudio
    /// </summary>
    public void preZhishi()
    {
        // Trace with 3 clips: 0 → -1 → 2, then 2 → 1. An empty stepClips array leaves the index at
        // -1, and the access throws.
        if (mCurIndex >= 0)
        {
            mCurIndex--;
        }
        if (mCurIndex == -1)
        {
            mCurIndex = stepClips.Length - 1;
        }
        playAudioClip(stepClips[mCurIndex]);
    }

    public void nextZhishi()
    {
        if (mCurIndex < stepClips.Length)
        {
            mCurIndex++;
        }
        if (mCurIndex == stepClips.Length)
        {
            mCurIndex = 0;
        }
        // Skips restarting when the source already holds this clip, so a single-clip array plays
        // it only once per press sequence.
        if (audioPlayer.clip != stepClips[mCurIndex])
        {
            playAudioClip(stepClips[mCurIndex]);
        }
    }

    public void intoConstruct()
    {
        mCurIndex = 0;
        // Restarts the sequence at the first step and always replays it.
        playAudioClip(stepClips[mCurIndex]);
    }

}
