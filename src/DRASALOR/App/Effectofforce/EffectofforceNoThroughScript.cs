using UnityEngine;

/// <summary>
/// 不贯通炸弹
/// </summary>
namespace DRASALOR.App.Effectofforce
{
    public class EffectofforceNoThroughScript : MonoBehaviour
    {
        // Start is called before the first frame update
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
        /// <summary>
        /// Velocity is overwritten every physics step, so collisions and gravity never slow the
        /// object; it needs a Rigidbody or GetComponent returns null.
        /// </summary>
        void FixedUpdate()
        {
            //汤圆本身速度
            GetComponent<Rigidbody>().velocity = transform.forward * 100000;
        }
    }
}
