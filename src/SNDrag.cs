/*
 * Drags a spoon piece across the screen at its own depth from the camera and squares its rotation
 * when the drag starts. On drop, it returns and hides only while IsPlay is set and it is
 * unfinished. SNOnTrageer clears IsPlay and sets isFinish when the piece enters the target.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public partial class SNDrag : MonoBehaviour
{
    public bool IsDrag;
    public bool isFinish = false;
    public bool IsPlay;
    public SN.PlaneType Index;
    public Transform bujian;
    public Button Image;
    /// <summary>
    /// Slots for Index values 1 to 4, indexed by value minus one.
    /// </summary>
    private Vector3[] Beyuanzhi = new Vector3[4];
    protected Vector3 CalMousePos()
    {
        Transform camTransform = Camera.main.transform;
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
            Beyuanzhi[(int)Index-1] = transform.position;
            gameObject.SetActive(true);
            transform.position = CalMousePos();
            // A 0.01 s tween, so the piece turns upright almost at once.
            transform.DORotate(new Vector3(0, 0, 0), 0.01f);
            IsPlay = true;
        }
        // Called even when the piece is finished.
        ZENNOTIA.SNModelManager.Instance.RtationFalse(false);

    }
    public void EndDrag(int index)
    {
        // A piece already taken by the target has IsPlay cleared, so dropping it leaves it in
        // place instead of sending it back.
        if (IsPlay)
        {
            if (!isFinish)
            {
                IsDrag = false;


                
                transform.position = Beyuanzhi[index - 1];
                gameObject.SetActive(false);
            }
        }
    }
}
