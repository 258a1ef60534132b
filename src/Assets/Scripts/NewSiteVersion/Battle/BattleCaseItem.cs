/*
 * Fills one case tile in a battle listing. SetCase picks the sprites from CoreManager's case and
 * skin holders according to the case type, then writes the count and the name. Standard cases take
 * both the case sprite and the skin sprite from their own entry. Special and all other types look
 * up the skin by skinID instead.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BattleCaseItem : MonoBehaviour
{
    /// <summary>
    /// Bg of case image
    /// </summary>
    public Image CaseBG;
    /// <summary>
    /// Case image
    /// </summary>
    public Image CaseImage;
    /// <summary>
    /// Skin image
    /// </summary>
    public Image SkinImage;
    /// <summary>
    /// Name of case
    /// </summary>
    public TextMeshProUGUI CaseName;
    /// <summary>
    /// Case count
    /// </summary>
    public TextMeshProUGUI CaseCount;

    /// <summary>
    /// Set case data
    /// </summary>
    /// <param name="caseData">Case data</param>
    /// <param name="count">Count</param>
    public void SetCase(CaseData caseData, int count)
    {
        // The count gets an X prefix, so a count of 3 reads "X3".
        CaseCount.text = "X" + count;

        if (caseData.caseType == CaseType.Standard)
        {
            // Standard cases are matched by name in the standard list, and their background always
            // uses the fixed "standard" key.
            var standardCase = CoreManager.Instance.caseHolder.standardCases.StandardCase
                    .Where(x => x.caseName == caseData.caseName).FirstOrDefault();

            var bg = CoreManager.Instance.caseHolder.battleCaseBG.Where(x => x.caseName == "standard").FirstOrDefault();

            CaseBG.sprite = bg.caseBG;
            CaseImage.sprite = standardCase.caseSprite;
            SkinImage.sprite = standardCase.skinSprite;

        }
        else if (caseData.caseType == CaseType.Special)
        {
            // Special cases are matched by name. The skin sprite comes from the skins holder by
            // skinID, not from the case entry.
            var specialCase = CoreManager.Instance.caseHolder.specialCases.SpecialCase
                    .Where(x => x.caseName == caseData.caseName).FirstOrDefault();
            var skin = CoreManager.Instance.skinsHolder.GetSkin(caseData.skinID);
            var bg = CoreManager.Instance.caseHolder.battleCaseBG.Where(x => x.caseName == "special").FirstOrDefault();

            CaseBG.sprite = bg.caseBG;
            CaseImage.sprite = specialCase.caseSprite;
            SkinImage.sprite = skin;
        }
        else
        {
            // Any other type is matched on caseType alone, so the first case of that type supplies
            // the sprite whatever its name.
            var regularCase = CoreManager.Instance.caseHolder.Cases
                    .Where(x => x.caseType == caseData.caseType).FirstOrDefault();
            var skin = CoreManager.Instance.skinsHolder.GetSkin(caseData.skinID);
            // The background key is the lowercased enum name. For a type named Gold the key is
            // "gold", so battleCaseBG needs an entry named exactly that.
            var bg = CoreManager.Instance.caseHolder.battleCaseBG.Where(x => x.caseName.Equals(caseData.caseType.ToString().ToLower())).FirstOrDefault();


            CaseBG.sprite = bg.caseBG;
            CaseImage.sprite = regularCase.caseSprite;
            SkinImage.sprite = skin;
        }

        CaseName.text = caseData.caseName;
    }



}
