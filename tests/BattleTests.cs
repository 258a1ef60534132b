using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests : GameTest
{
    const string Bob = "{\"id\":\"bob\",\"device_id\":\"bob-phone\",\"name\":\"Bob\",\"avatar\":2}";

    public BattleTests()
    {
        Run("tap UISceneManager ButtonClick 2");
    }

    static string OtherGame(int maxPlayers, double cost = 0.05)
    {
        return "{\"rounds\":1,\"cost\":" + cost + ",\"players\":1,\"max_players\":" + maxPlayers
            + ",\"cases\":[{\"id\":3,\"count\":1}],\"users\":[" + Bob + "],\"battleEnd\":{\"winner_id\":\"\",\"winner_device_id\":\"\",\"players\":[]}}";
    }

    static BattleLobby Lobby { get { return Core.battleManager.battleLobby; } }

    void CreateRoom(params string[] cases)
    {
        Run("tap BattleGames CreateGame", "tap BattleCreateRoom AddCases");
        foreach (string name in cases) Run("tap CaseItem#" + CaseIndex(name) + " CaseClick");
        Run("tap BattleAddCases DoneButton");
    }

    [Fact]
    public void CreateRoomShowsCasesRoundsAndCostThenOpensItsLobby()
    {
        CreateRoom("Budget Case", "Sniper Case");
        double budget = Case("Budget Case").casePrice, sniper = Case("Sniper Case").casePrice;
        Assert.Equal("2", Text("RoundsText"));
        Assert.Equal("Total cost: " + Dollars(budget + sniper), Text("TotalCost"));
        Assert.Equal(new[] { "CaseName: Budget Case", "CaseName: Sniper Case" }, Show().Where(t => t.StartsWith("CaseName")));

        Run("tap BattleCaseLobby#1 PlusButton", "tap BattleCaseLobby#1 PlusButton", "tap BattleCaseLobby#1 MinusButton");
        Assert.Equal("X2", Host.OnScreen<BattleCaseLobby>().ElementAt(1).caseItem.CaseCount.text);
        Assert.Equal("3", Text("RoundsText"));
        double cost = budget + 2 * sniper;
        Assert.Equal("Total cost: " + Dollars(cost), Text("TotalCost"));

        Run("tap BattleCreateRoom ChangePlayers 1", "tap BattleCreateRoom CreateRoom");
        Assert.Equal(25 - cost, Money, 6);
        BattleItem listed = Core.battleManager.battleGames.BattleGamesList.Single();
        Assert.Equal("1/3", listed.PlayersText.text);
        Assert.Equal("3", listed.RoundsText.text);
        Assert.True(Lobby.gameObject.activeSelf);
        Assert.Equal(3, Lobby.PlayersObjects.Count(p => p.gameObject.activeSelf));
        Assert.Equal(new[] { "PlayerNick: Player", "PlayerNick: Waiting for player", "PlayerNick: Waiting for player" }, Show().Where(t => t.StartsWith("PlayerNick")));
    }

    [Fact]
    public void BotsFillTheSeatsAndTheWinnerTakesEverySkin()
    {
        for (int battle = 1; Game.Statistics.battleWins == 0; battle++)
        {
            Assert.True(battle < 30);
            CreateRoom("Budget Case");
            Run("tap BattleCreateRoom CreateRoom", "tap BattleLobby AddBotButton");
            Assert.Equal(battle, Game.Statistics.caseOpened);
            Assert.True(Lobby.EndPanel.activeSelf);
            BattlePlayer[] seats = Lobby.PlayersObjects.Where(p => p.gameObject.activeSelf).ToArray();
            double pool = seats.SelectMany(p => p.SkinsPanel.GetComponentsInChildren<BattleSkinItem>())
                .Sum(s => double.Parse(s.SkinPrice.text.Substring(Dollars(0).Length - 4), System.Globalization.CultureInfo.InvariantCulture));
            Assert.Equal(Dollars(pool), Text("WinnerValueText"));
            BattlePlayer winner = seats.Single(p => p.PlayerWinnerText.activeSelf);
            Assert.Equal("★ " + winner.nick + " ★", Text("WinnerNameText"));
            if (winner.id == Game.Player.id)
            {
                Assert.Equal(pool, Game.Player.items.Sum(id => Game.db.GetItem(id).price), 6);
                Assert.Equal(pool, Game.Statistics.battleWonFunds, 6);
            }
            else Assert.Empty(Game.Player.items);
            Run("tap BattleLobby ConfirmButton", "tap BattleLobby BackButton");
        }
    }

    [Fact]
    public void AnotherPlayersGameCanBeWatchedAndJoinedOnce()
    {
        Run("say create " + OtherGame(3));
        BattleItem item = Core.battleManager.battleGames.BattleGamesList.Single();
        Assert.Equal("1/3", item.PlayersText.text);
        Run("tap BattleItem WatchClick");
        Assert.Equal(new[] { "PlayerNick: Bob", "PlayerNick: Waiting for player", "PlayerNick: Waiting for player" }, Show().Where(t => t.StartsWith("PlayerNick")));

        Run("tap BattleLobby JoinButton");
        Assert.Equal(24.95, Money, 6);
        Assert.Equal("2/3", item.PlayersText.text);
        Assert.Contains("PlayerNick: Player", Show());
        Run("tap BattleLobby JoinButton");
        Assert.True(Printed("Alert: Error: You are in game."));
        Assert.Equal(24.95, Money, 6);

        Run("say create " + OtherGame(2, 100), "tap BattleLobby BackButton", "tap BattleItem#0 WatchClick", "tap BattleLobby JoinButton");
        Assert.True(Printed("Alert: Error: You don't have enough money."));
        Assert.Equal(24.95, Money, 6);
    }

    [Fact]
    public void CreateRoomRefusesNoCaseAndRowsOverFiveRounds()
    {
        Run("tap BattleGames CreateGame", "tap BattleCreateRoom CreateRoom");
        Assert.True(Core.battleManager.battleGames.gameObject.activeSelf);

        CreateRoom("Budget Case");
        for (int i = 0; i < 5; i++) Run("tap BattleCaseLobby PlusButton");
        Run("tap BattleCreateRoom CreateRoom");
        Assert.True(Core.battleManager.battleCreateRoom.gameObject.activeSelf);
        Assert.Empty(Core.battleManager.battleGames.BattleGamesList);
        Assert.Equal(25, Money);
    }

    [Fact]
    public void PastNineGamesTheOldFullOnesAreRemoved()
    {
        Run("say create " + OtherGame(2), "say join {\"id\":1,\"user\":{\"id\":\"cy\",\"device_id\":\"cy\",\"name\":\"Cy\",\"avatar\":1}}");
        for (int i = 0; i < 8; i++) Run("say create " + OtherGame(2));
        Assert.Equal(9, Core.battleManager.battleGames.BattleGamesList.Count);
        Run("say create " + OtherGame(2));
        Assert.Equal(9, Core.battleManager.battleGames.BattleGamesList.Count);
        Assert.DoesNotContain(Core.battleManager.battleGames.BattleGamesList, b => b.name == "Lobby-1");
    }
}
