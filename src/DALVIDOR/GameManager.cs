/*
 * Plays a timed demo on a separate model: StartGame hides the element scene and shows it, then
 * InSO2 and OnFire each play a clip on so2, move the camera and tween the liquid colour, handing
 * control back through a callback when the tween or clip ends. Start caches the Animation
 * component and the camera's start position, so these calls rely on Start having run. GameOver
 * hides the model, resets the liquid colour and restores the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace DALVIDOR
{
    public partial class GameManager : MonoBehaviour
    {
        public static GameManager Instance;

        [SerializeField]
        private GameObject so2;//演示实验用的铝模型
        [SerializeField]
        private GameObject qingzi;//烧杯
        [SerializeField]
        private GameObject deng;//酒精灯
        private Animation soAni;//铝模型动画组件

        [SerializeField]
        private Material yetiMat;

        [SerializeField]
        private GameObject fireEffect;

        [SerializeField]
        private Camera mCamera;//点燃镜头摄像机

        [SerializeField]
        private Vector3 cameraPos;
        private Vector3 cameraStartPos;

        [SerializeField]
        private LiquidVolumeFX.LiquidVolume liqVolume;//液体

        //记录动画播放时间
        private float aniLen;

        
        public Color oldColor;//初始颜色值

        public Color newColor;//相应颜色值

        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
        }
        private void Start()
        {
            soAni = so2.GetComponent<Animation>();
            fireEffect.SetActive(false);
            cameraStartPos = mCamera.transform.position;
            qingzi.SetActive(false);
            deng.SetActive(false);

        }

        //开始炼铁
        public void StartGame()
        {
            ElementModelManager.Instance.HideOrShowModel(false);
            so2.SetActive(true);
           yetiMat.DOFade(1, 0.1f);
        }
        
        //播放动画
        public float PlaySoAni(string _name)
        {
            // Clips play at half speed, so the returned time is twice the clip length; example: a
            // 3 s clip returns 6 s, which callers use as the matching tween or wait duration.
            soAni.Play(_name);
            soAni[_name].speed = 0.5f;
            return soAni[_name].length * 2;
        }

        //模型的颜色淡入淡出
        public void ChangedSoMat(bool _isfade, float _time,System.Action _callBcak)
        {
            if (_isfade)
            {
                // Fading drops the material alpha to 0.15, otherwise raises it to 1; both branches
                // invoke _callBcak directly, so it must not be null.
                yetiMat.DOFade(0.15f, _time).SetEase(Ease.Linear).OnComplete(() => { _callBcak(); });
            }
            else
            {
                yetiMat.DOFade(1, _time).SetEase(Ease.Linear).OnComplete(() => { _callBcak(); });
            }
            
        }

        //液体的颜色淡入淡出
        public void LiquidVolumeChangedColor(bool _isfade, float _time, System.Action _callBcak)
        {    
            if (_isfade)
            {
                // Only the second tween carries the callback; both run for the same _time, so it
                // fires when both colours arrive. This branch calls the callback directly, while
                // the other uses ?.Invoke, which lets GameOver pass null.
                DOTween.To(() => liqVolume.liquidColor1, x => liqVolume.liquidColor1 = x, new Color(1f,1f,1f,1f), _time).SetEase(Ease.Linear);
                DOTween.To(() => liqVolume.liquidColor2, x => liqVolume.liquidColor2 = x, new Color(1f, 1f, 1f, 1f), _time).SetEase(Ease.Linear).OnComplete(() => { _callBcak(); });

            }
            else
            {           
                DOTween.To(() => liqVolume.liquidColor1, x => liqVolume.liquidColor1 = x, new Color(1, 0f, 0.43137255f, 1f), _time).SetEase(Ease.Linear);
                DOTween.To(() => liqVolume.liquidColor2, x => liqVolume.liquidColor2 = x, new Color(1, 0f, 0.43137255f, 1f), _time).SetEase(Ease.Linear).OnComplete(() => { _callBcak?.Invoke(); });
            }
            
           
        }
        
        //火镜头运动
        public void InSO2(System.Action _callBcak)
        {
            qingzi.SetActive(true);
            aniLen = PlaySoAni("TRSO");
            // The camera tween takes 0.5 s, while the liquid change runs for aniLen, so the
            // callback and the camera's return come when the TRSO clip ends.
            mCamera.transform.DOMove(cameraPos, 0.5f);
           
            LiquidVolumeChangedColor(true, aniLen, () => {
                _callBcak();
                mCamera.transform.DOMove(cameraStartPos, 0.5f);
            });
        }

        //点击酒精灯之后
        public void OnFire(System.Action _callBcak)
        {
            deng.SetActive(true);
            mCamera.transform.DORotate(new Vector3(0, 45f), 1.5f);
            // Steps run in order: the camera moves and turns over 1.5 s, then the JR clip starts,
            // the fire shows, the liquid tweens to the other colour over the clip's doubled
            // length, and only then CloseFire begins.
            mCamera.transform.DOMove(new Vector3(-0.35f, 0.15f, -0.4f), 1.5f).OnComplete(delegate
            {
                aniLen = PlaySoAni("JR");
                PlayFire(true);
                LiquidVolumeChangedColor(false, aniLen, () => {
                    StartCoroutine(CloseFire(_callBcak));
                });
            });
            
        }

        //关闭火焰
        private IEnumerator CloseFire(System.Action _callBcak)
        {
            PlayFire(false);
            // Waits for the JR1 clip's doubled length before calling back and moving the camera to
            // its start position with rotation (10, 0).
            yield return new WaitForSeconds(PlaySoAni("JR1"));
            _callBcak();
            mCamera.transform.DOMove(cameraStartPos, 1.5f);
            mCamera.transform.DORotate(new Vector3(10f, 0), 1.5f);
        }
        
        //游戏结束初始化
        public void GameOver()
        {
            so2.SetActive(false);
            // Returns the liquid to the non-fade colour over 0.1 s.
            LiquidVolumeChangedColor(false, 0.1f, null);
            ElementModelManager.Instance.HideOrShowModel(true);
        }

        //火焰的播放和关闭
        public void  PlayFire(bool _flage)
        {
            fireEffect.SetActive(_flage);
        }

    }

   
}
