/*
 * Keeps a name-to-panel table and turns name-based calls (open, close, show, hide, init, enable,
 * disable) into calls on the matching panel. An unknown name or a destroyed panel is quietly
 * skipped. Bulk operations walk a copy of the table. Messages for ManagerID.UIMgr are handled here
 * through ProcessEvent; any other message goes on to AppMgr when it exists.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DRASALOR.Core
{
    /// <summary>
    /// UI管理器
    /// <para>Panels register themselves under their GameObject name (UIBase.Awake); the first
    /// panel registered under a name is kept.</para>
    /// </summary>
    public class UIMgr : MgrSingletonBase<UIMgr>
    {
        /// <summary>
        /// Entries are never cleared when a panel is destroyed. Every lookup therefore checks the
        /// panel with Unity's bool test before using it.
        /// </summary>
        private Dictionary<string, UIBase> _PanelDict = new Dictionary<string, UIBase>();

        /// <summary>
        /// A panel counts as open while its object is active.
        /// </summary>
        public bool HasItBeenOpened(string panelName)
        {
            UIBase panel = GetPanel(panelName);
            // Tests activeSelf, so a panel that is active itself under an inactive parent still
            // counts as opened.
            return panel && panel.gameObject.activeSelf;
        }

        public UIBase GetPanel(string panelName)
        {
            UIBase panel;
            // A null panelName makes TryGetValue throw ArgumentNullException.
            return _PanelDict.TryGetValue(panelName, out panel) ? panel : null;
        }

        public T GetPanelT<T>(string panelName, bool isAdd = true) where T : Component
        {
            UIBase panel = GetPanel(panelName);
            // isAdd is passed on. A missing panel gives null without any lookup on a GameObject.
            return panel ? GetT<T>(panel.gameObject, isAdd) : null;
        }

        public void AddPanel(string panelName, UIBase uiBase)
        {
            // To put a different panel under a name that is already taken, call RemovePanel first.
            // Otherwise the new panel is ignored without notice.
            if (!_PanelDict.ContainsKey(panelName))
                _PanelDict.Add(panelName, uiBase);
        }

        public void RemovePanel(string panelName)
        {
            // Removing a name that is not there does nothing.
            _PanelDict.Remove(panelName);
        }

        public void OpenPanel(string panelName, params object[] objs)
        {
            UIBase panel = GetPanel(panelName);
            // The objs array goes to the panel as given. With no extra arguments it is empty, not
            // null.
            if (panel) panel.OpenPanel(objs);
        }

        public void ClosePanel(string panelName, params object[] objs)
        {
            UIBase panel = GetPanel(panelName);
            if (panel) panel.ClosePanel(objs);
        }

        public void ShowPanel(string panelName, params object[] objs)
        {
            UIBase panel = GetPanel(panelName);
            if (panel) panel.ShowPanel(objs);
        }

        public void HidePanel(string panelName, params object[] objs)
        {
            UIBase panel = GetPanel(panelName);
            if (panel) panel.HidePanel(objs);
        }

        public void InitPanel(string panelName, params object[] objs)
        {
            UIBase panel = GetPanel(panelName);
            if (panel) panel.InitPanel(objs);
        }

        public void EnablePanel(string panelName, params object[] objs)
        {
            UIBase panel = GetPanel(panelName);
            if (panel) panel.EnablePanel(objs);
        }

        public void DisablePanel(string panelName, params object[] objs)
        {
            UIBase panel = GetPanel(panelName);
            if (panel) panel.DisablePanel(objs);
        }

        /// <summary>
        /// Fixed panels stay; every other panel is closed and then deactivated.
        /// </summary>
        public void CloseAllUIPanel()
        {
            // Walks a snapshot, so a ClosePanel that registers or removes panels cannot break the
            // loop.
            List<UIBase> panels = new List<UIBase>(_PanelDict.Values);
            for (int i = 0; i < panels.Count; i++)
            {
                if (panels[i] && !panels[i].IsFixed)
                {
                    // ClosePanel runs while the panel is still active, and the panel is
                    // deactivated only afterwards.
                    panels[i].ClosePanel();
                    SetObjActive(panels[i], false);
                }
            }
        }

        public void InitAllPanel()
        {
            List<UIBase> panels = new List<UIBase>(_PanelDict.Values);
            for (int i = 0; i < panels.Count; i++)
            {
                if (panels[i])
                    panels[i].InitPanel();
            }
        }

        /// <summary>
        /// 往UI管理器派发事件：UI ids are handled here, the rest go back to the app manager
        /// </summary>
        public void SendMsg(MsgBase msg)
        {
            // Message ids decide the route: UIMgr ids are handled here, anything else goes to
            // AppMgr. If there is no AppMgr instance, the message is dropped.
            if (msg == null) return;
            if (msg.GetManagerID() == ManagerID.UIMgr)
                ProcessEvent(msg);
            else if (AppMgr.Instance)
                AppMgr.Instance.SendMsg(msg);
        }
    }
}
