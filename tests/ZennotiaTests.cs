// Tests of the ZENNOTIA/SM/SN/Shuinian/ShuiDui/jixie lessons: each opens its scene through ZennotiaRig
// (the AR host's skybox start runs one frame after the load), then drives a step through the
// handler its button calls.
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using ZENNOTIA;

namespace Tests
{
    public class ZennotiaTests
    {
        static void Open(string scene)
        {
            EngineLoop.Reset();
            Host.ZennotiaRig.Register();
            SceneManager.LoadScene(scene);
            EngineLoop.RunFrames(5);
        }

        static jixie.UIBaseMachine Page()
        {
            return Object.FindObjectOfType<jixie.UIBaseMachine>();
        }

        // The jixie page base: the structure button opens page 1 of 5, next goes on, and next past
        // the last page wraps to the first.
        [Theory]
        [InlineData("SMStartApp")]
        [InlineData("LGSCStartApp")]
        [InlineData("StartAppShuinian")]
        [InlineData("StartAppShuiDui")]
        public void StructurePagesWrap(string scene)
        {
            Open(scene);
            jixie.UIBaseMachine ui = Page();
            ui.structBtn.onClick.Invoke();
            EngineLoop.Step();
            Assert.Equal("1/5", ui.structPageTips[1].text);
            ui.nextBtn.onClick.Invoke();
            Assert.Equal("2/5", ui.structPageTips[1].text);
            for (int i = 0; i < 4; i++)
                ui.nextBtn.onClick.Invoke();
            Assert.Equal("1/5", ui.structPageTips[1].text);
            Assert.True(ui.backBtn.gameObject.activeSelf);
        }

        // LGSC: a tap on the left pedal runs the wheel and, half a second later, hands the turn to
        // the right pedal.
        [Fact]
        public void LgscPedalRunsTheWheel()
        {
            Open("LGSCStartApp");
            var ui = LGSCMainUIManager.Instance;
            ui.experimentBtn.onClick.Invoke();
            ui.Btn_Zuo.onClick.Invoke();
            Assert.True(LGSCModeManager.Instance.Anim_Model.IsPlaying("运行动画"));
            EngineLoop.RunFrames(20);
            Assert.False(ui.Btn_Zuo.interactable);
            Assert.True(ui.Btn_You.interactable);
        }

        // Shuinian: on the experiment page, adding water goes to step 2 and enables removing.
        [Fact]
        public void ShuinianAddWater()
        {
            Open("StartAppShuinian");
            var ui = MainUISuinian.Instance;
            ui.experimentBtn.onClick.Invoke();
            Assert.False(ui.Btn_Jian.interactable);
            ui.Btn_Jia.onClick.Invoke();
            Assert.Equal(2, ui.IndexJia);
            Assert.True(ui.Btn_Jian.interactable);
        }

        // SM: the drum button shows the run button with a full fill.
        [Fact]
        public void SmDrumShowsRunButton()
        {
            Open("SMStartApp");
            var ui = SMMainUI.Instance;
            ui.Btn_GUwu.onClick.Invoke();
            Assert.True(ui.Btn_Zhuandong.gameObject.activeSelf);
            Assert.Equal(1f, ui.Btn_Zhuandong.image.fillAmount);
        }
    }
}
