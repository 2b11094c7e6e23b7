/*
 * Forces a rest break by game time: every checkDuration seconds it checks whether Time.time is in
 * the first 10 seconds of a 900-second block. If so, it loads zz_ForceWaitTime additively, keeps
 * it for 30 seconds and unloads it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TimeAlarm : MonoBehaviour
{
    //相隔15分钟
    private float timeCell = 900f;
    //检测间隔时间
    private float checkDuration = 10f;
    //倒计时30秒
    private float cutdownTime = 30f;

    // Use this for initialization
    void Start()
    {
        StartCoroutine("xunhuan");
    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator xunhuan()
    {
        while (true)
        {
            yield return new WaitForSeconds(checkDuration);
            // Example: Time.time 905 gives 905 % 900 = 5, below 10, so the scene loads. Time.time
            // keeps running during the 30-second wait.
            if (Time.time % timeCell < checkDuration)
            {
                Application.LoadLevelAdditive("zz_ForceWaitTime");

                yield return new WaitForSeconds(cutdownTime);
                SceneManager.UnloadScene("zz_ForceWaitTime");
            }
        }
    }

    private void alertNewScene()
    {
        Application.LoadLevelAdditive("zz_ForceWaitTime");
        SceneManager.UnloadScene("zz_ForceWaitTime");
    }
}
