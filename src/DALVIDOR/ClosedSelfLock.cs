/*
 * Drives a lock model through a demo made of an idle spin loop, a split-apart "Down" clip,
 * thirteen numbered assembly clips and a highlighted teardown. Play, Pause, Stop, PlayBack and
 * SaveAniState all read or write the shared aniName and aniTime, so a coroutine that calls them
 * changes which clip and time later calls act on. levelIndex works as the phase: 0 to 13 during
 * assembly steps, 100 once the last step has played, and 200 during the outline pass.
 * AssembleController step events reveal targetModels one at a time, and its completion event swaps
 * them back to items and makes one part clickable. UI reacts through the nextButtonState,
 * demoMainText and showNext callbacks.
 */
using DG.Tweening;
using DG.Tweening.Plugins.Core.PathCore;
using DALVIDOR.Assemble.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

namespace DALVIDOR
{
    /// <summary>
    /// 控制安防关闭锁组装的动画及逻辑
    /// </summary>
    public class ClosedSelfLock : MonoBehaviour, IAnim
    {
        /// <summary>
        /// Clip the playback helpers act on. Play, Pause and Stop overwrite it with their argument,
        /// while PlayBack and SaveAniState use whatever is stored.
        /// </summary>
        [SerializeField, FormerlySerializedAs("_aniName")]
        private string aniName = "Down";

        /// <summary>
        /// Clip time saved by SaveAniState. DemoTest and NromalMake rewind from it, and StepHide
        /// and WaitPlayDown wait a fifth of it first: a reverse run at speed 5 from time T lasts
        /// T/5 seconds, so a saved 3 s gives a 0.6 s wait.
        /// </summary>
        [Header("动画播放的时间节点：")]
        [SerializeField, FormerlySerializedAs("_aniTime")]
        private float aniTime;

        /// <summary>
        /// Degrees per second about the local up axis while isRotate is set, so the default of 10
        /// makes one full turn every 36 seconds.
        /// </summary>
        [Header("旋转速度：")]
        [SerializeField]
        private float rotateSpeed = 10;

        /// <summary>
        /// Holds the shared materials (codeMat, noraml, whiteFade, triggerRight) used by every
        /// step; it is looked up once in Start.
        /// </summary>
        private AssembleHelper helper;

        // 0--内侧帽，1--外侧帽，2--轴内侧零件，3--中间内侧轴圈零件，4--中间外侧轴圈零件，5--弹片，6--螺栓，7--轴外侧零件，8--6个内侧蛙肚的圆，9--蛙肚的圆内侧的引脚，10--蛙肚圆外侧的引脚
        public ClosedSelfLockItem[] items;

        /// <summary>
        /// 获取目标模特的索引：0--剩余两个模型未归位， 1--代表已拆解完成
        /// </summary>
        public Transform[] targetModels;

        /// <summary>
        /// Fetches the Animation component on every access, and each helper indexes it by clip
        /// name, so that clip must exist on the component.
        /// </summary>
        public Animation PlayAni
        {
            get { return GetComponent<Animation>(); }
        }
        public string AniName
        {
            set { aniName = value; }
            get { return aniName; }
        }

        public float TimeCount
        {
            get { return aniTime; }
            set { aniTime = value; }
        }

        /// <summary>
        /// While true, Update spins the model every frame. InitModel, PlayBackMakeRotate and
        /// ResetData set it, and NromalMake clears it.
        /// </summary>
        [Header("是否开始旋转：")]
        public bool isRotate;
        /// <summary>
        /// Phase counter: 1 to 13 is the last assembly step played, 100 means assembly finished and
        /// 200 means the outline pass. ResetData treats 1 to 99 as an interrupted assembly.
        /// </summary>
        [Header("当前组装动画的索引：")]
        public int levelIndex = 0;

        /// <summary>
        /// Index of the next targetModels entry that ShowNextModel reveals. It stops advancing at
        /// the last entry and is reset to 0 by PlayBackMakeRotate and ResetData.
        /// </summary>
        public int modexIndex = 0;

        /// <summary>
        /// Only showNext is null-checked before use. nextButtonState and demoMainText are called
        /// directly, so listeners must be set before NextLevel or the demo coroutines run.
        /// </summary>
        public Action<bool, string, string> nextButtonState;
        public Action<string> demoMainText;
        public Action<int> showNext;

        /// <summary>
        /// An empty name returns before the Animation is touched. Otherwise the layer and speed are
        /// set on the clip's state before playing, with layer 1 by default.
        /// </summary>
        public void Play(string _AniName, float _speed, int _layer = 1)
        {
            AniName = _AniName;
            if (string.IsNullOrEmpty(AniName)){ return; }

            PlayAni[AniName].layer = _layer;
            PlayAni[AniName].speed = _speed;
            PlayAni.Play(AniName);
        }

        /// <summary>
        /// Speed 0 freezes the clip at its current time without stopping it, so the time stays
        /// readable.
        /// </summary>
        public void Pause(string _name)
        {
            AniName = _name;
            if (string.IsNullOrEmpty(AniName)) { return; }

            PlayAni[AniName].speed = 0.0f;
        }

        public void Stop(string _name)
        {
            AniName = _name;
            if (string.IsNullOrEmpty(AniName)) { return; }

            PlayAni.Stop(AniName);
        }

        /// <summary>
        /// 反向播放动画切片
        /// </summary>
        public void PlayBack(float _speed, float _time)
        {
            // A negative speed from the given time runs the clip backward toward 0. For example,
            // PlayBack(5, length) rewinds the whole clip at five times speed.
            if (string.IsNullOrEmpty(AniName)) { return; }

            PlayAni[AniName].time = _time;
            PlayAni[AniName].speed = -_speed;
            PlayAni.Play(AniName);
        }

        /// <summary>
        /// 保存动画切片
        /// </summary>
        public void SaveAniState()
        {
            // Also stops the spin loop, so it cannot start RotateMake again over the frozen clip,
            // and then records the current time and freezes the clip at it.
            if (string.IsNullOrEmpty(AniName)) { return; }
            StopCoroutine("RotateLeep");
            if (string.IsNullOrEmpty(AniName)){ return; }
            TimeCount = PlayAni[AniName].time;
            PlayAni[AniName].speed = 0;
        }

        public bool isClick;
        public ClosedLockUIPanel uiPanel;

        private void Start()
        {
            // AssembleController.Instance must already exist when Start runs, and its step and
            // completion events drive ShowNextModel and AssembleFinished.
            helper = FindObjectOfType<AssembleHelper>();
            AssembleController.Instance.stepAssembleEvent += ShowNextModel;
            AssembleController.Instance.assembleCompleted += AssembleFinished;
        }

        /// <summary>
        ///初始化模型的状态
        /// </summary>
        public void InitModel()
        {
            // Turns off part colliders, rewinds the stored clip (at first the inspector value,
            // "Down" by default) from its end at speed 5, and starts the idle spin loop.
            ClosedBoxcollider();
            PlayBack(5, PlayAni[AniName].length);
            StartCoroutine("RotateLeep");
            isRotate = true;
            isClick = false;
        }

        private void Update()
        {
            if (isRotate)//旋转逻辑
                RotateSelf();
        }

        /// <summary>
        /// 首页不需要交互，将物体挂载的Box Collider关闭。
        /// </summary>
        public void ClosedBoxcollider()
        {
            foreach (var item in items)
            {
                if (item.GetComponent<BoxCollider>() != null)
                {
                    item.GetComponent<BoxCollider>().enabled = false;
                }
            }
        }

        /// <summary>
        /// 执行旋转的协程，获取当前动画的切片并播放
        /// </summary>
        /// <returns></returns>
        IEnumerator RotateLeep()
        {
            // Idle loop: wait 3 s, play RotateMake forward at speed 2, wait, rewind it at 2.5 from
            // its end, wait, then restart. With a 4 s clip, the forward run lasts 2 s inside a 4 s
            // wait, and the reverse run lasts 1.6 s, matching the 0.4 × 4 s wait.
            yield return new WaitForSeconds(3f);
            Play("RotateMake", 2, 1);
            AniName = "RotateMake";
            yield return new WaitForSeconds(2 + PlayAni["RotateMake"].length * 0.5f);
            PlayBack(2.5f, (PlayAni[AniName].length));
            AniName = "RotateMake";
            yield return new WaitForSeconds(PlayAni["RotateMake"].length * 0.4f);
            // Each pass starts a fresh coroutine by name, so the chain runs until
            // StopCoroutine("RotateLeep") or StopAllCoroutines ends it.
            StartCoroutine("RotateLeep");
        }

        #region DEMO切换的切片
        /// <summary>
        /// 初始化DEMO动画
        /// </summary>
        public void DemoTest()
        {
            // Switches every part to codeMat, rewinds from the saved time when a clip name is set,
            // and then WaitPlayDown plays the split-apart clip.
            ChangedMaterial(helper.codeMat);
            if (string.IsNullOrEmpty(aniName))
            {
                StopCoroutine("RotateLeep");
            }
            else
            {
                SaveAniState();
                PlayBack(5, TimeCount);
            }
            StartCoroutine("WaitPlayDown");
        }
        #endregion

        /// <summary>
        /// 首个切换的DEMO按钮事件
        /// </summary>
        public void OnceDemoTest()
        {
            // A zero TimeCount makes WaitPlayDown's pre-delay zero, so "Down" starts at once.
            TimeCount = 0;
            StartCoroutine("WaitPlayDown");
        }

        public void NromalMake()
        {
            // Stops the spin, restores the normal material and rewinds, then StepHide hides the
            // parts before assembly begins.
            isRotate = false;
            ChangedMaterial(helper.noraml);
            if (string.IsNullOrEmpty(aniName))
            {
                StopCoroutine("RotateLeep");
            }
            else
            {
                SaveAniState();
                PlayBack(5, TimeCount);
            }
            StartCoroutine("StepHide");
        }

        /// <summary>
        /// 拼装前的准备工作
        /// </summary>
        /// <returns></returns>
        IEnumerator StepHide()
        {
            if (!string.IsNullOrEmpty(aniName))
            {
                yield return new WaitForSeconds(aniTime * 0.2f);
            }

            // Counts down from the last part to index 1, fading the shared noraml material to 0.4
            // alpha and hiding one part every 0.1 s. Index 0 is handled after the loop.
            for (int a = (items.Length -1); a > 0; a--)
            {
                items[a].SetMaterial(true, helper.noraml, 0.5f);
                items[a].gameObject.SetActive(false);
                yield return new WaitForSeconds(0.1f);
            }

            // Hides the first part, fades the shared material back to opaque, reveals the first
            // target model, and plays RotateMake at speed 10.
            items[0].gameObject.SetActive(false);
            items[0].SetMaterial(false, helper.noraml);
            ShowNextModel();
            Play("RotateMake", 10, 1);
            yield return new WaitForSeconds(PlayAni["RotateMake"].length * 0.1f);
            StopCoroutine("StepHide");
        }

        /// <summary>
        /// 组装成功
        /// </summary>
        private void AssembleFinished()
        {
            // Plays Step_13 at normal speed and swaps each target model back to the part with the
            // same index, so items must be at least as long as targetModels.
            AniName = "Step_13";
            Play(AniName, 1.0f);
            for (int a = 0; a < targetModels.Length; a++)
            {
                targetModels[a].gameObject.SetActive(false);
                items[a].gameObject.SetActive(true);
            }

            uiPanel.HideModelPanel();
            // The second-to-last part blinks between noraml and triggerRight and gets its collider
            // back. isClick then lets that part's OnClickEvent start the teardown.
            items[items.Length - 2].OpenTwinkle(helper.noraml, helper.triggerRight);
            items[items.Length - 2].GetComponent<BoxCollider>().enabled = true;
            isClick = true;
        }

        /// <summary>
        /// 拆除动画
        /// </summary>
        public void PlayBackMakeRotate()
        {
            // Rewinds the whole RotateMake clip at speed 5, shows the finish UI and restarts
            // target reveals from the first model.
            isRotate = true;
            AniName = "RotateMake";
            TimeCount = PlayAni["RotateMake"].length;
            PlayBack(5, TimeCount);
            uiPanel.ShowFinishUI();
            modexIndex = 0;
        }

        /// <summary>
        /// 拼装步骤的顺序
        /// </summary>
        private void ShowNextModel()
        {
            // Shows the current target with the whiteFade material and reports indices above 0
            // through showNext. The index stops at the last entry, so with 3 models repeated calls
            // reveal 0, 1, 2, 2 and so on.
            targetModels[modexIndex].gameObject.SetActive(true);
            targetModels[modexIndex].GetComponent<MeshRenderer>().material = helper.whiteFade;
            if (modexIndex > 0)
            {
                if (showNext != null)
                    showNext(modexIndex);
            }
            if (modexIndex < targetModels.Length - 1)
            {
                modexIndex++;
            }
        }

        public void ResetData()
        {
            //停止所有的协程
            StopAllCoroutines();
            //默认模型不可点击操作
            isClick = false;
            //默认模型的物体碰盒组件是否开启
            ClosedBoxcollider();
            //断开所有的组装组件绑定的实例模型
            AssembleController.Instance.AllRevoke();
            //设置每个构件的初始状态
            for (int a = 0; a < items.Length; a++)
            {
                // This loop runs over items but indexes targetModels, so targetModels must be at
                // least as long as items.
                targetModels[a].gameObject.SetActive(false);
                items[a].SetMaterial(false, helper.noraml);
                items[a].gameObject.SetActive(true);
                items[a].ClosedTwinkle();
            }
            // Records the current clip time and stops the spin loop before choosing how to rewind.
            // Phases 0, 100 and 200 rewind from this saved time.
            SaveAniState();
            if (levelIndex > 0 && levelIndex < 100)//是组装状态的拆解
            {
                levelIndex = 0;
                AniName = "Down";
                TimeCount = PlayAni["Down"].length;
                PlayBack(5, TimeCount);
            }
            else//是DEMO切换的情况，相同的起始点
            {
                PlayBack(5, TimeCount);
            }

            StartCoroutine("RotateLeep");
            isRotate = true;
            modexIndex = 0;
        }

        public void NextLevel()
        {
            // Trace: at 12, the index becomes 13, Step_13 plays at speed 2, then the phase jumps
            // to 100 and the success text is shown. The next call moves to 200 and starts the
            // outline, and the call after that starts the teardown.
            if (levelIndex < 100) //当前动画是组装状态
            {
                if (levelIndex < 13)
                {
                    levelIndex++;
                }

                demoMainText("拼装");

                // Needs clips named "Step_1" through "Step_13" on the Animation component.
                Play("Step_" + levelIndex, 2, 1);
                if (levelIndex == 13)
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
                nextButtonState(false, "拆解", "开始拆解");
                items[items.Length - 2].ClosedTwinkle();
                StartCoroutine("WaitRotateMake");
            }
        }

        IEnumerator ShowOutLine()
        {
            // Blinks each part except the last for one second in turn, then leaves the
            // second-to-last part blinking and re-enables the button.
            for (int i = 0; i < items.Length - 1; i++)
            {
                items[i].OpenTwinkle(helper.codeMat, helper.triggerRight);
                yield return new WaitForSeconds(1f);
                items[i].ClosedTwinkle();
            }
            items[items.Length - 2].OpenTwinkle(helper.codeMat, helper.triggerRight);
            nextButtonState(true, "拆解", "开始拆解");
        }

        IEnumerator WaitRotateMake()
        {
            // Rewinds the whole RotateMake clip at speed 2. That rewind takes half the clip
            // length, which is why the wait is length × 0.5.
            AniName = "RotateMake";
            TimeCount = PlayAni["RotateMake"].length;
            PlayBack(2, (TimeCount));
            yield return new WaitForSeconds(PlayAni["RotateMake"].length * 0.5f);
            nextButtonState(true, "完成", "拆装演示");
            StopCoroutine("WaitRotateMake");
        }

        IEnumerator WaitPlayDown()
        {
            // Waits for the rewind from the saved time, then plays "Down" at speed 4. That run
            // lasts a quarter of the clip length, and only then is the button re-enabled and the
            // level reset to 0.
            if (!string.IsNullOrEmpty(aniName))
            {
                yield return new WaitForSeconds(aniTime * 0.2f);
            }
            //执行销毁动画
            Play("Down", 4, 1);

            yield return new WaitForSeconds(PlayAni["Down"].length * 0.25f);
            nextButtonState(true, "下一步", "拆装演示");
            levelIndex = 0;
            StopCoroutine("WaitPlayDown");
        }
        /// <summary>
        /// 将当前的物体进行旋转
        /// </summary>
        private void RotateSelf()
        {
            // Scaling by deltaTime keeps the turn rate the same at any frame rate.
            transform.Rotate(Time.deltaTime * rotateSpeed * Vector3.up);
        }

        /// <summary>
        /// Assigns the same material to every part's renderer.
        /// </summary>
        private void ChangedMaterial(Material material)
        {
            foreach (var item in items)
            {
                item.SetMaterial(material);
            }
        }
    }
}
