/*
 * Drives the App-mode slider panel. Releasing the slider resets the controller's shared isStart
 * flag, plays "Take60-0" on all, and hides the panel and its highlight. Moving the slider named
 * "01" sets the "diancitieapp" clip time, in seconds, from the slider field.
 */
using HighlightPlus;
using DRASALOR.App;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


namespace DRASALOR.EVVETO
{
    public class DianCiTieOperatePanel : PhysicsUIBase
    {
        [Foldout("Evveto", true)]
        public Slider[] Sliders;
        public Slider slider;
        public Transform panel;
        public Transform huaDong;
        public Transform all;
        public Text bt1;
        public Text bt2;

        protected override void OnStart() //所有操作挂载UI物体都放在OnStart()函数里面
        {
            AddPointerUpEvent(slider.transform, closeall);
             foreach (Slider item in Sliders)
             {
                 // foreach gives each iteration its own item, so each listener passes its own
                 // slider as the sender.
                 item.onValueChanged.AddListener(value => OnSliderValueChange(value, item));
             }
        }
        void closeall(PointerEventData arg0)
        {

            // Lets the next button3 click in the controller play its panel clip again. The
            // controller binds showBt1Num to the end of a clip named "Take60-0".
            DianCiTieController.isStart = true;
            playAnima("Take60-0");
           
            huaDong.GetComponent<UIFollow>().enabled = false;
            SetObjActive(panel, false);
           huaDong.GetComponent<HighlightEffect>().enabled = false;
            
        }




        void OnSliderValueChange(float value, Slider EventSender)
        {
            string sliderName = EventSender.name;
            if (sliderName == "01")
            {

                all.GetComponent<Animation>()["diancitieapp"].time = slider.GetComponent<Slider>().value;
                all.GetComponent<Animation>().Play("diancitieapp");
 
            }

        }

        void playAnima(string name)
        {
            all.GetComponent<Animation>().Play(name);
        }

    }
}
