/*
 * Holds the shared lock-piece materials and maps each ModelMaterialType to one of them. Types that
 * are not listed fall back to normalMat.
 */
using UnityEngine;

namespace DALVIDOR
{
    public class LockUitl : MonoBehaviour
    {
        [Header("白色透明材质：")]
        public Material fadeMat;
        [Header("碰撞接触后的材质：")]
        public Material tiggerEnterMat;
        [Header("模型的正常材质：")]
        public Material normalMat;
        [Header("触发错误的材质：")]
        public Material errorMat;
        [Header("模型的正常材质(带编号)：")]

        public Material codeMat;


        /// <summary>
        /// WhiteFade, GreenTriggerEnter, Normal and RedError each return their own field.
        /// </summary>
        public Material GetMaterial(ModelMaterialType materialType)
        {
            switch (materialType)
            {
                case ModelMaterialType.WhiteFade:
                    return fadeMat;

                case ModelMaterialType.GreenTriggerEnter:
                    return tiggerEnterMat;

                case ModelMaterialType.Normal:
                    return normalMat;
                case ModelMaterialType.RedError:
                    return errorMat;
                default:
                    return normalMat;
            }
        }

    }
}
