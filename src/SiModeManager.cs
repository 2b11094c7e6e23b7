/*
 * Holds the scene's models and runs their transitions. ModeStart and ModeFade set up the main
 * model for pages 0 and 1, ODown and OUp bring the O_Model atoms in and out, and CompoundSO2 snaps
 * a released atom into one of the soTargetPos slots. Each snapped atom plays guangHuan and is
 * counted by HeCheng; the second one enables rotation and moves SiGesture to page 3. In AR mode,
 * Update checks every frame how close the AR camera is to the main model. SiMainUI and SiGesture
 * reach this class through the static Instance.
 */
using ZENNOTIA;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SiModeManager : MonoBehaviour
{
    public static SiModeManager Instance;

    public ZENNOTIA.yuansu MainMode;

    public ZENNOTIA.yuansu[] O_Model;
    public GameObject Game_Atom;
    public Material shadowM;
    public Material lanse;
    public Material[] baoshi;
    public Camera MainCamera;
    public Camera ArCamera;
    public GameObject Cudianzhi;

    public SiGesture gesture;
    public GameObject shuijing;
    public Transform curDragPos;
    public SiTargetGrid[] soTargetPos;



    int count;
    public ParticleSystem guangHuan;
    public GameObject game_SIO2;


    void Awake()
    {
        DynamicGI.UpdateEnvironment();
        // Set by the first instance to run Awake; later instances leave it unchanged.
        if (Instance == null)
        {
            Instance = this;
        }
        ShaderInit();


    }
    void ShaderInit()
    {
    }



    public void ModeStart()
    {
        float _x = 0;
        float _y = 0;
        float _z = 0;
        float _time = 0.1f;
        MainMode.transform.DOLocalMove(new Vector3(_x, _y, _z), _time);
        MainMode.transform.DOScale(8, _time);
        MainMode.game_waike.SetActive(true);
        MainMode.game_xiaoqiu.SetActive(false);
        MainMode.dianzhiDes(true);

        MainMode.Fade(false, 0.1f);
        // OUp hides the O atoms and reparents them under Game_Atom, undoing any slot placement.
        OUp();
        guangHuan.gameObject.SetActive(false);
    }





    public void ODown()
    {


        // Restarts the compound: count returns to 0, so HeCheng again needs two atoms, and every
        // slot is marked free. soTargetPos needs at least as many entries as O_Model, and O_Model
        // needs at least two.
        count = 0;
        curDragPos = null;
        for (int i = 0; i < O_Model.Length; i++)
        {
            O_Model[i].gameObject.SetActive(true);
          
            O_Model[i].SphperDes(true);
            O_Model[i].gameObject.SetActive(true);

                O_Model[i].dianzhiDes(true);
                soTargetPos[i].isOccupy = false;


        }
        O_Model[0].transform.DOLocalMove(new Vector3(-0.3f, 0.2f, 0), 0.1f);
        O_Model[1].transform.DOLocalMove(new Vector3(0.3f, 0.2f, 0), 0.1f).OnComplete(() => {
         
        });
        Gesture(true);
        Instance.Restoration();
    }
    public void OUp()
    {
        for (int i = 0; i < O_Model.Length; i++)
        {
            O_Model[i].gameObject.SetActive(false);
          
            O_Model[i].SphperDes(false);
            O_Model[i].transform.DOLocalMoveY(0.4f, 0.1f);
            // Reparenting under Game_Atom pulls atoms out of the slots that SetOElementPos placed
            // them in.
            O_Model[i].transform.SetParent(Game_Atom.transform);
        }
    }

    public void ModeFade()
    {
        MainMode.game_xiaoqiu.SetActive(true);
        OUp();
        MainMode.Fade(true, 0.1f);
        MainMode.dianzhiDes(true);
        Instance.Restoration();
        Gesture(false);
        guangHuan.gameObject.SetActive(false);

    }

    /// <summary>
    /// 确保获取AR相机
    /// </summary>
    public void checkAREnable(bool isar, Camera arCamera1)
    {
        // A false isar leaves any earlier AR camera in place.
        if (isar)
        {
            ArCamera = arCamera1;
        }

    }


    /// <summary>
    /// 当此距离减小到一定距离时消失，满足条件不展示模型
    /// </summary>
    public void ARCameraDistance()
    {
        if (SiStartManager.inArMode)
        {
            if (ArCamera)
            {
                if (ArCamera.gameObject.activeSelf)
                {
                    if (gesture.IndexPage == 2)
                    {
                        // Within 0.6 units of the main model's parent, the main model is replaced
                        // by Cudianzhi and navigation is locked; stepping back reverses this on
                        // the next frame.
                        if (Vector3.Distance(ArCamera.transform.position, MainMode.transform.parent.position) <= 0.6f)
                        {
                            Cudianzhi.SetActive(true);
                            MainMode.gameObject.SetActive(false);
                            SiMainUI.Instance.nextBtn.interactable = false;
                            SiMainUI.Instance.preBtn.interactable = false;
                            SiMainUI.Instance.playSceneBtn.interactable = false;

                        }
                        else
                        {
                            Cudianzhi.SetActive(false);
                            MainMode.gameObject.SetActive(true);
                            SiMainUI.Instance.nextBtn.interactable = true;
                            SiMainUI.Instance.preBtn.interactable = true;
                            SiMainUI.Instance.playSceneBtn.interactable = true;
                        }
                    }

                    if (gesture.IndexPage == 3)
                    {
                        // The same distance test for page 3, swapping in game_SIO2 instead.
                        if (Vector3.Distance(ArCamera.transform.position, MainMode.transform.parent.position) <= 0.6f)
                        {
                            game_SIO2.SetActive(true);
                            guangHuan.gameObject.SetActive(false);
                            MainMode.gameObject.SetActive(false);
                            SiMainUI.Instance.nextBtn.interactable = false;
                            SiMainUI.Instance.preBtn.interactable = false;
                            SiMainUI.Instance.playSceneBtn.interactable = false;
                        }
                        else
                        {
                            game_SIO2.SetActive(false);
                            MainMode.gameObject.SetActive(true);
                            SiMainUI.Instance.nextBtn.interactable = true;
                            SiMainUI.Instance.preBtn.interactable = true;
                            SiMainUI.Instance.playSceneBtn.interactable = true;
                        }
                    }

                }

            }

        }

    }
    /// <summary>
    /// Picks the slot nearer to curDragPos and falls back to the other slot when it is taken; e.g.
    /// distances 0.2 and 0.5 choose slot 0 unless it is occupied. Equal distances go to slot 1, and
    /// when both slots are taken the fallback slot is reused. curDragPos must be assigned first,
    /// because ODown sets it to null.
    /// </summary>
    public void CompoundSO2(int _index)
    {
        if (Vector3.Distance(curDragPos.localPosition, soTargetPos[0].transform.localPosition) < Vector3.Distance(curDragPos.localPosition, soTargetPos[1].transform.localPosition))
        {
            if (soTargetPos[0].isOccupy == false)
            {
                SetOElementPos(_index, 0);
               

            }
            else
            {
                SetOElementPos(_index, 1);
            }

        }
        else
        {
            if (soTargetPos[1].isOccupy == false)
            {
                SetOElementPos(_index, 1);
            }
            else
            {
                SetOElementPos(_index, 0);
            }
        }

    }

    private void SetOElementPos(int _index, int _targetPosIndex)
    {
        float _x = 0;

        // The atom approaches from its own side: a positive local x difference starts it at +0.6
        // in the slot's space, and zero or a negative difference starts it at -0.6.
        if ((O_Model[_index].transform.localPosition.x - soTargetPos[_targetPosIndex].transform.localPosition.x) > 0)
        {
            _x = +0.6f;
        }
        else
        {
            _x = -0.6f;
        }
        O_Model[_index].transform.SetParent(soTargetPos[_targetPosIndex].transform);
        // The slot is marked occupied before the tween, so a second atom released during the
        // one-second move goes to the other slot.
        soTargetPos[_targetPosIndex].isOccupy = true;
        O_Model[_index].transform.DOLocalMove(new Vector3(_x, 0, 0), 1f).OnComplete(() =>
        {
           guangHuan.gameObject.SetActive(true);
            guangHuan.Play();
            // After the one-second approach, the atom snaps to the slot centre and only then
            // counts toward the compound.
            O_Model[_index].transform.DOLocalMove(Vector3.zero, 0.01f).OnComplete(() =>
            {
                
                HeCheng(_index);
            }
               );
        }
        );

    }

    private void HeCheng(int _index)
    {
       
             count++;
            
            MainMode.dianzhiDes(false);
            O_Model[_index].SphperDes(false);

            O_Model[_index].dianzhiDes(false);

            // First atom: count is 1, so only its markers are hidden. Second atom: count is 2, so
            // the main model becomes rotatable, tag 1 shows and the gesture page becomes 3.
            if (count > 1)
            {
                MainMode.GetComponent<LeanTouchRotateX>().enabled = true;
                SiMainUI.Instance.ShowTag(1);
                GestureIndex(3);
                guangHuan.gameObject.SetActive(true);
              
            }
        
    }

    public void Gesture(bool _isOff)
    {
        // True shows the hand hint UI and false hides it.
        if (_isOff)
        {
            ZENNOTIA.HandTopicUI.Instance.Show();


            
        }
        else
        {
            ZENNOTIA.HandTopicUI.Instance.Hide();


        }
    }

    public void shuijingDown()
    {
        shuijing.transform.DOLocalMoveY(-0.08f, 0.8f);

    }


    public void GestureIndex(int index)
    {
        gesture.IndexPage = index;

    }


    public void Restoration()
    {
        Game_Atom.transform.DOScale(new Vector3(1, 1, 1), 0.5f);

    }

    void Update()
    {

        ARCameraDistance();
    }
}
