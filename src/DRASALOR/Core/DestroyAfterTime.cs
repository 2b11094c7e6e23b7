/*
 * Destroys its GameObject once waitTime seconds of scaled game time have passed after Start.
 */
using System.Collections;
using UnityEngine;

namespace DRASALOR.Core
{
    public class DestroyAfterTime : MonoBehaviour
    {
        public float waitTime;

        IEnumerator Start()
        {
            yield return new WaitForSeconds(waitTime);
            Destroy(gameObject);
        }
    }
}
