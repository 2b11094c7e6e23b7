/*
 * Runs a timed pair-matching card game: dataInit builds two cards for each of the ten pair
 * indices, shuffles them into CardsView and wires each card's button to CardOnClick. Clicks
 * collect face-up cards in FaceCards. A second card starts JugdeTwoCards, which scores a pair when
 * the two ID values are equal, and a third card turns the first two back. TimeDown counts whole
 * seconds during play and shows the fail dialog at zero, while the tenth matched pair shows the
 * victory dialog and calls back to stop the countdown. RePlay clears the board, reinitialises it
 * and starts the timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Number of pairs on the board and the score needed to win; FrontSprites and SuccessSprites
    /// need at least this many entries.
    /// </summary>
    private const int winCardCouples = 10;
    /// <summary>
    /// Gates CardOnClick. It is cleared during the half-second match delay and after time runs out,
    /// and is set again only by dataInit or a finished match.
    /// </summary>
    private bool canPlayerClick = true;
    public int TimeCutDown = 60;

    private int curCardCouples = 0;

    //img
    public Sprite BackSprite;
    public Sprite[] SuccessSprites;
    public Sprite[] FrontSprites;


    //game obj
    public GameObject CardPre;
    public Transform CardsView;

    /// <summary>
    /// Holding list used only while dealing; it is empty again once dataInit's shuffle loop ends.
    /// </summary>
    private List<GameObject> CardObjs;
    /// <summary>
    /// Cards turned face-up since the last match or reset, in click order; it briefly holds three
    /// cards before a reset.
    /// </summary>
    private List<Card> FaceCards;

    public Text timeText;
    public GameObject dialog;
    public GameObject victoryImg;
    public GameObject failImg;

    public bool exitFlag;

    //audios
    GameObject commonAudioManager;
    public AudioClip clickClip;
    public AudioClip xiaochuClip;
    public AudioClip winClip;
    public AudioClip faileClip;





    void Start ()
    {
        commonAudioManager = GameObject.Find("CommonAudioManager");
    }

    void dataInit()
    {
        canPlayerClick = true;
        TimeCutDown = 60;
        curCardCouples = 0;
        CardObjs = new List<GameObject>();
        FaceCards = new List<Card>();

        for (int i = 0; i < winCardCouples; i++)
        {
            Sprite front = FrontSprites[i];
            Sprite success = SuccessSprites[i];

            // Pair index i goes to two cards, so a match is two cards built from the same i.
            for (int j = 0; j < 2; j++)
            {
                GameObject obj = GameObject.Instantiate(CardPre);
                Card card = obj.GetComponent<Card>();
                card.InitCard(i, front, BackSprite, success);
                // The delegate captures this iteration's card, so each button reports its own
                // Card.
                card.cardBtn.onClick.AddListener(delegate ()
                {
                    CardOnClick(card);
                });
                CardObjs.Add(obj);
            }
        }

        // Shuffles by repeatedly taking a random remaining card (integer Random.Range excludes the
        // upper bound) and parenting it under CardsView, so the child order is random; for 20
        // cards this runs 20 times.
        while (CardObjs.Count > 0)
        {
            int index = Random.Range(0, CardObjs.Count);
            GameObject obj = CardObjs[index];
            obj.transform.parent = CardsView;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            CardObjs.RemoveAt(index);
        }
    }

    void CardOnClick(Card card)
    {
        if (canPlayerClick)
        {
            commonAudioManager.SendMessage("PlayOneShoot", clickClip, SendMessageOptions.DontRequireReceiver);
            card.SetFanPai();
            FaceCards.Add(card);

            // Second card: compare the pair. A non-matching pair stays face-up until the next
            // click.
            if (FaceCards.Count == 2)
            {
                StartCoroutine(JugdeTwoCards());
            }
            else if (FaceCards.Count == 3)
            {
                Card card1 = FaceCards[0];
                Card card2 = FaceCards[1];
                card1.SetRecover();
                card2.SetRecover();
                FaceCards = new List<Card>();
                FaceCards.Add(card);
            }
        }
    }

    IEnumerator JugdeTwoCards()
    {
        Card card1 = FaceCards[0];
        Card card2 = FaceCards[1];

        // Only a matching pair is handled here; on a mismatch FaceCards keeps both cards, so the
        // next click takes the count-of-three branch.
        if (card1.ID == card2.ID)
        {
            canPlayerClick = false;
            // Clicks are blocked while waiting, so no card joins FaceCards before the list is
            // cleared.
            yield return new WaitForSeconds(0.5f);
            commonAudioManager.SendMessage("PlayOneShoot", xiaochuClip, SendMessageOptions.DontRequireReceiver);
            card1.SetSuccess();
            card2.SetSuccess();
            curCardCouples++;
            // Tenth match wins: show the dialog with the victory image and stop the countdown.
            if(curCardCouples == winCardCouples)
            {
                commonAudioManager.SendMessage("PlayOneShoot", winClip, SendMessageOptions.DontRequireReceiver);
                dialog.SetActive(true);
                victoryImg.SetActive(true);
                failImg.SetActive(false);
                back();
            }
            FaceCards = new List<Card>();
            canPlayerClick = true;
        }
    }

    public void RePlay()
    {
        // Stops any running countdown or match coroutine before the board is rebuilt.
        StopAllCoroutines(); 
        exitFlag = true;
        //clear
        for (int i = 0; i < CardsView.childCount; i++)
        {
            // Destroy takes effect at the end of the frame, so childCount and the child indices
            // stay stable while this loop runs.
            Destroy(CardsView.GetChild(i).gameObject);
        }
        dataInit();
        exitFlag = false;
        StartCoroutine(TimeDown());
    }

    public void back()
    {
        StopAllCoroutines();
        exitFlag = true;
    }

    IEnumerator TimeDown()
    {
        // Shows the starting value, then each second subtracts one and redraws it; starting from
        // 60, the fail branch runs after the 60th tick, when the value reaches 0.
        timeText.text = TimeCutDown + "s";
        while (!exitFlag)
        {
            if(exitFlag)
            {
                break;
            }
            else
            {
                yield return new WaitForSeconds(1);
                TimeCutDown -= 1;
                timeText.text = TimeCutDown + "s";
                if (TimeCutDown < 1)
                {
                    // Time out: block clicks, show the dialog with the fail image and end the
                    // loop; clicks stay blocked until RePlay.
                    canPlayerClick = false;
                    dialog.SetActive(true);
                    victoryImg.SetActive(false);
                    failImg.SetActive(true);
                    commonAudioManager.SendMessage("PlayOneShoot", faileClip, SendMessageOptions.DontRequireReceiver);
                    break;
                }
            }
        }
    }
}
