using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace DRASALOR.Core
{
    /// <summary>
    /// 场景管理器
    /// <para>The AR layer reports through CheckARCallBack (AR or not, with its camera) and
    /// PlacedCallBack (model placed on a plane); both show the main panel and the character.</para>
    /// </summary>
    public class SceneMgr : MgrSingletonBase<SceneMgr>
    {
        [SerializeField]
        protected Camera m_MainCam;
        [SerializeField]
        protected Transform m_Character;
        [SerializeField]
        protected Transform m_ShadowPlane;
        /// <summary>
        /// 启用IMAGETARGET：the model follows an image target instead of a placed plane
        /// </summary>
        [SerializeField]
        protected bool m_IsUseImageTarget;

        [HideInInspector]
        public UnityEvent<bool, Camera> onCheckARCallBack = new UnityEvent<bool, Camera>();
        [HideInInspector]
        public UnityEvent onPlacedCallBack = new UnityEvent();

        /// <summary>
        /// Squared distance from the character to the current camera, taken when the camera is
        /// chosen or the model placed; UIFollow scales against it.
        /// </summary>
        public static float DistanceFromCharacterToCamera = 1f;

        private string _SceneStr = "";

        public bool IsUseImageTarget { get { return m_IsUseImageTarget; } }
        public bool IsARMode { get; protected set; }
        public bool IsFirstEnterScene { get; protected set; }
        public string SceneName { get; protected set; }
        public Camera CurrentCam { get; protected set; }

        /// <summary>
        /// Falls back to the scene object named "shadowPlane"; null when there is none.
        /// </summary>
        public Transform ShadowPlane
        {
            get
            {
                if (!m_ShadowPlane)
                {
                    GameObject obj = GameObject.Find("shadowPlane");
                    m_ShadowPlane = obj ? obj.transform : null;
                }
                return m_ShadowPlane;
            }
        }

        /// <summary>
        /// Falls back to the scene object named "Character", the lesson root.
        /// </summary>
        public Transform MainCharacter
        {
            get
            {
                if (!m_Character)
                {
                    GameObject obj = GameObject.Find("Character");
                    m_Character = obj ? obj.transform : null;
                }
                return m_Character;
            }
        }

        public Camera MainCam
        {
            get
            {
                if (!m_MainCam)
                {
                    GameObject obj = GameObject.Find("Main Camera");
                    m_MainCam = obj ? obj.GetComponent<Camera>() : Camera.main;
                }
                return m_MainCam;
            }
        }

        public virtual void CheckARCallBack(bool isAR, Camera camera)
        {
            // AR needs the flag and a camera; anything else falls back to the scene's own camera.
            if (isAR && camera)
            {
                IsARMode = true;
                if (MainCam)
                {
                    MainCam.tag = ProConst.TAG_UNTAGGED;
                    SetObjActive(MainCam, false);
                }
                SetMainCamera(camera);
            }
            else
            {
                IsARMode = false;
                SetObjActive(MainCam, true);
                SetMainCamera(MainCam);
            }
            if (onCheckARCallBack != null)
                onCheckARCallBack.Invoke(IsARMode, CurrentCam);
            // In AR the model waits for placement; without AR it is shown at once.
            if (!IsARMode)
                ShowUIAndCharacter(UIPanelName.MainPanel);
        }

        public virtual void PlacedCallBack()
        {
            RecordDistance();
            if (onPlacedCallBack != null)
                onPlacedCallBack.Invoke();
            ShowUIAndCharacter(UIPanelName.MainPanel);
        }

        /// <summary>
        /// Image-target mode: the first tracking of the target sets the camera up as AR.
        /// </summary>
        public virtual void InitImageTarget()
        {
            IsARMode = false;
            if (!CurrentCam)
                SetMainCamera(Camera.main ? Camera.main : MainCam);
            RecordDistance();
        }

        public void SetMainCamera(Camera cam)
        {
            CurrentCam = cam;
            if (!CurrentCam)
                return;
            CurrentCam.allowHDR = false;
            CurrentCam.allowMSAA = true;
            CurrentCam.nearClipPlane = 0.05f;
            CurrentCam.farClipPlane = 1000f;
            CurrentCam.depth = 2f;
            if (MainCharacter)
            {
                // Only the current camera keeps the MainCamera tag, and world canvases under the
                // character render and raycast through it.
                Camera[] cams = MainCharacter.GetComponentsInChildren<Camera>(true);
                for (int i = 0; i < cams.Length; i++)
                    cams[i].tag = ProConst.TAG_UNTAGGED;
                Canvas[] canvases = MainCharacter.GetComponentsInChildren<Canvas>(true);
                for (int i = 0; i < canvases.Length; i++)
                    canvases[i].worldCamera = CurrentCam;
            }
            CurrentCam.tag = ProConst.TAG_MAINCAMERA;
            EasyTouch.instance.touchCameras.Clear();
            EasyTouch.AddCamera(CurrentCam, false);
            // Only layer 16 is pickable for 3D touches.
            EasyTouch.Set3DPickableLayer((LayerMask)(1 << 16));
            RecordDistance();
        }

        public void ShowUIAndCharacter(UIPanelName uiPanelName)
        {
            if (UIMgr.Instance)
                UIMgr.Instance.OpenPanel(uiPanelName.ToString());
            if (CharacterMgr.Instance)
                CharacterMgr.Instance.ShowCharacter(CharacterName.Character.ToString());
        }

        protected void RecordDistance()
        {
            if (MainCharacter && CurrentCam)
                DistanceFromCharacterToCamera = UnityTool.DistancePow(MainCharacter.position, CurrentCam.transform.position);
        }

        /// <summary>
        /// Visited scenes are kept in one PlayerPrefs string, "A;B;"; an exact name match means the
        /// scene was entered before.
        /// </summary>
        public void CheckIsFirstEnter()
        {
            SceneName = SceneManager.sceneCount > 0 ? SceneManager.GetSceneAt(SceneManager.sceneCount - 1).name : "";
            _SceneStr = PlayerPrefs.GetString(ProConst.FIRST_ENTER_SCENE, "");
            string[] sceneArray = _SceneStr.Split(';');
            for (int i = 0; i < sceneArray.Length; i++)
            {
                if (SceneName.Equals(sceneArray[i].Trim()))
                {
                    IsFirstEnterScene = false;
                    return;
                }
            }
            IsFirstEnterScene = true;
        }

        public void SaveFirstEnter()
        {
            if (IsFirstEnterScene)
                PlayerPrefs.SetString(ProConst.FIRST_ENTER_SCENE, _SceneStr + SceneName + ";");
        }

        protected override void Awake()
        {
            base.Awake();
            CheckIsFirstEnter();
        }

        protected override void OnDestroy()
        {
            SaveFirstEnter();
            base.OnDestroy();
        }
    }
}
