/*
 * Switches the camera screen between photo and video mode and routes the main button. In photo
 * mode it plays a shutter sound and asks the ShareController for a screenshot. In video mode it
 * starts or stops the RecoderController found on the same GameObject. Mode switches are ignored
 * while a recording runs.
 */
using UnityEngine;
using UnityEngine.UI;
public class PhotoController : MonoBehaviour
{
    public Animation qiehuanAni;
    public Button photo2recBtn;
    public Button rec2photoBtn;
    public Button mainBtn;
    public Image recProgressImg;
    public AudioSource audioPlayer;
    public AudioClip shotClip;
    public ShareController sc;
    /// <summary>
    /// Starts true, so the first main-button press takes a photo.
    /// </summary>
    private bool isInPhoto = true;
    private RecoderController recoder;

    // Start is called before the first frame update
    void Start()
    {
        // Can be null if no RecoderController sits on this GameObject. Every use checks for that,
        // and in video mode the main button then only logs.
        recoder = GetComponent<RecoderController>();
        photo2recBtn.onClick.AddListener(() =>
        {
            if (recoder != null && recoder.isRecodering())
            {
                return;
            }

            isInPhoto = false;
            qiehuanAni["photo2rec"].speed = 2f;
            qiehuanAni.Play("photo2rec");

        });

        rec2photoBtn.onClick.AddListener(() =>
        {
            if (recoder != null && recoder.isRecodering())
            {
                return;
            }

            isInPhoto = true;
            qiehuanAni["rec2photo"].speed = 2f;
            qiehuanAni.Play("rec2photo");
            
        });

        mainBtn.onClick.AddListener(mainBtnClick);

    }

    private void mainBtnClick()
    {
        if (isInPhoto)
        {
            audioPlayer.PlayOneShot(shotClip);
            PublicFunction.Log("拍照");
            sc.screenshot();
            return;
        }

        if (recoder != null)
        {
            if (!recoder.isRecodering())
            {
                recoder.recoderStart();
            }
            else
            {
                recoder.stopRecorder();
            }
        }

        PublicFunction.Log("录像");
    }

    

}
