/*
 * Keeps the player's stored state: it loads the player, statistics and code list from saved keys
 * or builds defaults, then changes money, items and level. Most mutators edit Player, push the new
 * balance to the scene UI when money moves, and call SavePlayer then SaveAll so each change is
 * stored at once. Overloads with a save flag let callers batch several edits and store once.
 * RemoveMoney also counts spends to pace interstitial ads.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using UnityEngine;

public partial class GlobalControl : MonoBehaviour
{
    internal int max_items = 850;
    internal int cut_items = 425;

    int max_counter = 6;
    double multiplier = 1.05;


    /// <summary>
    /// Uses the stored Player when its key exists; otherwise sets new_user and returns a Player
    /// built from fixed starting values.
    /// </summary>
    Player LoadPlayer()
    {
        if (PlayerPrefs.HasKey("Player"))
        {
            return DataManager.LoadData<Player>("Player");
        }

        new_user = true;
        return new Player("Player", 1, 25);
    }

    Statistics LoadStatistics()
    {
        if(PlayerPrefs.HasKey("Statistics"))
        {
            return DataManager.LoadData<Statistics>("Statistics");
        }

        return new Statistics();
    }

    List<string> LoadCodes()
    {
        if(PlayerPrefs.HasKey("Codes"))
        {
            return DataManager.LoadData<List<string>>("Codes");
        }

        return new List<string>();
    }

    #region Level
    /// <summary>
    /// The level is the first i whose threshold (125 * i) exceeds caseOpened, minus one, and never
    /// less than 1. Example: caseOpened 300 passes i=1 (125) and i=2 (250) and stops at i=3 (375),
    /// giving level 2; any count under 125 gives 1.
    /// </summary>
    public void CalculateLevel()
    {
        ObscuredInt level = 0;

        for (int i = 0; i < 101; i++)
        {
            if (Statistics.caseOpened < ((i * 100) + (i * 25)))
            {
                level = i - 1;

                if (level == 0)
                {
                    level = 1;
                    break;
                }

                break;
            }
        }

        // Once caseOpened reaches 12500 (the i=100 threshold), the loop never breaks and level
        // stays 0; this branch maps that case to 100.
        if(level == 0 & Statistics.caseOpened > 9000)
        {
            level = 100;
        }

        // Writes the level and notifies the UI only when the level changed; nothing is saved here.
        if (level != Player.level)
        {
            Player.level = level;

            CoreManager.Instance.uiSceneManager.ChangeLevel(Player.level);
        }
    }
    #endregion

    #region Money

    public void RemoveMoney(double money)
    {
        Player.money -= money;
        CoreManager.Instance.uiSceneManager.ChangeMoney(Player.money, money, false);
        Instance.SavePlayer();
        Instance.SaveAll();

        // counter grows on every spend. When it reaches max_counter and an ad is ready, it resets
        // and an ad is shown; otherwise it keeps climbing, so the next spend with a ready ad shows
        // one.
        counter++;

        if(counter >= max_counter && AdsManager.Instance.IsReadyInterstitial())
        {
            counter = 0;
            AdsManager.Instance.ShowInterstitial();
        }
    }

    public void AddMoney(double money)
    {
        Player.money += money;
        CoreManager.Instance.uiSceneManager.ChangeMoney(Player.money, money, true);
        Instance.SavePlayer();
        Instance.SaveAll();
    }

    /// <summary>
    /// Sums the prices while crediting them so the UI gets the total gained as one change; the List
    /// overload does the same.
    /// </summary>
    public void AddMoney(Item[] items)
    {
        double money = 0;

        foreach (var item in items)
        {
            Player.money += item.price;
            money += item.price;
        }

        CoreManager.Instance.uiSceneManager.ChangeMoney(Player.money, money, true);
        Instance.SavePlayer();
        Instance.SaveAll();
    }

    public void AddMoney(List<Item> items)
    {
        double money = 0;

        foreach (var item in items)
        {
            Player.money += item.price;
            money += item.price;
        }

        CoreManager.Instance.uiSceneManager.ChangeMoney(Player.money, money, true);
        Instance.SavePlayer();
        Instance.SaveAll();
    }
    #endregion

    public void AddItem(Item item)
    {
        Player.items.Add(item.id);
        Instance.SavePlayer();
        Instance.SaveAll();
    }

    public void AddItem(Item[] items)
    {
        foreach (var item in items)
        {
            Player.items.Add(item.id);
        }

        Instance.SavePlayer();
        Instance.SaveAll();
    }

    public void AddItem(List<Item> items, bool save = true)
    {
        foreach (var item in items)
        {
            Player.items.Add(item.id);
        }

        if (save)
        {
            Instance.SavePlayer();
            Instance.SaveAll();
        }
    }

    public void AddItem(List<int> items, bool save = true)
    {
        Player.items.AddRange(items);

        if (save)
        {
            Instance.SavePlayer();
            Instance.SaveAll();
        }
    }

    /// <summary>
    /// List.Remove drops only the first match, so an id listed twice in items removes two copies;
    /// ids the player lacks are skipped.
    /// </summary>
    public void RemoveItems(List<int> items, bool save = true)
    {
        foreach (var item in items)
        {
            if (Player.items.Contains(item))
            {
                Player.items.Remove(item);
            }
        }

        if (save)
        {
            Instance.SavePlayer();
            Instance.SaveAll();
        }
    }

    /// <summary>
    /// Removes one copy of the id and credits the price and updates the UI only when update is
    /// true; nothing is saved here, so callers persist afterwards.
    /// </summary>
    public void SellItem(Item item, bool update)
    {
        if (Player.items.Contains(item.id))
        {
            Player.items.Remove(item.id);
        }

        if (update)
        {
            Player.money += item.price;
            CoreManager.Instance.uiSceneManager.ChangeMoney(Player.money, item.price, true);
        }
    }

    #region Save
    /// <summary>
    /// Writes all three keys, then calls DataManager.SaveAll once; callers of the single-key
    /// methods below follow them with SaveAll.
    /// </summary>
    public void SaveData()
    {
        DataManager.SaveData("Player", Player);
        DataManager.SaveData("Statistics", Statistics);
        DataManager.SaveData("Codes", Codes);
        DataManager.SaveAll();
    }

    public void SaveStatistics()
    {
        DataManager.SaveData("Statistics", Statistics);
    }

    public void SaveCodes()
    {
        DataManager.SaveData("Codes", Codes);
    }

    public void SavePlayer()
    {
        DataManager.SaveData("Player", Player);
    }

    public void SaveAll()
    {
        DataManager.SaveAll();
    }
    #endregion
}
