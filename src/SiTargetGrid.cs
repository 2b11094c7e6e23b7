using UnityEngine;

public class SiTargetGrid : MonoBehaviour {

    /// <summary>
    /// Set only after an oxygen atom has finished moving in; cleared by ODown.
    /// </summary>
    public bool isOccupy;
}
