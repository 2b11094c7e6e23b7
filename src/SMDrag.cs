/*
 * Drags a part under the cursor, saving its position in a slot picked by its type and putting it
 * back when the drag ends, with SMPlaneController deciding whether the drop finished it.
 * SMModelManager.MainRotayion gets false on each drag start and true on each end, even once the
 * part is finished.
 */
using ZENNOTIA;
using UnityEngine;
using SM;

public partial class SMDrag : MonoBehaviour
{
    public bool IsDrag;
    public bool isFinish;
    public PlaneType typeIndex;
    public Transform bujian;
    private Vector3[] Beyuanzhi = new Vector3[3];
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
            // Enum values 1 to 3 map to slots 0 to 2.
            Beyuanzhi[(int)typeIndex - 1] = transform.position;
            gameObject.SetActive(true);
            transform.position = CalMousePos();
        }
        SMModelManager.Instance.MainRotayion(false);
    }

    public void EndDrag(int index)
    {
        if (!isFinish)
        {
            IsDrag = false;
            isFinish = SMPlaneController.Instance.OnEndDragChangedColor((PlaneType)index);
            // Reads slot index - 1, so index must equal the typeIndex value saved by BeginDrag.
            transform.position = Beyuanzhi[index - 1];
            gameObject.SetActive(false);
        }
        SMModelManager.Instance.MainRotayion(true);
    }
}
