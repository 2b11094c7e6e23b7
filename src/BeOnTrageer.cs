/*
 * Marks one drop target. Onjiance flags it as hit, registers it as the parent BeCount's current
 * target and shows material[0]. OnNOjiance clears only the hit flag.
 */
using UnityEngine;

public class BeOnTrageer : MonoBehaviour
{
    public Material[] material;//设置颜色

    public bool isTrigger;
    public bool isColorChaned;

    public BeCount modelCount;
    void Start()
    {
        // The parent must carry a BeCount, or Onjiance fails when it sets curTargeer.
        modelCount = transform.parent.GetComponent<BeCount>();
    }

    public void Onjiance()
    {
        isTrigger = true;
        modelCount.curTargeer = this;
        gameObject.GetComponent<MeshRenderer>().material = material[0];

    }

    public void OnNOjiance()
    {
        isTrigger = false;
    }
}
