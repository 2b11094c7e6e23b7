/*
 * Shared controller for the experiment model, reached through the static Instance set by the first
 * Awake. A button press sets the accelerate state, and Update then raises lamp brightness and clip
 * speed each frame while spinning imgQuan. Release switches to slowing down, which lowers both
 * until speed is no longer positive, then raises changedText, returns to the normal state and
 * stops the clip. PlayAni, StopAni and the light methods also serve the page's principle and
 * structure views, and a coroutine alternates two blue lights while isOn holds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace DALVIDOR
{
    /// <summary>
    /// 实验动画状态
    /// </summary>
    public enum AniState
    {
        正常,
        加速,
        减速
    }

    public class Sy_ModelController : MonoBehaviour
    {

        private string curAniName = "";
        public static Sy_ModelController Instance;
        [Header("灯泡亮度")]
        public float brightness = 0.5f;
        [Header("模型动画和灯泡的变化系数")]
        public float coefficient = 0.8f;
        public Transform mainModel;
        public GameObject texiao;
        public Animation modelAni;
        public GameObject buleLightObj;
        public GameObject lightObj;
        public GameObject xunhuanquan;
        public GameObject xunhuanquan1;
        public Light[] buleLight;
        public Light dengLight;
        public Light dengLight1;
        [Header("当前动画的转速")]
        public float curSpeed = 0;
        [Header("是否开启二极管闪烁动画")]
        public bool isOn = false;
        /// <summary>
        /// Current clip rate, shared by PlayAni, the accelerate and slow-down steps, and
        /// DiodeLight, which reads it for its blink interval.
        /// </summary>
        public float speed = 0;
        
        private Tween bulbTween;
        public Transform imgQuan;

        public delegate void ChangedText();
        public ChangedText changedText;

        /// <summary>
        /// Only 加速 and 减速 make Update do any work; 正常 leaves the scene unchanged each frame.
        /// </summary>
        public AniState aniState = AniState.正常;

        void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
        }

        // Use this for initialization
        void Start()
        {
            
        }

        // Update is called once per frame
        void Update()
        {
            if (aniState == AniState.加速)
            {
                Accelerate();
            }
            if (aniState == AniState.减速)
            {
                SlowDown();
            }
        }

        /// <summary>
        /// 加速
        /// </summary>
        private void Accelerate()
        {
            // Brightness grows by coefficient per second up to 5, and speed grows by 1.5 ×
            // coefficient per second only while brightness is still below 5. E.g. with coefficient
            // 0.8 and starting from ResetExpData's zeros, brightness reaches 5 after 6.25 s, when
            // speed is 7.5.
            if (brightness < 5)
            {
                brightness += Time.deltaTime * coefficient;
                dengLight.intensity = brightness;
                if (speed < 10)
                {
                    speed += 1.5f * coefficient * Time.deltaTime;
                    modelAni[curAniName].speed = speed;
                    modelAni.Play(curAniName);
                }

            }
           
            // Rotate takes an axis and an angle: imgQuan turns about its z axis by speed × 100
            // degrees per second, e.g. 180 degrees per second at speed 1.8.
            imgQuan.Rotate(new Vector3(0, 0, 360), speed * Time.deltaTime * 100);
        }

        /// <summary>
        /// 减速
        /// </summary>
        private void SlowDown()
        {
            // Brightness falls by coefficient per second and stops once it is no longer above 0.2,
            // while speed falls by 1.5 × coefficient per second; from speed 6 with coefficient
            // 0.8, speed reaches zero in 5 s.
            if (brightness > 0.2f)
            {
                brightness -= Time.deltaTime * coefficient;
                dengLight.intensity = brightness;
            }

            if (speed > 0)
            {
                speed -= 1.5f * coefficient * Time.deltaTime;
                modelAni[curAniName].speed = speed;
                modelAni.Play(curAniName);
            }
            else
            {
                // Reached once speed is not above zero: the state goes back to normal, so the text
                // and narration are not restarted every frame. The subscriber in Sy_ExpClickButton
                // must be set or this throws.
                changedText();//修改文本
                aniState = AniState.正常;
                StopAni();
                // Once the motion ends, the dial is tweened back to zero rotation over 0.1 s.
                imgQuan.DORotate(Vector3.zero, 0.1f);
            }
            imgQuan.Rotate(new Vector3(0, 0, 360), speed * Time.deltaTime * 100);
        }

        /// <summary>
        /// 初始化模型
        /// </summary>
        public void InitModel()
        {
            xunhuanquan1.SetActive(false);
            xunhuanquan.SetActive(false);
            texiao.SetActive(true);
            // During the intro the lamp object is off and the blue-light object is on. The model
            // then moves to 0.1 local Y over 1.5 s, after which the effect object is hidden and
            // "Run" starts at speed 10 with blinking.
            OnOffDengPao(false, true);
            mainModel.DOLocalMoveY(0.1f, 1.5f).SetEase(Ease.OutBack)
                .OnComplete(delegate
                {
                    texiao.SetActive(false);
                    PlayAni("Run", 10, true);
                });
        }

        /// <summary>
        /// 模型角度改变
        /// </summary>
        /// <param name="_angle"></param>
        /// <param name="_vect"></param>
        public void ModelRotation(float _angle, Vector3 _vect)
        {
            mainModel.rotation = Quaternion.AngleAxis(_angle, _vect);
        }


        /// <summary>
        /// 开关亮灯或蓝灯
        /// </summary>
        public void OnOffDengPao(bool _flag, bool _light)
        {
            buleLightObj.SetActive(_light);
            lightObj.SetActive(_flag);
        }


        /// <summary>
        /// 播放动画
        /// </summary>
        /// <param name="_name">动画名称</param>
        /// <param name="_speed">动画速率</param>
        /// <param name="_isOn">是否播放双闪效果</param>
        public void PlayAni(string _name, float _speed, bool _isOn)
        {
            buleLightObj.SetActive(true);
            xunhuanquan.SetActive(true);
            xunhuanquan1.SetActive(true);
            curAniName = _name;
            speed = _speed;
            modelAni[_name].speed = _speed;
            modelAni.Play(_name);
            
            isOn = _isOn;
            if (isOn)
            {
                // Started by name so that StopAni can stop it by name. DiodeLight reads the speed
                // field each cycle, giving a blink interval of 1/speed, e.g. 0.1 s at speed 10.
                StartCoroutine("DiodeLight", speed);
            }
        }

        /// <summary>
        /// 播放动画
        /// </summary>
        /// <param name="_fade">淡入淡出</param>
        /// <param name="_name">动画名称</param>
        /// <param name="_speed">动画速率</param>
        /// <param name="_time">淡入淡出时间</param>
        public void PlayAni(bool _fade, string _name, float _speed, float _time)
        {
            buleLightObj.SetActive(true);
            xunhuanquan.SetActive(true);
            xunhuanquan1.SetActive(true);
            curAniName = _name;
            speed = _speed;
            // Stores the name and speed and plays the clip without changing its rate or starting
            // the blink coroutine.
            modelAni.Play(curAniName);
            
        }

        /// <summary>
        /// 停止动画
        /// </summary>
        public void StopAni()
        {
            isOn = false;
            // Clearing isOn also ends a DiodeLight loop at its next check; every blue light is
            // then hidden.
            StopCoroutine("DiodeLight");
            for (int i = 0; i < buleLight.Length; i++)
            {
                buleLight[i].gameObject.SetActive(false);
            }
            modelAni.Stop();
        }

        /// <summary>
        /// 蓝灯光源变化
        /// </summary>
        /// <param name="_lightIndex"></param>
        /// <param name="_Intensity"></param>
        /// <param name="_time"></param>
        public void LightBulbTween(int _lightIndex, float _Intensity, float _time)
        {
            // Every blue light is zeroed and hidden first, so only _lightIndex shows, ramping from
            // 0 to _Intensity over _time seconds.
            RestAllLight();
            buleLight[_lightIndex].gameObject.SetActive(true);
            DOTween.To(() => buleLight[_lightIndex].intensity, delegate (float x) {buleLight[_lightIndex].intensity = x; }, 
                _Intensity, _time).SetEase(Ease.Linear); 
        }

        /// <summary>
        /// 重置蓝灯灯光和对象隐藏
        /// </summary>
        public void RestAllLight()
        {
            for (int i = 0; i < buleLight.Length; i++)
            {
                buleLight[i].intensity = 0;
                buleLight[i].gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 灯泡光源变化
        /// </summary>
        public void LightEffect(bool _onOff)
        {
            if (_onOff)
            {
                // Swings between the current intensity and 0.6 every 0.5 s without end; turning it
                // off fades to 0 over 0.1 s and pauses the stored loop.
                bulbTween = DOTween.To(() => dengLight1.intensity, delegate (float x) { dengLight1.intensity = x; }, 0.6f, 0.5f)
                .SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
            }
            else
            {
                DOTween.To(() => dengLight1.intensity, delegate (float x) { dengLight1.intensity = x; }, 0, 0.1f);
                bulbTween.Pause<Tween>();
            }
        }
        /// <summary>
        /// 闪烁
        /// </summary>
        /// <param name="_speed"></param>
        /// <returns></returns>
        private IEnumerator DiodeLight(float _speed)
        {
            // Both lights start at 3. Each pass shows one light for 1/speed seconds and then
            // swaps, so the two alternate until isOn is cleared.
            buleLight[0].intensity = 3f;
            buleLight[1].intensity = 3f;
            while (isOn)
            {
                if (!buleLight[0].gameObject.activeSelf)
                {
                    buleLight[1].gameObject.SetActive(true);
                    yield return new WaitForSeconds(1f / speed);
                    buleLight[1].gameObject.SetActive(false);
                    buleLight[0].gameObject.SetActive(true);
                }
                else
                {
                    buleLight[1].gameObject.SetActive(false);
                    yield return new WaitForSeconds(1f/speed);
                    buleLight[1].gameObject.SetActive(true);
                    buleLight[0].gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// 灯的开关
        /// </summary>
        public void LightOnOff()
        {
            dengLight.intensity = 0;
        }

        /// <summary>
        /// 重置实验数据
        /// </summary>
        public void ResetExpData()
        {

            dengLight.intensity = 0;
            modelAni["Run"].speed = 0;
            brightness = 0;
            speed = 0;
            // AngleAxis with angle 0 is the identity rotation, so the axis makes no difference
            // here.
            imgQuan.rotation = Quaternion.AngleAxis(0, Vector3.one);
        }

        /// <summary>
        /// 缩小模型
        /// </summary>
        public void InitModelScale()
        {
            // Scales uniformly to 0.2 over 0.5 s, starting from whatever scale the model has.
            mainModel.DOScale(0.2f, 0.5f);
        }

        /// <summary>
        /// 按钮按下
        /// </summary>
        public void LightButtonDown()
        {
                aniState = AniState.加速;
                curAniName = "Run";
                // Speed restarts at 0 on each press while brightness keeps its current value, so
                // each press ramps the clip up from rest.
                speed = 0;
                LightEffect(true);
           
        }

        /// <summary>
        /// 按钮弹起
        /// </summary>
        public void LightButtonUp()
        {
            aniState = AniState.减速;
            LightEffect(false);
        }
    }
}
