/*
 * Holds the two atom models, MainMode and N_Mode, and the steps that move, scale, fade and join
 * them; MainUI calls these steps as pages change. NStart brings N_Mode in and unlocks the page
 * buttons once its move finishes. HeCheng snaps MainMode to the first Pos anchor within reach of a
 * given transform, parents it under N_Mode and plays the combine effects. Each frame, Update
 * checks the AR camera distance on page 2 and toggles the close-up view. Part_lizhi is used at
 * fixed slots 0 to 2, so it needs at least three entries.
 */
using UnityEngine;
using DG.Tweening;
using Lean.Touch;
namespace ZENNOTIA
{
    public class ModeManager : MonoBehaviour
    {
        /// <summary>
        /// This is set by the first Awake only. MainUI, StartManager and Gesture reach this
        /// component through it.
        /// </summary>
        public static ModeManager Instance;
        public yuansu MainMode;
        public yuansu N_Mode;
        public Transform[] Pos;
        public GameObject Game_Atom;
        public HandTopicUI hinUI;
        public Material shadowM;
        public Material lanse;
        public Material BOLI;
        public LeanTouchRotateX Lean_01;
        public GameObject[] game_zhijia;
        public GameObject panzhi;
        public ParticleSystem[] Part_lizhi;
        public Camera MainCamera;
        public Camera ArCamera;
        public GameObject[] Cudianzhi;
        public GameObject YUanzhi;
        public GameObject Liantong;
        public Gesture gesture;
        void Awake()
        {
            DynamicGI.UpdateEnvironment();
            if (Instance == null)
            {
                Instance = this;
            }
            ShaderInit();
        }
        /// <summary>
        /// This only stores the camera when isar is true. ARCameraDistance also requires
        /// StartManager.inArMode before it uses ArCamera.
        /// </summary>
        public void checkAREnable(bool isar, Camera arCamera1)
        {
            if (isar)
            {
                
                ArCamera = arCamera1;
            }
        }
        void ShaderInit()
        {
        }
        /// <summary>
        /// Resets to the first page's layout. MainMode returns to the origin at scale 8 over 1.5
        /// seconds, and N_Mode shrinks to 0.1 and is hidden. The shell is shown and MainMode is
        /// reparented under Game_Atom.
        /// </summary>
        public void ModeStart()
        {
            MainMode.dianzhiDes(true);
            Part_lizhi[2].gameObject.SetActive(false);
            float _x = 0;
            float _y = 0;
            float _z = 0;
            float time = 1.5f;  // 过度时间
            MainMode.transform.DOLocalMove(new Vector3(_x, _y, _z), time);
            MainMode.transform.DOScale(8, time);
            N_Mode.transform.DOLocalMoveX(2f, 0.5f);
            N_Mode.transform.DOScale(0.1f, 0.5f);
            MainMode.game_waike.SetActive(true);
            N_Mode.gameObject.SetActive(false);
            Part_lizhi[0].gameObject.SetActive(true);
            Soslizhi();
            Nparent();
        }
        //元素的出现
        public void NStart()
        {
            MainUI.Instance.playSceneBtn.interactable = false;
            MainUI.Instance.nextBtn.interactable = false;
            MainUI.Instance.preBtn.interactable = false;
            // The buttons locked above stay locked during the 1-second move, and the completion
            // callback reopens them and shows the gesture hint.
            Part_lizhi[1].gameObject.SetActive(false);
            N_Mode.gameObject.SetActive(true);
            float _x = 0.05f;
            float _y = 0.35f;
            float _z = 0f;
            float time = 1f;
            // The arguments are passed as (_y, _x, _z), so the target is (0.35, 0.05, 0).
            N_Mode.transform.DOLocalMove(new Vector3(_y, _x, _z), time).OnComplete(() =>
            {
                Gesture(true); //手势开启
                MainUI.Instance.playSceneBtn.interactable = true;
                MainUI.Instance.nextBtn.interactable = true;
                MainUI.Instance.preBtn.interactable = true;
            });
            N_Mode.transform.DOScale(1, 1.5f);
            N_Mode.SphperDes(true);
            for (int i = 0; i < game_zhijia.Length; i++)
            {
                game_zhijia[i].SetActive(false);
            }
        }
        /// <summary>
        /// Unlike ModeStart, this leaves the scale of MainMode alone. It hides the shell and
        /// N_Mode, and it detaches MainMode from N_Mode by reparenting it under Game_Atom.
        /// </summary>
        public void ModeFade()
        {
            float _x = 0;
            float _y = 0;
            float _z = 0;
            float time = 1.5f;  // 过度时间
            MainMode.transform.DOLocalMove(new Vector3(_x, _y, _z), time);
            MainMode.game_waike.SetActive(false);
            Nparent();  //主元素从N的下面脱离。
            N_Mode.gameObject.SetActive(false);
        }
        /// <summary>
        /// Reparenting makes MainMode move with Game_Atom again after HeCheng placed it under
        /// N_Mode.
        /// </summary>
        public void Nparent()  //便于同时操控
        {
            MainMode.transform.parent = Game_Atom.transform;
        }
        public void TonchFalse() {
            Lean_01.enabled = false;
        }
        public void Soslizhi()
        {
            N_Mode.transform.DOScale(0.1f, 0.5f);
            Part_lizhi[2].gameObject.SetActive(false);
        }
        /// <summary>
        /// Only slot 0 is toggled here. Slot 1 is driven by ARCameraDistance.
        /// </summary>
        public void isCudianzhi(bool isDanzhi)
        {
            Cudianzhi[0].SetActive(isDanzhi);
        }
        public void Yuanzhi_restoration()
        {
            YUanzhi.transform.DOScale(new Vector3(1, 1, 1), 0.5f);
        }
        /// <summary>
        /// Runs every frame from Update. On page 2, within 0.45 units of the parent of N_Mode, the
        /// close-up object in slot 1 replaces MainMode and the page buttons lock. Otherwise they
        /// are set back on each frame.
        /// </summary>
        public void ARCameraDistance()
        {   
            if (StartManager.inArMode)
            {
                if (ArCamera)
                {
                    if (ArCamera)
                    {
                        if (ArCamera.gameObject.activeSelf && gesture.IndexPage ==2 )
                        {
                            if (Vector3.Distance(ArCamera.transform.position, N_Mode.transform.parent.position) <= 0.45f)
                            {
                                Cudianzhi[1].SetActive(true);
                                Instance.MainMode.gameObject.SetActive(false);
                                MainUI.Instance.nextBtn.interactable = false;
                                MainUI.Instance.preBtn.interactable = false;
                            }
                            else
                            {
                                Cudianzhi[1].SetActive(false);
                                Instance.MainMode.gameObject.SetActive(true);
                                MainUI.Instance.nextBtn.interactable = true;
                                MainUI.Instance.preBtn.interactable = true;
                            }
                        }
                    }
                }
            }
        }
      
        /// <summary>
        /// The first anchor closer than 0.2 units wins. game_zhijia is indexed with the same i, so
        /// it must be at least as long as Pos. Rotation on both models is switched off before the
        /// search and back on in the final callback.
        /// </summary>
        public void HeCheng(Transform trans)
        {
            MainMode.GetComponent<LeanTouchRotateX>().enabled = false;
            N_Mode.GetComponent<LeanTouchRotateX>().enabled = false;
            for (int i = 0; i < Pos.Length; i++)
            {
                if (Vector3.Distance(trans.position, Pos[i].position) < 0.2f)
                {
                       game_zhijia[i].SetActive(true);
                     N_Mode.SphperDes(false);
                    // MainMode is parented to N_Mode before the move, so the later N_Mode tween
                    // carries both models together.
                    MainMode.transform.SetParent(N_Mode.transform);
                    MainMode.MoveTo(Pos[i].position, 0.15f, () =>
                    {
                        Part_lizhi[2].gameObject.SetActive(true);
                        Part_lizhi[0].gameObject.SetActive(false);
                        Part_lizhi[1].gameObject.SetActive(true);
                        MainMode.dianzhiDes(false);
                        MainUI.Instance.ShowTag(1);
                        N_Mode.transform.DOLocalMove(new Vector3(-0.032f, 0.17f, 0f), 1f).OnComplete(() => {
                            MainMode.GetComponent<LeanTouchRotateX>().enabled = true;
                            N_Mode.GetComponent<LeanTouchRotateX>().enabled = true;
                            Lean_01.enabled = true;
                            MainMode.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.3f);
                            N_Mode.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.3f);
                        });
                    }
                   );
                     // Returning stops a second nearby anchor from starting another snap.
                     return;
                }
            }
                
        }
        /// <summary>
        /// Passing true shows the hand hint UI, and passing false hides it.
        /// </summary>
        public void Gesture(bool _isOff)
        {
            if (_isOff)
            {
                hinUI.Show();
            }
            else
            {
                hinUI.Hide();
            }
        }
        void Update()
        {   
            ARCameraDistance();
        }
        /// <summary>
        /// Runs the same steps as the completion callback in NStart.
        /// </summary>
        void OnNAppeared()
        {
            Gesture(true);
            MainUI.Instance.playSceneBtn.interactable = true;
            MainUI.Instance.nextBtn.interactable = true;
            MainUI.Instance.preBtn.interactable = true;
        }
        /// <summary>
        /// Runs the same steps as the snap callback in HeCheng, with OnCombineFinished as the final
        /// stage.
        /// </summary>
        void OnCombined()
        {
            Part_lizhi[2].gameObject.SetActive(true);
            Part_lizhi[0].gameObject.SetActive(false);
            Part_lizhi[1].gameObject.SetActive(true);
            MainMode.dianzhiDes(false);
            MainUI.Instance.ShowTag(1);
            N_Mode.transform.DOLocalMove(new Vector3(-0.032f, 0.17f, 0f), 1f).OnComplete(OnCombineFinished);
        }
        void OnCombineFinished()
        {
            MainMode.GetComponent<LeanTouchRotateX>().enabled = true;
            N_Mode.GetComponent<LeanTouchRotateX>().enabled = true;
            Lean_01.enabled = true;
            MainMode.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.3f);
            N_Mode.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.3f);
        }
    }
}
