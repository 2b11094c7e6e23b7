/*
 * Press-and-hold control for the experiment page. Pointer down puts Sy_ModelController into its
 * accelerate state, sets page info step 1, and starts narration clip 1 unless that clip is already
 * loaded. Pointer up switches the controller to slowing down. Start subscribes to changedText, so
 * when slowing finishes the page returns to step 0 and clip 0 plays.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace DALVIDOR
{
    public class Sy_ExpClickButton : MonoBehaviour,IPointerClickHandler,IPointerDownHandler,IPointerUpHandler {

        [Header("是否处于按下状态：")]
        [SerializeField]
        private bool isDown;

        [Header("按钮最后一次处于按下状态的时间：")]
        [SerializeField]
        private float lastIsDownTime;

        [Header("延迟调用时间：")]
        [SerializeField]
        private float delay = 0.2f;

        public Sy_MainPage syPage;

        // Use this for initialization
        void Start () {
            // Uses += so that any other subscribers on the delegate remain; the handler runs each
            // time the controller finishes slowing down.
            Sy_ModelController.Instance.changedText += () => {
                syPage.SetPageInfo(UIPageType.实验, 0);
                GameObject.Find("UIinterface").SendMessage("playAniClip", 0, SendMessageOptions.DontRequireReceiver);
            };

        }

        // Update is called once per frame
        void Update () {
            // While held, lastIsDownTime is refreshed every delay seconds, 0.2 by default.
            if (isDown && Time.time - lastIsDownTime > delay)
            {
                lastIsDownTime = Time.time;
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            isDown = true;
            lastIsDownTime = Time.time;
            Sy_ModelController.Instance.LightButtonDown();
            syPage.SetPageInfo(UIPageType.实验, 1);

            PeiYinAudioManager PY = GameObject.Find("UIinterface").GetComponent<PeiYinAudioManager>();
            // Compares clip references so that pressing again while clip 1 is loaded does not
            // restart it.
            if (PY.audioPlayer.clip != PY.anuclips[1].ac)
            {
                GameObject.Find("UIinterface").SendMessage("playAniClip", 1, SendMessageOptions.DontRequireReceiver);
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            isDown = false;
            Sy_ModelController.Instance.LightButtonUp();
        }
    }
}
