/*
 * Holds an animation clip name, its begin and end frames and an action, as plain data with no
 * behaviour.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using DRASALOR.Core;
using NPinyin;

namespace DRASALOR.App.Character
{
    public class AniPlayInfo
    {
        public string aniName;
        public int beginFrame;
        public int endFrame;
        public Action action;
    }
}
