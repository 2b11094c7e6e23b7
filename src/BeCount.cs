/*
 * Drives one assembly round over the BeOnTrageer children of this object. OnemoreOnClick rebuilds
 * boxs from those children, resets their flags, materials and colliders, and shows game_01.
 * ShangseOnClick shrinks shuijing, turns off its BeGesture and switches to game_02. Check drops
 * parts whose colour has changed, and once none remain it calls Complete to show game_03 and
 * re-enable gestures. Because boxs is shared between these methods, OnemoreOnClick must run before
 * Check's count means anything.
 */
using DG.Tweening;
using jixie;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 场景2 组装计数
/// </summary>
public class BeCount : MonoBehaviour
{
    public GameObject game_01, game_02, game_03;
    public Button btn_shangse, btn_cx;

    /// <summary>
    /// Parts still waiting to change colour in this round. OnemoreOnClick fills it and Check
    /// shrinks it, so an empty list means the round is over.
    /// </summary>
    public System.Collections.Generic.List<BeOnTrageer> boxs;//预制信息同组件挂载列表
    public BeOnTrageer curTargeer;
    public GameObject shuijing;

    public BeStartManager beStartManager;

    // Start is called before the first frame update
    void Start()
    {
        btn_cx.onClick.AddListener(OnemoreOnClick);
        btn_shangse.onClick.AddListener(ShangseOnClick);
    }



    /// <summary>
    /// 检测是否已经结束当前节点的组装
    /// </summary>
    public void Check()
    {
        // Walks backwards so that RemoveAt does not shift the indices still to be visited. A
        // forward loop would skip the element that follows each removal.
        for (int i = boxs.Count - 1; i >= 0; i--)
        {
            if (boxs[i].isColorChaned)
            {
                boxs.RemoveAt(i);
            }
        }
        // An empty list triggers completion, including when nothing was added to it.
        if (boxs.Count == 0)
        {
            Complete();
            Debug.LogError("完成了....");
            // Sends playAniClip with argument 2 to the object named uiInterface.
            // DontRequireReceiver stops a missing handler from raising an error.
            GameObject.Find("uiInterface").SendMessage("playAniClip", 2, SendMessageOptions.DontRequireReceiver);
            curTargeer = null;
        }
    }




    public void ShangseOnClick()
    {
        if (BeStartManager.inArMode)
        {
            // Lets LookAt find the yaw that faces the AR camera and flattens the result to Y only.
            // It then puts the old yaw back so that DOLocalRotate tweens from there to the camera
            // yaw over 0.6 s instead of snapping.
            float oldYaw = shuijing.transform.localRotation.eulerAngles.y;
            shuijing.transform.LookAt(beStartManager.arCamera.transform.position);
            shuijing.transform.localRotation = Quaternion.Euler(0f, shuijing.transform.localRotation.eulerAngles.y, 0f);
            float cameraYaw = shuijing.transform.localRotation.eulerAngles.y;
            shuijing.transform.localRotation = Quaternion.Euler(0f, oldYaw, 0f);
            shuijing.transform.DOLocalRotate(new Vector3(0f, cameraYaw, 0f), 0.6f);
        }
        shuijing.transform.DOScale(new Vector3(0.03f, 0.03f, 0.03f), 0.5f);
        shuijing.GetComponent<BeGesture>().enabled = false;
        game_01.SetActive(false);
        game_02.SetActive(true);
    }

    /// <summary>
    /// 开始组合
    /// </summary>
    public void OnemoreOnClick()
    {
        boxs.Clear();
        // Rebuilds the list from every direct child. Each child must carry BeOnTrageer, because
        // the flag is set on the result straight away.
        for (int i = 0; i < transform.childCount; i++)
        {
            BeOnTrageer be = transform.GetChild(i).GetComponent<BeOnTrageer>();
            be.isColorChaned = false;
            boxs.Add(be);
        }

        foreach (BeOnTrageer b in boxs)
        {
            // material[1] is the starting look. A part gets its BoxCollider re-enabled if it has
            // one; otherwise it must have a SphereCollider.
            b.transform.GetComponent<MeshRenderer>().material = b.material[1];
            if (b.GetComponent<BoxCollider>() != null)
            {
                b.GetComponent<BoxCollider>().enabled = true;
            }
            else
            {
                b.GetComponent<SphereCollider>().enabled = true;
            }
        }
        shuijing.GetComponent<BeGesture>().enabled = true;
        shuijing.transform.DOScale(new Vector3(0.03f, 0.03f, 0.03f), 0.5f);
        game_02.SetActive(false);
        game_01.SetActive(true);
        game_03.SetActive(false);
        // Returns the model to yaw 160 over 1 s, matching the pose that Complete uses.
        shuijing.transform.DOLocalRotate(new Vector3(0, 160, 0), 1f);
    }


    /// <summary>
    /// 组装 结束
    /// </summary>
    public void Complete()
    {
        game_02.SetActive(false);
        game_03.SetActive(true);
        shuijing.GetComponent<BeGesture>().enabled = true;
        shuijing.transform.DOLocalRotate(new Vector3(0, 160, 0), 1f);
    }
    /// <summary>
    /// 恢复正常上下左右旋转记录
    /// </summary>
    public void StopRotateX(bool isRotate)
    {
        // Passing false freezes shuijing's LeanTouchRotateX rotation, and passing true restores
        // it.
        shuijing.GetComponent<LeanTouchRotateX>().enabled = isRotate;

    }

    public void resetListM()
    {

        // Resets only the materials of the parts still listed. Colour flags and colliders are left
        // as they are, unlike in OnemoreOnClick.
        foreach (BeOnTrageer b in boxs)
        {
            b.gameObject.GetComponent<MeshRenderer>().material = b.material[1];
        }
    }
}
