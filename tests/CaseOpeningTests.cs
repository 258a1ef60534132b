using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using Xunit;

public class CaseOpeningTests : GameTest
{
    CaseData Open(string name, int count = 1)
    {
        Run("tap CaseItem#" + CaseIndex(name) + " CaseClick");
        if (count > 1) Run("tap CaseBuyPanel ChangeCasesCount " + count);
        Run("tap CaseBuyPanel OpenCase");
        return Case(name);
    }

    [Fact]
    public void OneCaseRollsKeepsAndReturnsToTheMarket()
    {
        Game.Statistics.caseOpened = 249;
        Run("tap CaseItem#" + CaseIndex("Budget Case") + " CaseClick");
        CaseBuyPanel buy = Core.caseOpenerManager.casePanel.caseBuyPanel;
        QuickTap(buy.OpenButton.gameObject, buy.OpenCase);
        Run("wait 0.1");
        CaseData budget = Case("Budget Case");
        Assert.Contains(Show(), t => t.EndsWith(": -$" + budget.casePrice.ToString("0.00")));
        Engine.RunUntilIdle();
        Assert.Equal(25 - budget.casePrice, Money, 6);
        Assert.Equal(250, Game.Statistics.caseOpened);
        Assert.Equal(budget.casePrice, Game.Statistics.caseSpent, 6);
        Assert.Equal("<color=#736e9d>LVL:</color> 2", Text("Level"));

        Item won = Game.db.Items.Find(i => i.name.Replace("(", "\n(") == Text("WinnerText"));
        Assert.Equal(won.price, Game.Statistics.caseReceived, 6);
        Assert.Equal("SELL FOR " + Dollars(won.price), Text("SellText"));
        Assert.True(Core.caseOpenerManager.casePanel.caseBuyPanel.caseOneRoll.KeepButton.activeSelf);

        Run("tap CaseOneRoll KeepBtn");
        Assert.Equal(new List<int> { won.id }, Game.Player.items);
        Assert.True(Core.caseOpenerManager.MainMenu.activeSelf);
        Assert.False(Core.caseOpenerManager.casePanel.gameObject.activeSelf);
    }

    [Fact]
    public void SellingTheWonSkinPaysItsPrice()
    {
        Open("Budget Case");
        double before = Money;
        Item won = Game.db.Items.Find(i => i.name.Replace("(", "\n(") == Text("WinnerText"));
        Run("tap CaseOneRoll SellBtn");
        Assert.Equal(before + won.price, Money, 6);
        Assert.Empty(Game.Player.items);
        Assert.True(Core.caseOpenerManager.MainMenu.activeSelf);
    }

    [Fact]
    public void SeveralCasesSellAllOrKeepAll()
    {
        Open("Budget Case", 3);
        CaseMoreRoll more = Core.caseOpenerManager.casePanel.caseBuyPanel.caseMoreRoll;
        Assert.True(more.SellButton.activeSelf && more.KeepButton.activeSelf);
        Assert.Equal(3, Game.Statistics.caseOpened);
        double before = Money;
        double total = Game.Statistics.caseReceived;
        Assert.Equal("SELL ALL (" + Dollars(total) + ")", Text("SellText"));
        Run("tap CaseMoreRoll SellAllBtn");
        Assert.Equal(before + total, Money, 6);
        Assert.True(Core.caseOpenerManager.MainMenu.activeSelf);

        Open("Budget Case", 4);
        Run("tap CaseMoreRoll KeepAllBtn");
        Assert.Equal(4, Game.Player.items.Count);
    }

    [Fact]
    public void SeveralCasesDecidedOneByOne()
    {
        Open("Budget Case", 2);
        Run("tap CaseMoreRoll SellOneBtn", "tap CaseMoreRoll SellOneBtn");
        int tweens = DOTween.TotalActiveTweens();
        Open("Budget Case", 2);
        double before = Money;
        Item first = Game.db.Items.Find(i => i.name.Replace("(", "\n(") == Text("SellPanelItemText"));
        Run("tap CaseMoreRoll KeepOneBtn");
        Item second = Game.db.Items.Find(i => i.name.Replace("(", "\n(") == Text("SellPanelItemText"));
        Assert.True(Core.caseOpenerManager.casePanel.gameObject.activeSelf);
        Run("tap CaseMoreRoll SellOneBtn");
        Assert.Equal(new List<int> { first.id }, Game.Player.items);
        Assert.Equal(before + second.price, Money, 6);
        Assert.True(Core.caseOpenerManager.MainMenu.activeSelf);
        Assert.Equal(tweens, DOTween.TotalActiveTweens());
    }

    [Fact]
    public void TapsBeforeThePanelClosesDecideOnce()
    {
        CaseOneRoll one = Core.caseOpenerManager.casePanel.caseBuyPanel.caseOneRoll;
        Open("Budget Case");
        double before = Money;
        QuickTap(one.KeepButton, one.KeepBtn);
        QuickTap(one.KeepButton, one.KeepBtn);
        QuickTap(one.SellButton, one.SellBtn);
        Engine.RunUntilIdle();
        Assert.Single(Game.Player.items);
        Assert.Equal(before, Money, 6);

        CaseMoreRoll more = Core.caseOpenerManager.casePanel.caseBuyPanel.caseMoreRoll;
        double received = Game.Statistics.caseReceived;
        Open("Budget Case", 2);
        before = Money;
        QuickTap(more.SellButton, more.SellAllBtn);
        QuickTap(more.SellButton, more.SellAllBtn);
        QuickTap(more.KeepButton, more.KeepAllBtn);
        QuickTap(more.SellPanel, more.KeepOneBtn);
        Engine.RunUntilIdle();
        Assert.Single(Game.Player.items);
        Assert.Equal(before + Game.Statistics.caseReceived - received, Money, 6);

        Open("Budget Case", 2);
        Run("tap CaseMoreRoll KeepOneBtn");
        before = Money;
        Item second = Game.db.Items.Find(i => i.name.Replace("(", "\n(") == Text("SellPanelItemText"));
        QuickTap(more.SellPanel, more.SellOneBtn);
        QuickTap(more.SellButton, more.SellAllBtn);
        Engine.RunUntilIdle();
        Assert.Equal(2, Game.Player.items.Count);
        Assert.Equal(before + second.price, Money, 6);
    }

    [Theory]
    [InlineData(-1, "Rare")]
    [InlineData(-2, "Knife")]
    [InlineData(-3, "Glove")]
    public void PlaceholderBecomesARealRareSkin(int placeholder, string kind)
    {
        CaseOneRoll one = Core.caseOpenerManager.casePanel.caseBuyPanel.caseOneRoll;
        one.SetAll(new List<int> { 13 }, Game.db.GetItem(placeholder));
        Engine.RunUntilIdle();
        Item shown = Game.db.Items.Find(i => i.name.Replace("(", "\n(") == one.WinnerText.text);
        Assert.True(kind == "Rare" ? Game.db.Rare.Contains(shown) : shown.weapon_type == kind);

        CaseMoreRoll more = Core.caseOpenerManager.casePanel.caseBuyPanel.caseMoreRoll;
        more.SetAll(new List<int> { 13 }, new[] { Game.db.GetItem(placeholder), Game.db.GetItem(13) }, 2);
        Engine.RunUntilIdle();
        more.KeepAllBtn();
        Assert.Contains(Game.db.GetItem(Game.Player.items[0]), Game.db.Rare);
    }

    [Fact]
    public void TooLittleMoneyOpensNothing()
    {
        Run("tap CaseItem#" + CaseIndex("Elite Case") + " CaseClick");
        Assert.True(Case("Elite Case").casePrice > Money);
        Assert.False(Core.caseOpenerManager.casePanel.caseBuyPanel.OpenButton.interactable);
        Run("tap CaseBuyPanel OpenCase");
        Assert.Equal(25, Money);
        Assert.Equal(0, Game.Statistics.caseOpened);
    }

    [Fact]
    public void EverySixthPurchaseShowsAnInterstitial()
    {
        for (int i = 0; i < 6; i++)
        {
            Open("Budget Case");
            Assert.Equal(i == 5, Printed("Ad: interstitial"));
            Run("tap CaseOneRoll SellBtn");
        }
    }

    [Fact]
    public void RollCaseDrawsInProportionToWeight()
    {
        var weights = new List<double> { 1, 3, 0, 6 };
        var counts = new int[4];
        for (int i = 0; i < 20000; i++) counts[Core.caseOpenerManager.RollCase(weights)]++;
        Assert.Equal(0, counts[2]);
        Assert.InRange(counts[0] / 20000.0, 0.09, 0.11);
        Assert.InRange(counts[1] / 20000.0, 0.28, 0.32);
        Assert.InRange(counts[3] / 20000.0, 0.58, 0.62);
    }
}
