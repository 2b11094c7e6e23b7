/*
 * Sets up the scene's camera and start-up flow for AR or non-AR play. Awake reads the first-visit
 * record, snapshots the main camera and shadow plane, and deactivates the main camera.
 * CheckARCallBack then either adopts the AR camera or falls back to NoARMode, which reactivates
 * the main camera. Both paths run SetMainCamera first, because the tag, canvas and EasyTouch setup
 * all read CurrentCam. Both then open the introduce panel and show the character.
 */
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace DRASALOR.Legacy
{
    /// <summary>
    /// 场景管理器
    /// </summary>
    public class LegacySceneMgr : LegacyManagerSingletonBase<LegacySceneMgr>
    {
        [SerializeField]
        protected Camera m_MainCam;
        [SerializeField]
        protected Transform m_Character;
        [SerializeField]
        protected Transform m_ShadowPlane;



        [HideInInspector]
        public UnityEvent onPlaced;
        [HideInInspector]
        public UnityEvent noAR;



        /// <summary>
        /// A semicolon-separated list of scene names from PlayerPrefs, such as "Intro;Lab;". It
        /// stays empty unless CheckIsFirstEnter finds the stored key.
        /// </summary>
        private string _SceneStr = "";



        private LegacyRecordPRS _MainCamPRS;
        private LegacyRecordPRS _PlanePRS;



        public bool IsARMode { get; protected set; }
        public bool IsFirstEnter { get; protected set; }
        public string SceneName { get; protected set; }
        public Camera CurrentCam { get; protected set; }
        /// <summary>
        /// Falls back to a scene search by name and caches the result; it returns null if no object
        /// named "shadowPlane" exists.
        /// </summary>
        public Transform Plane
        {
            get
            {
                if (!m_ShadowPlane)
                {
                    GameObject plane = GameObject.Find("shadowPlane");
                    return m_ShadowPlane = plane ? plane.transform : null;
                }
                return m_ShadowPlane;
            }
        }
        /// <summary>
        /// Found by the exact name "Character" and cached. SetMainCameraTag and SetCanvasCam only
        /// search under this object.
        /// </summary>
        public Transform MainCharacter
        {
            get
            {
                if (!m_Character)
                {
                    return m_Character = GameObject.Find("Character").transform;
                }
                return m_Character;
            }
        }
        /// <summary>
        /// The fallback search result is cached, so the camera stays reachable after it is
        /// deactivated.
        /// </summary>
        public Camera MainCam
        {
            get
            {
                if (!m_MainCam)
                {
                    return m_MainCam = GetT<Camera>(GameObject.Find("Main Camera"));
                }
                return m_MainCam;
            }
        }



        public virtual void PlacedCallBack()
        {
            if (onPlaced != null)
            {
                onPlaced.Invoke();
            }

            ShowUIAndCharacter(LegacyUIPanelName.IntroducePanel);
        }
        public virtual void CheckARCallBack(bool isAR, Camera camera)
        {
            // The AR path needs both a true flag and a camera. A null camera sends it to NoARMode
            // even when isAR is true.
            if (isAR && camera)
            {
                IsARMode = true;
                // The scene camera may lie outside the character, so it is untagged here. This
                // leaves the AR camera as the only one tagged MainCamera.
                MainCam.tag = "Untagged";
                SetMainCamera(camera);
                SetMainCameraTag();
                SetCanvasCam();
                SetEasyTouch();
            }
            else
            {
                if (noAR != null)
                {
                    noAR.Invoke();
                }

                NoARMode();
            }
        }
        public virtual void NoARMode()
        {
            IsARMode = false;
            SetObjActive(MainCam, true);
            SetMainCamera(MainCam);
            SetMainCameraTag();
            SetCanvasCam();
            SetEasyTouch();

            ShowUIAndCharacter(LegacyUIPanelName.IntroducePanel);
        }



        public void SetMainCamera(Camera cam)
        {
            CurrentCam = cam;
            CurrentCam.allowHDR = false;
            CurrentCam.allowMSAA = true;
            CurrentCam.nearClipPlane = 0.05f;
            CurrentCam.farClipPlane = 1000f;
            CurrentCam.depth = 2f;
        }
        public void SetMainCameraTag()
        {
            // Inactive children are included, so disabled cameras under the character are untagged
            // too. CurrentCam is tagged last, so it keeps the tag even if it is one of them.
            Camera[] camList = MainCharacter.GetComponentsInChildren<Camera>(true);
            if (camList != null && camList.Length > 0)
            {
                for (int i = 0; i < camList.Length; i++)
                {
                    camList[i].tag = "Untagged";
                }
            }
            CurrentCam.tag = "MainCamera";
        }
        public void SetCanvasCam()
        {
            Canvas[] canvasList = MainCharacter.GetComponentsInChildren<Canvas>(true);
            if (canvasList != null && canvasList.Length > 0)
            {
                for (int i = 0; i < canvasList.Length; i++)
                {
                    canvasList[i].worldCamera = CurrentCam;
                }
            }
        }
        public void SetEasyTouch()
        {
            EasyTouch.instance.touchCameras.Clear();
            EasyTouch.AddCamera(CurrentCam, false);
            // The mask 1 << 16 is 65536, which makes only layer 16 pickable for 3D touches.
            EasyTouch.Set3DPickableLayer((LayerMask)(1 << 16));
        }

        public void ShowUIAndCharacter(LegacyUIPanelName uiPanelName)
        {
            if (LegacyManagerSingletonBase<LegacyUIMgr>.Instance)
            {
                // Panels and the character are looked up by enum name. They must be registered
                // under the exact ToString text, such as "IntroducePanel" and "Character".
                LegacyManagerSingletonBase<LegacyUIMgr>.Instance.OpenPanel(uiPanelName.ToString());
            }
            if (LegacyManagerSingletonBase<LegacyCharacterMgr>.Instance)
            {
                LegacyManagerSingletonBase<LegacyCharacterMgr>.Instance.ShowCharacter(LegacyCharacterName.Character.ToString());
            }
        }
        public void ResetCamPRS()
        {
            if (_MainCamPRS != null)
            {
                _MainCamPRS.ResetPRS();
            }
        }
        public void ResetPlanePRS()
        {
            if (_PlanePRS != null)
            {
                _PlanePRS.ResetPRS();
            }
        }

        public void CheckIsFirstEnter()
        {
            SceneName = SceneManager.GetSceneAt(SceneManager.sceneCount - 1).name;
            if (PlayerPrefs.HasKey("LegacyFirstEnterScene"))
            {
                _SceneStr = PlayerPrefs.GetString("LegacyFirstEnterScene", "");
                // A stored "Intro;Lab;" splits into "Intro", "Lab" and a trailing empty entry.
                // Each entry is trimmed and compared exactly, so the scene "Lab" finds a match and
                // IsFirstEnter becomes false.
                string[] sceneArray = _SceneStr.Split(';');
                if (sceneArray != null && sceneArray.Length > 0)
                {
                    for (int i = 0, length = sceneArray.Length; i < length; i++)
                    {
                        if (SceneName.Equals(sceneArray[i].Trim()))
                        {
                            IsFirstEnter = false;
                            return;
                        }
                    }
                }
            }
            IsFirstEnter = true;
        }
        public void SaveFirstEnter()
        {
            if (IsFirstEnter)
            {
                // Appends to the list read by CheckIsFirstEnter. With no stored key, _SceneStr is
                // empty, so "Lab" is saved as "Lab;".
                PlayerPrefs.SetString("LegacyFirstEnterScene", _SceneStr + SceneName + ";");
            }
        }
        public void RemoveFirstEnterRecord()
        {
            if (IsFirstEnter == false)
            {
                // Removes the text "Lab;" from the list and writes the rest back. IsFirstEnter
                // stays false until CheckIsFirstEnter runs again.
                _SceneStr = _SceneStr.Replace(SceneName + ";", "");
                PlayerPrefs.SetString("LegacyFirstEnterScene", _SceneStr);
            }
        }

        protected override void Awake()
        {
            base.Awake();

            CheckIsFirstEnter();

            // Snapshots are taken before the camera is deactivated, so ResetCamPRS and
            // ResetPlanePRS have a state to return to. Without a camera or plane, the matching
            // reset does nothing.
            if (MainCam)
            {
                _MainCamPRS = new LegacyRecordPRS(MainCam.transform);
            }
            if (Plane)
            {
                _PlanePRS = new LegacyRecordPRS(Plane);
            }
            SetObjActive(MainCam, false);
        }
    }
}
