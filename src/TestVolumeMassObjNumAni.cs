/*
 * Counts a TextMesh label from startValue to endValue linearly after a delay, inserting each value
 * into the nameWithoutMass format string; stopAll cancels both the pending delay and the running
 * tween.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class TestVolumeMassObjNumAni : MonoBehaviour
{
    public float startValue;
    public float endValue;
    public TextMesh text;
    public string nameWithoutMass;
    private Tweener tweener;
    private void Start()
    {
        text.text = string.Format(nameWithoutMass, startValue);
    }    
    public void anistart(float anidur,float delaytime)
    {
        text.text= string.Format(nameWithoutMass, startValue);
        this.StartCoroutine(ani(anidur,delaytime));
    }
    IEnumerator ani(float anidur, float delaytime)
    {
        yield return new WaitForSeconds(delaytime);
        tweener = DOTween.To((newValue) =>
        {
            // Rounds to one decimal, so 2.345 shows as "2.3".
            string str = newValue.ToString("0.0");
            text.text = string.Format(nameWithoutMass,str);
        }, startValue, endValue, anidur)
        .SetEase(Ease.Linear);
    }
    public void stopAll()
    {
        this.StopAllCoroutines();
        // tweener stays null until a delay has finished.
        if (tweener!=null)
        {
            tweener.Kill();
        }
    }
}
