/// <summary>
/// Family of a product, from its level-1 category: 1 is KEPU (popular science), 2 is XUEKE (school
/// subjects); BANBEN is the textbook-edition family; UNKNOW until parsed.
/// </summary>
public enum zhishiType
{
    UNKNOW,
    KEPU,
    XUEKE,
    BANBEN
}
