/*
 * Controls one element model. Fade switches its shell material between opaque and transparent,
 * MoveTo tweens the model with an optional callback, and AnimationPlay plays or stops an animation
 * behind a flag. SphperDes and dianzhiDes toggle its sphere collider and dianzhi object, and
 * ModeManager calls Fade, SphperDes and dianzhiDes on both models.
 */
using System;
using UnityEngine;
using DG.Tweening;
namespace C{
    public class yuansu : MonoBehaviour
    {
        public GameObject game_waike;
        public Material Mate_waike;
        public Animation Anim_qiu;
        public GameObject game_xiaoqiu;
        public SphereCollider Sphere_Collider;
        public GameObject game_dianzhi;
        private bool isPlaying;
        public Action callback;
        /// <summary>
        /// 淡入淡出
        /// </summary>
        /// <param name="isFade"></param>
        /// <param name="timer"></param>
        public void Fade(bool isFade, float timer)
        {
            // Fading out switches the shell to the Standard shader in Fade mode before tweening
            // alpha to 0, and shows the inner objects.
            if (isFade)
            {
                Mate_waike.shader = Shader.Find("Standard");
                UtilsRenderingSetting.SetMaterialRenderingMode(Mate_waike, RenderingMode.Fade);
                Mate_waike.DOFade(0, timer);

                game_dianzhi.SetActive(true);
                game_xiaoqiu.SetActive(true);
            }
            else
            {
                // Fading in tweens alpha to 1 and returns the material to Opaque and hides
                // game_xiaoqiu only on completion, so the inner ball stays visible while the tween
                // runs.
                Mate_waike.DOFade(1, timer).OnComplete(() => {
                    UtilsRenderingSetting.SetMaterialRenderingMode(Mate_waike, RenderingMode.Opaque);
                    game_xiaoqiu.SetActive(false);
                });

            }
        }
        /// <summary>
        /// 移动到指定位置
        /// </summary>
        /// <param name="vec"></param>
        /// <param name="timer"></param>
        public void MoveTo(Vector3 vec, float timer, Action _callback = null)
        {
            // The callback is stored in the field, while the completion lambda invokes the
            // argument captured here.
            callback = _callback;
            transform.DOMove(vec, timer).OnComplete(() =>
            {
                if (_callback != null)
                {
                    _callback();
                }
            });
        }
        /// <summary>
        /// 动画控制
        /// </summary>
        /// <param name="isPlay"></param>
        /// <param name="name"></param>
        public void AnimationPlay(bool isPlay, string name)
        {
            if (isPlay)
            {
                // isPlaying makes repeated play calls no-ops until a stop call clears it.
                if (isPlaying)
                {
                    return;
                }
                Anim_qiu.Play(name);
                isPlaying = true;

            }
            else
            {
                if (!isPlaying)
                {
                    return;
                }
                Anim_qiu.Stop(name);
                isPlaying = false;
            }
        }
        /// <summary>
        /// 是否开启碰撞器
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

        public void dianzhiDes(bool isDian)
        {
            game_dianzhi.SetActive(isDian);
        }
        }
    }
