/*
 * Picks up whatever collider is under the pointer and drags it while the left button is held,
 * keeping the grab offset. The hovered object's name is exposed in the static btnName, which is
 * null when nothing is hit.
 */
using UnityEngine;

public partial class ModelDrag : MonoBehaviour
{
    public static string btnName;//气泡按钮名称
    private Camera cam;
    private GameObject go;
    private bool isDrage;
    private Vector3 screenSpace, offset;
    void Start()
    {
        cam = Camera.main;
    }
    void Update()
    {
        Ray ray = cam.ScreenPointToRay(Input.mousePosition);
        // A new object is picked only while no drag is active, so passing over other objects
        // during a drag does not switch targets.
        if (!isDrage)
        {
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                Debug.LogError("xxxxxxxxxx");
                Debug.DrawLine(ray.origin, hit.point);
                go = hit.collider.gameObject;
                screenSpace = cam.WorldToScreenPoint(go.transform.position);
                // The offset is taken at the object's own screen depth, so the object keeps its
                // grab point instead of jumping to the pointer.
                offset = go.transform.position - cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z));
                btnName = go.name;
            }
            else
            {
                btnName = null;
            }
        }
        // Holding the button with nothing hit leaves the object in place, but isDrage still
        // becomes true, so no new pick happens until release.
        if (Input.GetMouseButton(0))
        {
            Vector3 curScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z);
            Vector3 currentPosition = cam.ScreenToWorldPoint(curScreenSpace) + offset;
            if (btnName != null)
            {
                go.transform.position = currentPosition;
            }
            isDrage = true;
        }
        else
        {
            isDrage = false;
        }
    }
}
