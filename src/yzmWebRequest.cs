/*
 * Fetches an image from NewUrlUtils.baseUrl plus getYzmPic with BestHTTP and shows it in yzmImage.
 * It loads once on Start and again whenever another script calls getYzmPic.
 */
using BestHTTP;
using UnityEngine;
using UnityEngine.UI;

public class yzmWebRequest : MonoBehaviour
{
    public Image yzmImage;

    void Start()
    {
        getYzmPic();
    }

    public void getYzmPic()
    {
        HTTPRequest request = new HTTPRequest(new System.Uri(NewUrlUtils.baseUrl + NewUrlUtils.getYzmPic),
            new OnRequestFinishedDelegate(onRequestFinished));

        request.Send();
    }


    void onRequestFinished(HTTPRequest request, HTTPResponse response)
    {
        // A null or failed response leaves the current sprite unchanged.
        if (response != null && response.IsSuccess)
        {
            Texture2D texture = response.DataAsTexture2D;

            Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero, 1);

            if (yzmImage != null)
            {
                yzmImage.sprite = sprite;
            }
        }
    }
}
