/*
 * While a drag is active, the part follows the mouse at the depth it already had from the camera.
 * On drop, it goes back to where the drag began and is hidden. PlaneController decides on drop
 * whether the part is finished, after which drags are ignored. The manager's rotation lock is
 * switched either way.
 */
using UnityEngine;

public partial class EngineDrag : MonoBehaviour
{
    public bool IsDrag;
    public bool isFinish = false;
    public PlaneType typeIndex;
    public Transform bujian;
    /// <summary>
    /// One slot per PlaneType value, indexed by value minus one, so values 1 to 5 fit.
    /// </summary>
    private Vector3[] Beyuanzhi = new Vector3[5];

    protected Vector3 CalMousePos()
    {
        Transform camTransform = Camera.main.transform;
        // Distance from the camera along its forward axis. Using it as the z of ScreenToWorldPoint
        // keeps the part on a plane through bujian parallel to the screen.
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

    public void BeginDrag()
    {
        if (!isFinish)
        {
            IsDrag = true;
            Beyuanzhi[(int)typeIndex - 1] = transform.position;
            Debug.LogError(typeIndex);
            gameObject.SetActive(true);
            transform.position = CalMousePos();
        }
        // Runs even for a finished part.
        EngineModeManager.Instance.rotationallock(false);

        
    }

    public void EndDrag(int index)
    {
        if (!isFinish)
        {
            IsDrag = false;
            isFinish = PlaneController.Instance.OnEndDragChangedColor((PlaneType)index);
            // Reads the slot for the index argument, not typeIndex, so both must name the same
            // type to restore the saved position.
            transform.position = Beyuanzhi[index - 1];
            gameObject.SetActive(false);
        }

        EngineModeManager.Instance.rotationallock(true);
       
    }


}
