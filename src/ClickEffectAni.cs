using UnityEngine;

/// <summary>
/// Plays the ClickEffect2 clip at double speed; an Animation component with that clip is required.
/// </summary>
public class ClickEffectAni : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        GetComponent<Animation>()["ClickEffect2"].speed = 2;
    }
}
