/*
 * On iOS, turns on the AR setup object. After a 0.1-second wait it starts loading the
 * ARLibResourceOpen scene asynchronously.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ARLibStartUp : MonoBehaviour
{
    public GameObject arKitInitObj;
    // Start is called before the first frame update
    void Start()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)//ios
        {
            arKitInitObj.SetActive(true);
        }
        
        StartCoroutine(splashAniAc());
    }

    IEnumerator splashAniAc()
    {
        yield return new WaitForSeconds(0.1f);
        SceneManager.LoadSceneAsync("ARLibResourceOpen");
    }
}
