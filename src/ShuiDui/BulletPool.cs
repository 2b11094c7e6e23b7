/*
 * Keeps a list of inactive bullet objects under parentTrn and hands them out with a short two-step
 * local move tween. Start fills the list with number copies of the bullet prefab. GetBullet takes
 * the first free bullet, or creates one when the list is empty, and RecycleObj deactivates a
 * bullet and puts it back. The latest tween is kept in curT so Bullet can stop it on a collision.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace ShuiDui
{
    public class BulletPool : MonoBehaviour
    {
        public static BulletPool Instance;
        public Transform parentTrn;
        public GameObject bullet;

        /// <summary>
        /// Holds only the latest tween started by GetBullet, replaced again by the second leg set
        /// in OnComplete.
        /// </summary>
        DG.Tweening.Tweener curT;
        public List<GameObject> bulletList;

        public int number;

        private void InitData()
        {
            bulletList = new List<GameObject>();
            for (int i = 0; i < number; i++)
            {
                CreateBullet();
            }
        }

        /// <summary>
        /// Each new bullet goes straight into the free list; GetBullet removes it again when
        /// handing it out.
        /// </summary>
        private GameObject CreateBullet()
        {
            GameObject go = Instantiate(bullet);
            go.name = "Bullet";
            go.transform.SetParent(parentTrn);
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            bulletList.Add(go);
            return go;
        }
        public void Awake()
        {
            if(BulletPool.Instance == null){
                BulletPool.Instance=this;
            }
            
        }
        private void Start()
        {
            InitData();
        }
        public GameObject GetBullet(Vector3 tras,bool isPlay,GameObject game_Prent)
        {
            GameObject go=null;


            if (bulletList.Count > 0)
            {
             // Bullets are taken from the front and recycled to the back, so the one that has been
             // idle longest is reused first.
             go= bulletList[0];
            }
            else
            {
               go= CreateBullet();
            }
            go.SetActive(true);
            bulletList.Remove(go);
            // The parent is set before the tween because DOLocalMove targets are in game_Prent's
            // local space; the world position tras is applied after reparenting so it is kept.
            go.transform.SetParent(game_Prent.transform);
            go.transform.position = tras;
            // Both paths move to a first point in 0.3 s and then to a second point in another 0.3
            // s; true uses z -0.8 and false uses z -1, and their first x values also differ
            // slightly.
            if(isPlay){
                this.curT=go.transform.DOLocalMove(new Vector3(-0.38f,0.16f,-0.8f),0.3f,false).OnComplete(()=>{        //右
                    curT=go.transform.DOLocalMove(new Vector3(-0.29f,0.12f,-0.8f), 0.3f, false);
                });
            }else{
                this.curT=go.transform.DOLocalMove(new Vector3(-0.36f,0.16f,-1f),0.3f,false).OnComplete(()=>{                                       //左
                    curT=go.transform.DOLocalMove(new Vector3(-0.29f,0.12f,-1f), 0.3f, false);
                });
            }
            go.transform.localScale=new Vector3(2f,2f,2f);
            return go;
        }
        /// <summary>
        /// 回收子弹
        /// </summary>
        /// <param name="go"></param>
        public void RecycleObj(GameObject go)
        {
            // The bullet is moved back under parentTrn so it no longer follows game_Prent while it
            // is idle.
            go.SetActive(false);
            go.transform.SetParent(parentTrn);
            bulletList.Add(go);
        }
        /// <summary>
        /// 得到当前子弹动画
        /// </summary>
        /// <returns></returns>
        public DG.Tweening.Tweener curTweener(){
            return curT;
        }
    }
}
