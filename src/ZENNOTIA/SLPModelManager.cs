/*
 * Runs the SLP model's scene state: it switches variant objects, resets transforms with short
 * DOTween moves and drives a click-driven making sequence. Progress is tracked in Index and the
 * flags IsPlay, IsWan and IsFalse. Click handlers start clips and set those fields, and Update
 * polls Anim_Model each frame. When a clip has stopped, Update advances the SLPMainUI prompt and
 * image and shows the next clickable part. SLPMainUI reaches this class through Instance, and this
 * class calls back through slpMainUI.
 */
using UnityEngine;
using DG.Tweening;

namespace ZENNOTIA
{
    public class SLPModelManager : MonoBehaviour
    {
        /// <summary>
        /// Set by the first instance to run Awake; later instances leave it unchanged.
        /// </summary>
        public static SLPModelManager Instance;

        public SLPMainUI slpMainUI;


        private SLPType SLPType;

        public GameObject[] LupPan;

        public Animation Anim_Model;

        public GameObject Z, DXC, AB;
        public GameObject[] Wan;
        public GameObject CZ_Model;
        public GameObject[] DXC_Zhi;

        public GameObject Ima_Shou;

        public FollowWorldObj1 followWorldObj;

        public GameObject MainModel;
        public GameObject[] Rotation_Model;

        /// <summary>
        /// Count of clicks on the making model since the last reset. Update maps 1 to 5 to step
        /// images, and 6 starts the 等待 clip.
        /// </summary>
        private int Index = 0;
        /// <summary>
        /// IsPlay waits for the 等待 clip and IsWan waits for the DXC clip. IsFalse keeps the hand
        /// icon hidden once WanOnClick has run.
        /// </summary>
        private bool IsPlay = false, IsWan = false, IsFalse = false;

        private void Awake()
        {
            if (Instance==null)
            {
                Instance = this;
            }
        }

        /// <summary>
        /// Use this for initialization
        /// </summary>
        private void Start()
        {
            // Starts the hand-icon pulse after one second and repeats it every second;
            // ModelInitialize does not cancel it.
            InvokeRepeating("Shou", 1, 1);
        }

        /// <summary>
        /// 模块开启
        /// </summary>
        public void ModelStart()
        {
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void ModelInitialize()
        {
            // Clears the click count and wait flags so Update stops polling. IsFalse is not
            // cleared here and is reset only by ModelLeixing(制作方法).
            Index = 0;
            IsWan = false;
            IsPlay = false;
            DXC.SetActive(false);
            AB.SetActive(true);
            Z.SetActive(true);
            // Hides each Wan object and moves it back to its start offset over 0.1 seconds.
            for (int i = 0; i < Wan.Length; i++)
            {
                Wan[i].SetActive(false);
                Wan[i].transform.DOLocalMove(new Vector3(0,0,-0.2f), 0.1f);
            }
            CZ_Model.SetActive(false);
            AB.transform.DOLocalMove(new Vector3(0, 0, 0), 0.1f);
            DXC.transform.DOLocalMove(new Vector3(-0,0.06f,-0.13f), 0.1f);
            Z.transform.DOLocalMove(new Vector3(0, 0, -0.13f), 0.1f);
            //指针
            DXC_Zhi[0].transform.DOLocalMove(new Vector3(-0.01f,-0.06f,0), 0.1f);
            DXC_Zhi[1].transform.DOLocalMove(new Vector3(0,-0.06f,0), 0.1f);
            DXC_Zhi[2].transform.DOLocalMove(new Vector3(0.01f,-0.06f,0), 0.1f);
            // Re-enables the colliders that DXCOnClick, WanOnClick and the sixth ZZFF_ModelOnClick
            // turn off, so each part can be clicked again.
            Z.GetComponent<BoxCollider>().enabled = true;
            DXC.GetComponent<BoxCollider>().enabled = true;
            Wan[1].GetComponent<BoxCollider>().enabled = true;
            // Gives touch rotation back to MainModel and takes it from the parts, the reverse of
            // Leixing.
            MainModel.GetComponent<LeanTouchRotateX>().enabled = true;
            for (int i = 0; i < Rotation_Model.Length; i++)
            {
                Rotation_Model[i].GetComponent<LeanTouchRotateX>().enabled = false;
            }
            MainModel.transform.DORotate(new Vector3(0, 0, 0), 0.3f);
        }


        /// <summary>
        /// 根据类型做不同操作
        /// </summary>
        public void Leixing()
        {
            // Turns the main model to 60 degrees about Y over 0.3 seconds and hands touch rotation
            // from MainModel to each Rotation_Model entry.
            MainModel.transform.DORotate(new Vector3(0, 60, 0), 0.3f);
            MainModel.GetComponent<LeanTouchRotateX>().enabled = false;
            for (int i = 0; i < Rotation_Model.Length; i++)
            {
                Rotation_Model[i].GetComponent<LeanTouchRotateX>().enabled = true;
            }
        }

        public void ModelLeixing(SLPType type)
        {
            // Variants 1 to 3 each show exactly one LupPan entry, so LupPan needs three. 制作方法
            // starts the making sequence: it shows CZ_Model, prompt 1 and the hand icon, and
            // clears IsFalse.
            switch (type)
            {
                case SLPType.类型1:
                    this.LupPan[0].SetActive(true);
                    this.LupPan[1].SetActive(false);
                    this.LupPan[2].SetActive(false);
                    break;
                case SLPType.类型2:
                    this.LupPan[0].SetActive(false);
                    this.LupPan[2].SetActive(false);
                    this.LupPan[1].SetActive(true);
                    break;
                case SLPType.类型3:
                    this.LupPan[0].SetActive(false);
                    this.LupPan[1].SetActive(false);
                    this.LupPan[2].SetActive(true);
                    break;

                case SLPType.制作方法:
                    MainModel.transform.DORotate(new Vector3(0, 0, 0), 0.3f);
                    LupPan[0].SetActive(false);
                    this.CZ_Model.SetActive(true);
                    slpMainUI.Text_TishiMethod(1);
                    Ima_Shou.SetActive(true);
                    followWorldObj.Index = 0;
                    IsFalse = false;
                    break;

            }
        }



        public void ZZFF_ModelOnClick()
        {

            // Each click advances Index and clears IsWan. Clicks 1 to 5 replay 磨针, and Update
            // shows the matching step image once the clip stops.
            Index++;
            IsWan = false;
            switch (Index)
            {
                case 1:
                    Ima_Shou.SetActive(false);
                    break;
            }
            // On click 6 the window closes, Z stops taking clicks, and 等待 plays with IsPlay set so
            // Update can advance to step 2. The UIinterface object is asked to run playAniClip
            // with 1, and DontRequireReceiver avoids an error if nothing handles it. Clicks beyond
            // 6 play 磨针 again.
            if (Index == 6)
            {
                slpMainUI.Imag_CZ(6);
                Z.GetComponent<BoxCollider>().enabled = false;
                Anim_Model.Play("等待");
                IsPlay = true;
                //加载
                GameObject.Find("UIinterface").SendMessage("playAniClip", 1, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                Anim_Model.Play("磨针");
            }
        }
        public void DXCOnClick()
        {
            // Plays DXC and sets IsWan so that Update shows prompt 3 and the Wan objects once it
            // stops. The collider is disabled so this click cannot repeat.
            Anim_Model.Play("DXC");
            Ima_Shou.SetActive(false);
            DXC.GetComponent<BoxCollider>().enabled = false;
            IsWan = true;
        }
        public void WanOnClick()
        {
            // IsFalse makes Update hide the hand icon every frame from now on. Touch rotation
            // moves to the Rotation_Model parts before 碗 plays.
            IsFalse = true;
            Wan[1].GetComponent<BoxCollider>().enabled = false;
            MainModel.GetComponent<LeanTouchRotateX>().enabled = false;
            for (int i = 0; i < Rotation_Model.Length; i++)
            {
                Rotation_Model[i].GetComponent<LeanTouchRotateX>().enabled = true;
            }
            Anim_Model.Play("碗");
        }

        public void Shou()
        {
            // Scales to 1.5 over 0.5 seconds, then back to 1 over 0.5 seconds, so one pulse fills
            // the one-second repeat interval.
            Ima_Shou.transform.DOScale(new Vector3(1.5f, 1.5f, 1.5f), 0.5f).OnComplete(() =>
            {
                Ima_Shou.transform.DOScale(new Vector3(1, 1, 1), 0.5f);
            });
        }

        private void Update()
        {
            // While Index is 1 to 5, the step image is set on every frame that 磨针 is not playing,
            // not just once.
            switch (Index)
            {
                case 1:
                    if (!Anim_Model.IsPlaying("磨针"))
                    {
                        slpMainUI.Imag_CZ(1);
                    }
                    break;
                case 2:
                    if (!Anim_Model.IsPlaying("磨针"))
                    {
                        slpMainUI.Imag_CZ(2);
                    }
                    break;
                case 3:
                    if (!Anim_Model.IsPlaying("磨针"))
                    {
                        slpMainUI.Imag_CZ(3);
                    }
                    break;
                case 4:
                    if (!Anim_Model.IsPlaying("磨针"))
                    {
                        slpMainUI.Imag_CZ(4);
                    }
                    break;
                case 5:
                    if (!Anim_Model.IsPlaying("磨针"))
                    {
                        slpMainUI.Imag_CZ(5);
                    }
                    break;

            }
            if (IsPlay)
            {
                // Once 等待 stops, shows DXC in place of AB, sets followWorldObj to entry 1 and
                // shows prompt 2. IsPlay is cleared so this runs once.
                if (!Anim_Model.IsPlaying("等待"))
                {
                    followWorldObj.Index = 1;

                    Ima_Shou.SetActive(true);
                    AB.SetActive(false);
                    DXC.SetActive(true);
                    IsPlay = false;
                    slpMainUI.Text_TishiMethod(2);
                }
            }

            // IsWan is not cleared here, so this repeats every frame after DXC stops until the
            // next ZZFF_ModelOnClick or ModelInitialize.
            if (IsWan)
            {
                if (!Anim_Model.IsPlaying("DXC"))
                {
                    slpMainUI.Text_TishiMethod(3);
                    followWorldObj.Index = 2;
                    Ima_Shou.SetActive(true);
                    this.Wan[0].SetActive(true);
                    this.Wan[1].SetActive(true);
                }
            }
            // Checked last, so it overrides the SetActive(true) calls above in the same frame.
            if (IsFalse)
            {
                Ima_Shou.SetActive(false);
            }
        }
    }
}
