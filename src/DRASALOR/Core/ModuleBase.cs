/*
 * Gives game modules one abstract base with short, guarded shortcuts to the scene, message,
 * character, UI and audio managers, plus helpers for touch gestures, text and material edits,
 * transform moves and DOTween tweens. Each manager wrapper first tests the manager's Instance and,
 * when it is missing, does nothing or returns a neutral value: false, null, default(T) or 0. Enum
 * arguments such as CharacterName, UIPanelName and AudioClipName are turned into strings with
 * ToString() before they reach a manager, so an enum member's name must match the key that manager
 * looks up. The typed send helpers each keep one lazily created message object per payload type,
 * refill it through Changer, and pass it to the virtual SendMsg, which forwards to MgrCenter. Many
 * helpers that take a Transform or renderer return their argument so calls can be chained, and
 * they skip null arguments quietly.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using HedgehogTeam.EasyTouch;

namespace DRASALOR.Core
{
    /// <summary>
    /// 功能基类
    /// </summary>
    public abstract class ModuleBase : MonoBase
    {
        //消息ID集合
        protected List<ushort> m_MsgIds;

        /// <summary>
        /// Cached outgoing message objects, one per payload type, each created on its first
        /// matching send and reused after that. Each call to a typed helper overwrites the id and
        /// value on the same instance and hands that same instance to SendMsg, so after a call the
        /// object holds only the most recent send of its type. m_Msg serves the id-only
        /// SendMsg(ushort), m_MsgI serves SendIntMsg, and the other fields follow the same pairing.
        /// </summary>
        protected MsgBase m_Msg;
        protected MsgInt m_MsgI;
        protected MsgFloat m_MsgF;
        protected MsgBool m_MsgB;
        protected MsgString m_MsgS;
        protected MsgVector2 m_MsgV2;
        protected MsgVector3 m_MsgV3;

        /// <summary>
        /// 启用IMAGETARGET
        /// </summary>
        protected bool IsUseImageTarget
        {
            // The && short-circuits, so when SceneMgr has no instance this reads false and the
            // manager's flag is never touched. The same null-guard pattern runs through
            // IsFirstEnterScene and IsARMode below, so all three report false both when the flag
            // is off and when no scene manager exists.
            get
            {
                return SceneMgr.Instance && SceneMgr.Instance.IsUseImageTarget;
            }
        }

        /// <summary>
        /// 是否是第一次进入场景
        /// </summary>
        protected bool IsFirstEnterScene
        {
            // Reads false when no SceneMgr instance exists, so a caller cannot tell "not the first
            // entry" apart from "no scene manager".
            get
            {
                return SceneMgr.Instance && SceneMgr.Instance.IsFirstEnterScene;
            }
        }

        /// <summary>
        /// AR模式
        /// </summary>
        protected bool IsARMode
        {
            // Reads false when no scene manager exists, so modules take their non-AR branch in
            // that case.
            get
            {
                return SceneMgr.Instance && SceneMgr.Instance.IsARMode;
            }
        }

        /// <summary>
        /// Null when there is no SceneMgr instance. CalMousePos tests this before using it and
        /// falls back to Vector3.zero when it is null.
        /// </summary>
        protected Camera CurrentCam
        {
            get
            {
                // The explicit early return keeps SceneMgr.Instance.CurrentCam from being read on
                // a missing manager. ShadowPlane and MainCharacter below use the same guard and
                // also return null.
                if (!SceneMgr.Instance) return null;
                return SceneMgr.Instance.CurrentCam;
            }
        }

        /// <summary>
        /// 阴影版
        /// </summary>
        protected Transform ShadowPlane
        {
            get
            {
                // Null with no scene manager, otherwise whatever the manager currently holds,
                // which may itself be null.
                if (!SceneMgr.Instance) return null;
                return SceneMgr.Instance.ShadowPlane;
            }
        }

        /// <summary>
        /// 场上人物
        /// </summary>
        protected Transform MainCharacter
        {
            get
            {
                // Callers must null-check the result, because it is null both when SceneMgr is
                // absent and when the manager has no character set.
                if (!SceneMgr.Instance) return null;
                return SceneMgr.Instance.MainCharacter;
            }
        }

        #region 消息系统
        /// <summary>
        /// 发送消息
        /// </summary>
        /// <param name="msg">消息</param>
        protected virtual void SendMsg(MsgBase msg)
        {
            // This is the single exit point for every send helper in this class, typed or generic.
            // When MgrCenter has no instance the message is dropped without any error. Because the
            // method is virtual, a subclass can override it to filter, log or redirect all
            // messages, and all the helpers below route through that override.
            if (MgrCenter.Instance)
            {
                MgrCenter.Instance.SendMsg(msg);
            }
        }

        /// <summary>
        /// 发送消息
        /// </summary>
        /// <param name="msgid">消息ID</param>
        protected void SendMsg(ushort msgid)
        {
            // Lazily creates the id-only message the first time it is needed. Changer then stamps
            // the id onto the reused instance, so two calls in a row, SendMsg(3) then SendMsg(7),
            // send the same object carrying 3 and then 7.
            if (m_Msg == null) m_Msg = new MsgBase();

            m_Msg.Changer(msgid);

            SendMsg(m_Msg);
        }

        /// <summary>
        /// 发送字符串消息
        /// </summary>
        /// <param name="msgid">字符串消息ID</param>
        /// <param name="value">字符串消息值</param>
        protected void SendStringMsg(ushort msgid, string value)
        {
            // Same reuse scheme as SendMsg(ushort), using the string message. The value is passed
            // to Changer as given, including null or empty strings.
            if (m_MsgS == null) m_MsgS = new MsgString();

            m_MsgS.Changer(msgid, value);

            SendMsg(m_MsgS);
        }

        /// <summary>
        /// 发送浮点消息
        /// </summary>
        /// <param name="msgid">浮点消息ID</param>
        /// <param name="value">浮点消息值</param>
        protected void SendFloatMsg(ushort msgid, float value)
        {
            // Reuses m_MsgF. For example, SendFloatMsg(10, 0.5f) followed by SendFloatMsg(11, 2f)
            // delivers one MsgFloat instance holding id 10 and 0.5, and then holding id 11 and 2.
            if (m_MsgF == null) m_MsgF = new MsgFloat();

            m_MsgF.Changer(msgid, value);

            SendMsg(m_MsgF);
        }

        /// <summary>
        /// 发送整型消息
        /// </summary>
        /// <param name="msgid">整型消息ID</param>
        /// <param name="value">整型消息值</param>
        protected void SendIntMsg(ushort msgid, int value)
        {
            // Same lazy-create, refill and send sequence, using the int message.
            if (m_MsgI == null) m_MsgI = new MsgInt();

            m_MsgI.Changer(msgid, value);

            SendMsg(m_MsgI);
        }

        /// <summary>
        /// 发送布尔型消息
        /// </summary>
        /// <param name="msgid">布尔型消息ID</param>
        /// <param name="value">布尔型消息值</param>
        protected void SendBoolMsg(ushort msgid, bool value)
        {
            // Same lazy-create, refill and send sequence, using the bool message.
            if (m_MsgB == null) m_MsgB = new MsgBool();

            m_MsgB.Changer(msgid, value);

            SendMsg(m_MsgB);
        }

        /// <summary>
        /// 发送二维向量消息
        /// </summary>
        /// <param name="msgid">二维向量消息ID</param>
        /// <param name="value">二维向量消息值</param>
        protected void SendV2Msg(ushort msgid, Vector2 value)
        {
            // Same scheme for Vector2 payloads. The vector is a struct, so the message receives
            // the value as it was at the moment of the call.
            if (m_MsgV2 == null) m_MsgV2 = new MsgVector2();

            m_MsgV2.Changer(msgid, value);

            SendMsg(m_MsgV2);
        }

        /// <summary>
        /// 发送三维向量消息
        /// </summary>
        /// <param name="msgid">三维向量消息ID</param>
        /// <param name="value">三维向量消息值</param>
        protected void SendV3Msg(ushort msgid, Vector3 value)
        {
            // Same scheme for Vector3 payloads, held in m_MsgV3.
            if (m_MsgV3 == null) m_MsgV3 = new MsgVector3();

            m_MsgV3.Changer(msgid, value);

            SendMsg(m_MsgV3);
        }

        /// <summary>
        /// 发送参数化的消息
        /// </summary>
        /// <typeparam name="T">参数模板</typeparam>
        protected void SendParamMsg<T>(MsgParam<T> msg, ushort msgid, T value)
        {
            // Unlike the typed helpers, the message object here belongs to the caller. If the
            // caller passes null, a new MsgParam is built, but only the local parameter points to
            // it; the caller's variable stays null. Each such call therefore sends a fresh object,
            // and reuse happens only when the caller keeps and passes its own instance.
            if (msg == null) msg = new MsgParam<T>();

            msg.Changer(msgid, value);

            SendMsg(msg);
        }

        /// <summary>
        /// 发送参数化的消息
        /// </summary>
        /// <typeparam name="T">参数模板</typeparam>
        /// <typeparam name="U">参数模板</typeparam>
        protected void SendParamMsg<T, U>(MsgParam<T, U> msg, ushort msgid, T value1, U value2)
        {
            // Two-value version of the caller-owned message send. A null msg again yields a new
            // object that is used once and never stored.
            if (msg == null) msg = new MsgParam<T, U>();

            msg.Changer(msgid, value1, value2);

            SendMsg(msg);
        }

        /// <summary>
        /// 发送参数化的消息
        /// </summary>
        /// <typeparam name="T">参数模板</typeparam>
        /// <typeparam name="U">参数模板</typeparam>
        /// <typeparam name="I">参数模板</typeparam>
        protected void SendParamMsg<T, U, I>(MsgParam<T, U, I> msg, ushort msgid, T value1, U value2, I value3)
        {
            // Three-value version. Changer receives all three values in order before the message
            // goes through the shared SendMsg path.
            if (msg == null) msg = new MsgParam<T, U, I>();

            msg.Changer(msgid, value1, value2, value3);

            SendMsg(msg);
        }
        #endregion

        #region 角色系统
        /// <summary>
        /// 展示角色
        /// </summary>
        /// <param name="characterName">角色类型名</param>
        protected void ShowCharacter(CharacterName characterName = CharacterName.Character)
        {
            // The enum is turned into its member name, so the default CharacterName.Character
            // reaches the manager as "Character". Without a CharacterMgr instance the call does
            // nothing.
            if (CharacterMgr.Instance)
            {
                CharacterMgr.Instance.ShowCharacter(characterName.ToString());
            }
        }

        /// <summary>
        /// 隐藏角色
        /// </summary>
        /// <param name="characterName">角色类型名</param>
        protected void HideCharacter(CharacterName characterName = CharacterName.Character)
        {
            // Uses the same name conversion as ShowCharacter. It is a no-op when there is no
            // character manager.
            if (CharacterMgr.Instance)
            {
                CharacterMgr.Instance.HideCharacter(characterName.ToString());
            }
        }

        /// <summary>
        /// 初始化角色
        /// </summary>
        /// <param name="characterName">角色类型名</param>
        protected void InitCharacter(CharacterName characterName = CharacterName.Character)
        {
            // Passes the enum member's name to the manager's init routine and does nothing when
            // CharacterMgr is absent.
            if (CharacterMgr.Instance)
            {
                CharacterMgr.Instance.InitCharacter(characterName.ToString());
            }
        }

        /// <summary>
        /// 刷新角色
        /// </summary>
        /// <param name="characterName">角色类型名</param>
        protected void RefreshCharacter(CharacterName characterName = CharacterName.Character)
        {
            // Forwards a refresh for the named character and is skipped silently when there is no
            // manager.
            if (CharacterMgr.Instance)
            {
                CharacterMgr.Instance.RefreshCharacter(characterName.ToString());
            }
        }

        /// <summary>
        /// 获取角色实例
        /// </summary>
        /// <param name="characterName">角色脚本类的类型名</param>
        /// <returns>角色脚本实例</returns>
        protected CharacterBase GetCharacter(CharacterName characterName = CharacterName.Character)
        {
            // Returns null when CharacterMgr is absent. Otherwise it returns whatever the manager
            // gives back for that name, which the caller should still null-check.
            if (!CharacterMgr.Instance) return null;
            return CharacterMgr.Instance.GetCharacter(characterName.ToString());
        }

        /// <summary>
        /// 获取角色脚本类型的实例
        /// </summary>
        /// <typeparam name="T">角色脚本类</typeparam>
        /// <param name="characterName">角色脚本类的类型名</param>
        /// <returns>角色脚本实例</returns>
        protected T GetCharacterT<T>(CharacterName characterName = CharacterName.Character, bool isAdd = true) where T : Component
        {
            // For a Component type, default(T) is null, so callers get null when there is no
            // manager. The isAdd flag is passed to the manager unchanged.
            if (!CharacterMgr.Instance) return default(T);
            return CharacterMgr.Instance.GetCharacterT<T>(characterName.ToString(), isAdd);
        }

        /// <summary>
        /// 隐藏所有镜头上的角色
        /// </summary>
        protected void HideAllCharacter()
        {
            // Acts on every character the manager tracks, with no name needed, and is skipped when
            // there is no manager.
            if (CharacterMgr.Instance)
            {
                CharacterMgr.Instance.HideAllCharacter();
            }
        }

        /// <summary>
        /// 初始化所有镜头上的角色
        /// </summary>
        protected void InitAllCharacter()
        {
            // Counterpart of HideAllCharacter for initialising every character the manager holds.
            if (CharacterMgr.Instance)
            {
                CharacterMgr.Instance.InitAllCharacter();
            }
        }
        #endregion

        #region UI系统
        /// <summary>
        /// 指定UI界面是否已经打开
        /// </summary>
        /// <param name="uiName">UI界面名</param>
        public bool HasItBeenOpened(UIPanelName uiName)
        {
            // Unlike the other UI helpers this one is public, so outside code can query panel
            // state. It returns false when there is no UIMgr instance, so a missing manager looks
            // the same as a closed panel.
            if (!UIMgr.Instance) return false;
            return UIMgr.Instance.HasItBeenOpened(uiName.ToString());
        }

        /// <summary>
        /// 打开UI界面
        /// </summary>
        /// <param name="uiName">UI界面名</param>
        /// <param name="objs">可变长度参</param>
        protected void OpenUIView(UIPanelName uiName, params object[] objs)
        {
            // The panel key is the enum member's name. The objs array is forwarded as is, and
            // OpenUIViews below calls this without any extra arguments.
            if (UIMgr.Instance)
            {
                UIMgr.Instance.OpenPanel(uiName.ToString(), objs);
            }
        }

        /// <summary>
        /// 打开UI界面
        /// </summary>
        /// <param name="uiName">UI界面名</param>
        protected void OpenUIViews(params UIPanelName[] uiName)
        {
            // A null or empty array is skipped. Otherwise each panel is opened in array order with
            // no extra arguments, and a name listed twice is opened twice. The same loop shape is
            // used by CloseUIViews, ShowUIViews, HideUIViews, InitUIViews, EnableUIViews and
            // DisableUIViews.
            if (!ArrayEx.IsNullOrEmpty(uiName))
            {
                for (int i = 0; i < uiName.Length; i++)
                {
                    OpenUIView(uiName[i]);
                }
            }
        }

        /// <summary>
        /// 关闭UI界面
        /// </summary>
        /// <param name="uiName">UI界面名</param>
        /// <param name="objs">可变长度参</param>
        protected void CloseUIView(UIPanelName uiName, params object[] objs)
        {
            // Forwards the close request by name together with any extra arguments, and does
            // nothing without a UI manager.
            if (UIMgr.Instance)
            {
                UIMgr.Instance.ClosePanel(uiName.ToString(), objs);
            }
        }

        /// <summary>
        /// 关闭UI界面
        /// </summary>
        /// <param name="uiName">UI界面名</param>
        protected void CloseUIViews(params UIPanelName[] uiName)
        {
            // Closes each listed panel in order with no extra arguments. A null or empty list does
            // nothing.
            if (!ArrayEx.IsNullOrEmpty(uiName))
            {
                for (int i = 0; i < uiName.Length; i++)
                {
                    CloseUIView(uiName[i]);
                }
            }
        }

        /// <summary>
        /// 展示UI界面
        /// </summary>
        /// <param name="uiName">UI界面名</param>
        /// <param name="objs">可变长度参</param>
        protected void ShowUIView(UIPanelName uiName, params object[] objs)
        {
            // Show is a separate manager call from Open. Only the name and argument forwarding
            // happen here.
            if (UIMgr.Instance)
            {
                UIMgr.Instance.ShowPanel(uiName.ToString(), objs);
            }
        }

        /// <summary>
        /// 展示UI界面
        /// </summary>
        /// <param name="uiName">UI界面名</param>
        protected void ShowUIViews(params UIPanelName[] uiName)
        {
            // Shows each listed panel in order. A null or empty list is ignored.
            if (!ArrayEx.IsNullOrEmpty(uiName))
            {
                for (int i = 0; i < uiName.Length; i++)
                {
                    ShowUIView(uiName[i]);
                }
            }
        }

        /// <summary>
        /// 隐藏UI界面
        /// </summary>
        /// <param name="uiName">UI界面名</param>
        /// <param name="objs">可变长度参</param>
        protected void HideUIView(UIPanelName uiName, params object[] objs)
        {
            // Forwards the hide request. It is a no-op when UIMgr is absent.
            if (UIMgr.Instance)
            {
                UIMgr.Instance.HidePanel(uiName.ToString(), objs);
            }
        }

        /// <summary>
        /// 隐藏UI界面
        /// </summary>
        /// <param name="uiName">UI界面名</param>
        protected void HideUIViews(params UIPanelName[] uiName)
        {
            // Hides each listed panel in order, skipping a null or empty array.
            if (!ArrayEx.IsNullOrEmpty(uiName))
            {
                for (int i = 0; i < uiName.Length; i++)
                {
                    HideUIView(uiName[i]);
                }
            }
        }

        /// <summary>
        /// 初始化指定UI界面
        /// </summary>
        /// <param name="uiName">UI界面名</param>
        /// <param name="objs">可变长度参</param>
        protected void InitUIView(UIPanelName uiName, params object[] objs)
        {
            // Forwards an init request for one panel along with its extra arguments.
            if (UIMgr.Instance)
            {
                UIMgr.Instance.InitPanel(uiName.ToString(), objs);
            }
        }

        /// <summary>
        /// 初始化指定UI界面
        /// </summary>
        /// <param name="uiName">UI界面名</param>
        protected void InitUIViews(params UIPanelName[] uiName)
        {
            // Initialises each listed panel in order with no extra arguments.
            if (!ArrayEx.IsNullOrEmpty(uiName))
            {
                for (int i = 0; i < uiName.Length; i++)
                {
                    InitUIView(uiName[i]);
                }
            }
        }

        /// <summary>
        /// 激活UI界面
        /// </summary>
        /// <param name="uiName">UI界面名</param>
        /// <param name="objs">可变长度参</param>
        protected void EnableUIView(UIPanelName uiName, params object[] objs)
        {
            // Forwards the enable request by name. It does nothing when there is no UI manager.
            if (UIMgr.Instance)
            {
                UIMgr.Instance.EnablePanel(uiName.ToString(), objs);
            }
        }

        /// <summary>
        /// 激活UI界面
        /// </summary>
        /// <param name="uiName">UI界面名</param>
        protected void EnableUIViews(params UIPanelName[] uiName)
        {
            // Enables each listed panel in order. Null or empty input is skipped.
            if (!ArrayEx.IsNullOrEmpty(uiName))
            {
                for (int i = 0; i < uiName.Length; i++)
                {
                    EnableUIView(uiName[i]);
                }
            }
        }

        /// <summary>
        /// 失能UI界面
        /// </summary>
        /// <param name="uiName">UI界面名</param>
        /// <param name="objs">可变长度参</param>
        protected void DisableUIView(UIPanelName uiName, params object[] objs)
        {
            // Forwards the disable request by name, paired with EnableUIView.
            if (UIMgr.Instance)
            {
                UIMgr.Instance.DisablePanel(uiName.ToString(), objs);
            }
        }

        /// <summary>
        /// 失能UI界面
        /// </summary>
        /// <param name="uiName">UI界面名</param>
        protected void DisableUIViews(params UIPanelName[] uiName)
        {
            // Disables each listed panel in order. Null or empty input is skipped.
            if (!ArrayEx.IsNullOrEmpty(uiName))
            {
                for (int i = 0; i < uiName.Length; i++)
                {
                    DisableUIView(uiName[i]);
                }
            }
        }

        /// <summary>
        /// 获取UI界面的实例
        /// </summary>
        /// <param name="uiName">UI界面名</param>
        /// <returns>UI界面脚本实例</returns>
        protected UIBase GetUIView(UIPanelName uiName)
        {
            // Returns null when UIMgr is absent. Otherwise it returns the manager's lookup result
            // for the enum name.
            if (!UIMgr.Instance) return null;
            return UIMgr.Instance.GetPanel(uiName.ToString());
        }

        /// <summary>
        /// 获取UI界面脚本类型的实例
        /// </summary>
        /// <typeparam name="T">UI界面脚本的类型</typeparam>
        /// <param name="uiName">UI界面名</param>
        /// <returns>UI界面脚本实例</returns>
        protected T GetUIViewT<T>(UIPanelName uiName, bool isAdd = true) where T : Component
        {
            // Gives a null component without a manager. isAdd is forwarded unchanged to GetPanelT.
            if (!UIMgr.Instance) return default(T);
            return UIMgr.Instance.GetPanelT<T>(uiName.ToString(), isAdd);
        }

        /// <summary>
        /// 关闭所有UI界面
        /// </summary>
        protected void CloseAllUIView()
        {
            if (UIMgr.Instance)
            {
                // Closes every panel the manager tracks in a single call.
                UIMgr.Instance.CloseAllUIPanel();
            }
        }

        /// <summary>
        /// 初始化所有UI界面
        /// </summary>
        protected void InitAllUIView()
        {
            if (UIMgr.Instance)
            {
                // Runs the manager's init for every panel it tracks.
                UIMgr.Instance.InitAllPanel();
            }
        }
        #endregion

        #region 音乐系统
        #region UI界面的音效相关
        /// <summary>
        /// 播放当前的UI界面的音效
        /// </summary>
        /// <param name="isStopPlaying">是否停止正在播放的音效</param>
        protected void PlayCurrentUIEffectMusic(bool isStopPlaying = true)
        {
            // isStopPlaying defaults to true and is forwarded as is. Nothing happens without an
            // AudioMgr instance.
            if (AudioMgr.Instance)
            {
                AudioMgr.Instance.PlayCurrentUIEffectMusic(isStopPlaying);
            }
        }

        /// <summary>
        /// 播放指定UI界面的音效
        /// </summary>
        /// <param name="audioName">音效名</param>
        /// <param name="isLoop">是否开启循环播放</param>
        /// <returns>持续时间</returns>
        protected float PlayUIEffectMusic(AudioClipName audioName, bool isLoop = false)
        {
            // Returns 0 when AudioMgr is absent, so code that waits on the returned duration
            // continues at once. Otherwise the clip key is the enum member's name.
            if (!AudioMgr.Instance) return 0;
            return AudioMgr.Instance.PlayUIEffectMusic(audioName.ToString(), isLoop);
        }

        /// <summary>
        /// 播放指定UI界面的音效
        /// </summary>
        /// <param name="audioClip">音效剪辑</param>
        /// <param name="isLoop">是否开启循环播放</param>
        protected float PlayUIEffectMusic(AudioClip audioClip, bool isLoop = false)
        {
            // Overload that takes a clip object instead of a name. It returns the manager's value,
            // or 0 with no manager.
            if (!AudioMgr.Instance) return 0;
            return AudioMgr.Instance.PlayUIEffectMusic(audioClip, isLoop);
        }

        /// <summary>
        /// 播放指定UI界面的音效
        /// </summary>
        /// <param name="audioName">音效剪辑名</param>
        /// <param name="isLoop">是否开启循环播放</param>
        protected float PlayUIEffectMusic(string audioName, bool isLoop = false)
        {
            // String overload, used when the clip name is not an AudioClipName member. The name is
            // passed through unchanged.
            if (!AudioMgr.Instance) return 0;
            return AudioMgr.Instance.PlayUIEffectMusic(audioName, isLoop);
        }
        #endregion

        #region 角色的音效相关
        /// <summary>
        /// 播放当前的角色的音效
        /// </summary>
        /// <param name="isStopPlaying">是否停止正在播放的音效</param>
        protected void PlayCurrentCharacterEffectMusic(bool isStopPlaying = true)
        {
            // Character-channel counterpart of PlayCurrentUIEffectMusic, with isStopPlaying
            // defaulting to true.
            if (AudioMgr.Instance)
            {
                AudioMgr.Instance.PlayCurrentCharacterEffectMusic(isStopPlaying);
            }
        }

        /// <summary>
        /// 播放指定角色的音效
        /// </summary>
        /// <param name="audioName">音效名</param>
        /// <param name="isLoop">是否开启循环播放</param>
        /// <returns>持续时间</returns>
        protected float PlayCharacterEffectMusic(AudioClipName audioName, bool isLoop = false)
        {
            // Plays a character clip by enum name and returns the manager's value, or 0 when there
            // is no AudioMgr.
            if (!AudioMgr.Instance) return 0;
            return AudioMgr.Instance.PlayCharacterEffectMusic(audioName.ToString(), isLoop);
        }

        /// <summary>
        /// 播放指定角色的音效
        /// </summary>
        /// <param name="audioClip">音效剪辑</param>
        /// <param name="isLoop">是否开启循环播放</param>
        protected float PlayCharacterEffectMusic(AudioClip audioClip, bool isLoop = false)
        {
            if (!AudioMgr.Instance) return 0;
            // Clip-object overload for the character channel. It returns 0 without a manager.
            return AudioMgr.Instance.PlayCharacterEffectMusic(audioClip, isLoop);
        }

        /// <summary>
        /// 播放指定角色的音效
        /// </summary>
        /// <param name="audioName">音效剪辑名</param>
        /// <param name="isLoop">是否开启循环播放</param>
        protected float PlayCharacterEffectMusic(string audioName, bool isLoop = false)
        {
            if (!AudioMgr.Instance) return 0;
            // String-name overload for the character channel, passed through unchanged.
            return AudioMgr.Instance.PlayCharacterEffectMusic(audioName, isLoop);
        }
        #endregion

        #region 其他界面的音效相关
        /// <summary>
        /// 播放当前的其他界面的音效
        /// </summary>
        /// <param name="isStopPlaying">是否停止正在播放的音效</param>
        protected void PlayCurrentOtherEffectMusic(bool isStopPlaying = true)
        {
            if (AudioMgr.Instance)
            {
                // Third channel, alongside the UI and character channels. It follows the same
                // guard and default of true.
                AudioMgr.Instance.PlayCurrentOtherEffectMusic(isStopPlaying);
            }
        }

        /// <summary>
        /// 播放指定其他界面的音效
        /// </summary>
        /// <param name="audioName">音效名</param>
        /// <param name="isLoop">是否开启循环播放</param>
        /// <returns>持续时间</returns>
        protected float PlayOtherEffectMusic(AudioClipName audioName, bool isLoop = false)
        {
            if (!AudioMgr.Instance) return 0;
            // Plays an other-channel clip by enum name. It returns 0 when AudioMgr is absent.
            return AudioMgr.Instance.PlayOtherEffectMusic(audioName.ToString(), isLoop);
        }

        /// <summary>
        /// 播放指定其他界面的音效
        /// </summary>
        /// <param name="audioClip">音效剪辑</param>
        /// <param name="isLoop">是否开启循环播放</param>
        protected float PlayOtherEffectMusic(AudioClip audioClip, bool isLoop = false)
        {
            if (!AudioMgr.Instance) return 0;
            // Clip-object overload for the other channel.
            return AudioMgr.Instance.PlayOtherEffectMusic(audioClip, isLoop);
        }

        /// <summary>
        /// 播放指定其他界面的音效
        /// </summary>
        /// <param name="audioName">音效剪辑名</param>
        /// <param name="isLoop">是否开启循环播放</param>
        protected float PlayOtherEffectMusic(string audioName, bool isLoop = false)
        {
            if (!AudioMgr.Instance) return 0;
            // String-name overload for the other channel.
            return AudioMgr.Instance.PlayOtherEffectMusic(audioName, isLoop);
        }
        #endregion

        /// <summary>
        /// 暂停UI界面的音效
        /// </summary>
        protected void PauseUIEffectMusic()
        {
            if (AudioMgr.Instance)
            {
                // Each channel has its own pause, unpause and stop wrapper. All of them are
                // skipped silently without an AudioMgr instance.
                AudioMgr.Instance.PauseUIEffectMusic();
            }
        }

        /// <summary>
        /// 暂停角色的音效
        /// </summary>
        protected void PauseCharacterEffectMusic()
        {
            if (AudioMgr.Instance)
            {
                // Pauses only the character channel.
                AudioMgr.Instance.PauseCharacterEffectMusic();
            }
        }

        /// <summary>
        /// 暂停其他界面的音效
        /// </summary>
        protected void PauseOtherEffectMusic()
        {
            if (AudioMgr.Instance)
            {
                // Pauses only the other channel.
                AudioMgr.Instance.PauseOtherEffectMusic();
            }
        }

        /// <summary>
        /// 继续UI界面的音效
        /// </summary>
        protected void UnpauseUIEffectMusic()
        {
            if (AudioMgr.Instance)
            {
                // Resumes the UI channel after PauseUIEffectMusic.
                AudioMgr.Instance.UnpauseUIEffectMusic();
            }
        }

        /// <summary>
        /// 继续角色的音效
        /// </summary>
        protected void UnpauseCharacterEffectMusic()
        {
            if (AudioMgr.Instance)
            {
                // Resumes the character channel.
                AudioMgr.Instance.UnpauseCharacterEffectMusic();
            }
        }

        /// <summary>
        /// 继续其他界面的音效
        /// </summary>
        protected void UnpauseOtherEffectMusic()
        {
            if (AudioMgr.Instance)
            {
                // Resumes the other channel.
                AudioMgr.Instance.UnpauseOtherEffectMusic();
            }
        }

        /// <summary>
        /// 停止UI界面的音效
        /// </summary>
        protected void StopUIEffectMusic()
        {
            if (AudioMgr.Instance)
            {
                // Stops only the UI channel. StopAllEffectMusic below covers every channel at
                // once.
                AudioMgr.Instance.StopUIEffectMusic();
            }
        }

        /// <summary>
        /// 停止角色的音效
        /// </summary>
        protected void StopCharacterEffectMusic()
        {
            if (AudioMgr.Instance)
            {
                // Stops only the character channel.
                AudioMgr.Instance.StopCharacterEffectMusic();
            }
        }

        /// <summary>
        /// 停止其他界面的音效
        /// </summary>
        protected void StopOtherEffectMusic()
        {
            if (AudioMgr.Instance)
            {
                // Stops only the other channel.
                AudioMgr.Instance.StopOtherEffectMusic();
            }
        }

        /// <summary>
        /// 停止所有音效
        /// </summary>
        protected void StopAllEffectMusic()
        {
            if (AudioMgr.Instance)
            {
                // One manager call covering all effect channels.
                AudioMgr.Instance.StopAllEffectMusic();
            }
        }

        /// <summary>
        /// 设置UI界面音效的播放音量
        /// </summary>
        /// <param name="volume">播放音量</param>
        protected void SetUIEffectVolume(float volume = 1)
        {
            if (AudioMgr.Instance)
            {
                // The default volume is 1. No clamping happens here, so any range check is left to
                // AudioMgr.
                AudioMgr.Instance.SetUIEffectVolume(volume);
            }
        }

        /// <summary>
        /// 设置角色音效的播放音量
        /// </summary>
        /// <param name="volume">播放音量</param>
        protected void SetCharacterEffectVolume(float volume = 1)
        {
            if (AudioMgr.Instance)
            {
                // Sets the character channel volume, with a default of 1 and no clamping in this
                // method.
                AudioMgr.Instance.SetCharacterEffectVolume(volume);
            }
        }

        /// <summary>
        /// 设置其他界面音效的播放音量
        /// </summary>
        /// <param name="volume">播放音量</param>
        protected void SetOtherEffectVolume(float volume = 1)
        {
            if (AudioMgr.Instance)
            {
                // Sets the other channel volume, with a default of 1.
                AudioMgr.Instance.SetOtherEffectVolume(volume);
            }
        }

        /// <summary>
        /// 设置所有音效的播放音量
        /// </summary>
        /// <param name="volume">播放音量</param>
        protected void SetAllEffectVolume(float volume = 1)
        {
            if (AudioMgr.Instance)
            {
                // Sets all effect channels at once, with a default of 1.
                AudioMgr.Instance.SetAllEffectVolume(volume);
            }
        }
        #endregion

        #region 鼠标相关
        /// <summary>
        /// Maps the first touch onto a world point at the depth of the given transform, or of this
        /// object's own Transform when tran is null. It returns Vector3.zero when there is no
        /// current camera or no active touch, and that is indistinguishable from a real hit at the
        /// world origin. It reads only Input touches, not mouse input.
        /// </summary>
        protected Vector3 CalMousePos(Transform tran = null)
        {
            if (CurrentCam)
            {
                Transform m_Cam = CurrentCam.transform;

                // The depth is the target's distance from the camera measured along the camera's
                // forward axis. For example, a camera at (0,0,0) facing +Z and a target at (2,0,5)
                // give 5. ScreenToWorldPoint takes its z as this distance in front of the camera,
                // so the returned point lies on the plane through the target parallel to the view
                // plane.
                float depth = Vector3.Dot(((tran) ? tran : Transform).position - m_Cam.position, m_Cam.forward);

                if (Input.touchCount > 0)
                {
                    // Only touch index 0 is used. With two fingers down, the second is ignored.
                    return CurrentCam.ScreenToWorldPoint(new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, depth));
                }
            }
            return Vector3.zero;
        }
        #endregion

        #region EasyTouch方法
        /// <summary>
        /// Adds the action as a listener when both the component and the action are present, and
        /// otherwise skips quietly. It returns the component either way, so calls can be chained.
        /// Listeners added here are never removed by this class.
        /// </summary>
        protected QuickTwist AddTwistEvent(QuickTwist twist, UnityAction<Gesture> action)
        {
            if (twist && action != null)
            {
                twist.onTwistAction.AddListener(action);
            }
            return twist;
        }

        /// <summary>
        /// Same pattern, hooking the pinch component's onPinchAction.
        /// </summary>
        protected QuickPinch AddPinchEvent(QuickPinch pinch, UnityAction<Gesture> action)
        {
            if (pinch && action != null)
            {
                pinch.onPinchAction.AddListener(action);
            }
            return pinch;
        }

        /// <summary>
        /// Same pattern, hooking onSwipeAction.
        /// </summary>
        protected QuickSwipe AddSwipeEvent(QuickSwipe swipe, UnityAction<Gesture> action)
        {
            if (swipe && action != null)
            {
                swipe.onSwipeAction.AddListener(action);
            }
            return swipe;
        }

        /// <summary>
        /// Drag offers three separate events: during the drag, at start and at end. Each has its
        /// own helper, and this one hooks onDrag.
        /// </summary>
        protected QuickDrag AddDragEvent(QuickDrag drag, UnityAction<Gesture> action)
        {
            if (drag && action != null)
            {
                drag.onDrag.AddListener(action);
            }
            return drag;
        }

        /// <summary>
        /// Hooks onDragStart on the same drag component.
        /// </summary>
        protected QuickDrag AddDragStartEvent(QuickDrag drag, UnityAction<Gesture> action)
        {
            if (drag && action != null)
            {
                drag.onDragStart.AddListener(action);
            }
            return drag;
        }

        /// <summary>
        /// Hooks onDragEnd on the same drag component.
        /// </summary>
        protected QuickDrag AddDragEndEvent(QuickDrag drag, UnityAction<Gesture> action)
        {
            if (drag && action != null)
            {
                drag.onDragEnd.AddListener(action);
            }
            return drag;
        }

        /// <summary>
        /// The single touch component exposes enter, over and exit events, each wired by its own
        /// helper. This one hooks onTouchEnter.
        /// </summary>
        protected QuickEnterOverExist AddTouchEnterEvent(QuickEnterOverExist quick, UnityAction<Gesture> action)
        {
            if (quick && action != null)
            {
                quick.onTouchEnter.AddListener(action);
            }
            return quick;
        }

        /// <summary>
        /// Hooks onTouchOver.
        /// </summary>
        protected QuickEnterOverExist AddTouchOverEvent(QuickEnterOverExist quick, UnityAction<Gesture> action)
        {
            if (quick && action != null)
            {
                quick.onTouchOver.AddListener(action);
            }
            return quick;
        }

        /// <summary>
        /// Hooks onTouchExit.
        /// </summary>
        protected QuickEnterOverExist AddTouchExitEvent(QuickEnterOverExist quick, UnityAction<Gesture> action)
        {
            if (quick && action != null)
            {
                quick.onTouchExit.AddListener(action);
            }
            return quick;
        }
        #endregion

        #region UI相关方法
        /// <summary>
        /// 设置文本为空
        /// </summary>
        /// <param name="mesh">3D字符串</param>
        /// <returns>3D字符串</returns>
        protected TextMesh SetTextNull(TextMesh mesh)
        {
            // A null mesh is skipped. The mesh is returned in every case, so calls can be chained.
            if (mesh)
            {
                mesh.text = string.Empty;
            }
            return mesh;
        }

        /// <summary>
        /// 设置文本
        /// </summary>
        /// <param name="mesh">3D字符串</param>
        /// <param name="str">字符串值</param>
        /// <returns>3D字符串</returns>
        protected TextMesh SetText(TextMesh mesh, string str)
        {
            // A null or empty str leaves the existing text untouched, so this method cannot clear
            // text; SetTextNull does that.
            if (mesh && !StringEx.IsNullOrEmpty(str))
            {
                mesh.text = str;
            }
            return mesh;
        }

        /// <summary>
        /// 设置一组文本
        /// </summary>
        /// <param name="mesh">3D字符串数组</param>
        /// <param name="str">字符串值</param>
        protected void SetTexts(TextMesh[] mesh, string str)
        {
            // Writes the same string to every mesh in the array. Each element goes through
            // SetText, so null entries are skipped and an empty str changes nothing.
            if (!ArrayEx.IsNullOrEmpty(mesh))
            {
                for (int i = 0, max = mesh.Length; i < max; i++)
                {
                    SetText(mesh[i], str);
                }
            }
        }

        /// <summary>
        /// 设置材质
        /// </summary>
        /// <param name="mesh">网格渲染器</param>
        /// <param name="material">材质</param>
        protected void SetMaterial(Renderer mesh, Material material)
        {
            if (mesh)
            {
                // Renderer.material replaces only the renderer's main material slot. Other slots
                // keep their materials.
                mesh.material = material;
            }
        }

        /// <summary>
        /// 设置一组材质
        /// </summary>
        /// <param name="mesh">网格渲染器</param>
        /// <param name="material">材质</param>
        protected void SetMaterials(Renderer mesh, Material material)
        {
            if (mesh)
            {
                // The materials getter returns an array. Changing its entries does not affect the
                // renderer until the array is assigned back, which is why the loop is followed by
                // the setter below. The slot count stays the same, and every slot receives the
                // same material.
                Material[] materials = mesh.materials;
                for (int i = 0; i < materials.Length; i++)
                {
                    materials[i] = material;
                }
                mesh.materials = materials;
            }
        }

        /// <summary>
        /// 设置一组材质
        /// </summary>
        /// <param name="mesh">网格渲染器</param>
        /// <param name="material">材质</param>
        protected void SetMaterials(Renderer[] mesh, Material material)
        {
            // Each renderer goes through SetMaterial, so only its main slot is replaced. This
            // differs from SetMaterials(Renderer, Material), which fills every slot.
            if (!ArrayEx.IsNullOrEmpty<Renderer>(mesh))
            {
                for (int i = 0, max = mesh.Length; i < max; i++)
                {
                    SetMaterial(mesh[i], material);
                }
            }
        }

        /// <summary>
        /// 设置材质颜色
        /// </summary>
        /// <param name="mesh">网格渲染器</param>
        /// <param name="color">材质颜色</param>
        protected void SetMaterialColor(Renderer mesh, Color color)
        {
            if (mesh)
            {
                // Using material rather than sharedMaterial makes Unity give this renderer its own
                // material instance, so other renderers using the same asset keep their color.
                mesh.material.color = color;
            }
        }

        /// <summary>
        /// 设置一组材质的颜色
        /// </summary>
        /// <param name="mesh">网格渲染器</param>
        /// <param name="color">材质颜色</param>
        protected void SetMaterialsColor(Renderer mesh, Color color)
        {
            if (mesh)
            {
                // No assign-back is needed here, because color is set directly on the renderer's
                // own material objects from the getter rather than by swapping array entries.
                Material[] materials = mesh.materials;

                foreach (Material material in materials)
                {
                    material.color = color;
                }
            }
        }

        /// <summary>
        /// 设置一组材质的颜色
        /// </summary>
        /// <param name="mesh">网格渲染器</param>
        /// <param name="color">材质颜色</param>
        protected void SetMaterialsColor(Renderer[] mesh, Color color)
        {
            // Goes through SetMaterialColor, so for each renderer only the main material is
            // tinted, not every slot.
            if (!ArrayEx.IsNullOrEmpty<Renderer>(mesh))
            {
                for (int i = 0, max = mesh.Length; i < max; i++)
                {
                    SetMaterialColor(mesh[i], color);
                }
            }
        }

        /// <summary>
        /// 设置材质颜色
        /// </summary>
        /// <param name="mesh">网格渲染器</param>
        /// <param name="alpha">透明度</param>
        protected void SetMaterialColor(Renderer mesh, float alpha = 0)
        {
            if (mesh)
            {
                // alpha is on a 0 to 255 scale and is divided down to Unity's 0 to 1 range, while
                // RGB is forced to white. For example, alpha 128 gives about 0.502, and the
                // default of 0 gives an alpha of 0.
                mesh.material.color = new Color(1, 1, 1, alpha / 255);
            }
        }

        /// <summary>
        /// 设置一组材质的颜色
        /// </summary>
        /// <param name="mesh">网格渲染器</param>
        /// <param name="alpha">透明度</param>
        protected void SetMaterialsColor(Renderer mesh, float alpha = 0)
        {
            if (mesh)
            {
                // Every material slot on this renderer gets white with the scaled alpha.
                Material[] materials = mesh.materials;

                foreach (Material material in materials)
                {
                    material.color = new Color(1, 1, 1, alpha / 255);
                }
            }
        }

        /// <summary>
        /// 设置一组材质的颜色
        /// </summary>
        /// <param name="mesh">网格渲染器</param>
        /// <param name="alpha">透明度</param>
        protected void SetMaterialsColor(Renderer[] mesh, float alpha = 0)
        {
            // Applies the alpha to the main material of each renderer only, through
            // SetMaterialColor.
            if (!ArrayEx.IsNullOrEmpty(mesh))
            {
                for (int i = 0, max = mesh.Length; i < max; i++)
                {
                    SetMaterialColor(mesh[i], alpha);
                }
            }
        }

        /// <summary>
        /// 设置材质颜色
        /// </summary>
        /// <param name="mesh">网格渲染器</param>
        /// <param name="r">红色色调</param>
        /// <param name="g">绿色色调</param>
        /// <param name="b">蓝色色调</param>
        /// <param name="a">透明度</param>
        protected void SetMaterialColor(Renderer mesh, float r, float g, float b, float a = 0)
        {
            if (mesh)
            {
                // Each channel is given on a 0 to 255 scale and divided by 255 as a float. For
                // example, (255, 128, 0, 255) becomes (1, about 0.502, 0, 1). Because a defaults
                // to 0, leaving it out gives an alpha of 0.
                mesh.material.color = new Color(r / 255, g / 255, b / 255, a / 255);
            }
        }

        /// <summary>
        /// 设置一组材质的颜色
        /// </summary>
        /// <param name="mesh">网格渲染器</param>
        /// <param name="r">红色色调</param>
        /// <param name="g">绿色色调</param>
        /// <param name="b">蓝色色调</param>
        /// <param name="a">透明度</param>
        protected void SetMaterialsColor(Renderer mesh, float r, float g, float b, float a = 0)
        {
            if (mesh)
            {
                // Applies the same scaled RGBA to every slot of this renderer.
                Material[] materials = mesh.materials;

                foreach (Material material in materials)
                {
                    material.color = new Color(r / 255, g / 255, b / 255, a / 255);
                }
            }
        }

        /// <summary>
        /// 设置一组材质的颜色
        /// </summary>
        /// <param name="mesh">网格渲染器</param>
        /// <param name="r">红色色调</param>
        /// <param name="g">绿色色调</param>
        /// <param name="b">蓝色色调</param>
        /// <param name="a">透明度</param>
        protected void SetMaterialsColor(Renderer[] mesh, float r, float g, float b, float a = 0)
        {
            // Tints only the main material of each renderer in the array.
            if (!ArrayEx.IsNullOrEmpty<Renderer>(mesh))
            {
                for (int i = 0, max = mesh.Length; i < max; i++)
                {
                    SetMaterialColor(mesh[i], r, g, b, a);
                }
            }
        }

        /// <summary>
        /// 设置材质
        /// </summary>
        /// <param name="mesh">网格渲染器</param>
        /// <param name="material">材质</param>
        protected void SetSharedMaterial(Renderer mesh, Material material)
        {
            if (mesh)
            {
                // sharedMaterial is the material object itself, not a per-renderer copy. Assigning
                // it does not create an instance.
                mesh.sharedMaterial = material;
            }
        }

        /// <summary>
        /// 设置一组材质
        /// </summary>
        /// <param name="mesh">网格渲染器</param>
        /// <param name="material">材质</param>
        protected void SetSharedMaterials(Renderer mesh, Material material)
        {
            if (mesh)
            {
                // The shared array must be written back, as with materials. The difference is that
                // every slot then points at the same material object.
                Material[] materials = mesh.sharedMaterials;
                for (int i = 0; i < materials.Length; i++)
                {
                    materials[i] = material;
                }
                mesh.sharedMaterials = materials;
            }
        }

        /// <summary>
        /// 设置一组材质
        /// </summary>
        /// <param name="mesh">网格渲染器数组</param>
        /// <param name="material">材质</param>
        protected void SetSharedMaterials(Renderer[] mesh, Material material)
        {
            // Replaces only the main shared slot of each renderer, through SetSharedMaterial.
            if (!ArrayEx.IsNullOrEmpty<Renderer>(mesh))
            {
                for (int i = 0, max = mesh.Length; i < max; i++)
                {
                    SetSharedMaterial(mesh[i], material);
                }
            }
        }

        /// <summary>
        /// 设置材质颜色
        /// </summary>
        /// <param name="mesh">网格渲染器</param>
        /// <param name="color">材质颜色</param>
        protected void SetSharedMaterialColor(Renderer mesh, Color color)
        {
            if (mesh)
            {
                // Changes the color on the shared material itself, so every renderer using that
                // material shows the new color.
                mesh.sharedMaterial.color = color;
            }
        }

        /// <summary>
        /// 设置一组材质的颜色
        /// </summary>
        /// <param name="mesh">网格渲染器</param>
        /// <param name="color">材质颜色</param>
        protected void SetSharedMaterialsColor(Renderer mesh, Color color)
        {
            if (mesh)
            {
                // Recolors each shared material object on this renderer, which affects every other
                // renderer that uses those materials too.
                Material[] materials = mesh.sharedMaterials;

                foreach (Material material in materials)
                {
                    material.color = color;
                }
            }
        }

        /// <summary>
        /// 设置一组材质的颜色
        /// </summary>
        /// <param name="mesh">网格渲染器</param>
        /// <param name="color">材质颜色</param>
        protected void SetSharedMaterialsColor(Renderer[] mesh, Color color)
        {
            // Recolors only the main shared material of each renderer.
            if (!ArrayEx.IsNullOrEmpty<Renderer>(mesh))
            {
                for (int i = 0, max = mesh.Length; i < max; i++)
                {
                    SetSharedMaterialColor(mesh[i], color);
                }
            }
        }

        /// <summary>
        /// 设置材质颜色
        /// </summary>
        /// <param name="mesh">网格渲染器</param>
        /// <param name="alpha">透明度</param>
        protected void SetSharedMaterialColor(Renderer mesh, float alpha = 0)
        {
            if (mesh)
            {
                // Uses the same 0 to 255 alpha scaling with white RGB as SetMaterialColor, but
                // applied to the shared material.
                mesh.sharedMaterial.color = new Color(1, 1, 1, alpha / 255);
            }
        }

        /// <summary>
        /// 设置一组材质的颜色
        /// </summary>
        /// <param name="mesh">网格渲染器</param>
        /// <param name="alpha">透明度</param>
        protected void SetSharedMaterialsColor(Renderer mesh, float alpha = 0)
        {
            if (mesh)
            {
                // Every shared slot gets white with the scaled alpha.
                Material[] materials = mesh.sharedMaterials;

                foreach (Material material in materials)
                {
                    material.color = new Color(1, 1, 1, alpha / 255);
                }
            }
        }

        /// <summary>
        /// 设置一组材质的颜色
        /// </summary>
        /// <param name="mesh">网格渲染器</param>
        /// <param name="alpha">透明度</param>
        protected void SetSharedMaterialsColor(Renderer[] mesh, float alpha = 0)
        {
            // Applies the alpha to each renderer's main shared material only.
            if (!ArrayEx.IsNullOrEmpty<Renderer>(mesh))
            {
                for (int i = 0, max = mesh.Length; i < max; i++)
                {
                    SetSharedMaterialColor(mesh[i], alpha);
                }
            }
        }

        /// <summary>
        /// 设置材质颜色
        /// </summary>
        /// <param name="mesh">网格渲染器</param>
        /// <param name="r">红色色调</param>
        /// <param name="g">绿色色调</param>
        /// <param name="b">蓝色色调</param>
        /// <param name="a">透明度</param>
        protected void SetSharedMaterialColor(Renderer mesh, float r, float g, float b, float a = 0)
        {
            if (mesh)
            {
                // Uses the same per-channel division by 255 as the instanced version, and a again
                // defaults to 0.
                mesh.sharedMaterial.color = new Color(r / 255, g / 255, b / 255, a / 255);
            }
        }

        /// <summary>
        /// 设置一组材质的颜色
        /// </summary>
        /// <param name="mesh">网格渲染器</param>
        /// <param name="r">红色色调</param>
        /// <param name="g">绿色色调</param>
        /// <param name="b">蓝色色调</param>
        /// <param name="a">透明度</param>
        protected void SetSharedMaterialsColor(Renderer mesh, float r, float g, float b, float a = 0)
        {
            if (mesh)
            {
                // Applies the scaled RGBA to every shared slot of this renderer.
                Material[] materials = mesh.sharedMaterials;

                foreach (Material material in materials)
                {
                    material.color = new Color(r / 255, g / 255, b / 255, a / 255);
                }
            }
        }

        /// <summary>
        /// 设置一组材质的颜色
        /// </summary>
        /// <param name="mesh">网格渲染器</param>
        /// <param name="r">红色色调</param>
        /// <param name="g">绿色色调</param>
        /// <param name="b">蓝色色调</param>
        /// <param name="a">透明度</param>
        protected void SetSharedMaterialsColor(Renderer[] mesh, float r, float g, float b, float a = 0)
        {
            // Tints only the main shared material of each renderer in the array.
            if (!ArrayEx.IsNullOrEmpty<Renderer>(mesh))
            {
                for (int i = 0, max = mesh.Length; i < max; i++)
                {
                    SetSharedMaterialColor(mesh[i], r, g, b, a);
                }
            }
        }
        #endregion

        #region Transform方法
        /// <summary>
        /// Rotates this object's own Transform, defaulting to 45 degrees in world space. It
        /// delegates to the overload that takes a transform.
        /// </summary>
        protected Transform Rotate(Vector3 axis, float angle = 45f, Space space = Space.World)
        {
            return Rotate(Transform, axis, angle, space);
        }

        /// <summary>
        /// Moves this object's own Transform by dir, by default in world space.
        /// </summary>
        protected Transform Translate(Vector3 dir, Space space = Space.World)
        {
            return Translate(Transform, dir, space);
        }

        /// <summary>
        /// A null tran is skipped. The transform is returned either way, so calls can be chained.
        /// </summary>
        protected Transform Rotate(Transform tran, Vector3 axis, float angle = 45f, Space space = Space.World)
        {
            if (tran)
            {
                tran.Rotate(axis, angle, space);
            }
            return tran;
        }

        /// <summary>
        /// A null tran is skipped. The offset is applied in the given space and the transform is
        /// returned.
        /// </summary>
        protected Transform Translate(Transform tran, Vector3 dir, Space space = Space.World)
        {
            if (tran)
            {
                tran.Translate(dir, space);
            }
            return tran;
        }
        #endregion

        #region DOTween方法
        /// <summary>
        /// Returns null for a null tran, so callers that chain onto the result must check for it.
        /// Snapping is off, the default duration is 0.4 seconds, and delay is applied through
        /// SetDelay. The other transform-taking tween helpers follow the same scheme.
        /// </summary>
        protected Tweener DOMove(Transform tran, Vector3 endValue, float duration = 0.4f, float delay = 0)
        {
            if (!tran) return null;
            return tran.DOMove(endValue, duration, false).SetDelay(delay);
        }

        /// <summary>
        /// Tweens only the world X coordinate. endValue defaults to 0, so leaving it out moves
        /// toward X = 0.
        /// </summary>
        protected Tweener DOMoveX(Transform tran, float endValue = 0, float duration = 0.4f, float delay = 0)
        {
            if (!tran) return null;
            return tran.DOMoveX(endValue, duration, false).SetDelay(delay);
        }

        /// <summary>
        /// Tweens only the world Y coordinate, toward 0 by default.
        /// </summary>
        protected Tweener DOMoveY(Transform tran, float endValue = 0, float duration = 0.4f, float delay = 0)
        {
            if (!tran) return null;
            return tran.DOMoveY(endValue, duration, false).SetDelay(delay);
        }

        /// <summary>
        /// Tweens only the world Z coordinate, toward 0 by default.
        /// </summary>
        protected Tweener DOMoveZ(Transform tran, float endValue = 0, float duration = 0.4f, float delay = 0)
        {
            if (!tran) return null;
            return tran.DOMoveZ(endValue, duration, false).SetDelay(delay);
        }

        /// <summary>
        /// Local-space version of DOMove, measured relative to the parent.
        /// </summary>
        protected Tweener DOLocalMove(Transform tran, Vector3 endValue, float duration = 0.4f, float delay = 0)
        {
            if (!tran) return null;
            return tran.DOLocalMove(endValue, duration, false).SetDelay(delay);
        }

        /// <summary>
        /// Tweens only local X, toward 0 by default.
        /// </summary>
        protected Tweener DOLocalMoveX(Transform tran, float endValue = 0, float duration = 0.4f, float delay = 0)
        {
            if (!tran) return null;
            return tran.DOLocalMoveX(endValue, duration, false).SetDelay(delay);
        }

        /// <summary>
        /// Tweens only local Y, toward 0 by default.
        /// </summary>
        protected Tweener DOLocalMoveY(Transform tran, float endValue = 0, float duration = 0.4f, float delay = 0)
        {
            if (!tran) return null;
            return tran.DOLocalMoveY(endValue, duration, false).SetDelay(delay);
        }

        /// <summary>
        /// Tweens only local Z, toward 0 by default.
        /// </summary>
        protected Tweener DOLocalMoveZ(Transform tran, float endValue = 0, float duration = 0.4f, float delay = 0)
        {
            if (!tran) return null;
            return tran.DOLocalMoveZ(endValue, duration, false).SetDelay(delay);
        }

        /// <summary>
        /// Tweens the scale toward a per-axis target.
        /// </summary>
        protected Tweener DOScale(Transform tran, Vector3 endValue, float duration = 0.4f, float delay = 0)
        {
            if (!tran) return null;
            return tran.DOScale(endValue, duration).SetDelay(delay);
        }

        /// <summary>
        /// Uniform scale on all three axes. The default endValue of 0 shrinks the object to
        /// nothing.
        /// </summary>
        protected Tweener DOScale(Transform tran, float endValue = 0, float duration = 0.4f, float delay = 0)
        {
            if (!tran) return null;
            return tran.DOScale(endValue, duration).SetDelay(delay);
        }

        /// <summary>
        /// Scales only X, toward 0 by default.
        /// </summary>
        protected Tweener DOScaleX(Transform tran, float endValue = 0, float duration = 0.4f, float delay = 0)
        {
            if (!tran) return null;
            return tran.DOScaleX(endValue, duration).SetDelay(delay);
        }

        /// <summary>
        /// Scales only Y, toward 0 by default.
        /// </summary>
        protected Tweener DOScaleY(Transform tran, float endValue = 0, float duration = 0.4f, float delay = 0)
        {
            if (!tran) return null;
            return tran.DOScaleY(endValue, duration).SetDelay(delay);
        }

        /// <summary>
        /// Scales only Z, toward 0 by default.
        /// </summary>
        protected Tweener DOScaleZ(Transform tran, float endValue = 0, float duration = 0.4f, float delay = 0)
        {
            if (!tran) return null;
            return tran.DOScaleZ(endValue, duration).SetDelay(delay);
        }

        /// <summary>
        /// In these transform-taking rotate helpers, delay comes before mode in the parameter list.
        /// The own-Transform versions below put mode first, so passing positional arguments between
        /// the two sets can bind a value to the wrong parameter.
        /// </summary>
        protected Tweener DORotate(Transform tran, Vector3 endValue, float duration = 0.4f, float delay = 0, RotateMode mode = RotateMode.Fast)
        {
            if (!tran) return null;
            return tran.DORotate(endValue, duration, mode).SetDelay(delay);
        }

        /// <summary>
        /// Local-space rotation by Euler angles, with the same delay-then-mode parameter order.
        /// </summary>
        protected Tweener DOLocalRotate(Transform tran, Vector3 endValue, float duration = 0.4f, float delay = 0, RotateMode mode = RotateMode.Fast)
        {
            if (!tran) return null;
            return tran.DOLocalRotate(endValue, duration, mode).SetDelay(delay);
        }

        /// <summary>
        /// Takes its target as a quaternion, so no RotateMode is involved.
        /// </summary>
        protected Tweener DORotateQuaternion(Transform tran, Quaternion endValue, float duration = 0.4f, float delay = 0)
        {
            if (!tran) return null;
            return tran.DORotateQuaternion(endValue, duration).SetDelay(delay);
        }

        /// <summary>
        /// Local-space quaternion version of the same tween.
        /// </summary>
        protected Tweener DOLocalRotateQuaternion(Transform tran, Quaternion endValue, float duration = 0.4f, float delay = 0)
        {
            if (!tran) return null;
            return tran.DOLocalRotateQuaternion(endValue, duration).SetDelay(delay);
        }

        /// <summary>
        /// 停止动画
        /// </summary>
        /// <param name="comp">组件</param>
        /// <param name="isComplete">是否完成动画</param>
        /// <returns>停止的动画数量</returns>
        protected int DOKill(Component comp, bool isComplete = false)
        {
            // Returns 0 when comp is null; otherwise it returns DOTween's count of killed tweens
            // whose target is comp. When isComplete is true, those tweens jump to their end state
            // before being killed.
            if (!comp) return 0;
            return comp.DOKill(isComplete);
        }

        /// <summary>
        /// 停止动画
        /// </summary>
        /// <param name="isComplete">是否完成动画</param>
        /// <returns>停止的动画数量</returns>
        protected int DOKill(bool isComplete = false)
        {
            // Kills tweens targeting this object's own Transform, which includes those started by
            // the own-Transform helpers below. Unlike the overload above, there is no null check.
            return Transform.DOKill(isComplete);
        }

        #region 当前挂载的物体上的动画
        protected Tweener DOMove(Vector3 endValue, float duration = 0.4f, float delay = 0)
        {
            // These own-Transform helpers do not check for null, unlike the overloads above that
            // take a transform. Otherwise they use the same 0.4 second default duration, no
            // snapping, and delay through SetDelay.
            return Transform.DOMove(endValue, duration, false).SetDelay(delay);
        }

        protected Tweener DOMoveX(float endValue = 0, float duration = 0.4f, float delay = 0)
        {
            // Tweens own world X toward endValue, 0 by default.
            return Transform.DOMoveX(endValue, duration, false).SetDelay(delay);
        }

        protected Tweener DOMoveY(float endValue = 0, float duration = 0.4f, float delay = 0)
        {
            // Tweens own world Y toward endValue, 0 by default.
            return Transform.DOMoveY(endValue, duration, false).SetDelay(delay);
        }

        protected Tweener DOMoveZ(float endValue = 0, float duration = 0.4f, float delay = 0)
        {
            // Tweens own world Z toward endValue, 0 by default.
            return Transform.DOMoveZ(endValue, duration, false).SetDelay(delay);
        }

        protected Tweener DOLocalMove(Vector3 endValue, float duration = 0.4f, float delay = 0)
        {
            // Local-space move of this object's own Transform.
            return Transform.DOLocalMove(endValue, duration, false).SetDelay(delay);
        }

        protected Tweener DOLocalMoveX(float endValue = 0, float duration = 0.4f, float delay = 0)
        {
            // Tweens own local X, toward 0 by default.
            return Transform.DOLocalMoveX(endValue, duration, false).SetDelay(delay);
        }

        protected Tweener DOLocalMoveY(float endValue = 0, float duration = 0.4f, float delay = 0)
        {
            // Tweens own local Y, toward 0 by default.
            return Transform.DOLocalMoveY(endValue, duration, false).SetDelay(delay);
        }

        protected Tweener DOLocalMoveZ(float endValue = 0, float duration = 0.4f, float delay = 0)
        {
            // Tweens own local Z, toward 0 by default.
            return Transform.DOLocalMoveZ(endValue, duration, false).SetDelay(delay);
        }

        protected Tweener DOScale(Vector3 endValue, float duration = 0.4f, float delay = 0)
        {
            // Per-axis scale tween on this object's own Transform.
            return Transform.DOScale(endValue, duration).SetDelay(delay);
        }

        protected Tweener DOScale(float endValue = 0, float duration = 0.4f, float delay = 0)
        {
            // Uniform scale on this object's own Transform. With the default endValue of 0, it
            // tweens the object down to zero size.
            return Transform.DOScale(endValue, duration).SetDelay(delay);
        }

        protected Tweener DOScaleX(float endValue = 0, float duration = 0.4f, float delay = 0)
        {
            // Scales only X on this object's own Transform.
            return Transform.DOScaleX(endValue, duration).SetDelay(delay);
        }

        protected Tweener DOScaleY(float endValue = 0, float duration = 0.4f, float delay = 0)
        {
            // Scales only Y on this object's own Transform.
            return Transform.DOScaleY(endValue, duration).SetDelay(delay);
        }

        protected Tweener DOScaleZ(float endValue = 0, float duration = 0.4f, float delay = 0)
        {
            // Scales only Z on this object's own Transform.
            return Transform.DOScaleZ(endValue, duration).SetDelay(delay);
        }

        protected Tweener DORotate(Vector3 endValue, float duration = 0.4f, RotateMode mode = RotateMode.Fast, float delay = 0)
        {
            // Here mode comes before delay, the reverse of the transform-taking DORotate overload.
            return Transform.DORotate(endValue, duration, mode).SetDelay(delay);
        }

        protected Tweener DOLocalRotate(Vector3 endValue, float duration = 0.4f, RotateMode mode = RotateMode.Fast, float delay = 0)
        {
            // The mode-then-delay order also holds for this local rotation.
            return Transform.DOLocalRotate(endValue, duration, mode).SetDelay(delay);
        }

        protected Tweener DORotateQuaternion(Quaternion endValue, float duration = 0.4f, float delay = 0)
        {
            // Quaternion rotation of this object's own Transform in world space.
            return Transform.DORotateQuaternion(endValue, duration).SetDelay(delay);
        }

        protected Tweener DOLocalRotateQuaternion(Quaternion endValue, float duration = 0.4f, float delay = 0)
        {
            // Quaternion rotation of this object's own Transform in local space.
            return Transform.DOLocalRotateQuaternion(endValue, duration).SetDelay(delay);
        }
        #endregion
        #endregion
    }
}
