[System.Serializable]
public class Statistics
{
    public int caseOpened;
    public double caseSpent;
    public double caseReceived;
    public int battleWins;
    public double battleWonFunds;
}
