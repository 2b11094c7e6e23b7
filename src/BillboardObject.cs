/*
 * Each frame, turns the object to match the main camera's rotation so it faces the view plane; it
 * falls back to Camera.main when no camera is set and throws if there is none.
 */
using UnityEngine;

public class BillboardObject : MonoBehaviour
{
    public Camera mainCam;

    void OnEnable()
    {
        if (mainCam == null)
        {
            // 使用主摄像机
            mainCam = Camera.main;
            if (mainCam == null)
            {
                throw new System.Exception("There is no main camera!");
            }
        }
    }

    void Update()
    {
        if (mainCam != null)
        {
            // 保持面向主摄像机

            transform.LookAt(transform.position + mainCam.transform.rotation * Vector3.back, mainCam.transform.rotation * Vector3.up);
        }
    }
}
