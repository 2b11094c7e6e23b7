/*
 * Forwards every object entering this trigger, by SendMessage, to trackedApple on the scene object
 * named sceneManager.
 */
using UnityEngine;

public class xiaohuaColliderTrack : MonoBehaviour
{
    void Start()
    {
        
    }
    void OnTriggerEnter(Collider collider) {
       
         var ColliderObj = collider.gameObject;
         GameObject.Find("sceneManager").SendMessage("trackedApple", ColliderObj, SendMessageOptions.DontRequireReceiver);
       



}
}
