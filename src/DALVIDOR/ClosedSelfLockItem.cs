/*
 * Represents one part of the lock. It swaps its renderer's material, fades a given material,
 * blinks between two materials on a self-restarting coroutine, and passes clicks on to the parent
 * ClosedSelfLock. Start takes the ClosedSelfLock from the direct parent transform.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DALVIDOR
{
    /// <summary>
    /// 控制安防锁每个小组件的切换效果
    /// </summary>
    public class ClosedSelfLockItem : MonoBehaviour
    {
        public MeshRenderer render;

        public Material normal;
        public Material green;
        public ClosedSelfLock selfLock;

        private void Start()
        {
            render = GetComponent<MeshRenderer>();
            selfLock = transform.parent.GetComponent<ClosedSelfLock>();
        }

        public void SetMaterial(Material _mat)
        {
            render.material = _mat;
        }

        /// <summary>
        /// Tweens the passed material itself, not this renderer's copy, so every renderer using it
        /// changes. Fading out switches to Fade mode first and goes to 0.4 alpha over _time. Fading
        /// in ignores _time, takes 0.1 s, and returns to Opaque only when the tween ends.
        /// </summary>
        public void SetMaterial(bool isFade, Material _material, float _time = 0.1f)
        {
            if (isFade)
            {
                UtilsRenderingSetting.SetMaterialRenderingMode(_material, RenderingMode.Fade);
                _material.DOFade(0.4f, _time);
            }
            else
            {
                _material.DOFade(1.0f, 0.1f).OnComplete(() =>
                {
                    UtilsRenderingSetting.SetMaterialRenderingMode(_material, RenderingMode.Opaque);
                });
            }

        }

        /// <summary>
        /// 闪烁效果的两个材质
        /// </summary>
        /// <param name="_normal"></param>
        /// <param name="_green"></param>
        public void OpenTwinkle(Material _normal,Material _green)
        {
            // Stores both materials so that ClosedTwinkle can put the normal one back.
            normal = _normal;
            green = _green;
            StartCoroutine("Twinkle");
        }

        public void ClosedTwinkle()
        {
            StopCoroutine("Twinkle");
            if (normal != null)
            {
                render.material = normal;
            }
        }

        /// <summary>
        /// Shows green for 0.2 s and normal for 0.2 s, about 2.5 blinks a second. It restarts
        /// itself by name so StopCoroutine("Twinkle") can end it.
        /// </summary>
        IEnumerator Twinkle()
        {
            render.material = green;
            yield return new WaitForSeconds(0.2f);
            render.material = normal;
            yield return new WaitForSeconds(0.2f);
            StartCoroutine("Twinkle");
        }

        /// <summary>
        /// 当物体被点击的时候
        /// </summary>
        public void OnClickEvent()
        {
            // Clicks are ignored until the parent's isClick is set, which AssembleFinished does.
            if (selfLock.isClick)
            {
                ClosedTwinkle();
                selfLock.PlayBackMakeRotate();
            }
        }
    }
}
