/*
 * Drives one battle lobby screen. SetLobby loads a battle's data and fills up to four player
 * slots. It also decides which join, back and add-bot buttons appear, matching the local player by
 * player id plus device identifier. UpdateLobby fills newly joined slots, EndLobby records the
 * result and local statistics, and OpenCases passes each slot its rolled skins. ShowEndPanel sums
 * the prize pool from the item database and scales in the winner panel, which ConfirmButton
 * closes. The battleData field is set by SetLobby and is read by every other method, so SetLobby
 * must run first.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using EasyMobile;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BattleLobby : MonoBehaviour
{
    public TextMeshProUGUI TotalValueText, InfoText, CurrentRoundText;
    public Image CaseImage, SkinCaseImage;
    public Transform LoadingImage;
    public BattlePlayer[] PlayersObjects;
    public Sprite[] IconWinner, PlayerReady, AvatarIcon;
    private BattleData battleData;
    public GameObject EndPanel;
    public TextMeshProUGUI WinnerValueText, WinnerNameText;
    public Image[] EndAvatarsBG, EndAvatars;
    public GameObject BButton;
    public GameObject Confetti;
    /// <summary>
    /// Holds the id of the battle last passed to SetLobby, and stays -1 until the first call.
    /// </summary>
    public int current_game = -1;
    /// <summary>
    /// SetLobby sets this false and EndLobby sets it true. ShowEndPanel therefore fires confetti
    /// and adds won funds only when the end arrived while this lobby was open, not when a finished
    /// battle is reopened.
    /// </summary>
    private bool playing;


    void Start()
    {
        // The spinner tween starts once and loops forever, and later code only toggles its
        // visibility.
        RotateLoadingImage(LoadingImage);
    }

    public void SetLobby(BattleData battleData)
    {
        // Stops an end-panel tween left from a previous battle, so its OnComplete cannot
        // reactivate the panel after it is hidden below.
        EndPanel.transform.DOKill();
        playing = false;
        current_game = battleData.id;
        TotalValueText.text = "Total cost: <color=#7bd16c>$</color>" + battleData.cost.ToString("0.00");
        InfoText.text = "Waiting for players";
        CurrentRoundText.text = "0";
        CaseImage.gameObject.SetActive(false);
        LoadingImage.gameObject.SetActive(true);
        EndPanel.SetActive(false);
        BButton.SetActive(true);
        Confetti.SetActive(false);
        this.battleData = battleData;
        //check is user in game
        var checkIfInGame = false;
        // Membership hides join buttons only while no winner is recorded, and for a finished
        // battle checkIfInGame stays false.
        if (battleData.battleEnd.winner_id == "" && battleData.battleEnd.winner_device_id == "")
        {
            if (battleData.users.Find(x => x.id.Equals(GlobalControl.Instance.Player.id) && x.device_id.Equals(SystemInfo.deviceUniqueIdentifier)) != null)
            {
                checkIfInGame = true;
            }
        }

        // Walks all four slots whatever max_players is, hiding the extra ones: max_players 2
        // leaves slots 2 and 3 inactive. Roll tweens are killed on every slot, including hidden
        // ones.
        for (int i = 0; i < 4; i++)
        {
            if (i >= battleData.max_players)
            {
                PlayersObjects[i].gameObject.SetActive(false);
            }
            else
            {
                PlayersObjects[i].ResetPlayer();
                PlayersObjects[i].gameObject.SetActive(true);
                if (checkIfInGame)
                {
                    PlayersObjects[i].JoinButton.SetActive(false);
                    BButton.SetActive(false);
                }
            }

            PlayersObjects[i].RollPanelSkins.transform.DOKill();
        }


        // Users fill slots by list position. An entry with an empty id, device id or name still
        // advances currIndex, so its slot stays blank and later users keep their positions.
        int currIndex = 0;
        foreach (var user in battleData.users)
        {
            if (user.id != "" && user.device_id != "" && user.name != "")
            {
                PlayersObjects[currIndex].SetPlayer(user.avatar, user.name, user.id, user.device_id);
            }

            currIndex++;
        }


        // The first user in the list counts as the creator, and only that local player gets
        // add-bot buttons, which scale in after a 5 second delay.
        if (battleData.users.Count > 0 && (ObscuredString) battleData.users[0].id == GlobalControl.Instance.Player.id &&
            battleData.users[0].device_id == SystemInfo.deviceUniqueIdentifier)
        {
            for (int i = 0; i < battleData.max_players; i++)
            {
                PlayersObjects[i].AddBotButton.SetActive(true);
                PlayersObjects[i].AddBotButton.transform.DOScale(1, 0.25f).SetDelay(5);
            }
        }


        if (battleData.battleEnd.winner_id != "" && battleData.battleEnd.winner_device_id != "")
        {
            OpenCases(battleData.battleEnd);
        }
    }

    /// <summary>
    /// Receives the full current user list. Only slots whose nick, id and device id are all still
    /// empty get filled, so players already shown are not set again.
    /// </summary>
    public void UpdateLobby(List<BattleUser> battleUsers)
    {
        battleData.users = battleUsers;
        //check is user in game
        var checkIfInGame = false;
        if (battleData.users.Find(x => x.id.Equals(GlobalControl.Instance.Player.id) && x.device_id.Equals(SystemInfo.deviceUniqueIdentifier)) != null)
        {
            checkIfInGame = true;
        }


        int currIndex = 0;
        foreach (var user in battleUsers)
        {
            if (user.id != "" && user.device_id != "" && user.name != "" && PlayersObjects[currIndex].nick == "" &&
                PlayersObjects[currIndex].id == "" && PlayersObjects[currIndex].device_id == "")
            {
                PlayersObjects[currIndex].SetPlayer(user.avatar, user.name, user.id, user.device_id);
                if ((ObscuredString) user.id == GlobalControl.Instance.Player.id && user.device_id == SystemInfo.deviceUniqueIdentifier)
                {
                    BButton.SetActive(false);
                }
            }

            currIndex++;
        }

        for (int i = 0; i < battleData.max_players; i++)
        {
            if (checkIfInGame)
            {
                PlayersObjects[i].JoinButton.SetActive(false);
            }
        }


        // Unlike in SetLobby, add-bot buttons show here only while the creator is the sole user;
        // with users.Count 2 nothing is shown.
        if (battleData.users.Count == 1 && (ObscuredString) battleData.users[0].id == GlobalControl.Instance.Player.id &&
            battleData.users[0].device_id == SystemInfo.deviceUniqueIdentifier)
        {
            for (int i = 0; i < battleData.max_players; i++)
            {
                PlayersObjects[i].AddBotButton.SetActive(true);
                PlayersObjects[i].AddBotButton.transform.DOScale(1, 0.25f).SetDelay(5);
            }
        }
    }

    public void EndLobby(BattleEnd battleEnd)
    {
        // Marks this end as live, which lets ShowEndPanel reward the local winner.
        playing = true;
        battleData.battleEnd = battleEnd;
        // The winner takes every player's skins: each player's skin list is added to the local
        // inventory, then the player is saved.
        if ((ObscuredString) battleEnd.winner_id == GlobalControl.Instance.Player.id && battleEnd.winner_device_id == SystemInfo.deviceUniqueIdentifier)
        {
            GlobalControl.Instance.Statistics.battleWins++;
            foreach (var player in battleEnd.players)
            {
                GlobalControl.Instance.AddItem(player.skins, false);
            }

            GlobalControl.Instance.SavePlayer();
        }

        // Every participant, winner or not, gets caseOpened raised by the round count (3 rounds
        // add 3) before the level is recalculated.
        if (battleData.users.Find(x => x.id.Equals(GlobalControl.Instance.Player.id) && x.device_id.Equals(SystemInfo.deviceUniqueIdentifier)) != null)
        {
            GlobalControl.Instance.Statistics.caseOpened += battleData.rounds;
            GlobalControl.Instance.SaveStatistics();
            GlobalControl.Instance.CalculateLevel();
        }

        GlobalControl.Instance.SaveAll();
        //roll skins
        OpenCases(battleEnd);
    }

    /// <summary>
    /// Reached from EndLobby for a live result and from SetLobby for a battle that had already
    /// ended. Slots pair with battleEnd.players by position, and only the slot whose id and device
    /// id both match the winner gets the winner flag.
    /// </summary>
    public void OpenCases(BattleEnd battleEnd)
    {
        LoadingImage.gameObject.SetActive(false);
        InfoText.text = "Opening cases";
        int currIndex = 0;
        foreach (var player in battleEnd.players)
        {
            if (PlayersObjects[currIndex].id == battleEnd.winner_id && PlayersObjects[currIndex].device_id == battleEnd.winner_device_id)
            {
                PlayersObjects[currIndex].ShowResults(battleData.cases, battleEnd.players[currIndex].skins, true);
            }
            else
            {
                PlayersObjects[currIndex].ShowResults(battleData.cases, battleEnd.players[currIndex].skins, false);
            }

            currIndex++;
        }
    }

    /// <summary>
    /// The prize pool is the database price of every skin every player rolled: skins priced 1.20,
    /// 0.50 and 3.30 give 5.00.
    /// </summary>
    public void ShowEndPanel(string id, string device_id, string nick)
    {
        double prize_pool = 0;
        foreach (var player in battleData.battleEnd.players)
        {
            foreach (var skinId in player.skins)
            {
                var item = GlobalControl.Instance.db.GetItem(skinId);
                prize_pool += item.price;
            }
        }

        WinnerValueText.text = "<color=#7bd16c>$</color>" + prize_pool.ToString("0.00");
        WinnerNameText.text = "★ " + nick + " ★";
        // Confetti and battleWonFunds need both a live end and a winner matching this device;
        // reopening a finished lobby shows the panel without adding funds.
        if (playing && (ObscuredString) id == GlobalControl.Instance.Player.id && device_id == SystemInfo.deviceUniqueIdentifier)
        {
            Confetti.SetActive(true);
            GlobalControl.Instance.Statistics.battleWonFunds += prize_pool;
        }

        for (int i = 0; i < 4; i++)
        {
            if (i >= battleData.max_players)
            {
                EndAvatarsBG[i].gameObject.SetActive(false);
            }
            else
            {
                // The winner's avatar background uses AvatarIcon[1], and everyone else's uses
                // AvatarIcon[0].
                if (battleData.users[i].id == id && battleData.users[i].device_id == device_id)
                {
                    EndAvatarsBG[i].sprite = AvatarIcon[1];
                }
                else
                {
                    EndAvatarsBG[i].sprite = AvatarIcon[0];
                }

                EndAvatars[i].sprite = CoreManager.Instance.avatarsHolder.GetAvatar(battleData.users[i].avatar);
                EndAvatarsBG[i].gameObject.SetActive(true);
            }
        }

        // A zero-length scale to 0, delayed 1.5 seconds, acts as a timer. OnPlay plays the end
        // sound once the delay elapses, but only while this lobby is visible. OnComplete then
        // activates the panel and grows it to full size over 0.75 seconds.
        EndPanel.transform.DOScale(0, 0).SetDelay(1.5f).OnComplete(() =>
        {
            EndPanel.SetActive(true);
            EndPanel.transform.DOScale(1, 0.75f);
        }).OnPlay(() =>
        {
            if (gameObject.activeInHierarchy)
            {
                CoreManager.Instance.audioManager.PlayAudio(CoreManager.Instance.audioManager.BattleEnd);
            }
        });
    }

    public void JoinButton()
    {
        CoreManager.Instance.audioManager.PlayAudio(CoreManager.Instance.audioManager.ClickButton);
        // A local player already in the user list gets an alert instead of a second join request.
        if (battleData.users.Find(x => x.id.Equals(GlobalControl.Instance.Player.id) && x.device_id.Equals(SystemInfo.deviceUniqueIdentifier)) != null)
        {
            NativeUI.Alert("Error", "You are in game.");
            return;
        }

        // Joining needs money at least equal to the cost, so equal money is enough.
        if (battleData.cost <= GlobalControl.Instance.Player.money)
        {
            CoreManager.Instance.battleManager.JoinGame(battleData.id);
        }
        else
        {
            NativeUI.Alert("Error", "You don't have enough money.");
        }
    }

    public void AddBotButton()
    {
        CoreManager.Instance.audioManager.PlayAudio(CoreManager.Instance.audioManager.ClickButton);
        CoreManager.Instance.battleManager.AddBot(battleData.id);
    }

    public void ConfirmButton()
    {
        CoreManager.Instance.audioManager.PlayAudio(CoreManager.Instance.audioManager.ClickButton);
        if (Confetti.activeInHierarchy)
        {
            Confetti.SetActive(false);
        }

        // Shrinks the panel over 0.3 seconds, and only after that hides it and restores the back
        // button.
        EndPanel.transform.DOScale(0, 0.3f).OnComplete(() =>
        {
            EndPanel.SetActive(false);
            BButton.SetActive(true);
        });
    }

    public void BackButton()
    {
        CoreManager.Instance.audioManager.PlayAudio(CoreManager.Instance.audioManager.ClickButton);
        CoreManager.Instance.battleManager.PanelEffect(gameObject, CoreManager.Instance.battleManager.battleGames
            .gameObject, false);
    }

    //rotate effect
    public void RotateLoadingImage(Transform transform)
    {
        // Each 0.1 second loop adds another -10 degrees because loops are incremental, giving an
        // endless linear spin of 100 degrees per second.
        transform.DOLocalRotate(new Vector3(0, 0, -10), 0.1f, RotateMode.Fast)
            .SetLoops(-1, LoopType.Incremental).SetEase(Ease.Linear);
    }
}
