/*
 * Spins the object about its local Y axis each frame at rotSpeed degrees per second, in the
 * opposite direction when RotateDirectionDiff is set; 60 gives one full turn every 6 seconds.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class baolongshiqiRotate : MonoBehaviour {

    public float rotSpeed = 60f;

    [Header("是否是相反的自转方向，默认是顺时针转动")]
    public bool RotateDirectionDiff = false;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if (RotateDirectionDiff)
        {
            transform.Rotate(Vector3.down, rotSpeed * Time.deltaTime);
        }
        else
        {
            transform.Rotate(Vector3.up, rotSpeed * Time.deltaTime);
        }
        
    }
}
