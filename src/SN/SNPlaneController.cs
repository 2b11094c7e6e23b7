/*
 * Tracks a set of draggable parts, keyed by PlaneType, and decides when dropping one counts as
 * placing it. Start copies the inspector array planes into planeDic, and all later lookups go
 * through GetInfosValue. At the end of a drag, OnEndDragChangedColor is told whether the part
 * landed on target. It then marks that part placed, locks its button, and reopens every other part
 * whose button is still interactable. OnRestData returns every part to an unplaced, draggable
 * state, and Awake makes the first instance the static Instance that other scripts reach it
 * through.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SN
{
    public class SNPlaneController : MonoBehaviour
    {
        /// <summary>
        /// Parts assigned in the inspector; only the first entry for each _type reaches planeDic,
        /// and later entries with the same type are skipped in Start.
        /// </summary>
        public ZuZhuang[] planes;
        public SNOnTrageer snOnTrageer;
        public PlaneType curPlaneType;
        public bool isTrigger;
        /// <summary>
        /// Filled in Start, so a lookup made before Start has run finds no entries.
        /// </summary>
        public Dictionary<PlaneType,ZuZhuang> planeDic=new Dictionary<PlaneType, ZuZhuang>();
        /// <summary>
        /// Set by the first instance to wake; later instances leave it pointing at the first.
        /// </summary>
        public static SNPlaneController Instance;
        private void Awake(){
            if(SNPlaneController.Instance==null){
                SNPlaneController.Instance=this;
            }
        }
        private void Start() {
            for(int i=0;i<this.planes.Length;i++){
                if(!this.planeDic.ContainsKey(this.planes[i]._type)){
                    this.planeDic.Add(this.planes[i]._type,this.planes[i]);
                }
            }
        }
        /// <summary>
        /// 得到相对应的值
        /// </summary>
        /// <param name="_type"></param>
        /// <returns></returns>
        public ZuZhuang GetInfosValue(PlaneType _type){
            // A missing key is only logged here; the dictionary indexer below then throws
            // KeyNotFoundException, so callers must pass a type that appears in planes.
            if(!planeDic.ContainsKey(_type)){
                Debug.LogError("键值不再字典中...");
            }
            return planeDic[_type];
        }
        /// <summary>
        /// 判断是否可以变色
        /// </summary>
        /// <param name="IsCount"></param>
        /// <param name="_type"></param>
        /// <returns></returns>
        public bool OnEndDragChangedColor(bool IsCount,PlaneType _type){
            // On the false paths isTrigger keeps the value passed in; on the true path it is
            // cleared again before returning.
            this.isTrigger=IsCount;
            // A part counts only once: if the drop missed, or the part is already marked placed,
            // nothing changes and false is returned, so dropping the same part twice gives true
            // and then false.
            if(isTrigger&&!GetInfosValue(_type).isColorChanged){
                // Each case passes its own number to snOnTrageer.Xianshi (1, 3, 4 or 2 in case
                // order), marks its own part placed and locks it, then resets the other three
                // types; a type outside these four cases changes nothing but still returns true.
                switch(_type){
                    case PlaneType.长柄勺子:
                        snOnTrageer.Xianshi(1);
                        //出现对应的零件
                        GetInfosValue(PlaneType.长柄勺子).isColorChanged=true;
                        //能否拖拽
                        GetInfosValue(_type).OnOffBtn(false);
                        //按钮都变为可拖拽
                        if(GetInfosValue(PlaneType.平底勺子).btn.interactable){
                            // Only parts whose button is still interactable are reopened; parts
                            // already locked by an earlier drop keep isColorChanged true.
                            GetInfosValue(PlaneType.平底勺子).onDrag.isFinish=false;
                            GetInfosValue(PlaneType.平底勺子).isColorChanged=false;
                        }
                        if(GetInfosValue(PlaneType.王振泽先生复原司南).btn.interactable){
                            GetInfosValue(PlaneType.王振泽先生复原司南).onDrag.isFinish=false;
                            GetInfosValue(PlaneType.王振泽先生复原司南).isColorChanged=false;
                        }
                        if(GetInfosValue(PlaneType.直柄无勺池小勺).btn.interactable){
                            GetInfosValue(PlaneType.直柄无勺池小勺).onDrag.isFinish=false;
                            GetInfosValue(PlaneType.直柄无勺池小勺).isColorChanged=false;
                        }
                        break;
                    case PlaneType.平底勺子:
                        snOnTrageer.Xianshi(3);
                        //出现对应的零件
                        GetInfosValue(PlaneType.平底勺子).isColorChanged=true;
                        //能否拖拽
                        GetInfosValue(_type).OnOffBtn(false);
                        //按钮都变为可拖拽
                        if(GetInfosValue(PlaneType.长柄勺子).btn.interactable){
                            GetInfosValue(PlaneType.长柄勺子).onDrag.isFinish=false;
                            GetInfosValue(PlaneType.长柄勺子).isColorChanged=false;
                        }
                        if(GetInfosValue(PlaneType.王振泽先生复原司南).btn.interactable){
                            GetInfosValue(PlaneType.王振泽先生复原司南).onDrag.isFinish=false;
                            GetInfosValue(PlaneType.王振泽先生复原司南).isColorChanged=false;
                        }
                        if(GetInfosValue(PlaneType.直柄无勺池小勺).btn.interactable){
                            GetInfosValue(PlaneType.直柄无勺池小勺).onDrag.isFinish=false;
                            GetInfosValue(PlaneType.直柄无勺池小勺).isColorChanged=false;
                        }
                        break;
                    case PlaneType.王振泽先生复原司南:
                        snOnTrageer.Xianshi(4);
                        GetInfosValue(PlaneType.王振泽先生复原司南).isColorChanged=true;
                        //能否拖拽
                        GetInfosValue(_type).OnOffBtn(false);
                        //按钮都变为可拖拽
                        if(GetInfosValue(PlaneType.长柄勺子).btn.interactable){
                            GetInfosValue(PlaneType.长柄勺子).onDrag.isFinish=false;
                            GetInfosValue(PlaneType.长柄勺子).isColorChanged=false;
                        }
                        if(GetInfosValue(PlaneType.平底勺子).btn.interactable){
                            GetInfosValue(PlaneType.平底勺子).onDrag.isFinish=false;
                            GetInfosValue(PlaneType.平底勺子).isColorChanged=false;
                        }
                        if(GetInfosValue(PlaneType.直柄无勺池小勺).btn.interactable){
                            GetInfosValue(PlaneType.直柄无勺池小勺).onDrag.isFinish=false;
                            GetInfosValue(PlaneType.直柄无勺池小勺).isColorChanged=false;
                        }
                        break;
                    case PlaneType.直柄无勺池小勺:
                        snOnTrageer.Xianshi(2);
                        GetInfosValue(PlaneType.直柄无勺池小勺).isColorChanged=true;
                        //能否拖拽
                        GetInfosValue(_type).OnOffBtn(false);
                        //按钮都变为可拖拽
                        if(GetInfosValue(PlaneType.长柄勺子).btn.interactable){
                            GetInfosValue(PlaneType.长柄勺子).onDrag.isFinish=false;
                            GetInfosValue(PlaneType.长柄勺子).isColorChanged=false;
                        }
                        if(GetInfosValue(PlaneType.平底勺子).btn.interactable){
                            GetInfosValue(PlaneType.平底勺子).onDrag.isFinish=false;
                            GetInfosValue(PlaneType.平底勺子).isColorChanged=false;
                        }
                        if(GetInfosValue(PlaneType.王振泽先生复原司南).btn.interactable){
                            GetInfosValue(PlaneType.王振泽先生复原司南).onDrag.isFinish=false;
                            GetInfosValue(PlaneType.王振泽先生复原司南).isColorChanged=false;
                        }
                        break;
                }
                this.isTrigger=false;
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
                // Every registered part is reset, including ones locked by earlier drops, so the
                // whole set can be placed again from the start.
                item.isColorChanged=false;
                item.OnOffBtn(true);
                item.onDrag.isFinish=false;
            }
            this.curPlaneType=PlaneType.None;
            this.isTrigger=false;
        }
        /// <summary>
        /// 是否完成组装
        /// </summary>
        /// <returns></returns>
        private bool IsFinished(){
            // Returns false at the first part not yet marked placed; an empty dictionary yields
            // true.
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
        /// <summary>
        /// Per-part record set up in the inspector: its drag script, its button, its type key, and
        /// whether it has been placed.
        /// </summary>
        public SNDrag onDrag;
        public Button btn;
        public PlaneType _type;
        public bool isColorChanged;
        /// <summary>
        /// 开关按钮
        /// </summary>
        /// <param name="_flag"></param>
        public void OnOffBtn(bool _flag){
            // Switching the button also ends any drag in progress, so the part only follows the
            // mouse once it is grabbed again.
            this.btn.interactable=_flag;
            onDrag.IsDrag=false;
        }
    }
}
