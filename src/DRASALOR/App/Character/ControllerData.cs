/*
 * Serializable inspector data for one controller step: objects to hide, objects unique to the
 * step, clips to play with frame range, trigger object, layer, speed and repeat count, and the
 * name of a clip to reset.
 */
using DRASALOR.Core;
using System;
using UnityEngine;

namespace DRASALOR.App.Character
{
    [Serializable]
    public class AnimalInfo
    {
        [Foldout("动画名称", true)]
        public string animalName;
        public int beginFrame;
        public int endFrame;
        public GameObject triggerObject;
        [Foldout("动画层级，多个动画使用",true)]
        public int animalLayer = -1;
        [Foldout("动画播放速度",true)]
        public float animalSpeed = 0.5f;
        public int repeat;
    }

    [Serializable]
    public class ControllerData
    {
        [Foldout("需要隐藏的物体数组",true)]
        public GameObject[] hiddenObjects;
        [Foldout("独有物体数组",true)]
        public GameObject[] aloneObjects;
        [Foldout("需要播放的动画数组",true)]
        public AnimalInfo[] animals;
        [Foldout("需要重置的动画",true)]
        public string resetAnimaName;
    }
}
