using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class Bezier : MonoBehaviour
{
    // 控制点
    public Transform[] controlPoints;
    private int _segmentNum = 50;
    // 要操作的 LineRenderer 组件
    public LineRenderer lineRenderer;
    public GameObject text;
    TextMesh jiajiao;

    int layerOrder;
    bool update = false;
    int packedAngle = 0;
    void Start()
    {

        if (!lineRenderer)
        {
            lineRenderer = GetComponent<LineRenderer>();
        }
        lineRenderer.sortingLayerID = layerOrder;
        jiajiao = text.GetComponent<TextMesh>();

    }


    void Update()
    {
        if (jiajiao != null)
        {
            // packedAngle packs degrees and minutes as degrees*100+minutes, so 2326 shows as 23°26';
            // minutes stay below 60 only because the tween ends on that value, and intermediate
            // values can show up to 99.
            int left = packedAngle / 100;
            int right = packedAngle % 100;
            jiajiao.text = "" + left + "°" + right + "'";
        }
        
        if (update)
        {
            // After the animated draw finishes, the curve is rebuilt every frame so it follows
            // control points that move.
            for (int j = 1; j <= _segmentNum; j++)
            {
                float t = (float)j / _segmentNum;
                //将控制点位置给1/2/3
                int j1 = 0;
                // Uses only the first three control points; the array needs at least three.
                Vector3 pixel = CalculateCubicBezierPoint(t, controlPoints[j1].position, controlPoints[j1 + 1].position, controlPoints[j1 + 2].position);
                //将贝塞尔曲线上的点赋值给LineRender
                lineRenderer.positionCount = j;
                lineRenderer.SetPosition(j - 1, pixel);
            }
        }
        
    }

    IEnumerator DrawCurve()
    {
        for (int i = 1; i <= _segmentNum; i++)
        {
            float t = (float)i / _segmentNum;
            //将控制点位置给1/2/3
            int i1 = 0;
            Vector3 pixel = CalculateCubicBezierPoint(t, controlPoints[i1].position, controlPoints[i1 + 1].position, controlPoints[i1 + 2].position);
            lineRenderer.positionCount = i;
            lineRenderer.SetPosition(i - 1, pixel);
            // Adds one point about every 5 ms, but never more than one per frame, so the 50
            // segments take at least 50 frames.
            yield return new WaitForSeconds(0.005f);
        }
        update = true;
        yield break;
    }

    public void drawAngle()
    {
        lineRenderer.enabled = true;
        // Tweens packedAngle from its current value to 2326 over 1.5 seconds; call reset first so it
        // counts up from zero.
        DOTween.To(() => packedAngle,x=> packedAngle =x, 2326, 1.5f); 
        text.SetActive(true);
        StartCoroutine(DrawCurve());
    }

    /// <summary>
    /// 重置文本内容和隐藏TexMesh对象
    /// </summary>
    public void reset()
    {
        // Stops per-frame redraw; a DrawCurve coroutine still running will set update back to
        // true.
        update = false;
        lineRenderer.enabled = false;
        text.SetActive(false);
        packedAngle = 0;
    }
    /// <summary>
    /// 计算二阶贝赛尔曲线上的点
    /// </summary>
    /// <param name="t">0-1</param>
    /// <param name="p0">控制点</param>
    /// <param name="p1">控制点</param>
    /// <param name="p2">控制点</param>
    /// <returns>点坐标</returns>
    Vector3 CalculateCubicBezierPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2)
    {
        float u = 1 - t;
        float tt = t * t;
        // 计算二次贝塞尔曲线公式
        Vector3 p = u * u *  p0 // 第一个控制点的影响
                    + 2 * u * t * p1 // 第二个控制点的影响
                    + tt * p2; // 目标点的影响

        return p;
    }
}
