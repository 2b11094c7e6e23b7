/*
 * Keeps a registry of characters by name and drives them by name. Lookup, show, hide, init and
 * refresh each do nothing, or return null, when the name is not registered. SendMsg handles
 * messages aimed at the character manager itself and passes every other ID up to the app manager.
 * The app manager forwards only character and UI messages back down.
 */
using System.Collections.Generic;

namespace DRASALOR.Legacy
{
    /// <summary>
    /// 人物管理器
    /// </summary>
    public class LegacyCharacterMgr : LegacyManagerSingletonBase<LegacyCharacterMgr>
    {
        /// <summary>
        /// A capacity of 1 only sizes the first allocation; the dictionary grows as characters are
        /// added.
        /// </summary>
        private Dictionary<string, LegacyCharacterBase> _CharacterDict = new Dictionary<string, LegacyCharacterBase>(1);



        public LegacyCharacterBase GetCharacter(string characterName)
        {
            if (_CharacterDict != null && _CharacterDict.ContainsKey(characterName))
            {
                return _CharacterDict[characterName];
            }

            return null;
        }
        /// <summary>
        /// An unknown name returns null before GetT runs, so isAdd has no effect in that case.
        /// </summary>
        public T GetCharacterComponent<T>(string characterName, bool isAdd = true) where T : UnityEngine.Component
        {
            if (_CharacterDict == null || _CharacterDict.ContainsKey(characterName) == false)
            {
                return null;
            }

            return GetT<T>(_CharacterDict[characterName].gameObject, isAdd);
        }
        /// <summary>
        /// The first registration of a name wins. A later call with the same name is ignored and
        /// does not replace the stored character.
        /// </summary>
        public void AddCharacter(string characterName, LegacyCharacterBase charBase)
        {
            if (_CharacterDict != null && _CharacterDict.ContainsKey(characterName) == false)
            {
                _CharacterDict.Add(characterName, charBase);
            }
        }
        public void RemoveCharacter(string characterName)
        {
            if (_CharacterDict != null && _CharacterDict.ContainsKey(characterName))
            {
                _CharacterDict.Remove(characterName);
            }
        }

        public void ShowCharacter(string characterName)
        {
            if (_CharacterDict != null && _CharacterDict.ContainsKey(characterName))
            {
                _CharacterDict[characterName].ShowCharacter();
            }
        }
        public void HideCharacter(string characterName)
        {
            if (_CharacterDict != null && _CharacterDict.ContainsKey(characterName))
            {
                _CharacterDict[characterName].HideCharacter();
            }
        }
        public void InitCharacter(string characterName)
        {
            if (_CharacterDict != null && _CharacterDict.ContainsKey(characterName))
            {
                _CharacterDict[characterName].InitCharacter();
            }
        }
        public void RefreshCharacter(string characterName)
        {
            if (_CharacterDict != null && _CharacterDict.ContainsKey(characterName))
            {
                _CharacterDict[characterName].RefreshCharacter();
            }
        }

        public void HideAllCharacter()
        {
            if (_CharacterDict != null && _CharacterDict.Count > 0)
            {
                // Iterates a copy of the values, so the loop still holds if deactivating a
                // character leads to entries being added or removed. Each character is switched
                // off with SetObjActive rather than its own HideCharacter.
                List<LegacyCharacterBase> charList = new List<LegacyCharacterBase>(_CharacterDict.Values);
                if (charList != null && charList.Count > 0)
                {
                    for (int i = 0; i < charList.Count; i++)
                    {
                        SetObjActive(charList[i], false);
                    }
                }
            }
        }

        /// <summary>
        /// 往角色管理器派发事件
        /// </summary>
        public void SendMsg(LegacyMsgBase msg)
        {
            LegacyManagerID managerID = msg.GetManagerID();

            switch (managerID)
            {
                // Only character-manager messages reach ProcessEvent here. For example, a UIMgr
                // message goes to the app manager, which passes it to the UI manager. A SceneMgr
                // message reaches the app manager and stops there.
                case LegacyManagerID.CharactorMgr:
                    ProcessEvent(msg);
                    break;
                case LegacyManagerID.SceneMgr:
                case LegacyManagerID.ModelMgr:
                case LegacyManagerID.AudioMgr:
                case LegacyManagerID.UIMgr:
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
