/*
 * Listens for tracking events from DefaultTrackableEventHandler and, when a known target name
 * arrives, shows a toast and loads the matching demo scene unless that scene is already loaded.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TestCardBookTrack : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // The events are static, so OnDestroy must remove these handlers or the destroyed
        // component would stay subscribed.
        DefaultTrackableEventHandler.onfoundEvent += OnFound;
        DefaultTrackableEventHandler.onlostEvent += OnLost;
    }
    private void OnDestroy()
    {
        DefaultTrackableEventHandler.onfoundEvent -=OnFound;
        DefaultTrackableEventHandler.onlostEvent -= OnLost;
    }
    private void OnFound(string s)
    {
        // Each target name maps to one scene; the isLoaded check stops a repeated detection from
        // reloading the scene already in use.
        if (s=="huojian")
        {
            if (SceneManager.GetSceneByName("CardBookDemo1").isLoaded == false)
            {
                PublicFunction.Toast("检测到了" + s + "，开始跳转");
                SceneManager.LoadScene("CardBookDemo1");

            }
          
        }
        if (s == "feichuan")
        {
            if (SceneManager.GetSceneByName("CardBookDemo2").isLoaded == false)
            {
                PublicFunction.Toast("检测到了" + s + "，开始跳转");
                SceneManager.LoadScene("CardBookDemo2");

            }

        }

    }
    /// <summary>
    /// Losing a target is ignored.
    /// </summary>
    private void OnLost()
    {

    }
}
