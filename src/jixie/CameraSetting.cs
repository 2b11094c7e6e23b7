using UnityEngine;

namespace jixie
{
    // Marks the AR camera that StartManager.checkAREnable was given (no settings of its own in src)
    public class CameraSetting : MonoBehaviour
    {
    }
}
