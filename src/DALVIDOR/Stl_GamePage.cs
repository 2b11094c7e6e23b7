/*
 * Game page whose only button cycles a topic text through three prompts. Index chooses the prompt
 * to show, then moves on with wrap-around.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
namespace DALVIDOR {
    public class Stl_GamePage : BaseView {
        public Button dengBtn;

        public Sprite[] imgs;

        public Text topicTxt;

        public int Index;

        // Use this for initialization
        void Start() {
            dengBtn.onClick.AddListener(ChangedButton);
        }

        /// <summary>
        /// Index is read before it moves. 0 shows the first prompt and leaves 1, and 2 shows the
        /// third prompt and wraps to 0. A value above 2 shows the third prompt and stays unchanged.
        /// </summary>
        private void ChangedButton() {
            if (Index == 0) {
                topicTxt.text = "　　酒精灯燃烧过程中，斯特林发动机气缸中的气体经过膨胀，冷却，压缩和吸热的过程，带动飞轮转动。请熄灭酒精灯观察发动机的状态。";
            } else if (Index == 1) {
                topicTxt.text = "　　酒精灯熄灭之后，斯特林发动机热缸余热会使活塞推动曲轴转动一段时间，最终慢慢停止。请点燃酒精灯使热缸升温。";
            } else {
                topicTxt.text = "　　请拨动飞轮，使斯特林发动机开始运转。";
            }
            if (Index <= 2) {
                Index++;
            }
            if (Index == 3) {
                Index = 0;
            }
        }

        #region 重写父类接口
        public override void ShowPage() {
            base.ShowPage();
        }

        public override void HidePage() {
            base.HidePage();
        }
        #endregion
    }
}
