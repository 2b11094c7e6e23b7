/*
 * Animates the filling pot with DOTween. FloodWater activates it, slides it along local X to
 * startPos, tilts it to vectorFloodWater, then turns on the water effect and sets isFlooding.
 * StopWater clears the flag and hides the water at once, rotates back, slides to endPos and
 * deactivates the object. Because isFlooding turns true only when the in-animation completes, a
 * reader during that animation still sees false.
 */
using DG.Tweening;
using UnityEngine;


public partial class FloodPot : MonoBehaviour
{
    [Header("注入的水特效：")]
    [SerializeField]
    private GameObject inWater;
    [Header("停止注水后，注水壶的位置：")]
    [SerializeField]
    private float endPos;
    [Header("开始注水时，注水壶的位置：")]
    [SerializeField]
    private float startPos;
    [Header("注水壶进入时的位移速度：")]
    [SerializeField]
    private float moveInSpeed;
    [Header("注水壶离开时的位移速度：")]
    [SerializeField]
    private float moveOutSpeed;
    [Header("注水壶的旋转速度：")]
    [SerializeField]
    private float rotateSpeed;
    [SerializeField]
    private Vector3 vectorFloodWater, vectorStopFloodWater;

    public bool isFlooding = false;
    private void Awake()
    {
        // The first child replaces whatever was assigned in the Inspector, so the object needs at
        // least one child.
        inWater = transform.GetChild(0).gameObject;
    }

    private void Start()
    {
        if (inWater != null)
        {
            inWater.SetActive(false);
        }
    }

    /// <summary>
    /// 开始注水
    /// </summary>
    public void FloodWater()
    {
        gameObject.SetActive(true);
        // The speed fields are passed as DOTween durations in seconds. Each step starts in the
        // previous tween's OnComplete, so the tilt waits for the slide to finish.
        transform.DOLocalMoveX(startPos, moveInSpeed).OnComplete(() =>
        {
            transform.DOLocalRotate(vectorFloodWater, rotateSpeed).OnComplete(() =>
            {
                inWater.SetActive(true);
                isFlooding = true;
            });
        });
    }

    /// <summary>
    /// 停止注水
    /// </summary>
    public void StopWater()
    {
        // Cleared before the animations, so the flag reads false while the pot is still rotating
        // and sliding out.
        isFlooding = false;
        if (inWater != null)
        {
            inWater.SetActive(false);
        }

        // Reverses the order of FloodWater: rotate first, then slide, then deactivate.
        transform.DOLocalRotate(vectorStopFloodWater, rotateSpeed).OnComplete(() =>
        {
            transform.DOLocalMoveX(endPos, moveOutSpeed).OnComplete(() =>
            {
                gameObject.SetActive(false);
            });
        });
    }
}
