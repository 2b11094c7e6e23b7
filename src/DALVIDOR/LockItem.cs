/*
 * Controls a single part of the lock: material swaps, a fade of its third material, an outline
 * blink, flips around the local X axis, and tweened moves using DOTween. mats needs at least three
 * entries used by index: 0 is the resting material, 1 is shown in turn while blinking, and 2 is
 * the one faded. Clicking a part stops its blink and asks LockManager's LockBase to reverse
 * RotateMake.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DALVIDOR
{
    public class LockItem : MonoBehaviour
    {
        [Header("名称标记：")]
        public string signName = "";
        [Header("旋转速度：")]
        [Range(0, 1)]
        [SerializeField]
        private float rotateSpeed = 0.5f;
        [Header("当前朝向：")]
        public LockLookAt curLookAt = LockLookAt.DEFAULT;
        [Header("拼装移动速度：")]
        [SerializeField]
        private float moveSpeed = 0.5f;
        [Header("是否已安装：")]
        [SerializeField]
        private bool install = false;
        [Header("初始旋转角度：")]
        public float curAngleX = 0f;

        [SerializeField]
        public Material[] mats;

        /// <summary>
        /// Fetched in Start, so SetMaterial(Material), ClosedTwinkle and Twinkle rely on Start
        /// having run.
        /// </summary>
        private MeshRenderer render;


        void Start()
        {
            render = GetComponent<MeshRenderer>();
        }

        private void Update()
        {
        }


        /// <summary>
        /// 改变模型的材质
        /// </summary>
        /// <param name="_mat"></param>
        public void SetMaterial(Material _mat)
        {
            render.material = _mat;
        }


        //控制模型材质的透明度
        public void SetMaterial(bool isFade, float _time = 0.1f)
        {
            // Fade mode is set before the alpha tween because an opaque material does not show the
            // lowered alpha. On the way back, the switch to Opaque waits until the tween reaches
            // 1. The un-fade always takes 0.1 s, whatever _time is.
            if (isFade)
            {
                UtilsRenderingSetting.SetMaterialRenderingMode(mats[2], RenderingMode.Fade);
                mats[2].DOFade(0.4f, _time);
            }
            else
            {
                mats[2].DOFade(1f, 0.1f).OnComplete(() => { UtilsRenderingSetting.SetMaterialRenderingMode(mats[2], RenderingMode.Opaque); });
            }
        }




        /// <summary>
        /// 开始闪烁
        /// </summary>
        public void OpenTwinkle()
        {
            StartCoroutine("Twinkle");
        }

        /// <summary>
        /// 关闭闪烁
        /// </summary>
        public void ClosedTwinkle()
        {
            StopCoroutine("Twinkle");
            render.material = mats[0];
        }

        /// <summary>
        /// 描边闪烁
        /// </summary>
        private IEnumerator Twinkle()
        {
            // Alternates mats[1] and mats[0] every 0.2 s and restarts itself by name, so
            // ClosedTwinkle can stop it; ClosedTwinkle then leaves mats[0] on.
            render.material = mats[1];
            yield return new WaitForSeconds(0.2f);
            render.material = mats[0];
            yield return new WaitForSeconds(0.2f);
            StartCoroutine("Twinkle");
        }


        public bool IsInstall { get => install; set => install = value; }

        /// <summary>
        /// 按键翻转事件
        /// </summary>
        public void OnDirKeyClick(LockLookAt _lookAt)
        {
            curLookAt = _lookAt;
            // DEFAULT or any other value keeps the previous curAngleX.
            switch (_lookAt)
            {
                case LockLookAt.UP:
                    curAngleX = 360f;
                    break;
                case LockLookAt.DOWN:
                    curAngleX = -180f;
                    break;
                case LockLookAt.RIGHT:
                    curAngleX = -90f;
                    break;
                case LockLookAt.LEFT:
                    curAngleX = -270f;
                    break;
            }
            FreeRotation(curAngleX);
        }

        /// <summary>
        /// DoTween旋转
        /// </summary>
        public void FreeRotation(float curAngleX)
        {
            // rotateSpeed is the tween duration in seconds. On completion the exact rotation is
            // set again, with 360 replaced by 0, which is the same orientation. The lambda changes
            // the parameter, so the field still holds 360.
            transform.DOLocalRotateQuaternion(Quaternion.AngleAxis(curAngleX, new Vector3(1, 0, 0)), rotateSpeed).OnComplete(() =>
            {
                if (curAngleX == 360)
                {
                    curAngleX = 0;
                }
                transform.localRotation = Quaternion.AngleAxis(curAngleX, new Vector3(1, 0, 0));
            });
        }


        public void OnClickEvent()
        {
            ClosedTwinkle();
            LockManager.Instance.lockbase.PlayBackRotateMake();
        }


        #region 零件的拼装动画
        /// <summary>
        /// 移动到指定位置
        /// </summary>
        /// <param name="_tran">目标位置的Transform</param>
        public void MoveTo(Transform _tran,System.Action _callBack = null)
        {
            // Uses the target's localPosition as this part's local target, so both must share the
            // same parent space for the positions to line up.
            MoveTo(_tran.localPosition,_callBack);
        }

        /// <summary>
        /// 移动到指定位置
        /// </summary>
        /// <param name="_targetPos">目标位置的Vector3</param>
        public void MoveTo(Vector3 _targetPos, System.Action _callBack = null)
        {
            // moveSpeed is the duration in seconds of a linear tween, and the callback runs only
            // once the tween completes.
            transform.DOLocalMove(_targetPos, moveSpeed).SetEase(Ease.Linear).OnComplete(() => {
                if (_callBack != null)
                {
                    _callBack();
                }
            });
        }
        #endregion
    }
}
