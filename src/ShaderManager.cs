/*
 * Holds four material references for the Inspector. No code in this class reads them.
 */
using UnityEngine;

public class ShaderManager : MonoBehaviour
{
   

    public Material shadow;
    public Material depthMaskM;
    public Material sAtom;
    public Material oAtom;
}
