/*
 * A pooled bullet that returns itself to BulletPool three seconds after each activation. On
 * hitting certain named scene objects, it either stops the pool's current tween or recycles itself
 * and calls ModelManagerShuiDui.Instance.Anim_Play with a side flag.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace ShuiDui
{
    public class Bullet : MonoBehaviour
    {
        IEnumerator AutoRecycle()
        {
            // OnEnable starts this timer on every reuse, so each activation from the pool gets its
            // own three-second lifetime.
            yield return new WaitForSeconds(3);
            BulletPool.Instance.RecycleObj(this.gameObject);
        }

        public void OnEnable()
        {
            StartCoroutine(AutoRecycle());
        }
        private void OnCollisionEnter(Collision collision)
        {
            // Hitting either cui object only stops the pool's latest move tween; the bullet itself
            // stays active.
            if (collision.gameObject.name == "cui_1"|| collision.gameObject.name == "cui_2")
            {
                DG.Tweening.Tweener t = BulletPool.Instance.curTweener();
                if(t != null){
                    t.Kill();
                }
                
            }
            // CubeZuo and CubeYou both recycle the bullet at once; Anim_Play gets true for CubeZuo
            // and false for CubeYou.
            if (collision.gameObject.name == "CubeZuo")
            {
                BulletPool.Instance.RecycleObj(this.gameObject);
                ModelManagerShuiDui.Instance.Anim_Play(true);
            }
            if (collision.gameObject.name == "CubeYou")
            {
                BulletPool.Instance.RecycleObj(this.gameObject);
                ModelManagerShuiDui.Instance.Anim_Play(false);
            }
        }
    }
}
