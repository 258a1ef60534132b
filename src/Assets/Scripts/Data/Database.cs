using System.Collections.Generic;

[System.Serializable]
public class Database
{
    public List<Item> Items;
    public List<CaseData> Cases;
    public List<Item> Knives;
    public List<Item> Gloves;
    public List<Item> Rare;

    public Item GetItem(int id)
    {
        return Items.Find(x => x.id == id);
    }
}
