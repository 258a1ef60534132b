using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
    public ShopTests()
    {
        Run("tap UISceneManager ButtonClick 4");
    }

    [Fact]
    public void DailyRewardPaysOnceAndStaysDisabledAfterRestart()
    {
        Run("tap ShopManager DailyClick");
        Assert.InRange(Money, 45, 74);
        Assert.False(Core.shopManager.DailyButton.interactable);
        Assert.False(Core.shopManager.DailyButton2.interactable);
        Restart();
        Assert.False(Core.shopManager.DailyButton.interactable);
        Assert.False(Core.shopManager.DailyButton2.interactable);

        // The clock moved back an hour since the reward: still 19 hours to wait.
        PlayerPrefs.SetString("Daily", System.DateTime.Now.AddHours(1).Ticks.ToString());
        PlayerPrefs.Save();
        Restart();
        Assert.False(Core.shopManager.DailyButton.interactable);
    }

    [Fact]
    public void FollowLinksOpenAndPayOncePerLink()
    {
        Run("tap ShopManager FollowClick 0");
        Assert.True(Printed("Open URL: https://twitter.com/casebattle"));
        Assert.Equal(45, Money);
        Run("tap ShopManager FollowClick 0");
        Assert.Equal(45, Money);
        Run("tap ShopManager FollowClick 2");
        Assert.True(Printed("Open URL: https://www.instagram.com/casebattle"));
        Assert.Equal(65, Money);
        Restart();
        Assert.Equal("", Core.shopManager.FollowTexts[0].text);
        Assert.Equal("", Core.shopManager.FollowTexts[2].text);
        Assert.NotEqual("", Core.shopManager.FollowTexts[1].text);
    }

    [Fact]
    public void PromoCodePaysOnceAndAlertsOtherwise()
    {
        Run("tap TMP_InputField set_text gybyxx", "tap ShopManager PromoClick");
        Assert.Equal(50, Money);
        Assert.True(Printed("Alert: Information: You have earned some money :)"));
        Run("tap ShopManager PromoClick");
        Assert.Equal(50, Money);
        Assert.True(Printed("Alert: Information: You have already used this code."));
        Run("tap TMP_InputField set_text NOCODE", "tap ShopManager PromoClick");
        Assert.Equal(50, Money);
        Assert.True(Printed("Alert: Information: Wrong code, please try again."));
    }

    [Fact]
    public void RewardedVideoPaysByLevel()
    {
        Assert.Equal("WATCH TO GET \n" + Dollars(50), Text("RewardText"));
        Run("tap ShopManager RewardClick");
        Assert.Equal(75, Money);
    }

    [Fact]
    public void RateUsPaysOnceAfterTenCasesOutsideMiniGames()
    {
        Game.Statistics.caseOpened = 10;
        Run("tap UISceneManager ButtonClick 1");
        Assert.Equal(25, Money);
        Run("tap UISceneManager ButtonClick 2");
        Assert.Equal(75, Money);
        Assert.True(Core.uiSceneManager.RateUSPanel.activeSelf);
        Run("tap UISceneManager RateUS");
        Assert.True(Printed("Open URL: https://play.google.com/store/apps/details?id=com.zalsavo.casebattle"));
        Assert.False(Core.uiSceneManager.RateUSPanel.activeSelf);
        Run("tap UISceneManager ButtonClick 3");
        Assert.Equal(75, Money);
    }
}
