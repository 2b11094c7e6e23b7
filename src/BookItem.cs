/*
 * One book cell in the list: init(BookItemBean) fills the title, the activation markers and the
 * icon, the parameterless init wires the button to open the book's detail scene, and
 * changeActiveState flips the markers after activation.
 */
using BestHTTP;
using System;
using UnityEngine;
using UnityEngine.UI;

public class BookItem : MonoBehaviour
{
    public Text mainTitle;//标题
    public Image iconImg;//icon
    public Button toDownloadBtn; //为end提供
    public BookItemBean mData;
    public GameObject weijihuoObj;
    public GameObject yijihuoObj;
    public int id;

    private void Start()
    {
    }
    /// <summary>
    /// Has to be called once to wire the click; each further call adds another listener.
    /// </summary>
    public void init()
    {
        toDownloadBtn.onClick.AddListener(clickItem);
    }
    private void clickItem()
    {
        PublicFunction.toBookItemScene(mData);
    }
    //获取网络图片，背景图片
    public void init(BookItemBean item)
    {
        id = item.id;
        mData = item;
        mainTitle.text = item.title;
        // Exactly one of the two markers is visible, chosen by flagDeviceActived.
        weijihuoObj.SetActive(!item.flagDeviceActived);
        yijihuoObj.SetActive(item.flagDeviceActived);
        getNetImg(item.pathofappicon);
    }
    
    
    public void getNetImg(string url)
    {
        HTTPRequest request = new HTTPRequest(new Uri(url), onRequestFinished);
        request.Send();
    }
    /// <summary>
    /// On a failed request the existing icon sprite stays and only a log line is written.
    /// </summary>
    private void onRequestFinished(HTTPRequest request, HTTPResponse response)
    {
        if (response != null && response.IsSuccess)
        {
            Texture2D texture = response.DataAsTexture2D;
            Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
            iconImg.sprite = sprite;
        }
        else
        {
            Debug.Log("item图片error： ");
        }
    }

    //修改已激活状态
    public void changeActiveState(bool state)
    {
        weijihuoObj.SetActive(!state);
        yijihuoObj.SetActive(state);
    }
}
