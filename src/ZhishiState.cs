/// <summary>
/// Sale state of a product for the signed-in user, from PublicFunction.zhishiState: on sale,
/// bought, needing no purchase, free for a limited time, or free.
/// </summary>
public enum ZhishiState
{
    Normal,
    Buyed,
    NoNeedBuy,
    TimeFree,
    Free
}
