/*
 * Shows a caption panel beside one of the animation buttons. Each public method picks a random
 * line from one category of drasalor_baolongTexts, sends the matching clip to peiyinController and
 * starts clickCommon with that category's parent. clickCommon moves the panel under that parent,
 * shows it, waits one fixed-update step, sizes the background to the text width and schedules the
 * panel to hide after showDuration. A repeated click cancels the pending hide, so the panel stays
 * up for showDuration after the latest click.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class drasalor_baolongAniTextShowController : MonoBehaviour
{
    drasalor_baolongTexts textResource;
    public Transform textDig;
    Text text;
    RectTransform rootRT;
    RectTransform textBgRT;
    /// <summary>
    /// Added on both sides of the text width: a 200-wide text gives a 282-wide background.
    /// </summary>
    float textbgPaddingValue = 41f;
    public Transform aniBtnParent;
    Transform attackParent;
    Transform protectParent;
    Transform carefulParent;
    Transform sleapParent;
    Transform deathParent;
    Transform releaxParent;
    float showDuration = 4f;
    public PeiYinAudioManager peiyinController;

    // Use this for initialization
    void Start()
    {
        textResource = GetComponent<drasalor_baolongTexts>();
        // textDig must contain a textImgbg child that holds a child named Text with a Text
        // component; if either is missing, a lookup returns null and Start throws.
        Transform texBg = textDig.Find("textImgbg");
        textBgRT = texBg.GetComponent<RectTransform>();
        text = texBg.Find("Text").GetComponent<Text>();
        rootRT = textDig.GetComponent<RectTransform>();
        attackParent = aniBtnParent.Find("ani1");
        protectParent = aniBtnParent.Find("ani2");
        carefulParent = aniBtnParent.Find("ani3");
        sleapParent = aniBtnParent.Find("ani4");
        deathParent = aniBtnParent.Find("ani5");
        releaxParent = aniBtnParent.Find("ani7");

    }

    public void jingongtext()
    {
        // Integer Random.Range excludes the upper bound, so index is a valid position in a
        // non-empty array; an empty array yields 0 and the lookup throws.
        int index = Random.Range(0, textResource.attackTexts.Length);
        text.text = textResource.attackTexts[index];
        // Length - 1 >= index means the clip array has an entry at index. If the clip array is
        // shorter or null, the audio is skipped while the caption still shows.
        if (peiyinController != null && textResource.attackAudioClip != null && textResource.attackAudioClip.Length - 1 >= index)
        {
            // With DontRequireReceiver, SendMessage does nothing if no component on that object
            // has playAudioClip.
            peiyinController.gameObject.SendMessage("playAudioClip", textResource.attackAudioClip[index], SendMessageOptions.DontRequireReceiver);
        }
        StartCoroutine(clickCommon(attackParent));
    }

    public void fangshoutext()
    {
        int index = Random.Range(0, textResource.fangshouTexts.Length);
        text.text = textResource.fangshouTexts[index];
        if (peiyinController != null && textResource.fangshouAudioClip != null && textResource.fangshouAudioClip.Length - 1 >= index)
        {
            peiyinController.gameObject.SendMessage("playAudioClip", textResource.fangshouAudioClip[index], SendMessageOptions.DontRequireReceiver);
        }
        StartCoroutine(clickCommon(protectParent));
    }

    public void jingtiTexts()
    {
        int index = Random.Range(0, textResource.jingtiTexts.Length);
        text.text = textResource.jingtiTexts[index];
        if (peiyinController != null && textResource.jingtiAudioClip != null && textResource.jingtiAudioClip.Length - 1 >= index)
        {
            peiyinController.gameObject.SendMessage("playAudioClip", textResource.jingtiAudioClip[index], SendMessageOptions.DontRequireReceiver);
        }
        StartCoroutine(clickCommon(carefulParent));
    }

    public void sleapTexts()
    {
        int index = Random.Range(0, textResource.sleapTexts.Length);
        text.text = textResource.sleapTexts[index];
        if (peiyinController != null && textResource.sleapAudioClip != null && textResource.sleapAudioClip.Length - 1 >= index)
        {
            peiyinController.gameObject.SendMessage("playAudioClip", textResource.sleapAudioClip[index], SendMessageOptions.DontRequireReceiver);
        }
        StartCoroutine(clickCommon(sleapParent));
    }

    public void relaxTexts()
    {
        int index = Random.Range(0, textResource.relaxTexts.Length);
        text.text = textResource.relaxTexts[index];
        if (peiyinController != null && textResource.relaxAudioClip != null && textResource.relaxAudioClip.Length - 1 >= index)
        {
            peiyinController.gameObject.SendMessage("playAudioClip", textResource.relaxAudioClip[index], SendMessageOptions.DontRequireReceiver);
        }
        StartCoroutine(clickCommon(releaxParent));
    }

    void resetaniRandomPlayText()
    {
        textDig.gameObject.SetActive(false);
    }

    IEnumerator clickCommon(Transform newP)
    {
        textDig.SetParent(newP);
        // Reset after reparenting so the panel sits at the new parent's anchor instead of keeping
        // its old offset.
        rootRT.anchoredPosition = new Vector2(0f, 0f);
        textDig.gameObject.SetActive(true);
        // The wait gives the new string's size time to take effect before the width is read below.
        yield return new WaitForFixedUpdate();
        // Cancelled after the wait, so a hide scheduled by an earlier click is dropped and
        // replaced by the new one below.
        CancelInvoke("resetaniRandomPlayText");
        float width = text.gameObject.GetComponent<RectTransform>().sizeDelta.x;
        textBgRT.sizeDelta = new Vector2(width + textbgPaddingValue * 2, textBgRT.sizeDelta.y);
        Invoke("resetaniRandomPlayText", showDuration);
    }
    
}
