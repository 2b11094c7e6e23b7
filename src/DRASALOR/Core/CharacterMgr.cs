/*
 * Keeps a name-to-character registry that CharacterBase fills in Awake and empties in OnDestroy,
 * and forwards show, hide, init and refresh requests by name. Every call by name does nothing when
 * the name is unknown. SendMsg is the entry point for messages: those whose manager id is
 * CharacterMgr are processed here, and all others go to AppMgr, or are dropped when AppMgr does
 * not exist.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DRASALOR.Core
{
    /// <summary>
    /// 人物管理器
    /// <para>Characters register themselves under their GameObject name in Awake; the first one
    /// registered under a name is kept.</para>
    /// </summary>
    public class CharacterMgr : MgrSingletonBase<CharacterMgr>
    {
        /// <summary>
        /// Starts with a capacity of 1 and grows as characters register.
        /// </summary>
        private Dictionary<string, CharacterBase> _CharacterDict = new Dictionary<string, CharacterBase>(1);

        public CharacterBase GetCharacter(string characterName)
        {
            CharacterBase character;
            // Returns null rather than throwing for an unknown name; a null name still throws
            // inside TryGetValue.
            return _CharacterDict.TryGetValue(characterName, out character) ? character : null;
        }

        public T GetCharacterT<T>(string characterName, bool isAdd = true) where T : Component
        {
            CharacterBase character = GetCharacter(characterName);
            // Returns null for an unknown name; isAdd is passed on to GetT unchanged.
            return character ? GetT<T>(character.gameObject, isAdd) : null;
        }

        public void AddCharacter(string characterName, CharacterBase character)
        {
            // A later character with a name already present is ignored rather than overwriting the
            // first.
            if (!_CharacterDict.ContainsKey(characterName))
                _CharacterDict.Add(characterName, character);
        }

        public void RemoveCharacter(string characterName)
        {
            // Removing an unknown name does nothing.
            _CharacterDict.Remove(characterName);
        }

        public void ShowCharacter(string characterName)
        {
            CharacterBase character = GetCharacter(characterName);
            if (character) character.ShowCharacter();
        }

        public void HideCharacter(string characterName)
        {
            CharacterBase character = GetCharacter(characterName);
            if (character) character.HideCharacter();
        }

        public void InitCharacter(string characterName)
        {
            CharacterBase character = GetCharacter(characterName);
            if (character) character.InitCharacter();
        }

        public void RefreshCharacter(string characterName)
        {
            CharacterBase character = GetCharacter(characterName);
            if (character) character.RefreshCharacter();
        }

        /// <summary>
        /// Only deactivates the objects; each character's own HideCharacter is not called.
        /// </summary>
        public void HideAllCharacter()
        {
            // Works on a snapshot of the values, so characters registering or unregistering during
            // the loop cannot break the enumeration.
            List<CharacterBase> characters = new List<CharacterBase>(_CharacterDict.Values);
            for (int i = 0; i < characters.Count; i++)
                SetObjActive(characters[i], false);
        }

        public void InitAllCharacter()
        {
            List<CharacterBase> characters = new List<CharacterBase>(_CharacterDict.Values);
            for (int i = 0; i < characters.Count; i++)
            {
                // Destroyed characters still in the dictionary test false here and are skipped.
                if (characters[i])
                    characters[i].InitCharacter();
            }
        }

        /// <summary>
        /// 往角色管理器派发事件：character ids are handled here, the rest go back to the app manager
        /// </summary>
        public void SendMsg(MsgBase msg)
        {
            // A null message is ignored before the manager id is read.
            if (msg == null) return;
            if (msg.GetManagerID() == ManagerID.CharacterMgr)
                ProcessEvent(msg);
            else if (AppMgr.Instance)
                AppMgr.Instance.SendMsg(msg);
        }
    }
}
