/*
 * Runs the model scene: a main model, two pieces the user drags onto two target slots, and a
 * separate data table view. ShowOElement resets the docking state (count, slot flags, curDragPos)
 * and flies both pieces out. After a drop, CompoundSO2 picks a slot, SetOElementPos reparents and
 * slides the piece into it, and HeCheng counts dockings, finishing the sequence on the second.
 * isHecheng, set after each docking, stops ShowOElement from running again and keeps MainModelFade
 * from touching the Rate animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
namespace DALVIDOR
{
    public class ElementModelManager : MonoBehaviour
    {
        public static ElementModelManager Instance;

        [SerializeField]
        private Element mainElement;//主氧化铝模型

        [SerializeField]
        private Element[] oElements;//SIO2

        public Transform curDragPos;//物体拖拽位置
        /// <summary>
        /// Number of pieces docked since the last ShowOElement; HeCheng treats a value above 1 as
        /// both slots filled.
        /// </summary>
        private int count;//SIO2合成个数

        //3.4适配新增
        [SerializeField]
        private TargetGrid[] soTargetPos;//合成SiO2目标位置

        [SerializeField]
        private GameObject ground;

        [SerializeField]
        private ElementsTable eleTable;//SIO表格
        [SerializeField]
        private GameObject allElement;//所有模型父对象

        [SerializeField]
        private GameObject sdz;//竖屏下的太阳灶
        public ParticleSystem guangHuan;

        [SerializeField]
        private Transform cameraRote;//旋转中心点

        /// <summary>
        /// Set true after each docking completes and never set back to true→false in this class;
        /// once true, ShowOElement returns at once.
        /// </summary>
        public bool isHecheng;//是否合成三氧化二铝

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
        private void Start()
        {
        }

        //初始化主模型
        public void InitMainModel()
        {
            // Moves the main model to local (0, 0.2, 0) with a linear ease; when the move ends it
            // switches to slow motion and shows tag 0.
            mainElement.MoveTo(new Vector3(0, 0.2f, 0), 9f, Ease.Linear, 1.5f, () =>
            {
                mainElement.SlowMotion(false, 0.18f);
                TagManager.Instance.ShowTag(0);
            });
        }

        /// <summary>
        ///  主氧化铝模型淡入淡出设置
        /// </summary>
        /// <param name="_isFade">判断淡入和淡出</param>
        /// <param name="_time">合成时间</param>
        public void MainModelFade(bool _isFade, float _time)
        {
            if (_isFade)
            {
                // After a docking has happened the Rate animation is left alone and only the outer
                // fade runs.
                if (!isHecheng)
                {
                    mainElement.PlayOrStopAni(_isFade, "Rate");
                }

                mainElement.OutKernelToFade(_isFade, _time, null);

            }
            else
            {
                // Fading back passes the flag to the Rate animation in every case, and shows tag 0
                // only from the fade's completion callback.
                mainElement.PlayOrStopAni(_isFade, "Rate");
                mainElement.OutKernelToFade(_isFade, _time, () => { TagManager.Instance.ShowTag(0); });
            }
        }

        //显示主模型的ERP
        public void ShowOrHideMainErp()
        {
            mainElement.ShowOrHideErp(true);
        }

        /// <summary>
        /// 显示SIO2
        /// </summary>
        /// <param name="_callBack"></param>
        public void ShowOElement(System.Action _callBack)
        {
            // Once any piece has docked this call does nothing, and _callBack is not invoked
            // either.
            if (isHecheng)
            {
                return;
            }
            isHecheng = false;
            count = 0;
            curDragPos = null;

            // Each piece index is also used as a slot index, so soTargetPos needs at least as many
            // entries as oElements; every slot is marked free here.
            for (int i = 0; i < oElements.Length; i++)
            {
                oElements[i].OnOrOffCollider(true);
                oElements[i].ShowOrHideErp(true);

                soTargetPos[i].isOccupy = false;

            }

            // The two pieces start on either side of the main model: x is the main model's local z
            // plus or minus 0.25, at height 0.25.
            oElements[0].MoveTo(new Vector3(mainElement.transform.localPosition.z + 0.25f, 0.25f, 0), 7f, Ease.Linear, 1.0f, () =>
            {
                oElements[0].SlowMotion(false, 0.24f);
            });

            oElements[1].MoveTo(new Vector3(mainElement.transform.localPosition.z - 0.25f, 0.25f, 0), 7f, Ease.Linear, 1.0f, () =>
            {
                oElements[1].SlowMotion(false, 0.24f);
                // _callBack runs once, after the second piece's move finishes, and is invoked
                // without a null check.
                _callBack();
            });

        }

        //隐藏SIO2
        public void HideOElement()
        {
            for (int i = 0; i < oElements.Length; i++)
            {
                oElements[i].ShowOrHideErp(false);
                oElements[i].OnOrOffCollider(false);
                oElements[i].transform.DOLocalMove(new Vector3(0, 3f, 0), 0.1f);
                oElements[i].transform.SetParent(allElement.transform);
            }
        }

        /// <summary>
        /// 控制物质信息
        /// </summary>
        public void ShowElementTable()
        {
            // The scene and ground are hidden while the table shows; HideElementTable turns them
            // back on and moves the table out to (0, -1, -5) instead of deactivating it.
            allElement.SetActive(false);
            ground.SetActive(false);

            eleTable.SetCanvasCamera();//多相机处理
            eleTable.MoveTo(new Vector3(0, -0.8f, -1f), 0.5f);
            eleTable.ShowModel();
        }

        /// <summary>
        /// 开启或关闭模型自动旋转
        /// </summary>
        /// <param name="_isOn"></param>
        public void OnOrOffMainModelRotate(bool _isOn)
        {

            mainElement.OnOrOffRotateX(_isOn);
        }
        //隐藏物质信息面板页面
        public void HideElementTable()
        {

            allElement.SetActive(true);
            ground.SetActive(true);
            eleTable.MoveTo(new Vector3(0, -1f, -5f), 0.5f);
            PageUIManager.Instance.Show(UIType.MAIN_PAGE);
            PageUIManager.Instance.ShowOrHideCommonUI(true);
        }

        //对SIO2的拖拽以后的合成的方法
        public void CompoundSO2(int _index)
        {
            // curDragPos must be set by the dragging code before this runs, since ShowOElement
            // clears it to null. The nearer slot wins if free; otherwise the piece goes to the
            // other slot without checking it. Example: nearer to slot 0 but slot 0 occupied gives
            // SetOElementPos(_index, 1).
            if (Vector3.Distance(curDragPos.position, soTargetPos[0].transform.position) < Vector3.Distance(curDragPos.position, soTargetPos[1].transform.position))
            {
                if (!soTargetPos[0].isOccupy)
                {
                    SetOElementPos(_index, 0);
                }
                else
                {
                    SetOElementPos(_index, 1);
                }
            }
            else
            {
                if (!soTargetPos[1].isOccupy)
                {
                    SetOElementPos(_index, 1);
                }
                else
                {
                    SetOElementPos(_index, 0);
                }
            }
        }

        /// <summary>
        /// Parents the piece to the slot and marks the slot occupied at once, then slides it in two
        /// steps: 1 s to a point 0.006 to the side it came from, then 0.01 s onto the slot centre.
        /// </summary>
        private void SetOElementPos(int _index,int _targetPosIndex)
        {
            float offsetX = 0;
            // Example: piece world x 0.3, slot x 0.1, difference 0.2 > 0, so offsetX is +0.006 and
            // the piece first stops just to the slot's right.
            if (oElements[_index].transform.position.x - soTargetPos[_targetPosIndex].transform.position.x > 0)
            {

                offsetX = 0.006f;
            }
            else
            {
                offsetX = -0.006f;
            }
            oElements[_index].transform.SetParent(soTargetPos[_targetPosIndex].transform);
            soTargetPos[_targetPosIndex].isOccupy = true;
            oElements[_index].transform.DOLocalMove(new Vector3(offsetX, 0, 0), 1f).OnComplete(() =>
             {
                 // The glow plays when the first slide ends; HeCheng and isHecheng follow after
                 // the short snap.
                 guangHuan.Play();
                 oElements[_index].transform.DOLocalMove(Vector3.zero, 0.01f).OnComplete(delegate
                 {
                     HeCheng(_index);
                     isHecheng = true;
                 });

             });
        }
        

         //隐藏和显示模型
        public void HideOrShowModel(bool _flag)
        {
            allElement.SetActive(_flag);
            eleTable.gameObject.SetActive(_flag);
            // sdz is switched off here whatever _flag is; only ShowSDZ turns it back on.
            sdz.SetActive(false);
        }

        //主模型的缩放改变
        public void ChangedScale()
        {
            mainElement.ScaleChanged(0, 9f, 0.2f);
        }

        //显示横竖屏下的太阳灶
        public void ShowSDZ(bool _flag)
        {
            sdz.SetActive(_flag);

            // Every child of the main model gets the opposite state of sdz, so showing it hides
            // the model's parts and hiding it restores them.
            for (int i = 0; i < mainElement.transform.childCount; i++)
            {
                mainElement.transform.GetChild(i).gameObject.SetActive(!_flag);
            }
        }

        //合成
        private void HeCheng(int _index)
        {
            // Example: the first docking gives count 1 and only hides the markers and the piece's
            // collider; the second gives count 2, which shows tag 1 after 0.2 s, starts the main
            // model's rotation and re-enables the main view buttons.
            count++;
            mainElement.ShowOrHideErp(false);
            oElements[_index].OnOrOffCollider(false);
            oElements[_index].ShowOrHideErp(false);


            if (count > 1)//SIO2合成
            {
                StartCoroutine(ShowSOTag());
                OnOrOffMainModelRotate(true);
                PageUIManager.Instance.mainView.ChangedButtonState(true);//恢复按钮交互
            }
        }

        //摄像机的相对位置旋转
        public void CameraRotate(bool _rotate)
        {
        }

        //保存物体展示模式下在AR平台下显示或者隐藏模型的接口
        public void IsOnARCameraCheck(bool _flag,int _index)
        {
            arController.OnOffModelShow(_flag,_index);
        }

        //保存物体模式下物体能够被放大
        public void IsModelZoomCheck(bool _flag, int _index)
        {          
            modelZoom.OnOffCheck(_flag,_index);
        }

       
        //延迟显示tag点的方法
        private IEnumerator ShowSOTag()
        {
            yield return new WaitForSeconds(0.2f);
            TagManager.Instance.ShowTag(1);
        }
    }
}
