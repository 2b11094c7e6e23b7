/*
 * Forwards a plane hit-test to the content positioning behaviour, but drops the tap while the
 * zz_ForceWaitTime scene is loaded.
 */
using UnityEngine;
using Vuforia;

public class GroundPlaneClickWhenWaitTime : MonoBehaviour
{
    public ContentPositioningBehaviour cpb;

    public void PositionContentAtPlaneAnchor(HitTestResult hitTestResult)
    {
        if (UnityEngine.SceneManagement.SceneManager.GetSceneByName("zz_ForceWaitTime").isLoaded)
        {
            return;
        }
        cpb.PositionContentAtPlaneAnchor(hitTestResult);
    }
}
