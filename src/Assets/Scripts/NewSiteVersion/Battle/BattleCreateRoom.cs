/*
 * Holds the battle setup panel, with its chosen cases, rounds, total cost and player count, and
 * turns them into a BattleData request. BattleAddCases passes it the selected ids through
 * GenerateCases, which adds one BattleCaseLobby row per id. UpdateUI then shifts the totals by a
 * price and round delta. CreateRoom reads the rows back from ItemsTransform, checks them and,
 * through the Create coroutine, shows InfoPanel before the battle manager creates the game.
 */
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BattleCreateRoom : MonoBehaviour
{
    /// <summary>
    /// GameObjects
    /// </summary>
    public GameObject AddCaseObject;
    public GameObject CaseLobbyPrefab;
    /// <summary>
    /// Items transform
    /// </summary>
    public Transform ItemsTransform;
    /// <summary>
    /// Text about rounds
    /// </summary>
    public TextMeshProUGUI RoundsText;
    /// <summary>
    /// Text about total cost
    /// </summary>
    public TextMeshProUGUI TotalCost;
    /// <summary>
    /// Text about cases
    /// </summary>
    public TextMeshProUGUI TotalCases;
    /// <summary>
    /// Players image
    /// </summary>
    public Image[] PlayersImage;
    /// <summary>
    /// Players sprite
    /// </summary>
    public Sprite[] PlayersSprites;
    /// <summary>
    /// Create button
    /// </summary>
    public Button CreateButton;
    /// <summary>
    /// Index of the highlighted player option; the room's player count is this value plus two.
    /// </summary>
    private int players;
    private double totalPrice;
    private int totalRounds;
    public GameObject InfoPanel;

    /// <summary>
    /// Generate cases
    /// </summary>
    /// <param name="caseItems">Case id</param>
    public void GenerateCases(List<int> caseItems)
    {
        // totalRounds is replaced by the id count, but totalPrice is added to below, so it
        // includes whatever was left before this call until ResetRoom zeroes it.
        totalRounds = caseItems.Count;

        TotalCases.text = "Total cases: <color=#CD2828>" + totalRounds + "</color>";
        RoundsText.text = "" + totalRounds;
        AddCaseObject.SetActive(false);

        foreach (var id in caseItems)
        {
            // Duplicate ids are not merged, so the same id twice gives two rows and its price
            // counted twice.
            CaseData cd = GlobalControl.Instance.cases.Find(x => x.caseID.Equals(id));
            var obj = Instantiate(CaseLobbyPrefab, ItemsTransform).GetComponent<BattleCaseLobby>();
            obj.SetCase(cd);
            totalPrice += cd.casePrice;
        }


        TotalCost.text = "Total cost: <color=#7bd16c>$</color>" + totalPrice.ToString("0.00");
        CreateButton.interactable = totalPrice <= GlobalControl.Instance.Player.money;
    }


    /// <summary>
    /// Update UI
    /// </summary>
    /// <param name="price">New prices</param>
    /// <param name="counter">New round counter</param>
    public void UpdateUI(double price, int counter)
    {
        // Both arguments are deltas, so negative values lower the totals. For example, 4.00 with 2
        // rounds plus (1.50, 1) gives 5.50 with 3 rounds.
        totalPrice += price;
        totalRounds += counter;
        TotalCost.text = "Total cost: <color=#7bd16c>$</color>" + totalPrice.ToString("0.00");
        RoundsText.text = totalRounds + "";
        CreateButton.interactable = totalPrice <= GlobalControl.Instance.Player.money;
    }

    /// <summary>
    /// Changing players
    /// </summary>
    /// <param name="index">Index</param>
    public void ChangePlayers(int index)
    {
        CoreManager.Instance.audioManager.PlayAudio(CoreManager.Instance.audioManager.ClickButton);
        // The old highlight is cleared before the new one is set, so exactly one image shows
        // PlayersSprites[1]; index must lie within PlayersImage.
        PlayersImage[players].sprite = PlayersSprites[0];
        PlayersImage[index].sprite = PlayersSprites[1];
        players = index;
    }

    /// <summary>
    /// Reset window prefab
    /// </summary>
    public void ResetRoom()
    {
        InfoPanel.SetActive(false);

        CreateButton.interactable = false;
        totalRounds = 0;
        totalPrice = 0;
        TotalCost.text = "";
        TotalCases.text = "";
        RoundsText.text = "0";
        foreach (Transform child in ItemsTransform)
        {
            // The child named AddCase is the add button and is kept; every other child is a lobby
            // row and is destroyed.
            if (child.gameObject.name != "AddCase")
                Destroy(child.gameObject);
        }
        AddCaseObject.SetActive(true);
        PlayersImage[players].sprite = PlayersSprites[0];
        players = 0;
        PlayersImage[players].sprite = PlayersSprites[1];
    }

    /// <summary>
    /// Add cases window
    /// </summary>
    public void AddCases()
    {
        CoreManager.Instance.audioManager.PlayAudio(CoreManager.Instance.audioManager.ClickButton);
        // Selections from the previous visit are cleared before the picker is shown.
        CoreManager.Instance.battleManager.battleAddCases.ResetCases();
        CoreManager.Instance.battleManager.PanelEffect(gameObject, CoreManager.Instance.battleManager.battleAddCases.gameObject, false);
    }

    /// <summary>
    /// Back button
    /// </summary>
    public void BackButton()
    {
        CoreManager.Instance.audioManager.PlayAudio(CoreManager.Instance.audioManager.ClickButton);
        CoreManager.Instance.battleManager.PanelEffect(gameObject, CoreManager.Instance.battleManager.battleGames.gameObject, false);
    }

    /// <summary>
    /// Create room
    /// </summary>
    public void CreateRoom()
    {
        CoreManager.Instance.audioManager.PlayAudio(CoreManager.Instance.audioManager.ClickButton);
        BattleCaseLobby[] cases = ItemsTransform.gameObject.GetComponentsInChildren<BattleCaseLobby>();
        List<BattleCase> battleCases = new List<BattleCase>();

        foreach (var c in cases)
        {
            // A row with a counter above 5 makes the method return without creating anything, and
            // the button stays enabled.
            if (c.counter > 5)
                return;
            battleCases.Add(new BattleCase(c.id, c.counter));
        }

        // The player count is the option index plus two, so index 1 gives a three-player battle
        // and an index above 2 is turned away below.
        BattleData battleData = new BattleData(totalRounds, battleCases, totalPrice, players + 2);

        if (battleCases.Count == 0 || battleData.max_players > 4)
        {
            CoreManager.Instance.battleManager.PanelEffect(gameObject, CoreManager.Instance.battleManager.battleGames.gameObject, false);
            return;
        }

        // Disabling the button stops repeat clicks from starting a second request while the
        // animation runs.
        CreateButton.interactable = false;
        StartCoroutine(Create(battleData));
    }

    private IEnumerator Create(BattleData battleData)
    {
        // Waits one frame, then a zero-length tween sets InfoPanel's scale to 0 before it is shown
        // and grown to full size over 0.75 seconds. The game is created only after that growth
        // completes.
        yield return null;
        InfoPanel.transform.DOScale(0, 0).OnComplete(() =>
        {
            InfoPanel.SetActive(true);
            InfoPanel.transform.DOScale(1, 0.75f).OnComplete(() =>
            {
                CoreManager.Instance.battleManager.CreateNewGame(battleData);
            });
        });
    }
}
