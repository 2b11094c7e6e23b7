// Stand-in for the Mesh Exploder asset's MeshExploder (plugin stand-in): the explosion is a
// rendering effect, so Explode does nothing.
using UnityEngine;

public class MeshExploder : MonoBehaviour
{
    public void Explode()
    {
    }
}
