using UnityEngine;

public class caculateOpenTime : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Seconds from the end of the bundle load to this component's Start.
        float t = Time.time - ARLibOpenResource.openTime;

        Debug.Log(string.Format("打开场景耗时: {0} s", t));
    }
}
