/*
 * Loads remote images into UI Image components, keeping one Sprite per URL in memory and the raw
 * bytes on disk under the image cache root. getSpriteCache() creates the shared instance on a new
 * GameObject the first time it is called. load() tags the Image with the URL as its name. Load()
 * then serves the image from the in-memory map, from the disk file through UnityWebRequest, or
 * from the network through BestHTTP, writing downloaded bytes to disk. Each path fades the image
 * in and calls the optional callback with the URL when it succeeds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.U2D;
using BestHTTP;
using DG.Tweening;


public class SpriteCacheUtils : MonoBehaviour
{
    private static SpriteCacheUtils cache;
    private float aniduration =1;

    private string cachePath;

    /// <summary>
    /// Keyed by the full URL; nothing in this class removes entries.
    /// </summary>
    Dictionary<string, Sprite> spriteDatasMap = new Dictionary<string, Sprite>();
    // Start is called before the first frame update
    void Start()
    {
        cachePath = AppSetting.getImgCacheRootDir();
    }

    /**
        *获取cache
        */
    public static SpriteCacheUtils getSpriteCache()
    {
        if (cache == null)
        {
            GameObject cacheGameObj = new GameObject("SpriteCacheUtils");
            cache = cacheGameObj.AddComponent<SpriteCacheUtils>();
        }
        return cache;
    }

    public void load(string url,Image image,Action<string> overHandler = null)
    {
        // Empty URLs, and any not starting with http, are ignored without calling the callback.
        if(string.IsNullOrEmpty(url)||!url.StartsWith("http")){
            return;
        }
		var key = PublicFunction.geturlKey(url);
		// The Image's name records the URL it currently wants. A response that arrives after the
		// Image has been given a newer URL then does not overwrite its sprite.
		image.name = url;
        Load(url,key, image,overHandler);
    }

    private void Load(string url,string identifyId,Image bgImage,Action<string> overHandler = null)
    {
        // Re-read on every call, so the path is set even if this runs before Start.
        cachePath = AppSetting.getImgCacheRootDir();
        if(string.IsNullOrEmpty(url)){
            return;
        }
        if (spriteDatasMap.ContainsKey(url))
        {
            bgImage.sprite = spriteDatasMap[url];
            bgImage.DOFade(0,0);
            bgImage.DOFade(1,aniduration);
            if(overHandler!=null)
                overHandler(url);
            return;
        }
        //获取文件类型
        string[] urlParts = url.Split('.');
        // The extension is the text after the last dot of the URL and names both the subfolder and
        // the file, e.g. key k for .../a.png becomes <cache>/png/k.png.
        string _suffix = urlParts[urlParts.Length-1];
        string _name="{0}."+_suffix;

       
        //获取文件路径
        if (!File.Exists(Path.Combine(Path.Combine(cachePath, _suffix), string.Format(_name, identifyId)))||PublicFunction.getPlatform()=="ios")
        {
            //若没有则获取http请求
            HTTPRequest request = new HTTPRequest(new Uri(url), (HTTPRequest requeste, HTTPResponse response) => {
                // Reached when the file is missing or the platform is ios, so on ios every memory
                // miss goes to the network. A failed response does nothing, and the callback is
                // not called.
                if(response!=null&& response.IsSuccess)
                {
                    Texture2D texture = response.DataAsTexture2D;
                    Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero, 1.0f);
                    if(bgImage.name == url){
                        bgImage.sprite = sprite;
                    }
                    bgImage.DOFade(0,0);
                    bgImage.DOFade(1,aniduration);
                    if(!Directory.Exists(Path.Combine(cachePath, _suffix)))
                    {
                        Directory.CreateDirectory(Path.Combine(cachePath, _suffix));
                    }                    
                    File.WriteAllBytes(Path.Combine(Path.Combine(cachePath, _suffix), string.Format(_name, identifyId)),response.Data);
                    if (!spriteDatasMap.ContainsKey(url))
                        spriteDatasMap.Add(url,sprite);
                    if(overHandler!=null)
                        overHandler(url);
                }
            });
            request.Send();
        }
        else
        {
            //有文件就不需要再次http请求，proto:／／或者proto:／（/Documents/）获取
            var path = Path.Combine(Path.Combine(cachePath, _suffix), string.Format(_name, identifyId));
            // The local file is read through UnityWebRequest with a file URL. The read only starts
            // when the GameObject is active, since a coroutine cannot start on an inactive one.
            var fileUrl = "file:///"+path;
            //http调取本地资源
            if(this.gameObject.activeSelf)
                StartCoroutine(DownLoadByUnityWebRequest(fileUrl, url,bgImage,overHandler));
        }
    }

    void downloadByBestHttp(string url,string key,Image bgImage,Action<byte[]> callback=null)
    {
        HTTPRequest request = new HTTPRequest(new Uri(url), (HTTPRequest requeste, HTTPResponse response) => {
            if(response!=null&& response.IsSuccess)
            {
                Texture2D texture = response.DataAsTexture2D;
                Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero, 1.0f);
                if(bgImage.name == url){
                    bgImage.sprite = sprite;
                }
                bgImage.DOFade(0,0);
                bgImage.DOFade(1,aniduration);
                if (!spriteDatasMap.ContainsKey(key))
                    spriteDatasMap.Add(key,sprite);
            }
        });
        request.Send();
    }

    /// <summary>
    /// Loads a texture from the given URL and stores it under key. Load passes the original http
    /// URL as key, so the map entry and the name check match the http path.
    /// </summary>
    IEnumerator DownLoadByUnityWebRequest(string url,string key, Image bgImage,Action<string> callback=null)
    {
        UnityWebRequest uwr = new UnityWebRequest(url);

        DownloadHandlerTexture downloadTexture = new DownloadHandlerTexture(true);
        uwr.downloadHandler = downloadTexture;
        yield return uwr.SendWebRequest();
        Texture2D texture= null;
        if(!uwr.isNetworkError&&uwr.isDone){
            texture = downloadTexture.texture;
        }else{
            Debug.Log("isNetworkErrorisNetworkErrorisNetworkError");
        }
        if(texture==null){
            // On a network error or a null texture nothing is applied and the callback is skipped.
            yield break;
        }
        var sprite =Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.one * 0.5f);
        if(bgImage.name == key){
            bgImage.sprite = sprite;
        }
        
        bgImage.DOFade(0,0);
        bgImage.DOFade(1,aniduration);
        if (!spriteDatasMap.ContainsKey(key))
             spriteDatasMap.Add(key,sprite);
        if(callback!=null)
            callback(key);
    }
}
