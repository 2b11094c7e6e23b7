/*
 * Scrubs the "Apple" clip with a slider, freezing the model at the slider's time. When the slider
 * reaches the clip's end, the jieshi object is shown and the slider is hidden. The Once button
 * resets the slider and calls ModeManager.Panzhi. The first LeanTouchRotateX is off while
 * scrubbing and comes back on with clicks that are not over UI.
 */
using UnityEngine;
using UnityEngine.UI;
namespace C
{
    public class F_atom : MonoBehaviour
    {
        public Animation anim_Apple;
        float time = 0;
        public Slider sli_01;
        public GameObject jieshi;
        public Button btn_Once;
        public LeanTouchRotateX[] Lean_01;
        void Start()
        {
            sli_01.onValueChanged.AddListener(PlaysilderAnimation);
            btn_Once.onClick.AddListener(Once);
            // The slider's range matches the clip length in seconds, so a slider value is a time
            // in the clip.
            time = anim_Apple["Apple"].length;
            sli_01.maxValue = time;
        }
        public void PlaysilderAnimation(float times)
        {
            Lean_01[0].GetComponent<LeanTouchRotateX>().enabled = false;
            Invoke("PlayAnimation",3f);
            anim_Apple.Play("Apple");
            // Setting the time, enabling the state, sampling and then disabling it poses the model
            // at that moment without letting the clip play on.
            anim_Apple["Apple"].time = times;
            anim_Apple["Apple"].enabled = true;
            anim_Apple.Sample();
            anim_Apple["Apple"].enabled = false;
            anim_Apple["Apple"].time = sli_01.value;
            // Exact equality holds only with the slider at its maximum, which Start set to this
            // same length.
            if (sli_01.value == anim_Apple["Apple"].length)
            {
                GameObject.Find("UIinterface").SendMessage("playAniClip", 1, SendMessageOptions.DontRequireReceiver);
                jieshi.SetActive(true);
                sli_01.gameObject.SetActive(false);
            }
        }
        void Update()
        {
            if(Input.GetMouseButtonDown(0))
            {
                if(!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
                {
                    Lean_01[0].enabled = true;
                }
                else
                {
                    Lean_01[0].enabled = false;
                }
            }
        }

        public void Once()
        {
            // Setting 0 raises onValueChanged when the value was not already 0, which samples the
            // clip's first frame again.
            sli_01.value = 0f;
            jieshi.SetActive(false);
            sli_01.gameObject.SetActive(true);
            ModeManager.Instance.Panzhi();
        }
    }
}
