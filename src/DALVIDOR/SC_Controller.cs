/*
 * Controls the winnowing fan: wind level sets the fan speed, the hopper opens and closes, a
 * cleaning game reduces the rice left, and drag assembly of the parts works as in QYL_Controller.
 * Update cleans rice only while the hopper is open, the wind is above zero and rice is left, and
 * it closes the hopper itself when the rice runs out. The assembly section keeps "Make" clip state
 * in makeAniTime and makeSpeed across pause, resume, Pinzhuang and reset. finished is called with
 * no argument once every part is installed, and a static Instance gives pages access.
 */
using System.Collections;
using UnityEngine;

namespace DALVIDOR
{
    /// <summary>
    /// 扇车模型控制：风扇转动、漏斗开关、清理稻谷的小游戏和拖拽组装，同 GuideCarController
    /// </summary>
    public class SC_Controller : MonoBehaviour
    {
        public delegate void IsFinished();
        public delegate void ShowModelPanel();

        public static SC_Controller Instance;
        public GameObject mainModel;
        [Header("小游戏中显示的物体（稻谷、糠秕特效）：")]
        public GameObject gameObjs;
        public GameObject riceEffect;
        public SC_RiceInfo riceInfo;
        private Animation modelAni;
        private LeanTouchRotateX rotateX;

        [Header("风力等级，0-18：")]
        public int windLevel;
        public bool isOpen;
        [Header("剩余稻谷（百分比）：")]
        public float surplus = 100;
        [Header("风力每级每秒清理的稻谷：")]
        public float cleanSpeed = 1f;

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
            gameObjs.SetActive(false);
            riceEffect.SetActive(false);
        }

        /// <summary>
        /// While the hopper is open and the fan turns, the rice is cleaned at a rate that grows
        /// with the wind; when none is left the hopper closes and the info panel shows the end.
        /// </summary>
        private void Update()
        {
            if (!isOpen || windLevel == 0 || surplus <= 0)
            {
                return;
            }
            // Example: at wind 6 with cleanSpeed 1, rice falls 6 points a second, so a full 100
            // lasts about 16.7 seconds; at wind 18 it lasts about 5.6 seconds.
            surplus -= windLevel * cleanSpeed * Time.deltaTime;
            if (surplus <= 0)
            {
                // Clamping to 0 keeps riceInfo from showing a negative amount, and closing the
                // hopper stops further cleaning.
                surplus = 0;
                Open(false, 1);
            }
            // The display is updated every frame while cleaning, including the frame on which it
            // reaches 0.
            riceInfo.SetSurplus(surplus);
        }

        /// <summary>
        /// 打开或关闭漏斗
        /// </summary>
        /// <param name="_isOpen">是否打开</param>
        /// <param name="_speed">漏斗动画的播放速度</param>
        public void Open(bool _isOpen, int _speed)
        {
            isOpen = _isOpen;
            if (_isOpen && surplus <= 0)
            {
                // Reopening after the rice has run out starts a new round with a full 100.
                surplus = 100;
            }
            riceEffect.SetActive(_isOpen);
            // Closing plays the same clip backward from its end, so one clip covers both
            // directions at the given speed.
            modelAni["Open"].speed = _isOpen ? _speed : -_speed;
            modelAni["Open"].time = _isOpen ? 0 : modelAni["Open"].length;
            modelAni.Play("Open");
        }

        /// <summary>
        /// 风力改变：风扇的转速随风力变化，0 时停止
        /// </summary>
        public void AddWind(int _level)
        {
            windLevel = _level;
            if (_level == 0)
            {
                // Level 0 stops the fan and also, through Update's check, stops the cleaning.
                modelAni["Fan"].speed = 0;
                modelAni.Stop("Fan");
                return;
            }
            modelAni["Fan"].wrapMode = WrapMode.Loop;
            // The fan speed is the level divided by 6: level 3 plays at half speed, 6 at normal
            // speed and 18 at three times speed.
            modelAni["Fan"].speed = _level / 6f;
            // Play is called only when the fan is not already running, so a level change alters
            // the speed without restarting the loop.
            if (!modelAni.IsPlaying("Fan"))
            {
                modelAni.Play("Fan");
            }
        }

        /// <summary>
        /// 进入或离开小游戏
        /// </summary>
        public void GameScene(bool _isGame)
        {
            gameObjs.SetActive(_isGame);
            // Touch rotation is off during the game, so the model cannot be turned while playing.
            rotateX.enabled = !_isGame;
        }

        /// <summary>
        /// 重置小游戏数据
        /// </summary>
        public void ResetData()
        {
            isOpen = false;
            surplus = 100;
            riceEffect.SetActive(false);
            // AddWind(0) both clears windLevel and stops the fan clip.
            AddWind(0);
        }

        /// <summary>
        /// 复位风扇和漏斗
        /// </summary>
        public void RestPrinciple()
        {
            // Both clips go back to frame 0; windLevel, isOpen and surplus are not changed here,
            // and ResetData handles those.
            modelAni["Open"].time = 0;
            modelAni["Open"].speed = 0;
            modelAni.Stop("Open");
            modelAni["Fan"].time = 0;
            modelAni.Stop("Fan");
        }

        #region 组装部分
        public void StartDragModel(string _modelName)
        {
            // Rotation is turned off for the drag and turned back on in EndDragModel.
            rotateX.enabled = false;
            for (int i = 0; i < models.Length; i++)
            {
                if (models[i].modelName == _modelName)
                {
                    models[i].StartDrag();
                    // With duplicate names the last match becomes curModel; with no match the
                    // previous part stays current.
                    curModel = models[i];
                }
            }
        }

        public void EndDragModel(string _modelName)
        {
            rotateX.enabled = true;
            if (curModel != null)
            {
                // curModel is kept after the drag ends, so it still refers to the last part that
                // was dragged.
                curModel.EndDrag();
            }
        }

        private void ModelToFadeState()
        {
            for (int i = 0; i < models.Length; i++)
            {
                models[i].ChangedMaterial(0);
                // Unsubscribing first keeps this controller subscribed once, however often the
                // fade state is entered.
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
                    models[i].isinstall = _isinstall;
                }
            }
            // An empty models array counts as complete; finished.Invoke is called without a null
            // check, so a handler must be set.
            if (AllCompleted())
            {
                finished.Invoke();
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
                // Every part goes back to modelStartPos; material 2 is used only on a plain reset,
                // while "again" uses the drag-state material 0.
                models[i].RemoveModel(modelStartPos);
                if (!_isOnce)
                {
                    models[i].ChangedMaterial(2);
                }
            }
            // A build that has started is rewound at 2.5 times speed: a saved time of 5 seconds
            // takes 2 seconds to return.
            if (makeAniTime != 0)
            {
                modelAni["Make"].time = makeAniTime;
                modelAni["Make"].speed = -2.5f;
                modelAni.Play("Make");
                StopCoroutine("WaitCompaletd");
            }
            // Zero and speed 1 make the next play start forward from the beginning.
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
                modelAni["Make"].time = makeAniTime;
                modelAni["Make"].speed = makeSpeed;
                modelAni.Play("Make");
                StartCoroutine("WaitCompaletd");
            }
            else
            {
                StopCoroutine("WaitCompaletd");
                // The paused time is saved so that play, Pinzhuang or reset can continue from it.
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
            modelAni["Make"].time = makeAniTime;
            // The build is taken apart by playing backward at 2.5 times speed from the paused
            // point, and then the parts enter drag mode.
            modelAni["Make"].speed = -2.5f;
            modelAni.Play("Make");
            ModelToFadeState();
        }

        IEnumerator WaitCompaletd()
        {
            yield return new WaitForSeconds(modelAni["Make"].length);
            // After one full clip length the clip plays backward from its end, and makeSpeed and
            // makeAniTime record this so a pause keeps the direction.
            modelAni["Make"].time = modelAni["Make"].length;
            modelAni["Make"].speed = -1f;
            modelAni.Play("Make");
            makeSpeed = -1;
            makeAniTime = modelAni["Make"].time;
            yield return new WaitForSeconds(modelAni["Make"].length);
            // After the backward play the model panel opens and the parts are set up for dragging;
            // showModelPanel must be assigned.
            showModelPanel();
            ModelToFadeState();
        }
        #endregion
    }
}
