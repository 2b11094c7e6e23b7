/*
 * Each public method sets one fixed state: niege shows xiao and tongssi shows da. Methods a to e
 * set slider.value to 30 for a and b and to 20 for c, d and e. Of these, a, c and e hide fli,
 * while b and d show it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.EVVETO
{
    public class resEvent : MonoBehaviour
    { 
        
        public Slider slider;
        public Transform fli;
        public Transform da;
        public Transform xiao;
        public void niege()
        {
            xiao.gameObject.SetActive(true);
        }
        public void tongssi()
        {
            da.gameObject.SetActive(true);
        }


        public void a()
        {
            fli.gameObject.SetActive(false);
            slider.value = 30;
        }
        public void b()
        {
            fli.gameObject.SetActive(true);
            slider.value = 30;
        }
        public void c()
        {
            fli.gameObject.SetActive(false);
            slider.value = 20;
        }
        public void d()
        {
            fli.gameObject.SetActive(true);
            slider.value = 20;
        }
        public void e()
        {
            fli.gameObject.SetActive(false);
            slider.value = 20;
        }
    }
    }
