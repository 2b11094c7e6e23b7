/*
 * Each frame copies tran's world position onto this object, leaving rotation and scale alone;
 * without tran the object stays put.
 */
using UnityEngine;
namespace DRASALOR.Core
{
    /// <summary>
    /// 物体位置跟随，常用于增加虚线引线跟随额外造型
    /// </summary>
    public class PosFollow : MonoBehaviour
    {
        public Transform tran;

        void Update()
        {
            if (tran)
            {
                transform.position = tran.position;
            }
        }
    }
}
