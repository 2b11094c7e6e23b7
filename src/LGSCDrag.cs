/*
 * Drags a part under the cursor, saving its position in a slot picked by its type and putting it
 * back when the drag ends, with LGSCPlaneController deciding whether the drop finished it.
 * LGSCZuzhuang.rotationallock gets false on each drag start and true on each end, even once the
 * part is finished.
 */
using ZENNOTIA;
using UnityEngine;
using LGSC;

public partial class LGSCDrag : MonoBehaviour
{
    public bool IsDrag;
    public bool isFinish;
    public ShuiNianPlaneType typeIndex;
    public Transform bujian;
    private Vector3[] Beyuanzhi = new Vector3[4];
    protected Vector3 CalMousePos()
    {
        var camera = Camera.main.transform;

        // Depth of bujian along the view axis, keeping the dragged part in bujian's camera-facing
        // plane.
        float dist = Vector3.Dot(bujian.position - camera.position, camera.forward);

        return Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, dist));
    }

    // Update is called once per frame
    void Update()
    {
        if (IsDrag)
        {
            transform.position = CalMousePos();
        }
    }

    public void BeginDrag()
    {
        if(!isFinish)
        {
            IsDrag = true;
            // Enum values 1 to 4 map to slots 0 to 3.
            Beyuanzhi[(int)typeIndex - 1] = transform.position;
            gameObject.SetActive(true);
            transform.position = CalMousePos();
        }
        LGSCZuzhuang.Instance.rotationallock(false);
    }

    public void EndDrag(int index)
    {
        if (!isFinish)
        {
            IsDrag = false;
            isFinish = LGSCPlaneController.Instance.OnEndDragChangedColor((ShuiNianPlaneType)index);
            // Reads slot index - 1, so index must equal the typeIndex value saved by BeginDrag.
            transform.position = Beyuanzhi[index - 1];
            gameObject.SetActive(false);
        }
        LGSCZuzhuang.Instance.rotationallock(true);
    }
}
