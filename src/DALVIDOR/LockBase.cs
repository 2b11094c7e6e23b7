/*
 * Animates a lock model made of LockItem parts. An idle loop alternately plays the RotateMake and
 * Chai clips. A demo mode drops the lock in, steps through twenty assembly clips and then runs a
 * disassembly phase; a normal mode hides all parts but the first. aniName and aniTime carry the
 * current clip and frame, which SaveAniState and PlayBack use to freeze that clip and rewind it
 * before a mode begins. Progress goes out through nextButtonState, demoMainText and finished,
 * which other code assigns. Coroutines are started and stopped by name so each can be halted on
 * its own.
 */
using System.Collections;
using UnityEngine;

namespace DALVIDOR
{
    public class LockBase : MonoBehaviour
    {
        public delegate void ChangedDemoMainText(string _str);
        public delegate void ChangedNextButtonState(bool flag, string btnName, string title);
        public delegate void IsFinished();

        [Header("锁的组件")]
        public LockItem[] items;
        [SerializeField]
        private Animation lockAni;
        [SerializeField]
        private Material[] mats;
        [Header("动画播放的时间节点：")]
        public float aniTime = 0f;
        [Header("当前组装动画的索引：")]
        public int levelIndex = 0;
        public int hideIndex = 0;

        /// <summary>
        /// nextButtonState carries whether the next button is on plus its label and a title;
        /// demoMainText carries a key for the main text; finished marks the end of the reversed
        /// RotateMake. nextButtonState and demoMainText are invoked without a null check, so they
        /// must be assigned before those steps.
        /// </summary>
        public ChangedNextButtonState nextButtonState;
        public ChangedDemoMainText demoMainText;
        public IsFinished finished;
        public System.Action waitStep;

        [Header("是否开始旋转：")]
        public bool isRotate = true;
        [SerializeField]
        [Header("旋转速度：")]
        private float rotateSpeed = 10f;
        [Header("当前播放的动画名称：")]
        public string aniName = string.Empty;

        private void Update()
        {
            if (isRotate)
            {
                RotateSelf();
            }
        }

        private void Start()
        {
            // Started by name so that StopCoroutine("RotateLeep") elsewhere can halt it.
            StartCoroutine("RotateLeep");
        }

        public void InitData()
        {
            for (int i = 0; i < items.Length; i++)
            {
                items[i].SetMaterial(false, 0.1f);
            }
            StartCoroutine("RotateLeep");
        }

        /// <summary>
        /// 重置锁的状态
        /// </summary>
        public void ResetData()
        {
            // StopAllCoroutines halts only this component's coroutines, so the last item's own
            // Twinkle is stopped separately at the end.
            StopAllCoroutines();
            for (int i = 0; i < items.Length; i++)
            {
                items[i].SetMaterial(false, 0.1f);
                items[i].gameObject.SetActive(true);
                items[i].SetMaterial(mats[0]);
            }
            SaveAniState();
            PlayBack(5f);
            StartCoroutine("RotateLeep");
            isRotate = true;
            items[items.Length - 1].ClosedTwinkle();
        }

        /// <summary>
        /// 循环播放旋转和拆解动画
        /// </summary>
        private IEnumerator RotateLeep()
        {
            yield return new WaitForSeconds(2f);
            PlayAni("RotateMake", 2f);
            aniName = "RotateMake";
            // At speed 2, RotateMake ends after half its length, so this waits 2 s beyond its end;
            // a 4 s clip gives a 4 s wait.
            yield return new WaitForSeconds(2f + lockAni["RotateMake"].length * 0.5f);
            PlayAni("Chai", 1f);
            aniName = "Chai";
            yield return new WaitForSeconds(lockAni["Chai"].length);
            // Restarts itself by name instead of looping in place, which keeps it stoppable with
            // the same name.
            StartCoroutine("RotateLeep");
        }

        public void PlayBackRotateMake()
        {
            isRotate = true;
            // Playing from the end at speed -4 reverses the clip in a quarter of its length, which
            // is the time WaitPlayBack waits before raising finished.
            lockAni["RotateMake"].time = lockAni["RotateMake"].length;
            lockAni["RotateMake"].speed = -4f;
            lockAni.Play("RotateMake");
            StartCoroutine("WaitPlayBack");
        }

        private IEnumerator WaitPlayBack()
        {
            yield return new WaitForSeconds(lockAni["RotateMake"].length * 0.25f);
            if (finished != null)
            {
                finished();
            }
            StopCoroutine("WaitPlayBack");
        }

        public void DemoTest()
        {
            ChangedMaterial(1);
            // With no clip played yet there is nothing to rewind, so only the pending loop is
            // stopped.
            if (string.IsNullOrEmpty(aniName))
            {
                StopCoroutine("RotateLeep");
            }
            else
            {
                SaveAniState();
                PlayBack(5f);
            }
            StartCoroutine("WaitPlayDown");
        }

        public void NormalTest()
        {
            isRotate = false;
            ChangedMaterial(0);
            if (string.IsNullOrEmpty(aniName))
            {
                StopCoroutine("RotateLeep");
            }
            else
            {
                SaveAniState();
                PlayBack(5f);
            }
            StartCoroutine("StepHide");
        }

        /// <summary>
        /// 逐个隐藏锁的零件
        /// </summary>
        private IEnumerator StepHide()
        {
            // Waits for the rewind at speed 5 to reach the start: an aniTime of 3 s takes 0.6 s,
            // which is aniTime * 0.2.
            if (!string.IsNullOrEmpty(aniName))
            {
                yield return new WaitForSeconds(aniTime * 0.2f);
            }
            // Runs from the last item down to index 1, so items[0] stays visible. Each part starts
            // fading and is deactivated, with 0.1 s between parts.
            for (int i = items.Length - 1; i > 0; i--)
            {
                items[i].SetMaterial(true, 0.5f);
                items[i].gameObject.SetActive(false);
                yield return new WaitForSeconds(0.1f);
            }
            PlayAni("RotateMake", 10f);
            // At speed 10 the clip ends after a tenth of its length.
            yield return new WaitForSeconds(lockAni["RotateMake"].length * 0.1f);
            items[0].SetMaterial(false, 0.1f);
            items[0].SetMaterial(mats[2]);
            StopCoroutine("StepHide");
        }

        /// <summary>
        /// 保存动画的状态
        /// </summary>
        private void SaveAniState()
        {
            if (string.IsNullOrEmpty(aniName))
            {
                return;
            }
            StopCoroutine("RotateLeep");
            // Setting speed to 0 holds the clip at aniTime, so PlayBack can reverse it from that
            // frame.
            aniTime = lockAni[aniName].time;
            lockAni[aniName].speed = 0f;
        }

        /// <summary>
        /// 根据之前保存的数据回退动画
        /// </summary>
        public void PlayBack(float _speed)
        {
            if (string.IsNullOrEmpty(aniName)) return;
            lockAni[aniName].time = aniTime;
            lockAni[aniName].speed = -_speed;
            lockAni.Play(aniName);
        }

        private IEnumerator WaitPlayDown()
        {
            if (!string.IsNullOrEmpty(aniName))
            {
                yield return new WaitForSeconds(aniTime * 0.2f);
            }
            PlayAni("Down", 2f);
            // At speed 2, half the clip length is the whole Down playback. Only after it is the
            // next button enabled and the assembly counter reset.
            yield return new WaitForSeconds(lockAni["Down"].length * 0.5f);
            nextButtonState(true, "下一步", "拆装演示");
            levelIndex = 0;
            StopCoroutine("WaitPlayDown");
        }

        public void OnceDomeTest()
        {
            // With aniTime 0, the optional wait in WaitPlayDown is zero, so Down plays at once.
            aniTime = 0f;
            StartCoroutine("WaitPlayDown");
        }

        /// <summary>
        /// 改变所有子模型的材质
        /// </summary>
        public void ChangedMaterial(int _index)
        {
            // GetComponentsInChildren skips inactive children by default, so parts hidden at that
            // moment keep their material.
            foreach (MeshRenderer render in transform.GetComponentsInChildren<MeshRenderer>())
            {
                render.material = mats[_index];
            }
        }

        public void NextLevel()
        {
            // Trace: from levelIndex 19, a call moves to 20, plays Level_20, jumps to 100 and
            // reports success. The next call moves to 200 and starts the outline pass, and any
            // later call runs the final reverse.
            if (levelIndex < 100)
            {
                if (levelIndex < 20)
                {
                    levelIndex++;
                }
                demoMainText("拼装");
                PlayAni("Level_" + levelIndex, 2f);
                if (levelIndex == 20)
                {
                    levelIndex = 100;
                    nextButtonState(true, "下一步", "拼装成功");
                    demoMainText("成功");
                }
            }
            else if (levelIndex == 100)
            {
                levelIndex = 200;
                nextButtonState(false, "下一步", "开始拆解");
                demoMainText("拆解");
                StartCoroutine("ShowOutLine");
            }
            else
            {
                StopCoroutine("ShowOutLine");
                items[items.Length - 1].ClosedTwinkle();
                StartCoroutine("WaitRotateMake");
            }
        }

        /// <summary>
        /// 依次闪烁零件
        /// </summary>
        private IEnumerator ShowOutLine()
        {
            // Blinks every part but the last for 1 s each. It then leaves the last part blinking
            // until ClosedTwinkle and enables the 拆解 button.
            for (int i = 0; i < items.Length - 1; i++)
            {
                items[i].OpenTwinkle();
                yield return new WaitForSeconds(1f);
                items[i].ClosedTwinkle();
            }
            items[items.Length - 1].OpenTwinkle();
            nextButtonState(true, "拆解", "开始拆解");
        }

        private IEnumerator WaitRotateMake()
        {
            lockAni["RotateMake"].time = lockAni["RotateMake"].length;
            lockAni["RotateMake"].speed = -2f;
            lockAni.Play("RotateMake");
            // At speed -2 the reverse ends after half the length; only then is the 完成 button
            // offered.
            yield return new WaitForSeconds(lockAni["RotateMake"].length * 0.5f);
            nextButtonState(true, "完成", "拆装演示");
            StopCoroutine("WaitRotateMake");
        }

        public void PlayAni(string _name, float _speed, int _layer = 1)
        {
            if (string.IsNullOrEmpty(_name)) return;
            if (lockAni != null)
            {
                // Speed and layer are set on the state before Play, which replaces any negative
                // speed left by an earlier reverse.
                lockAni[_name].speed = _speed;
                lockAni[_name].layer = _layer;
                lockAni.Play(_name);
                return;
            }
            Debug.LogError("动画组件为空...");
        }

        public void RotateSelf()
        {
            // Spins rotateSpeed degrees per second around the object's own up axis, independent of
            // frame rate.
            transform.Rotate(Vector3.up * rotateSpeed * Time.deltaTime);
        }
    }
}
