/*
 * Drives a model's Animation, its water objects, and the materials on them for an app whose UI is
 * LGSCMainUIManager. Start assigns shaders by name to five shared materials. ModelInitialize sets
 * wave values on Game_Water[0]'s material instance, fills Mate_Water1 from Game_Water[2], and then
 * calls ModelWaterStart, so that order is needed. Each Yunzuo_Water call raises counters that
 * choose a clip speed and swap Game_Tu's material. Update then slows the clip until it stops, and
 * after 0.5 s a coroutine toggles the UI buttons.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace ZENNOTIA {
    public class LGSCModeManager : MonoBehaviour {
        /// <summary>
        /// Set in Awake by the first instance only; later instances leave it unchanged.
        /// </summary>
        public static LGSCModeManager Instance;
        public Animation Anim_Model;
        public GameObject[] Game_Water;
        public Material Mate_Water;
        public Material Mate_Water1;
        /// <summary>
        /// Needs at least five elements, because Start indexes 0 to 4.
        /// </summary>
        public Material[] Mate_Model1;
        public GameObject[] Game_Zuzhuang;
        public Animation Anim_Zuzhuang;
        public GameObject MainCamera;
        public Material[] Mate_Tu;
        public GameObject Game_Tu;

        /// <summary>
        /// Counts Yunzuo_Water calls since the clip last stopped, and picks the speed tier. Update
        /// resets it to 0 once the speed decays to zero, and Initialize(1) also resets it.
        /// </summary>
        public int Int_Zuo = 0;
        /// <summary>
        /// Counts every Yunzuo_Water call and is reset only by Initialize(1). At 2, 4, 6 and 8 it
        /// swaps Game_Tu to Mate_Tu[1] to [4], so Mate_Tu needs five elements. Past 8 it causes no
        /// further swap.
        /// </summary>
        public int Int_Shui = 0;

        private string aniName = "";
        private float aniSpeed = 0;

        /// <summary>
        /// Set by the first Yunzuo_Water call and cleared only by Initialize(1). While it is true,
        /// Update runs the slowdown every frame.
        /// </summary>
        private bool IsAnim = false;


        void Awake() {
            if (Instance == null) Instance = this;
        }

        // Use this for initialization
        void Start() {
            // These change the shared material assets, so every renderer using them is affected.
            Mate_Model1[0].shader = Shader.Find("ChuckLee/ARShadow");
            Mate_Model1[1].shader = Shader.Find("AUXShader/River");
            Mate_Model1[2].shader = Shader.Find("AUXShader/River");
            Mate_Model1[3].shader = Shader.Find("MyShader/Lucency");
            Mate_Model1[4].shader = Shader.Find("MyShader/Lucency");
        }

        // Update is called once per frame
        void Update() {
            if (IsAnim) {
                if (aniSpeed > 0) {
                    // Linear decay of 0.4 per second. A start speed of 1 stops after 2.5 s, 1.5
                    // after 3.75 s, and 2 after 5 s.
                    aniSpeed -= 0.4f * Time.deltaTime;

                    if (!string.IsNullOrEmpty(aniName)) {
                        Anim_Model[aniName].speed = aniSpeed;
                        Game_Water[2].SetActive(true);
                    }
                }
                else {
                    // Clamps to exactly 0 so that the check below fires on the same frame the clip
                    // is stopped.
                    aniSpeed = 0;
                    Anim_Model[aniName].speed = 0;
                    Anim_Model.Stop(aniName);
                }
                
                // Also runs on every later frame while IsAnim stays true, which keeps Int_Zuo at 0
                // and Game_Water[2] hidden until the next call.
                if (aniSpeed == 0) {
                    Int_Zuo = 0;
                    Game_Water[2].SetActive(false);
                }
            }
        }
        public void ModelInitialize() {
            // Renderer.material returns a per-renderer instance, so these edits affect only these
            // two objects and not the shared asset.
            Mate_Water = Game_Water[0].GetComponent<MeshRenderer>().material;
            Mate_Water1 = Game_Water[2].GetComponent<MeshRenderer>().material;
            // Property names must match the water shader. Setting a name the shader lacks has no
            // effect.
            Mate_Water.SetVector("_FlowSpeed", new Vector4(4, 4, 4, 30));
            Mate_Water.SetVector("_GAmplitude", new Vector4(0.03f, 0.03f, 0.03f, 0.03f));
            Mate_Water.SetFloat("_Distortion1", 0.25f);
            Mate_Water.SetFloat("_Distortion2", 0.01f);
            Mate_Water.SetVector("_GFrequency", new Vector4(4, 5, 6, 10));
            Mate_Water.SetVector("_GSteepness", new Vector4(0, 0.05f, -0.05f, 0.06f));
            Mate_Water.SetVector("_GSpeed", new Vector4(-3, -1, -1, -2));
            Mate_Water.SetVector("_GDirectionAB", new Vector4(0.5f, 1f, -1, 1));
            Mate_Water.SetVector("_GDirectionCD", new Vector4(0.1f, 2f, 0, 3));
            Anim_Model["运行动画"].speed = 1;
            Anim_Model.Play("运行动画");
            // Snaps the water back to local y 0 over 0.02 s.
            Game_Water[0].transform.DOLocalMoveY(0,0.02f);
            Game_Water[2].SetActive(true);
            ModelWaterStart();
        }
        public void ModelWaterStart() {
            Mate_Water1.SetVector("_FlowSpeed", new Vector4(8, 8, 8, 30));
            // Zeroing amplitude, frequency, steepness, speed and direction leaves Game_Water[2]
            // with only flow and distortion.
            Mate_Water1.SetVector("_GAmplitude", new Vector4(0, 0, 0, 0));
            Mate_Water1.SetFloat("_Distortion1", 0.2f);
            Mate_Water1.SetFloat("_Distortion2", 0.3f);
            Mate_Water1.SetVector("_GFrequency", new Vector4(0, 0, 0, 0));
            Mate_Water1.SetVector("_GSteepness", new Vector4(0, 0, 0, 0));
            Mate_Water1.SetVector("_GSpeed", new Vector4(0, 0, 0, 0));
            Mate_Water1.SetVector("_GDirectionAB", new Vector4(0f, 0f, 0, 0));
            Mate_Water1.SetVector("_GDirectionCD", new Vector4(0, 0, 0, 0));
        }
        /// <summary>
        /// True hides all water objects and stops every clip on Anim_Model. False shows them and
        /// plays the default clip.
        /// </summary>
        public void Jiegou(bool isPlay) {
            if (isPlay) {
                for (int i = 0; i < Game_Water.Length; i++) {
                    Game_Water[i].SetActive(false);
                    Anim_Model.Stop();
                }
            }
            else {
                for (int i = 0; i < Game_Water.Length; i++) {
                    Game_Water[i].SetActive(true);
                    Anim_Model.Play();
                }
            }
        }
        IEnumerator AutoRecycle() {
            yield return new WaitForSeconds(0.5f);
            LGSCMainUIManager.Instance.Showhidden(true);
        }
        IEnumerator AutoRecycle1() {
            yield return new WaitForSeconds(0.5f);
            LGSCMainUIManager.Instance.Showhidden(false);
        }
        /// <summary>
        /// Stops only "运行动画" and hides Game_Water[2]. Other clips on Anim_Model keep running.
        /// </summary>
        public void Yunzuo() {
            Anim_Model.Stop("运行动画");
            Game_Water[2].SetActive(false);
        }
        /// <summary>
        /// The speed tier follows Int_Zuo. Calls 1 to 4 play at speed 1, 5 to 8 at 1.5, and 9 or
        /// more at 2. Calls made before Update has stopped the clip keep climbing, so a fifth quick
        /// call gives 1.5. An _index of 0 enables the UI's Showhidden(true) after 0.5 s, 1 calls
        /// Showhidden(false), and any other value leaves the UI alone.
        /// </summary>
        public void Yunzuo_Water(string _AniName,int _index) {
            IsAnim = true;
            Int_Zuo++;
            Int_Shui++;
            if (Int_Shui == 2) {
                Game_Tu.GetComponent<MeshRenderer>().material = Mate_Tu[1];
            }
            if (Int_Shui == 4) {
                Game_Tu.GetComponent<MeshRenderer>().material = Mate_Tu[2];
            }
            if (Int_Shui == 6) {
                Game_Tu.GetComponent<MeshRenderer>().material = Mate_Tu[3];
            }
            if (Int_Shui == 8) {
                Game_Tu.GetComponent<MeshRenderer>().material = Mate_Tu[4];
            }

            if (Int_Zuo <= 4) {
                PlayAni(_AniName,1);
            }
            else if(Int_Zuo<=8&&Int_Zuo>4) {
                PlayAni(_AniName,1.5f);
            }
            else if(Int_Zuo>8) {
                PlayAni(_AniName, 2);
            }
            if(_index==0) {
                StartCoroutine(AutoRecycle());
            }
            if (_index == 1) {
                StartCoroutine(AutoRecycle1());
            }
        }
        /// <summary>
        /// Stores the name and speed so that Update can decay them. aniSpeed is the value that is
        /// then lowered each frame.
        /// </summary>
        public void PlayAni(string _name,float _speed) {
            aniSpeed = _speed;
            aniName = _name;
            Anim_Model.Play(aniName);
            Anim_Model[aniName].speed = aniSpeed;
        }
        /// <summary>
        /// Moves and tilts the camera over 0.5 s, swaps which Game_Zuzhuang object is shown, plays
        /// Anim_Zuzhuang's default clip and hides all water. Initialize(2) undoes this.
        /// </summary>
        public void Zuzhuang() {
            MainCamera.transform.DOLocalMove(new Vector3(-0.004f, 1.02f, -1.7f),0.5f);
            MainCamera.transform.DOLocalRotate(new Vector3(25f, 0, 0),0.5f);
            Game_Zuzhuang[0].SetActive(true);
            Game_Zuzhuang[1].SetActive(false);
            Anim_Zuzhuang.Play();
            for (int i = 0; i < Game_Water.Length; i++) {
                Game_Water[i].SetActive(false);
            }
        }
        /// <summary>
        /// Index 1 resets the counters and Game_Tu's material and stops the Update slowdown. Index
        /// 2 restores the camera and objects. Any other value does nothing.
        /// </summary>
        public void Initialize(int Index) {
            if (Index == 1) {
                IsAnim = false;
                Game_Water[2].SetActive(true);
                Int_Zuo = 0;
                Int_Shui = 0;
                Game_Tu.GetComponent<MeshRenderer>().material = Mate_Tu[0];
                LGSCMainUIManager.Instance.Showhidden(false);
            }
            if (Index == 2) {
                Game_Zuzhuang[0].SetActive(false);
                Game_Zuzhuang[1].SetActive(true);
                MainCamera.transform.DOLocalMove(new Vector3(-0.004f, 1.75f, -2.73f),0.5f);
                MainCamera.transform.DOLocalRotate(new Vector3(28.31f, 0, 0),0.5f);
                for (int i = 0; i < Game_Water.Length; i++) {
                    Game_Water[i].SetActive(true);
                }
            }
        }
        /// <summary>
        /// Both Gesture and LeanTouchRotateX must be on Game_Zuzhuang[1], or GetComponent returns
        /// null.
        /// </summary>
        public void GameRotation(bool isPlay) {
            Game_Zuzhuang[1].GetComponent<Gesture>().enabled = isPlay;
            Game_Zuzhuang[1].GetComponent<LeanTouchRotateX>().enabled = isPlay;
        }
    }
}
