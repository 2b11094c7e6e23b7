/*
 * Drives the scene objects with DOTween tweens and activation toggles, and is reached through the
 * static Instance set by the first object to wake. Start swaps the shader of the first two Mate_01
 * materials and hides Tags. Most methods act on fixed array slots, so Game_Pan, Game_Model,
 * Game_Tong and Game_MianPian must be filled up to the indexes used. PiaoDonghua and its PiaoStop
 * coroutine also reach into MainUI, disabling backBtn for the length of the sequence and
 * re-enabling it at the end.
 */
using System.Collections;
using DG.Tweening;
using Lean.Touch;
using UnityEngine;
using UnityEngine.UI;

namespace ZENNOTIA
{
    public class SMModelManager : MonoBehaviour
    {
        public static SMModelManager Instance;

        public GameObject[] Game_Model; //模型，0:3D模型，1:平装模型
        public GameObject[] Game_Pan; //盘片 
        public GameObject Game_Main; //主体
        public GameObject[] Game_Tong; //海水桶
        public GameObject Game_Dun; //顿钉
        public GameObject Game_Piao; //飘
        public ParticleSystem Lizhi;
        public GameObject Game_Pian;
        public GameObject[] Game_MianPian; //封面盘片

        public SMMainUI MainUI;

        public EngineTagsManager Tags;
        public Material[] Mate_01;
        
        
        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
        }

        // Use this for initialization 
        private void Start()
        {
            // Both elements get the same shader, so Mate_01 needs at least two entries.
            Mate_01[0].shader = Shader.Find("MyShader/Lucency");
            Mate_01[1].shader = Shader.Find("MyShader/Lucency");
            Tags.HideTags();
        }


        /// <param name="IsPlay">ispaly为true盘架上升</param>        
        public void PanUp(bool IsPlay)
        {
            if (IsPlay)
            {
                // Only the first two plates move, up to y 0.1 over 0.2 s.
                Game_Pan[0].transform.DOLocalMove(new Vector3(0, 0.1f, 0), 0.2f);
                Game_Pan[1].transform.DOLocalMove(new Vector3(0, 0.1f, 0), 0.2f);
            }
            else
            {
                Game_Pan[0].transform.DOLocalMove(new Vector3(0, 0.075f, 0), 0.1f);
                Game_Pan[1].transform.DOLocalMove(new Vector3(0, 0.075f, 0), 0.1f);
                // Lowering is faster (0.1 s to y 0.075) and also zeroes the rotation of every
                // plate, not just the first two.
                for (int i = 0; i < Game_Pan.Length; i++)
                {
                    Game_Pan[i].transform.DOLocalRotate(Vector3.zero, 0.1f);
                }
            }
        }

        /// <param name="IsPlay">ispaly为true盘架旋转</param>
        public void Xiaoyouxi(bool IsPlay)
        {
            // The rotation to 120° on y runs whatever IsPlay is; only the Game_Tong visibility
            // follows the flag.
            Game_Main.transform.DOLocalRotate(new Vector3(0, 120, 0), 0.1f);
            for (int i = 0; i < Game_Tong.Length; i++)
            {
                Game_Tong[i].SetActive(IsPlay);
            }
        }

        /// <param name="IsPlay">ispaly为true顿钉</param>
        public void DunAppear(bool IsPlay)
        {
            Game_Dun.SetActive(IsPlay);
            // Game_Model[0] is straightened on every call, whether Game_Dun is shown or hidden.
            Game_Model[0].transform.DOLocalRotate(new Vector3(0, 0, 0), 0.1f);
        }

        public void Pingzhuang()
        {
            Game_Model[0].SetActive(false);
            Game_Model[1].SetActive(true);
        }

        private IEnumerator PiaoStop()
        {
            // The 2 s wait matches the 2 s shrink started just before, so everything is restored
            // when the Game_Pian tween ends.
            yield return new WaitForSeconds(2);
            MainUI.backBtn.interactable = true;
            Lizhi.Stop();
            Game_Piao.SetActive(false);
            Game_Piao.transform.DOLocalMove(new Vector3(-0.001f, 0.03f, 0.05f),
                0.1f);
            Game_Piao.transform.DOLocalRotate(Vector3.zero, 0.1f);
            MainUI.Showhidden(true);
            Game_Pian.transform.DOScale(new Vector3(1, 1, 1), 0.1f);
            Game_Pian.transform.DOLocalMove(new Vector3(0, 0.0359f, -0.0001f), 0.1f);
        }

        /// <summary>
        /// 飘动画开始按钮opera
        /// </summary>
        public void PiaoDonghua()
        {
            MainUI.backBtn.interactable = false;
            Game_Piao.SetActive(true);
            Lizhi.Stop();
            // Chained steps: move into place (0.2 s), tilt to -60° on z (2 s), then play the
            // particles and shrink Game_Pian while PiaoStop waits 2 s, about 4.2 s in total.
            Game_Piao.transform.DOLocalMove(new Vector3(-0.012f, 0.03f, 0.018f), 0.2f).OnComplete(() =>
            {
                Game_Piao.transform.DOLocalRotate(new Vector3(0, 0,
                    -60f), 2f).OnComplete(() =>
                {
                    Lizhi.Play();
                    Game_Pian.transform.DOScale(Vector3.zero, 2f);
                    Game_Pian.transform.DOLocalMove(new Vector3(0, 0.015f, -0.0001f), 2f);
                    StartCoroutine(PiaoStop());
                });
            });
        }

        public void MianPian(int Index, bool IsPlay)
        {
            // Index 2 toggles two covers, 4 toggles Game_Tong[1], and 5 toggles every cover plus
            // Game_Tong[1]; any other index does nothing.
            switch (Index)
            {
                case 1:
                    Game_MianPian[0].SetActive(IsPlay);
                    break;
                case 2:
                    Game_MianPian[1].SetActive(IsPlay);
                    Game_MianPian[3].SetActive(IsPlay);
                    break;
                case 3:
                    Game_MianPian[2].SetActive(IsPlay);
                    break;
                case 4:
                    Game_Tong[1].SetActive(IsPlay);
                    break;
                case 5:
                    for (int i = 0; i < Game_MianPian.Length; i++)
                    {
                        Game_MianPian[i].SetActive(IsPlay);
                    }

                    Game_Tong[1].SetActive(IsPlay);
                    break;
            }
        }

        /// <param name="IsPlay">模型是否可以旋转停止</param>        
        public void MainRotayion(bool IsPlay)
        {
            // The component is looked up on each call, so Game_Main must carry LeanTouchRotateX.
            Game_Main.GetComponent<LeanTouchRotateX>().enabled = IsPlay;
        }
    }
}
