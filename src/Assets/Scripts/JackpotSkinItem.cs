/*
 * Fills one jackpot skin tile from a database item by setting its background sprite, skin icon and
 * dollar price label.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class JackpotSkinItem : MonoBehaviour
{
    public Image SkinBG;
    public TextMeshProUGUI SkinPrice;
    public Image SkinIcon;

    public void SetItem(int id)
    {
        Item i = GlobalControl.Instance.db.GetItem(id);
        // Knives and gloves share one fixed background key whatever their rarity; other items use
        // their uppercased rarity color.
        if (i.weapon_type == "Knife" || i.weapon_type == "Glove")
        {
            SkinBG.sprite = CoreManager.Instance.skinsHolder.GetBG("E4AE39");
        }
        else
        {
            SkinBG.sprite = CoreManager.Instance.skinsHolder.GetBG(i.rarity_color.ToUpper());
        }
        SkinIcon.sprite = CoreManager.Instance.skinsHolder.GetSkin(i.icon_id);
        // Shows two decimals, so 3.5 becomes $3.50; only the dollar sign gets the color tag.
        SkinPrice.text = "<color=#7bd16c>$</color>" + i.price.ToString("0.00");
    } 
}
