/*
 * Drives a character through three sections of steps: Introduce, Concept and App. Each step's
 * ControllerData lists objects to hide, alone objects to show only in that step, clips to play and
 * an optional clip to reset. OnStart builds the tracked object sets, assigns clip layers, sets up
 * looping Concept clips and wires App trigger buttons. The left and right button handlers jump to
 * a step: they clear pending end-frame events, reset a neighbouring clip, apply visibility and
 * start clips. In App steps, PlayAniBeginAndEndCallBack places an animation event at an end frame.
 * That event calls OnAppAnimaPlayEndCallback, which uses m_currentProgess and m_currentInfo to
 * start the next entry, or shows a trigger button and waits for a click.
 */
using PathologicalGames;
using DG.Tweening;
using DRASALOR.Core;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.App.Character
{
    public class CharacterCurrencyController : ChemistryCharacterBase
    {
        /// <summary>
        /// Every non-null object named as hidden or alone in any step of the three arrays, stored
        /// once each. IninAllControllers fills it, and it is the only set ShowOrHiddenGameObject
        /// toggles.
        /// </summary>
        private List<GameObject> allControllerObjects = new List<GameObject>();
        /// <summary>
        /// Tracked objects that appear in some step's aloneObjects. They stay hidden except in a
        /// step that lists them itself.
        /// </summary>
        private List<GameObject> allAloneControllerObjects = new List<GameObject>();

        /// <summary>
        /// Animation events added by PlayAniBeginAndEndCallBack, kept with their clip, frames and
        /// callback so PlayAniBeginAndEndCallBackDelete can remove the same events again.
        /// </summary>
        protected List<AniPlayInfo> currentPlayAnis = new List<AniPlayInfo>();

        /// <summary>
        /// Target scale handed to DOShowCharacter when any of the three sections is entered.
        /// </summary>
        public float characterScale = 1.0f;
        #region 首页相关
        /// <summary>
        /// 首页控制器
        /// </summary>
        [Foldout("首页参数", true)]
        public ControllerData[] _IntroduceArr;
        #endregion

        #region 步骤相关
        /// <summary>
        /// 步骤控制器
        /// </summary>
        [Foldout("步骤参数", true)]
        public ControllerData[] _ConceptArr;
        #endregion

        #region 操作相关
        /// <summary>
        /// 操作步骤控制器
        /// </summary>
        [Foldout("操作参数", true)]
        public ControllerData[] _AppArr;

        /// <summary>
        /// Index of the App step whose segment chain is running, or -1 when none.
        /// OnAppAnimaPlayEndCallback starts nothing at -1 or at an index past _AppArr.
        /// </summary>
        private int m_currentProgess = -1;
        #endregion

        /// <summary>
        /// 按钮左操作
        /// </summary>
        /// <param name="btnState"></param>
        /// <param name="progress"></param>
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {

            // Clearing every registered end-frame event first keeps a segment of the step being
            // left from firing OnAppAnimaPlayEndCallback after the jump.
            PlayAniBeginAndEndCallBackDelete(true);
            this.CancelInvoke();
            // Only the App case assigns it again, so after a jump in another section the end
            // callback cannot advance a chain.
            m_currentProgess = -1;
            switch (btnState)
            {
                case BtnState.Introduce:
                    // Step 0 first rebuilds the whole Introduce section through ClickIntroduce.
                    // The common handling below then applies step 0 once more and plays all of its
                    // clips.
                    if (progress == 0)
                    {
                        ClickIntroduce();
                    }
                    if (progress < _IntroduceArr.Length)
                    {
                        string resetAnimaName = "";
                        // Resets the clip that the following step starts with, so moving forward
                        // again begins it from the start. Example: with 3 Introduce steps,
                        // progress 1 resets the first clip of _IntroduceArr[2], and progress 2
                        // resets the first clip of _ConceptArr[0]. This assumes _ConceptArr holds
                        // at least one step.
                        if (progress == _IntroduceArr.Length - 1)
                        {
                            if (_ConceptArr[0].animals.Length > 0)
                                resetAnimaName = _ConceptArr[0].animals[0].animalName;
                        }
                        else
                        {
                            if (_IntroduceArr[progress + 1].animals.Length > 0)
                                resetAnimaName = _IntroduceArr[progress + 1].animals[0].animalName;
                        }

                        // An empty name means the following step has no clips, so no clip is
                        // stopped or reset.
                        if (resetAnimaName.Length > 0)
                        {
                            StopAllAnim();
                            ResetAnim(resetAnimaName);
                        }

                        ShowOrHiddenGameObject(_IntroduceArr[progress].hiddenObjects, _IntroduceArr[progress].aloneObjects);
                        if (_IntroduceArr[progress].animals.Length > 0)
                        {
                            // Every clip of the step is started, each at its own animalSpeed, with
                            // PlayMode.StopSameLayer.
                            foreach (var item in _IntroduceArr[progress].animals)
                            {
                                PlayAnim(item.animalName, item.animalSpeed,PlayMode.StopSameLayer);
                            }
                        }
                    }
                    break;
                case BtnState.Concept:
                    if (progress < _ConceptArr.Length)
                    {
                        string resetAnimaName = "";
                        // Same look-ahead as Introduce. The last Concept step resets the first
                        // clip of App step 0, so _AppArr must hold at least one step.
                        if (progress == _ConceptArr.Length - 1)
                        {
                            if (_AppArr[0].animals.Length > 0)
                                resetAnimaName = _AppArr[0].animals[0].animalName;
                        }
                        else
                        {
                            if (_ConceptArr[progress + 1].animals.Length > 0)
                                resetAnimaName = _ConceptArr[progress + 1].animals[0].animalName;
                        }
                        // A Concept step's own resetAnimaName replaces the look-ahead clip.
                        // Introduce steps have no such override in this path.
                        if (_ConceptArr[progress].resetAnimaName.Length > 0)
                        {
                            resetAnimaName = _ConceptArr[progress].resetAnimaName;
                        }
                        if (resetAnimaName.Length > 0)
                        {
                            StopAllAnim();
                            ResetAnim(resetAnimaName);
                        }

                        ShowOrHiddenGameObject(_ConceptArr[progress].hiddenObjects, _ConceptArr[progress].aloneObjects);
                        if (_ConceptArr[progress].animals.Length > 0)
                        {
                            foreach (var item in _ConceptArr[progress].animals)
                            {
                                PlayAnim(item.animalName, item.animalSpeed, PlayMode.StopSameLayer);
                            }
                        }
                    }
                    break;
                case BtnState.App:

                    if (progress < _AppArr.Length)
                    {
                        // The App step index is recorded so OnAppAnimaPlayEndCallback knows which
                        // step's entries to walk.
                        m_currentProgess = progress;
                        string resetAnimaName = "";

                        // The last App step has no following step to look ahead to, so only its
                        // own resetAnimaName can cause a reset there.
                        if (progress + 1 < _AppArr.Length && _AppArr[progress + 1].animals.Length > 0)
                            resetAnimaName = _AppArr[progress + 1].animals[0].animalName;

                        if (_AppArr[progress].resetAnimaName.Length > 0)
                        {
                            resetAnimaName = _AppArr[progress].resetAnimaName;
                        }

                        if (resetAnimaName.Length > 0)
                        {
                            StopAllAnim();
                            ResetAnim(resetAnimaName);
                        }

                        ShowOrHiddenGameObject(_AppArr[progress].hiddenObjects, _AppArr[progress].aloneObjects);
                        if (_AppArr[progress].animals.Length > 0)
                        {
                            // Only the first entry is handled here. A clip entry plays from
                            // beginFrame with an end-frame callback; a trigger entry just shows
                            // its button and waits. Later entries are reached through
                            // OnAppAnimaPlayEndCallback.
                            foreach (var item in _AppArr[progress].animals)
                            {
                                if (item.triggerObject == null)
                                {
                                    PlayAniBeginAndEndCallBack(item.animalName, item.beginFrame, item.endFrame, OnAppAnimaPlayEndCallback);
                                    // Set after registration but before the event can fire, so the
                                    // end callback knows which entry has just ended.
                                    m_currentInfo = item;
                                    break;
                                }
                                else
                                {
                                    SetObjActive(item.triggerObject, true);
                                    break;
                                }
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The App entry last started, whether by the chain or by a trigger button. The end
        /// callback stops its clip and resumes from the entry after it.
        /// </summary>
        protected AnimalInfo m_currentInfo;
        /// <summary>
        /// 操作步骤结束回调
        /// </summary>
        protected virtual void OnAppAnimaPlayEndCallback()
        {
            // Walks the current step's entries, skips up to and including m_currentInfo, then
            // starts the first entry after it. Example with entries A, B (trigger) and C: when A
            // ends, B's button is shown and B becomes current; a click plays B through
            // OnAppButtonClick, and B's end event then starts C. After the last entry, nothing
            // further starts.
            bool find = false;
            // Guards the array index before the current clip is stopped.
            if (m_currentProgess>= _AppArr.Length)return;
            StopAnim(m_currentInfo.animalName);
            // With all=false, this removes only the first recorded event whose end time is not
            // before the clip's current time, read after the StopAnim above.
            PlayAniBeginAndEndCallBackDelete(false);
            // A value of -1 means a section or step switch cleared the chain, so the event is
            // consumed without starting another entry.
            if (m_currentProgess == -1) return;
            foreach (var item in _AppArr[m_currentProgess].animals)
            {
                // If m_currentInfo is not among this step's entries, find never becomes true and
                // no entry starts.
                if (item == m_currentInfo)
                {
                    find = true;
                }
                else
                {
                    if (find)
                    {
                        // A trigger entry becomes current without playing, so the clip it later
                        // plays on click is the one the next end callback resumes from.
                        if (item.triggerObject != null)
                        {
                            SetObjActive(item.triggerObject, true);
                            m_currentInfo = item;
                            Debug.Log("in OnAppAnimaPlayEndCallback  SetObjActive");
                            break;
                        }else
                        {
                            PlayAniBeginAndEndCallBack(item.animalName, item.beginFrame, item.endFrame, OnAppAnimaPlayEndCallback);
                            m_currentInfo = item;
                            break;
                        }
                           
                    }
                }
            }
        }

        /// <summary>
        /// 按钮右操作
        /// </summary>
        /// <param name="btnState"></param>
        /// <param name="progress"></param>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            // Same clearing as the left button: pending invokes, the chain index and all end-frame
            // events are dropped before any step is applied.
            this.CancelInvoke();
            m_currentProgess = -1;
            PlayAniBeginAndEndCallBackDelete(true);
            switch (btnState)
            {
                case BtnState.Introduce:
                    if (progress < _IntroduceArr.Length)
                    {
                        // Moving back. If the step names a resetAnimaName, that clip is reset
                        // directly. Otherwise the first clip of the previous step, or of step 0
                        // itself at progress 0, is checked; if it is still playing, its time is
                        // set to -1 and sampled.
                        string currentAnaName = "";
                        if (_IntroduceArr[progress].resetAnimaName.Length > 0)
                        {
                            currentAnaName = _IntroduceArr[progress].resetAnimaName;
                            ResetAnim(currentAnaName);
                        }
                        else
                        {
                            if (progress == 0)
                            {
                                if (_IntroduceArr[0].animals.Length > 0)
                                    currentAnaName = _IntroduceArr[0].animals[0].animalName;
                            }
                            else
                            {
                                if (_IntroduceArr[progress - 1].animals.Length > 0)
                                    currentAnaName = _IntroduceArr[progress - 1].animals[0].animalName;
                            }
                            if (currentAnaName.Length > 0 && IsPlaying(currentAnaName))
                            {
                                SetAnimTime(currentAnaName, -1).Sample();
                            }
                        }
                        // The visibility and clips of the target step are then applied exactly as
                        // in the left-button path.
                        ShowOrHiddenGameObject(_IntroduceArr[progress].hiddenObjects, _IntroduceArr[progress].aloneObjects);
                        if (_IntroduceArr[progress].animals.Length > 0)
                        {
                            foreach (var item in _IntroduceArr[progress].animals)
                            {
                                PlayAnim(item.animalName, item.animalSpeed, PlayMode.StopSameLayer);
                            }
                        }
                    }
                    break;
                case BtnState.Concept:
                    if (progress < _ConceptArr.Length)
                    {
                        string currentAnaName = "";
                        if (_ConceptArr[progress].resetAnimaName.Length > 0)
                        {
                            currentAnaName = _ConceptArr[progress].resetAnimaName;
                            ResetAnim(currentAnaName);
                        }
                        else
                        {
                            // At Concept step 0, the clip checked is the first clip of Introduce
                            // step 0.
                            if (progress == 0)
                            {
                                if (_IntroduceArr[0].animals.Length > 0)
                                    currentAnaName = _IntroduceArr[0].animals[0].animalName;
                            }
                            else
                            {
                                if (_ConceptArr[progress - 1].animals.Length > 0)
                                    currentAnaName = _ConceptArr[progress - 1].animals[0].animalName;
                            }
                            if (currentAnaName.Length > 0 && IsPlaying(currentAnaName))
                            {
                                SetAnimTime(currentAnaName, -1).Sample();
                            }
                        }

                        ShowOrHiddenGameObject(_ConceptArr[progress].hiddenObjects, _ConceptArr[progress].aloneObjects);
                        if (_ConceptArr[progress].animals.Length > 0)
                        {
                            foreach (var item in _ConceptArr[progress].animals)
                            {
                                PlayAnim(item.animalName, item.animalSpeed, PlayMode.StopSameLayer);
                            }
                        }
                    }
                    break;
                case BtnState.App:
                    // Recorded before the step-0 shortcut. ClickApp then sets it back to -1
                    // through InitCharacter, and to 0 only when App step 0 has entries.
                    m_currentProgess = progress;
                    if (progress == 0)
                    {
                        // Step 0 rebuilds the whole App section through ClickApp instead of using
                        // the per-step handling below.
                        ClickApp();
                        break;
                    }
                    if (progress < _AppArr.Length)
                    {
                        string currentAnaName = "";
                        if (_AppArr[progress].resetAnimaName.Length > 0)
                        {
                            currentAnaName = _AppArr[progress].resetAnimaName;
                            ResetAnim(currentAnaName);
                        }
                        else
                        {
                            // progress is at least 1 here, so progress - 1 is a valid index.
                            if (_AppArr[progress - 1].animals.Length > 0)
                                currentAnaName = _AppArr[progress - 1].animals[0].animalName;
                            if (currentAnaName.Length > 0 && IsPlaying(currentAnaName))
                            {
                                SetAnimTime(currentAnaName, -1).Sample();
                            }
                        }



                        ShowOrHiddenGameObject(_AppArr[progress].hiddenObjects, _AppArr[progress].aloneObjects);
                        if (_AppArr[progress].animals.Length > 0)
                        {
                            foreach (var item in _AppArr[progress].animals)
                            {
                                if (item.triggerObject == null)
                                {
                                    PlayAniBeginAndEndCallBack(item.animalName, item.beginFrame, item.endFrame, OnAppAnimaPlayEndCallback);
                                    m_currentInfo = item;
                                    break;
                                }
                                else
                                {
                                    // As in the left-button path, a leading trigger entry here
                                    // shows its button so the step can be started by tap.
                                    SetObjActive(item.triggerObject, true);
                                    break;
                                }
                                
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
        }



        /// <summary>
        /// 初始化人物
        /// </summary>
        public override void InitCharacter()
        {
            // Clears pending invokes, kills tweens on m_Character without completing them, and
            // drops the App chain index. Animations and currentPlayAnis are left to the callers.
            this.CancelInvoke();
            m_Character.DOKill(false);
          
            m_currentProgess = -1;
        }

        /// <summary>
        /// 显示或者隐藏 物体
        /// </summary>
        /// <param name="hiddenObjects"></param>
        /// <param name="aloneObjects"></param>
        protected virtual void ShowOrHiddenGameObject(GameObject[] hiddenObjects, GameObject[] aloneObjects = null)
        {
            // Sets visibility for every tracked object, whatever earlier step changed it. An
            // object is hidden if its name matches an entry in hiddenObjects; otherwise it is
            // hidden if it is an alone object not listed in aloneObjects; otherwise it is shown.
            // Example: if object X is alone only in step 2, it shows at step 2 and is hidden at
            // every other step. Untracked objects are never touched.
            foreach (var item in allControllerObjects)
            {
                bool isVisible = true;

                // 先检查是否在hiddenObjects
                foreach (var hidden in hiddenObjects)
                {
                    // Matched by name rather than reference, so tracked objects that share a name
                    // are hidden together. Null entries are skipped, but hiddenObjects itself must
                    // not be null.
                    if (hidden != null && hidden.name == item.name)
                    {
                        isVisible = false;
                        break;
                    }
                }

                // 如果没被hiddenObjects隐藏，检查allAloneControllerObjects
                if (isVisible)
                {
                    foreach (var alone in allAloneControllerObjects)
                    {
                        if (alone == item)
                        {
                            isVisible = false;
                            break;
                        }
                    }

                    // 如果还是隐藏状态，检查是否在当前应该显示的alone列表中
                    if (!isVisible && aloneObjects != null)
                    {
                        foreach (var alone in aloneObjects)
                        {
                            if (alone == item)
                            {
                                isVisible = true;
                                break;
                            }
                        }
                    }
                }

                // hiddenObjects take precedence: an object listed in both arrays of the step stays
                // hidden.
                SetObjActive(item, isVisible);
            }
        }

        /// <summary>
        /// 点击了首页
        /// </summary>
        protected override void ClickIntroduce()
        {
            // Full section reset: events, invokes and tweens are cleared, and all clips are
            // stopped and reset. Then step 0's visibility is applied, only its first clip plays,
            // and the character is shown.
            PlayAniBeginAndEndCallBackDelete(true);
            InitCharacter();
            StopAllAnim();
            ResetAllAnim();
            // Assumes _IntroduceArr holds at least one step.
            ShowOrHiddenGameObject(_IntroduceArr[0].hiddenObjects, _IntroduceArr[0].aloneObjects);
            if (_IntroduceArr[0].animals.Length > 0)
            {
                PlayAnim(_IntroduceArr[0].animals[0].animalName, _IntroduceArr[0].animals[0].animalSpeed,PlayMode.StopSameLayer);
            }
            DOShowCharacter(characterScale, 0.5f);
        }

        /// <summary>
        /// 点击了概念
        /// </summary>
        protected override void ClickConcept()
        {
            PlayAniBeginAndEndCallBackDelete(true);
            InitCharacter();
            StopAllAnim();
            ResetAllAnim();
            // Of the three section entries, only Concept checks its array for emptiness. With no
            // steps, it still resets everything and shows the character.
            if (_ConceptArr.Length > 0)
            {
                ShowOrHiddenGameObject(_ConceptArr[0].hiddenObjects, _ConceptArr[0].aloneObjects);
                if (_ConceptArr[0].resetAnimaName.Length > 0)
                {
                    string currentAnaName = _ConceptArr[0].resetAnimaName;
                    ResetAnim(currentAnaName);
                }
                if (_ConceptArr[0].animals.Length > 0)
                {
                    foreach (var item in _ConceptArr[0].animals)
                    {
                        PlayAnim(item.animalName, item.animalSpeed,PlayMode.StopSameLayer);
                    }
                }
            }

            DOShowCharacter(characterScale, 0.5f);
        }

        /// <summary>
        /// 点击了应用
        /// </summary>
        protected override void ClickApp()
        {
            PlayAniBeginAndEndCallBackDelete(true);
            InitCharacter();
            StopAllAnim();
            ResetAllAnim();
            // _AppArr must hold at least one step.
            ShowOrHiddenGameObject(_AppArr[0].hiddenObjects, _AppArr[0].aloneObjects);
            if (_AppArr[0].animals.Length > 0)
            {
                // The reset clip is applied only when step 0 has entries.
                if (_AppArr[0].resetAnimaName.Length > 0) ResetAnim(_AppArr[0].resetAnimaName);
                foreach (var item in _AppArr[0].animals)
                {
                    if (item.triggerObject == null)
                    {
                        // m_currentProgess is set to 0 whether a segment starts or a trigger
                        // button waits, so the end callback can advance the chain.
                        m_currentProgess = 0;
                        // Only the first entry of step 0 starts here; later entries follow through
                        // the end callback or trigger buttons.
                        PlayAniBeginAndEndCallBack(item.animalName, item.beginFrame, item.endFrame, OnAppAnimaPlayEndCallback);
                        m_currentInfo = item;
                        break;
                    }
                    else
                    {
                        m_currentProgess = 0;
                        SetObjActive(item.triggerObject, true);
                        break;
                    }
                }
            }
            DOShowCharacter(characterScale, 0.5f);
        }
        protected override void OpenAnimEnd()
        {
            // Starts the first clip of Introduce step 0, as ClickIntroduce does.
            if (_IntroduceArr[0].animals.Length > 0)
            {
                PlayAnim(_IntroduceArr[0].animals[0].animalName, _IntroduceArr[0].animals[0].animalSpeed,PlayMode.StopSameLayer);
            }
        }

        private void InitAnimal()
        {
            // Assigns configured layers to Introduce and Concept clips; a layer of 0 leaves the
            // clip unchanged. App clip layers are set in InitAppBottons instead.
            foreach (var itemController in _IntroduceArr)
            {
                if (itemController.animals.Length > 0)
                {
                    foreach (var item in itemController.animals)
                    {
                        if (item.animalName.Length > 0 && item.animalLayer > 0)
                        {
                            SetAnimLayer(item.animalName, item.animalLayer);
                        }
                    }
                }
            }

            foreach (var itemController in _ConceptArr)
            {
                if (itemController.animals.Length > 0)
                {
                    foreach (var item in itemController.animals)
                    {
                        if (item.animalName.Length > 0 && item.animalLayer > 0)
                        {
                            SetAnimLayer(item.animalName, item.animalLayer);
                        }
                        // For a Concept entry with repeat 1, the clip-end callback resets,
                        // relayers and replays the clip, so it loops until stopped. The delegate
                        // captures item, so each callback replays its own entry's clip and speed.
                        if (item.repeat == 1)
                        {
                            m_Animation.AddClipEndCallback(item.animalName, delegate
                            {
                                ResetAnim(item.animalName);
                                SetAnimLayer(item.animalName, item.animalLayer);
                                PlayAnim(item.animalName, item.animalSpeed,PlayMode.StopSameLayer);
                            });
                        }
                    }
                }
            }
        }



        private void IninAllControllers()
        {
            // Checking Contains before each Add stores an object listed in several steps only
            // once. Null elements are skipped, but every hiddenObjects and aloneObjects array must
            // be non-null.
            foreach (var item in _IntroduceArr)
            {
                foreach (var hiddenObject in item.hiddenObjects)
                {
                    if (!allControllerObjects.Contains(hiddenObject) && hiddenObject != null)
                    {
                        allControllerObjects.Add(hiddenObject);
                    }
                }
                foreach (var aloneObject in item.aloneObjects)
                {
                    if (!allControllerObjects.Contains(aloneObject) && aloneObject != null)
                    {
                        allControllerObjects.Add(aloneObject);
                    }
                    if (!allAloneControllerObjects.Contains(aloneObject) && aloneObject != null)
                    {
                        allAloneControllerObjects.Add(aloneObject);
                    }
                }
            }


            foreach (var item in _ConceptArr)
            {
                foreach (var hiddenObject in item.hiddenObjects)
                {
                    if (!allControllerObjects.Contains(hiddenObject) && hiddenObject != null)
                    {
                        allControllerObjects.Add(hiddenObject);
                    }
                }
                foreach (var aloneObject in item.aloneObjects)
                {
                    if (!allControllerObjects.Contains(aloneObject) && aloneObject != null)
                    {
                        allControllerObjects.Add(aloneObject);
                    }
                    if (!allAloneControllerObjects.Contains(aloneObject) && aloneObject != null)
                    {
                        allAloneControllerObjects.Add(aloneObject);
                    }
                }
            }


            foreach (var item in _AppArr)
            {
                foreach (var hiddenObject in item.hiddenObjects)
                {
                    if (!allControllerObjects.Contains(hiddenObject) && hiddenObject != null)
                    {
                        allControllerObjects.Add(hiddenObject);
                    }
                }
                foreach (var aloneObject in item.aloneObjects)
                {
                    if (!allControllerObjects.Contains(aloneObject) && aloneObject != null)
                    {
                        allControllerObjects.Add(aloneObject);
                    }
                    if (!allAloneControllerObjects.Contains(aloneObject) && aloneObject != null)
                    {
                        allAloneControllerObjects.Add(aloneObject);
                    }
                }
            }
        }

        protected void SetRigthButton(bool bUse = true)
        {
            // Looks up the button by its full hierarchy path on every call, and does nothing if
            // the lookup fails. A found object must carry a Button component and a RightImg child.
            var button = GameObject.Find("Canvas/MainPanel/RightLower/SwitchRBtn");
            if (button)
            {
                button.GetComponent<Button>().interactable = bUse;
                button.transform.Find("RightImg").gameObject.SetActive(bUse);
            }
        }
    
   

        #region 操作按钮初始化
        protected virtual void InitAppBottons()
        {
            // Besides assigning App clip layers, wires each trigger object that has a Button
            // component. A click hides the trigger and plays its entry; triggers without a Button
            // get no listener.
            foreach (var itemAPp in _AppArr)
            {
                if (itemAPp.animals.Length > 0)
                {
                    foreach (var item in itemAPp.animals)
                    {
                        if (item.animalName.Length > 0 && item.animalLayer > 0)
                        {
                            SetAnimLayer(item.animalName, item.animalLayer);
                        }
                        if (item.triggerObject != null)
                        {
                            Debug.Log(item.triggerObject.name);
                          
                            Button bt = item.triggerObject.GetComponent<Button>();
                            if (bt)
                            {
                                bt.onClick.AddListener(() =>
                                {
                                    // The trigger hides itself before its segment starts, so it
                                    // cannot be pressed again during that segment.
                                    item.triggerObject.SetActive(false);
                                    OnAppButtonClick(item);
                                });
                            }
                          
                        }
                    }
                }
            }
        }

        protected virtual void OnAppButtonClick(AnimalInfo ani)
        {
            Debug.Log("in OnAppButtonClick  PlayAnim");
            // A click is ignored while the entry's clip is already playing.
            if (this.IsPlaying(ani.animalName))
            {
                return;
            }
            // The clicked entry plays its frame range and becomes m_currentInfo, so its end event
            // continues the chain from that entry.
            PlayAniBeginAndEndCallBack(ani.animalName, ani.beginFrame, ani.endFrame, OnAppAnimaPlayEndCallback);
            m_currentInfo = ani;
        }
        #endregion
        protected override void OnStart()
        {
            // Order matters: the tracked object sets must exist before Introduce step 0's
            // visibility is applied, or ShowOrHiddenGameObject would toggle nothing.
            InitAnimal();
            IninAllControllers();
            InitAppBottons();

            if (_IntroduceArr.Length > 0)
            {
                ShowOrHiddenGameObject(_IntroduceArr[0].hiddenObjects, _IntroduceArr[0].aloneObjects);
            }
        }

        /// <summary>
        /// 设置动画播放跳转指定帧
        /// </summary>
        /// <param name="aniName">动画名称</param>
        /// <param name="totalFrame">动画总帧数</param>
        /// <param name="toframe">目标帧</param>
        protected void SetAniStopInframe(string aniName, float totalFrame, float toframe)
        {
            float lengthTime = GetAnimLength(aniName);
            float beginTime = 0;

            // Frame-to-time by proportion. Example: totalFrame 60, toframe 30 and a 2-second clip
            // give 30 / 60 * 2 = 1 second.
            beginTime = toframe / totalFrame * lengthTime;

            // The clip is started, moved to that time and sampled so its pose is applied, then
            // stopped.
            Animation ani = PlayAnim(aniName, 0.5f,PlayMode.StopSameLayer);
            SetAnimTime(aniName, beginTime);
            ani.Sample();
            StopAnim(aniName);
        }

        /// <summary>
        /// 动画播放设置开始帧与结束帧
        /// </summary>
        /// <param name="aniName"></param>
        /// <param name="fbegin">开始帧</param>
        /// <param name="fend">结束帧</param>
        /// <param name="action"></param>
        protected virtual void PlayAniBeginAndEndCallBack(string aniName, int fbegin, int fend, Action action)
        {
            float lengthTime = GetAnimLength(aniName);
            // The frame count uses the frame rate of m_Animation.clip, the component's default
            // clip, times this clip's length. Example: 30 fps and a 4-second clip give 120 frames,
            // and fbegin 30 starts at 30 / 120 * 4 = 1 second.
            var frames = m_Animation.clip.frameRate * lengthTime;

            float beginTime = 0;
            beginTime = fbegin / frames * lengthTime;

            Animation ani = PlayAnim(aniName, 0.5f,PlayMode.StopSameLayer);
            SetAnimTime(aniName, beginTime);
            ani.Sample();

            // An fend at or before fbegin, including 0, means play to the end. With 120 frames,
            // fend becomes 120 and the event lands at the clip length.
            if (fend <= fbegin)
                fend = (int)frames;
            var endtime = (fend / frames) * lengthTime;
            // Only playbacks that carry an action are recorded in currentPlayAnis for later
            // removal.
            if (action != null)
            {
                AddAnimEvent(aniName, endtime, action);

                AniPlayInfo info = new AniPlayInfo();
                info.aniName = aniName;
                info.beginFrame = fbegin;
                info.endFrame = fend;
                info.action = action;
                currentPlayAnis.Add(info);
            }
        }
        /// <summary>
        /// 动画播放移除结束帧回调
        /// </summary>
        /// <param name="all"></param>
        protected virtual void PlayAniBeginAndEndCallBackDelete(bool all = false)
        {
            // Each record's end time is recomputed the way it was registered, so RemoveAnimEvent
            // gets matching arguments. With all=true, every record is removed: the first branch
            // steps i back after removing, and the other removes the record and restarts through
            // recursion until the list is empty.
            for (int i = 0; i < currentPlayAnis.Count; i++)
            {
                float currenttimne = GetAnimTime(currentPlayAnis[i].aniName);
                float lengthTime = GetAnimLength(currentPlayAnis[i].aniName);
                var frames = m_Animation.clip.frameRate * lengthTime;
                var endtime = currentPlayAnis[i].endFrame / frames * lengthTime;
                if (endtime >= currenttimne)
                {
                    RemoveAnimEvent(currentPlayAnis[i].aniName, endtime, currentPlayAnis[i].action);
                    currentPlayAnis.Remove(currentPlayAnis[i]);
                    if (!all)
                        break;
                    // Steps i back so the loop checks the element that moves into index i after
                    // removal.
                    i--;
                }
                else
                {
                    if (all)
                    {
                        RemoveAnimEvent(currentPlayAnis[i].aniName, endtime, currentPlayAnis[i].action);
                        currentPlayAnis.Remove(currentPlayAnis[i]);
                        PlayAniBeginAndEndCallBackDelete(all);
                        break;
                    }
                }
            }
        }


        protected void SetAnimationSpeed(string clipName, float speed)
        {
            // The speed changes only when IsContain finds the clip's state in m_Animation;
            // otherwise nothing happens.
            if (IsContain(m_Animation, clipName, out AnimationState as1))
            {
                as1.speed = speed;
            }
        }

        /// <summary>
        /// Overrides the base OnDestroy with an empty body, so base teardown does not run for this
        /// class.
        /// </summary>
        protected override void OnDestroy()
        {

        }

        /// <summary>
        /// 使所有角色动画速度与语音速度同步
        /// </summary>
        /// <param name="animalName">角色动作名</param>
        /// <param name="audioName">语音名</param>
        /// <param name="defaultSpeed">无法获取语音时，动画速度</param>
        public float GetPlayAnimationSpeed(string animalName, string audioName, float defaultSpeed)
        {
            // Speed is clip length divided by audio length, so the clip ends with the voice.
            // Example: a 6-second clip and a 3-second voice give 2.0.
            var currentLength = GetAnimLength(animalName);
            float audioLength = 0;
            // defaultSpeed is returned when there is no AudioMgr instance or when the audio clip
            // is not found.
            if (MgrSingletonBase<AudioMgr>.Instance == null)
            {
                return defaultSpeed;
            }
            AudioClip ac = MgrSingletonBase<AudioMgr>.Instance.GetAudioClip(audioName);
            if (ac != null)
            {
                audioLength = ac.length;
                return 1.0f * (currentLength / audioLength);
            }
            return defaultSpeed;
        }

        public void closeResult()
        {
            // Closes the ShowPanel view through the base CloseUIView.
            CloseUIView(UIPanelName.ShowPanel);
        }
    }

}
