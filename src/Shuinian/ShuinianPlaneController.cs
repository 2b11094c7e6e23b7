/*
 * Tracks the parts of an assembly, keyed by ShuiNianPlaneType, and swaps their mesh materials as
 * they are dragged and placed. ChangedColor records whether the current drag is on target and
 * paints that part's meshes with material[1] or material[0]. OnEndDragChangedColor accepts a drop
 * only while that flag is still set; it then marks the part placed and locks it. When the last
 * part is placed, the pingZhuang delegate fires, and Start subscribes it to Suinian_ModelManager's
 * PingZhuangComplete.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Shuinian
{
    public class ShuinianPlaneController : MonoBehaviour
    {
        public ZuZhuang[] planes;
        public ShuiNianPlaneType curPlaneType;
        public bool isTrigger;
        public Dictionary<ShuiNianPlaneType,ZuZhuang> planeDic=new Dictionary<ShuiNianPlaneType, ZuZhuang>();
        /// <summary>
        /// Material slots used by index: 0 when ChangedColor gets false, 1 when it gets true, and 2
        /// for placed Chen1 to Chen4 parts, so the array needs at least three entries.
        /// </summary>
        public Material[] material;
        public static ShuinianPlaneController Instance;
        //定义一个事件，当所有模型都被安装的时候
        public delegate void Pingzhuang();
        /// <summary>
        /// Invoked directly once assembly completes; it has a subscriber only after Start has added
        /// one.
        /// </summary>
        public Pingzhuang pingZhuang;
        private void Awake(){
            if(ShuinianPlaneController.Instance==null){
                ShuinianPlaneController.Instance=this;
            }
        }
        private void Start() {
           for(int i=0;i<this.planes.Length;i++){
                if(!this.planeDic.ContainsKey(this.planes[i]._type)){
                    this.planeDic.Add(this.planes[i]._type,this.planes[i]);
                }
            }
            // ZENNOTIA.Suinian_ModelManager.Instance must already be set when this Start runs.
            pingZhuang += ZENNOTIA.Suinian_ModelManager.Instance.PingZhuangComplete;
        }
        /// <summary>
        /// 得到相对应的值
        /// </summary>
        /// <param name="_type"></param>
        /// <returns></returns>
        public ZuZhuang GetInfosValue(ShuiNianPlaneType _type){
            // A missing key is only logged here; the dictionary indexer below then throws
            // KeyNotFoundException.
            if(!planeDic.ContainsKey(_type)){
                Debug.LogError("键值不再字典中...");
            }
            return planeDic[_type];
        }
        /// <summary>
        /// 改变颜色
        /// </summary>
        /// <param name="_isColor"></param>
        /// <param name="_type"></param>
        public void ChangedColor(bool _isColor,ShuiNianPlaneType _type){
            // Both fields stay set after the call, so the most recent ChangedColor decides whether
            // the next OnEndDragChangedColor succeeds.
            this.isTrigger=_isColor;
            this.curPlaneType=_type;
            if(_isColor){
                for(int i=0;i<GetInfosValue(_type).zujian.Length;i++){
                    GetInfosValue(_type).zujian[i].GetComponent<MeshRenderer>().material=material[1];
                }
            }else{
                for(int i=0;i<GetInfosValue(_type).zujian.Length;i++){
                    GetInfosValue(_type).zujian[i].GetComponent<MeshRenderer>().material=material[0];
                }
            }
        }
        /// <summary>
        /// 判断组装零件
        /// </summary>
        /// <returns></returns>
        public bool OnEndDragChangedColor(ShuiNianPlaneType _type){
            //id为1-4是沉1到沉4
            if(isTrigger&&!GetInfosValue(_type).isColorChanged){
                // Only the four Chen types switch to material[2]; other types keep whatever
                // material ChangedColor last applied.
                if(_type==ShuiNianPlaneType.Chen1||_type==ShuiNianPlaneType.Chen2||_type==ShuiNianPlaneType.Chen3||_type==ShuiNianPlaneType.Chen4){
                    for(int i=0;i<GetInfosValue(_type).zujian.Length;i++){
                        GetInfosValue(_type).zujian[i].GetComponent<MeshRenderer>().material=material[2];
                    }
                }
                this.GetInfosValue(_type).isColorChanged=true;
                this.GetInfosValue(_type).OnOffBtn(false);
                // Clearing isTrigger means the next drop needs a fresh ChangedColor(true) before
                // it can succeed.
                this.isTrigger=false;
                // For example, with three parts the third accepted drop finds every isColorChanged
                // true and fires pingZhuang once.
                if(IsFinished()){
                    pingZhuang();
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// 数据重置
        /// </summary>
        public void OnRestData(){
            //首先把按钮都变为可拖拽的
            foreach(ZuZhuang item in this.planeDic.Values){
                // Every part is reset, including locked ones, so the assembly can be completed,
                // and pingZhuang fired, again.
                item.isColorChanged=false;
                item.OnOffBtn(true);
                item.onDrag.isFinish=false;
            }
            this.curPlaneType=ShuiNianPlaneType.None;
            this.isTrigger=false;
        }
        /// <summary>
        /// 是否完成组装
        /// </summary>
        /// <returns></returns>
        private bool IsFinished(){
            // Returns false at the first unplaced part; an empty dictionary counts as finished.
            foreach(ZuZhuang item in this.planeDic.Values){
                if(!item.isColorChanged){
                    return false;
                }
            }
            return true;
        }
    }
    /// <summary>
    /// 用于描述组装的部分
    /// </summary>
    [System.Serializable]
    public class ZuZhuang{
        public ShuinianDrag onDrag;
        public Button btn;
        public ShuiNianPlaneType _type;
        public GameObject[] zujian;
        public bool isColorChanged;
        /// <summary>
        /// 开关按钮
        /// </summary>
        /// <param name="_flag"></param>
        public void OnOffBtn(bool _flag){
            this.btn.interactable=_flag;
            // The drag component is disabled along with the button, so a placed part cannot be
            // picked up again until OnRestData re-enables both.
            this.onDrag.enabled=_flag;
        }
    }
}
