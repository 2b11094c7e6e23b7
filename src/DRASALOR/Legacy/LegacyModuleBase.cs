/*
 * Gives feature scripts one-call access to the app's message, character, UI and audio managers.
 * Each helper tests the manager singleton's Instance with Unity's bool conversion. When the
 * manager is absent or destroyed, the call is dropped, and the component getters return null. Enum
 * arguments become the managers' string keys through ToString, so an enum member's name must match
 * the name the manager uses exactly. The typed senders create their cached message on first use,
 * fill it in with Changer, and route every send through the one virtual SendMsg.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DRASALOR.Legacy
{
    /// <summary>
    /// 功能基类：message senders, and panel, character and audio shortcuts through the Legacy
    /// managers (each does nothing when its manager is missing)
    /// </summary>
    public abstract class LegacyModuleBase : LegacyMonoBase
    {
        //消息ID集合
        protected List<ushort> m_MsgIds;

        /// <summary>
        /// Null until the first send of their kind. After that, each holds the single instance that
        /// its Send method fills in and passes on.
        /// </summary>
        protected LegacyMsgBase m_Msg;
        protected LegacyMsgInt m_MsgI;
        protected LegacyMsgFloat m_MsgF;
        protected LegacyMsgBool m_MsgB;
        protected LegacyMsgString m_MsgS;
        protected LegacyMsgVector2 m_MsgV2;

        #region 消息系统
        /// <summary>
        /// Every typed sender below ends here, so overriding this one method changes delivery for
        /// all messages the module sends.
        /// </summary>
        protected virtual void SendMsg(LegacyMsgBase msg)
        {
            // Unity's bool test is false for both a missing and a destroyed manager, so a message
            // sent during scene teardown is silently lost rather than throwing.
            if (LegacyManagerSingletonBase<LegacyAppMgr>.Instance)
                LegacyManagerSingletonBase<LegacyAppMgr>.Instance.SendMsg(msg);
        }

        /// <summary>
        /// The cached message of each kind is reused, so every send overwrites the previous id and
        /// value.
        /// </summary>
        protected void SendMsg(ushort msgid)
        {
            if (m_Msg == null) m_Msg = new LegacyMsgBase();
            // The id must be written before SendMsg, since the same object may still carry the id
            // of the previous send.
            m_Msg.Changer(msgid);
            SendMsg(m_Msg);
        }

        protected void SendStringMsg(ushort msgid, string value)
        {
            if (m_MsgS == null) m_MsgS = new LegacyMsgString();
            m_MsgS.Changer(msgid, value);
            SendMsg(m_MsgS);
        }

        protected void SendFloatMsg(ushort msgid, float value)
        {
            if (m_MsgF == null) m_MsgF = new LegacyMsgFloat();
            m_MsgF.Changer(msgid, value);
            SendMsg(m_MsgF);
        }

        protected void SendIntMsg(ushort msgid, int value)
        {
            if (m_MsgI == null) m_MsgI = new LegacyMsgInt();
            m_MsgI.Changer(msgid, value);
            SendMsg(m_MsgI);
        }

        protected void SendBoolMsg(ushort msgid, bool value)
        {
            if (m_MsgB == null) m_MsgB = new LegacyMsgBool();
            m_MsgB.Changer(msgid, value);
            SendMsg(m_MsgB);
        }

        protected void SendV2Msg(ushort msgid, Vector2 value)
        {
            if (m_MsgV2 == null) m_MsgV2 = new LegacyMsgVector2();
            m_MsgV2.Changer(msgid, value);
            SendMsg(m_MsgV2);
        }
        #endregion

        #region 角色系统
        /// <summary>
        /// The manager receives the enum's name, e.g. LegacyCharacterName.Character arrives as
        /// "Character".
        /// </summary>
        protected void InitCharacter(LegacyCharacterName characterName = LegacyCharacterName.Character)
        {
            if (LegacyManagerSingletonBase<LegacyCharacterMgr>.Instance)
                LegacyManagerSingletonBase<LegacyCharacterMgr>.Instance.InitCharacter(characterName.ToString());
        }

        /// <summary>
        /// Callers must null-check the result even with isAdd true, because a missing character
        /// manager returns null before isAdd is ever consulted.
        /// </summary>
        protected T GetCharacterComponent<T>(LegacyCharacterName characterName = LegacyCharacterName.Character, bool isAdd = true) where T : Component
        {
            if (!LegacyManagerSingletonBase<LegacyCharacterMgr>.Instance)
                return null;
            return LegacyManagerSingletonBase<LegacyCharacterMgr>.Instance.GetCharacterComponent<T>(characterName.ToString(), isAdd);
        }
        #endregion

        #region UI系统
        /// <summary>
        /// Each panel helper keys the panel by the enum member's name string, so renaming a member
        /// also changes the key.
        /// </summary>
        protected void OpenPanel(LegacyUIPanelName uiName)
        {
            if (LegacyManagerSingletonBase<LegacyUIMgr>.Instance)
                LegacyManagerSingletonBase<LegacyUIMgr>.Instance.OpenPanel(uiName.ToString());
        }

        protected void ClosePanel(LegacyUIPanelName uiName)
        {
            if (LegacyManagerSingletonBase<LegacyUIMgr>.Instance)
                LegacyManagerSingletonBase<LegacyUIMgr>.Instance.ClosePanel(uiName.ToString());
        }

        protected void ShowPanel(LegacyUIPanelName uiName)
        {
            if (LegacyManagerSingletonBase<LegacyUIMgr>.Instance)
                LegacyManagerSingletonBase<LegacyUIMgr>.Instance.ShowPanel(uiName.ToString());
        }

        protected void HidePanel(LegacyUIPanelName uiName)
        {
            if (LegacyManagerSingletonBase<LegacyUIMgr>.Instance)
                LegacyManagerSingletonBase<LegacyUIMgr>.Instance.HidePanel(uiName.ToString());
        }

        protected void InitPanel(LegacyUIPanelName uiName)
        {
            if (LegacyManagerSingletonBase<LegacyUIMgr>.Instance)
                LegacyManagerSingletonBase<LegacyUIMgr>.Instance.InitPanel(uiName.ToString());
        }

        /// <summary>
        /// Does nothing when there is no UI manager, like the other panel helpers.
        /// </summary>
        protected void CloseAllPanel()
        {
            if (LegacyManagerSingletonBase<LegacyUIMgr>.Instance)
                LegacyManagerSingletonBase<LegacyUIMgr>.Instance.CloseAllPanel();
        }

        /// <summary>
        /// Returns null without a UI manager; otherwise the name and isAdd are passed through
        /// unchanged.
        /// </summary>
        protected T GetPanelComponent<T>(LegacyUIPanelName uiName, bool isAdd = true) where T : Component
        {
            if (!LegacyManagerSingletonBase<LegacyUIMgr>.Instance)
                return null;
            return LegacyManagerSingletonBase<LegacyUIMgr>.Instance.GetPanelComponent<T>(uiName.ToString(), isAdd);
        }
        #endregion

        #region 音效系统
        /// <summary>
        /// Effect channels 1 and 2 are played and stopped independently; volume defaults to 1 and
        /// looping to off.
        /// </summary>
        protected void PlayEffectMusic1(LegacyAudioClipName audioName, float volume = 1f, bool isLoop = false)
        {
            if (LegacyManagerSingletonBase<LegacyAudioMgr>.Instance)
                LegacyManagerSingletonBase<LegacyAudioMgr>.Instance.PlayEffectMusic1(audioName.ToString(), volume, isLoop);
        }

        protected void PlayEffectMusic2(LegacyAudioClipName audioName, float volume = 1f, bool isLoop = false)
        {
            if (LegacyManagerSingletonBase<LegacyAudioMgr>.Instance)
                LegacyManagerSingletonBase<LegacyAudioMgr>.Instance.PlayEffectMusic2(audioName.ToString(), volume, isLoop);
        }

        protected void StopEffectMusic1()
        {
            if (LegacyManagerSingletonBase<LegacyAudioMgr>.Instance)
                LegacyManagerSingletonBase<LegacyAudioMgr>.Instance.StopEffectMusic1();
        }

        protected void StopEffectMusic2()
        {
            if (LegacyManagerSingletonBase<LegacyAudioMgr>.Instance)
                LegacyManagerSingletonBase<LegacyAudioMgr>.Instance.StopEffectMusic2();
        }
        #endregion
    }
}
