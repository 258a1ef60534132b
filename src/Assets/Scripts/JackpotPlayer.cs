/*
 * Fills one jackpot entry row with an avatar sprite, a deposit amount and one spawned skin item
 * per id.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class JackpotPlayer : MonoBehaviour
{
    public Image PlayerIcon;
    public TextMeshProUGUI TotalDeposit;
    public GameObject SkinsPanel;
    public GameObject SkinPrefab;

    public void SetPlayer(int icon, double value, List<int> ids)
    {
        PlayerIcon.sprite = CoreManager.Instance.avatarsHolder.GetAvatar(icon);
        // Shows two decimals with a green dollar sign; for example, 12.5 appears as $12.50 on the
        // line below Deposit.
        TotalDeposit.text = "Deposit\n<color=#7bd16c>$</color>" + value.ToString("0.00");
        foreach (int id in ids)
        {
            AddSkin(id);
        }
    }

    public void AddSkin(int id)
    {
        GameObject g = Instantiate(SkinPrefab, SkinsPanel.transform);
        g.GetComponent<JackpotSkinItem>().SetItem(id);
    }
}
