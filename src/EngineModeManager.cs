/*
 * Controls the engine models. anim_MainModel plays the main engine clips, anim_zuzhuang plays the
 * assembly clips, and the Game_pingzhuang parts swap between mate_zuzhuang materials for an
 * assembled or taken-apart look. PlayInvoke and PingZhuangModel schedule follow-up work with
 * Invoke, timed by clip length, and PingZhuangModel and zuzhuangStop cancel any pending Invoke
 * first. When '合上' ends, AAAAA fires pzFinisd, which Start hooks to
 * EngineMainUI1.pingzhuangComplete, so EngineMainUI1.Instance must already be set when this Start
 * runs.
 */
using System;
using UnityEngine;
using System;
using jixie;
using DG.Tweening;

/// <summary>
/// 3_发动机模型动画状态机
/// </summary>
public class EngineModeManager : MonoBehaviour
{
    public EngineMainUI1 engingMainUI;
    public static EngineModeManager Instance;
    public GameObject MainModel;
    public GameObject zuzhuang;
    //结构页面---主发动机
    public Animation anim_MainModel,anim_zuzhuang;
    public GameObject[] fadongji;
    //组装页面
    public Material[] mate_zuzhuang;
    public GameObject[] Game_pingzhuang;
    /// <summary>
    /// Start offset in seconds that ModeStart applies to the '发动机卸掉时' clip.
    /// </summary>
    public float time = 0;

    public PinzhuangFinish pzFinisd;
    public delegate void PinzhuangFinish();
    public Action aCallBack;

    public EngineAnimaModelPlay animModelPlay;
    
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    private void Start()
    {
        // Assigns shaders by name to tongyon entries 2 to 4. Shader.Find returns null if a shader
        // is not included in the build.
        tongyon[2].shader = Shader.Find("ShaderDev/ARShadow");
        tongyon[3].shader = Shader.Find("MyShader/Lucency");
        tongyon[4].shader = Shader.Find("MyShader/Lucency");
        pzFinisd += EngineMainUI1.Instance.pingzhuangComplete;
    }

    private void Update()
    {
        // Each frame, fadongji 0 and 1 are hidden whenever '发动机卸掉时' is not playing. MainPlay shows
        // them right after ModeStart starts that clip.
        if (!anim_MainModel.IsPlaying("发动机卸掉时"))
        {
            fadongji[0].SetActive(false);
            fadongji[1].SetActive(false);
        }
    }

    /// <summary>
    /// 播放动画
    /// </summary>
    /// <param name="_Name"></param>
    /// <param name="_speed"></param>
    public void PlayAni(string _Name, float _speed)
    {
        anim_zuzhuang.Play(_Name);
        anim_zuzhuang[_Name].speed = _speed;
    }
    /// <summary>
    /// 播放动画 并且回调  函数
    /// </summary>
    /// <param name="_Name"></param>
    /// <param name="_speed"></param>
    /// <param name="_callback"></param>
    public void PlayInvoke(string _Name, float _speed, Action _callback)
    {
        PlayAni(_Name, _speed);
        aCallBack = _callback;
        // The delay equals the clip's length in seconds and is not scaled by _speed.
        Invoke(nameof(CallBack), anim_zuzhuang[_Name].length);
    }

    /// <summary>
    /// Plays '拆开' and gives every part mate_zuzhuang[0] before running the stored callback.
    /// aCallBack must therefore be non-null.
    /// </summary>
    void CallBack()
    {
        anim_zuzhuang.Play("拆开");
        for (int i = 0; i < Game_pingzhuang.Length; i++)
        {
            Game_pingzhuang[i].GetComponent<MeshRenderer>().material = mate_zuzhuang[0];
        }
        aCallBack();
    }

    /// <summary>
    /// 组装 0
    /// 拆卸 1
    /// </summary>
    /// <param name="_name"></param>
    /// <param name="index"></param>
    public void PingZhuangModel(string _name, int index)//拆卸，拼装
    {
        // Cancels every pending Invoke on this component, including CallBack and AAAAA.
        CancelInvoke();
        anim_zuzhuang.Play(_name);
        // Index 0 gives every part material 0. Index 1 gives parts 6 and 5 materials 3 and 2 and
        // the rest material 1, so Game_pingzhuang needs at least seven entries; with seven entries
        // the loop covers parts 0 to 4.
        if (index == 0)
        {
            //拼装模型的时候 第0个 ，也就是 壳子 变亮
            for (int i = 0; i < Game_pingzhuang.Length; i++)
            {
                Game_pingzhuang[i].GetComponent<MeshRenderer>().material = mate_zuzhuang[0];
            }
        }
        else if (index == 1)
        {
            Game_pingzhuang[6].GetComponent<MeshRenderer>().material = mate_zuzhuang[3];
            Game_pingzhuang[5].GetComponent<MeshRenderer>().material = mate_zuzhuang[2];
            for (int i = 0; i < Game_pingzhuang.Length - 2; i++)
            {
                Game_pingzhuang[i].GetComponent<MeshRenderer>().material = mate_zuzhuang[1];
            }
        }
        // Only '合上' schedules completion, which fires after the clip's full length.
        if(_name== "合上")
            Invoke(nameof(AAAAA), anim_zuzhuang[_name].length);
    }

    public void AAAAA()
    {
        pzFinisd();
    }

    public GameObject[] game_Jiegou;
    /// <summary>
    /// 模式开始播放的动画
    /// </summary>
    public void ModeStart()
    {
        // Sets the start time before Play. PlayQueued then starts '转动' after the current clips
        // complete.
        anim_MainModel["发动机卸掉时"].time = this.time;
        anim_MainModel.Play("发动机卸掉时");
        anim_MainModel.PlayQueued("转动", QueueMode.CompleteOthers);
        animModelPlay.texiaoStop();
    }

    public void ModeBack()
    {
        // Applies the same materials as PingZhuangModel with index 1, but without playing a clip.
        for (int i = 0; i < Game_pingzhuang.Length - 2; i++)  //变回去
        {
            Game_pingzhuang[i].GetComponent<MeshRenderer>().material = mate_zuzhuang[1];
        }
        Game_pingzhuang[5].GetComponent<MeshRenderer>().material = mate_zuzhuang[2];
        Game_pingzhuang[6].GetComponent<MeshRenderer>().material = mate_zuzhuang[3];
    }


    public void PingZhuangComplete()//拼装完成
    {
        // Reached through PlaneController once every part is placed. Back stays disabled until
        // pingzhuangComplete turns it on again.
        EngineMainUI1.Instance.backBtn.interactable = false;
        PingZhuangModel("合上", 1);
    }

    public Material[] tongyon;//第二个第三个 的第1个 交汇处需要换阴影 相当于0 1 2 的 3 4 5 


    public void jiantouVanish()
    {
        // Hides fadongji 1 and 2 and stops every main clip. Update then also keeps fadongji 0
        // hidden, since no clip is playing.
        fadongji[1].SetActive(false);
        fadongji[2].SetActive(false);
        anim_MainModel.Stop();
    }

    /// <summary>
    /// 主发动机  显示主发动机 ，组装模型 隐藏
    /// </summary>
    public void MainPlay()
    {
        ModeStart();
        // These objects are shown after ModeStart; Update keeps 0 and 1 visible only while
        // '发动机卸掉时' plays.
        fadongji[0].SetActive(true); fadongji[1].SetActive(true); fadongji[2].SetActive(true);
        MainModel.SetActive(true);
        zuzhuang.SetActive(false);
    }

    /// <summary>
    /// 暂停组装动画
    /// </summary>
    public void zuzhuangStop()
    {
        CancelInvoke();
        // Freezes Take by setting its speed to 0 rather than stopping it, so the clip keeps its
        // current time.
        anim_zuzhuang["Take"].speed = 0f;
    }


    /// <summary>
    /// 拼装 完成
    /// </summary>
    public void piangzhuangAccomplis()
    {
        // Scales down to 0.4 over 0.3 s, then springs back to 1 over 0.4 s with an elastic ease.
        zuzhuang.transform.DOScale(new Vector3(0.4f, 0.4f, 0.4f), 0.3f).OnComplete(() =>
        {
            zuzhuang.transform.DOScale(new Vector3(1f, 1f, 1f), 0.4f).SetEase(Ease.OutElastic, 8);
        });
        rotationallock(false);
    }

    /// <summary>
    /// 拼装页面 拆卸 模型刚开始显示 
    /// </summary>
    public void Despinning()
    {
        rotationallock(true);
    }
    public void rotationallock(bool isXuanzhuan)
    {
        // Passing true lets the player rotate zuzhuang through LeanTouchRotateX, and passing false
        // locks it.
        zuzhuang.GetComponent<LeanTouchRotateX>().enabled = isXuanzhuan;
    }

    public void BackStructure()
    {
        for (int i = 0; i < game_Jiegou.Length; i++)
        {
            // Each structure part moves back to its local origin over 0.1 s.
            game_Jiegou[i].transform.DOLocalMove(new Vector3(0, 0, 0), 0.1f);
        }
    }
}
