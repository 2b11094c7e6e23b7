/*
 * Runs at startup. On iPhone it enables the ARKit setup object, then plays the intro movie and
 * restores any saved login token into NewWebRequestModel. It loads firstSceneName after a short
 * delay.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.UI;

public class splashController : MonoBehaviour
{
    public string firstSceneName = "LoginScene";

    public Text versionText;
    public RectTransform outImgRt;
    public RectTransform midImgRt;
    public RectTransform model1;
    public RectTransform model2;
    public RectTransform model3;
    public Image img1;
    public Image img2;
    public Image img3;

    public GameObject arKitInitObj;
    // Start is called before the first frame update
    void Start()
    {
        if(Application.platform==RuntimePlatform.IPhonePlayer){
            arKitInitObj.SetActive(true);
        }
        Handheld.PlayFullScreenMovie("startApp.mp4", Color.white, FullScreenMovieControlMode.Hidden);
        var savedToken = PlayerPrefs.GetString(AppSetting.Token,"");
        if(savedToken!=""){
            string[] tokenParts = savedToken.Split('_');
            NewWebRequestModel.Token = savedToken;
            // The user id is the text before the first underscore, e.g. 42_abc gives 42. A token
            // with no underscore yields the whole token.
            NewWebRequestModel.UserId = tokenParts[0];
        }
        StartCoroutine(splashAniAc());
    }

    IEnumerator splashAniAc()
    {
        
         yield return new WaitForSeconds(0.1f);
        SceneManager.LoadSceneAsync(firstSceneName);
     }
}
