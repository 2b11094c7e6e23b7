/*
 * Plays a frame sequence by swapping the Image's sprite every speed seconds in a coroutine.
 * Playback starts on enable when isAutoPlay is set and rewinds to the first frame on disable.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
namespace DRASALOR.Core
{
    /// <summary>
    /// Full-Sequence Frame Image AnimationPlayer
    /// 序列帧动画播放器，通过替换Image的图片播放
    /// </summary>
    [RequireComponent(typeof(Image))]
    public class SeqFramePlay : ApplicationBase
    {
        // 加载资源列表
        public Sprite[] sprites;

        [Foldout("Frame Params", true)]
        public bool isAutoPlay = true;
        public bool isLoopPlay = true;
        [Range(0.01f, 1)]
        public float speed = 0.05f;

        [Foldout("Event", true)]
        public UnityEvent onStartPlay;
        public UnityEvent onEndPlay;

        private int _Index;
        private Image _Img;

        public void StartPlay()
        {
            onStartPlay?.Invoke();
            // Started by name so that StopCoroutine("Play") in StopPlay can find and stop it.
            StartCoroutine("Play");
        }

        public void StopPlay()
        {
            StopCoroutine("Play");
        }

        public void ResetPlay()
        {
            StopPlay();
            _Index = 0;
            if(_Img && !sprites.IsNullOrEmpty())
            {
                _Img.sprite = sprites[_Index];
            }
        }

        #region Regular Lifecycle

        void Awake()
        {
            _Img = GetComponent<Image>();
            if(_Img && !sprites.IsNullOrEmpty())
            {
                _Img.sprite = sprites[0];
            }
        }

        void OnEnable()
        {
            if (isAutoPlay)
            {
                StartPlay();
            }
        }

        void OnDisable()
        {
            ResetPlay();
        }
        #endregion

        #region Calculation

        IEnumerator Play()
        {
            // The loop ends on its own if the Image or the sprite list is missing.
            while (_Img && !sprites.IsNullOrEmpty())
            {
                yield return new WaitForSeconds(speed);
                // The index advances before the check and wraps by modulo. With 4 sprites the
                // frames shown are 1, 2, 3, and reaching 3 fires onEndPlay. Looping continues from
                // 0; otherwise the last frame stays. With one sprite, every tick counts as the
                // end.
                _Img.sprite = sprites[_Index = (_Index + 1) % sprites.Length];
                if (_Index == (sprites.Length - 1))
                {
                    onEndPlay?.Invoke();

                    if (!isLoopPlay)
                        yield break;
                }
            }
        }
        #endregion
    }
}
