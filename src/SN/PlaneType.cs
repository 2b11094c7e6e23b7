namespace SN
{
    // 司南组装的勺子类型 (1-based, cast from the drag index)
    public enum PlaneType
    {
        None,
        长柄勺子,
        平底勺子,
        王振泽先生复原司南,
        直柄无勺池小勺,
    }
}
