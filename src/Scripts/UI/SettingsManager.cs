using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SettingsManager : MonoBehaviour
{
    public Image Avatar;
    public TextMeshProUGUI Name;
    public TextMeshProUGUI Level;
    public TextMeshProUGUI CaseOpened;
    public TextMeshProUGUI CaseSpent;
    public TextMeshProUGUI CaseReceived;
    public TextMeshProUGUI BattleWins;
    public TextMeshProUGUI BattleWonFunds;

    public void SetProfile()
    {
        Player player = GlobalControl.Instance.Player;
        Statistics statistics = GlobalControl.Instance.Statistics;

        Avatar.sprite = CoreManager.Instance.avatarsHolder.GetAvatar(player.avatar);
        Name.text = player.name;
        Level.text = "<color=#736e9d>LVL:</color> " + player.level;
        CaseOpened.text = "Cases opened: " + statistics.caseOpened;
        CaseSpent.text = "Spent on cases: <color=#7bd16c>$</color>" + statistics.caseSpent.ToString("0.00");
        CaseReceived.text = "Received from cases: <color=#7bd16c>$</color>" + statistics.caseReceived.ToString("0.00");
        BattleWins.text = "Battles won: " + statistics.battleWins;
        BattleWonFunds.text = "Won in battles: <color=#7bd16c>$</color>" + statistics.battleWonFunds.ToString("0.00");
    }
}
