/*
 * Turns touches into rotation and scaling of this object every frame, and does nothing while a
 * scene named zz_ForceWaitTime is loaded. One finger spins the object about the world vertical
 * axis from its horizontal drag. Two fingers compare their current spread with the spread stored
 * in the two touch fields on the previous frame, and the change is added to every scale axis.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScaleRotate : MonoBehaviour
{
    private Touch oldTouch1;    //上次触摸点1(手指1)  
    private Touch oldTouch2;    //上次触摸点2(手指2)
    private bool found;
	// Use this for initialization
	void Start ()
	{
	    found = false;
	    Vector3 tempScale = transform.localScale;
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.touchCount > 0 && !SceneManager.GetSceneByName("zz_ForceWaitTime").isLoaded)//屏幕上是否有触摸   
        {
            //单指旋转
            if (1 == Input.touchCount)
                {
                    Touch touch0 = Input.GetTouch(0);
                    Vector2 deltaPos = touch0.deltaPosition;
                    // A 20-pixel drag to the right gives Vector3.down times 2, which is a 2-degree
                    // turn about the world down axis; a drag to the left turns the other way.
                    transform.Rotate(Vector3.down * deltaPos.x / 10, Space.World);
                    return;
                }

            
            Touch newTouch1 = Input.GetTouch(0);
            Touch newTouch2 = Input.GetTouch(1);

            //第2点刚开始接触屏幕, 只记录，不做处理  
            if (newTouch2.phase == TouchPhase.Began)
            {
                oldTouch2 = newTouch2;
                oldTouch1 = newTouch1;
                return;
            }
            //计算老的两点距离和新的两点间距离，变大要放大模型，变小要缩放模型  
            float oldDistance = Vector2.Distance(oldTouch1.position, oldTouch2.position);
            float newDistance = Vector2.Distance(newTouch1.position, newTouch2.position);
            //两个距离之差，为正表示放大手势， 为负表示缩小手势  
            float offset = (newDistance - oldDistance)/100;
            //放大因子， 一个像素按 0.01倍来算(100可调整)  
            var scale = transform.localScale;
            var newScale = new Vector3(scale.x + offset, scale.y + offset, scale.z + offset);
            // The change is kept only if all three axes stay between 0.5 and 2. For example, a
            // scale of 1.9 pinched out by 30 pixels gives 1.9 + 0.3 = 2.2, so that frame is
            // dropped; the stored touches below still update either way.
            if (newScale.x >= 0.5f && newScale.y >= 0.5f && newScale.z >= 0.5f && newScale.x <= 2f && newScale.y <= 2f && newScale.z <= 2f)
            {
                transform.localScale = newScale;
            }
            //将当前手指位置设为旧手指位置  
            oldTouch1 = newTouch1;
            oldTouch2 = newTouch2;
        }
        
	}
}
