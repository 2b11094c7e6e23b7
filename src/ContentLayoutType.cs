/// <summary>
/// Layout of the main page's card grid: the recommended block, or the common grid of the new and
/// category tabs.
/// </summary>
public enum ContentLayoutType
{
    tuijian,
    common
}
