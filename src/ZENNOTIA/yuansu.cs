/*
 * Controls a single ball element. It fades the shell material's alpha, tweens the ball's position,
 * plays or stops a named clip on its Animation, and switches its collider and praise panel on or
 * off. Fade switches the material to the Fade rendering mode before fading out, and sets Opaque
 * again only after a fade-in completes. The isPlaying flag turns repeated play or stop requests
 * into no-ops.
 */
using DG.Tweening;
using UnityEngine;

namespace ZENNOTIA
{
    public class yuansu : MonoBehaviour
    {
        public GameObject game_waike; //小球外壳
        public Material Mate_waike;  //小球外壳材质
        public Animation Anim_qiu; //小球动画
        public GameObject game_xiaoqiu; //小球
        public SphereCollider Sphere_Collider; //小球碰撞体
        public GameObject game_dianzhi;  //点赞界面

        private bool isPlaying;

        public System.Action callback;

        /// <summary>
        /// 渐隐渐出
        /// </summary>
        /// <param name="isFade"></param>
        /// <param name="timer"></param>
        public void Fade(bool isFade, float timer)
        {
            if (isFade)
            {
                UtilsRenderingSetting.SetMaterialRenderingMode(Mate_waike, RenderingMode.Fade);
                Mate_waike.DOFade(0, timer);

                // The renderer is switched off right away, while the alpha tween keeps running on
                // the material.
                game_waike.GetComponent<MeshRenderer>().enabled = false;
            }
            else
            {
                game_waike.GetComponent<MeshRenderer>().enabled = true;
                Mate_waike.DOFade(1, timer).OnComplete(() =>
                {
                    // Switches back to Opaque only once alpha reaches 1, so the fade-in itself
                    // renders with transparency.
                    UtilsRenderingSetting.SetMaterialRenderingMode(Mate_waike, RenderingMode.Opaque);
                });
            }
        }

        /// <summary>
        /// 移动
        /// </summary>
        /// <param name="vec"></param>
        /// <param name="timer"></param>
        public void MoveTo(Vector3 vec,float timer,System.Action _callback=null)
        {
            // The completion handler calls the captured parameter, so reassigning the public
            // callback field later does not change what this move calls.
            callback = _callback;

            transform.DOMove(vec, timer,false).OnComplete(()=> 
            {
                if (_callback!=null)
                {
                    _callback();
                }
            });
        }

        /// <summary>
        /// 小球动画播放
        /// </summary>
        /// <param name="isPlay"></param>
        public void AnimationPlay(bool isPlay, string name)
        {
            if (isPlay)
            {
                // The flag does not record which clip is playing: once any clip plays, a Play
                // request for a different name is ignored until Stop is called, and Stop with any
                // name clears the flag.
                if (isPlaying== true)
                {
                    return;
                }
                else
                {
                    Anim_qiu.Play(name);
                    isPlaying = true;
                }
            }
            else
            {
                if (isPlaying== false)
                {
                    return;
                }
                else
                {
                    Anim_qiu.Stop(name);
                    isPlaying = false;
                }
            }
            
        }

        /// <summary>
        /// 碰撞体
        /// </summary>
        /// <param name="isPlay"></param>
        public void SphperDes(bool isPlay)
        {
            if (isPlay)
            {
                Sphere_Collider.enabled = true;
            }
            else
            {
                Sphere_Collider.enabled = false;
            }
        }

        /// <summary>
        /// 点赞界面
        /// </summary>
        /// <param name="isDian"></param>
        public void dianzhiDes(bool isDian)
        {
            game_dianzhi.SetActive(isDian);
        }
    }

}
