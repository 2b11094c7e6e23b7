/*
 * Tracks a colouring exercise over the SiOnTrageer children of this transform. OnemoreOnClick
 * rebuilds boxs from every child, clears their flags and materials, re-enables their colliders and
 * shows game_01. Check removes the coloured items. When none remain, it calls Complete, sends
 * playAniClip to uiInterface and clears curTargeer. ShangseOnClick turns the crystal toward the AR
 * camera in AR mode, disables SiGesture and moves from game_01 to game_02.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SiCount : MonoBehaviour
{
    public GameObject game_01;
    public GameObject game_02;
    public GameObject game_03;
    public Button btn_shangse;
    public Button btn_cx;
    public List<SiOnTrageer> boxs;
    public SiOnTrageer curTargeer;
    public GameObject shuijing;
    public SiStartManager siStartManager;
    void Start()
    {
        btn_cx.onClick.AddListener(OnemoreOnClick);
        btn_shangse.onClick.AddListener(ShangseOnClick);
    }

    public void Check()
    {
        // The list is walked from the end so that removing at i never shifts an unvisited item,
        // and one Check removes every coloured item.
        for (int i = boxs.Count - 1; i >= 0; i--)
        {
            if (boxs[i].isColorChaned)
            {
                boxs.RemoveAt(i);
            }
        }
        // An empty list also counts as complete, so Check finishes at once if boxs starts empty.
        if (boxs.Count ==0)
        {
           
            Complete();
            Debug.LogError("完成了....");
            // DontRequireReceiver means no error is raised if uiInterface has no playAniClip
            // method.
            GameObject.Find("uiInterface").SendMessage("playAniClip",1,SendMessageOptions.DontRequireReceiver);
            curTargeer = null;
        }
    }


    public void ShangseOnClick()
    {
        if (SiStartManager.inArMode)
        {
            // A is the current yaw. LookAt plus removing pitch and roll gives B, the yaw that
            // faces the camera. The yaw is reset to A and then tweened to B over 0.6 s, so a
            // crystal at A = 30 turns smoothly to B = 120 rather than snapping.
            var storErulaustA = shuijing.transform.localRotation.eulerAngles.y;
            shuijing.transform.LookAt(siStartManager.arCamera.transform.position);
            shuijing.transform.localRotation = Quaternion.Euler(0, shuijing.transform.localRotation.eulerAngles.y, 0);
            var storErulaustB = shuijing.transform.localRotation.eulerAngles.y;
            shuijing.transform.localRotation = Quaternion.Euler(0, storErulaustA, 0);
            shuijing.transform.DOLocalRotate(new Vector3(0, storErulaustB,0),0.6f);
        }
        shuijing.transform.DOScale(new Vector3(1f, 1f,1f), 0.5f);
        shuijing.GetComponent<SiGesture>().enabled = false;//旋转不能缩放
        game_01.SetActive(false);
        game_02.SetActive(true);
    }
    public void OnemoreOnClick()
    {
        boxs.Clear();
        // Every child is added, so each child must carry a SiOnTrageer.
        for (int i = 0; i < this.transform.childCount; i++)
        {
            var one = this.transform.GetChild(i).GetComponent<SiOnTrageer>();
            one.isColorChaned = false;
            boxs.Add(one);
        }

        foreach (var item in boxs)
        {
            // material[1] is the uncoloured look, the same one resetListM applies.
            item.transform.GetComponent<MeshRenderer>().material =item.material[1];
            if (item.GetComponent<BoxCollider>() != null)
            {
                item.GetComponent<BoxCollider>().enabled = true;
            }
            else
            {
                item.GetComponent<SphereCollider>().enabled = true;
            }
        }
        shuijing.GetComponent<SiGesture>().enabled = true;
        shuijing.transform.DOScale(new Vector3(1f, 1f, 1f), 0.5f);
        game_02.SetActive(false);
        game_01.SetActive(true);
        game_03.SetActive(false);
    }
    public void Complete()
    {
        game_02.SetActive(false);
        game_03.SetActive(true);
        shuijing.GetComponent<SiGesture>().enabled = true;
       
    }
    public void StopRotateX(bool isRotate)//是否能够旋转  X轴
    {
        shuijing.GetComponent<LeanTouchRotateX>().enabled = isRotate;
    }

    /// <summary>
    /// 每次拖拽完之后元素恢复到原来的位置
    /// </summary>
    public void resetListM()
    {
        // Only items still in boxs are reset, so items that Check removed keep their applied
        // colour.
        foreach (var item in boxs)
        {
            item.gameObject.GetComponent<MeshRenderer>().material = item.material[1];       
        }
    }
}
