/*
 * Controls two element models with DOTween tweens and passes UI state back to MainUI. ModeManager
 * is a first-wins singleton that raises and scales MainMode, slides N_Mode out from under
 * Game_Atom and, once N_Mode is dropped within 0.5 units of Pos, reparents it to Pos, plays an
 * effect and re-enables rotation. StartManager starts the scene: in AR it adds a PhysicsRaycaster
 * that ignores the UI layer to the camera, and otherwise it goes straight to onfound. The
 * istracked flag lets onfound show MainUI and call ModeStart only once.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

namespace C
{
        public class ModeManager : MonoBehaviour
        {
            /// <summary>
            /// Set by the first ModeManager to wake; a later instance leaves it unchanged, so
            /// MainUI and StartManager reach only the first one.
            /// </summary>
            public static ModeManager Instance;
            public yuansu MainMode;
            public yuansu N_Mode;
            public Transform Pos;
            public GameObject Game_Atom;
            public GameObject[] game_texiao;
            public Material shadowM;
            public Material lanse;
            public UnityEngine.UI.Image game_shou;
            public LeanTouchRotateX Lean_01;
            public GameObject panzhi;
            public ZENNOTIA.HandTopicUI hinUI;
            public GameObject Apple_shiyan;

            void Awake()
            {
                if (Instance == null)
                {
                    Instance = this;
                }
                ShaderInit();
            }

            private void ShaderInit()
            {
                // Reassigns the shared shadow material's shader by name at startup; Shader.Find
                // returns null if that shader is not included in the build.
                shadowM.shader = Shader.Find("CustomShaders/ARShadow");
            }


            //启动运动
            public void ModeStart()
            {
                // Tweens MainMode to local y 0 and scale 15 over 1.5 s, fades its shell back in,
                // hides N_Mode, and then returns N_Mode to Game_Atom at the local origin.
                float _y = 0;
                float _seconds = 1.5f;
                MainMode.transform.DOLocalMoveY(_y, _seconds);
                MainMode.transform.DOScale(15, _seconds);
                MainMode.Fade(false, 0.1f);
                N_Mode.gameObject.SetActive(false);

                MainMode.Fade(false, 0.1f);

                // Reparenting before NDowen makes the move to (0,0,0) relative to Game_Atom rather
                // than Pos.
                Nparent();
                NDowen();
            }

            //启动氮
            public void NStart()
            {
                // The buttons stay disabled until the 0.6 s slide to local (0.35, 0, 0) completes,
                // so a page change cannot start during it; the callback then shows the hand hint
                // and re-enables them.
                N_Mode.gameObject.SetActive(true);
                MainUI.Instance.playSceneBtn.interactable = false;
                MainUI.Instance.nextBtn.interactable = false;
                MainUI.Instance.preBtn.interactable = false;
                float _y = 0;
                float x = 0.35f;
                float _seconds1 = 0.6f;
                N_Mode.transform.DOLocalMove(new Vector3(x, _y, 0), _seconds1).OnComplete(() => {
                    Gestrue(true);
                    MainUI.Instance.playSceneBtn.interactable = true;
                    MainUI.Instance.nextBtn.interactable = true;
                    MainUI.Instance.preBtn.interactable = true;
                    });

                // Turns on N_Mode's collider and shows the dianzhi objects of both models; HeCheng
                // turns the collider off again on a successful drop.
                N_Mode.SphperDes(true);
                N_Mode.dianzhiDes(true);
                MainMode.dianzhiDes(true);
                
            }
            public void NDowen()
            {
                // Slides N_Mode back to the local origin of its current parent in 0.5 s and hides
                // the first effect object, which SetOElementPos turns on.
                N_Mode.transform.DOLocalMove(new Vector3(0, 0, 0), 0.5f);
                game_texiao[0].SetActive(false);
            }

            //渐变
            public void ModeFade()
            {
                // Returns N_Mode to Game_Atom, hides it, and fades MainMode's shell out over 0.5
                // s, which also shows its inner objects.
                Nparent();
                N_Mode.gameObject.SetActive(false);
                MainMode.Fade(true, 0.5f);
            }
            public void Nparent()
            {
                N_Mode.transform.parent = Game_Atom.transform;
            }
            public void TonchFalse()
            {
                Lean_01.enabled = false;
            }



            public void Panzhi()
            {
                panzhi.transform.DOLocalRotate(new Vector3(0, 90, 0), 1f);
            }
            public void Atom_restoration()
            {
                Game_Atom.transform.DOScale(new Vector3(1, 1, 1), 0.5f);
            }
            public void HeCheng(Transform trans)
            {
                game_shou.gameObject.SetActive(false);
                // The hand hint is hidden on every call. Only a drop whose world position is
                // within 0.5 units of Pos, such as 0.3 away, disables N_Mode's collider and starts
                // the snap; a drop 0.6 away does nothing more.
                if (Vector3.Distance(trans.position, Pos.position) < 0.5f)
                {
                    N_Mode.SphperDes(false);
                    SetOElementPos();

                }
            }

            public void Gestrue(bool _isOff)
            {
                if (_isOff)
                    hinUI.Show();
                else
                    hinUI.Hide(null);
            }

            public void SetOElementPos()
            {
                float _x = 0;
                // N_Mode approaches from the side it is on. If it is right of or above Pos in
                // world space, it first goes to local x 0.4 under Pos, otherwise to -0.4; for
                // example, a drop 0.2 left of and 0.1 below Pos picks -0.4.
                if (N_Mode.transform.position.x - Pos.transform.position.x > 0 || N_Mode.transform.position.y - Pos.transform.position.y > 0)
                {
                    _x = 0.4f;
                }
                else
                {
                    _x = -0.4f;
                }

                // Reparenting to Pos makes the following local moves relative to Pos.
                N_Mode.transform.parent = Pos.transform;

                N_Mode.transform.DOLocalMove(new Vector3(_x, 0, 0), 1f).OnComplete
                    (() => {
                        game_texiao[0].SetActive(true);

                        // After the 1 s approach, a near-instant 0.01 s move to Pos's origin joins
                        // the two models. Its callback restores rotation, hides both dianzhi
                        // objects, shows Tags[1] and rotates both models back to zero.
                        N_Mode.transform.DOLocalMove(Vector3.zero, 0.01f).OnComplete(()=> {
                            Lean_01.enabled = true;
                            N_Mode.dianzhiDes(false);
                            MainMode.dianzhiDes(false);
                            MainUI.Instance.ShowTag(1);
                            MainMode.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.3f);
                            N_Mode.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.3f);
                        });
                    });

            }
    }
    /// <summary>
    /// Handles the one-time start: the istracked flag keeps onfound from running twice, so
    /// MainUI.show and ModeStart fire only on the first detection.
    /// </summary>
    public class StartManager : MonoBehaviour
        {
            private bool istracked;
            public GameObject chuchangCube, skyboxCamera, AppleCamera;

            private bool inArMode = true;

            public Material plane;

            /// <summary>
            /// 跳转到天空盒
            /// </summary>
            private void inSkyBoxMode()
            {
                // On the non-AR path, both cameras get the MainCamera tag and the start sequence
                // runs at once.
                skyboxCamera.tag = "MainCamera";
                AppleCamera.tag = "MainCamera";
                groundPlaneFirstUse();
            }


            /// <summary>
            /// AR与天空盒相机链接
            /// </summary>
            /// <param name="isar"></param>
            /// <param name="arCamera1"></param>

            public void checkAREnable(bool isar, Camera arCamera1)
            {
                inArMode = isar;
                if (isar)
                {
                    // The raycaster lets scene colliders receive pointer events through the
                    // EventSystem; its mask covers every layer except UI, built by inverting UI's
                    // bit.
                    PhysicsRaycaster physicsRaycaster = arCamera1.gameObject.AddComponent<PhysicsRaycaster>();
                    LayerMask layer = ~(1 << LayerMask.NameToLayer("UI"));

                    //屏蔽的UI layermask
                    physicsRaycaster.eventMask = layer;
                }
                else
                {
                    //添加天空盒
                    inSkyBoxMode();
                }
            }

            void Awake()
            {
                plane.shader = Shader.Find("CustomShaders/ARShadow");
                // Accessing .material gives this renderer its own material instance before the
                // shader is set to DepthMask.
                chuchangCube.GetComponent<MeshRenderer>().material.shader = Shader.Find("DepthMask");
            }

            private void onfound()
            {
                if (!istracked)
                {
                    istracked = true;
                    MainUI.Instance.show();
                    ModeManager.Instance.ModeStart();
                }
            }

            public void groundPlaneFirstUse()
            {
                onfound();
            }
        }
    }
