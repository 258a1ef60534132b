using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class TabTests : GameTest
{
    static GameObject Canvas(SceneGame tab)
    {
        return SceneManager.GetSceneByName(tab + "Scene").GetRootGameObjects().First(x => x.name == "Canvas");
    }

    [Fact]
    public void ButtonClickSwitchesTabs()
    {
        string[] titles = { "Case Opener", "Mini Games", "Case Battle", "Inventory", "Shop", "Settings" };
        foreach (int tab in new[] { 1, 2, 3, 4, 5, 0, 3, 1 })
        {
            SceneGame old = Core.uiSceneManager.CurrentScene;
            Run("tap UISceneManager ButtonClick " + tab);
            Assert.Equal((SceneGame)tab, Core.uiSceneManager.CurrentScene);
            Assert.Equal(((SceneGame)tab) + "Scene", SceneManager.GetActiveScene().name);
            Assert.False(Canvas(old).activeSelf);
            Assert.True(Canvas((SceneGame)tab).activeSelf);
            Assert.Equal(titles[tab], Text("CurrentSceneText"));
        }
    }

    [Fact]
    public void InventoryListsSkinsShinesRaresAndSellsOnTap()
    {
        var held = new List<int> { 1, 13, 43 };
        held.AddRange(Enumerable.Repeat(61, 12));
        Game.AddItem(held);
        Run("tap UISceneManager ButtonClick 3");

        List<BattleSkinItem> rows = Host.OnScreen<BattleSkinItem>().ToList();
        Assert.Equal(held.Count, rows.Count);
        Assert.Equal(Core.skinsHolder.SkinsBG[5], rows[0].SkinBG.sprite);
        Assert.Equal(Core.skinsHolder.SkinsBG[1], rows[1].SkinBG.sprite);
        Assert.Equal("13", rows[1].SkinIcon.sprite.name);
        Assert.Equal(Dollars(0.35), rows[1].SkinPrice.text);

        ShiningItem shine = Host.OnScreen<ShiningItem>().Single();
        Material material = shine.GetComponent<UnityEngine.UI.Image>().material;
        Engine.Wait(1);
        float shining = material.GetFloat("_TimeController");
        Engine.Wait(1);
        Assert.NotEqual(shining, material.GetFloat("_TimeController"));

        Run("tap BattleSkinItem#1 OnPointerClick");
        Assert.Equal(held.Count - 1, Host.OnScreen<BattleSkinItem>().Count());
        Assert.DoesNotContain(13, Game.Player.items);
        Assert.Equal(25.35, Money, 6);
        Assert.Equal(Dollars(25.35), Text("Money"));

        Run("tap UISceneManager ButtonClick 5");
        shining = material.GetFloat("_TimeController");
        Engine.Wait(1);
        Assert.Equal(shining, material.GetFloat("_TimeController"));
        Assert.Equal(0, Core.inventoryManager.ItemsTransform.childCount);
        Assert.DoesNotContain(Engine.Lines, l => l.StartsWith("Warning: DOTween safe mode"));

        Restart();
        Assert.Equal(held.Count - 1, Game.Player.items.Count);
        Assert.Equal(25.35, Money, 6);
    }

    [Fact]
    public void SettingsShowTheProfileAndStatistics()
    {
        Game.Statistics.caseOpened = 300;
        Game.Statistics.caseSpent = 12.5;
        Game.Statistics.battleWins = 2;
        Game.CalculateLevel();
        Run("tap UISceneManager ButtonClick 5");
        List<string> texts = Show();
        Assert.Contains("Name: Player", texts);
        Assert.Contains("Level: <color=#736e9d>LVL:</color> 2", texts);
        Assert.Contains("CaseOpened: Cases opened: 300", texts);
        Assert.Contains("CaseSpent: Spent on cases: " + Dollars(12.5), texts);
        Assert.Contains("BattleWins: Battles won: 2", texts);
        Assert.Contains("BattleWonFunds: Won in battles: " + Dollars(0), texts);
    }
}
