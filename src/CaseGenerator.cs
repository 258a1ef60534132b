/*
 * Fills the market's scroll view with case entries from GlobalControl's case list, grouped into
 * three titled sections. GenerateCases filters the list and passes each group to CreateCases.
 * CreateCases adds a header and a panel under ItemsTransform, then one CaseItem per case, styled
 * from CoreManager's case and skin holders. The second CreateCases overload builds the same layout
 * with a given number of blank entries priced at zero.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.Collections.Generic;

public class CaseGenerator : MonoBehaviour
{
    //Prefabs
    public GameObject CategoryPrefab;
    public GameObject CasesPanelPrefab;
    /// <summary>
    /// Must carry a CaseItem component, because CreateCases reads it through GetComponent.
    /// </summary>
    public GameObject CasePrefab;
    public Transform ItemsTransform; //Parent hierarchy transform

    /// <summary>
    /// Method for instantiating cases from database into markets scroll view.
    /// </summary>
    public void GenerateCases()
    {
        CreateCases("Special cases", GlobalControl.Instance.cases.Where(x => x.caseType == CaseType.Special).ToList());
        // Normal takes every type that is neither Special nor Standard, so the three filters
        // together place each case in exactly one section. Sections appear in call order because
        // each one appends to ItemsTransform.
        CreateCases("Normal cases", GlobalControl.Instance.cases.Where(x => x.caseType != CaseType.Special && x.caseType != CaseType.Standard).ToList());
        CreateCases("Standard cases", GlobalControl.Instance.cases.Where(x => x.caseType == CaseType.Standard).ToList());
        // Rebuilds layout at once, so the new children are sized in this frame rather than the
        // next.
        Canvas.ForceUpdateCanvases();
    }
    //Method for creating cases
    private void CreateCases(string name, List<CaseData> Cases)
    {
        Debug.Log("creating cases");
        // The header and the panel are added as consecutive siblings, so each category title sits
        // directly above its own panel.
        Instantiate(CategoryPrefab, ItemsTransform).GetComponentInChildren<TextMeshProUGUI>().text = name; //Category name
        GameObject gm = Instantiate(CasesPanelPrefab, ItemsTransform); //Panel gameobject instantiated
        foreach (CaseData cd in Cases)
        {
            CaseItem ci = Instantiate(CasePrefab, gm.transform).GetComponent<CaseItem>();
            if (cd.caseType == CaseType.Standard)
            {
                // A standard case is matched by name, and both its case sprite and its skin sprite
                // come from that entry; skinID is not used here.
                StandardCase standardCase = CoreManager.Instance.caseHolder.standardCases.StandardCase.Where(x => x.caseName == cd.caseName).FirstOrDefault();
                ci.CaseImage.sprite = standardCase.caseSprite;
                ci.CaseName.color = CoreManager.Instance.caseHolder.standardCases.caseColor;
                ci.SkinImage.sprite = standardCase.skinSprite;
                ci.CaseButtonImage.sprite = CoreManager.Instance.caseHolder.standardCases.caseButtonSprite;
            }
            else if (cd.caseType == CaseType.Special)
            {
                // A special case is matched by name for its case sprite, but its skin picture
                // comes from skinID.
                SpecialCase specialCase = CoreManager.Instance.caseHolder.specialCases.SpecialCase.Where(x => x.caseName == cd.caseName).FirstOrDefault();
                Sprite Skin = CoreManager.Instance.skinsHolder.GetSkin(cd.skinID);
                ci.CaseImage.sprite = specialCase.caseSprite;
                ci.CaseName.color = CoreManager.Instance.caseHolder.specialCases.caseColor;
                ci.SkinImage.sprite = Skin;
                ci.CaseButtonImage.sprite = CoreManager.Instance.caseHolder.specialCases.caseButtonSprite;
            }
            else
            {
                // Other types are matched by type alone, taking the first holder entry of that
                // type. Every case of one type therefore shares sprites and colour, and only the
                // skin differs.
                Case regularCase = CoreManager.Instance.caseHolder.Cases.Where(x => x.caseType == cd.caseType).FirstOrDefault();

                Sprite Skin = CoreManager.Instance.skinsHolder.GetSkin(cd.skinID);
                ci.CaseImage.sprite = regularCase.caseSprite;
                ci.CaseName.color = regularCase.caseColor;
                ci.SkinImage.sprite = Skin;
                ci.CaseButtonImage.sprite = regularCase.caseButtonSprite;
            }
            ci.CaseType = cd.caseType;
            ci.CaseName.text = cd.caseName;
            // For example, a price of 2.5 is shown as "$2.50".
            ci.CasePrice.text = "$" + cd.casePrice.ToString("0.00");
            ci.id = cd.caseID;
            ci.items = cd.items;
            ci.price = cd.casePrice;
            // The badges are only ever switched on here, never off.
            if (cd.stattrack)
            {
                ci.Stattrak.SetActive(true);
            }
            if (cd.popular)
            {
                ci.Popular.SetActive(true);
            }
            if (cd.newCase)
            {
                ci.NewCase.SetActive(true);
            }
        }
    }
    //Method for creating cases with loading price
    private void CreateCases(string name, int count)
    {
        Debug.Log("creating cases");
        Instantiate(CategoryPrefab, ItemsTransform).GetComponentInChildren<TextMeshProUGUI>().text = name; //Category name
        GameObject gm = Instantiate(CasesPanelPrefab, ItemsTransform); //Panel gameobject instantiated
        for (int i = 0; i < count; i++)
        {
            // Each placeholder gets only its price text; no id, items or sprites are set.
            Instantiate(CasePrefab, gm.transform).GetComponent<CaseItem>().CasePrice.text = "$0.00";
        }
    }
}
