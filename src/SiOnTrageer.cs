/*
 * Marks a target as being under the dragged piece. Onjiance registers it as the SiCount's current
 * target and applies material[0]; OnNOjiance only clears isTrigger.
 */
using UnityEngine;

public class SiOnTrageer : MonoBehaviour
{
    public Material[] material;

    public bool isTrigger;
    public bool isColorChaned;

   public SiCount modelCount;
    // Use this for initialization
    void Start()
    {
        // Expects a SiCount on the parent object.
        modelCount = transform.parent.GetComponent<SiCount>();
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
