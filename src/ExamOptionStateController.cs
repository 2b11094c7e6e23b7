/*
 * Drives the look of one answer option through three states: normal, answered right and answered
 * wrong. It does this by swapping the sprite on targetImage, moving optionRT vertically with
 * DOTween, recolouring the letter and content texts, and toggling the tick and cross overlays. The
 * item views call reset before showing a question, then checkRight or checkError once an answer is
 * known.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class ExamOptionStateController : MonoBehaviour
{
    public RectTransform optionRT;
    public Image targetImage;
    public Sprite rightSprite;
    public Sprite errorSprite;
    public Sprite normalSprite;
    public Sprite rightSpriteShadow;
    public Sprite errorSpriteShadow;

    public Text optionZiMu;
    public Text optionContent;

    public float initValuePosY;
    public float checkValuePosY;

    public GameObject duiExtre;
    public GameObject cuoExtre;
    void Start()
    {

    }


    /// <summary>
    /// isUp true is used for the picked option: it raises the option to checkValuePosY over 0.5 s
    /// and shows the shadow sprite. false keeps the position and shows the flat sprite, which marks
    /// the correct answer when another option was picked.
    /// </summary>
    public void checkRight(bool isUp = true)
    {
        if (isUp)
        {
            optionRT.DOAnchorPosY(checkValuePosY, 0.5f);
            targetImage.sprite = rightSpriteShadow;
        }
        else
        {
            targetImage.sprite = rightSprite;
        }
        // The texts and overlays are optional, so each is null-checked; optionRT and targetImage
        // are not checked and must be assigned.
        if (optionZiMu)
        {
            optionZiMu.color = Color.white;
        }
        if (optionContent)
        {
            optionContent.color = Color.white;
        }
        if (duiExtre)
        {
            duiExtre.SetActive(true);
        }
        if (cuoExtre)
        {
            cuoExtre.SetActive(false);
        }

    }

    public void checkError()
    {
        optionRT.DOAnchorPosY(checkValuePosY, 0.5f);
        targetImage.sprite = errorSpriteShadow;
        if (optionZiMu)
        {
            optionZiMu.color = Color.white;
        }
        if (optionContent)
        {
            optionContent.color = Color.white;
        }
        if (duiExtre)
        {
            duiExtre.SetActive(false);
        }
        if (cuoExtre)
        {
            cuoExtre.SetActive(true);
        }
    }

    public void reset()
    {
        // Duration 0 snaps the option back to initValuePosY at once, so a reused option shows no
        // leftover raise.
        optionRT.DOAnchorPosY(initValuePosY, 0);
        targetImage.sprite = normalSprite;
        if (optionZiMu)
        {
            optionZiMu.color = new Color(32 / 255f, 85 / 255f, 1f, 1f);
        }
        if (optionContent)
        {
            optionContent.color = new Color(32 / 255f, 85 / 255f, 1f, 1f);
        }
        if (duiExtre)
        {
            duiExtre.SetActive(false);
        }
        if (cuoExtre)
        {
            cuoExtre.SetActive(false);
        }
    }

}
