/*
 * Moves this object from a start transform towards the jumpTo target, either as a DOTween
 * local-move tween or as a hand-computed arc in Jump.
 */
using UnityEngine;
using DG.Tweening;

public partial class ThrowObj : MonoBehaviour {

    public Transform jumpTo;
    private float jumpTimer = 0;
    public float moveSpeed = 2;
    public float moveSpeedFixed = 2;
    public float jumpTime= 1.5f;

    private bool jumpInit = false;
    private Vector3 posStart, posEnd;

    public void Throw(Transform jumpFrom)
    {
        transform.position = jumpFrom.position;
        // The tween works in local space, so it targets jumpTo.localPosition rather than its world
        // position.
        transform.DOLocalMove(jumpTo.localPosition, jumpTime);
    }

    void Jump () {
        posEnd = jumpTo.position;
        // Elapsed time is scaled by moveSpeed / moveSpeedFixed; at the defaults (2 / 2) it runs at
        // real time.
        jumpTimer += Time.deltaTime* (moveSpeed / moveSpeedFixed);
        float j = jumpTimer / jumpTime;
        // Height above the straight line is t(1 - t/jumpTime): zero at both ends and highest at
        // mid-jump. With jumpTime 1.5 it peaks at 0.375 when t is 0.75.
        float g = jumpTimer - jumpTimer*j;
        Vector3 x = Vector3.Lerp(posStart, posEnd, j);
        transform.position = x+(g*Vector3.up);
        if (jumpTimer >= jumpTime)
        {
            jumpTimer = 0;
            jumpInit = false;
        }

    }
}
