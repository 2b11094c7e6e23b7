/*
 * Drives a collapsible tool bar whose width is tweened with DOTween between 240 and 600, while
 * Update shows or hides three tool buttons as the width crosses fixed thresholds. Shortly after
 * Start it picks an AR or non-AR look for the buttons, based on the object tagged Interface, and
 * five seconds after Start it collapses. Click handlers set the static
 * DeviceSupportCheck.inArmodel flag and forward the click by SendMessage to that Interface object,
 * so that object must exist when they fire.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AutoScaledPanel : MonoBehaviour {

    public RectTransform extendRT;
    public GameObject extendObj;
    public GameObject shrinkObj;

    /// <summary>
    /// Indices are fixed. Element 0 gets the refresh sprites, 1 is interactable only in the non-AR
    /// state, and 2 only in the AR state.
    /// </summary>
    public GameObject[] toolBtns;

    bool isextending;

    //refresh
    public Text refreshText;
    public Image refreshImg;
    /// <summary>
    /// Four sprites: elements 0 and 1 are the image and pressed sprite for the AR state, and 2 and
    /// 3 are the same for the non-AR state.
    /// </summary>
    public Sprite[] refreshSprites;

    bool isVuforiaOnly;

    void Start()
    {
        StartCoroutine(setARbtnState());
        Invoke("shrink", 5);
    }

    IEnumerator setARbtnState()
    {
        // The Interface objects tag themselves in their own Start. Searching after this wait can
        // therefore find them even when their Start runs after this one. If none is found, the
        // buttons keep their prefab state.
        yield return new WaitForSeconds(0.1f);
        GameObject controller = GameObject.FindGameObjectWithTag("Interface");
        if (controller != null)
        {
            if (controller.GetComponent<ARInterface>() == null)
            {
                // Without an ARInterface, the state comes from the tracker handlers: AR if any
                // handler already has a child object, otherwise non-AR.
                isVuforiaOnly = true;
                DefaultTrackableEventHandler[] defaultTraceId = FindObjectsOfType<DefaultTrackableEventHandler>();
                if (defaultTraceId != null)
                {
                    bool hasTracked = false;
                    foreach (DefaultTrackableEventHandler d in defaultTraceId)
                    {
                        Debug.Log(d.gameObject.name);
                        if(d.gameObject.transform.childCount > 0)
                        {
                            Debug.Log("child: " + d.gameObject.transform.GetChild(0).name);
                            hasTracked = true;
                        }
                    }
                    if (hasTracked)
                    {
                        arUIstate();
                    }
                    else
                    {
                        skyUIstate();
                    }
                }
            }

            else if(DeviceSupportCheck.inArmodel)
            {
                arUIstate();
            }
            else
            {
                skyUIstate();
            }
        }
       
    }

    void Update()
    {
        if (isextending)
        {
            // The thresholds rise with the index. Widening from 240 to 600 reveals button 0 past
            // 286, button 1 past 412 and button 2 past 545. Shrinking hides them in reverse as the
            // width drops below each threshold.
            if (extendRT.sizeDelta.x > 286)
            {
                toolBtns[0].SetActive(true);
            }
            if (extendRT.sizeDelta.x > 412)
            {
                toolBtns[1].SetActive(true);
            }
            if (extendRT.sizeDelta.x > 545)
            {
                toolBtns[2].SetActive(true);
            }
        }
        else
        {
            if (extendRT.sizeDelta.x < 286)
            {
                toolBtns[0].SetActive(false);
            }
            if (extendRT.sizeDelta.x < 412)
            {
                toolBtns[1].SetActive(false);
            }
            if (extendRT.sizeDelta.x < 545)
            {
                toolBtns[2].SetActive(false);
            }
        }
       
    }

    void arUIstate()
    {
        toolBtns[1].GetComponent<Button>().interactable = false;
        toolBtns[2].GetComponent<Button>().interactable = true;
        // SpriteState is a struct, so it is copied, edited and assigned back. Editing the copy
        // alone would not change the button.
        SpriteState s0 = toolBtns[0].GetComponent<Button>().spriteState;

        s0.pressedSprite = refreshSprites[1];
        refreshImg.sprite = refreshSprites[0];
        toolBtns[0].GetComponent<Button>().spriteState = s0;
        refreshText.text = "重定位";
    }

    public void skyUIstate()
    {
        toolBtns[2].GetComponent<Button>().interactable = false;
        toolBtns[1].GetComponent<Button>().interactable = true;

        SpriteState s0 = toolBtns[0].GetComponent<Button>().spriteState;
        s0.pressedSprite = refreshSprites[3];
        refreshImg.sprite = refreshSprites[2];
        toolBtns[0].GetComponent<Button>().spriteState = s0;
        refreshText.text = "刷新";
    }
    public void extend()
    {
        foreach(GameObject g in toolBtns)
        {
            g.SetActive(false);
        }
        isextending = true;
        // Snapping to 240 first makes every expansion start from the collapsed width, so Update
        // reveals the buttons one by one. Height stays 110.
        extendRT.sizeDelta = new Vector2(240, 110);
        extendRT.DOSizeDelta(new Vector2(600, 110), 0.5f);
    }

    public void shrink()
    {
        isextending = false;
        extendRT.DOSizeDelta(new Vector2(240, 110), 0.5f).OnComplete(() =>
        {
            extendObj.SetActive(false);
            shrinkObj.SetActive(true);
        });
    }

    public void refresh()
    {
        GameObject.FindGameObjectWithTag("Interface").SendMessage("refreshFunction");
    }

    public void arClick()
    {
        DeviceSupportCheck.inArmodel = true;
        GameObject.FindGameObjectWithTag("Interface").SendMessage("arClick");
    }

    public void skyClick()
    {
        DeviceSupportCheck.inArmodel = false;
        GameObject.FindGameObjectWithTag("Interface").SendMessage("skyClick");
    }

    public void closeClick()
    {
        DeviceSupportCheck.inArmodel = true;
        GameObject.FindGameObjectWithTag("Interface").SendMessage("closeClick");
    }

    public void refreshFunction()
    {
        List<Scene> scenes = new List<Scene>();
        // The last loaded scene is taken as the outermost; if it is the shared UI scene, the scene
        // under it is the one reloaded. Example: with Main, Lesson and ResourceCommonUIScene
        // loaded, both Lesson and the UI scene are unloaded and Lesson is loaded again additively,
        // leaving Main.
        Scene outerScene = SceneManager.GetSceneAt(SceneManager.sceneCount - 1);
        string outerSceneName = outerScene.name;
        scenes.Add(outerScene);
        if (outerScene.name == "ResourceCommonUIScene")
        {
            Scene innerScene = SceneManager.GetSceneAt(SceneManager.sceneCount - 2);
            outerSceneName = innerScene.name;
            scenes.Add(innerScene);
        }
        foreach (Scene s in scenes)
        {
            SceneManager.UnloadScene(s);
        }
        Application.LoadLevelAdditiveAsync(outerSceneName);
    }
}
