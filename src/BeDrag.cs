/*
 * Makes this object follow the pointer while a drag is active and remembers which target it is
 * over, so that letting go colours that target. BeginDrag saves the local position in one of two
 * slots chosen by Index, shows the object and calls int_Time.StopRotateX(false). Each Update
 * during the drag moves the object under the pointer and raycasts one layer, storing the hit
 * BeOnTrageer in int_Time.curTargeer. EndDrag colours that shared target through ChangedColor,
 * hides the object, puts it back at the saved position and calls StopRotateX(true).
 */
using UnityEngine;

public partial class BeDrag : MonoBehaviour
{
    public bool IsDrag;//记录状态
    public int Index;

    public GameObject[] yuanzhi;
    private Vector3 Beyuanzhi, Beyuanzhi1;
    public BeCount int_Time;

    public BeOnTrageer[] beOnTrageer;

    /// <summary>
    /// 计算鼠标位置
    /// </summary>
    /// <returns></returns>
    protected Vector3 CalMousePos()
    {
        Transform camTransform = Camera.main.transform;
        // Depth is the object's distance along the camera's forward axis, so the converted point
        // stays in the object's view plane. With the camera at the origin looking down +z and the
        // object at z = 5, depth is 5 whatever the object's x and y.
        float depth = Vector3.Dot(transform.position - camTransform.position, camTransform.forward);
        return Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, depth));
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        //拖拽
        if (IsDrag)
        {
            // No grab offset is kept, so the object's centre snaps to the pointer on the first
            // frame.
            transform.position =CalMousePos();

            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            Debug.DrawRay(ray.origin, ray.direction, Color.red);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, Mathf.Infinity,1<<LayerMask.NameToLayer("layername")))
            {
                // The list is reset before the new target is set. GetComponent gives null when the
                // hit collider has no BeOnTrageer, and that null is stored as the current target.
                int_Time.resetListM();
                int_Time.curTargeer = (hit.collider.GetComponent<BeOnTrageer>());
                if (int_Time.curTargeer != null)
                {
                    int_Time.curTargeer.Onjiance();
                }
            }
            else
            {
                // Leaving every target clears the old target's isTrigger, so a release now skips
                // the colour change. curTargeer itself is not cleared here.
                if (int_Time.curTargeer != null)
                {
                    int_Time.curTargeer.OnNOjiance();
                }
                int_Time.resetListM();
            }

        }
    }

    void resetM()
    {

    }

    /// <summary>
    /// 按下开始
    /// </summary>
    public void BeginDrag()
    {
        // Index 0 saves to Beyuanzhi and any other value saves to Beyuanzhi1. EndDrag restores by
        // the same rule, so Index must not change during a drag.
        if (Index == 0)
        {
            Beyuanzhi = transform.localPosition;
        }
        else
        {
            Beyuanzhi1 = transform.localPosition;
        }

        IsDrag = true;
        this.gameObject.SetActive(true);
        int_Time.StopRotateX(false);
    }

    /// <summary>
    /// 松手 鼠标抬起来
    /// </summary>
    public void EndDrag(int index)
    {
        // Index 0 applies material 2 and Index 1 applies material 3. Any other Index skips
        // ChangedColor, so Check is not run for it either.
        if (Index == 0)
        {
            ChangedColor(2);
        }
        if (Index == 1)
        {
            ChangedColor(3);
        }
        IsDrag = false;

 
        this.gameObject.SetActive(false);

        if (Index == 0)
        {
            transform.localPosition = Beyuanzhi;
        }
        else
        {
            transform.localPosition = Beyuanzhi1;
        }
        int_Time.StopRotateX(true);
        
    }

    void ChangedColor(int _index)//改变颜色
    {
        // A target is coloured only while it is hit and not yet coloured. Its collider is then
        // disabled so later raycasts pass through it. An object without a BoxCollider is assumed
        // to have a SphereCollider.
        if (int_Time.curTargeer!=null&&int_Time.curTargeer.isTrigger&&!int_Time.curTargeer.isColorChaned)//执行光带颜色改变
        {
            int_Time.curTargeer.GetComponent<MeshRenderer>().material = int_Time.curTargeer.material[_index];
            int_Time.curTargeer.isColorChaned = true;
            if (int_Time.curTargeer.GetComponent<BoxCollider>()!=null)
            {
                int_Time.curTargeer.GetComponent<BoxCollider>().enabled = false;
            }
            else
            {
                int_Time.curTargeer.GetComponent<SphereCollider>().enabled = false;
            }
        }
        // Check runs even when the guard above left the target unchanged.
        int_Time.Check();//再次进行检测
    }

}
