[System.Serializable]
public class ChatMoneyMessage
{
    public int money;
    public string id;

    public ChatMoneyMessage(int money, string id)
    {
        this.money = money;
        this.id = id;
    }
}
