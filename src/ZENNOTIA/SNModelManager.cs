/*
 * Singleton that holds the 3D model state: the tweens that turn the spoon, plate and main model,
 * which of them accept LeanTouchRotateX drag, and whether ArPan or Game_Model is shown. SNMainUI
 * and SNStartApp reach it through Instance. ShaoStart plays an intro swing and then sets
 * IsDonghua, which gates ShaoDonhuaOnClick. ModelInitialize clears that flag and restores the
 * starting rotations. Every frame ArPan is turned toward the camera.
 */
using DG.Tweening;
using UnityEngine;

namespace ZENNOTIA
{
    public class SNModelManager : MonoBehaviour
    {
        /// <summary>
        /// Set by the first instance whose Awake runs; later instances do not replace it.
        /// </summary>
        public static SNModelManager Instance;
        public GameObject Game_Model;
        public GameObject Game_Shao;
        public GameObject Game_Main;
        public GameObject Game_Pan;

        public Transform Came;//摄像机
        public GameObject ArPan;//罗盘
        public GameObject [] Shao;//磁勺
        public GameObject Game_arShao;//指正的磁勺（uI展示）

        public GameObject Game_Fangxiang;//底部方块
        public Material Mate_01;
        /// <summary>
        /// True only after ShaoStart's animation completes, until ModelInitialize clears it.
        /// </summary>
        public bool IsDonghua = false;
        public void Awake()
        {
            if (Instance== null)
            {
                Instance = this;
            }
        }
        private void Start()
        {
            Mate_01.shader = Shader.Find("AlexDoe/ARShadow");
        }

        /// <summary>
        /// 模型开启所需展示列出
        /// </summary>
        public void ModelStart()
        {
            FangxianIs(false);
        }

        /// <summary>
        /// 模型初始化
        /// </summary>
        public void ModelInitialize()
        {
            ArLuoPan(false);
            // Restores the spoon to zero and the plate to -90 on Y, and moves drag rotation from
            // the plate back to the main model.
            Game_Shao.transform.DOLocalRotate(new Vector3(0f, 0f, 0f),0.2f);
            Game_Pan.transform.DOLocalRotate(new Vector3(0f, -90f, 0f), 0.2f);
            Game_Main.GetComponent<LeanTouchRotateX>().enabled = true;
            Game_Pan.GetComponent<LeanTouchRotateX>().enabled = false;
            Game_Shao.SetActive(true);
            IsDonghua = false;
            FangxianIs(false);
        }
        /// <summary>
        /// 开始展示旋转动画
        /// </summary>
        public void ShaoStart()
        {
            // Drag on the main model is off for the whole chain and is not turned back on at its
            // end.
            Game_Main.GetComponent<LeanTouchRotateX>().enabled = false;
            Game_Main.transform.DOLocalRotate(new Vector3(0f, 0f, 0f), 0.3f).OnComplete(() =>
              {
                  #region
                  Game_Shao.transform.DOLocalRotate(new Vector3(0f, -110f, 0f), 0.2f).OnComplete(() =>
                  {
                      #region
                      // A Yoyo loop of 3 runs from -110 to -90, back to -110 and then to -90,
                      // ending at -90 after 0.9s. The whole chain takes 1.4s before plate drag and
                      // IsDonghua turn on.
                      Game_Shao.transform.DOLocalRotate(new Vector3(0f, -90f, 0f), 0.3f).SetLoops(3,LoopType.Yoyo).OnComplete(()=> {
                          Game_Pan.GetComponent<LeanTouchRotateX>().enabled = true;
                          IsDonghua = true;
                      });
                      #endregion
                  
                  });  
                  #endregion
              });

        }

        /// <summary>
        /// 磁勺摆放游戏
        /// </summary>
        public void Xiaoyouxi()
        {
            Game_Shao.SetActive(false);
        }

        private void Update()
        {
            // LookAt points ArPan's forward axis at the camera each frame, whether or not ArPan is
            // active.
            ArPan.transform.LookAt(Came.position);
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void ShaoInitialize()
        {
            for(int i=0;i<Shao.Length;i++)
            {
                Shao[i]. SetActive(false);
            }
        }
        /// <summary>
        /// 点击触发
        /// </summary>
        public void ShaoDonhuaOnClick()
        {
            // Clicks do nothing before the intro finishes; afterwards the spoon swings to -98,
            // then to -72, then bounces back to -90 over 0.9s in all.
            if (IsDonghua == true)
            {

                
                    Game_Shao.transform.DOLocalRotate(new Vector3(0f, -98f, 0f), 0.2f).OnComplete(() =>
                {
                    #region
                    Game_Shao.transform.DOLocalRotate(new Vector3(0f, -72f, 0f), 0.2f).OnComplete(() =>
                    {
                        #region
                        Game_Shao.transform.DOLocalRotate(new Vector3(0f, -90f, 0f), 0.5f).SetEase(Ease.OutBounce);
                        #endregion

                    });
                    #endregion

                });

               
            }
        }
        /// <summary>
        /// AR罗盘关闭打开
        /// </summary>
        /// <param name="IsAr"></param>
        public void ArLuoPan(bool IsAr)
        {
            // ArPan and Game_arShao are always shown together, and Game_Model always takes the
            // opposite state.
            if (IsAr ==true)
            {
                ArPan.SetActive(true);
                Game_arShao.SetActive(true);
                Game_Model.SetActive(false);
            }
            else
            {
                ArPan.SetActive(false);
                Game_arShao.SetActive(false);
                Game_Model.SetActive(true);
            }
        }

        /// <summary>
        /// 是否开启底部方块
        /// </summary>
        /// <param name="IsFang"></param>
        public void FangxianIs(bool IsFang)
        {
            Game_Fangxiang.SetActive(IsFang);
        }

        /// <summary>
        /// 旋转是否开启
        /// </summary>
        /// <param name="IsPlay"></param>
        public void RotationGame(bool IsPlay)
        {
            if (IsPlay == true)
            {
                Game_Main.GetComponent<LeanTouchRotateX>().enabled = false;
                Game_Pan.GetComponent<LeanTouchRotateX>().enabled = false;
                // DORotate sets world rotation, unlike the local tweens elsewhere. Plate drag is
                // enabled only when the tween ends, so neither object can be dragged in the
                // meantime.
                Game_Pan.transform.DORotate(new Vector3(0f, -90f, 0f), 0.2f).OnComplete(() =>
                {
                    Game_Main.GetComponent<LeanTouchRotateX>().enabled = false;
                    Game_Pan.GetComponent<LeanTouchRotateX>().enabled = true;
                });
                
            }
            else
            {
      
                // Here plate drag stays as it was until the tween ends, and then drag moves to the
                // main model.
                Game_Pan.transform.DORotate(new Vector3(0f, -90f, 0f), 0.2f).OnComplete(() =>
                {
                    Game_Main.GetComponent<LeanTouchRotateX>().enabled = true;
                    Game_Pan.GetComponent<LeanTouchRotateX>().enabled = false;
                });
            }

        }
        /// <summary>
        /// 旋转是否开启
        /// </summary>
        /// <param name="IsPlay"></param>
        public void RtationFalse(bool IsPlay)
        {
            // Sets both objects alike, unlike RotationGame, which enables one at a time.
            Game_Main.GetComponent<LeanTouchRotateX>().enabled = IsPlay;
            Game_Pan.GetComponent<LeanTouchRotateX>().enabled = IsPlay;
        }
    }
}
