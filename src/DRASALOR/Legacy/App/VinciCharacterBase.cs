/*
 * Runs a character model that is taken apart and then rebuilt from message codes. OnAwake
 * registers the codes it listens for, and ProcessEvent sends each one to a virtual handler; most
 * handlers are empty hooks for subclasses. Start finds the "character", "drag" and "replace"
 * children, gives the drag items the replace target and adds the pack-clip events, then hides
 * everything. The pack clip plays forward or backward depending on m_IsPalyBackRun. PackStart
 * swaps the animated model for the drag items, each PutDragItem message lowers m_DragItemCount,
 * and when that count runs out Update plays a grow-shrink tween, opens the achievement panel and
 * hides the character.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace DRASALOR.Legacy.App
{
    /// <summary>
    /// Abstract base: subclasses supply movement, particle, button and structure behaviour by
    /// overriding the virtual hooks, which do nothing here.
    /// </summary>
    public abstract class VinciCharacterBase : LegacyCharacterBase
    {
        #region 参数
        [Space(20)]
        [SerializeField] protected float m_PackSpeed = 1;
        /// <summary>
        /// Counts down the items still to place. Start copies it into m_DragCount, ResetCharacter
        /// restores it from there, each PutDragItem message lowers it by one, and Update ends
        /// assembly once it is zero or below.
        /// </summary>
        [Tooltip("拖拽总数"), SerializeField] protected int m_DragItemCount;
        [Tooltip("移动动画速度"), SerializeField] protected float m_MoveAnimSpeed = 0.5f;
        /// <summary>
        /// LateUpdate compares this against LegacyUnityTool.DistancePow; as a squared value, the
        /// default 25 is a radius of 5 units from the camera.
        /// </summary>
        [Tooltip("距离相机检测距离（平方）"), SerializeField] protected float m_CameraResetDistancePow = 25;
        [SerializeField] protected float m_OpenAnimStartPos = 0.4f;
        [SerializeField] protected float m_OpenAnimRotateY;
        [SerializeField] protected float m_OpenAnimAnimSpeed = 0.5f;
        [SerializeField] protected float m_OpenAnimMoveDuration = 2.5f;
        /// <summary>
        /// Used by Update's finish tween with the two factors below: with defaults the model goes
        /// to 1.2× its current scale over 0.3 s, then to 0.8× over another 0.3 s, and dyg runs at
        /// 0.6 s.
        /// </summary>
        [SerializeField] protected float m_DragFinishScaleDuration = 0.3f;
        [SerializeField] protected float m_DragFinishScaleMinFactor = 0.8f;
        [SerializeField] protected float m_DragFinishScaleMaxFactor = 1.2f;
        /// <summary>
        /// Time given to AddAnimEvent in Start for the PlayPackAnimFinish event on the pack clip.
        /// </summary>
        [SerializeField] protected float m_PlayPackAnimFinishTime = 0.05f;
        [SerializeField] protected float m_GunParticleTime = 5;
        [SerializeField] protected float m_ExplodeParticleTime = 5.05f;
        #endregion

        #region 工具
        /// <summary>
        /// Set once the drag count runs out, so Update stops calling OnUpdate and builds the finish
        /// tween only once; ResetCharacter clears it.
        /// </summary>
        protected bool m_IsPause;
        /// <summary>
        /// True while the pack clip should run backward. PlayPackAnim reads it to choose the speed
        /// sign; PackAnimBack and FastAnim set it; PackStart and ResetCharacter clear it.
        /// </summary>
        protected bool m_IsPalyBackRun;
        /// <summary>
        /// Gates Move. DisableMove and a right track button press clear it; the button release and
        /// ResetCharacter set it again.
        /// </summary>
        protected bool m_IsCanMove = true;
        /// <summary>
        /// While true, LateUpdate keeps the current camera aimed at this object. MoveStart sets it
        /// only outside AR mode, and MoveEnd clears it.
        /// </summary>
        protected bool m_CamIsLookAt;
        protected int m_DragCount;
        /// <summary>
        /// Number of drag items found in Start. It stays 0 when there are none, so the drag loops
        /// do nothing.
        /// </summary>
        protected int m_Len;
        protected LegacyDragItemByTrigger[] m_DragItems;
        protected VinciAnimEvent m_AnimEvent;
        /// <summary>
        /// The "replace" and "drag" children found in Start. They are shown by PackStart and hidden
        /// again by ResetCharacter.
        /// </summary>
        protected Transform m_Replace;
        protected Transform m_Drag;
        #endregion

        /// <summary>
        /// Puts the character back to its state before any interaction: visible, movable, pack
        /// direction forward, full item count, items and anim events re-initialised, and the drag
        /// and replace groups hidden.
        /// </summary>
        protected override void ResetCharacter()
        {
            SetActive(true);
            m_IsPause = false;
            m_IsCanMove = true;
            m_CamIsLookAt = false;
            m_IsPalyBackRun = false;
            m_DragItemCount = m_DragCount;
            if (m_AnimEvent) m_AnimEvent.InitEvent();
            // The loop bound is m_Len, which Start set to the array length.
            if (m_DragItems != null && m_DragItems.Length > 0)
                for (int i = 0; i < m_Len; i++)
                    m_DragItems[i].InitItem();
            ResetAllAnim();
            SetObjActive(m_Replace, false);
            SetObjActive(m_Drag, false);
        }

        protected override void OnAwake()
        {
            // ProcessEvent has a case for each id in this list; the list is passed to RegistSelf
            // below.
            m_MsgIds = new List<ushort>
            {
                LegacyMsgCode.DgyTagRotate,                    // 旋转
                LegacyMsgCode.DgyResetScale,                   // 重置缩放
                LegacyMsgCode.DgyMoveStart,                    // 开始移动
                LegacyMsgCode.DgyMove,                         // 移动
                LegacyMsgCode.DgyMoveEnd,                      // 移动结束
                LegacyMsgCode.SetActive,                       // 显示隐藏

                VinciConst.MsgCode.OpenTerminalOperateState,   // 打开终端操作状态
                VinciConst.MsgCode.CloseTerminalOperateState,  // 关闭终端操作栏状态
                VinciConst.MsgCode.PutFinish,                  // 放置物体结束
                VinciConst.MsgCode.TerminalOperateState,       // 终端操作状态
                VinciConst.MsgCode.ChangePackAnim,             // 切换动画播放方向
                VinciConst.MsgCode.OpenTerminalOperateState1,  // 打开终端操作栏左侧状态
                VinciConst.MsgCode.OpenTerminalOperateState2,  // 打开终端操作栏右侧状态

                LegacyMsgCode.DgyDragStart,                    // 开始拖拽
                LegacyMsgCode.DgyDragEnd,                      // 结束拖拽

                VinciConst.MsgCode.FastAnim,                   // 快速播放动画
                VinciConst.MsgCode.PausePackAnim,              // 暂停动画
                VinciConst.MsgCode.PlayPackAnim,               // 播放动画
                VinciConst.MsgCode.ClickOperate,               // 操作按钮
                VinciConst.MsgCode.EnterPackPanel,             // 进入组装界面
                VinciConst.MsgCode.PackStart,                  // 拆解开始
                VinciConst.MsgCode.PutDragItem,                // 放入物体
                VinciConst.MsgCode.PackAnimBack,               // 播放拆解动画

                VinciConst.MsgCode.RBtnUpHandle,               // 轨道按钮松开（右）
                VinciConst.MsgCode.RBtnDownHandle,             // 轨道按钮按下（右）
                VinciConst.MsgCode.LBtnUpHandle,               // 轨道按钮松开（左）
                VinciConst.MsgCode.LBtnDownHandle,             // 轨道按钮按下（左）

                VinciConst.MsgCode.OpenAnimEnd,                // 开场动画结束
                VinciConst.MsgCode.DisableMove,                // 禁用移动操作

                VinciConst.MsgCode.GunParticle,                // 排气特效
                VinciConst.MsgCode.ExplodeParticle,            // 爆炸特效
                VinciConst.MsgCode.PlayDown,                   // 手柄下降
                VinciConst.MsgCode.PlayUp,                     // 手柄上升
                VinciConst.MsgCode.ReadyFire,                  // 准备发射

                VinciConst.MsgCode.SlowlyForward,              // 缓慢向前
                VinciConst.MsgCode.SlowlyForwardR,             // 缓慢向右前方
                VinciConst.MsgCode.SlowlyForwardL,             // 缓慢向左前方

                VinciConst.MsgCode.FastForward,                // 快速向前
                VinciConst.MsgCode.SlowlyBack,                 // 缓慢后退
                VinciConst.MsgCode.SlowlyBackL,                // 缓慢向左后方
                VinciConst.MsgCode.SlowlyBackR,                // 缓慢右后方
                VinciConst.MsgCode.FastBack,                   // 快速后退

                VinciConst.MsgCode.TurnRight,                  // 右转
                VinciConst.MsgCode.StayPut,                    // 正常姿势
                VinciConst.MsgCode.TurnLeft,                   // 左转
                VinciConst.MsgCode.WaNiOn,                     // 挖泥
                VinciConst.MsgCode.WaNiEnd,                    // 挖泥
                VinciConst.MsgCode.Brake,                      // 刹车
                VinciConst.MsgCode.StartXuLi,                  // 蓄力
                VinciConst.MsgCode.EndXuLi,                    // 放炮
                VinciConst.MsgCode.Yunxing,                    // 运行
                VinciConst.MsgCode.Fly1,                       // 起飞1
                VinciConst.MsgCode.Fly2                        // 起飞2
            };
            // RegistSelf is called only after the list is filled, because it receives m_MsgIds as
            // built here.
            RegistSelf(this, m_MsgIds);
        }

        /// <summary>
        /// Casts each message to the payload type its handler needs (Vector2, bool, float, int or
        /// string). A message of any other subclass under one of these ids throws
        /// InvalidCastException. Ids with no case fall to default and are ignored.
        /// </summary>
        public override void ProcessEvent(LegacyMsgBase msg)
        {
            switch (msg.MsgId)
            {
                case LegacyMsgCode.DgyMoveEnd:
                    MoveEnd();
                    break;
                case LegacyMsgCode.DgyMove:
                    Move(((LegacyMsgVector2)msg).Value);
                    break;
                case LegacyMsgCode.DgyMoveStart:
                    MoveStart();
                    break;
                case LegacyMsgCode.SetActive:
                    SetActive(((LegacyMsgBool)msg).Value);
                    break;
                case LegacyMsgCode.DgyTagRotate:
                    // LocalAxisAdd adds the float to the current local Y rotation, tweened over
                    // m_TagRotateCharacterDuration. For example, 90 turns the model a further
                    // quarter turn.
                    transform.DOLocalRotate(new Vector3(0, ((LegacyMsgFloat)msg).Value, 0), m_TagRotateCharacterDuration, RotateMode.LocalAxisAdd);
                    break;
                case LegacyMsgCode.DgyResetScale:
                    SetScale(m_OriginalScale);
                    break;
                // Closing the terminal operation state turns pinch and swipe back on; opening it
                // turns both off.
                case VinciConst.MsgCode.CloseTerminalOperateState:
                    SetPinchActive(true);
                    SetSwipeActive(true);
                    break;
                case VinciConst.MsgCode.OpenTerminalOperateState:
                    SetPinchActive(false);
                    SetSwipeActive(false);
                    break;
                // These two cases toggle only pinch and leave swipe as it was.
                case VinciConst.MsgCode.PutFinish:
                    SetPinchActive(true);
                    break;
                case VinciConst.MsgCode.TerminalOperateState:
                    SetPinchActive(false);
                    break;
                // The int payload is a step index passed to the left or right structure hook.
                case VinciConst.MsgCode.OpenTerminalOperateState1:
                    ShowStruLeft(((LegacyMsgInt)msg).Value);
                    break;
                case VinciConst.MsgCode.OpenTerminalOperateState2:
                    ShowStruRight(((LegacyMsgInt)msg).Value);
                    break;
                case LegacyMsgCode.DgyDragStart:
                    DragStart(((LegacyMsgString)msg).Value);
                    break;
                case LegacyMsgCode.DgyDragEnd:
                    DragEnd(((LegacyMsgString)msg).Value);
                    break;
                case VinciConst.MsgCode.FastAnim:
                    FastAnim();
                    break;
                case VinciConst.MsgCode.PlayPackAnim:
                    PlayPackAnim();
                    break;
                case VinciConst.MsgCode.PausePackAnim:
                    PausePackAnim();
                    break;
                case VinciConst.MsgCode.EnterPackPanel:
                    EnterPackPanel();
                    break;
                case VinciConst.MsgCode.PutDragItem:
                    // Each placed item lowers the remaining count; Update watches for it to run
                    // out.
                    m_DragItemCount--;
                    break;
                case VinciConst.MsgCode.PackStart:
                    PackStart();
                    break;
                case VinciConst.MsgCode.PackAnimBack:
                    PackAnimBack();
                    break;
                case VinciConst.MsgCode.ClickOperate:
                    ClickOperate();
                    break;
                case VinciConst.MsgCode.RBtnUpHandle:
                    RBtnUpHandle();
                    break;
                case VinciConst.MsgCode.RBtnDownHandle:
                    RBtnDownHandle();
                    break;
                case VinciConst.MsgCode.LBtnUpHandle:
                    LBtnUpHandle();
                    break;
                case VinciConst.MsgCode.LBtnDownHandle:
                    LBtnDownHandle();
                    break;
                case VinciConst.MsgCode.OpenAnimEnd:
                    OpenAnimEnd();
                    break;
                case VinciConst.MsgCode.DisableMove:
                    DisableMove();
                    break;
                case VinciConst.MsgCode.ExplodeParticle:
                    ExplodeParticle();
                    break;
                case VinciConst.MsgCode.GunParticle:
                    GunParticle();
                    break;
                case VinciConst.MsgCode.ReadyFire:
                    ReadyFire();
                    break;
                case VinciConst.MsgCode.PlayDown:
                    PlayDown(((LegacyMsgFloat)msg).Value);
                    break;
                case VinciConst.MsgCode.PlayUp:
                    PlayUp(((LegacyMsgBool)msg).Value);
                    break;
                case VinciConst.MsgCode.StayPut:
                    StayPut();
                    break;
                case VinciConst.MsgCode.SlowlyForward:
                    SlowlyForward(((LegacyMsgFloat)msg).Value);
                    break;
                case VinciConst.MsgCode.SlowlyForwardR:
                    SlowlyForwardR(((LegacyMsgFloat)msg).Value);
                    break;
                case VinciConst.MsgCode.SlowlyForwardL:
                    SlowlyForwardL(((LegacyMsgFloat)msg).Value);
                    break;
                case VinciConst.MsgCode.FastForward:
                    FastForward(((LegacyMsgFloat)msg).Value);
                    break;
                case VinciConst.MsgCode.SlowlyBack:
                    SlowlyBack(((LegacyMsgFloat)msg).Value);
                    break;
                case VinciConst.MsgCode.SlowlyBackR:
                    SlowlyBackR(((LegacyMsgFloat)msg).Value);
                    break;
                case VinciConst.MsgCode.SlowlyBackL:
                    SlowlyBackL(((LegacyMsgFloat)msg).Value);
                    break;
                case VinciConst.MsgCode.FastBack:
                    FastBack(((LegacyMsgFloat)msg).Value);
                    break;
                case VinciConst.MsgCode.TurnRight:
                    TurnRight(((LegacyMsgFloat)msg).Value);
                    break;
                case VinciConst.MsgCode.TurnLeft:
                    TurnLeft(((LegacyMsgFloat)msg).Value);
                    break;
                case VinciConst.MsgCode.WaNiOn:
                    // WaNiOn is handled by HideGaiZi rather than by a hook of the same name.
                    HideGaiZi();
                    break;
                case VinciConst.MsgCode.WaNiEnd:
                    WaNiEnd();
                    break;
                case VinciConst.MsgCode.Brake:
                    Brake(((LegacyMsgInt)msg).Value);
                    break;
                case VinciConst.MsgCode.StartXuLi:
                    StartXuLi(((LegacyMsgFloat)msg).Value);
                    break;
                case VinciConst.MsgCode.EndXuLi:
                    EndXuLi(((LegacyMsgFloat)msg).Value);
                    break;
                case VinciConst.MsgCode.Yunxing:
                    YunXing(((LegacyMsgFloat)msg).Value);
                    break;
                case VinciConst.MsgCode.Fly1:
                    Fly1(((LegacyMsgFloat)msg).Value);
                    break;
                case VinciConst.MsgCode.Fly2:
                    Fly2(((LegacyMsgFloat)msg).Value);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The empty virtual methods from here on do nothing unless a subclass overrides them;
        /// ProcessEvent passes each one the float, int or bool payload of its message.
        /// </summary>
        protected virtual void Fly1(float time)
        {

        }

        protected virtual void Fly2(float time)
        {

        }

        protected virtual void YunXing(float time)
        {

        }

        protected virtual void StartXuLi(float time)
        {

        }

        protected virtual void EndXuLi(float time)
        {

        }

        protected virtual void Brake(int speed)
        {

        }

        protected virtual void HideGaiZi()
        {

        }

        protected virtual void WaNiEnd()
        {

        }

        protected virtual void TurnLeft(float speed)
        {

        }

        protected virtual void TurnRight(float speed)
        {

        }

        protected virtual void FastForward(float speed)
        {

        }

        protected virtual void FastBack(float speed)
        {

        }

        protected virtual void StayPut()
        {

        }

        protected virtual void SlowlyForward(float speed)
        {

        }

        protected virtual void SlowlyForwardL(float speed)
        {

        }

        protected virtual void SlowlyForwardR(float speed)
        {

        }

        protected virtual void SlowlyBack(float speed)
        {

        }

        protected virtual void SlowlyBackR(float speed)
        {

        }

        protected virtual void SlowlyBackL(float speed)
        {

        }

        protected virtual void PlayUp(bool isUp)
        {

        }

        protected virtual void PlayDown(float value)
        {

        }

        protected virtual void ReadyFire()
        {

        }

        protected virtual void ExplodeParticle()
        {

        }

        protected virtual void GunParticle()
        {

        }

        protected virtual void LBtnDownHandle()
        {

        }

        protected virtual void LBtnUpHandle()
        {

        }

        protected virtual void ShowStruLeft(int step)
        {

        }

        protected virtual void ShowStruRight(int step)
        {
            
        }

        /// <summary>
        /// Matches drag items by GameObject name and forwards DragEnd. Every item with a matching
        /// name is called, so duplicate names all respond, and an unknown name does nothing.
        /// </summary>
        protected virtual void DragEnd(string name)
        {
            if (m_DragItems != null && m_Len > 0)
            {
                for (int i = 0; i < m_Len; i++)
                {
                    if (name == m_DragItems[i].name)
                    {
                        m_DragItems[i].DragEnd();
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same name match as DragEnd, but turns the item on before calling DragStart so
        /// it is active when dragging begins.
        /// </summary>
        protected virtual void DragStart(string name)
        {
            if (m_DragItems != null && m_Len > 0)
            {
                for (int i = 0; i < m_Len; i++)
                {
                    if (name == m_DragItems[i].name)
                    {
                        SetObjActive(m_DragItems[i], true);
                        m_DragItems[i].DragStart();
                    }
                }
            }
        }

        protected virtual void DisableMove()
        {
            m_IsCanMove = false;
        }

        protected virtual void MoveStart()
        {
            // Camera follow starts only when the scene manager exists and is not in AR mode;
            // otherwise m_CamIsLookAt stays false.
            if (LegacyManagerSingletonBase<LegacySceneMgr>.Instance && !LegacyManagerSingletonBase<LegacySceneMgr>.Instance.IsARMode)
                m_CamIsLookAt = true;
        }

        /// <summary>
        /// While movement is allowed, each call passes the drag vector to MoveController and plays
        /// the move clip at m_MoveAnimSpeed. While it is disabled, the input is dropped and the
        /// clip is left as it was.
        /// </summary>
        protected virtual void Move(Vector2 pos)
        {
            if (m_IsCanMove)
            {
                MoveController(pos);
                PlayAnim("move", m_MoveAnimSpeed);
            }
        }

        protected virtual void MoveEnd()
        {
            if (LegacyManagerSingletonBase<LegacySceneMgr>.Instance && !LegacyManagerSingletonBase<LegacySceneMgr>.Instance.IsARMode)
                m_CamIsLookAt = false;
            // Speed 0 freezes the move clip at its current frame instead of stopping it.
            SetAnimSpeed("move", 0);
        }

        /// <summary>
        /// Pressing the right track button locks movement, pinch and swipe until RBtnUpHandle
        /// releases them.
        /// </summary>
        protected virtual void RBtnDownHandle()
        {
            m_IsCanMove = false;
            SetPinchActive(false);
            SetSwipeActive(false);
        }

        protected virtual void RBtnUpHandle()
        {
            m_IsCanMove = true;
            SetPinchActive(true);
            SetSwipeActive(true);
        }

        protected virtual void ClickOperate()
        {
            SetPinchActive(false);
            SetSwipeActive(false);
        }

        protected virtual void OpenAnimEnd()
        {
            SetPinchActive(true);
            SetSwipeActive(true);
        }

        protected virtual void EnterPackPanel()
        {
            // Always plays pack forward, whatever m_IsPalyBackRun holds.
            PlayAnim("pack", m_PackSpeed);
        }

        protected virtual void PlayPackAnim()
        {
            // Resumes after PausePackAnim with the sign taken from m_IsPalyBackRun. With
            // m_PackSpeed 1 the speed is -1 after PackAnimBack and 1 otherwise.
            PlayAnim("pack", m_IsPalyBackRun ? -m_PackSpeed : m_PackSpeed);
        }

        protected virtual void PausePackAnim()
        {
            // Speed 0 pauses the clip in place, so PlayPackAnim can go on from the same time.
            SetAnimSpeed("pack", 0);
        }

        /// <summary>
        /// Switches to backward playback and marks packing as finished on the anim event component
        /// before running the pack clip backward through PlayAnimBackRun.
        /// </summary>
        protected virtual void PackAnimBack()
        {
            m_IsPalyBackRun = true;
            if (m_AnimEvent) m_AnimEvent.SetIsPackFinish(true);
            PlayAnimBackRun("pack", -m_PackSpeed);
        }

        /// <summary>
        /// If the pack clip time is below 0.1, goes straight to PackStart; otherwise marks backward
        /// playback and packing finished. In both cases pack then plays backward at
        /// m_FastAnimSpeed.
        /// </summary>
        protected virtual void FastAnim()
        {
            if (GetAnimTime("pack") < 0.1f)
                PackStart();
            else {
                m_IsPalyBackRun = true;
                if (m_AnimEvent) m_AnimEvent.SetIsPackFinish(true);
            }
            PlayAnim("pack", -m_FastAnimSpeed);
        }

        /// <summary>
        /// Ends the taking-apart phase and starts assembly: stops the pack clip, resets the
        /// direction and finish flags, hides the animated character, shows the replace and drag
        /// groups, and swaps the pack panel for the assemble panel.
        /// </summary>
        protected virtual void PackStart()
        {
            StopAnim("pack");
            m_IsPalyBackRun = false;
            if (m_AnimEvent) m_AnimEvent.SetIsPackFinish(false);
            SetObjActive(m_Character, false);
            SetObjActive(m_Replace, true);
            SetObjActive(m_Drag, true);

            OpenPanel(LegacyUIPanelName.AssemblePanel);
            ClosePanel(LegacyUIPanelName.PackPanel);
        }

        protected virtual void OnStart()
        {

        }

        protected virtual void OnUpdate()
        {

        }

        /// <summary>
        /// Order matters here. m_DragCount is taken before anything lowers m_DragItemCount, the
        /// children are found before the drag items are collected and given m_Replace, and OnStart
        /// runs after setup but before everything is hidden.
        /// </summary>
        protected virtual void Start()
        {
            m_DragCount = m_DragItemCount;

            m_Character = GetChild("character");
            m_Drag = GetChild("drag");
            m_Replace = GetChild("replace");
            m_DragItems = this.GetAllChildT<LegacyDragItemByTrigger>(m_Drag, true);
            if (m_Character)
            {
                // Animation and VinciAnimEvent are looked up under the character child. Without
                // that child both stay unset, and the m_AnimEvent calls elsewhere are skipped by
                // their null checks.
                m_Animation = LegacyUnityTool.GetComponentEx<Animation>(m_Character, true);
                m_AnimEvent = LegacyUnityTool.GetComponentEx<VinciAnimEvent>(m_Character, true);
            }

            if (m_DragItems != null && m_DragItems.Length > 0)
            {
                m_Len = m_DragItems.Length;
                for (int i = 0; i < m_Len; i++)
                {
                    // Each drag item gets the replace transform when it starts.
                    m_DragItems[i].OnStart(m_Replace);
                }
            }

            AddRotateLocalYEvent();
            AddScaleEvent();

            // Adds the two named events to the pack clip at the times given here.
            AddAnimEvent("pack", "PackAnimBackRun", -1);
            AddAnimEvent("pack", "PlayPackAnimFinish", m_PlayPackAnimFinishTime);

            OnStart();

            // The character starts hidden with pinch and swipe off; a SetActive message or
            // ResetCharacter shows it again.
            SetObjActive(m_Replace, false);
            SetObjActive(m_Drag, false);
            SetSwipeActive(false);
            SetPinchActive(false);
            SetActive(false);
        }

        protected virtual void Update()
        {
            // While not paused, subclasses get OnUpdate each frame. Once the count is zero or
            // below, the flag is set first so the tween sequence is built only once.
            if (!m_IsPause)
            {
                OnUpdate();

                if (m_DragItemCount <= 0)
                {
                    m_IsPause = true;
                    // The scale is read once, so both tween steps scale from the same base and not
                    // from a partly tweened value.
                    Vector3 originS = transform.localScale;
                    DOTween.Sequence().Append(transform.DOScale(originS * m_DragFinishScaleMaxFactor, m_DragFinishScaleDuration))
                        .Append(transform.DOScale(originS * m_DragFinishScaleMinFactor, m_DragFinishScaleDuration))
                        .InsertCallback(m_DragFinishScaleDuration * 2, () => { 
                            dyg();
                        });
                }
            }
        }

        /// <summary>
        /// Runs after Update, so the camera aims at this frame's final position. If the model is
        /// farther than the squared threshold from the camera, it is moved back to m_OriginalPos
        /// before LookAt.
        /// </summary>
        protected virtual void LateUpdate()
        {
            if (m_CamIsLookAt && LegacyManagerSingletonBase<LegacySceneMgr>.Instance && LegacyManagerSingletonBase<LegacySceneMgr>.Instance.CurrentCam)
            {
                if (LegacyUnityTool.DistancePow(transform.position, LegacyManagerSingletonBase<LegacySceneMgr>.Instance.CurrentCam.transform.position) > m_CameraResetDistancePow)
                {
                    SetLocalPos(m_OriginalPos);
                }
                LegacyManagerSingletonBase<LegacySceneMgr>.Instance.CurrentCam.transform.LookAt(transform);
            }
        }

        /// <summary>
        /// Last step of the finish sequence: shows the achievement panel and hides the character.
        /// </summary>
        void dyg()
        {
            OpenPanel(LegacyUIPanelName.AchievementPanel);
            SetActive(false);
        }
    }
}
