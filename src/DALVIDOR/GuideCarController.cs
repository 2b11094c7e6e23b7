/*
 * Controls the guide-car model: driving it forward, playing left and right turn clips whose
 * progress is remembered between presses, and the part-assembly mode. Awake takes a single
 * Instance, and Start caches the Animation and rotateX components from mainModel, so the animation
 * methods need Start to have run. In assembly mode, UI drag callbacks pick the matching
 * AssembleModel as curModel, each model reports install changes through modeState into
 * ChangedModelState, and finished fires once every model is installed. The Make clip is played,
 * paused, reversed and rewound through makeAniTime and makeSpeed, which carry its position and
 * direction from one call to the next.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DALVIDOR
{
    public class GuideCarController : MonoBehaviour
    {
        /// <summary>
        /// 完成拼装回调委托
        /// </summary>
        public delegate void IsFinished();

        /// <summary>
        /// 显示拼装模型UI委托
        /// </summary>
        public delegate void ShowModelPanel();
        /// <summary>
        /// Only the first instance to wake sets this; any later instance leaves it pointing at the
        /// first.
        /// </summary>
        public static GuideCarController Instance;
        public GameObject mainModel;
        public GameObject zhuzi;
        public Transform zhou;
        private Animation modelAni;
        [Header("指南车的位移速度：")]
        public float moveSpeed;
        [Header("是否开始位置：")]
        public bool isMove;
        /// <summary>
        /// AniLeftTime and AniRightTime hold the paused position of each turn clip; stopping one
        /// turn stores the negated time for the other, e.g. stopping Left at 0.4 s sets
        /// AniRightTime to -0.4.
        /// </summary>
        public float AniLeftTime;
        public float AniRightTime;
        /// <summary>
        /// Saved position in the Make clip; makeSpeed is its playback speed and is set to -1 after
        /// the forward pass completes, so the next play runs backwards.
        /// </summary>
        public float makeAniTime;

        public AssembleModel[] models;
        public AssembleModel curModel;
        private LeanTouchRotateX rotateX;
        public IsFinished finished;
        public ShowModelPanel showModelPanel;
        public Transform modelStartPos;
        public float makeSpeed = 1;
        /// <summary>
        /// Name of the last turn clip that was stopped, which RestPrinciple plays back; it stays
        /// empty until a turn is first stopped.
        /// </summary>
        public string curAniName = "";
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
        }
        /// <summary>
        /// 初始化指南车数据
        /// </summary>
        public void InitModel()
        {
            AssembleInit();
        }
        private void Update()
        {
            if (isMove)
            {
                // Moves along zhou's right axis in world space, scaled by deltaTime so moveSpeed
                // is in units per second whatever the frame rate.
                mainModel.transform.Translate(zhou.right * moveSpeed * Time.deltaTime, Space.World);
            }
        }
        /// <summary>
        /// 指南车前进
        /// </summary>
        public void Forward()
        {
            PlayAni("Run", 1f, true, true);
            isMove = true;
        }
        /// <summary>
        /// 指南车前进结束
        /// </summary>
        public void ForwardStop()
        {
            // Zero speed plus Stop halts the Run clip; the position already travelled is kept.
            PlayAni("Run", 0, false);
            isMove = false;
        }
        /// <summary>
        /// 左转动画
        /// </summary>
        public void RotateToLeft()
        {
            zhuzi.SetActive(false);
            // Resumes from the stored time, which RotateToRightStop may have set to the negated
            // right-turn time; Loop keeps the clip cycling while the button is held.
            modelAni["Left"].time = AniLeftTime;
            modelAni["Left"].speed = 1;
            modelAni["Left"].wrapMode = WrapMode.Loop;
            modelAni.Play("Left");
        }
        /// <summary>
        /// 左转动画结束
        /// </summary>
        public void RotateToLeftStop()
        {
            // Freezing the speed before reading time captures the position that the next
            // RotateToLeft resumes from.
            modelAni["Left"].speed = 0;
            AniLeftTime = modelAni["Left"].time;
            modelAni.Stop("Left");
            AniRightTime = -AniLeftTime;
            curAniName = "Left";
        }
        /// <summary>
        /// 右转动画
        /// </summary>
        public void RotateToRight()
        {
            zhuzi.SetActive(false);
            modelAni["Right"].time = AniRightTime;
            modelAni["Right"].speed = 1;
            modelAni["Right"].wrapMode = WrapMode.Loop;
            modelAni.Play("Right");
        }
        /// <summary>
        /// 右转动画停止
        /// </summary>
        public void RotateToRightStop()
        {
            modelAni["Right"].speed = 0;
            AniRightTime = modelAni["Right"].time;
            modelAni.Stop("Right");
            AniLeftTime = -AniRightTime;
            curAniName = "Right";
        }
        /// <summary>
        /// 复位动画
        /// </summary>
        public void RestPrinciple()
        {
            zhuzi.SetActive(true);
            isMove = false;
            // Plays the last turn clip from its stored time at speed -5 with WrapMode.Once, so the
            // turn unwinds quickly; both stored times are then zeroed so the next turn starts from
            // the beginning.
            if (curAniName != "")
            {
                if (curAniName == "Left")
                {
                    modelAni[curAniName].time = AniLeftTime;
                }
                if (curAniName == "Right")
                {
                    modelAni[curAniName].time = AniRightTime;
                }
                modelAni[curAniName].wrapMode = WrapMode.Once;
                modelAni.Play(curAniName);
                modelAni[curAniName].speed = -5;
            }
            AniLeftTime = 0;
            AniRightTime = 0;
        }
        #region 组装部分
        /// <summary>
        /// 组件初始化
        /// </summary>
        public void AssembleInit()
        {
            // Every model reloads its data; this runs at startup through InitModel and again each
            // time the assembly page opens.
            for (int i = 0; i < models.Length; i++)
            {
                models[i].InitModelData();
            }
        }
        /// <summary>
        /// 开始拖拽
        /// </summary>
        /// <param name="_modelName"></param>
        public void StartDrag(string _modelName)
        {
            // rotateX stays off for the whole drag and EndDrag turns it back on.
            rotateX.enabled = false;
            for (int i = 0; i < models.Length; i++)
            {
                // If several models share the name, each gets StartDrag but curModel ends as the
                // last match; with no match curModel keeps its previous value.
                if (models[i].modelName == _modelName)
                {
                    models[i].StartDrag();
                    curModel = models[i];
                }
            }
        }
        /// <summary>
        /// 模型转换为淡化状态
        /// </summary>
        public void ModelToFadeState()
        {
            zhuzi.SetActive(false);
            for (int i = 0; i < models.Length; i++)
            {
                models[i].ChangedMaterial(0);
                // Removing before adding keeps exactly one ChangedModelState subscription per
                // model even though this runs on every reset.
                models[i].modeState -= ChangedModelState;
                models[i].modeState += ChangedModelState;
            }
        }
        /// <summary>
        /// 结束拖拽
        /// </summary>
        /// <param name="_modelName"></param>
        public void EndDrag(string _modelName)
        {
            // Which part ends its drag is decided by curModel, as set by the last StartDrag.
            rotateX.enabled = true;
            if(curModel != null)
            {
                curModel.EndDrag();
            }
        }
        /// <summary>
        /// 改变模型状态
        /// </summary>
        /// <param name="_modelName"></param>
        /// <param name="_isinstall"></param>
        public void ChangedModelState(string _modelName, bool _isinstall)
        {
            for (int i = 0; i < models.Length; i++)
            {
                if(_modelName == models[i].modelName)
                {
                    models[i].isinstall = _isinstall;
                }
            }
            // The check runs on every state change, including removals, so finished fires again
            // each time the last missing part is installed.
            if (AllCompleted())
            {
                finished.Invoke();
            }
        }
        /// <summary>
        /// 是否全部安装成功
        /// </summary>
        /// <returns></returns>
        public bool AllCompleted()
        {
            // An empty models array counts as all installed.
            bool allInstalled = true;
            for (int i = 0; i < models.Length; i++)
            {
                if (!models[i].isinstall)
                {
                    allInstalled = false;
                }
            }
            return allInstalled;
        }
        /// <summary>
        /// 重置拼装模型数据
        /// </summary>
        /// <param name="_isOnce">是否只点一下模型重置</param>
        public void ResetAssembleModelData(bool _isOnce)
        {
            // A once reset fades the models and rewires their callbacks first; a full reset
            // applies material 2 to each model after removing it.
            if (_isOnce)
            {
                ModelToFadeState();
            }
            for (int i = 0; i < models.Length; i++)
            {
                models[i].RemoveModel(modelStartPos);
                if (!_isOnce)
                {
                    models[i].ChangedMaterial(2);
                }
            }
            // When Make was partly played, it rewinds at -2.5x; the completion coroutine is
            // always stopped so it cannot reopen the panel.
            StopCoroutine("WaitCompaletd");
            if (makeAniTime != 0)
            {
                modelAni["Make"].time = makeAniTime;
                modelAni["Make"].speed = -2.5f;
                modelAni.Play("Make");
            }
            // Clearing both makes the next AssembleModel(true) start Make from the beginning at
            // normal speed.
            makeAniTime = 0;
            makeSpeed = 1;
        }
        /// <summary>
        /// 播放或暂停拼装动画
        /// </summary>
        /// <param name="_isPlay"></param>
        public void AssembleModel(bool _isPlay)
        {
            if (_isPlay)
            {
                // Resumes from makeAniTime at makeSpeed: after a pause it continues where it
                // stopped, and once the forward pass has finished it continues in reverse.
                modelAni["Make"].time = makeAniTime;
                modelAni["Make"].speed = makeSpeed;
                modelAni.Play("Make");
                // Started by name so that the string-based StopCoroutine calls can cancel it.
                StartCoroutine("WaitCompaletd");
            }
            else
            {
                StopCoroutine("WaitCompaletd");
                // Saving the time before zeroing the speed and stopping lets the next play resume
                // from here.
                makeAniTime = modelAni["Make"].time;
                modelAni["Make"].speed = 0;
                modelAni.Stop("Make");
            }
        }
        /// <summary>
        /// 拼装
        /// </summary>
        public void Pinzhuang()
        {
            // Pausing first stores the current Make time; the clip then runs backwards at 2.5x
            // from that point while ModelToFadeState prepares the parts.
            AssembleModel(false);
            modelAni["Make"].time = makeAniTime;
            modelAni["Make"].speed = -2.5f;
            modelAni.Play("Make");
            ModelToFadeState();
        }
        /// <summary>
        /// 等待播放结束
        /// </summary>
        /// <returns></returns>
        IEnumerator WaitCompaletd()
        {
            // After one full clip length the clip jumps to its end and plays in reverse at speed
            // -1, storing that direction so a pause and resume keep reversing; after a second clip
            // length showModelPanel opens the assembly panel.
            yield return new WaitForSeconds(modelAni["Make"].length);
            modelAni["Make"].time = modelAni["Make"].length;
            modelAni["Make"].speed = -1f;
            modelAni.Play("Make");
            makeSpeed = -1;
            makeAniTime = modelAni["Make"].time;
            yield return new WaitForSeconds(modelAni["Make"].length);
            showModelPanel();
            ModelToFadeState();
        }
        #endregion
        /// <summary>
        /// 重置模型数据
        /// </summary>
        /// <param name="_scale"></param>
        /// <param name="_isOn"></param>
        public void ResetModelData(float _scale, bool _isOn)
        {
            // Tweens position and rotation back to zero and scale to _scale over 0.2 s; _isOn
            // switches rotateX on or off at once.
            mainModel.transform.DOLocalMove(Vector3.zero, 0.2f);
            mainModel.transform.DOLocalRotate(Vector3.zero, 0.2f);
            mainModel.transform.DOScale(_scale, 0.2f);
            rotateX.enabled = _isOn;
        }
        /// <summary>
        /// 播放动画
        /// </summary>
        /// <param name="_name"></param>
        /// <param name="_speed"></param>
        /// <param name="_isPlay"></param>
        /// <param name="_isLoop"></param>
        public void PlayAni(string _name, float _speed, bool _isPlay, bool _isLoop = false)
        {
            // zhuzi is hidden for every clip except Make.
            if (_name != "Make")
            {
                zhuzi.SetActive(false);
            }
            // Non-looping clips use WrapMode.Default, which falls back to the wrap setting stored
            // on the clip itself.
            modelAni[_name].wrapMode = _isLoop ? WrapMode.Loop : WrapMode.Default;
            modelAni[_name].speed = _speed;
            if (_isPlay)
            {
                modelAni.Play(_name);
            }
            else
            {
                modelAni.Stop(_name);
            }
        }
    }
}
