using System.Globalization;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using Xunit;

public class MiniGameTests : GameTest
{
    public MiniGameTests()
    {
        Run("tap UISceneManager ButtonClick 1");
    }

    [Fact]
    public void ClickerPaysTapsUpToTheCapOnClaim()
    {
        Run("tap ClickerScript StartGame");
        Assert.Equal("<color=#736e9d>Your level:</color> 1", Text("levelText"));
        Assert.Equal("per tap: <color=#7bd16c>$</color>0.03", Text("perTapText"));
        Assert.Equal("critical: <color=#EB5D0B>1%</color>", Text("criticalText"));
        Random.InitState(35); // the first roll in 0..99 is 1, over the 1% critical chance
        Run("tap ClickerScript OnPointerClick");
        Assert.Equal("$0.03", Text("TotalMoney"));

        for (int i = 0; i < 100; i++) Run("tap ClickerScript OnPointerClick");
        double earned = double.Parse(Text("TotalMoney").Substring(1), CultureInfo.InvariantCulture);
        Assert.InRange(earned, 2, 2.06);
        Run("tap ClickerScript ClaimButton");
        Assert.Equal(25 + earned, Money, 2);
        Assert.Equal("$0.00", Text("TotalMoney"));

        for (int claim = 2; claim <= 12; claim++)
        {
            Assert.False(Printed("Ad: interstitial"));
            Run("tap ClickerScript OnPointerClick", "tap ClickerScript ClaimButton");
        }
        Assert.True(Printed("Ad: interstitial"));
    }

    [Fact]
    public void FortuneWheelDealsThreeCardsAndGivesTheFirstPicked()
    {
        FortuneScript fortune = On<FortuneScript>();
        Run("tap FortuneScript SpinButton");
        Assert.True(fortune.CardsPanel.activeSelf);
        Assert.Equal("Choose one card!", Text("InfoText"));

        Item picked = fortune.CardImages[1].GetComponent<CardItem>().GetItem();
        Run("tap FortuneScript CardClick 1", "tap FortuneScript CardClick 0");
        Assert.Equal("Check other cards!", Text("InfoText"));
        Assert.Equal(0, fortune.ConfirmButton.transform.localScale.x);
        Run("tap FortuneScript CardClick 2");
        Assert.True(fortune.ConfirmButton.activeSelf);
        Assert.Equal(1, fortune.ConfirmButton.transform.localScale.x);
        Assert.Equal(3, Show().Count(t => t.StartsWith("SkinValue: ")));

        QuickTap(fortune.ConfirmButton, fortune.ConfirmClick);
        QuickTap(fortune.ConfirmButton, fortune.ConfirmClick);
        Engine.RunUntilIdle();
        Assert.False(fortune.CardsPanel.activeSelf);
        if (picked.name == "money") Assert.Equal(25 + picked.price, Money, 6);
        else Assert.Equal(new[] { picked.id }, Game.Player.items);
        Assert.True(fortune.SpinBtn.interactable);
    }

    [Fact]
    public void RewardedVideoBoostsTheNextFiveSpins()
    {
        FortuneScript fortune = On<FortuneScript>();
        int tweens = 0;
        Run("tap FortuneScript RewardButton");
        Assert.True(Printed("Ad: rewarded video fortune"));
        for (int spin = 1; spin <= 5; spin++)
        {
            Assert.True(fortune.BoostText.activeSelf);
            Run("tap FortuneScript SpinButton", "tap FortuneScript CardClick 0", "tap FortuneScript CardClick 1", "tap FortuneScript CardClick 2");
            Item card = fortune.CardImages[0].GetComponent<CardItem>().GetItem();
            if (card.name == "money") Assert.True(card.price >= 100);
            Run("tap FortuneScript ConfirmClick");
            if (spin == 1) tweens = DOTween.TotalActiveTweens();
            Assert.Equal(tweens, DOTween.TotalActiveTweens());
        }
        Assert.False(fortune.BoostText.activeSelf);
    }
}
