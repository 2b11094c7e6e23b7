/*
 * Lets a slider scrub one of four lever-balance clips by hand. Each of playa, playB,
 * changePointAfama2 and changePointBfama2 sets exactly one of four flags, starts its clip frozen
 * at speed 0 and rescales the slider to the clip length. changValue then moves that clip to the
 * slider value. The static istext flags are shared by every instance.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.EVVETO
{
    public class LeverAnimaEvent : MonoBehaviour
    {

        bool pointaa;
        bool pointbb;
        bool pointa;
        bool pointb;
        public Text[] text_1;
        public Text[] text_2;
        public Text[] text_3;
        public Text[] text_4;
        public static bool istext1;
        public static bool istext2;
        public static bool istext3;
        public static bool istext4;
        public Slider slider;
        public Animation animationl;
        // Use this for initialization
        void Start()
        {
            slider.onValueChanged.AddListener(changValue);

        }

        /// <summary>
        /// The value is in seconds because maxValue is the clip length. On a 10-second clip, a
        /// value of 2.5 shows the frame 2.5 seconds in. Before any play method runs, all flags are
        /// false and moving the slider changes nothing.
        /// </summary>
        void changValue(float arg0)
        {
            if (pointa)
            {
                animationl["LeverBalance"].time = slider.value;
            }
            if (pointb)
            {
                animationl["LeverBalance20"].time = slider.value;
            }
            if (pointaa)
            {
                animationl["LeverBalance2"].time = slider.value;
            }
            if (pointbb)
            {
                animationl["LeverBalance202"].time = slider.value;

            }
        }

        // Update is called once per frame
        void Update()
        {
            // Sets istext1 while the point-a clip is scrubbed to exactly 6, and nothing here
            // clears it.
            if (pointa && slider.value == 6)
            {
                istext1 = true;
            }
        }

        public void showtext1()
        {

        }
        public void showtext2()
        {
            istext2 = true;
        }
        public void showtext3()
        {
            istext3 = true;
        }
        public void showtext4()
        {
            istext4 = true;
        }
        /// <summary>
        /// Selects the two-weight clip at point a. Speed 0 keeps it from advancing after Play, so
        /// only the slider moves it.
        /// </summary>
        public void changePointAfama2()
        {
            pointbb = false;
            pointa = false;
            pointb = false;
            pointaa = true;
            animationl.Play("LeverBalance2");
            slider.value = 0;
            slider.gameObject.SetActive(true);
            slider.maxValue = animationl["LeverBalance2"].length;
            animationl["LeverBalance2"].speed = 0;
        }

        public void changePointBfama2()
        {
            pointbb = true;
            pointa = false;
            pointb = false;
            pointaa = false;
            animationl.Play("LeverBalance202");
            slider.value = 0;
            slider.gameObject.SetActive(true);
            slider.maxValue = animationl["LeverBalance202"].length;
            animationl["LeverBalance202"].speed = 0;
        }
        public void playa()
        {
            animationl.Play("LeverBalance");
            pointa = true;
            slider.value = 0;
            pointb = false;
            pointbb = false;
            pointaa = false;
            slider.gameObject.SetActive(true);
            slider.maxValue = animationl["LeverBalance"].length;
            animationl["LeverBalance"].speed = 0;
        }
        public void playB()
        {
            pointbb = false;
            pointaa = false;
            animationl.Play("LeverBalance20");
            slider.value = 0;
            pointa = false;
            pointb = true;
            slider.gameObject.SetActive(true);
            slider.maxValue = animationl["LeverBalance20"].length;
            animationl["LeverBalance20"].speed = 0;
        }
    }
}
