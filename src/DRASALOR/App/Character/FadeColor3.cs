using UnityEngine;
namespace DRASALOR.App.Character
{
    /// <summary>
    /// Tints a MeshRenderer material from its start colour toward (r, g, b) once reStart is called.
    /// </summary>
    public class FadeColor3 : MonoBehaviour
    {
        private float t = 0f;
        public float ChangeTimeLength = 1.5f;
        /// <summary>
        /// r, g and b are 0 to 255 values; they are divided by 255 into Unity's 0 to 1 range.
        /// </summary>
        public float r;
        public float g;
        public float b;
        public MeshRenderer water;
        private Color orgColor;
        private bool bChange = false;
        // Start is called before the first frame update
        void Start()
        {
            // Reading material makes a per-renderer copy, so the start colour and later tints
            // affect only this renderer.
            orgColor = water.material.color;
        }
        public void reStart()
        {
            t = 0f;
            bChange = true;
        }
        public void resetColor()
        {
            // Only restores when a tint was started, so calling it twice or before reStart does
            // nothing.
            if (bChange)
            {
                bChange = false;
                water.material.color = orgColor;
            }
        }
        // Update is called once per frame
        void Update()
        {

            if (!bChange)
                return;
            // t is divided by ChangeTimeLength before Lerp, which clamps at 1; the colour reaches
            // the target at ChangeTimeLength seconds and holds.
            t += Time.deltaTime;
            if (t - Time.deltaTime < ChangeTimeLength)
            {


                // Target alpha is fixed at 100/255, about 0.39, whatever the start alpha was.
                Color newColor = new Color(r / 255, g / 255, b / 255, 100f / 255.0f);

                water.material.color = Color.Lerp(orgColor, newColor, t / ChangeTimeLength);

            }


        }
    }
}
