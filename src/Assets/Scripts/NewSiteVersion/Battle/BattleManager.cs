using System;
using System.Collections.Generic;
using DG.Tweening;
using SocketIO;
using UnityEngine;

public class BattleManager : MonoBehaviour
{
    /// <summary>
    /// Battle panels
    /// </summary>
    public BattleGames battleGames;
    public BattleCreateRoom battleCreateRoom;
    public BattleAddCases battleAddCases;
    public BattleLobby battleLobby;
    /// <summary>
    /// Battle server socket
    /// </summary>
    public SocketIOComponent socket;
    /// <summary>
    /// Games from the server
    /// </summary>
    private readonly List<BattleData> games = new List<BattleData>();
    /// <summary>
    /// Waiting for the server to open our new game
    /// </summary>
    private bool creating;

    /// <summary>
    /// Server message
    /// </summary>
    [Serializable]
    private class BattleMessage
    {
        public int id;
        public List<BattleData> games;
        public List<BattleUser> users;
        public BattleUser user;
        public BattleEnd battleEnd;
    }

    void Start()
    {
        battleGames.RotateLoadingImage();
        socket.On("games", OnGames);
        socket.On("new_game", OnNewGame);
        socket.On("update", OnUpdate);
        socket.On("end", OnEnd);
    }

    /// <summary>
    /// Create game with the player as its first user
    /// </summary>
    /// <param name="battleData">Battle data</param>
    public void CreateNewGame(BattleData battleData)
    {
        GlobalControl.Instance.RemoveMoney(battleData.cost);
        battleData.users.Add(CurrentUser());
        battleData.players = battleData.users.Count;
        creating = true;
        socket.Emit("create", new JSONObject(JsonUtility.ToJson(battleData)));
    }

    /// <summary>
    /// Join game
    /// </summary>
    /// <param name="id">Game id</param>
    public void JoinGame(int id)
    {
        GlobalControl.Instance.RemoveMoney(games.Find(x => x.id == id).cost);
        socket.Emit("join", new JSONObject(JsonUtility.ToJson(new BattleMessage { id = id, user = CurrentUser() })));
    }

    /// <summary>
    /// Add bot to game
    /// </summary>
    /// <param name="id">Game id</param>
    public void AddBot(int id)
    {
        socket.Emit("bot", new JSONObject(JsonUtility.ToJson(new BattleMessage { id = id })));
    }

    public void PanelEffect(GameObject gmHide, GameObject gmShow, bool effect = true)
    {
        if (effect)
        {
            gmShow.transform.DOScale(0, 0);
            gmHide.transform.DOScale(0, 0.2f).OnComplete(() =>
            {
                gmHide.SetActive(false);
                gmHide.transform.DOScale(1, 0);
                gmShow.SetActive(true);
                gmShow.transform.DOScale(1, 0.2f);
            });
        }
        else
        {
            gmHide.SetActive(false);
            gmShow.SetActive(true);
        }
    }

    private BattleUser CurrentUser()
    {
        Player player = GlobalControl.Instance.Player;
        return new BattleUser { id = player.id, device_id = SystemInfo.deviceUniqueIdentifier, name = player.name, avatar = player.avatar };
    }

    private void OnGames(SocketIOEvent e)
    {
        games.Clear();
        battleGames.ResetGames();
        foreach (BattleData battleData in JsonUtility.FromJson<BattleMessage>(e.data.ToString()).games)
        {
            games.Add(battleData);
            battleGames.AddGame(battleData);
        }
        battleGames.DisableLoadingImage();
    }

    private void OnNewGame(SocketIOEvent e)
    {
        BattleData battleData = JsonUtility.FromJson<BattleData>(e.data.ToString());
        games.Add(battleData);
        battleGames.AddGame(battleData);

        BattleUser creator = battleData.users[0];
        if (creating && creator.id == GlobalControl.Instance.Player.id && creator.device_id == SystemInfo.deviceUniqueIdentifier)
        {
            creating = false;
            battleGames.BattleGamesList.Find(x => x.gameObject.name.Equals("Lobby-" + battleData.id)).JoinRoom();
        }
    }

    private void OnUpdate(SocketIOEvent e)
    {
        BattleMessage message = JsonUtility.FromJson<BattleMessage>(e.data.ToString());
        battleGames.UpdateLobby(message.id, message.users);
        if (battleLobby.current_game == message.id)
            battleLobby.UpdateLobby(message.users);
    }

    private void OnEnd(SocketIOEvent e)
    {
        BattleMessage message = JsonUtility.FromJson<BattleMessage>(e.data.ToString());
        battleGames.EndLobby(message.id, message.battleEnd);
        if (battleLobby.current_game == message.id)
            battleLobby.EndLobby(message.battleEnd);
    }
}
