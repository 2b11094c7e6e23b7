/*
 * Plays button sounds through the AudioSource on the same GameObject. Play restarts that source's
 * own clip. The other two methods layer a clip on top with PlayOneShot, and one of them uses a
 * clip loaded by name from Resources in Start.
 */
using UnityEngine;

/// <summary>
/// 通用的语音播放处理类
/// </summary>
public class CommonAudioManager : MonoBehaviour {

    UnityEngine.AudioSource commonBtnAudio;
    AudioClip groundPlaneBtnClickClip;

	// Use this for initialization
	void Start () {
        //播放按鞥的语音
        groundPlaneBtnClickClip = Resources.Load<AudioClip>("planeClickAudio");
        // Both fields are only set here, so Start must have run before any play method is called.
        commonBtnAudio = gameObject.GetComponent<AudioSource>();
    }
	
    /// <summary>
    /// 播放声音
    /// </summary>
    public void Play ()
    {
        commonBtnAudio.Play();
    }

    /// <summary>
    /// 外面调用播放地面Plane的语音
    /// </summary>
    public void PlayGroundPlaneBtnClickAudio()
    {
        // Resources.Load returns null when no planeClickAudio asset exists, and the sound is then
        // skipped.
        if (groundPlaneBtnClickClip != null)
        {
            commonBtnAudio.PlayOneShot(groundPlaneBtnClickClip);
        }
    }

    /// <summary>
    /// 播放OneShoot的声音
    /// </summary>
    public void PlayOneShoot(AudioClip clip)
    {
        commonBtnAudio.PlayOneShot(clip);
    }

}
