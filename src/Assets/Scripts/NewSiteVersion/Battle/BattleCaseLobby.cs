using UnityEngine;

public class BattleCaseLobby : MonoBehaviour
{
    /// <summary>
    /// Shows the case
    /// </summary>
    public BattleCaseItem caseItem;
    /// <summary>
    /// Case id
    /// </summary>
    public int id;
    /// <summary>
    /// Rounds of this case
    /// </summary>
    public int counter = 1;
    private double price;

    public void SetCase(CaseData caseData)
    {
        id = caseData.caseID;
        price = caseData.casePrice;
        counter = 1;
        caseItem.SetCase(caseData, counter);
    }

    public void PlusButton()
    {
        CoreManager.Instance.audioManager.PlayAudio(CoreManager.Instance.audioManager.ClickButton);
        counter++;
        caseItem.CaseCount.text = "X" + counter;
        CoreManager.Instance.battleManager.battleCreateRoom.UpdateUI(price, 1);
    }

    public void MinusButton()
    {
        CoreManager.Instance.audioManager.PlayAudio(CoreManager.Instance.audioManager.ClickButton);
        if (counter <= 1)
            return;
        counter--;
        caseItem.CaseCount.text = "X" + counter;
        CoreManager.Instance.battleManager.battleCreateRoom.UpdateUI(-price, -1);
    }
}
