/*
 * Loads textures, sprites and audio clips from URLs and keeps a copy of each downloaded file on
 * disk under the persistent data path. GetCache creates one GameObject carrying the component on
 * first use and returns the same instance after that. Each DownLoad overload stores its callback
 * in the matching static field and starts Load. Load looks for a cached file named after
 * identifyId and the URL's extension; if the file is missing it downloads the URL and writes the
 * bytes to disk, otherwise it reads the local file through a file URL. Either way
 * DownLoadByUnityWebRequest takes the stored callbacks and runs one request for each callback that
 * is set.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;

public class CacheManager : MonoBehaviour
{
    /// <summary>
    /// Shared instance; Unity treats a destroyed component as equal to null, so GetCache builds a
    /// new one if the old object was destroyed.
    /// </summary>
    private static CacheManager cache;
    /// <summary>
    /// Set in Awake, which AddComponent runs at once on the new active GameObject, so an instance
    /// from GetCache already has this path.
    /// </summary>
    private string cachePath = "";
    private static UnityAction<Texture2D> textureCacheEvent;
    private static UnityAction<Sprite> spriteCacheEvent;
    private static UnityAction<AudioClip> clipCacheEvent;

    void Awake()
    {
        cachePath = Application.persistentDataPath + "/Cache";
    }

    public static CacheManager GetCache()
    {
        if (cache == null)
        {
            GameObject obj = new GameObject("CacheManager");
            cache = obj.AddComponent<CacheManager>();
        }
        return cache;
    }

    /// <summary>
    /// Callbacks are kept in static fields until the load that was started for them takes them,
    /// so each result reaches the callback of its own call.
    /// </summary>
    public void DownLoad(string url, string identifyId, UnityAction<Texture2D> callback)
    {
        // Overwrites any texture callback that no load has taken yet.
        textureCacheEvent = callback;
        StartCoroutine(Load(url, identifyId));
    }

    public  void DownLoad(string url, string identifyId, UnityAction<Sprite> callback)
    {
        spriteCacheEvent = callback;

        StartCoroutine(Load(url, identifyId));
    }

    public  void DownLoad(string url, string identifyId, UnityAction<AudioClip > callback)
    {
        clipCacheEvent = callback;
        StartCoroutine(Load(url, identifyId));
    }


    private System.Collections.IEnumerator Load(string url,string identifyId)
    {
        // With a null or empty url nothing is loaded and no callback runs.
        if (!string.IsNullOrEmpty(url))
        {

            string _suffix = url.Split('.')[url.Split('.').Length - 1];//jpg

            // {0} is replaced by identifyId when the file name is built.
            string _name = "{0}."+_suffix;
            //_suffix/_name
            if (!File.Exists(Path.Combine(Path.Combine(cachePath, _suffix), string.Format(_name, "" + identifyId))))
            {

                // AbsoluteUri gives the escaped form of the URL; the Uri constructor throws on a
                // relative or malformed url.
                yield return DownLoadByUnityWebRequest(new Uri(url).AbsoluteUri, (data) =>
                {
                    // The per-extension folder is created only when the first file of that type is
                    // saved.
                    if (!Directory.Exists(Path.Combine(cachePath, _suffix)))
                    {

                        Directory.CreateDirectory(Path.Combine(cachePath, _suffix));
                    }

                    // The data passed here is the raw body of the last request made in
                    // DownLoadByUnityWebRequest.
                    File.WriteAllBytes(Path.Combine(Path.Combine(cachePath, _suffix), string.Format(_name, "" + identifyId)), data);

                });
            }
            else
            {
                string _url = "file:///" + Path.Combine(Path.Combine(cachePath, _suffix), string.Format(_name, "" + identifyId));



                yield return DownLoadByUnityWebRequest(_url);
            }
        }
    }


    private IEnumerator DownLoadByUnityWebRequest(string url, Action<byte[]> callback = null)
    {
        // Takes the callbacks of this call before its first wait, so a later call keeps its own.
        UnityAction<Texture2D> textureEvent = textureCacheEvent;
        UnityAction<Sprite> spriteEvent = spriteCacheEvent;
        UnityAction<AudioClip> clipEvent = clipCacheEvent;
        textureCacheEvent = null;
        spriteCacheEvent = null;
        clipCacheEvent = null;
        // This first request serves only the texture branch; the sprite and clip branches each
        // build a new request for the same url.
        UnityWebRequest uwr = new UnityWebRequest(url);
      
        if (textureEvent!=null)
        {

         // Passing true keeps the texture readable from script after it is decoded.
         DownloadHandlerTexture downloadTexture = new DownloadHandlerTexture(true);
        uwr.downloadHandler = downloadTexture;
        yield return uwr.SendWebRequest();
        Texture2D t = null;
        // After a network error the callback still runs, with null.
        if (!uwr.isNetworkError)
            {
            t = downloadTexture.texture;
            }
            textureEvent(t);
        }
        if (spriteEvent !=null )
        {
              
            uwr = new UnityWebRequest(url);
            DownloadHandlerTexture downloadTexture = new DownloadHandlerTexture(true);
            uwr.downloadHandler = downloadTexture;
            yield return uwr.SendWebRequest();
            Texture2D t = null;
            if (!uwr.isNetworkError)
            {
                t = downloadTexture.texture;
            }

          // The rect covers the whole texture, e.g. a 256x128 texture gives Rect(0,0,256,128), and
          // the pivot (0.5,0.5) is its center.
          Sprite s= t != null ? Sprite.Create(t, new Rect(0, 0, t.width, t.height),Vector2.one * 0.5f) : null;
            spriteEvent(s);
        }
        if(clipEvent != null)
        {

            uwr = new UnityWebRequest(url);
            // The clip is always decoded as WAV, whatever the URL's extension is.
            DownloadHandlerAudioClip downloadAudioClip = new DownloadHandlerAudioClip(url, AudioType.WAV);
            uwr.downloadHandler = downloadAudioClip;
            yield return uwr.SendWebRequest();
            AudioClip t = null;
            if (!uwr.isNetworkError)
            {
                t = downloadAudioClip.audioClip;
            }
            clipEvent(t);
        }


        // Receives the bytes from whichever request ran last.
        if (callback != null)
            callback(uwr.downloadHandler.data);
    }

    /// <summary>
    /// Reads the static callback fields only after the request completes and leaves them set
    /// afterwards.
    /// </summary>
    private IEnumerator DownLoadByWWW(string url, Action<byte[]> callback = null)
    {
        WWW www = new WWW(url);
        yield return www;

        if (textureCacheEvent != null)
        {
            textureCacheEvent(www.texture);
        }
        if (spriteCacheEvent != null)
        {

           Sprite s= Sprite.Create(www.texture, new Rect(0, 0, www.texture.width,www.texture.height), Vector2.one * 0.5f);
            spriteCacheEvent(s);
        }
        if (clipCacheEvent != null)
        {

     
            clipCacheEvent(www.GetAudioClip());
        }


        if (callback != null)
            callback(www.bytes);
    }

}
