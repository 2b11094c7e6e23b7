using DG.Tweening;
using DRASALOR.App;
using UnityEngine;
using UnityEngine.UI;
using DRASALOR.Core;

namespace DRASALOR.EVVETO
{
    public class OhmAnimaEvents : MonoBehaviour
    {
        public Text I;
        public Text U;
        public Transform oumuBG;
        public Transform Ibg;
        public Transform Ubg;
        /// <summary>
        /// Also shows oumuBG, which no other method here changes.
        /// </summary>
        public void changeIUoumu()
        {
            I.text = "电流I";
            U.text = "电压U";
            oumuBG.gameObject.SetActive(true);
            Ibg.gameObject.SetActive(true);
            Ubg.gameObject.SetActive(true);
        }

        /// <summary>
        /// Hides only the two label backgrounds; the texts and oumuBG keep their state.
        /// </summary>
        public void CloseTag()
        {
            Ibg.gameObject.SetActive(false);
            Ubg.gameObject.SetActive(false);
        }

        public void changIU()
        {
            I.text = "I=0.3A";
            U.text = "U=1.5V";
            Ibg.gameObject.SetActive(true);
            Ubg.gameObject.SetActive(true);
        }
        public void changIU1()
        {
            I.text = "I=0.15A";
            U.text = "U=1.5V";
            Ibg.gameObject.SetActive(true);
            Ubg.gameObject.SetActive(true);
        }
        public void changIU2()
        {
            I.text = "I=0.1A";
            U.text = "U=1.5V";
            Ibg.gameObject.SetActive(true);
            Ubg.gameObject.SetActive(true);
        }
        public void changeIU3()
        {
            I.text = "I=0.1A";
            U.text = "U=1V";
            Ibg.gameObject.SetActive(true);
            Ubg.gameObject.SetActive(true);
        }
        public void changeIU4()
        {
            I.text = "I=0.2A";
            U.text = "U=2V";
            Ibg.gameObject.SetActive(true);
            Ubg.gameObject.SetActive(true);
        }
        public void changeIU5()
        {
            I.text = "I=0.3A";
            U.text = "U=3V";
            Ibg.gameObject.SetActive(true);
            Ubg.gameObject.SetActive(true);
        }




    }
}
