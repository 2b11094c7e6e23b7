/*
 * Keeps a list of names and drives a button's timed error state: checkerror shows the error sprite
 * and disables the button, and reset undoes both after three seconds or at once from initScene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ConnectDeviceBtnClickTrack : MonoBehaviour
{
    private List<string> _inList;
    private Button m_btn;
    private Image m_img;
    public Sprite btnImg;
    public Sprite errorImg;
    private void Awake()
    {
        m_btn = gameObject.GetComponent<Button>();
        m_img = gameObject.GetComponent<Image>();
    }
    void Start()
    {
    }

    public void initList()
    {
        _inList = new List<string>();
        _inList.Add(this.gameObject.name);
    }

    /// <summary>
    /// initList must run first; until then _inList is null and this call throws.
    /// </summary>
    public void zuheSuccess(string othername)
    {
        _inList.Add(othername);
    }

    public void checkerror()
    {
        m_img.sprite = errorImg;
        m_btn.interactable = false;
        Invoke("reset", 3);
    }

    void reset()
    {
        m_btn.interactable = true;
        m_img.sprite = btnImg;
    }

    public void initScene()
    {
        CancelInvoke();
        reset();
    }
}
