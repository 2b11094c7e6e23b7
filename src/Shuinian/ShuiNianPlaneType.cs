namespace Shuinian
{
    // 水碾组装部件类型: id 1-4 是沉1到沉4 (cast from the drag index)
    public enum ShuiNianPlaneType
    {
        None,
        Chen1,
        Chen2,
        Chen3,
        Chen4,
    }
}
