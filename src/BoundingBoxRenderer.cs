/*
 * Draws the twelve edges of a unit cube, centred on this object's origin, as white immediate-mode
 * lines after scene rendering, so the box follows the object's position, rotation and scale. The
 * line material is copied once from a throwaway cube primitive and reused on later frames.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class BoundingBoxRenderer : MonoBehaviour
{
    Material mLineMaterial;
 
    void OnRenderObject()
    {
        GL.PushMatrix();

        // Multiplying by localToWorldMatrix places the ±0.5 vertices below on the object's scaled
        // transform; the Push/Pop pair keeps this matrix from affecting other GL drawing.
        GL.MultMatrix(transform.localToWorldMatrix);

        // Only the first call builds the material; the temporary cube exists just to borrow its
        // renderer's material and is destroyed right after.
        if (mLineMaterial == null)
        {
            GameObject tempCube = GameObject.CreatePrimitive(PrimitiveType.Cube);
            MeshRenderer renderer = tempCube.GetComponent<MeshRenderer>();
            mLineMaterial = new Material(renderer.material);
            mLineMaterial.color = Color.white;
            Destroy(tempCube);
        }
         mLineMaterial.SetPass(0);
        mLineMaterial.color = Color.white;
        // GL.LINES takes vertices in pairs, each pair one edge: four bottom edges at y = -0.5,
        // four top edges at y = 0.5, then four verticals.
        GL.Begin(GL.LINES);

        GL.Vertex3(-0.5f, -0.5f, -0.5f);
        GL.Vertex3(0.5f, -0.5f, -0.5f);

        GL.Vertex3(0.5f, -0.5f, -0.5f);
        GL.Vertex3(0.5f, -0.5f, 0.5f);

        GL.Vertex3(0.5f, -0.5f, 0.5f);
        GL.Vertex3(-0.5f, -0.5f, 0.5f);

        GL.Vertex3(-0.5f, -0.5f, 0.5f);
        GL.Vertex3(-0.5f, -0.5f, -0.5f);
        //top
        GL.Vertex3(-0.5f, 0.5f, -0.5f);
        GL.Vertex3(0.5f, 0.5f, -0.5f);

        GL.Vertex3(0.5f, 0.5f, -0.5f);
        GL.Vertex3(0.5f, 0.5f, 0.5f);

        GL.Vertex3(0.5f, 0.5f, 0.5f);
        GL.Vertex3(-0.5f, 0.5f, 0.5f);

        GL.Vertex3(-0.5f, 0.5f, 0.5f);
        GL.Vertex3(-0.5f, 0.5f, -0.5f);
        //bot to top
        GL.Vertex3(-0.5f, -0.5f, -0.5f);
        GL.Vertex3(-0.5f, 0.5f, -0.5f);

        GL.Vertex3(0.5f, -0.5f, -0.5f);
        GL.Vertex3(0.5f, 0.5f, -0.5f);

        GL.Vertex3(0.5f, -0.5f, 0.5f);
        GL.Vertex3(0.5f, 0.5f, 0.5f);

        GL.Vertex3(-0.5f, -0.5f, 0.5f);
        GL.Vertex3(-0.5f, 0.5f, 0.5f);

        GL.End();
        GL.PopMatrix();
    }
}
