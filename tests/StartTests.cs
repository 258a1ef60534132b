using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void ItemsDatabaseDecryptsAndLoads()
    {
        Database db = Game.db;
        Assert.Contains(db.Items, i => i.id == -1 && i.weapon_type != "Knife" && i.weapon_type != "Glove");
        Assert.NotEmpty(db.Knives);
        Assert.NotEmpty(db.Gloves);
        Assert.All(db.Knives, i => Assert.Equal("Knife", i.weapon_type));
        Assert.All(db.Gloves, i => Assert.Equal("Glove", i.weapon_type));
        Assert.Equal(db.Knives.Count + db.Gloves.Count, db.Rare.Count);
        Assert.Equal(db.Cases.Count, Game.cases.Count);
        Assert.Contains(Game.cases, c => c.caseType == CaseType.Standard);
        Assert.Contains(Game.cases, c => c.caseType == CaseType.Special);
    }

    [Fact]
    public void FirstStartShowsNewPlayerAndPricedCases()
    {
        Assert.Equal("Player", Text("Name"));
        Assert.Equal("<color=#736e9d>LVL:</color> 1", Text("Level"));
        Assert.Equal(Dollars(25), Text("Money"));
        Assert.Equal("Case Opener", Text("CurrentSceneText"));

        var titles = Show().Where(t => t.StartsWith("Title: ")).ToList();
        Assert.Equal(new[] { "Title: Special cases", "Title: Normal cases", "Title: Standard cases" }, titles);
        foreach (CaseItem item in Host.OnScreen<CaseItem>())
        {
            CaseData data = Case(item.CaseName.text);
            // multiplier 1.05 times the expected value under the roll weights 1 / price
            double expected = 1.05 * data.items.Count / data.items.Sum(id => 1 / Game.db.GetItem(id).price);
            Assert.Equal("$" + expected.ToString("0.00"), item.CasePrice.text);
        }
        Assert.Equal(Game.cases.Count, Host.OnScreen<CaseItem>().Count());
    }

    [Fact]
    public void CommandsMissingArgumentsPrintUsage()
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { Run("tap ShopManager", "wait", "say"); }
        finally { Console.SetOut(console); }
        Assert.Equal(3, output.ToString().Split('\n').Count(l => l.StartsWith("Commands: ")));
    }

    [Fact]
    public void SecondStartKeepsTheGame()
    {
        Run("tap CaseItem#" + CaseIndex("Budget Case") + " CaseClick", "tap CaseBuyPanel OpenCase", "tap CaseOneRoll KeepBtn");
        Run("tap UISceneManager ButtonClick 4", "tap TMP_InputField set_text DLPQFF", "tap ShopManager PromoClick");
        double money = Money;
        var skins = Game.Player.items.ToList();
        string id = Game.Player.id;

        Restart();
        Assert.Equal(id, Game.Player.id);
        Assert.Equal(money, Money, 6);
        Assert.Equal(skins, Game.Player.items);
        Assert.Equal(1, Game.Statistics.caseOpened);
        Assert.Equal(new[] { "DLPQFF" }, Game.Codes);
        Assert.Equal(Dollars(money), Text("Money"));
    }

    [Fact]
    public void ConsentPanelShowsWhenTheLookupFailsAndStaysHiddenOnceAccepted()
    {
        GPDR gpdr = On<GPDR>();
        Assert.True(gpdr._panel.activeSelf);
        Run("tap GPDR Details");
        Assert.Contains("DetailsPanel: Our ad partners may use your device's identifier to show personalised ads.", Show());
        Run("tap GPDR OpenURL https://policies.google.com/privacy");
        Assert.True(Printed("Open URL: https://policies.google.com/privacy"));
        Run("tap GPDR AcceptGPDR");
        Assert.False(gpdr._panel.activeSelf);

        Restart();
        Assert.False(On<GPDR>()._panel.activeSelf);
        Run("tap GPDR ExitGame");
        Assert.True(Engine.QuitRequested);
    }

    [Theory]
    [InlineData("{\"is_request_in_eea_or_unknown\":true}", true)]
    [InlineData("{\"is_request_in_eea_or_unknown\":false}", false)]
    public void ConsentLookupAnswerDecidesThePanel(string answer, bool shown)
    {
        UnityWebRequest.Responses["http://adservice.google.com/getconfig/pubvendors"] = answer;
        Restart();
        Assert.Equal(shown, On<GPDR>()._panel.activeSelf);
        Assert.Equal(!shown, PlayerPrefs.HasKey("GPDR"));
    }
}
