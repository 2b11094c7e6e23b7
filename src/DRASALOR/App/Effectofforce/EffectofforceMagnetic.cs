/*
 * On each physics step, pulls rigidbodies named tieqiu on the chosen layers toward a sphere centre
 * offset by m_Position. The radius is scaled by the x scale of the object named Character when one
 * exists, and the same sphere is drawn in red when the object is selected.
 */
using UnityEngine;
/// <summary>
/// 磁铁 吸引 
/// </summary>
namespace DRASALOR.App.Effectofforce
{
    public partial class EffectofforceMagnetic : MonoBehaviour
    {
        public LayerMask m_MagneticLayers;

        public float m_Radius;
        public float m_Force;

        void FixedUpdate()
        {
            Rigidbody magneticItem;
            float worldScale = 1;
            GameObject character = GameObject.Find("Character");
            if (character)
            {
               worldScale = character.transform.localScale.x;
            }
            // A Character scale of 2 with m_Radius 0.5 gives a search and falloff radius of 1;
            // without Character the scale stays 1.
            Collider[] colliders = Physics.OverlapSphere(transform.position + m_Position, m_Radius * worldScale, m_MagneticLayers);//物理检测 获取磁铁 可吸引对象
            foreach (Collider  hit in colliders)
            {
                magneticItem = (Rigidbody)hit.gameObject.GetComponent(typeof(Rigidbody));
                // A negative explosion force pulls instead of pushing, and it fades with distance
                // out to the scaled radius.
                if (magneticItem != null && hit.gameObject.name == "tieqiu")
                {
                    //吸引力 吸引点 吸引半径
                    magneticItem.AddExplosionForce(m_Force * -1.0f, transform.position + m_Position, m_Radius* worldScale);
                }
            }
        }

        private void OnDrawGizmosSelected()
        {
            float worldScale = 1;
            GameObject character = GameObject.Find("Character");
            if (character)
            {
                worldScale = character.transform.localScale.x;
            }
            Gizmos.color = Color.red;
                                            //球心          半径
            Gizmos.DrawWireSphere(transform.position + m_Position, m_Radius * worldScale);
        }
    }
}
