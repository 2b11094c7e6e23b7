using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 记录组装需求的 对象 的结构体
/// 这个很重要  干啥呢 用来记录 模型 并且变色的结构体对象   只要完成这些动作就算结束了
/// </summary>
[System.Serializable]
public class ZuZhuang
{
    public EngineDrag onDrag;
    public Button btn;          //每组装完一个 拆卸掉的按钮
    public PlaneType _type;
    public GameObject[] zujian;
    public bool isColorChanged;
    /// <summary>
    /// 当开始拖拽该组装件的时候禁用其他 按钮 以及其他的组装件接触材质
    /// </summary>
    /// <param name="_flag">开关标记</param>
    public void OnOffBtn(bool _flag)
    {
        btn.interactable = _flag;
        onDrag.enabled= _flag;
    }
}
