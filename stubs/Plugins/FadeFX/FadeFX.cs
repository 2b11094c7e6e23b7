// Stand-in for the camera fade image effect FadeFX (plugin stand-in): holds the overlay's opacity,
// colour and shader; nothing is rendered.
using UnityEngine;

public class FadeFX : MonoBehaviour
{
    public float opacity;
    public Color color = Color.black;
    public Shader CurShader;
}
