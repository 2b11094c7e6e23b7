using UnityEngine;

public class peiyinAudioPlayController : MonoBehaviour
{
    private string peiyinState = "true";

    public AudioSource audio;

    // Start is called before the first frame update
    void Start()
    {
        // Plays the clip already assigned on this object's AudioSource as soon as the scene
        // starts.
        audio = this.GetComponent<AudioSource>();
        audio.Play();
    }

    public void playOtherPeiyin(AudioClip clip)
    {
        audio.clip = clip;
        audio.Play();
    }

}
