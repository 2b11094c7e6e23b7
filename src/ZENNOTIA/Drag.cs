/*
 * Lets the user drag this object with the mouse at its current camera depth, then passes
 * mainModel's transform to ModeManager.Instance.HeCheng on release. OnMouseDown runs as a
 * coroutine. It calls Gesture(false) and TonchFalse, stores the grab offset, then moves the object
 * once per fixed step while the left button is held.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ZENNOTIA
{
public class Drag : MonoBehaviour
{
    private Transform _trans;//我们需要移动物体的Transform组件  
    Vector3 _vec3TargetScreenSpace;//需要移动物体在屏幕空间中的坐标  
    Vector3 _vec3TargetWorldSpace;//需要移动物体在世界空间中的坐标  
    Vector3 _vec3MouseScreenSpace;//鼠标当前屏幕空间坐标  
    Vector3 _vec3Offset;//偏离量
    public yuansu mainModel;

    private void Awake()
    {
        _trans = this.transform;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    
    private void OnMouseUp()
    {
        ModeManager.Instance.HeCheng(mainModel.transform);
    }

  
   

    IEnumerator OnMouseDown()
    {
        ModeManager.Instance.Gesture(false);
        ModeManager.Instance.TonchFalse();

        // The z of this screen point is the object's distance from the camera, and every later
        // mouse point reuses it, so the drag stays at that depth.
        _vec3TargetScreenSpace = Camera.main.WorldToScreenPoint(_trans.position);//获得需要移动物体在屏幕空间中的坐标  
                                                                                 //计算偏离量  
        _vec3MouseScreenSpace = new Vector3(Input.mousePosition.x,
                                                Input.mousePosition.y,
                                                _vec3TargetScreenSpace.z);

        // Keeps the grab point under the cursor. For example, an object at (1,0,5) with the cursor
        // mapping to (0.8,0,5) gives an offset of (0.2,0,0), so the centre does not jump to the
        // cursor.
        _vec3Offset = _trans.position - Camera.main.ScreenToWorldPoint(_vec3MouseScreenSpace);


        while (Input.GetMouseButton(0))
        {
            _vec3MouseScreenSpace = new Vector3(Input.mousePosition.x,
                                                   Input.mousePosition.y,
                                                   _vec3TargetScreenSpace.z);
            _vec3TargetWorldSpace = Camera.main.ScreenToWorldPoint(_vec3MouseScreenSpace) + _vec3Offset;

            _trans.position = _vec3TargetWorldSpace;

            yield return new WaitForFixedUpdate();
        }
    }
}
}
