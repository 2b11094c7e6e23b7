/*
 * Wires two buttons to fire a pooled bullet from trans's position, parented under Game_Main.
 * Btn_zuo passes isPlay true and Btn_you passes false, which picks the tween path in GetBullet.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ShuiDui
{
    public class Cheshi : MonoBehaviour
    {
        public Button Btn_zuo;
        public Button Btn_you;
        public Transform trans;
        public GameObject Game_Main;

        private void Start()
        {
            Btn_zuo.onClick.AddListener(BtnOnClick);
            Btn_you.onClick.AddListener(BtnOnClick1);
        }
        private void Update()
        {
            
        }
        public void BtnOnClick()
        {
            BulletPool.Instance.GetBullet(trans.position, true, this.Game_Main);
        }
        public void BtnOnClick1()
        {
            BulletPool.Instance.GetBullet(trans.position, false, this.Game_Main);
        }
    }
}
