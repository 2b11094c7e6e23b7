/*
 * Lets the user pick a speed as slider value 1 to 5 and then shows a running count for it.
 * Releasing the slider calls closeall, which restarts the uniform7 clip on all at 0.5 times the
 * value and enables counting. Update then advances _time by 9 per real second, writing its whole
 * part to text, until it reaches 270 divided by the value. repick returns to the choice with the
 * slider at 0, the panel shown and counting off.
 */
using DRASALOR.App;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DRASALOR.EVVETO
{
    public class UniforOperatePanel : PhysicsUIBase
    {
        public Button btn_chooseSpeed;
        public Slider slider;
        public Transform panel;
        /// <summary>
        /// Value shown in text. It is reset by repick and by each release on values 1 to 5.
        /// </summary>
        private float _time;

        public Transform all;


        protected override void OnStart()
        {
            btn_chooseSpeed.onClick.AddListener(openBg);
            AddPointerUpEvent(slider.transform, closeall);
        }
        public TextMesh text;
        private bool isopen = false;

        /// <summary>
        /// Toggles panel, with isopen recording whether it is open.
        /// </summary>
        void openBg()
        {
            if (!isopen)
            {
                SetObjActive(panel, true);
                isopen = true;
                return;
            }
            else if (isopen)
            {
                SetObjActive(panel, false);
                isopen = false;
                return;
            }
        }


        /// <summary>
        /// Called by UniformController when a stage starts. Afterwards slider value 0 matches no
        /// branch in Update or closeall, so nothing counts until a value from 1 to 5 is released.
        /// </summary>
        public void repick()
        {
            _time = 0;
            SetObjActive(btn_chooseSpeed, false);
            SetObjActive(panel, true);
            slider.value = 0;
            canChange = false;
            isopen = false;
        }


        bool canChange = false;
        /// <summary>
        /// Compares exact slider values, so it counts only for values 1 to 5 and only while
        /// canChange is set. Example: value 2 adds 9 per second, reaches 135 after 15 seconds, is
        /// clamped there and clears canChange, so later frames do nothing.
        /// </summary>
        private void Update()
        {
            if (slider.value == 1 && canChange)
            {
                _time += Time.deltaTime * 9;
                text.text = (int)_time + "s";
                if (_time >= 270)
                {
                    _time = 270;
                    canChange = false;
                    return;
                }
            }
            else if (slider.value == 2 && canChange)
            {
                _time += Time.deltaTime * 9;
                text.text = (int)_time + "s";
                if (_time >= 135)
                {
                    _time = 135;
                    canChange = false;
                    return;
                }
            }
            else if (slider.value == 3 && canChange)
            {
                _time += Time.deltaTime * 9;
                text.text = (int)_time + "s";
                if (_time >= 90)
                {
                    _time = 90;
                    canChange = false;
                    return;
                }
            }
            else if (slider.value == 4 && canChange)
            {
                _time += Time.deltaTime * 9;
                text.text = (int)_time + "s";
                // For value 4 the target 67.5 isn't whole, so the check stops at 67 and the text
                // is written directly. _time itself is left where it crossed.
                if (_time >= 67)
                {
                    canChange = false;
                    text.text = "67.5s";
                    return;
                }
            }
            else if (slider.value == 5 && canChange)
            {
                _time += Time.deltaTime * 9;
                text.text = (int)_time + "s";
                if (_time >= 54)
                {
                    _time = 54;
                    canChange = false;
                }
            }
        }
        /// <summary>
        /// Pointer-up handler on the slider. Values 1 to 5 set the uniform7 speed to 0.5, 1, 1.5, 2
        /// or 2.5 and rewind it to time 0 before playing, so each new choice restarts the clip.
        /// Every release then hides the panel and sets canChange, so counting resumes from _time.
        /// </summary>
        void closeall(UnityEngine.EventSystems.PointerEventData arg0)
        {
            if (slider.value == 1)
            {
                _time = 0;
                all.GetComponent<Animation>()["uniform7"].speed = 0.5f;
                all.GetComponent<Animation>()["uniform7"].time = 0;
                playAnima("uniform7");
                SetObjActive(btn_chooseSpeed, false);
                canChange = true;
            }
            else if (slider.value == 2)
            {
                _time = 0;
                all.GetComponent<Animation>()["uniform7"].speed = 1f;
                all.GetComponent<Animation>()["uniform7"].time = 0;
                playAnima("uniform7");
                SetObjActive(btn_chooseSpeed, false);
            }
            else if (slider.value == 3)
            {
                _time = 0;
                all.GetComponent<Animation>()["uniform7"].speed = 1.5f;
                all.GetComponent<Animation>()["uniform7"].time = 0;
                playAnima("uniform7");
                SetObjActive(btn_chooseSpeed, false);
            }
            else if (slider.value == 4)
            {
                all.GetComponent<Animation>()["uniform7"].speed = 2f;
                _time = 0;
                all.GetComponent<Animation>()["uniform7"].time = 0;
                playAnima("uniform7");
                SetObjActive(btn_chooseSpeed, false);
            }
            else if (slider.value == 5)
            {
                _time = 0;
                all.GetComponent<Animation>()["uniform7"].speed = 2.5f;
                all.GetComponent<Animation>()["uniform7"].time = 0;
                playAnima("uniform7");
                SetObjActive(btn_chooseSpeed, false);
            }
            SetObjActive(panel, false);
            isopen = false;
            canChange = true;
        }
        void playAnima(string name)
        {
            all.GetComponent<Animation>().Play(name);
        }

    }
}
