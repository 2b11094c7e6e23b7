/*
 * Forwards pointer drag events from one UI element to its JTSDrag pieces through two multicast
 * delegates, with IndexType choosing which piece reacts. The plane controller advances IndexType
 * through Next_ and resets it through restData.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace ZENNOTIA
{
    //此脚本专门用来处理 拖拽物体类型
    public class JTSDragUI : MonoBehaviour, IDragHandler, IEndDragHandler
    {
        public delegate void kaishi(JTSPlaneType type);
        public delegate void jieshu();

        public Transform[] trans;
        public JTSDrag[] Drag;
        public JTSPlaneType IndexType;
        public int Index;
        public kaishi Kaishi;
        public jieshu Jieshu;



        private void Start()
        {
            Index =(int)Drag[0].typeIndex;
            for (int i = 0; i < Drag.Length; i++)
            {
                Kaishi+= Drag[i].BeginDrag;
                Jieshu+= Drag[i].EndDrag;
            }            
            JTSPlaneController.Instance.Next_+= TypeModel;

            JTSPlaneController.Instance.restData += OnRestData;
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (Kaishi!=null)
            {
                Kaishi(IndexType);
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (Jieshu!=null)
            {
                Jieshu();
            }
        }

        public void TypeModel(int Index)
        {
            int end = (int)Drag[Drag.Length - 1].typeIndex;
            // The parameter hides the Index field. While the parameter is below the last piece's
            // type, IndexType moves to the next type: with types 1 to 3, Next_(2) gives 3 and
            // Next_(3) changes nothing.
            if (Index >= (int)Drag[0].typeIndex && Index < end)
            {
                if (Index < end)
                {
                    Index++;
                }
                IndexType =(JTSPlaneType) Index;
            }
        }

        //重置
        public void OnRestData()
        {
            // Returns to the first piece's type.
            Index =(int)Drag[0].typeIndex;
            IndexType = (JTSPlaneType)Index;
        }
    }
}
