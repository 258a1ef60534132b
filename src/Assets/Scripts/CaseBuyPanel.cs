/*
 * Lets the player choose how many copies of a case to open, shows the total cost and, on confirm,
 * charges the player and rolls the results. SetCase must come first, since every price calculation
 * reads the stored case. OpenCase records the spend in the statistics, deducts the money, locks
 * the back and open buttons and calls CreateRoll. CreateRoll builds weights and icons from the
 * case items, gives one rolled item or an array of them to the matching roll view, and swaps
 * panels with a scale tween.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using System;

public class CaseBuyPanel : MonoBehaviour
{
    private CaseItem caseItem;
    /// <summary>
    /// Starts at 1; OpenCase does nothing above 4, and ChangeCasesCount uses this value minus one
    /// as a button index.
    /// </summary>
    private int cases = 1;

    public TextMeshProUGUI TotalCost;
    public Button OpenButton;

    public Image[] CountButton;
    public Sprite[] CountButtonSprite;

    public CaseOneRoll caseOneRoll;
    public CaseMoreRoll caseMoreRoll;

    public void SetCase(CaseItem caseItem)
    {
        this.caseItem = caseItem;

        CalculatePrice();
    }

    public void OpenCase()
    {

        if (cases > 4)
            return;

        // Cost is price times count, so 3 cases at 2.50 cost 7.50; if the player cannot afford it,
        // nothing happens.
        double total = caseItem.price * cases;

        if (total <= GlobalControl.Instance.Player.money)
        {
            GlobalControl.Instance.Statistics.caseSpent += total;
            GlobalControl.Instance.Statistics.caseOpened += cases;

            GlobalControl.Instance.CalculateLevel();

            GlobalControl.Instance.SaveStatistics();

            GlobalControl.Instance.RemoveMoney(total);

            CoreManager.Instance.caseOpenerManager.casePanel.backButton.SetActive(false);
            OpenButton.interactable = false;

            CreateRoll(cases == 1);
        }

    }

    private void CreateRoll(bool one)
    {
        List<int> icons = new List<int>();
        List<double> probability = new List<double>();

        List<int> items = caseItem.items;
        // Non-standard cases with more than max_items items are shuffled and cut to cut_items. The
        // weights and the rolled index both use this kept list, so they stay aligned.
        if (items.Count > GlobalControl.Instance.max_items && caseItem.CaseType != CaseType.Standard)
            items = items.OrderBy(n => Guid.NewGuid()).Take(GlobalControl.Instance.cut_items).ToList();

        foreach (var id in items)
        {
            var item = GlobalControl.Instance.db.GetItem(id);

            // The weight is inverse to the price: a 0.50 item gets 200 and a 10.00 item gets 10,
            // so the cheaper one is weighted 20 times more.
            double skin_prob = (1 / item.price) * 100;
            probability.Add(skin_prob);

            if (!icons.Contains(item.icon_id) && id != -1 && id != -2 && id != -3)
                icons.Add(item.icon_id);
        }

        if (one)
        {
            // The returned index is used directly on items, which is in the same order as
            // probability.
            int index = CoreManager.Instance.caseOpenerManager.RollCase(probability);

            Item item = GlobalControl.Instance.db.GetItem(items[index]);
            // Only the single-open path adds the won price to caseReceived here.
            GlobalControl.Instance.Statistics.caseReceived += item.price;

            caseOneRoll.SetAll(icons, item);

            PanelEffect(gameObject, caseOneRoll.gameObject);
        }
        else
        {
            Item[] its = new Item[cases];

            for (int i = 0; i < cases; i++)
            {
                int index = CoreManager.Instance.caseOpenerManager.RollCase(probability);

                Item item = GlobalControl.Instance.db.GetItem(items[index]);
                its[i] = item;
            }

            caseMoreRoll.SetAll(icons, its, cases);

            PanelEffect(gameObject, caseMoreRoll.gameObject);
        }

    }

    /// <summary>
    /// Restores the old button's sprite, highlights the new one, then recomputes the price; count
    /// is one-based.
    /// </summary>
    public void ChangeCasesCount(int count)
    {
        CoreManager.Instance.audioManager.PlayAudio(CoreManager.Instance.audioManager.ClickButton);
        CountButton[cases - 1].sprite = CountButtonSprite[1];
        CountButton[count - 1].sprite = CountButtonSprite[0];
        cases = count;
        CalculatePrice();
    }

    /// <summary>
    /// Opening is enabled only while the player's money covers the total.
    /// </summary>
    private void CalculatePrice()
    {
        double calculated_price = caseItem.price * cases;
        TotalCost.text = "<color=#7bd16c>$</color>" + calculated_price.ToString("0.00");

        if (calculated_price <= GlobalControl.Instance.Player.money)
            OpenButton.interactable = true;
        else
            OpenButton.interactable = false;
    }

    /// <summary>
    /// Uses the same shrink, swap and grow sequence as the battle seats, 0.2 s each way, and resets
    /// the hidden panel to scale 1 after deactivating it.
    /// </summary>
    private void PanelEffect(GameObject gmHide, GameObject gmShow)
    {
        gmShow.transform.DOScale(0, 0);
        gmHide.transform.DOScale(0, 0.2f).OnComplete(() =>
        {
            gmHide.SetActive(false);
            gmHide.transform.DOScale(1, 0);
            gmShow.SetActive(true);
            gmShow.transform.DOScale(1, 0.2f);
        });
    }

}
