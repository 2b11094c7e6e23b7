/*
 * Drives the HLP scene's models by page. ModelInitialize hides CZ_Model and tweens MainModel back
 * to zero rotation over 0.3 s. ModelLeixing does one of three things: it shows exactly one LupPan
 * model, turns MainModel to 60° about Y, or hides every LupPan model and shows CZ_Model. Instance
 * is set by the first Awake and never replaced.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// HLP 的模型: 按 HLPMainUI 的页面显示三种类型之一、转到类型页面的角度, 或显示制作方法的模型
/// </summary>
public class HLPModelManager : MonoBehaviour
{
    public static HLPModelManager Instance;

    public GameObject[] LupPan;     //类型1-3 的模型
    public GameObject CZ_Model;     //制作方法的模型
    public GameObject MainModel;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void ModelInitialize()
    {
        CZ_Model.SetActive(false);
        MainModel.transform.DORotate(new Vector3(0, 0, 0), 0.3f);
    }

    public void ModelLeixing(HLPType type)
    {
        switch (type)
        {
            case HLPType.类型1:
            case HLPType.类型2:
            case HLPType.类型3:
                // Subtracting the enum values gives an int offset from 类型1; 类型1 gives 0, so only
                // LupPan[0] stays active.
                int index = type - HLPType.类型1;
                for (int i = 0; i < LupPan.Length; i++)
                {
                    LupPan[i].SetActive(i == index);
                }
                break;
            case HLPType.类型页面:
                MainModel.transform.DORotate(new Vector3(0, 60, 0), 0.3f);
                break;
            case HLPType.制作方法:
                MainModel.transform.DORotate(new Vector3(0, 0, 0), 0.3f);
                for (int i = 0; i < LupPan.Length; i++)
                {
                    LupPan[i].SetActive(false);
                }
                CZ_Model.SetActive(true);
                break;
        }
    }
}
