/*
 * Drives a scene of dials and display objects through three modes: ClickIntroduce, ClickConcept
 * and ClickApp. Each mode calls InitCharacter to hide the scene objects and close the panels, then
 * shows its own set of objects and sets the five dials through SetWheelValue. In concept mode, the
 * left and right buttons pass a progress step from 0 to 5, and each step shows one combination of
 * objects and selectInfos entries. Down, Slider and Up handle pointer and slider input: Down
 * starts an animation chosen by _Count and records the check height, Slider scrubs that animation,
 * and Up turns the change in height into figures on the show panel.
 */
namespace DRASALOR.App
{
    using DRASALOR.Core;

    using System;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    public class KnowElectricityMeterController : PhysicsCharacterBase
    {
        [DRASALOR.Core.Foldout("KnowElectricityMeter Params", true)]
        public float characterScale = 1f;
        public GameObject benzi;
        public GameObject dianengbiao;
        public GameObject ickadiannengbiao;
        public GameObject rili;
        public GameObject shiyanzhuo;
        public GameObject controllPlane;
        public GameObject shuzi2Plane;
        public GameObject shuziunPlane;
        public GameObject riliup;
        /// <summary>
        /// The concept steps index entries 0 to 3, so at least four entries are needed.
        /// </summary>
        public GameObject[] selectInfos;
        public GameObject yanshi;
        public GameObject xijie;

        [DRASALOR.Core.Foldout("实验", true)]
        public DRASALOR.Core.FloatRange r = new DRASALOR.Core.FloatRange(0.03947086f, 0.01456496f);
        /// <summary>
        /// Down records the local y of this transform, and Up compares against that record.
        /// </summary>
        public Transform check;
        public Material rectMat;
        public Color rectColor = Color.green;
        private bool drawRectangle;


        /// <summary>
        /// This value chooses whether Slider, Down and Up use cao2, cao3 or cao4, and InitCharacter
        /// resets it to 2; any other value makes all three switches do nothing.
        /// </summary>
        private int _Count = 2;
        /// <summary>
        /// This holds the local y of check at the last Down, or at the last Up that produced a
        /// reading.
        /// </summary>
        private float _PosRecord;

        private MechanicalEfficiencyPulleyOperatePanel _OperatePanel;
        private MechanicalEfficiencyPulleyShowPanel _ShowPanel;
        private PhysicsGuidePanel _GuidePanel;

        public void Slider(float f)
        {
            
            // f is used as the normalized time of the chosen animation, so the slider scrubs the
            // animation instead of playing it.
            switch (_Count)
            {
                case 2:
                    SetAnimNormalizedTime("cao2", f);
                    break;
                case 3:
                    SetAnimNormalizedTime("cao3", f);
                    break;
                case 4:
                    SetAnimNormalizedTime("cao4", f);
                    break;
            }
            
        }

        public void Up(PointerEventData e)
        {

            if (check)
            {
               
                // The height change since Down is divided by r.Range and then multiplied by 6, so
                // a change equal to r.Range gives 6.
                var readDis = Mathf.Abs(_PosRecord - check.localPosition.y) / r.Range*6f;
                // A zero change is skipped; this leaves the panel as it was and keeps the last
                // ratio from becoming 0/0.
                if (!Mathf.Approximately(readDis, 0))
                {

                    if (_ShowPanel)
                    {
                        switch (_Count)
                        {
                            case 2://绳2
                                // With a readDis of 6, this writes 6.0, 0.060, 0.6, 0.18, 0.108
                                // and 55.56; the last figure is 0.01 / 0.018 * 100 for any nonzero
                                // readDis.
                                _ShowPanel.SetString("2", 1.ToString(), readDis.ToString("f1"), (0.5f * readDis * 0.01f * 2).ToString("f3"), "0.6", (0.03 * readDis).ToString("f2"), (0.018f * readDis).ToString("f3"), ((0.5f * readDis * 0.01f * 2) / (0.018f * readDis) * 100).ToString("f2"));
                                break;
                            case 3://绳3
                                // This case uses the same layout with the factors for 3, and its
                                // last figure works out to 0.015 / 0.021 * 100, or 71.43, for any
                                // nonzero readDis.
                                _ShowPanel.SetString("3", 1.5f.ToString(), readDis.ToString("f1"), (0.5f * readDis * 0.01f * 3).ToString("f3"), "0.7", (0.03 * readDis).ToString("f2"), (0.021f * readDis).ToString("f3"), ((0.5f * readDis * 0.01f * 3) / (0.021f * readDis) * 100).ToString("f2"));


                                break;
                            case 4://绳4
                           
                                // For 4, the last figure works out to 0.02 / 0.024 * 100, or
                                // 83.33, for any nonzero readDis.
                                _ShowPanel.SetString("4", 2.ToString(), readDis.ToString("f1"), (0.5f * readDis * 0.01f * 4).ToString("f3"), "0.8", (0.03 * readDis).ToString("f2"), (0.024f * readDis).ToString("f3"), ((0.5f * readDis * 0.01f * 4) / (0.024f * readDis) * 100).ToString("f2"));
                                break;
                        }

                    }
                    // Updating the record here means that a second Up without a new Down measures
                    // from this height.
                    _PosRecord = check.localPosition.y;
                }
            }
            // Swipe and pinch are turned back on whether or not a reading was shown, undoing what
            // Down did.
            EnableSwipeAndPinch();
        }

        public void Down(PointerEventData e)
        {
            // Turning off swipe and pinch stops the press from also rotating or scaling the
            // character while the pointer is held.
            DisableSwipeAndPinch();
            // The animation for the current _Count starts before the height is recorded, and Up
            // measures the change from this recorded point.
            switch (_Count)
            {
                case 2:
                    PlayAnim("cao2", 0, UnityEngine.PlayMode.StopAll);
                    break;
                case 3:
                    PlayAnim("cao3", 0, UnityEngine.PlayMode.StopAll);
                    break;
                case 4:
                    PlayAnim("cao4", 0, UnityEngine.PlayMode.StopAll);
                    break;
            }
            if (check)
            {
                _PosRecord = check.localPosition.y;
            }


            if (_GuidePanel)
            {
                // The guide panel closes as soon as the user starts operating.
                _GuidePanel.ClosePanel();
            }


        }

        /// <summary>
        /// The Introduce and App states simply rerun the mode methods, while Concept rebuilds the
        /// step given by progress.
        /// </summary>
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:
                    // Every concept step starts from the same base, with yanshi and dianengbiao
                    // shown and xijie, controllPlane, ickadiannengbiao, benzi, rili and all
                    // selectInfos hidden; the inner switch then adjusts that base.
                    SetObjActive(yanshi, true);
                    SetObjActive(xijie, false);

                    SetObjActive(controllPlane, false);
                    SetObjActive(dianengbiao, true);
                    SetObjActive(ickadiannengbiao, false);
                    SetObjActive(benzi, false);
                    SetObjActive(rili, false);
                    for (int i = 0; i < selectInfos.Length; i++)
                    {
                        SetObjActive(selectInfos[i], false);
                    }
                    // Steps 0 and 2 show RawImage and hide jiaoliudian inside yanshi, and step 1
                    // does the reverse; steps 3 to 5 hide yanshi and show other objects instead.
                    switch (progress)
                    {
                        case 0:
                            // The nested path is looked up under yanshi on each click, so renaming
                            // or moving these children breaks this step.
                            GameObject jiaoliudian1 = yanshi.transform.Find("Nested_IAM[0]/Nested_IAM[2]/frame/jiaoliudian").gameObject;
                            if (jiaoliudian1)
                            {
                                SetObjActive(jiaoliudian1, false);
                            }

                            GameObject RawImage1 = yanshi.transform.Find("Nested_IAM[0]/Nested_IAM[2]/frame/RawImage").gameObject;
                            if (RawImage1)
                            {
                                SetObjActive(RawImage1, true);
                            }

                            SetObjActive(selectInfos[0], true);
                            break;
                        case 1:
                            SetObjActive(selectInfos[1], true);

                            GameObject jiaoliudian = yanshi.transform.Find("Nested_IAM[0]/Nested_IAM[2]/frame/jiaoliudian").gameObject;
                            if (jiaoliudian)
                            {
                                SetObjActive(jiaoliudian, true);
                            }

                            GameObject RawImage = yanshi.transform.Find("Nested_IAM[0]/Nested_IAM[2]/frame/RawImage").gameObject;
                            if (RawImage)
                            {
                                SetObjActive(RawImage,false);
                            }


                            break;
                        case 2:
                            GameObject jiaoliudian2 = yanshi.transform.Find("Nested_IAM[0]/Nested_IAM[2]/frame/jiaoliudian").gameObject;
                            if (jiaoliudian2)
                            {
                                SetObjActive(jiaoliudian2, false);
                            }

                            GameObject RawImage2 = yanshi.transform.Find("Nested_IAM[0]/Nested_IAM[2]/frame/RawImage").gameObject;
                            if (RawImage2)
                            {
                                SetObjActive(RawImage2, true);
                            }

                            SetObjActive(selectInfos[2], true);

                            break;
                        case 3:
                            SetObjActive(yanshi, false);
                            SetObjActive(benzi, true);
                            SetObjActive(shuzi2Plane, true);
                            SetObjActive(shuziunPlane, false);
                            // Step 3 shows benzi with shuju_1 and shuju_3 on and yuechushishu and
                            // yueyongdian off, which is the reverse of what ClickApp sets.
                            GameObject shuju_1 = benzi.transform.Find("shuju_1").gameObject;
                            SetObjActive(shuju_1, true);

                            GameObject shuju_3 = benzi.transform.Find("shuju_3").gameObject;
                            SetObjActive(shuju_3, true);
                            GameObject yuechushishu = benzi.transform.Find("yuechushishu").gameObject;
                            SetObjActive(yuechushishu, false);

                            GameObject yueyongdian = benzi.transform.Find("yueyongdian").gameObject;
                            SetObjActive(yueyongdian, false);
                            SetObjActive(rili, true);
                            SetObjActive(riliup, true);

                            PlayAnim("taili",0.5f);
                            break;
                        case 4:
                            SetObjActive(yanshi, false);
                            SetObjActive(dianengbiao, false);
                            SetObjActive(ickadiannengbiao, true);

                            PlayAnim("icdianbiao", 0.5f);
                            break;
                        case 5:
                            // Entering step 5 from the left rewinds icdianbiao, the animation that
                            // step 4 plays; step 5 in ClickBtnRight does not rewind it.
                            ResetAnim("icdianbiao");
                            SetObjActive(selectInfos[3], true);
                            SetObjActive(yanshi, false);
                            SetObjActive(xijie, true);

                            SetObjActive(dianengbiao, false);
                            SetObjActive(ickadiannengbiao, true);

                            break;
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// This follows the same steps as ClickBtnLeft, with three differences: there is no
        /// Introduce case, concept step 0 only shows selectInfos[0] and leaves jiaoliudian and
        /// RawImage as they were, and step 5 leaves icdianbiao alone.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    SetObjActive(yanshi, true);

                    SetObjActive(controllPlane, false);
                    SetObjActive(dianengbiao, true);
                    SetObjActive(ickadiannengbiao, false);
                    SetObjActive(benzi, false);
                    SetObjActive(rili, false);
                    SetObjActive(yanshi, true);
                    SetObjActive(xijie, false);
                    for (int i = 0; i < selectInfos.Length; i++)
                    {
                        SetObjActive(selectInfos[i], false);
                    }
                    switch (progress)
                    {
                        case 0:
                            SetObjActive(selectInfos[0], true);
                            break;
                        case 1:

                            SetObjActive(selectInfos[1], true);
                            GameObject jiaoliudian = yanshi.transform.Find("Nested_IAM[0]/Nested_IAM[2]/frame/jiaoliudian").gameObject;
                            if (jiaoliudian)
                            {
                                SetObjActive(jiaoliudian, true);
                            }
                            GameObject RawImage = yanshi.transform.Find("Nested_IAM[0]/Nested_IAM[2]/frame/RawImage").gameObject;
                            if (RawImage)
                            {
                                SetObjActive(RawImage, false);
                            }

                            break;
                        case 2:
                            GameObject jiaoliudian1 = yanshi.transform.Find("Nested_IAM[0]/Nested_IAM[2]/frame/jiaoliudian").gameObject;
                            if (jiaoliudian1)
                            {
                                SetObjActive(jiaoliudian1, false);
                            }
                            GameObject RawImage1 = yanshi.transform.Find("Nested_IAM[0]/Nested_IAM[2]/frame/RawImage").gameObject;
                            if (RawImage1)
                            {
                                SetObjActive(RawImage1, true);
                            }
                            SetObjActive(selectInfos[2], true);

                            break;
                        case 3:
                            SetObjActive(yanshi, false);
                            SetObjActive(benzi, true);
                            SetObjActive(shuzi2Plane, true);
                            SetObjActive(shuziunPlane, false);
                            GameObject shuju_1 = benzi.transform.Find("shuju_1").gameObject;
                            SetObjActive(shuju_1, true);

                            GameObject shuju_3 = benzi.transform.Find("shuju_3").gameObject;
                            SetObjActive(shuju_3, true);
                            GameObject yuechushishu = benzi.transform.Find("yuechushishu").gameObject;
                            SetObjActive(yuechushishu, false);

                            GameObject yueyongdian = benzi.transform.Find("yueyongdian").gameObject;
                            SetObjActive(yueyongdian, false);
                            SetObjActive(rili, true);
                            SetObjActive(riliup, true);
                            PlayAnim("taili",0.5f);
                            break;
                        case 4:
                            SetObjActive(yanshi, false);
                            SetObjActive(dianengbiao, false);
                            SetObjActive(ickadiannengbiao, true);

                            PlayAnim("icdianbiao", 0.5f);
                            break;
                        case 5:
                            SetObjActive(selectInfos[3], true);
                            SetObjActive(yanshi, false);
                            SetObjActive(xijie, true);
                            SetObjActive(dianengbiao, false);
                            SetObjActive(ickadiannengbiao, true);
                            
                            break;

                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// The three mode methods run this shared reset before showing their own objects.
        /// </summary>
        public override void InitCharacter()
        {
            DOKill(m_Character,false);
            _Count = 2;
            if (_OperatePanel)
            {
                _OperatePanel.ClosePanel();
            }
            if (_GuidePanel)
            {
                _GuidePanel.ClosePanel();
            }
            SetObjActive(controllPlane, false);
            SetObjActive(benzi, false);
            SetObjActive(dianengbiao, false);
            SetObjActive(ickadiannengbiao, false);
            SetObjActive(rili, false);
            SetObjActive(shiyanzhuo, false);
            SetObjActive(yanshi, false);
            for (int i = 0; i < selectInfos.Length; i++)
            {
                SetObjActive(selectInfos[i], false);
            }

            // The nested pair is put back into the step 0 state, with RawImage shown and
            // jiaoliudian hidden.
            GameObject jiaoliudian1 = yanshi.transform.Find("Nested_IAM[0]/Nested_IAM[2]/frame/jiaoliudian").gameObject;
            if (jiaoliudian1)
            {
                SetObjActive(jiaoliudian1, false);
            }

            GameObject RawImage1 = yanshi.transform.Find("Nested_IAM[0]/Nested_IAM[2]/frame/RawImage").gameObject;
            if (RawImage1)
            {
                SetObjActive(RawImage1, true);
            }
            SetObjActive(xijie, false);
        }

        /// <summary>
        /// 设置电表指针度数
        /// </summary>
        /// <param name="index">第几个指针</param>
        /// <param name="value">指针数值</param>
        public void SetWheelValue(int index, int value)
        {
            // Each index maps to a dial name and a rest value equal to the digit that
            // ClickIntroduce and ClickConcept set, so those calls leave every dial at 0 degrees;
            // an index outside 1 to 5 does nothing.
            switch (index)
            {
                case 1:
                    ChangeWheelValue("pan_1000", value, 3);
                    break;

                case 2:
                    ChangeWheelValue("pan_100", value, 2);
                    break;

                case 3:
                    ChangeWheelValue("pan_10", value, 4);

                    break;

                case 4:

                    ChangeWheelValue("pan_1", value, 6);
                    break;

                case 5:
                    ChangeWheelValue("pan_0_1", value, 8);

                    break;
            }
        }

        protected override void ClickIntroduce()
        {
            // The dials are set before InitCharacter hides objects, and ChangeWheelValue only
            // finds active objects, so this order can decide whether a dial is found.
            SetWheelValue(1, 3);
            SetWheelValue(2, 2);
            SetWheelValue(3, 4);
            SetWheelValue(4, 6);
            SetWheelValue(5, 8);
            InitCharacter();

            SetObjActive(dianengbiao, true);
            SetObjActive(shiyanzhuo, true);
            SetObjActive(yanshi, true);

            // This plays dianbiao with StopAll, the same animation that OpenAnimEnd plays.
            PlayAnim("dianbiao", 0.1f, UnityEngine.PlayMode.StopAll);

            PlayUIEffectMusic("Introduce1");
            DOShowCharacter(characterScale);
        }

        protected override void ClickConcept()
        {
            SetWheelValue(1, 3);
            SetWheelValue(2, 2);
            SetWheelValue(3, 4);
            SetWheelValue(4, 6);
            SetWheelValue(5, 8);
            InitCharacter();
            // Concept mode opens at step 0 with the first selectInfos entry shown, which matches
            // what both buttons show for progress 0.
            SetObjActive(selectInfos[0], true);
            SetObjActive(dianengbiao, true);
            SetObjActive(shiyanzhuo, true);
            SetObjActive(yanshi, true);

            DOShowCharacter(characterScale);
        }

        public void CheckAppOk()
        {
            // This replaces the placeholder that ClickApp writes into 3dtext2 and hides riliup,
            // and 3dtext2 must exist under shuziunPlane because the Find result is used without a
            // check.
            GameObject threeDText = shuziunPlane.transform.Find("3dtext2").gameObject;
            threeDText.GetComponent<TextMesh>().text = "1015.0";
            SetObjActive(riliup, false);
        }

        protected override void ClickApp()
        {
            InitCharacter();
            // After the shared reset, all animations are stopped and rewound, so app mode starts
            // from a still scene.
            StopAllAnim();
            ResetAllAnim();

            // ShowBtn is looked up by name across the whole scene, and it is hidden only when a
            // currently active object is found.
            GameObject showBtn = GameObject.Find("ShowBtn");
            if (showBtn != null)
            {
                SetObjActive(showBtn, false);
            }
            SetObjActive(dianengbiao, true);
            SetObjActive(rili, true);
            SetObjActive(riliup, true);
            SetObjActive(benzi, true);
            SetObjActive(shuzi2Plane, false);
            SetObjActive(shuziunPlane, true);
            SetObjActive(shiyanzhuo, true);
            SetObjActive(controllPlane, true);
            GameObject threeDText = shuziunPlane.transform.Find("3dtext2").gameObject;
            // The reading stays at this placeholder until CheckAppOk writes the value.
            threeDText.GetComponent<TextMesh>().text = "    ?";

            GameObject shuju_1 = benzi.transform.Find("shuju_1").gameObject;
            SetObjActive(shuju_1, false);

            GameObject shuju_3 = benzi.transform.Find("shuju_3").gameObject;
            SetObjActive(shuju_3, false);
            GameObject yuechushishu = benzi.transform.Find("yuechushishu").gameObject;
            SetObjActive(yuechushishu, true);

            GameObject yueyongdian = benzi.transform.Find("yueyongdian").gameObject;
            SetObjActive(yueyongdian, true);

            // controllPlane must carry a DianNengBiaoController, and that controller receives this
            // object as its handle.
            controllPlane.GetComponent<DianNengBiaoController>().SetCharcaterHandle(this);

            // All five dials start at 0 in app mode, so with rest values 3, 2, 4, 6 and 8 they
            // turn by -108, -72, -144, -216 and -288 degrees.
            SetWheelValue(1, 0);
            SetWheelValue(2, 0);
            SetWheelValue(3, 0);
            SetWheelValue(4, 0);
            SetWheelValue(5, 0);

            DOShowCharacter(characterScale);
        }
        /// <summary>
        /// 设置指针指向数字
        /// </summary>
        /// <param name="name">指针名字</param>
        /// <param name="value">将指针转动指向的数字</param>
        /// <param name="initValue">指针的原始值，一般为0，当0换算到正确的按键上的时,固定值</param>
        private void ChangeWheelValue(string name, int value, int initValue)
        {
            // GameObject.Find only returns active objects, so a dial that is hidden at this moment
            // is skipped without any error.
            GameObject go = GameObject.Find(name);
            if (go == null)
            {
                return;
            }
            //也可以根据每个脚本单独定制第二个值(初始值)
            int orginTipValue = 0;
            // Each digit is 36 degrees on the local x axis, a tenth of a turn; for example,
            // pan_1000 set to 0 with rest value 3 gives (0 - 3) * 36 = -108 degrees.
            int result = (value - initValue - orginTipValue) * 36;
            go.transform.localEulerAngles = new Vector3(result, 0, 0);
        }

        protected override void OpenAnimEnd()
        {
            // Once the opening animation ends, dianbiao plays with StopAll.
            PlayAnim("dianbiao", 0.5f, UnityEngine.PlayMode.StopAll);
        }

        protected override void OnStart()
        {
            // The panels are fetched once here, and InitCharacter, Up and Down skip any panel that
            // came back null.
            _OperatePanel = GetUIViewT<MechanicalEfficiencyPulleyOperatePanel>(UIPanelName.OperatePanel);
            _ShowPanel = GetUIViewT<MechanicalEfficiencyPulleyShowPanel>(UIPanelName.ShowPanel);
            _GuidePanel = GetUIViewT<PhysicsGuidePanel>(UIPanelName.GuidePanel);

            SetObjActive(xijie, false);
            SetObjActive(benzi, false);
            SetObjActive(ickadiannengbiao, false);
            SetObjActive(rili, false);
            SetObjActive(controllPlane, false);
            SetObjActive(shuziunPlane, false);
            // At start only jiaoliudian is hidden, and RawImage keeps whatever state the scene
            // gives it.
            GameObject jiaoliudian1 = yanshi.transform.Find("Nested_IAM[0]/Nested_IAM[2]/frame/jiaoliudian").gameObject;
            if (jiaoliudian1)
            {
                SetObjActive(jiaoliudian1, false);
            }
            for (int i = 0; i < selectInfos.Length; i++)
            {
                SetObjActive(selectInfos[i], false);
            }
        }

        
    }
}
