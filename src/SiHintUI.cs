/*
 * Animates a UI hint between two world points in a loop. MoveTo converts statrPos and endPos to
 * screen points once, places the RectTransform at the start and begins a linear 1.5-second tween
 * that restarts without end. OffMove pauses that tween and hides the object.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public partial class SiHintUI : MonoBehaviour
{

    public float speed = 120f;
    public Transform statrPos;
    public Transform endPos;
    RectTransform rectTrans;
    public Camera mCamera;
    public bool isStart = false;
    Tweener move;
    Vector3 startPosToScreen, endPosToScreen;
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
            Debug.LogError("transform.position" + transform.position);
            Debug.LogError("endPosToScreen" + endPosToScreen + mCamera.transform.position);
        }
    }
    public void MoveTo()
    {
        gameObject.SetActive(true);
        rectTrans = GetComponent<RectTransform>();
        mCamera = Camera.main;
        isStart = true;
        startPosToScreen = Camera.main.WorldToScreenPoint(statrPos.position);
        endPosToScreen = Camera.main.WorldToScreenPoint(endPos.position);
        rectTrans.position = startPosToScreen;
        // Killing the previous tween keeps repeated MoveTo calls from stacking several moves on
        // the same rect.
        if (move != null) move.Kill();
        move = rectTrans.DOMove(endPosToScreen, 1.5f);
        move.SetEase(Ease.Linear);
        move.SetLoops(-1, LoopType.Restart);
        move.OnComplete(() =>
        {
            move.Pause();
            gameObject.SetActive(false);
        });
    }
    void aww()
    {
        move.Pause();
        gameObject.SetActive(false);
    }
    public void OffMove()
    {
        // Requires an earlier MoveTo, because move is assigned only there.
        move.Pause();
        gameObject.SetActive(false);
    }
}
