/*
 * Destroys its whole GameObject as soon as FadeCompleted is invoked.
 */
using UnityEngine;

namespace DRASALOR.Core
{
    public class DestroyOnFadeCompletion : MonoBehaviour
    {
        void FadeCompleted()
        {
            Destroy(gameObject);
        }
    }
}
