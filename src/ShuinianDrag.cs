/*
 * Drags a Shuinian piece at its own depth from the camera and sends it back and hides it on drop.
 * ShuinianPlaneController decides whether the piece is finished, and later drags then do nothing.
 * The model manager's rotation lock is released at drag start and restored at drop in every case.
 */
using UnityEngine;

public partial class ShuinianDrag : MonoBehaviour
{
    public bool IsDrag;
    public bool isFinish = false;
    public Shuinian.ShuiNianPlaneType typeIndex;
    public Transform bujian;
    /// <summary>
    /// Slots for type values 1 to 4, indexed by value minus one.
    /// </summary>
    private Vector3[] Beyuanzhi = new Vector3[4];
    protected Vector3 CalMousePos()
    {
        Transform camTransform = Camera.main.transform;
        float depath = Vector3.Dot(bujian.position - camTransform.position, camTransform.forward);

        return Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, depath));
    }

    void Update()
    {
        if (IsDrag)
        {
            transform.position = CalMousePos();
        }

    }

    public  void BeginDrag()
    {
        if (!isFinish)
        {
            IsDrag = true;
            Beyuanzhi[(int)typeIndex-1] = transform.position;
            gameObject.SetActive(true);
            transform.position = CalMousePos();
        }
        ZENNOTIA.Suinian_ModelManager.Instance.rotationallock(false);

    }
    public  void EndDrag(int index)
    {
        if (!isFinish)
        {
            IsDrag = false;


            isFinish = Shuinian.ShuinianPlaneController.Instance.OnEndDragChangedColor((Shuinian.ShuiNianPlaneType)index);
            // Uses the index argument's slot, so it must match typeIndex for the saved position to
            // come back.
            transform.position = Beyuanzhi[index - 1];
            gameObject.SetActive(false);
        }
        ZENNOTIA.Suinian_ModelManager.Instance.rotationallock(true);

    }
}
