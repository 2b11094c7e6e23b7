using UnityEngine;

/// <summary>
/// Icons of the main page's category tabs: for each category its normal and selected icon and its
/// tip image, in that order.
/// </summary>
public class MainPageTabProvider : MonoBehaviour
{
    public Sprite[] zhuanquSprites;
    public Sprite[] hkhtSprites, yggsSprites, xkzsSprites, gdzhSprites, zrsmSprites, jxyzSprites, kxrwSprites;

    public Sprite[] getHKHTsprites() { return three(hkhtSprites); }
    public Sprite[] getYGGSsprites() { return three(yggsSprites); }
    public Sprite[] getXKZSsprites() { return three(xkzsSprites); }
    public Sprite[] getGDZHsprites() { return three(gdzhSprites); }
    public Sprite[] getZRSMsprites() { return three(zrsmSprites); }
    public Sprite[] getJXYZsprites() { return three(jxyzSprites); }
    public Sprite[] getKXRWsprites() { return three(kxrwSprites); }

    // A set not given in the scene gives empty slots, so a tab keeps its own icons.
    Sprite[] three(Sprite[] s)
    {
        Sprite[] r = new Sprite[3];
        for (int i = 0; s != null && i < 3 && i < s.Length; i++)
        {
            r[i] = s[i];
        }
        return r;
    }
}
