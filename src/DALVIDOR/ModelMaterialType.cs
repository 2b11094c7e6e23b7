/*
 * Lists the material states a part model can take.
 */
namespace DALVIDOR
{
    /// <summary>
    /// 零件模型的材质类型，LockUitl 按它给出对应材质
    /// </summary>
    public enum ModelMaterialType
    {
        Normal,
        WhiteFade,
        GreenTriggerEnter,
        RedError,
        Code
    }
}
