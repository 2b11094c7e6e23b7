/*
 * Keeps a registry of UI panels by name and drives them by name. Lookups return null, and open,
 * close, hide, show and init calls do nothing, for unregistered names. The bulk methods walk every
 * registered panel. SendMsg handles UI-manager messages itself and passes every other ID up to the
 * app manager.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DRASALOR.Legacy
{
    /// <summary>
    /// UI管理器
    /// </summary>
    public class LegacyUIMgr : LegacyManagerSingletonBase<LegacyUIMgr>
    {
        /// <summary>
        /// Keys are whatever AddPanel receives. LegacySceneMgr opens panels by enum ToString text,
        /// so registrations must use those exact strings.
        /// </summary>
        private Dictionary<string, LegacyUIBase> _PanelDict = new Dictionary<string, LegacyUIBase>();



        public LegacyUIBase GetPanel(string panelName)
        {
            if (_PanelDict != null && _PanelDict.ContainsKey(panelName))
            {
                return _PanelDict[panelName];
            }
            return null;
        }
        public T GetPanelComponent<T>(string panelName, bool isAdd = true) where T : Component
        {
            if (_PanelDict == null || _PanelDict.ContainsKey(panelName) == false)
            {
                return null;
            }

            return GetT<T>(_PanelDict[panelName].gameObject, isAdd);
        }
        /// <summary>
        /// A name already present is ignored, so the first panel registered under it stays.
        /// </summary>
        public void AddPanel(string panelName, LegacyUIBase uiBase)
        {
            if (_PanelDict != null && _PanelDict.ContainsKey(panelName) == false)
            {
                _PanelDict.Add(panelName, uiBase);
            }
        }
        public void RemovePanel(string panelName)
        {
            if (_PanelDict != null && _PanelDict.ContainsKey(panelName))
            {
                _PanelDict.Remove(panelName);
            }
        }

        public void OpenPanel(string uiName)
        {
            if (_PanelDict != null && _PanelDict.ContainsKey(uiName))
            {
                _PanelDict[uiName].OpenPanel();
            }
        }
        public void ClosePanel(string uiName)
        {
            if (_PanelDict != null && _PanelDict.ContainsKey(uiName))
            {
                _PanelDict[uiName].ClosePanel();
            }
        }
        public void HidePanel(string uiName)
        {
            if (_PanelDict != null && _PanelDict.ContainsKey(uiName))
            {
                _PanelDict[uiName].HidePanel();
            }
        }
        public void ShowPanel(string uiName)
        {
            if (_PanelDict != null && _PanelDict.ContainsKey(uiName))
            {
                _PanelDict[uiName].ShowPanel();
            }
        }

        /// <summary>
        /// Panels with IsFixed set are left alone. Every other panel is closed and then
        /// deactivated, so ClosePanel runs while its object is still active.
        /// </summary>
        public void CloseAllPanel()
        {
            if (_PanelDict != null && _PanelDict.Count > 0)
            {
                // Copying the values first lets ClosePanel change _PanelDict, for example by
                // removing a panel, without breaking the loop. The count is fixed when the loop
                // starts.
                List<LegacyUIBase> uiPanelList = new List<LegacyUIBase>(_PanelDict.Values);
                if (uiPanelList != null && uiPanelList.Count > 0)
                {
                    for (int i = 0, length = uiPanelList.Count; i < length; i++)
                    {
                        if (uiPanelList[i].IsFixed == false)
                        {
                            uiPanelList[i].ClosePanel();
                            SetObjActive(uiPanelList[i], false);
                        }
                    }
                }
            }
        }

        public void InitPanel(string uiName)
        {
            if (_PanelDict != null && _PanelDict.ContainsKey(uiName))
            {
                _PanelDict[uiName].InitPanel();
            }
        }
        /// <summary>
        /// Calls InitPanel on every registered panel, fixed ones included, unlike CloseAllPanel.
        /// </summary>
        public void InitAllPanel()
        {
            if (_PanelDict != null && _PanelDict.Count > 0)
            {
                List<LegacyUIBase> uiPanelList = new List<LegacyUIBase>(_PanelDict.Values);
                if (uiPanelList != null && uiPanelList.Count > 0)
                {
                    for (int i = 0, length = uiPanelList.Count; i < length; i++)
                    {
                        uiPanelList[i].InitPanel();
                    }
                }
            }
        }

        /// <summary>
        /// 往UI管理器派发事件
        /// </summary>
        public void SendMsg(LegacyMsgBase msg)
        {
            LegacyManagerID managerID = msg.GetManagerID();

            switch (managerID)
            {
                // A message for the UI manager goes to ProcessEvent. For example, a CharactorMgr
                // message goes to the app manager, which passes it on to the character manager. A
                // ModelMgr message ends at the app manager.
                case LegacyManagerID.UIMgr:
                    ProcessEvent(msg);
                    break;
                case LegacyManagerID.CharactorMgr:
                case LegacyManagerID.SceneMgr:
                case LegacyManagerID.ModelMgr:
                case LegacyManagerID.AudioMgr:
                case LegacyManagerID.RoleMgr:
                default:
                    if (LegacyManagerSingletonBase<LegacyAppMgr>.Instance)
                    {
                        LegacyManagerSingletonBase<LegacyAppMgr>.Instance.SendMsg(msg);
                    }
                    break;
            }
        }
    }
}
