/*
 * Tracks assembly progress per PlaneType. Start indexes planes into planeDic, ChangedColor
 * highlights a type's parts while a drag is inside its trigger, and OnEndDragChangedColor marks
 * the type done if the drag ends inside. Once every entry is done, the pingZhuang delegate fires
 * EngineModeManager.PingZhuangComplete. isTrigger and curPlaneType carry the latest trigger state
 * between these calls, and OnRestData clears progress for a new round.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlaneController : MonoBehaviour
{
    public Dictionary<PlaneType, ZuZhuang> planeDic = new Dictionary<PlaneType, ZuZhuang>(); // 所有组装模式管理类

    public ZuZhuang[] planes;
    public PlaneType curPlaneType;//当前组装类型 用于组装判断用
    public bool isTrigger;//当前拖拽过程种 是否处于触发器内部
    public Material[] material;//有变色需求的 所以要用到材质 0原色  1变色

    public Pingzhuang pingZhuang;
    public static PlaneController Instance;
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }
    private void Start()
    {
        for (int i = 0; i < planes.Length; i++)
        {
            // Keeps the first ZuZhuang for each type and ignores later duplicates, which never
            // count toward completion.
            if (!planeDic.ContainsKey(planes[i]._type))
            {
                planeDic.Add(planes[i]._type, planes[i]);
            }
        }
        // Needs EngineModeManager.Instance, which that class's Awake sets before any Start runs.
        pingZhuang += EngineModeManager.Instance.PingZhuangComplete;
    }

    public delegate void Pingzhuang();
    /// <summary>
    /// 获取对象
    /// </summary>
    /// <param name="_type"></param>
    /// <returns></returns>
    public ZuZhuang GetInfosValue(PlaneType _type)
    {
        // Logs a missing key, after which the indexer still throws KeyNotFoundException.
        if (!planeDic.ContainsKey(_type))
        {
            Debug.LogError("键值不再字典中...");
        }
        return planeDic[_type];
    }

    /// <summary>
    /// 设置组装材质   
    /// </summary>
    /// <param name="_isColor"></param>
    /// <param name="_type"></param>
    public void ChangedColor(bool _isColor, PlaneType _type)
    {
        // Follows the most recent enter or exit, so an exit from any matching zone clears it.
        isTrigger = _isColor;
        curPlaneType = _type;
        if (_isColor)
        {
            for (int i = 0; i < GetInfosValue(_type).zujian.Length; i++)
            {
                // material[1] is the highlight, and material[0] below restores the original look.
                GetInfosValue(_type).zujian[i].GetComponent<MeshRenderer>().material = material[1];
            }

        }
        else
        {

            for (int i = 0; i < GetInfosValue(_type).zujian.Length; i++)
            {
                GetInfosValue(_type).zujian[i].GetComponent<MeshRenderer>().material = material[0];
            }
        }
    }

    /// <summary>
    /// 当组装结束时 调用改变材质方法
    /// </summary>
    /// <param name="_type"></param>
    /// <returns></returns>
    public bool OnEndDragChangedColor(PlaneType _type)
    {
        // Succeeds only if the last trigger event was an enter and the type is not already done.
        // It returns true on success and false otherwise.
        if (isTrigger && !GetInfosValue(_type).isColorChanged)
        {
            switch (_type)
            {
                case PlaneType.进气壳体:
                case PlaneType.压气机:
                case PlaneType.燃烧室:
                case PlaneType.涡轮:
                    for (int i = 0; i < GetInfosValue(_type).zujian.Length; i++)
                    {
                        GetInfosValue(_type).zujian[i].gameObject.GetComponent<MeshRenderer>().material = material[3];
                    }
                    break;
                // The outer cover uses two materials, so its zujian needs at least two entries.
                // Types not listed keep their materials but are still marked done.
                case PlaneType.外罩:
                    GetInfosValue(_type).zujian[0].gameObject.GetComponent<MeshRenderer>().material = material[2];
                    GetInfosValue(_type).zujian[1].gameObject.GetComponent<MeshRenderer>().material = material[4];
                    break;
            }
            GetInfosValue(_type).isColorChanged = true;
            // Disables this type's button and drag so it cannot be placed twice.
            GetInfosValue(_type).OnOffBtn(false);
            // Cleared so that a second end-drag without a new enter fails.
            isTrigger = false;
            if (IsFinished())
            {
                
                pingZhuang();
            }
            return true;
        }
        else
            return false;

    }


    /// <summary>
    /// 复原
    /// </summary>
    public void OnRestData()
    {
        // Re-enables every button and drag and clears the done flags. Materials are not restored
        // here.
        foreach (ZuZhuang z in planeDic.Values)
        {
            z.isColorChanged = false;
            z.OnOffBtn(true);
            z.onDrag.isFinish = false;
        }
        curPlaneType = PlaneType.None;
        isTrigger = false;
    }

    /// <summary>
    /// 判断当前组装是否已经结束 
    /// </summary>
    /// <returns></returns>
    private bool IsFinished()
    {
        // An empty dictionary counts as finished.
        foreach (ZuZhuang z in planeDic.Values)
        {
            if (!z.isColorChanged)
                return false;
        }
        return true;
    }
}
