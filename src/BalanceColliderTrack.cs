/*
 * Any collider entering this trigger sends the configured flag to Character's triggerIn handler.
 */
using UnityEngine;

public class BalanceColliderTrack : MonoBehaviour
{
    public bool _isTrueChose;

    void OnTriggerEnter(Collider other)
    {
            GameObject.Find("Character").SendMessage("triggerIn", _isTrueChose);
    }
}
