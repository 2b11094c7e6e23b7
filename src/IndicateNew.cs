/*
 * Drives a scanning indicator from the enabled state of the first Canvas under each of the lost
 * and found roots. When both are disabled, it shows the lost visuals and tweens the frame down to
 * kuangmin. When both are enabled, it hides the lost visuals, tweens the frame up to kuangmax and
 * plays the track sound. Start caches the components and must run before Update, and this script
 * never enables the found objects itself.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;
/// <summary>
/// 首条提示-科技感版
/// </summary>
public class IndicateNew : MonoBehaviour
{
    /// <summary>
    /// Uniform scale for the frame Transform, kuangmin while scanning and kuangmax after success.
    /// </summary>
    public float kuangmin = 0.006f;
    public float kuangmax = 0.011f;
    public Transform kaung;
    Renderer kaungRenderer;

    public GameObject lostObjMain;
    public GameObject foundObjMain;
    Renderer[] foundRenders;
    Canvas[] foundCanvas;
    Renderer[] lostRenders;
    Canvas[] lostCanvas;
    AudioSource audio;
    AudioClip trackClip;
    void Start()
    {
        kaungRenderer = kaung.GetComponent<Renderer>();
        // The true argument also collects inactive children, so objects hidden at startup are
        // included.
        foundRenders = foundObjMain.GetComponentsInChildren<Renderer>(true);
        foundCanvas = foundObjMain.GetComponentsInChildren<Canvas>(true);

        lostRenders = lostObjMain.GetComponentsInChildren<Renderer>(true);
        lostCanvas = lostObjMain.GetComponentsInChildren<Canvas>(true);
        //添加音频 并播放
        audio = this.gameObject.AddComponent<AudioSource>();
        audio.playOnAwake = false;
        audio.loop = false;
        //绿色对号提示音
        trackClip = Resources.Load<AudioClip>("planeTrackedAudio");
        if(trackClip != null)
        {
            audio.clip = trackClip;
        }
        // Each of these planes must exist as a child with the exact name given, or Find returns
        // null.
        transform.Find("Plane").GetComponent<MeshRenderer>().material.shader = Shader.Find("Unlit/Transparent");
        lostObjMain.transform.Find("waiPlane").GetComponent<MeshRenderer>().material.shader = Shader.Find("Unlit/Transparent");
        foundObjMain.transform.Find("neiPlane").GetComponent<MeshRenderer>().material.shader = Shader.Find("Unlit/Transparent");

    }

    void Update()
    {
        kaungRenderer.enabled = true;

        //正在扫描
        if (lostCanvas[0].enabled == false && foundCanvas[0].enabled == false)
        {

            foreach (var node in lostRenders)
            {
                node.enabled = true;
            }
            foreach (var node in lostCanvas)
            {
                node.enabled = true;
            }
            // This branch restarts the scale tween on every frame that the scanning state holds.
            kaung.DOScale(new Vector3(kuangmin, kuangmin, kuangmin), 0.5f);
        }

        //扫描成功
        if (lostCanvas[0].enabled == true && foundCanvas[0].enabled == true)
        {
            foreach (var node in lostRenders)
            {
                node.enabled = false;
            }
            foreach (var node in lostCanvas)
            {
                node.enabled = false;
            }
            kaung.DOScale(new Vector3(kuangmax, kuangmax, kuangmax), 0.5f);
            // The lost canvases were just disabled, so next frame this branch no longer matches
            // and the sound plays once per success. It runs again only after the scanning branch
            // re-enables them.
            audio.Play();

        }
    }
}
