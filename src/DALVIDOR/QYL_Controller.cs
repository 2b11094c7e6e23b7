/*
 * Controls the plough: it switches between the display and ploughing scenes, plays the ploughing
 * clip, and runs drag assembly of the parts. The "Make" clip is shared state between
 * AssembleModel, Pinzhuang, ResetAssembleModelData and WaitCompaletd: makeAniTime holds where it
 * was paused and makeSpeed its direction. A full play runs "Make" forward, then backward, and then
 * opens the model panel and puts the parts into drag mode, where each part reports back through
 * modeState. The finished delegate receives 1 when ploughing ends and 0 when every part is
 * installed, so it must be set before either can happen.
 */
using System.Collections;
using UnityEngine;

namespace DALVIDOR
{
    /// <summary>
    /// 曲辕犁模型控制：展示场景与耕地场景的切换、耕地动画和拖拽组装，同 GuideCarController
    /// </summary>
    public class QYL_Controller : MonoBehaviour
    {
        /// <summary>
        /// 完成回调：0 组装完成，1 耕地动画播放完成
        /// </summary>
        public delegate void IsFinished(int _uiIndex);
        public delegate void ShowModelPanel();

        public static QYL_Controller Instance;
        public GameObject mainModel;
        [Header("展示场景：")]
        public GameObject mainScene;
        [Header("耕地场景：")]
        public GameObject gameScene;
        [Header("耕地动画：")]
        public Animation gameAni;
        public string gameAniName = "Plough";
        private Animation modelAni;
        private LeanTouchRotateX rotateX;

        public AssembleModel[] models;
        public AssembleModel curModel;
        public Transform modelStartPos;
        public IsFinished finished;
        public ShowModelPanel showModelPanel;
        public float makeAniTime;
        public float makeSpeed = 1;

        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
        }

        private void Start()
        {
            modelAni = mainModel.GetComponent<Animation>();
            rotateX = mainModel.GetComponent<LeanTouchRotateX>();
            gameScene.SetActive(false);
        }

        /// <summary>
        /// 切换展示场景和耕地场景
        /// </summary>
        public void ChangedScene(bool _isMain, bool _isGame)
        {
            mainScene.SetActive(_isMain);
            gameScene.SetActive(_isGame);
        }

        /// <summary>
        /// 进入耕地：从头播放耕地动画，结束后通知界面
        /// </summary>
        public void InGameScene()
        {
            // Stopping the old wait first means a replay gives one finished(1), timed from this
            // start.
            StopCoroutine("WaitGameAni");
            gameAni[gameAniName].time = 0;
            gameAni[gameAniName].speed = 1;
            gameAni.Play(gameAniName);
            StartCoroutine("WaitGameAni");
        }

        IEnumerator WaitGameAni()
        {
            yield return new WaitForSeconds(gameAni[gameAniName].length);
            // finished is called without a null check, so a handler has to be assigned before
            // entering ploughing.
            finished(1);
        }

        /// <summary>
        /// 复位耕地动画
        /// </summary>
        /// <param name="_isBack">true 返回初始页，只复位；false 再来一次，重新播放</param>
        public void RestPrinciple(bool _isBack)
        {
            StopCoroutine("WaitGameAni");
            gameAni[gameAniName].time = 0;
            // Rewinding to 0 before stopping leaves the clip at its first frame, ready for the
            // next play.
            gameAni.Stop(gameAniName);
            if (!_isBack)
            {
                InGameScene();
            }
        }

        #region 组装部分
        public void AssembleInit()
        {
            for (int i = 0; i < models.Length; i++)
            {
                models[i].InitModelData();
            }
        }

        public void StartDragModel(string _modelName)
        {
            // Touch rotation is off while a part is dragged, so the drag does not also turn the
            // model.
            rotateX.enabled = false;
            for (int i = 0; i < models.Length; i++)
            {
                if (models[i].modelName == _modelName)
                {
                    models[i].StartDrag();
                    // If several parts share a name, all of them start dragging and the last one
                    // becomes curModel; with no match, curModel keeps its previous part.
                    curModel = models[i];
                }
            }
        }

        public void EndDragModel(string _modelName)
        {
            rotateX.enabled = true;
            // curModel is not cleared here, so a later end with no matching start ends that same
            // part again.
            if (curModel != null)
            {
                curModel.EndDrag();
            }
        }

        private void ModelToFadeState()
        {
            for (int i = 0; i < models.Length; i++)
            {
                models[i].ChangedMaterial(0);
                // Removing before adding keeps exactly one subscription, however many times this
                // runs.
                models[i].modeState -= ChangedModelState;
                models[i].modeState += ChangedModelState;
            }
        }

        public void ChangedModelState(string _modelName, bool _isinstall)
        {
            for (int i = 0; i < models.Length; i++)
            {
                if (_modelName == models[i].modelName)
                {
                    // Every part with that name is updated, not just the first one.
                    models[i].isinstall = _isinstall;
                }
            }
            // An empty models array counts as complete, so any state change then calls
            // finished(0).
            if (AllCompleted())
            {
                finished(0);
            }
        }

        public bool AllCompleted()
        {
            for (int i = 0; i < models.Length; i++)
            {
                if (!models[i].isinstall)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 重置拼装模型数据
        /// </summary>
        /// <param name="_isOnce">是否再来一次</param>
        public void ResetAssembleModelData(bool _isOnce)
        {
            if (_isOnce)
            {
                ModelToFadeState();
            }
            for (int i = 0; i < models.Length; i++)
            {
                // Each part is sent back to modelStartPos; on a plain reset (_isOnce false) it
                // also gets material 2 instead of the drag-state material 0.
                models[i].RemoveModel(modelStartPos);
                if (!_isOnce)
                {
                    models[i].ChangedMaterial(2);
                }
            }
            // Only a played or paused build is rewound: at speed -2.5, a makeAniTime of 3 seconds
            // takes 1.2 seconds to return to the start.
            if (makeAniTime != 0)
            {
                modelAni["Make"].time = makeAniTime;
                modelAni["Make"].speed = -2.5f;
                modelAni.Play("Make");
                StopCoroutine("WaitCompaletd");
            }
            // Clearing both values makes the next AssembleModel(true) start forward from frame 0.
            makeAniTime = 0;
            makeSpeed = 1;
        }

        /// <summary>
        /// 播放或暂停拆解动画
        /// </summary>
        public void AssembleModel(bool _isPlay)
        {
            if (_isPlay)
            {
                // Resumes from where the last pause left off, in the direction stored in
                // makeSpeed.
                modelAni["Make"].time = makeAniTime;
                modelAni["Make"].speed = makeSpeed;
                modelAni.Play("Make");
                StartCoroutine("WaitCompaletd");
            }
            else
            {
                StopCoroutine("WaitCompaletd");
                // The current time is saved before stopping so that play or Pinzhuang can continue
                // from it.
                makeAniTime = modelAni["Make"].time;
                modelAni["Make"].speed = 0;
                modelAni.Stop("Make");
            }
        }

        /// <summary>
        /// 自己拼装：拆开模型，零件变为淡化状态
        /// </summary>
        public void Pinzhuang()
        {
            AssembleModel(false);
            // After the pause the build runs backward at 2.5 times speed from the saved time; for
            // example, 2 seconds in takes 0.8 seconds to go back.
            modelAni["Make"].time = makeAniTime;
            modelAni["Make"].speed = -2.5f;
            modelAni.Play("Make");
            ModelToFadeState();
        }

        IEnumerator WaitCompaletd()
        {
            // The wait is one full clip length, counted from when this coroutine starts.
            yield return new WaitForSeconds(modelAni["Make"].length);
            // The second half plays the clip backward from its end at normal speed, and makeSpeed
            // and makeAniTime are updated so a pause and resume keep going backward.
            modelAni["Make"].time = modelAni["Make"].length;
            modelAni["Make"].speed = -1f;
            modelAni.Play("Make");
            makeSpeed = -1;
            makeAniTime = modelAni["Make"].time;
            yield return new WaitForSeconds(modelAni["Make"].length);
            // showModelPanel is called without a null check, so it has to be assigned before a
            // full play.
            showModelPanel();
            ModelToFadeState();
        }
        #endregion
    }
}
