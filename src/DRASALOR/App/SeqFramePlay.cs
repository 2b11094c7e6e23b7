/*
 * Cycles an Image through a sprite array on a timer, using a coroutine started by name so that
 * StopCoroutine can cancel it by the same name. Enabling the object auto-starts playback, and
 * disabling it stops playback and rewinds to the first sprite.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DRASALOR.Core;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace DRASALOR.App
{
    [Obsolete]
	[RequireComponent(typeof(Image))]
	public class SeqFramePlay : ApplicationBase
	{
		public Sprite[] sprites;
		[Foldout("Frame Params", true)]
		public bool isAutoPlay = true;
		public bool isLoopPlay = true;
		/// <summary>
		/// Seconds to wait between frames, so a smaller value plays faster.
		/// </summary>
		[Range(0.01f, 1F)]
		public float speed = 0.05f;

		[Foldout("Event", true)]
		public UnityEvent onStartPlay;
		public UnityEvent onEndPlay;

		int _Index = 0;
		Image _Img;

		public void StartPlay()
		{
			// Raised even when there are no sprites, in which case the loop exits at once.
			onStartPlay?.Invoke();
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
			if (_Img && !sprites.IsNullOrEmpty())
			{
				_Img.sprite = sprites[_Index];
			}
		}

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
			if(isAutoPlay)
			{
            	StartPlay();
			}
		}

		void OnDisable()
		{
			// Rewinds on disable, so re-enabling starts from frame 0 again.
			ResetPlay();
		}

		IEnumerator Play()
		{
			while (_Img && !sprites.IsNullOrEmpty())
			{
				yield return new WaitForSeconds(speed);

				// The index advances before display, so sprites[0], already shown by Awake, is
				// skipped on the first pass. With 4 sprites the order is 1, 2, 3, then 0 when
				// looping.
				_Img.sprite = sprites[_Index = (_Index + 1) % sprites.Length];
				// For the 4-sprite case this fires on index 3. Without looping, the image then
				// stays on the last sprite.
				if (_Index == sprites.Length - 1)
				{
					onEndPlay?.Invoke();
					if (!isLoopPlay)
					{
						yield break;
					}
				}
			}
		}
	}
}
