/*
 * Acts as the card book's Interface object: it tags itself, loads the card book UI scene
 * additively and adds a tracking component. It passes the panel's found and lost callbacks on to
 * that component and raises an inspector event on close.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.Serialization;

public class CardBookCommonUISceneInterface : MonoBehaviour {
    [System.Serializable]
    public class ClickEvent : UnityEvent
    {
    }

    [SerializeField, FormerlySerializedAs("关闭按钮按下")]
    ClickEvent closeEvent = new ClickEvent();

    ImageTragetAddAndTrackInterface listener;

    private void Awake()
    {
        listener = gameObject.AddComponent<ImageTragetAddAndTrackInterface>();
    }

    void Start()
    {
        gameObject.tag = "Interface";
        Application.LoadLevelAdditiveAsync("CardBookCommonUIscene");
    }

    void closeClick()
    {
        if (onCloseClickAction != null)
        {
            onCloseClickAction.Invoke();
        }
    }

    /// <summary>
    /// SendMessage carries only one argument, so both callbacks arrive in one bean. Lost is passed
    /// first, then found.
    /// </summary>
    void setfoundListener(cardbooktrackbean f)
    {
        listener.setEventHnadler(f.l, f.f);
    }

    public ClickEvent onCloseClickAction
    {
        get { return closeEvent; }
        set { closeEvent = value; }
    }
}

public class cardbooktrackbean
{
    public System.Action<string> f;
    public System.Action<string> l;
}
