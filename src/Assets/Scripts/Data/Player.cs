using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class Player
{
    public string id;
    public ObscuredString name;
    public ObscuredInt level;
    public ObscuredInt avatar;
    public ObscuredDouble money;
    public List<int> items = new List<int>();
    public bool twitter;
    public bool facebook;
    public bool instagram;

    public Player(ObscuredString name, ObscuredInt level, ObscuredDouble money)
    {
        id = System.Guid.NewGuid().ToString();
        this.name = name;
        this.level = level;
        this.money = money;
    }
}
