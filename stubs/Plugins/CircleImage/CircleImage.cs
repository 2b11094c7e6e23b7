// Stand-in for the round-mask UI component CircleImage (plugin stand-in): an Image whose circular
// mesh is a rendering detail, so it adds nothing to Image.
using UnityEngine.UI;

public class CircleImage : Image
{
}
