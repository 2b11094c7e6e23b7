/*
 * Controls one atom model: it fades the outer-shell material with DOTween, toggles the nucleus
 * object erp and its animation, the effect, collider, rotation and zoom components, and tweens
 * position and scale. IsPlaying guards the animation, so a play call while playing or a stop call
 * while stopped does nothing. The fade and move completion handlers read the shared callBack field
 * when they fire, so the callback set by the latest call is the one that runs.
 */
using DG.Tweening;
using System;
using UnityEngine;

namespace DALVIDOR
{
    /// <summary>
    /// 挂载单个元素物体的脚本
    /// </summary>
    public class Element : MonoBehaviour
    {
        public ElementType _ElemType;
        public Animation atomAin;//挂载在原子物体上的动画
        public Material outKerMat;//挂载在外电子的材质
        public GameObject[] otherAtom;
        /// <summary>
        /// Tracks whether this class started atomAin, not what the Animation component reports.
        /// </summary>
        private bool isPlayingAin;
        public bool IsPlaying { get { return isPlayingAin; }set { isPlayingAin = value; } }
        public GameObject atomEffect;//原子的特效
        public SphereCollider spCl;//挂载在原子上碰撞体
        [Tooltip("内层的原子核")]
        public Transform atomErp;//原子的原子核
        public GameObject erp;
        private bool isShowEffect;
        private Action callBack;
        private Tween move;

        public LeanTouchRotateX rotateX;
        public ModelZoom zom;

        void Start () {
		
        }
        /// <summary>
        /// 设置当前物体的透明度
        /// </summary>
        /// <param name="_flag">是否是外层电子</param>
        /// <param name="_time">设置的时间</param>
        public void OutKernelToFade(bool _flag,float _time,Action _callBack=null)
        {
            // Fade mode is set before tweening so the alpha change shows. Fading to 0 leaves the
            // material in Fade mode, while fading back to 1 switches to Opaque only after the
            // tween ends.
            callBack = _callBack;
            if (_flag)
            {
                UtilsRenderingSetting.SetMaterialRenderingMode(outKerMat, RenderingMode.Fade);
                outKerMat.DOFade(0.0f, _time).OnComplete(() =>
                {
                    if (callBack != null)
                    {
                        callBack();
                    }
                });
            }
            else
            {
                outKerMat.DOFade(1.0f, _time).OnComplete(()=> {
                    UtilsRenderingSetting.SetMaterialRenderingMode(outKerMat, RenderingMode.Opaque);
                    if (callBack != null)
                    {
                        callBack();
                    }
                });
            }
        }

        /// <summary>
        /// 显示或者隐藏原子核
        /// </summary>
        /// <param name="_flag"></param>
        public void ShowOrHideErp(bool _flag)
        {
            // The order matters here. erp is activated before playing because the one-argument
            // PlayOrStopAni returns early while erp is inactive, and it is stopped before erp is
            // hidden for the same reason, otherwise IsPlaying would stay true.
            if (_flag)
            {
                erp.gameObject.SetActive(true);
                PlayOrStopAni(true);
            }
            else
            {
                PlayOrStopAni(false);
                erp.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 播放或者暂停原子的动画
        /// </summary>
        /// <param name="_flag">播放或者暂停</param>
        /// <param name="_aniName">动画名称</param>
        public void PlayOrStopAni(bool _flag,string _aniName)
        {
            // This overload activates erp itself when playing and hides it when stopping, then
            // plays or stops the named clip. If the requested state is already current, it returns
            // without changes.
            if (_flag)
            {
                if (IsPlaying)
                {
                    return;
                }
                else
                {
                    if (!erp.activeSelf)
                    {
                        erp.SetActive(true);
                    }
                    atomAin.Play(_aniName);
                    IsPlaying = true;
                }
            }
            else
            {
                if (!IsPlaying)
                {
                    return;
                }
                else
                {
                    if (erp.activeSelf)
                    {
                        erp.SetActive(false);
                    }
                    atomAin.Stop(_aniName);
                    IsPlaying = false;
                }
            }
        }

        /// <summary>
        /// 播放或者暂停原子的动画
        /// </summary>
        /// <param name="_flag">播放或者暂停</param>

        public void PlayOrStopAni(bool _flag)
        {
            // Does nothing at all while erp is inactive, even when asked to stop. Otherwise it
            // plays or stops the default clip.
            if (!erp.activeSelf)
            {
                return;
            }
            else
            {
                if (_flag)
                {
                    if (IsPlaying)
                    {
                        return;
                    }
                    else
                    {
                        atomAin.Play();
                        IsPlaying = true;
                    }
                }
                else
                {
                    if (!IsPlaying)
                    {
                        return;
                    }
                    else
                    {
                        atomAin.Stop();
                        IsPlaying = false;
                    }
                }
            }
        }

        /// <summary>
        ///显示或者隐藏光效
        /// </summary>
        public void ShowOrHideEffect(bool _flag)
        {
            if (_flag)
            {
                atomEffect.SetActive(true);
            }
            else
            {
                atomEffect.SetActive(false);
            }
        }

        /// <summary>
        /// 移动到指定的位置
        /// </summary>
        public void MoveTo(Vector3 _tagetPos,float _sacle, Ease _moveType,float _time,Action _callBack =null)
        {
            // Scale and position tween over the same duration, with the ease applied only to the
            // move. The callback runs when the move finishes, and the scale is uniform on all
            // axes.
            callBack = _callBack;

            transform.DOScale(_sacle, _time);
            move = transform.DOLocalMove(_tagetPos,_time).SetEase(_moveType).OnComplete(() =>
             {
                 if (callBack != null)
                 {
                     callBack();
                 }
             });
        }

        /// <summary>
        /// 中子数和质子变化
        /// </summary>
        public void ScaleChanged(int _type,float  _targetScale,float _time)
        {
            // Type 0 scales the whole element and type 1 only the inner nucleus atomErp. Any other
            // value is ignored.
            if (_type == 0)
            {
                transform.DOScale(_targetScale, _time);
            }
            if(_type == 1)
            {
                atomErp.DOScale(_targetScale, _time);
            }
        }

        /// <summary>
        /// 开启或者取消碰撞体组件
        /// </summary>
        public void OnOrOffCollider(bool _flag)
        {
            if (_flag)
            {
                spCl.enabled = true;
            }
            else
            {
                spCl.enabled = false;
            }
        }

        /// <summary>
        /// 显示或者隐藏其它电子或者光效
        /// </summary>
        /// <param name="_flag"></param>
        public void IsShowAllAtom(bool _flag)
        {
            // Sets every entry in otherAtom to the same active state.
            for(int i=0; i<otherAtom.Length; i++) {
                otherAtom[i].SetActive(_flag);
            }
        }

        public void SlowMotion(bool _isStop,float _endPos)
        {
        }

        /// <summary>
        /// Turns touch rotation about the X axis on or off by enabling its component.
        /// </summary>
        public void OnOrOffRotateX(bool _isOn)
        {
            if (_isOn)
            {
                rotateX.enabled = true;
            }
            else
            {
                rotateX.enabled = false;
            }
        }

        public void OnOffZoom(bool _flag)
        {
            zom.enabled = _flag;
        }
    }
}
