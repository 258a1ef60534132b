/*
 * Shows one battle in the lobby list. The two-argument SetData stores the BattleData and draws the
 * rounds, cost, players and one case tile per battle case. The later SetData overloads change that
 * same stored object with new users or end data. When the player count reaches max_players, the
 * button is switched to a watch button. WatchClick and JoinRoom both hand the stored data to the
 * battle lobby and switch panels, from the games list or from the create-room panel. RoomDone
 * tells BattleGames which rooms it may remove.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BattleItem : MonoBehaviour
{
    /// <summary>
    /// Rounds text
    /// </summary>
    public TextMeshProUGUI RoundsText;
    /// <summary>
    /// Cases panel
    /// </summary>
    public Transform CasesPanel;
    /// <summary>
    /// Text with cost
    /// </summary>
    public TextMeshProUGUI CostText;
    /// <summary>
    /// Text with players
    /// </summary>
    public TextMeshProUGUI PlayersText;
    /// <summary>
    /// Watch button
    /// </summary>
    public Button WatchButton;
    /// <summary>
    /// Watch button text
    /// </summary>
    public TextMeshProUGUI WatchButtonText;
    /// <summary>
    /// Local battle data
    /// </summary>
    private BattleData battleData;

    /// <summary>
    /// Set battle data
    /// </summary>
    /// <param name="battleData">Data</param>
    /// <param name="casePrefab">Prefab</param>
    public void SetData(BattleData battleData, GameObject casePrefab)
    {
        // The other overloads and the click handlers all read this field, so SetData(BattleData,
        // GameObject) must run before them.
        this.battleData = battleData;
        RoundsText.text = battleData.rounds + "";
        // A cost of zero shows FREE. Any other cost uses two decimals, so 2.5 shows as "$2.50"
        // with a green dollar sign.
        if (battleData.cost == 0)
            CostText.text = "<color=#7bd16c>FREE</color>";
        else
            CostText.text = "<color=#7bd16c>$</color>" + battleData.cost.ToString("0.00");
        // For example, 1 player in a 2-player battle shows "1/2".
        PlayersText.text = battleData.players + "/" + battleData.max_players;

        foreach (var battleCase in battleData.cases)
        {
            // Each case is looked up by id. BattleGames.AddGame calls this only after checking
            // that every id resolves.
            CaseData cd = GlobalControl.Instance.cases.Find(x => x.caseID.Equals(battleCase.id));
            var obj = Instantiate(casePrefab, CasesPanel).GetComponent<BattleCaseItem>();
            obj.SetCase(cd, battleCase.count);
        }

        WatchButton.onClick.AddListener(WatchClick);
    }

    /// <summary>
    /// Set battle user
    /// </summary>
    /// <param name="battleUsers">Users</param>

    public void SetData(List<BattleUser> battleUsers)
    {
        // The new list replaces the stored one and players takes its count, so RoomDone reflects
        // the update.
        battleData.users = battleUsers;
        battleData.players = battleUsers.Count;
        PlayersText.text = battleUsers.Count + "/" + battleData.max_players;

        // Only an exact match with max_players starts the swap. The button shrinks over 0.25 s,
        // gets the watch sprite and text while hidden, then grows back.
        if (battleUsers.Count == battleData.max_players)
        {
            WatchButton.transform.DOScale(0, 0.25f).OnComplete(
                () =>
                {
                    WatchButton.GetComponent<Image>().sprite = CoreManager.Instance.battleManager.battleGames.WatchButton;
                    WatchButtonText.text = "Watch";
                    WatchButton.transform.DOScale(1, 0.25f);
                }
                );
        }

    }

    public void SetData(BattleEnd battleEnd)
    {
        // Stored only, with nothing shown here. WatchClick and JoinRoom pass it on inside
        // battleData.
        battleData.battleEnd = battleEnd;
    }

    /// <summary>
    /// Watch button
    /// </summary>
    public void WatchClick()
    {
        CoreManager.Instance.audioManager.PlayAudio(CoreManager.Instance.audioManager.CreateRoomSound);
        CoreManager.Instance.battleManager.battleLobby.SetLobby(battleData);
        CoreManager.Instance.battleManager.PanelEffect(CoreManager.Instance.battleManager.battleGames.gameObject, CoreManager.Instance.battleManager.battleLobby.gameObject, false);
    }

    /// <summary>
    /// Join to battle
    /// </summary>
    public void JoinRoom()
    {
        CoreManager.Instance.audioManager.PlayAudio(CoreManager.Instance.audioManager.CreateRoomSound);
        CoreManager.Instance.battleManager.battleLobby.SetLobby(battleData);
        CoreManager.Instance.battleManager.PanelEffect(CoreManager.Instance.battleManager.battleCreateRoom.gameObject, CoreManager.Instance.battleManager.battleLobby.gameObject, false);
    }

    /// <summary>
    /// Check room
    /// </summary>
    /// <returns>True if players = max players</returns>
    public bool RoomDone()
    {
        // A full room counts as done. RemoveOldGames uses this to pick which items to destroy.
        return battleData.players == battleData.max_players;
    }
}
