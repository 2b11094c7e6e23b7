/*
 * Drives a step-by-step assembly exercise in which each piece pairs a draggable part with a target
 * slot, and Start indexes the pieces by type in planeDic. Callers report hover state through
 * ChangedColor and drops through OnEndDragChangedColor, and both use the shared isRed, isTrigger
 * and Index fields. A good drop parents the piece onto its slot, plays a snap tween, counts down a
 * label and advances Index so the next slot appears. Next_, restData and _Finally notify
 * listeners, and OnRestData puts pieces, labels and Index back to the start.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;
using UnityEngine.UI;

namespace ZENNOTIA
{
    public class JTSPlaneController : MonoBehaviour
    {
        public GameObject Game_Paren;

        public JTSZuZhuang[] planes;

        public JTSPlaneType curPlaneType;

        public bool isTrigger;

        public bool isRed;

        public Material[] material;

        public nextModel Next_;

        public Text[] Text_Index;
        
        public RestData restData;
        
        public Finally _Finally;

        public delegate void Finally();
        
        public delegate void RestData();
        
        public delegate void nextModel(int Index);

        /// <summary>
        /// Holds the current step, cast to JTSPlaneType to pick the piece. It starts at 1, the drop
        /// handlers move it through 1,2,3,4,5,6,9,7,8, and OnRestData sets it back to 1.
        /// </summary>
        public   int Index = 1;

        public  static   JTSPlaneController Instance;

        /// <summary>
        /// Filled in Start from planes; a later entry with the same _type is skipped, so the first
        /// one wins.
        /// </summary>
        public Dictionary<JTSPlaneType, JTSZuZhuang> planeDic = new Dictionary<JTSPlaneType, JTSZuZhuang>();

        public Tween tween;

        private void Awake()
        {
            // Only the first instance registers; a later one leaves Instance unchanged.
            if (Instance == null)
            {
                Instance = this;
            }
        }

        // Start is called before the first frame update
        void Start()
        {
           
            for (int i = 0; i < planes.Length; i++)
            {
                if (!planeDic.ContainsKey(planes[i]._type))
                {
                    planeDic.Add(planes[i]._type, planes[i]);
                }
            }
        }

        // Update is called once per frame
        void Update()
        {

        }



        public JTSZuZhuang GetInfosValue(JTSPlaneType _type)
        {
            // Logging does not stop the lookup, so a missing key still throws KeyNotFoundException
            // from the indexer.
            if (!planeDic.ContainsKey(_type))
            {
               Debug.LogError("键值不再字典中...");
            }
            return planeDic[_type];
        }

       

        /// <summary>
        /// Stores the flags that OnEndDragChangedColor checks later. With _isColor and _isRed,
        /// every zujian of _type gets material[1]. With _isColor alone, or with neither flag, only
        /// the first zujian of the current step's piece (chosen by Index, not _type) gets
        /// material[2] or material[0].
        /// </summary>
        public void ChangedColor(bool _isRed,bool _isColor,JTSPlaneType _type)
        {
            
          
            isRed = _isRed;
            isTrigger = _isColor;
            curPlaneType = _type;
            if (_isColor)
            {
                if (_isRed)
                {
                   
                    for (int i = 0; i < GetInfosValue(_type).zujian.Length;i++)
                    {
                        GetInfosValue(_type).zujian[i].GetComponent<MeshRenderer>().material = material[1];
                    }
                }
                else
                {
                    GetInfosValue((JTSPlaneType)Index).zujian[0].GetComponent<MeshRenderer>().material= material[2];
                }
            }
            else
            {
                GetInfosValue((JTSPlaneType)Index).zujian[0].GetComponent<MeshRenderer>().material = material[0];
            }
        }

        

        //结束拖拽，判断是否变色
        public  bool  OnEndDragChangedColor(JTSPlaneType _type)
        {

            // A drop is accepted only after ChangedColor(true, true, …) and only for a piece not
            // yet marked done. The piece that gets parented is the current step's piece, chosen by
            // Index.
            if (isRed && isTrigger && !GetInfosValue(_type).isColorChanged)
            {
                GetInfosValue((JTSPlaneType)Index).GamePaert();
                // Next_ receives Index before the switch below advances it.
                NextModel();
                // Each case updates its remaining-count label and plays the snap tween. An exact
                // Index check guards each advance, so a repeated drop does not skip a step. The
                // labels count down from OnRestData's values; for example, A goes 5,4,3,2,1,0 over
                // A1 to A5.
                switch (((JTSPlaneType)Index))
                {
                   
                    case JTSPlaneType.C:
                        {
                          
                            GetInfosValue(JTSPlaneType.C).isColorChanged = true;
                            GetInfosValue(JTSPlaneType.C).OnOffBtn(false);

                            GetModel(2,1, "C * 0");
                            TwwenModel(0, 0, 0, 0.2f, JTSPlaneType.C, false,null);
                            break;
                        }
                    case JTSPlaneType.B1:
                        {
                            TwwenModel(-0.015f, 0, 0, 0.2f, JTSPlaneType.B1, false, null);
                            GetModel(0, 2, "B * 1");
                            break;
                        }
                    case JTSPlaneType.B2:
                        {
                            Text_Index[0].text = "B * 0";
                            // B1 is marked done only here, together with B2.
                            GetInfosValue(JTSPlaneType.B1).isColorChanged = true;
                            GetInfosValue(JTSPlaneType.B2).isColorChanged = true;
                            GetInfosValue(JTSPlaneType.B2).OnOffBtn(false);
                            TwwenModel(-0.001f, -0.01f, 0, 0.2f, JTSPlaneType.B2, false, null);
                            if (Index == 3)
                            {
                                Index++;
                                GetInfosValue((JTSPlaneType)Index).OnTra.gameObject.SetActive(true);
                            }
                        }
                            break;
                    case JTSPlaneType.A1:
                        {
                            GetModel(1, 4, "A * 4");
                            TwwenModel(0, -0.01f, 0, 0.2f, JTSPlaneType.A1, false, null);
                        }
                            break;
                    case JTSPlaneType.A2:
                        {
                            GetModel(1, 5, "A * 3");
                            TwwenModel(0, -0.01f, 0, 0.2f, JTSPlaneType.A2, false, null);
                        }
                        break;
                    case JTSPlaneType.A3:
                        {
                            Text_Index[1].text = "A * 2";
                            TwwenModel(0.01f, 0, 0, 0.2f, JTSPlaneType.A3, false, null);
                            if (Index==6)
                            {
                                // Jumps to 9 and shows D's slot, so D is placed between A3 and A4;
                                // the D case then sets Index to 7 for A4.
                                Index = 9;
                                GetInfosValue(JTSPlaneType.D).OnTra.gameObject.SetActive(true);
                            }
                        }
                        break;
                    case JTSPlaneType.D:
                        {
                            Text_Index[3].text = "D * 0";
                            GetInfosValue(JTSPlaneType.D).isColorChanged = true;
                            GetInfosValue(JTSPlaneType.D).OnOffBtn(false);
                            TwwenModel(0.03f, 0, 0, 0.2f, JTSPlaneType.D, false, null);
                            if (Index == 9)
                            {
                                Index = 7;
                                GetInfosValue(JTSPlaneType.A4).OnTra.gameObject.SetActive(true);
                            }
                        }
                        break;
                    case JTSPlaneType.A4:
                        {
                            GetModel(1, 7, "A * 1");
                            TwwenModel(0, -0.01f, 0, 0.2f, JTSPlaneType.A4, false, null);
                        }
                        break;
                    case JTSPlaneType.A5:
                        {
                            Text_Index[1].text = "A * 0";
                            GetInfosValue(JTSPlaneType.A5).OnOffBtn(false);
                            // The A pieces are marked done only in this callback, after the longer
                            // chain involving D's part finishes, and D's drag collider is switched
                            // back on here.
                            TwwenModel(0, 0, 0, 0.2f, JTSPlaneType.A5,true, () =>
                            {


                                GetInfosValue(JTSPlaneType.A5).isColorChanged = true;
                                GetInfosValue(JTSPlaneType.A4).isColorChanged = true;
                                GetInfosValue(JTSPlaneType.A3).isColorChanged = true;
                                GetInfosValue(JTSPlaneType.A2).isColorChanged = true;
                                GetInfosValue(JTSPlaneType.A1).isColorChanged = true;

                                GetInfosValue(JTSPlaneType.D).onDrag.GetComponent<BoxCollider>().enabled = true;






                                if (_Finally != null)
                                {
                                    _Finally();
                                }
                            });
                            break;
                        }
                }
                
                // Clearing both flags means the next drop needs a fresh ChangedColor(true, true,
                // …) call.
                isTrigger = false;
                isRed = false;
                // This check runs right after the switch, while the A5 branch marks its pieces
                // later in its tween callback, which has its own _Finally call.
                if (IsFinished())
                {
                    if (_Finally != null)
                    {
                        _Finally();
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sets label _number to _Numbertxt and, only when Index equals _index, advances Index by
        /// one and shows the next step's slot. For example, GetModel(2, 1, "C * 0") with Index 1
        /// writes "C * 0" to Text_Index[2], sets Index to 2 and activates the OnTra of
        /// (JTSPlaneType)2.
        /// </summary>
        private void GetModel(int _number,int _index,string _Numbertxt)
        {
            Text_Index[_number].text = _Numbertxt;
            if (Index == _index)
            {
                Index++;
                GetInfosValue((JTSPlaneType)Index).OnTra.gameObject.SetActive(true);
            }
        }
        #region  模型位置判断执行

        /// <summary>
        /// GamePaert made the piece a child of its slot, so a local move to zero lands it on the
        /// slot's origin. (f1, f2, f3) is a short nudge out and back, each leg taking Speed
        /// seconds. The first zujian gets material[3] once the nudge reaches its offset.
        /// </summary>
        private void TwwenModel(float f1,float f2,float f3,float Speed,JTSPlaneType type,bool isBool, Action action)
        {
           
            
                // With isBool, D's part first rotates to 90 degrees on z and drops to y -0.007,
                // then the piece nudges out and back, then D returns to zero and action runs;
                // action is called only on this path.
                if (isBool)
                {
                    tween = GetInfosValue(JTSPlaneType.D).onDrag.transform.DOLocalRotate(new Vector3(0, 0, 90), 0.2f).OnComplete(() => {
                    GetInfosValue(JTSPlaneType.D).onDrag.transform.DOLocalMoveY(-0.007f, 0.2f).OnComplete(()=> {
                        GetInfosValue(type).onDrag.transform.DOLocalMove(new Vector3(f1, f2, f3), Speed).OnComplete(() => {
                            GetInfosValue(type).onDrag.transform.DOLocalMove(Vector3.zero, Speed).OnComplete(() => {
                                GetInfosValue(JTSPlaneType.D).onDrag.transform.DOLocalRotate(Vector3.zero, 0.2f);
                                GetInfosValue(JTSPlaneType.D).onDrag.transform.DOLocalMove(Vector3.zero, 0.2f).OnComplete(() => {
                                    if (action != null)
                                    {
                                        action();
                                    }
                                });
                            });
                            GetInfosValue(type).zujian[0].GetComponent<MeshRenderer>().material = material[3];
                        });

                    });
                });

                }
                              
                // This chain starts in both cases, since the block above has no else, and tween
                // ends up holding this last chain.
                tween = GetInfosValue(type).onDrag.transform.DOLocalRotate(Vector3.zero, Speed).OnComplete(() => {

                    GetInfosValue(type).onDrag.transform.DOLocalMove(new Vector3(f1, f2, f3), Speed).OnComplete(() => {
                        GetInfosValue(type).onDrag.transform.DOLocalMove(Vector3.zero, Speed);
                        GetInfosValue(type).zujian[0].GetComponent<MeshRenderer>().material = material[3];
                    });
                });
                            
               

        }

        #endregion
        public void OnRestData()
        {

            // Undoes GamePaert for every piece. It reparents the part under Game_Paren, hides it,
            // clears its finish and done flags, re-enables its button and shows the slot's mesh
            // and collider again.
            foreach (JTSZuZhuang value in planeDic.Values)
            {
                value.isColorChanged = false;
                value.OnOffBtn(true);
                value.onDrag.isFinish = false;
                value.onDrag.transform.SetParent(Game_Paren.transform);
                value.onDrag.gameObject.SetActive(false);
                value.OnTra.GetComponent<MeshRenderer>().enabled = true;
                value.OnTra.GetComponent<BoxCollider>().enabled = true;
            }
            if (planeDic.ContainsKey(JTSPlaneType.D))
            {
                // D's part stays unclickable until the A5 callback enables it.
                GetInfosValue(JTSPlaneType.D).onDrag.GetComponent<BoxCollider>().enabled = false;
            }
           
            
            curPlaneType = JTSPlaneType.None;
            Index = 1;

            if (restData != null)
            {
                restData();
            }
            // These are the starting counts. Index 0 is B, 1 is A, 2 is C and 3 is D, so
            // Text_Index needs at least four entries.
            Text_Index[0].text = "B * 2";
            Text_Index[1].text = "A * 5";
            Text_Index[2].text = "C * 1";
            Text_Index[3].text = "D * 1";
        }


        private bool IsFinished()
        {
            // Returns true only when every piece is marked done; an empty dictionary also returns
            // true.
            foreach (JTSZuZhuang value in planeDic.Values)
            {
                if (!value.isColorChanged)
                {
                    return false;
                }
            }
            return true;
        }
        
        public void NextModel()
        {
            if (Next_ != null)
            {
                Next_(Index);
            }
        }
    }

    /// <summary>
    /// Serializable, so each piece's slot, part, button and meshes can be set in the inspector
    /// through the planes array.
    /// </summary>
    [Serializable]
    public class JTSZuZhuang
    {
        public JTSOnTrageer OnTra;

        public JTSDrag onDrag;

        public Button btn;

        public JTSPlaneType _type;

        public GameObject[] zujian;

        /// <summary>
        /// Set when the piece counts as placed; IsFinished reads this flag, and
        /// OnEndDragChangedColor refuses drops on marked pieces.
        /// </summary>
        public bool isColorChanged;

        public void OnOffBtn(bool _flag)
        {
            btn.interactable = _flag;
        }

        /// <summary>
        /// Locks the part into its slot by turning off the slot's collider and mesh. The part keeps
        /// its world position as a child until the snap tween moves it.
        /// </summary>
        public void GamePaert()
        {
            OnTra.GetComponent<BoxCollider>().enabled = false;         
            onDrag.transform.SetParent(OnTra.transform);
            OnTra.GetComponent<MeshRenderer>().enabled = false;
        }
    }
}
