// Tests of the top-level lesson scripts of src/, each opened through TopLessonsRig as its scene.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class TopLessonsTests : IDisposable
    {
        public TopLessonsTests()
        {
            EngineLoop.Reset();
            Host.TopLessonsRig.Register();
        }

        public void Dispose()
        {
            EngineLoop.Reset();
        }

        static T Open<T>(string scene) where T : Component
        {
            SceneManager.LoadScene(scene);
            EngineLoop.RunFrames(5);
            return UnityEngine.Object.FindObjectOfType<T>();
        }

        static object Field(object o, string name)
        {
            return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(o);
        }

        static void Call(object o, string method)
        {
            o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(o, null);
            EngineLoop.RunFrames(2);
        }

        // The next button of the introduction pages: page 2 of N, and past the last page back to 1.
        [Theory]
        [InlineData("BallonController", "BallonController")]
        [InlineData("LaunchController", "LaunchController")]
        [InlineData("BeStartManager", "BeMainUI")]
        [InlineData("drasalor_danaoController", "drasalor_danaoController")]
        [InlineData("drasalor_feiController", "drasalor_feiController")]
        [InlineData("drasalor_gugeController", "drasalor_gugeController")]
        [InlineData("drasalor_xiaohuaController", "drasalor_xiaohuaController")]
        [InlineData("drasalor_xueyexunhuanController", "drasalor_xueyexunhuanController")]
        [InlineData("drasalor_jilongController", "drasalor_jilongController")]
        public void NextPageShowsItsNumberAndWraps(string scene, string ui)
        {
            Component c = Open<Component>(scene);
            c = GameObject.Find(ui).GetComponent(ui);
            int n = ((Array)Field(c, "introduceTxts")).Length;
            Text progress = (Text)Field(c, "progressText");
            Call(c, "nextZhishi");
            Assert.Equal("2/" + n, progress.text);
            for (int i = 1; i < n; i++)
                Call(c, "nextZhishi");
            Assert.Equal("1/" + n, progress.text);
        }

        [Fact]
        public void CardGameMatchesAPairAndWinsAfterTen()
        {
            GameManager game = Open<GameManager>("GameManager");
            game.RePlay();
            EngineLoop.RunFrames(1);
            Card[] cards = game.CardsView.GetComponentsInChildren<Card>();
            Assert.Equal(20, cards.Length);
            Assert.Equal("60s", game.timeText.text);
            // A card turned up can't be clicked again, so it is never its own pair.
            Card first = cards[0];
            first.cardBtn.onClick.Invoke();
            Assert.False(first.cardBtn.interactable);
            foreach (int id in cards.Select(c => c.ID).Distinct().ToArray())
            {
                Card[] pair = cards.Where(c => c.ID == id).ToArray();
                foreach (Card c in pair)
                    if (c.cardBtn.interactable)
                        c.cardBtn.onClick.Invoke();
                EngineLoop.RunFrames(20);
                Assert.All(pair, c => Assert.Equal(game.SuccessSprites[id], c.cardImg.sprite));
            }
            Assert.True(game.dialog.activeSelf);
            Assert.True(game.victoryImg.activeSelf);
        }

        [Fact]
        public void CardGameWrongPairTurnsBackOnTheThirdClick()
        {
            GameManager game = Open<GameManager>("GameManager");
            game.RePlay();
            EngineLoop.RunFrames(1);
            Card[] cards = game.CardsView.GetComponentsInChildren<Card>();
            Card a = cards[0];
            Card b = cards.First(c => c.ID != a.ID);
            Card third = cards.First(c => c != a && c != b);
            a.cardBtn.onClick.Invoke();
            b.cardBtn.onClick.Invoke();
            EngineLoop.RunFrames(20);
            Assert.Equal(game.FrontSprites[b.ID], b.cardImg.sprite);
            third.cardBtn.onClick.Invoke();
            Assert.Equal(game.BackSprite, a.cardImg.sprite);
            Assert.Equal(game.BackSprite, b.cardImg.sprite);
            Assert.True(a.cardBtn.interactable);
        }

        [Fact]
        public void HLPTypePageShowsTheFirstTypeModel()
        {
            HLPMainUI ui = Open<HLPMainUI>("HLPMainUI");
            ui.Show();
            ui.Btn_Leixing.onClick.Invoke();
            Assert.True(ui.Panel[1].activeSelf);
            Assert.False(ui.Panel[0].activeSelf);
            Assert.Equal("　　" + ui.Star_Leixing[0], ui.Text_Leixing.text);
            ui.Btn_You.onClick.Invoke();
            Assert.Equal("　　" + ui.Star_Leixing[1], ui.Text_Leixing.text);
            Assert.True(HLPModelManager.Instance.LupPan[1].activeSelf);
            Assert.False(HLPModelManager.Instance.LupPan[0].activeSelf);
        }
    }
}
