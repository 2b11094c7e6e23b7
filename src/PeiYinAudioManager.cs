/*
 * Voice-over playback on one AudioSource: an opening clip, a ring of step clips moved forward and
 * back, and animation clips with an optional delay. When ArPlane is set, Start checks 0.1 s later
 * whether it has children and plays the opening clip if it has none. Each play call replaces the
 * source's clip, so a new request cuts off the current one, and back2StopAudio also cancels
 * pending delayed clips.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 配音
/// </summary>
public class PeiYinAudioManager : MonoBehaviour {

    /// <summary>
    /// Inspector entry pairing a clip with a delay in seconds; the delay is used only when deley is
    /// true.
    /// </summary>
    [System.Serializable]
    public class AniAudioData
    {
        public AudioClip ac;
        public float time;
        public bool deley;
    }

    public AudioClip mainClip; //开场语

    public AudioClip[]  stepClips; //指示

    public AudioSource audioPlayer;

    public Transform ArPlane; //ARplane 存在且无孩子检测置为模型加载失败则touch需要介入主动播放语音

    public AniAudioData[] anuclips; //动画剪辑对应的语音


	// Use this for initialization
	void Start () {
        audioPlayer.playOnAwake = false;
        if (ArPlane != null)
        {
            StartCoroutine(checkARmode());
        }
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
    /// ar模式下进入面板则不播放
    /// </summary>
    public void checkAREnable(bool isar, Camera arCamera1)
    {
        // arCamera1 is not read; only isar decides whether the opening clip plays.
        if (!isar)
        {
            playAudioClip(mainClip);
        }
    }

    /// <summary>
    /// 播放动画对应语音
    /// </summary>
    public void playAniClip(int index)
    {
        // index must lie within anuclips, or the array access throws.
        AniAudioData ac = anuclips[index];

        if (ac.deley)
        {
            StartCoroutine(playAniClipAction(index, ac.time));
        }
        else
        {
            StartCoroutine(playAniClipAction(index, 0));
        }
    }

    IEnumerator playAniClipAction(int index, float time)
    {
        // Stopping first keeps the old clip silent during the wait. Earlier pending calls are not
        // cancelled, so the call that finishes waiting last leaves its clip playing.
        audioPlayer.Stop();
        yield return new WaitForSeconds(time);
        //播放动画对应的声音
        audioPlayer.clip = anuclips[index].ac;
        audioPlayer.Play();
    }

    /// <summary>
    /// 播放主音频
    /// </summary>
    public void playMainClip()
    {
        playAudioClip(mainClip);
    }

    IEnumerator checkARmode()
    {
        yield return new WaitForSeconds(0.1f);
        // No children on ArPlane 0.1 s after Start counts as the case where the opening clip must
        // be played here.
        if (ArPlane.childCount <= 0)
        {
            playAudioClip(mainClip);
        }
    }

    /// <summary>
    /// Current position in stepClips, shared by preZhishi, nextZhishi and intoConstruct.
    /// </summary>
    int mCurIndex = 0;

    /// <summary>
    /// step playaudio
    /// </summary>
    public void preZhishi()
    {
        // From 0 the index goes to -1 and wraps to the last one. With 4 clips: 0 → 3, then 3 → 2.
        // The clip always restarts, even if it is the same one.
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
        // With 4 clips, 3 → 4 wraps to 0. Unlike preZhishi, playback is skipped when the source
        // already holds that clip, e.g. when there is only one clip.
        if (mCurIndex < stepClips.Length)
        {
            mCurIndex++;
        }
        if (mCurIndex == stepClips.Length)
        {
            mCurIndex = 0;
        }
        if (audioPlayer.clip != stepClips[mCurIndex])
        {
            playAudioClip(stepClips[mCurIndex]);
        }
    }

    public void intoConstruct()
    {
        mCurIndex = 0;
        playAudioClip(stepClips[mCurIndex]);
    }

    /// <summary>
    /// 返回停掉语音
    /// </summary>
    public void back2StopAudio()
    {
        // Stops pending delayed animation clips and a still-waiting checkARmode as well as the
        // current sound.
        StopAllCoroutines();
        audioPlayer.Stop();
    }

}
