using UnityEngine;

public class SiTargetGrid : MonoBehaviour {

    /// <summary>
    /// Set once an oxygen atom is let go into this slot; cleared by ODown.
    /// </summary>
    public bool isOccupy;
}
