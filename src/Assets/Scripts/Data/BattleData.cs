using System.Collections.Generic;

[System.Serializable]
public class BattleData
{
    public int id;
    public int rounds;
    public double cost;
    public int players;
    public int max_players;
    public List<BattleCase> cases;
    public List<BattleUser> users = new List<BattleUser>();
    public BattleEnd battleEnd = new BattleEnd();

    public BattleData(int rounds, List<BattleCase> cases, double cost, int max_players)
    {
        this.rounds = rounds;
        this.cases = cases;
        this.cost = cost;
        this.max_players = max_players;
    }
}

[System.Serializable]
public class BattleCase
{
    public int id;
    public int count;

    public BattleCase(int id, int count)
    {
        this.id = id;
        this.count = count;
    }
}

[System.Serializable]
public class BattleUser
{
    public string id;
    public string device_id;
    public string name;
    public int avatar;
}

[System.Serializable]
public class BattleEnd
{
    /// <summary>
    /// Empty until the battle ends
    /// </summary>
    public string winner_id = "";
    public string winner_device_id = "";
    public List<BattleEndPlayer> players = new List<BattleEndPlayer>();
}

[System.Serializable]
public class BattleEndPlayer
{
    public List<int> skins;
}
