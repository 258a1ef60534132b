// Plain stand-ins for the game's servers, not rebuilt: the battle server and the chat/jackpot server.
// A server is found by its url; Receive with no socket is another player speaking (the host's `say`).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using SocketIO;
using UnityEngine;

public abstract class GameServer
{
    internal static readonly Dictionary<string, GameServer> servers = new Dictionary<string, GameServer>();
    protected readonly List<SocketIOComponent> clients = new List<SocketIOComponent>();

    protected GameServer(string url) { servers[url] = this; }

    public static void SayToAll(string ev, string json)
    {
        foreach (GameServer server in servers.Values) server.Receive(null, ev, JToken.Parse(json));
    }

    internal virtual void Connect(SocketIOComponent socket) { clients.Add(socket); }
    public abstract void Receive(SocketIOComponent from, string ev, JToken data);

    protected void Broadcast(string ev, JToken data)
    {
        foreach (SocketIOComponent client in clients) client.Deliver(ev, data);
    }
}

// Chat and jackpot: relays each chat message and jackpot deposit to every socket; takes "mmoney".
public class ChatServer : GameServer
{
    public ChatServer(string url) : base(url) { }

    public override void Receive(SocketIOComponent from, string ev, JToken data)
    {
        if (ev == "chat" || ev == "jackpot") Broadcast(ev, data);
        else if (ev == "mmoney") Engine.Print("Chat server: mmoney $" + data["money"] + " to " + data["id"]);
    }
}

// Case battles: sends the games on connect; takes "create", "join" and "bot"; every socket hears each change
// ("new_game", "update", "end"). When every seat is taken it draws each player's skin for each round from
// that round's case items and names the player with the highest total the winner.
public class BattleServer : GameServer
{
    readonly Func<int, List<int>> caseItems;
    readonly Func<int, double> price;
    readonly List<JObject> games = new List<JObject>();
    readonly System.Random random = new System.Random();
    int lastId, bots;

    public BattleServer(string url, Func<int, List<int>> caseItems, Func<int, double> price) : base(url)
    {
        this.caseItems = caseItems;
        this.price = price;
    }

    internal override void Connect(SocketIOComponent socket)
    {
        base.Connect(socket);
        socket.Deliver("games", new JObject { ["games"] = new JArray(games) });
    }

    public override void Receive(SocketIOComponent from, string ev, JToken data)
    {
        if (ev == "create")
        {
            var game = (JObject)data.DeepClone();
            game["id"] = ++lastId;
            games.Add(game);
            Broadcast("new_game", game);
        }
        else if (ev == "join") Seat((int)data["id"], data["user"]);
        else if (ev == "bot")
        {
            bots++;
            Seat((int)data["id"], new JObject { ["id"] = "bot-" + bots, ["device_id"] = "bot", ["name"] = "Bot " + bots, ["avatar"] = random.Next(10) });
        }
    }

    void Seat(int id, JToken user)
    {
        JObject game = games.Find(g => (int)g["id"] == id);
        var users = (JArray)game?["users"];
        if (users == null || users.Count >= (int)game["max_players"]
            || users.Any(u => (string)u["id"] == (string)user["id"] && (string)u["device_id"] == (string)user["device_id"]))
            return;
        users.Add(user);
        game["players"] = users.Count;
        Broadcast("update", new JObject { ["id"] = id, ["users"] = users });
        if (users.Count == (int)game["max_players"]) End(game, users);
    }

    void End(JObject game, JArray users)
    {
        var players = new JArray();
        int winner = 0;
        double best = -1;
        for (int i = 0; i < users.Count; i++)
        {
            var skins = new List<int>();
            foreach (JToken round in game["cases"])
                for (int n = 0; n < (int)round["count"]; n++)
                {
                    List<int> items = caseItems((int)round["id"]).Where(x => x >= 0).ToList();
                    skins.Add(items[random.Next(items.Count)]);
                }
            double total = skins.Sum(price);
            if (total > best)
            {
                best = total;
                winner = i;
            }
            players.Add(new JObject { ["skins"] = new JArray(skins) });
        }
        game["battleEnd"] = new JObject { ["winner_id"] = users[winner]["id"], ["winner_device_id"] = users[winner]["device_id"], ["players"] = players };
        Broadcast("end", new JObject { ["id"] = game["id"], ["battleEnd"] = game["battleEnd"] });
    }
}
