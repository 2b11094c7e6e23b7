// The start: the splash restores the stored session and hands over to LoginScene.
using UnityEngine;
using Xunit;

namespace Tests
{
    public class StartTests : AppTest
    {
        [Fact]
        public void SplashRestoresTokenAndOpensLogin()
        {
            PlayerPrefs.SetString(AppSetting.Token, "42_abc");
            OpenSplash();
            Assert.Equal("42", NewWebRequestModel.UserId);
            Assert.Equal("42_abc", NewWebRequestModel.Token);
        }
    }
}
