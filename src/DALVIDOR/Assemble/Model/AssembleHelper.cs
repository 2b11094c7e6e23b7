/*
 * Holds the materials that parts put on models: triggerRight on a correct touch, triggerError on a
 * wrong one, whiteFade on leaving or reset, and noraml on removal.
 */
using UnityEngine;

namespace DALVIDOR.Assemble.Model
{
    public class AssembleHelper : MonoBehaviour
    {
        [Header("白色透明材质：")]
        public Material whiteFade;

        [Header("正确触发材质：")]
        public Material triggerRight;

        [Header("错误触发材质：")]
        public Material triggerError;

        [Header("正常材质：")]
        public Material noraml;
        [Header("其他材质：")]
        public Material codeMat;
    }
}
