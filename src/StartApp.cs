/*
 * Base component with an empty virtual OnStart for subclasses to override.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartApp : MonoBehaviour
{

    public virtual void OnStart()
    { }
}
