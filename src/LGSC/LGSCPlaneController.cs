/*
 * While a part hovers its target, ChangedColor records the shared drag state in isTrigger and
 * curPlaneType; OnEndDragChangedColor reads that state on release. Parts are found by
 * ShuiNianPlaneType in planeDic, which is built once in Start, so lookups need Start to have run.
 * Once every entry is placed, the pingZhuang delegate fires, and OnRestData re-enables the
 * controls for a new round.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZENNOTIA;

namespace LGSC
{
    // 龙骨水车的拖拽组装: one ZuZhuang per part type; a part over its target is highlighted, a drop
    // there places it, and the last part placed starts the completion (LGSCZuzhuang).
    public class LGSCPlaneController : MonoBehaviour
    {
        public ZuZhuang[] planes;
        public ShuiNianPlaneType curPlaneType;
        public bool isTrigger;
        public Dictionary<ShuiNianPlaneType, ZuZhuang> planeDic = new Dictionary<ShuiNianPlaneType, ZuZhuang>();
        // [0] 原本材质, [1] 拖到目标上的高亮, [2] 安装后的材质
        public Material[] material;
        public static LGSCPlaneController Instance;
        public delegate void Pingzhuang();
        public Pingzhuang pingZhuang;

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
                // A repeated _type keeps the first ZuZhuang; later ones with that type are never
                // looked up.
                if (!planeDic.ContainsKey(planes[i]._type))
                {
                    planeDic.Add(planes[i]._type, planes[i]);
                }
            }
            // LGSCZuzhuang.Instance must already be set when Start runs; this subscription is what
            // makes pingZhuang non-null when OnEndDragChangedColor invokes it.
            pingZhuang += LGSCZuzhuang.Instance.piangzhuangAccomplis;
        }

        public ZuZhuang GetInfosValue(ShuiNianPlaneType _type)
        {
            // A missing type is logged, and the indexer below then throws KeyNotFoundException
            // anyway.
            if (!planeDic.ContainsKey(_type))
            {
                Debug.LogError("键值不再字典中...");
            }
            return planeDic[_type];
        }

        // 改变颜色
        public void ChangedColor(bool _isColor, ShuiNianPlaneType _type)
        {
            // isTrigger is one flag for all parts, so the last ChangedColor call decides whether
            // the next drop counts.
            isTrigger = _isColor;
            curPlaneType = _type;
            for (int i = 0; i < GetInfosValue(_type).zujian.Length; i++)
            {
                GetInfosValue(_type).zujian[i].GetComponent<MeshRenderer>().material = material[_isColor ? 1 : 0];
            }
        }

        // 结束拖拽: true when the part is placed
        public bool OnEndDragChangedColor(ShuiNianPlaneType _type)
        {
            // Places the part only if the last ChangedColor left isTrigger true and this part is
            // not yet placed; a second drop of a placed part returns false and changes nothing.
            if (isTrigger && !GetInfosValue(_type).isColorChanged)
            {
                for (int i = 0; i < GetInfosValue(_type).zujian.Length; i++)
                {
                    GetInfosValue(_type).zujian[i].GetComponent<MeshRenderer>().material = material[2];
                }
                GetInfosValue(_type).isColorChanged = true;
                GetInfosValue(_type).OnOffBtn(false);
                isTrigger = false;
                // IsFinished is true only once every part in planeDic is placed, so pingZhuang
                // fires on the last placement.
                if (IsFinished())
                {
                    pingZhuang();
                }
                return true;
            }
            return false;
        }

        // 数据重置
        public void OnRestData()
        {
            // Resets flags and re-enables buttons and drags; materials already set to material[2]
            // are left as they are.
            foreach (ZuZhuang item in planeDic.Values)
            {
                item.isColorChanged = false;
                item.OnOffBtn(true);
                item.onDrag.isFinish = false;
            }
            curPlaneType = ShuiNianPlaneType.None;
            isTrigger = false;
        }

        private bool IsFinished()
        {
            foreach (ZuZhuang item in planeDic.Values)
            {
                if (!item.isColorChanged)
                {
                    return false;
                }
            }
            return true;
        }
    }

    // 组装的一个部件
    [System.Serializable]
    public class ZuZhuang
    {
        public LGSCDrag onDrag;
        public Button btn;
        public ShuiNianPlaneType _type;
        public GameObject[] zujian;
        public bool isColorChanged;

        /// <summary>
        /// Placing a part calls this with false, so it can no longer be clicked or dragged until
        /// OnRestData passes true.
        /// </summary>
        public void OnOffBtn(bool _flag)
        {
            btn.interactable = _flag;
            onDrag.enabled = _flag;
        }
    }
}
