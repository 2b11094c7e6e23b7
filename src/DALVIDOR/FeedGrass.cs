/*
 * Grows and removes a grass object with DOTween scale tweens. Growing activates it and scales it
 * to mScale over 1.5 seconds; removal first shrinks it to zero.
 */
using DG.Tweening;
using PathologicalGames;
using UnityEngine;

namespace DALVIDOR
{
    public class FeedGrass : MonoBehaviour
    {
        /// <summary>
        /// 草出现的位置
        /// </summary>
        [Header("草出现的位置：")] 
        Transform grassPos;


        public float mScale = 1f;

        void hrt()
        {
            gameObject.SetActive(false);
        }

        public void GrassGrow()
        {
            gameObject.SetActive(true);
            transform.DOScale(mScale, 1.5f);
        }
        /// <summary>
        /// 草消失
        /// </summary>
        public void GrassDisappear()
        {
            // Deactivation runs in OnComplete, so the 0.2-second shrink stays visible before the
            // object turns off.
            transform.DOScale(0, .2f).OnComplete(() =>
            {
                gameObject.SetActive(false);
            });
        }
    }

}
