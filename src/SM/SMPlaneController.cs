/*
 * Lets the player assemble a model by dragging parts onto their places: each part is looked up by
 * its PlaneType, its meshes are recoloured while a drag hovers over the target and again once it
 * is dropped, and a broadcast fires when the last part is placed. Start builds planeDic from the
 * inspector array and subscribes the manager's completion handler to pingZhuang. ChangedColor
 * records the hover state in isTrigger; OnEndDragChangedColor reads it to lock the part in.
 * OnRestData clears the per-part flags so another round can run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SM
{
    public class SMPlaneController : MonoBehaviour
    {
        public delegate void Pingzhuang();//声明拼装完成进行广播
        public SMZhuzhuangManager Zhuzhuang;

        public ZuZhuang[] planes;
        public PlaneType curPlaneType=PlaneType.None;

        /// <summary>
        /// Written by ChangedColor; a drop only counts while this is true, and a successful drop
        /// clears it, so a second drop needs a fresh hover.
        /// </summary>
        public bool isTrigger = false;

        /// <summary>
        /// Index 0 is restored when the hover ends, 1 is shown during a hover and 2 marks a placed
        /// part, so the array needs at least three entries.
        /// </summary>
        public Material[] material;

        /// <summary>
        /// 字典数据结构
        /// </summary>
        public Dictionary<PlaneType, ZuZhuang> planeDic = new Dictionary<PlaneType, ZuZhuang>();
        //拼装成功的信息
        public Pingzhuang pingZhuang;
        public static SMPlaneController Instance;
        private void Awake()
        {
            // Only the first instance to wake registers itself; later ones leave Instance
            // untouched.
            if (Instance == null)
            {
                Instance = this;
            }
        }
        void Start()
        {
            for (int i = 0; i < planes.Length; i++)
            {
                // When two entries share a type, the first one wins and the second is ignored.
                if (!planeDic.ContainsKey(planes[i]._type))
                {
                    planeDic.Add(planes[i]._type, planes[i]);
                }
            }
            //回调
            pingZhuang += Zhuzhuang.piangzhuangAccomplis;
        }

        /// <summary>
        /// 获取字典中的值
        /// </summary>
        /// <param name="_type"></param>
        /// <returns></returns>
        public ZuZhuang GetInfosValue(PlaneType _type)
        {
            // The error is only logged; the indexer below still throws KeyNotFoundException for an
            // unknown type, so callers never get null.
            if (!planeDic.ContainsKey(_type))
            {
                Debug.LogError("键值不再字典中...");
            }
            return planeDic[_type];
        }

        /// <summary>
        /// 改变组件颜色
        /// </summary>
        public void ChangedColor(bool _isColor, PlaneType _type)
        {
            isTrigger = _isColor;
            curPlaneType = _type;
            // For example, ChangedColor(true, PlaneType.one) paints every mesh of part one with
            // material[1], and ChangedColor(false, PlaneType.one) puts material[0] back.
            if (_isColor)
            {
                for (int i = 0; i < GetInfosValue(_type).zujian.Length; i++)
                {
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
        /// 组装方法
        /// </summary>
        /// <param name="_type"></param>
        public bool OnEndDragChangedColor(PlaneType _type)
        {
            // Skips parts that are already placed, so repeated drops on a finished part return
            // false and change nothing.
            if (isTrigger && !GetInfosValue(_type).isColorChanged)
            {
                // Only types one, two and three get material[2]; any other type is still marked
                // placed, but its colour is left as it was.
                switch (_type)
                {
                    case PlaneType.one:
                    case PlaneType.two:
                    case PlaneType.three:
                        for (int i = 0; i < GetInfosValue(_type).zujian.Length; i++)
                        {
                            GetInfosValue(_type).zujian[i].GetComponent<MeshRenderer>().material = material[2];
                        }
                        break;
                }
                GetInfosValue(_type).isColorChanged = true;
                GetInfosValue(_type).OnOffBtn(false);
                isTrigger = false;
                // The check runs after this part is flagged, so the drop that places the last part
                // is the one that fires pingZhuang.
                if (IsFinished())
                {
                    pingZhuang();
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// 重置方法
        /// </summary>
        public void OnRestData()
        {
            // Makes every part placeable again and re-enables its button and drag component, then
            // clears the hover state.
            foreach (var item in planeDic.Values)
            {
                item.isColorChanged = false;
                item.OnOffBtn(true);
                item.onDrag.isFinish = false;
            }
            curPlaneType = PlaneType.None;
            isTrigger = false;
        }

        /// <summary>
        /// 是否拼装完成
        /// </summary>
        /// <returns></returns>
        bool IsFinished()
        {
            // Returns true only when no part is unplaced, which includes an empty dictionary.
            foreach (var item in planeDic.Values)
            {
                if (!item.isColorChanged)
                {
                    return false;
                }
            }
            return true;
        }
    }

    /// <summary>
    /// Serializable so that the planes array can be filled in the inspector.
    /// </summary>
    [Serializable]
    public class ZuZhuang
    {
        /// <summary>
        /// 按钮
        /// </summary>
        public SMDrag onDrag; 
        public Button btn;

        public PlaneType _type;
        public GameObject[] zujian;
        public bool isColorChanged = false;

        /// <summary>
        /// 按钮的开关状态
        /// </summary>
        public void OnOffBtn(bool _flag)
        {
            // Disabling the SMDrag component together with the button stops a placed part from
            // being dragged again.
            btn.interactable = _flag;
            onDrag.enabled = _flag;
        }
    }
}
