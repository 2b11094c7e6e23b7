/*
 * Caches the AudioSource on its own object at Start; each PlayOneShoot plays the assigned clip
 * once, overlapping any sound already playing.
 */
using UnityEngine;

namespace DALVIDOR {
    public class PlayAduio : MonoBehaviour {
        AudioSource audioSource;
        [SerializeField]
        AudioClip audioClip;

        private void Start() {
            audioSource = GetComponent<AudioSource>();
        }

        public void PlayOneShoot() {
            audioSource.PlayOneShot(audioClip);
        }
    }
}
