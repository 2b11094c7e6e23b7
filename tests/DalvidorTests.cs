// DALVIDOR lessons and the inverted pot: each lesson's scene opens through the rig, and one of its
// own steps is driven through the handler its button or drag calls.
using System.Collections.Generic;
using DALVIDOR;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class DalvidorTests
    {
        readonly List<string> errors = new List<string>();

        void Open(string scene)
        {
            EngineLoop.Reset();
            EngineLoop.Log = s => { if (s.Contains("Exception")) errors.Add(s); };
            Host.DalvidorRig.Register();
            SceneManager.LoadScene(scene);
            EngineLoop.RunFrames(5);
        }

        [Theory]
        [InlineData("GDB_StartApp")]
        [InlineData("ZNC_StartApp")]
        [InlineData("SC_UIPage")]
        [InlineData("QYL_UIPanel")]
        [InlineData("LockStartApp")]
        [InlineData("Stl_AppStart")]
        [InlineData("NaMainPage")]
        [InlineData("ElementModelManager")]
        [InlineData("DGH_StartApp")]
        public void LessonOpens(string scene)
        {
            Open(scene);
            Assert.True(errors.Count == 0, string.Join("\n", errors));
        }

        static T Find<T>() where T : Object
        {
            return Object.FindObjectOfType<T>();
        }

        [Fact]
        public void GuideCarRunsForwardWhileHeld()
        {
            Open("ZNC_StartApp");
            var page = Find<ZNC_UIPage>();
            page.upBtn.onPressDown();
            EngineLoop.RunFrames(3);
            var car = GuideCarController.Instance;
            Assert.True(car.isMove);
            Assert.True(car.mainModel.GetComponent<Animation>().IsPlaying("Run"));
            Assert.Contains("直行", page.panels[2].mainTxt.text);
            page.upBtn.onPressUp();
            Assert.False(car.isMove);
            Assert.Empty(errors);
        }

        [Fact]
        public void WrongDragLeavesPartOut()
        {
            Open("ZNC_StartApp");
            var car = GuideCarController.Instance;
            var part = car.models[0];
            part.modelName = "part0";
            car.StartDrag(part.modelName);
            car.EndDrag(part.modelName);
            Assert.False(part.isinstall);
            Assert.False(part.gameObject.activeSelf);
            Assert.False(car.AllCompleted());
        }

        [Fact]
        public void StructureStepPastTheLastWraps()
        {
            Open("ZNC_StartApp");
            var page = Find<ZNC_UIPage>();
            page.structureBtn.onClick.Invoke();
            for (int i = 0; i < 8; i++)
                page.nextBtn.onClick.Invoke();
            Assert.Equal("1/8", page.panels[1].numberTxt.text);
        }

        [Fact]
        public void WinnowingFanWindButtonRaisesWind()
        {
            Open("SC_UIPage");
            var page = Find<SC_UIPage>();
            page.principleBtn.onClick.Invoke();
            page.addWindBtn.onClick.Invoke();
            Assert.Equal(1, SC_Controller.Instance.windLevel);
            Assert.Equal("风力：弱", page.riceInfo.windTxt.text);
            Assert.Equal(1f, page.riceInfo.windSlider.value);
            Assert.Contains("太弱", page.panels[2].mainTxt.text);
        }

        [Fact]
        public void PloughOperationEndsWithPopup()
        {
            Open("QYL_UIPanel");
            var page = Find<QYL_UIPanel>();
            page.principleBtn.onClick.Invoke();
            Assert.True(QYL_Controller.Instance.gameAni.IsPlaying("Plough"));
            Assert.True(EngineLoop.RunUntil(() => page.landFinishUI.activeSelf, 10));
        }

        [Fact]
        public void InvertedPotStructurePageCounts()
        {
            Open("DGH_StartApp");
            var page = Find<DGH_UIPage>();
            page.structureBtn.onClick.Invoke();
            page.nextBtn.onClick.Invoke();
            Assert.Equal("2/" + DGH_InfoData.pageInfosDic["结构"].mainStr.Length, page.panels[1].numberTxt.text);
            Assert.Empty(errors);
        }
    }
}
