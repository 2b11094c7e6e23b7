/*
 * Holds one card's front, back and success sprites and switches its image and button between
 * face-down and clickable, face-up and locked, and matched and locked; InitCard has to run first,
 * because the sprites are only set there.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 翻牌游戏的一张牌 (GameManager 的 CardPre 预制体上): 背面朝上发牌, 翻开后不能再点, 配对成功显示成功图
/// </summary>
public class Card : MonoBehaviour
{
    public Button cardBtn;
    public Image cardImg;
    public int ID;

    private Sprite frontSprite;
    private Sprite backSprite;
    private Sprite successSprite;

    public void InitCard(int id, Sprite front, Sprite back, Sprite success)
    {
        ID = id;
        frontSprite = front;
        backSprite = back;
        successSprite = success;
        // InitCard ends with SetRecover, so every newly set-up card starts face down and
        // clickable.
        SetRecover();
    }

    //翻牌
    public void SetFanPai()
    {
        cardImg.sprite = frontSprite;
        // Turning the button off stops a face-up card from being clicked again until SetRecover
        // turns it back; SetSuccess also leaves it off.
        cardBtn.interactable = false;
    }

    //翻回背面
    public void SetRecover()
    {
        cardImg.sprite = backSprite;
        cardBtn.interactable = true;
    }

    //配对成功
    public void SetSuccess()
    {
        cardImg.sprite = successSprite;
        cardBtn.interactable = false;
    }
}
