/*
 * Drags a piece under the pointer and colours the target it is released over. BeginDrag saves the
 * start position for the current Index and shows the piece. While IsDrag is set, Update keeps the
 * piece under the pointer and raycasts each frame, recording the SiOnTrageer it hits on the shared
 * SiCount. EndDrag colours that recorded target according to Index, hides the piece and puts it
 * back where it started.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public partial class SiDragBaoshi : MonoBehaviour
{
    //Public Area

    public bool IsDrag;
    public int Index;
    public GameObject[] yuanzhi;
    /// <summary>
    /// Start positions saved by BeginDrag, one for each Index value 0, 1 and 2; EndDrag moves the
    /// piece back to the matching one.
    /// </summary>
    private Vector3 Beyuanzhi, Beyuanzhi1, Beyuanzhi2;
    protected Vector3 CalMousePos()// 鼠标屏幕坐标转换成3D世界坐标  
    {
        Transform camTransform = Camera.main.transform;
        // Depth of this object along the camera's forward axis, so the pointer is projected into
        // the object's current plane; e.g. a camera at the origin facing +z and an object at z = 5
        // give 5.
        float dist = Vector3.Dot(transform.position - camTransform.position, camTransform.forward);

        return Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, dist));
    }

     public SiCount int_Time;

    void Update()
    {

        if (IsDrag)
        {

            transform.position = CalMousePos();
            Ray ray1 = Camera.main.ScreenPointToRay(Input.mousePosition);
            Debug.DrawRay(ray1.origin, ray1.direction, Color.red);
            RaycastHit hit;
            // Only colliders on the layer named "layername" are tested; on a miss, the last
            // recorded target is told it is no longer under the pointer.
            if (Physics.Raycast(ray1, out hit, int.MaxValue, 1 << LayerMask.NameToLayer("layername")))
            {
                int_Time.resetListM();
                int_Time.curTargeer = hit.collider.GetComponent<SiOnTrageer>();

                if (int_Time.curTargeer != null)
                {
                    int_Time.curTargeer.Onjiance();
                }

            }
            else
            {
                if (int_Time.curTargeer != null)
                {

                    int_Time.curTargeer.OnNOjiance();
                }
                int_Time.resetListM();
            }

        }
    }

    public void BeginDrag()
    {
        if (Index == 0)
        {
            Beyuanzhi = this.transform.position;
            transform.position = CalMousePos();
        }
        else if (Index == 1)
        {
            Beyuanzhi1 = this.transform.position;
            transform.position = CalMousePos();
        }
        else if (Index == 2)
        {
            Beyuanzhi2 = this.transform.position;
            transform.position = CalMousePos();
        }
        
        IsDrag = true;
        gameObject.SetActive(true);
        int_Time.StopRotateX(false);
    }

    public void  EndDrag(int index)
    {
        // Index values 0, 1 and 2 select materials 2, 3 and 4 of the target; any other Index
        // recolours nothing and leaves the position unchanged below.
        if (Index == 0)
        {
            ChangedColor(2);
        }

        if (Index == 1)
        {
            ChangedColor(3);
        }
        if (Index == 2)
        {
            ChangedColor(4);
        }

        IsDrag = false;
        gameObject.SetActive(false);
        if (Index ==0)
        {
            transform.position = Beyuanzhi;
        }
        else if (Index ==1)
        {
            transform.position = Beyuanzhi1;
        }
        else if (Index == 2)
        {
            transform.position = Beyuanzhi2;
        }

        int_Time.StopRotateX(true);
    }
    private void ChangedColor(int _index)
    {
        if (int_Time.curTargeer != null)
        {
           
             if (int_Time.curTargeer.isTrigger == true && int_Time.curTargeer.isColorChaned == false)
             {
                 int_Time.curTargeer.GetComponent<MeshRenderer>().material = int_Time.curTargeer.material[_index];

                int_Time.curTargeer.isColorChaned = true;
                 // Disabling the collider stops later raycasts from hitting this target, so it is
                 // coloured only once.
                 if (int_Time.curTargeer.GetComponent<BoxCollider>() != null)
                 {
                     int_Time.curTargeer.GetComponent<BoxCollider>().enabled = false;
                 }
                 else
                 {
                     int_Time.curTargeer.GetComponent<SphereCollider>().enabled = false;
                 }
             }
        }
        
        // Check runs even when no target was recorded.
        int_Time.Check();
    }





}
