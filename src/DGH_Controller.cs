/*
 * Forwards UI requests to the pouring pot and to the ModelZoom on the same object. It also holds
 * two delegate fields that UI code subscribes to for button state. Other classes reach it through
 * the Instance set in Awake.
 */
using DALVIDOR;


using UnityEngine;


public class DGH_Controller : MonoBehaviour
{
    public delegate void DeFloodButtonState(bool _isClick);
    public static DGH_Controller Instance;
    public PouringPot pot;
    /// <summary>
    /// These are plain delegate fields rather than events, so subscribers use += and any code
    /// holding the controller may invoke or replace them.
    /// </summary>
    public DePourButtonState pourButtonState;
    public DeFloodButtonState floodButtonState;

    private ModelZoom modelZoom;
    public delegate void DePourButtonState(int _index, bool _isClick);


    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }


    private void Start()
    {
        // The zoom component is found in Start, so OnOffModelZoom called before Start would hit a
        // null reference.
        modelZoom = pot.GetComponent<ModelZoom>();
    }

    /// <summary>
    /// 初始化模型
    /// </summary>
    public void InitModel()
    {
        // Shows the whole pot with the second flag false, the same call the back action makes.
        IsCompletelyShow(true, false);
    }

    /// <summary>
    /// 到水
    /// </summary>
    public void PourWater()
    {
        pot.PourWater();
    }

    /// <summary>
    /// 停止倒水
    /// </summary>
    public void StopPourWater()
    {
        pot.StopPourWater();
    }

    /// <summary>
    /// 注水
    /// </summary>
    public void StartFloodWater()
    {
        pot.FloodWater();
    }

    /// <summary>
    /// 注水结束
    /// </summary>
    public void StopFloodWater()
    {
        pot.StopFloodWater();
    }

    /// <summary>
    /// 开关模型缩放检测
    /// </summary>
    /// <param name="_flag"></param>
    public void OnOffModelZoom(bool _flag)
    {
        // Sets only the flag. Unlike ModelZoom.OnOffCheck, this leaves the model Index unchanged.
        modelZoom.isCheck = _flag;
    }

    /// <summary>
    /// 判断显示或隐藏注水壶
    /// </summary>
    /// <param name="_isShow"></param>
    public void IsCompletelyShow(bool _isShow, bool _isDan)
    {
        pot.IsCompletelyShow(_isShow, _isDan);
    }

    /// <summary>
    /// 重置加水壶
    /// </summary>
    public void RestFloodWater()
    {
        pot.RestFloodWater();
    }
}
