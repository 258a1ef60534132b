/*
 * Keeps the lobby list of battle games. AddGame builds a BattleItem for each new battle, names its
 * object "Lobby-" plus the battle id, and puts it at the top of GamesPanel. UpdateLobby and
 * EndLobby find an entry by that name and pass it new users or end data, so the name is what links
 * an id to its item. RemoveOldGames trims full rooms once the list grows past nine, and ResetGames
 * clears everything. A looping tween spins the loading image until DisableLoadingImage stops it.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BattleGames : MonoBehaviour
{
    /// <summary>
    /// Prefabs
    /// </summary>
    public Transform GamesPanel;
    public GameObject BattleItemPrefab;
    public GameObject BattleCaseItemPrefab;
    /// <summary>
    /// Battle items list
    /// </summary>
    public List<BattleItem> BattleGamesList;
    /// <summary>
    /// Loading image
    /// </summary>
    public GameObject LoadingImage;
    /// <summary>
    /// Button create
    /// </summary>
    public Button CreateBtn;
    /// <summary>
    /// Watch button sprite
    /// </summary>
    public Sprite WatchButton;

    /// <summary>
    /// Create game
    /// </summary>
    public void CreateGame()
    {
        CoreManager.Instance.audioManager.PlayAudio(CoreManager.Instance.audioManager.ClickButton);
        // ResetRoom runs before PanelEffect, so the create-room panel is already reset when it is
        // switched in.
        CoreManager.Instance.battleManager.battleCreateRoom.ResetRoom();
        CoreManager.Instance.battleManager.PanelEffect(gameObject, CoreManager.Instance.battleManager.battleCreateRoom.gameObject, false);
    }

    /// <summary>
    /// Rotate loading image
    /// </summary>
    public void RotateLoadingImage()
    {
        // Rotates by -10 degrees every 0.1 s. Because of incremental loops and the -1 infinite
        // count, each loop adds another -10 degrees, giving a steady spin of 100 degrees per
        // second until DOKill.
        LoadingImage.transform.DOLocalRotate(new Vector3(0, 0, -10), 0.1f, RotateMode.Fast).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental);
    }

    /// <summary>
    /// Disable loading image
    /// </summary>
    public void DisableLoadingImage()
    {
        // Hiding alone would leave the infinite tween running, so DOKill stops it as well.
        LoadingImage.SetActive(false);
        LoadingImage.transform.DOKill();
    }

    public void GenerateGames()
    {
    }

    /// <summary>
    /// Update lobby
    /// </summary>
    /// <param name="id">Game id</param>
    /// <param name="battleUsers">Users</param>
    public void UpdateLobby(int id, List<BattleUser> battleUsers)
    {
        // The lookup uses the object name set in AddGame. An id with no matching lobby is ignored.
        BattleItem battleGame = BattleGamesList.Find(x => x.gameObject.name.Equals("Lobby-" + id));
        if (battleGame != null)
            battleGame.SetData(battleUsers);
    }

    public void EndLobby(int id, BattleEnd battleEnd)
    {
        // This uses the same name lookup. The end data is only stored on the item.
        BattleItem battleGame = BattleGamesList.Find(x => x.gameObject.name.Equals("Lobby-" + id));
        if (battleGame != null)
            battleGame.SetData(battleEnd);
    }


    /// <summary>
    /// Add game
    /// </summary>
    /// <param name="battleData">Battle data</param>
    public void AddGame(BattleData battleData)
    {
        // Every case in the battle must exist in GlobalControl's cases. If any id has no match,
        // the whole battle is skipped before an item is built, so BattleItem.SetData only sees ids
        // that resolve.
        foreach (var battleCase in battleData.cases)
        {
            CaseData cd = GlobalControl.Instance.cases.Find(x => x.caseID.Equals(battleCase.id));

            if (cd == null)
                return;


        }

        // A repeated add for an id that is already listed creates no second item.
        if (BattleGamesList.Find(x => x.gameObject.name.Equals("Lobby-" + battleData.id)) != null)
            return;

        GameObject Game = Instantiate(BattleItemPrefab, GamesPanel);
        Game.name = "Lobby-" + battleData.id;
        var battleItem = Game.GetComponent<BattleItem>();
        battleItem.SetData(battleData, BattleCaseItemPrefab);
        BattleGamesList.Add(battleItem);
        // Sibling index 0 shows the newest game first in the panel, while BattleGamesList keeps it
        // last.
        Game.transform.SetSiblingIndex(0);

        // The scale tweens to 1 over 0.5 s, and only then does the item's case strip scroll to its
        // start over 0.45 s.
        Game.transform.DOScale(1, 0.5f).OnComplete(() =>
        {
            Game.GetComponentInChildren<ScrollRect>().DOHorizontalNormalizedPos(0, 0.45f);
        });
        // Trimming is checked after every add.
        RemoveOldGames();
    }

    /// <summary>
    /// Reset games
    /// </summary>
    public void ResetGames()
    {
        // Clears the list and destroys every child of GamesPanel, including items added in other
        // ways.
        BattleGamesList.Clear();
        foreach (Transform child in GamesPanel.transform)
            Destroy(child.gameObject);
    }

    /// <summary>
    /// Remove old games
    /// </summary>
    public void RemoveOldGames()
    {
        // This acts only above nine items. It checks indices 4 down to 0, the five oldest since
        // new items are appended. Walking downward keeps the lower indices valid while RemoveAt
        // shifts later items. Only rooms where RoomDone is true are removed, so the list can stay
        // above nine.
        if (BattleGamesList.Count > 9)
        {
            Debug.Log("Removing games");
            for (int i = 4; i >= 0; i--)
            {
                if (BattleGamesList[i].RoomDone())
                {
                    Destroy(BattleGamesList[i].gameObject);
                    BattleGamesList.RemoveAt(i);
                }
            }
        }
    }
}
