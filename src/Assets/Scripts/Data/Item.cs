[System.Serializable]
public class Item
{
    public int id;
    public string name;
    public double price;
    public string weapon_type;
    public string gun_type;
    public string rarity_color;
    public int icon_id;

    public Item()
    {
    }

    public Item(string name, double price)
    {
        this.name = name;
        this.price = price;
    }
}
