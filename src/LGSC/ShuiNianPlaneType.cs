namespace LGSC
{
    // 龙骨水车组装部件类型 (the water-mill set, cast from the drag index)
    public enum ShuiNianPlaneType
    {
        None,
        Chen1,
        Chen2,
        Chen3,
        Chen4,
    }
}
