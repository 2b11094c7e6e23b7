// Stand-in for the community camera script MouseOrbitImproved (plugin stand-in): src only holds a
// reference to it, so it has no members.
using UnityEngine;

public class MouseOrbitImproved : MonoBehaviour
{
}
