/*
 * Drags its object with the mouse through a coroutine that runs while the button is held. On
 * release, a drop within 0.5 units of targetPos sets SiModeManager's curDragPos, calls CompoundSO2
 * with _index and turns MainMode's rotation back on.
 */
using System.Collections;
using UnityEngine;

public partial class SiDrag : MonoBehaviour
{
    Transform _trans;

    public Transform targetPos;
    public int _index;
    Vector3 _vec3TargetScreenSpace, _vec3MouseScreenSpace, _vec3Offset, _vec3TargetWorldSpace;
    private void Awake()
    {
        _trans = transform;
    }

    // Start is called before the first frame update
    void Start()
    {
      
    }


    private void OnMouseUp()//鼠标抬起来
    {
        // A drop 0.4 units from the target counts; at 0.6 units nothing happens and rotation stays
        // off.
        if (Vector3.Distance(transform.position,targetPos.position) < 0.5f)
        {
            SiModeManager.Instance.curDragPos = this.transform;
            SiModeManager.Instance.CompoundSO2(_index);
            SiModeManager.Instance.MainMode.GetComponent<LeanTouchRotateX>().enabled = true;//在可以旋转
        }
    }

    IEnumerator OnMouseDown()//鼠标按下
    {
        // Rotation and gestures are turned off for the drag. Rotation is turned back on only in
        // OnMouseUp after a drop within range.
        SiModeManager.Instance.MainMode.GetComponent<LeanTouchRotateX>().enabled = false;
        SiModeManager.Instance.Gesture(false);
        _vec3TargetScreenSpace = Camera.main.WorldToScreenPoint(_trans.position);
        _vec3MouseScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, _vec3TargetScreenSpace.z);
        // The offset keeps the grab point fixed relative to the pointer, measured at the object's
        // screen depth.
        _vec3Offset = _trans.position - Camera.main.ScreenToWorldPoint(_vec3MouseScreenSpace);
        // The loop updates once per physics step and ends when the left button is released.
        while (Input.GetMouseButton(0))
        {
            _vec3MouseScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, _vec3TargetScreenSpace.z);
            _vec3TargetWorldSpace = Camera.main.ScreenToWorldPoint(_vec3MouseScreenSpace) + _vec3Offset;
            _trans.position = _vec3TargetWorldSpace;
            yield return new WaitForFixedUpdate();
        }
    }
}
