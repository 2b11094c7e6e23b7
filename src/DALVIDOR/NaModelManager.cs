/*
 * Drives the sodium chloride models: the sodium atom's fade, scale and rotation, the chlorine atom
 * that is brought in to be dragged, and their one-time combining. isHecheng records the combine;
 * once it is set, ShowClElement and HeCheng return at once, and fading the outer electrons in
 * leaves the "Rate" animation untouched. After a combine the chlorine is parented under
 * clTargetPos, the halo plays and tag 1 shows 0.2 seconds later. Other methods pass on to the info
 * table, the AR distance check and the zoom check, and a static Instance lets pages reach this
 * manager.
 */
using System;
using System.Collections;
using UnityEngine;
using DG.Tweening;

namespace DALVIDOR
{
    /// <summary>
    /// 氯化钠课程的模型管理：钠原子主模型，拖拽的氯原子，以及二者结合，同 ElementModelManager
    /// </summary>
    public class NaModelManager : MonoBehaviour
    {
        public static NaModelManager Instance;

        [SerializeField]
        private Element mainElement;//钠原子模型

        [SerializeField]
        private Element clElement;//氯原子模型

        [SerializeField]
        private Transform clStartPos;//氯原子的起始位置

        [SerializeField]
        private Transform clTargetPos;//氯原子结合的位置

        [SerializeField]
        private GameObject ground;

        [SerializeField]
        private ElementsTable eleTable;//氯化钠表格

        [SerializeField]
        private GameObject allElement;//所有模型父对象

        public ParticleSystem guangHuan;

        public bool isHecheng;//是否已合成氯化钠

        [SerializeField]
        private ARCameraController arController;

        [SerializeField]
        private ModelZoom modelZoom;

        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
        }

        /// <summary>
        /// 钠原子外层电子淡入淡出
        /// </summary>
        public void MainModelFade(bool _isFade, float _time)
        {
            if (_isFade)
            {
                // After combining, the "Rate" animation is left alone when fading in; fading out
                // always passes false to it.
                if (!isHecheng)
                {
                    mainElement.PlayOrStopAni(_isFade, "Rate");
                }
                mainElement.OutKernelToFade(_isFade, _time, null);
            }
            else
            {
                mainElement.PlayOrStopAni(_isFade, "Rate");
                // Only the fade-out passes a callback, so tag 0 shows after that fade has run its
                // _time.
                mainElement.OutKernelToFade(_isFade, _time, () => { TagManager.Instance.ShowTag(0); });
            }
        }

        //钠原子的缩放改变
        public void MainModelScale(float _scale, float _time)
        {
            mainElement.ScaleChanged(0, _scale, _time);
        }

        /// <summary>
        /// 显示氯原子，移到钠原子旁边后回调
        /// </summary>
        public void ShowClElement(Action _callBack)
        {
            // Once combined, the chlorine stays where it was placed.
            if (isHecheng)
            {
                return;
            }
            clElement.gameObject.SetActive(true);
            // The chlorine is put back under allElement, because a combine reparents it under
            // clTargetPos.
            clElement.transform.SetParent(allElement.transform);
            clElement.OnOrOffCollider(true);
            clElement.ShowOrHideErp(true);
            // Moves to clStartPos's local position with linear easing; the callback runs only
            // after the move ends.
            clElement.MoveTo(clStartPos.localPosition, 5f, Ease.Linear, 1.0f, () =>
            {
                if (_callBack != null)
                {
                    _callBack();
                }
            });
        }

        //隐藏氯原子
        public void HideClElement()
        {
            clElement.ShowOrHideErp(false);
            clElement.OnOrOffCollider(false);
            clElement.transform.SetParent(allElement.transform);
            // The reset move starts before the object is hidden, sending the atom back toward
            // local (0, 3, 0).
            clElement.transform.DOLocalMove(new Vector3(0, 3f, 0), 0.1f);
            clElement.gameObject.SetActive(false);
        }

        /// <summary>
        /// 拖拽氯原子松开在钠原子附近时结合
        /// </summary>
        public void HeCheng(Transform _cl)
        {
            if (isHecheng)
            {
                return;
            }
            // The flag is set before the 1-second move, so a second drop during the move is
            // ignored; nothing in this class sets it back to false.
            isHecheng = true;
            clElement.OnOrOffCollider(false);
            // Parenting first and then tweening to local zero lands the atom exactly on
            // clTargetPos, wherever it was dropped.
            _cl.SetParent(clTargetPos);
            _cl.DOLocalMove(Vector3.zero, 1f).OnComplete(() =>
            {
                guangHuan.Play();
                mainElement.ShowOrHideErp(false);
                clElement.ShowOrHideErp(false);
                StartCoroutine(ShowNaClTag());
                // The buttons come back only after the atoms have joined, so the user cannot leave
                // in the middle of the move.
                PageUIManager.Instance.mainView.ChangedButtonState(true);//恢复按钮交互
            });
        }

        /// <summary>
        /// 显示物质信息
        /// </summary>
        public void ShowElementTable()
        {
            // The atoms and ground are hidden while the table shows; HideOrShowModel(true) brings
            // allElement back.
            allElement.SetActive(false);
            ground.SetActive(false);
            eleTable.SetCanvasCamera();
            // The table slides to local (0, -0.8, -1) over 0.5 seconds.
            eleTable.MoveTo(new Vector3(0, -0.8f, -1f), 0.5f);
            eleTable.ShowModel();
        }

        //隐藏和显示模型
        public void HideOrShowModel(bool _flag)
        {
            allElement.SetActive(_flag);
            eleTable.gameObject.SetActive(_flag);
        }

        //AR下摄像机靠近原子时显示或者隐藏模型
        public void IsOnARCameraCheck(bool _flag, int _index)
        {
            arController.OnOffModelShow(_flag, _index);
        }

        //物体能够被放大
        public void IsModelZoomCheck(bool _flag, int _index)
        {
            modelZoom.OnOffCheck(_flag, _index);
        }

        private IEnumerator ShowNaClTag()
        {
            // The 0.2-second delay lets the halo start before tag 1 appears.
            yield return new WaitForSeconds(0.2f);
            TagManager.Instance.ShowTag(1);
        }
    }
}
