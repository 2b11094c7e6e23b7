/*
 * Controls one part of the parent Blockade model. It swaps its renderer between two materials in a
 * half-second blink loop, fades shared materials with DOTween, and forwards clicks to the Blockade
 * once it allows them.
 */
namespace DALVIDOR
{
    using DG.Tweening;
    using System.Collections;
    using UnityEngine;

    public class BlockadeItem : MonoBehaviour
    {
        public MeshRenderer render;
        private Material normal;
        private Material green;
        private Blockade blockade;

        /// <summary>
        /// Restores the normal material stored by OpenTwinkle; before any OpenTwinkle call it only
        /// stops the coroutine.
        /// </summary>
        public void ClosedTwinkle()
        {
            base.StopCoroutine("Twinkle");
            if (this.normal != null)
            {
                this.render.material = this.normal;
            }
        }

        public void OnClickEvent()
        {
            if (this.blockade.isClick)
            {
                this.ClosedTwinkle();
                this.blockade.PlayBackMakeRotate();
            }
        }

        public void OpenTwinkle(Material _normal, Material _green)
        {
            this.normal = _normal;
            this.green = _green;
            base.StartCoroutine("Twinkle");
        }

        public void SetMaterial(Material _mat)
        {
            this.render.material = _mat;
        }

        /// <summary>
        /// Fade mode drops alpha to 0.4 over _time. The other path raises alpha to 1 over 0.1 s and
        /// switches back to Opaque only when that tween completes.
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
                Tweener tweener = _material.DOFade(1f, 0.1f);
                tweener.OnComplete<Tweener>(delegate {
                    UtilsRenderingSetting.SetMaterialRenderingMode(_material, RenderingMode.Opaque);
                });
            }
        }

        /// <summary>
        /// Each pass shows green for 0.5 s, then normal for 0.5 s, and restarts itself by name, so
        /// StopCoroutine("Twinkle") ends it.
        /// </summary>
        private IEnumerator Twinkle()
        {
            this.render.material = this.green;
            yield return new WaitForSeconds(0.5f);
            this.render.material = this.normal;
            yield return new WaitForSeconds(0.5f);
            base.StartCoroutine("Twinkle");
        }

        /// <summary>
        /// The parent transform must carry the Blockade used by OnClickEvent.
        /// </summary>
        private void Start()
        {
            this.render = base.GetComponent<MeshRenderer>();
            this.blockade = base.transform.parent.GetComponent<Blockade>();
        }
    }
}
