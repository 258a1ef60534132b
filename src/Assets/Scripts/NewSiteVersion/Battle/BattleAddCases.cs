/*
 * Builds the case picker for a battle and tracks which cases the player has toggled and their
 * combined price. GenerateCases fills ItemsTransform with a header and a panel per case group, one
 * CaseItem per CaseData, and keeps every CaseItem in caseItems. AddCase flips one item's selection
 * and keeps price and the Done button in step, and ResetCases clears the selections. DoneButton
 * sends the selected ids to the battle room panel and switches back to it.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BattleAddCases : MonoBehaviour
{
    /// <summary>
    /// Prefabs
    /// </summary>
    public GameObject CategoryPrefab;
    public GameObject CasesPanelPrefab;
    public GameObject CasePrefab;

    /// <summary>
    /// Items transform
    /// </summary>
    public Transform ItemsTransform;
    /// <summary>
    /// Price text
    /// </summary>
    public TextMeshProUGUI priceText;
    /// <summary>
    /// Done button
    /// </summary>
    public Button DoneBtn;
    /// <summary>
    /// Cases background
    /// </summary>
    public Sprite[] casesBG;
    /// <summary>
    /// Battle case prices
    /// </summary>
    private double price;
    /// <summary>
    /// Battle case items
    /// </summary>
    private readonly List<CaseItem> caseItems = new List<CaseItem>();

    /// <summary>
    /// Battle case items generate
    /// </summary>
    public void GenerateCases()
    {
        // Cases go into three groups in this order, each a header plus a panel under
        // ItemsTransform: Special, then every type that is neither Special nor Standard, then
        // Standard. Each case therefore appears in exactly one group.
        CreateCases("Special cases",
            GlobalControl.Instance.cases.Where(x => x.caseType == CaseType.Special).ToList());
        CreateCases("Normal cases",
            GlobalControl.Instance.cases.Where(x => x.caseType != CaseType.Special && x.caseType != CaseType.Standard)
                .ToList());
        CreateCases("Standard cases",
            GlobalControl.Instance.cases.Where(x => x.caseType == CaseType.Standard).ToList());
    }

    public void DoneButton()
    {
        CoreManager.Instance.audioManager.PlayAudio(CoreManager.Instance.audioManager.ClickButton);
        var selectedCases = new List<int>();
        // Ids are gathered in caseItems order, which follows the group order GenerateCases used.
        foreach (var caseItem in caseItems)
            if (caseItem.selected)
                selectedCases.Add(caseItem.id);

        // With nothing chosen, the panel returns to the room view and the room's rows stay as they
        // were.
        if (selectedCases.Count == 0)
        {
            CoreManager.Instance.battleManager.PanelEffect(gameObject, CoreManager.Instance.battleManager.battleCreateRoom.gameObject, false);
            return;
        }


        // If the total exceeds the player's money nothing happens and the panel stays open;
        // AddCase disables DoneBtn in that case.
        if (price <= GlobalControl.Instance.Player.money)
        {
            CoreManager.Instance.battleManager.battleCreateRoom.GenerateCases(selectedCases);
            CoreManager.Instance.battleManager.PanelEffect(gameObject, CoreManager.Instance.battleManager.battleCreateRoom.gameObject, false);
        }
    }

    /// <summary>
    /// Reset window
    /// </summary>
    public void ResetCases()
    {
        // This only runs when price is above zero; otherwise the selection state and price text
        // are left as they are.
        if (price > 0)
        {
            foreach (var caseItem in caseItems)
                if (caseItem.selected)
                {
                    caseItem.selected = false;
                    // casesBG[0] is the unselected background and casesBG[1] the selected one,
                    // matching the index AddCase picks.
                    caseItem.gameObject.GetComponent<Image>().sprite = casesBG[0];
                    caseItem.SelectItem.SetActive(false);
                }

            price = 0;
            priceText.text = "<color=#7bd16c>$</color>0.00";
        }
    }

    /// <summary>
    /// Add case
    /// </summary>
    /// <param name="caseItem">Case</param>
    public void AddCase(CaseItem caseItem)
    {
        CoreManager.Instance.audioManager.PlayAudio(CoreManager.Instance.audioManager.ClickButton);

        caseItem.selected = !caseItem.selected;
        int index = caseItem.selected ? 1 : 0;
        caseItem.gameObject.GetComponent<Image>().sprite = casesBG[index];

        caseItem.SelectItem.SetActive(caseItem.selected);

        // The total is kept by adding and subtracting rather than by summing caseItems again. For
        // example, selecting cases priced 2.50 and 1.25 gives 3.75, shown as $3.75, and
        // deselecting the first leaves 1.25.
        if (caseItem.selected)
            price += caseItem.price;
        else
            price -= caseItem.price;

        priceText.text = "<color=#7bd16c>$</color>" + price.ToString("0.00");
        // Done is enabled only while the selected total fits the player's money, so 3.75 against
        // 3.00 disables it.
        DoneBtn.interactable = price <= GlobalControl.Instance.Player.money;
    }
    
    /// <summary>
    /// Create new list of cases
    /// </summary>
    /// <param name="name">Cases name</param>
    /// <param name="Cases">Cases</param>
    private void CreateCases(string name, List<CaseData> Cases)
    {
        Debug.Log("creating cases");
        var category = Instantiate(CategoryPrefab, ItemsTransform);
        category.GetComponentInChildren<TextMeshProUGUI>().text = name;
        var casesPanel = Instantiate(CasesPanelPrefab, ItemsTransform);
        foreach (var cd in Cases)
        {
            var caseItem = Instantiate(CasePrefab, casesPanel.transform).GetComponent<CaseItem>();

            // Standard and Special cases take their artwork from the holder entry whose caseName
            // matches. Any other type uses the first Cases entry with the same caseType, so all
            // cases of one such type share one look.
            if (cd.caseType == CaseType.Standard)
            {
                var standardCase = CoreManager.Instance.caseHolder.standardCases.StandardCase
                    .Where(x => x.caseName == cd.caseName).FirstOrDefault();
                caseItem.CaseImage.sprite = standardCase.caseSprite;
                caseItem.CaseName.color = CoreManager.Instance.caseHolder.standardCases.caseColor;
                caseItem.SkinImage.sprite = standardCase.skinSprite;
                caseItem.CaseButtonImage.sprite = CoreManager.Instance.caseHolder.standardCases.caseButtonSprite;
            }
            else if (cd.caseType == CaseType.Special)
            {
                var specialCase = CoreManager.Instance.caseHolder.specialCases.SpecialCase
                    .Where(x => x.caseName == cd.caseName).FirstOrDefault();
                // The skin picture comes from the skins holder by skinID; standard cases use the
                // sprite on their holder entry instead.
                Sprite skinSprite = CoreManager.Instance.skinsHolder.GetSkin(cd.skinID);
                caseItem.CaseImage.sprite = specialCase.caseSprite;
                caseItem.CaseName.color = CoreManager.Instance.caseHolder.specialCases.caseColor;
                caseItem.SkinImage.sprite = skinSprite;
                caseItem.CaseButtonImage.sprite = CoreManager.Instance.caseHolder.specialCases.caseButtonSprite;
            }
            else
            {
                var regularCase = CoreManager.Instance.caseHolder.Cases
                    .Where(x => x.caseType == cd.caseType).FirstOrDefault();
                Sprite skinSprite = CoreManager.Instance.skinsHolder.GetSkin(cd.skinID);
                caseItem.CaseImage.sprite = regularCase.caseSprite;
                caseItem.CaseName.color = regularCase.caseColor;
                caseItem.SkinImage.sprite = skinSprite;
                caseItem.CaseButtonImage.sprite = regularCase.caseButtonSprite;
            }


            caseItem.CaseType = cd.caseType;
            caseItem.CaseName.text = cd.caseName;
            caseItem.CasePrice.text = "$" + cd.casePrice.ToString("0.00");
            caseItem.id = cd.caseID;
            caseItem.items = cd.items;
            // This numeric price is what AddCase adds and subtracts; CasePrice above is only its
            // display text.
            caseItem.price = cd.casePrice;

            // Badges are only switched on here, never off, so a fresh prefab has to start with
            // them hidden.
            if (cd.stattrack)
                caseItem.Stattrak.SetActive(true);
            if (cd.popular)
                caseItem.Popular.SetActive(true);
            if (cd.newCase)
                caseItem.NewCase.SetActive(true);
            caseItems.Add(caseItem);
        }
    }
}
