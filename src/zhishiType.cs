/// <summary>
/// Family of a product, from its level-1 category: 1 is KEPU (popular science), 2 is XUEKE (school
/// subjects); BANBEN names KEPU's value, as the popular-science grid compares with it; UNKNOW until
/// parsed.
/// </summary>
public enum zhishiType
{
    UNKNOW,
    KEPU,
    XUEKE,
    BANBEN = KEPU
}
