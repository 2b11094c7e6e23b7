/*
 * Acts as the Interface-tagged message target for the shared resource UI scene, which it loads
 * additively. Each button message that arrives by SendMessage is forwarded to a UnityEvent set in
 * the inspector or through the matching property. Its refreshFunction reloads the active scene.
 */
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;

public class CommonUISceneInterface : MonoBehaviour
{
    [System.Serializable]
    public class ClickEvent : UnityEvent
    {
    }

    /// <summary>
    /// FormerlySerializedAs lets event wiring saved under the earlier field names load into these
    /// fields.
    /// </summary>
    [SerializeField,FormerlySerializedAs("刷新")]
    ClickEvent refreshEvent = new ClickEvent();
    [SerializeField, FormerlySerializedAs("ar模式")]
    ClickEvent ArEvent = new ClickEvent();
    [SerializeField, FormerlySerializedAs("非ar模式")]
    ClickEvent SkyBoxEvent = new ClickEvent();
    [SerializeField, FormerlySerializedAs("关闭按钮按下")]
    ClickEvent closeEvent = new ClickEvent();

    void Start()
    {
        gameObject.tag = "Interface";
        Application.LoadLevelAdditiveAsync("ResourceCommonUIScene");
    }

    [System.Obsolete("兼容旧版资源，新版资源不集成AR模块，UI管理这部分也不应在处理")]
    void refresh()
    {
        if(onRefreshAction != null)
        {
            onRefreshAction.Invoke();
        }
    }

    [System.Obsolete("兼容旧版资源，新版资源不集成AR模块，UI管理这部分也不应在处理")]
    void arClick()
    {
        if (onArClickAction != null)
        {
            onArClickAction.Invoke();
        }
    }
    [System.Obsolete("兼容旧版资源，新版资源不集成AR模块，UI管理这部分也不应在处理")]
    void skyClick()
    {
        if (onSkyBoxClickAction != null)
        {
            onSkyBoxClickAction.Invoke();
        }
    }
    /// <summary>
    /// Reached by SendMessage from AutoScaledPanel.closeClick; being private does not stop
    /// SendMessage from calling it.
    /// </summary>
    void closeClick()
    { 
        if( onCloseClickAction != null)
        {
            onCloseClickAction.Invoke();
        }
    }

    public void c1()
    {
        Debug.Log("c1");
    }
    public void c2()
    {
        Debug.Log("c2");
    }
    public void c3()
    {
        Debug.Log("c3");
    }


    public void refreshFunction()
    {
        // Single-mode loading also unloads the additive scenes. If this object lives in the active
        // scene, its Start then loads the UI scene again.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public ClickEvent onRefreshAction
    {
        get { return refreshEvent; }
        set { refreshEvent = value; }
    }
    public ClickEvent onArClickAction
    {
        get { return ArEvent; }
        set { ArEvent = value; }
    }
    public ClickEvent onSkyBoxClickAction
    {
        get { return SkyBoxEvent; }
        set { SkyBoxEvent = value; }
    }
    public ClickEvent onCloseClickAction
    {
        get { return closeEvent; }
        set { closeEvent = value; }
    }
}
