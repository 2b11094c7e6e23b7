/*
 * Tracks whether a collider whose GameObject name equals the configured target's name is inside
 * this object's trigger, exposing the result as a public flag that other scripts read and reset.
 * Matching is by name only, so any object with that name counts.
 */
using UnityEngine;
using DRASALOR.Core;

namespace DRASALOR.App.Character
{
    public class CollidersABC : MonoBehaviour
    {
        [Foldout("目标物体", true)]
        public GameObject _targetObj;

        public bool isTrigger;

        private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.name == _targetObj.name)
            {
                isTrigger = true;
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (other.gameObject.name == _targetObj.name)
            {
                isTrigger = false;
            }
        }

        private void OnTriggerStay(Collider other)
        {
            if (other.gameObject.name == _targetObj.name)
            {
                isTrigger = true;
            }
        }
    }
}
