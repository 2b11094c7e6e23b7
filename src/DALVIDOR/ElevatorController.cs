/*
 * Moves an elevator model between floors 1 to 4 with one animation per pair of floors. The clip
 * plays forward going up and backward from its end going down. ToFloor picks the clip, sets
 * isRunning and starts ChangedLevel, which waits out the clip, opens the door and rings, and only
 * then updates curFloor and clears isRunning. The three delegates report trip start, direction and
 * door state, and they are invoked without null checks, so handlers must be attached before
 * ToFloor runs.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DALVIDOR {
    public class ElevatorController : MonoBehaviour {
        /// <summary>
        /// Set by the first instance to wake; later instances leave it as it is.
        /// </summary>
        public static ElevatorController Instance;

        [Header("当前在第几层：")]
        public int curFloor = 1;

        [Header("要去的楼层：")]
        public int toFloor = 1;

        public GameObject mainModel;
        public PlayAduio playAudio;

        [Header("电梯当前的运行速度：")]
        public float speed;

        [Header("电梯是否正在运行中...")]
        public bool isRunning;
        public bool isOpening;

        [Header("当前播放的动画名称：")]
        public string aniName = "";

        public Animation floorAni;

        public ChangedFloorLevel changedFloorLevel;
        public IsLevelUp isLevelUp;
        public IsResetButtonState resetButtonState;

        public Camera moveCamera;
        public Transform[] targetPos;

        private void Awake() {
            if (Instance == null) {
                Instance = this;
            }
        }

        public void Init() {
            // Starts Level_1-2 at its end and plays it backwards at six times speed, winding the
            // model back toward the clip's first frame.
            floorAni["Level_1-2"].time = floorAni["Level_1-2"].length;
            floorAni["Level_1-2"].speed = -6;
            floorAni.Play("Level_1-2");
        }

        /// <summary>
        /// 式中式提供给外界的电梯到指定楼层的方法（1，2，3，4）
        /// </summary>
        /// <param name="_floorLevel"></param>
        public void ToFloor(int _floorLevel) {
            if (_floorLevel < 1 || _floorLevel > 4) { return; }
            if (isRunning) { return; }

            toFloor = _floorLevel;
            // Gives the direction, 1 up and -1 down, and is also used as the animation speed
            // below.
            speed = toFloor > curFloor ? 1 : -1;

            //判断当前是在第几层：
            if (curFloor == 1) {
                if (_floorLevel == 1) {
                    return;
                } else if (_floorLevel == 2) {
                    aniName = "Level_1-2";
                } else if (_floorLevel == 3) {
                    aniName = "Level_1-3";
                } else if (_floorLevel == 4) {
                    aniName = "Level_1-4";
                }
            } else if (curFloor == 2) {
                if (_floorLevel == 2) {
                    return;
                }
                if (_floorLevel == 1) {
                    aniName = "Level_1-2";
                } else if (_floorLevel == 3) {
                    aniName = "Level_2-3";
                } else if (_floorLevel == 4) {
                    aniName = "Level_2-4";
                }
            } else if (curFloor == 3) {
                if (_floorLevel == 3) {
                    return;
                } else if (_floorLevel == 1) {
                    aniName = "Level_1-3";
                } else if (_floorLevel == 2) {
                    aniName = "Level_2-3";
                } else if (_floorLevel == 4) {
                    aniName = "Level_3-4";
                }
            } else if (curFloor == 4) {
                if (_floorLevel == 4) {
                    return;
                } else if (_floorLevel == 1) {
                    aniName = "Level_1-4";
                } else if (_floorLevel == 2) {
                    aniName = "Level_2-4";
                } else if (_floorLevel == 3) {
                    aniName = "Level_3-4";
                }
            }

            // A request made during a trip is dropped before toFloor and speed are changed.
            if (aniName != "" && !isRunning) {
                // Downward trips start at the clip's end so the negative speed plays it back to
                // the start.
                if (speed < 1) {
                    floorAni[aniName].time = floorAni[aniName].clip.length;
                } else {
                    floorAni[aniName].time = 0;
                }
                isRunning = true;
                floorAni[aniName].speed = speed;
                floorAni.Play(aniName);
                // Started by name so that ResetData's StopCoroutine("ChangedLevel") can stop it.
                StartCoroutine("ChangedLevel");
                //监听修改按钮的状态：
                changedFloorLevel(_floorLevel);
                isLevelUp(speed > 0 ? true : false);
            }
        }


        /// <summary>
        /// 切换楼层改变数据：
        /// </summary>
        /// <returns></returns>
        IEnumerator ChangedLevel() {
            //执行当前楼层动画等待完成：
            yield return new WaitForSeconds(floorAni[aniName].length);

            //执行开门动画：
            floorAni["OpenDoor"].speed = 2;
            // The door clip runs at double speed, so the wait below of half its length covers its
            // playing time.
            floorAni.Play("OpenDoor");
            isOpening = true;
            // Reports true so the subscriber can lock the back button while the door opens.
            resetButtonState(isOpening);

            //播放提示铃声：
            playAudio.PlayOneShoot();

            //等待播放：
            yield return new WaitForSeconds(floorAni["OpenDoor"].length * 0.5f);

            //切换当前的层级数据：
            curFloor = toFloor;
            // The floor is committed and isRunning cleared only here, so ToFloor keeps refusing
            // requests until the door has played; changedFloorLevel(0) re-enables the floor
            // buttons.
            isOpening = false;
            resetButtonState(isOpening);
            changedFloorLevel(0);
            isRunning = false;
        }

        /// <summary>
        /// 摄像机移动：
        /// </summary>
        /// <param name="_index"></param>
        public void CameraMoveTo(int _index) {
            // Tweens the camera to the local position of targetPos[_index] over 1.5 seconds.
            moveCamera.transform.DOLocalMove(targetPos[_index].localPosition, 1.5f);
        }

        /// <summary>
        /// 重置数据的方法：
        /// </summary>
        public void ResetData() {
            // Stops the current clip and the pending coroutine, so no later floor change or
            // delegate call arrives, and puts the state back at floor 1.
            if (aniName != "") {
                floorAni.Stop(aniName);
            }
            aniName = "";
            isRunning = false;
            curFloor = 1;
            toFloor = 1;
            isOpening = false;
            speed = 0;
            StopCoroutine("ChangedLevel");
        }

        /// <summary>
        /// Delegate types for the three notices: target floor or 0, upward direction, door opening.
        /// </summary>
        public delegate void ChangedFloorLevel(int _floor);
        public delegate void IsLevelUp(bool _isUp);
        public delegate void IsResetButtonState(bool _isVisible);
    }
}
