/*
 * Renders one won skin card: it looks up the item by id and picks a gold background for knives and
 * gloves, or else the rarity color upper-cased before lookup. It then sets the icon and the
 * two-decimal price and grows the background in over 0.25 s.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using System;

public class BattleSkinItem : MonoBehaviour
{
    public Image SkinBG;
    public TextMeshProUGUI SkinPrice;
    public Image SkinIcon;

    public void SetItem(int id)
    {
        Item newSkin = GlobalControl.Instance.db.GetItem(id);

        if (newSkin.weapon_type == "Knife" || newSkin.weapon_type == "Glove")
        {
            SkinBG.sprite = CoreManager.Instance.skinsHolder.GetBG("E4AE39");
        }
        else
        {
            SkinBG.sprite = CoreManager.Instance.skinsHolder.GetBG(newSkin.rarity_color.ToUpper());
        }

        SkinIcon.sprite = CoreManager.Instance.skinsHolder.GetSkin(newSkin.icon_id);
        SkinPrice.text = "<color=#7bd16c>$</color>" + newSkin.price.ToString("0.00");

        SkinBG.transform.DOScale(1, 0.25f);

    }
}
