/*
 * Runs a step-by-step assemble and take-apart demo of a model built from items, using one legacy
 * Animation (lockAni). The current clip name is kept in aniName and a saved playhead in aniTime.
 * While idle, the RotateLeep coroutine plays RotateMake forward and back in a loop and Update
 * spins the transform. SaveAniState freezes the clip and PlayBack rewinds it from the saved time,
 * before DemoTest or NromalMake start their follow-up coroutine. NextLevel moves levelIndex
 * through Step_1 to Step_18, then to 100 and 200. AssembleController events call ShowNextModel and
 * AssembleFinished, and BlockadeItem clicks call PlayBackMakeRotate once isClick is set.
 */
namespace DALVIDOR
{
    using DG.Tweening;
    using DALVIDOR.Assemble.Model;
    using System;
    using System.Collections;
    using UnityEngine;

    public class Blockade : MonoBehaviour, IAnim
    {
        /// <summary>
        /// The last element is the one that blinks and takes the final click. AssembleFinished and
        /// ResetData index items in step with targetModels, so items must be at least as long.
        /// </summary>
        public BlockadeItem[] items;
        private AssembleHelper helper;
        [SerializeField]
        private Animation lockAni;
        /// <summary>
        /// Revealed one per ShowNextModel call, in array order, and hidden again by
        /// AssembleFinished and ResetData.
        /// </summary>
        public Transform[] targetModels;
        [SerializeField, Header("旋转速度：")]
        private float rotateSpeed = 10f;
        [Header("是否开始旋转：")]
        public bool isRotate;
        /// <summary>
        /// levelIndex is 0 before assembly and 1 to 18 for the last Step_ clip played. It becomes
        /// 100 once Step_18 has played and 200 after the outline pass starts; NextLevel and
        /// ResetData branch on these values.
        /// </summary>
        [Header("当前组装动画的索引：")]
        public int levelIndex;
        /// <summary>
        /// The next targetModels slot for ShowNextModel. It stops at the last index and is reset to
        /// 0 by PlayBackMakeRotate and ResetData.
        /// </summary>
        public int modexIndex;
        /// <summary>
        /// nextButtonState and demoMainText are invoked without null checks, so they must be
        /// assigned before NextLevel or the coroutines run; only showNext is null-checked.
        /// </summary>
        public Action<bool, string, string> nextButtonState;
        public Action<string> demoMainText;
        public Action showNext;
        public UIBlockadePanel uiPanel;
        public Material qiuMaterial;
        public string aniName = "Down";
        /// <summary>
        /// Set only by AssembleFinished and cleared by InitModel and ResetData;
        /// BlockadeItem.OnClickEvent ignores clicks while it is false.
        /// </summary>
        public bool isClick;
        /// <summary>
        /// Backing store of TimeCount: the playhead saved by SaveAniState and the start time that
        /// PlayBack rewinds from.
        /// </summary>
        [Header("动画播放的时间节点：")]
        public float aniTime;

        /// <summary>
        /// Plays Step_1518 and swaps every target model back to its item. It then makes the last
        /// item blink between noraml and triggerRight with its collider enabled, so the next click
        /// reaches OnClickEvent.
        /// </summary>
        public void AssembleFinished()
        {
            this.AniName = "Step_1518";
            this.Play(this.AniName, 1f, 1);
            for (int i = 0; i < this.targetModels.Length; i++)
            {
                this.targetModels[i].gameObject.SetActive(false);
                this.items[i].gameObject.SetActive(true);
            }
            this.uiPanel.HideModelPanel();
            this.items[this.items.Length - 1].OpenTwinkle(this.helper.noraml, this.helper.triggerRight);
            this.items[this.items.Length - 1].GetComponent<BoxCollider>().enabled = true;
            this.isClick = true;
        }

        public void ChangedMaterial(Material material)
        {
            for (int i = 0; i < this.items.Length; i++)
            {
                this.items[i].SetMaterial(material);
            }
        }

        public void ClosedBoxcollider()
        {
            for (int i = 0; i < this.items.Length; i++)
            {
                if (this.items[i].GetComponent<BoxCollider>() != null)
                {
                    this.items[i].GetComponent<BoxCollider>().enabled = false;
                }
            }
        }

        /// <summary>
        /// With a clip recorded, this freezes it and rewinds from the saved time at speed 5.
        /// WaitPlayDown then waits aniTime * 0.2 seconds, which is that rewind's length: from time
        /// 3 at speed 5 the clip reaches 0 after 0.6 s. With no clip, only the idle loop is
        /// stopped.
        /// </summary>
        public void DemoTest()
        {
            this.ChangedMaterial(this.helper.codeMat);
            if (string.IsNullOrEmpty(this.aniName))
            {
                base.StopCoroutine("RotateLeep");
            }
            else
            {
                this.SaveAniState();
                this.PlayBack(5f, this.TimeCount);
            }
            base.StartCoroutine("WaitPlayDown");
        }

        /// <summary>
        /// Rewinds the current clip from its end at speed 5, disables item colliders and restarts
        /// the idle loop. AniName must name a clip of lockAni, because the indexer result is used
        /// directly.
        /// </summary>
        public void InitModel()
        {
            this.ClosedBoxcollider();
            this.PlayBack(5f, this.PlayAni[this.AniName].length);
            base.StartCoroutine("RotateLeep");
            this.isRotate = true;
            this.isClick = false;
        }

        /// <summary>
        /// Each call advances one stage. At 17 it becomes 18, plays Step_18 at speed 2, then jumps
        /// to 100 and reports success. The next call moves 100 to 200 and starts ShowOutLine. Any
        /// later call stops the outline and the last item's blinking and rewinds RotateMake,
        /// leaving levelIndex at 200.
        /// </summary>
        public void NextLevel()
        {
            if (this.levelIndex < 100)
            {
                if (this.levelIndex < 18)
                {
                    this.levelIndex++;
                }
                this.demoMainText("拼装");
                this.Play("Step_" + this.levelIndex, 2f, 1);
                if (this.levelIndex == 18)
                {
                    this.levelIndex = 100;
                    this.nextButtonState(true, "下一步", "拼装成功");
                    this.demoMainText("成功");
                }
            }
            else
            {
                if (this.levelIndex == 100)
                {
                    this.levelIndex = 200;
                    this.nextButtonState(false, "下一步", "开始拆解");
                    this.demoMainText("拆解");
                    base.StartCoroutine("ShowOutLine");
                    return;
                }
                base.StopCoroutine("ShowOutLine");
                this.nextButtonState(false, "拆解", "开始拆解");
                this.items[this.items.Length - 1].ClosedTwinkle();
                base.StartCoroutine("WaitRotateMake");
            }
        }

        /// <summary>
        /// Works like DemoTest, but it restores the noraml material, stops self-rotation and
        /// continues with StepHide instead of WaitPlayDown.
        /// </summary>
        public void NromalMake()
        {
            this.isRotate = false;
            this.ChangedMaterial(this.helper.noraml);
            if (string.IsNullOrEmpty(this.aniName))
            {
                base.StopCoroutine("RotateLeep");
            }
            else
            {
                this.SaveAniState();
                this.PlayBack(5f, this.TimeCount);
            }
            base.StartCoroutine("StepHide");
        }

        /// <summary>
        /// Zeroing TimeCount first makes WaitPlayDown's initial wait 0 seconds when aniName is set.
        /// </summary>
        public void OnceDemoTest()
        {
            this.TimeCount = 0f;
            base.StartCoroutine("WaitPlayDown");
        }

        public void Pause(string _name)
        {
            this.AniName = _name;
            if (!string.IsNullOrEmpty(this.AniName))
            {
                this.PlayAni[this.AniName].speed = 0f;
            }
        }

        /// <summary>
        /// Also records _AniName as the current clip, so later Pause, PlayBack and SaveAniState act
        /// on it. An empty name only clears AniName.
        /// </summary>
        public void Play(string _AniName, float _speed, int _layer = 1)
        {
            this.AniName = _AniName;
            if (!string.IsNullOrEmpty(this.AniName))
            {
                this.PlayAni[this.AniName].layer = _layer;
                this.PlayAni[this.AniName].speed = _speed;
                this.PlayAni.Play(this.AniName);
            }
        }

        /// <summary>
        /// Negative speed makes the legacy Animation run backwards from _time toward 0, so the
        /// rewind lasts _time / _speed seconds. It acts on whatever AniName currently holds.
        /// </summary>
        public void PlayBack(float _speed, float _time)
        {
            if (!string.IsNullOrEmpty(this.AniName))
            {
                this.PlayAni[this.AniName].time = _time;
                this.PlayAni[this.AniName].speed = -_speed;
                this.PlayAni.Play(this.AniName);
            }
        }

        /// <summary>
        /// Called by the clicked last item. It rewinds RotateMake from its end at speed 5 while the
        /// model spins again, shows the finish UI and sets modexIndex to 0 for the next assembly.
        /// </summary>
        public void PlayBackMakeRotate()
        {
            this.isRotate = true;
            this.AniName = "RotateMake";
            this.TimeCount = this.PlayAni["RotateMake"].length;
            this.PlayBack(5f, this.TimeCount);
            this.uiPanel.ShowFinishUI();
            this.modexIndex = 0;
        }

        /// <summary>
        /// The waits match the clip. At speed 2 the forward run lasts length * 0.5, plus 2 s of
        /// hold, and the rewind at 2.5 lasts length * 0.4. For a 4 s clip that is 3 s wait, 2 s
        /// forward, 2 s hold and 1.6 s back. It restarts itself by name, so
        /// StopCoroutine("RotateLeep") ends the loop.
        /// </summary>
        private IEnumerator RotateLeep()
        {
            yield return new WaitForSeconds(3f);
            this.Play("RotateMake", 2f, 1);
            this.AniName = "RotateMake";
            yield return new WaitForSeconds(2f + (this.PlayAni["RotateMake"].length * 0.5f));
            this.PlayBack(2.5f, this.PlayAni[this.AniName].length);
            this.AniName = "RotateMake";
            yield return new WaitForSeconds(this.PlayAni["RotateMake"].length * 0.4f);
            base.StartCoroutine("RotateLeep");
        }

        /// <summary>
        /// Stops every coroutine first, so no pending step or outline pass runs after the reset.
        /// Mid-assembly (levelIndex 1 to 99) it rewinds Down from its end and sets levelIndex to 0.
        /// Otherwise it rewinds the current clip from the time SaveAniState just saved.
        /// </summary>
        public void ResetData()
        {
            base.StopAllCoroutines();
            this.isClick = false;
            AssembleController.Instance.AllRevoke();
            for (int i = 0; i < this.items.Length; i++)
            {
                this.targetModels[i].gameObject.SetActive(false);
                this.items[i].SetMaterial(false, this.helper.noraml, 0.1f);
                this.items[i].gameObject.SetActive(true);
                this.items[i].ClosedTwinkle();
            }
            this.SaveAniState();
            if ((this.levelIndex > 0) && (this.levelIndex < 100))
            {
                this.levelIndex = 0;
                this.AniName = "Down";
                this.TimeCount = this.PlayAni["Down"].length;
                this.PlayBack(5f, this.TimeCount);
            }
            else
            {
                this.PlayBack(5f, this.TimeCount);
            }
            base.StartCoroutine("RotateLeep");
            this.isRotate = true;
            this.modexIndex = 0;
        }

        public void RotateSelf()
        {
            // Spins about the local up axis at rotateSpeed degrees per second, independent of
            // frame rate; at the default 10 a full turn takes 36 s.
            base.transform.Rotate(Vector3.up * this.rotateSpeed * Time.deltaTime);
        }

        /// <summary>
        /// Stopping the idle loop here keeps RotateLeep from switching the clip before the caller
        /// rewinds the frozen one.
        /// </summary>
        public void SaveAniState()
        {
            if (!string.IsNullOrEmpty(this.AniName))
            {
                base.StopCoroutine("RotateLeep");
                this.TimeCount = this.PlayAni[this.AniName].time;
                this.PlayAni[this.AniName].speed = 0f;
            }
        }

        /// <summary>
        /// Reveals targetModels[modexIndex] with whiteFade and advances the index, holding it at
        /// the last slot. With three models, the calls reveal 0, 1 and 2, and the third call also
        /// plays Step_1213. showNext fires from the second call on.
        /// </summary>
        public void ShowNextModel()
        {
            if (this.modexIndex == (this.targetModels.Length - 1))
            {
                this.AniName = "Step_1213";
                this.Play(this.AniName, 1f, 1);
            }
            this.targetModels[this.modexIndex].gameObject.SetActive(true);
            this.targetModels[this.modexIndex].GetComponent<MeshRenderer>().material = this.helper.whiteFade;
            if ((this.modexIndex > 0) && (this.showNext != null))
            {
                this.showNext();
            }
            if (this.modexIndex < (this.targetModels.Length - 1))
            {
                this.modexIndex++;
            }
        }

        /// <summary>
        /// Blinks each item except the last for one second, in order, then leaves the last one
        /// blinking and enables the button. With four items that takes 3 s for items 0 to 2; with
        /// one item it goes straight to the last.
        /// </summary>
        private IEnumerator ShowOutLine()
        {
            int itemIndex = 0;
            while (true)
            {
                if (itemIndex >= (this.items.Length - 1))
                {
                    this.items[this.items.Length - 1].OpenTwinkle(this.helper.codeMat, this.helper.triggerRight);
                    this.nextButtonState(true, "拆解", "开始拆解");
                    break;
                }
                this.items[itemIndex].OpenTwinkle(this.helper.codeMat, this.helper.triggerRight);
                yield return new WaitForSeconds(1f);
                this.items[itemIndex].ClosedTwinkle();
                itemIndex++;
            }
        }

        /// <summary>
        /// Waits out the rewind started by NromalMake, then fades and hides items from the last
        /// down to index 1, one every 0.1 s. Item 0 is hidden last, and its call fades noraml back
        /// to opaque. It then shows the first target model and plays RotateMake at speed 10, which
        /// runs for length * 0.1.
        /// </summary>
        private IEnumerator StepHide()
        {
            if (!string.IsNullOrEmpty(this.aniName))
            {
                yield return new WaitForSeconds(this.aniTime * 0.2f);
            }
            for (int i = this.items.Length - 1; i > 0; i--)
            {
                this.items[i].SetMaterial(true, this.helper.noraml, 0.5f);
                this.items[i].gameObject.SetActive(false);
                yield return new WaitForSeconds(0.1f);
            }
            this.items[0].gameObject.SetActive(false);
            this.items[0].SetMaterial(false, this.helper.noraml, 0.1f);
            this.ShowNextModel();
            this.Play("RotateMake", 10f, 1);
            yield return new WaitForSeconds(this.lockAni["RotateMake"].length * 0.1f);
            base.StopCoroutine("StepHide");
        }

        public void Stop(string _name)
        {
            this.AniName = _name;
            if (!string.IsNullOrEmpty(this.AniName))
            {
                this.PlayAni.Stop(this.AniName);
            }
        }

        /// <summary>
        /// AssembleController.Instance must exist here; its stepAssembleEvent and assembleCompleted
        /// then drive ShowNextModel and AssembleFinished.
        /// </summary>
        private void Start()
        {
            this.helper = UnityEngine.Object.FindObjectOfType<AssembleHelper>();
            this.qiuMaterial.shader = Shader.Find("Effects/Ice/IceBack");
            AssembleController.Instance.stepAssembleEvent += new Action(this.ShowNextModel);
            AssembleController.Instance.assembleCompleted += new Action(this.AssembleFinished);
        }

        private void Update()
        {
            if (this.isRotate)
            {
                this.RotateSelf();
            }
        }

        /// <summary>
        /// Plays Down at speed 4 and enables the button after length * 0.25, its run time at that
        /// speed. It then sets levelIndex to 0 so NextLevel starts from Step_1.
        /// </summary>
        private IEnumerator WaitPlayDown()
        {
            if (!string.IsNullOrEmpty(this.aniName))
            {
                yield return new WaitForSeconds(this.aniTime * 0.2f);
            }
            this.Play("Down", 4f, 1);
            yield return new WaitForSeconds(this.lockAni["Down"].length * 0.25f);
            this.nextButtonState(true, "下一步", "拆装演示");
            this.levelIndex = 0;
            base.StopCoroutine("WaitPlayDown");
        }

        /// <summary>
        /// Rewinds RotateMake from its end at speed 2. The wait of length * 0.5 is exactly that
        /// rewind, after which the finish button is enabled.
        /// </summary>
        private IEnumerator WaitRotateMake()
        {
            this.AniName = "RotateMake";
            this.TimeCount = this.PlayAni["RotateMake"].length;
            this.PlayBack(2f, this.TimeCount);
            yield return new WaitForSeconds(this.PlayAni["RotateMake"].length * 0.5f);
            this.nextButtonState(true, "完成", "拆装演示");
            base.StopCoroutine("WaitRotateMake");
        }

        /// <summary>
        /// PlayAni, AniName and TimeCount are views of lockAni, aniName and aniTime, so the methods
        /// use field and property names for the same storage.
        /// </summary>
        public Animation PlayAni =>
            this.lockAni;

        public string AniName
        {
            get =>
                this.aniName;
            set =>
                this.aniName = value;
        }

        public float TimeCount
        {
            get =>
                this.aniTime;
            set =>
                this.aniTime = value;
        }
    }
}
