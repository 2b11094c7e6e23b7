/*
 * Runs a two-stage experiment scene driven by buttons and the shared index field. kaishiOnClick
 * lifts game_01 and slides it into place. The first shiyan call lowers it; after the clip length
 * it enlarges game_liantong, recolours the liquid and block, and sets index to 1. The second call
 * plays the removal clip and raises the camera. fanhuiOnClick returns the object, camera, scale
 * and colours to the start, and the game_buzhou panels go 0,1,2,3 and back to 0.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using LiquidVolumeFX;

namespace ZENNOTIA
{
public class dianji : MonoBehaviour
{
    public static dianji Instance;
    public Animation anim_shiyan;
    public GameObject game_01;
    public Image img_shou;
    public Material mate_shui;
    public Button btn_kaishi;
    public Button btn_more;
    /// <summary>
    /// At 0, shiyan lowers the block; at 1, it takes the block out. index becomes 1 only when
    /// shiyan2's liquid tween completes, and returns to 0 after removal or fanhuiOnClick.
    /// </summary>
    public int index=0;
    public GameObject[] game_buzhou;
    public Button btn_chishi;
    public GameObject game_Tiekuai;
    public Material mate_Tiekuai;
    public GameObject game_liantong;
    public Camera Camera_shiyan;
    Color c1;
    Color c2;
    Color c3;
    public LiquidVolume liquidVolume;
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        // Calls shou by name after 1 s and then every 1 s. Each pulse takes 0.5 s up and 0.5 s
        // down, which fills the period.
        InvokeRepeating("shou",1,1);
        btn_kaishi.onClick.AddListener(kaishiOnClick);
        btn_more.onClick.AddListener(fanhuiOnClick);
    }


    public void  shiyan()
    {
        if (index==0)
        {
            btn_chishi.interactable = false;
            // Only the clip's length is read here, to time the move and both Invoke calls so they
            // finish together.
            game_01.transform.DOLocalMoveY(0.012f, anim_shiyan["放下铁块1"].length);
                img_shou.gameObject.SetActive(false);
            img_shou.transform.DOLocalMoveY(-240, 1);
            Invoke("magnify", anim_shiyan["放下铁块1"].length);
            Invoke("shiyan2", anim_shiyan["放下铁块1"].length);
            game_01.GetComponent<BoxCollider>().enabled = false;
            game_buzhou[1].SetActive(false);
            game_buzhou[2].SetActive(true);

            // Needs an object named uiInterface in the scene, because GameObject.Find returns null
            // otherwise; DontRequireReceiver lets the message go unhandled.
            GameObject.Find("uiInterface").SendMessage("playAniClip", 2, SendMessageOptions.DontRequireReceiver);


        }
        else if (index==1)
        {
            anim_shiyan.Play("拿出铁块");
            Camera_shiyan.transform.DOMoveY(1.097f, anim_shiyan["拿出铁块"].length);
         
            img_shou.gameObject.SetActive(false);

            img_shou.transform.DOLocalMoveY(237, 1);

            game_buzhou[2].SetActive(false);
            game_buzhou[3].SetActive(true);
            game_01.GetComponent<BoxCollider>().enabled = false;
            btn_kaishi.interactable = false;
            index = 0;

            GameObject.Find("uiInterface").SendMessage("playAniClip", 4, SendMessageOptions.DontRequireReceiver);


        }
    }

    public void magnify()
    {
        game_liantong.transform.DOScale(new Vector3(2, 2, 2),1.5f);
    }
    public void shiyan2()
    {
        // Both liquid colours tween to the same RGB value, given as 0-255 channels divided by 255.
        c1 = new Color(9.0f/255.0f, 125.0f / 255.0f, 86.0f / 255.0f);
        c2 = new Color(9.0f/255.0f, 125.0f / 255.0f, 86.0f / 255.0f);
        // Switches to Opaque before fading alpha to 1 over 4 s; fanhuiOnClick switches back to
        // Fade before fading out.
        UtilsRenderingSetting.SetMaterialRenderingMode(mate_Tiekuai, RenderingMode.Opaque);

        mate_Tiekuai.DOFade(1,4);
        DOTween.To(() => liquidVolume.liquidColor1, x => liquidVolume.liquidColor1 = x, c1, 2);
        // Input comes back only when this 2 s tween ends, so clicks during the recolour hit a
        // disabled collider and button.
        DOTween.To(() => liquidVolume.liquidColor2, x => liquidVolume.liquidColor2 = x, c2, 2).OnComplete(() =>
        {
            game_01.GetComponent<BoxCollider>().enabled = true;
            btn_chishi.interactable = true;
            img_shou.gameObject.SetActive(true);
            index = 1;
        });
       
        
    }
    public void fanhuiOnClick()
    {
        index = 0;
       
        Camera_shiyan.transform.DOMoveY(0.541f, 1);

       
        game_liantong.transform.DOScale(new Vector3(1, 1, 1), 1);


        // Slides back on x, then lowers on y; the tags and start button return only after both
        // moves finish.
        game_01.transform.DOLocalMoveX(-0.18f, 0.5f).OnComplete(() =>
        {
           
            game_01.transform.DOLocalMoveY(-0.0015f, 1).OnComplete(() =>
            {
                MainUI.Instance.Tags[2].SetActive(true);
                MainUI.Instance.Tags[3].SetActive(true);
                btn_kaishi.interactable = true;
               
               
            });
        });
        UtilsRenderingSetting.SetMaterialRenderingMode(mate_Tiekuai, RenderingMode.Fade);

        mate_Tiekuai.DOFade(0, 0.5f);
        Turncolour();

        game_Tiekuai.GetComponent<MeshRenderer>().enabled = true;
        img_shou.gameObject.SetActive(false);
        img_shou.transform.DOLocalMoveY(237, 1);

        game_buzhou[0].SetActive(true);
        game_buzhou[3].SetActive(false);
        game_01.transform.DOLocalRotate(new Vector3(0, 0, 0), 1);

        
    }
    public void kaishiOnClick()
    {
       
        btn_chishi.interactable = false;
        MainUI.Instance.Tags[2].SetActive(false);
        MainUI.Instance.Tags[3].SetActive(false);

        game_buzhou[0].SetActive(false);
        game_buzhou[1].SetActive(true);

        // Lifts, then slides; the collider, btn_chishi and the hand hint turn on only after both
        // tweens finish.
        game_01.transform.DOLocalMoveY(0.1485f, 0.5f).OnComplete(()=> {
            game_01.transform.DOLocalMoveX(0, 1).OnComplete(()=> {
                btn_chishi.interactable = true;
                game_01.GetComponent<BoxCollider>().enabled = true;
                img_shou.gameObject.SetActive(true);
            });
        });
    }

    public void shou()
    {
        img_shou.transform.DOScale(new Vector3(1.5f,1.5f,1.5f), 0.5f).OnComplete(()=> {
            img_shou.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.5f);
        });
    }
    // Update is called once per frame
    void Update()
    {
        
    }

    public void Turncolour()
    {
            c3 =new Color(1.00F / 255f, 130 / 255f, 172 / 255f);
        DOTween.To(() => liquidVolume.liquidColor1, x => liquidVolume.liquidColor1 = x, c3, 1);
        DOTween.To(() => liquidVolume.liquidColor2, x => liquidVolume.liquidColor2 = x, c3, 1);
    }
}
}
