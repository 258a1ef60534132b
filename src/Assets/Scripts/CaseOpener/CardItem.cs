using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CardItem : MonoBehaviour
{
    public Image SkinImage;
    public TextMeshProUGUI SkinName;
    public TextMeshProUGUI SkinValue;

    private Item item;

    public void SetData(Item item)
    {
        this.item = item;
        // Knives and gloves always get the fixed gold name colour. Every other item uses its own
        // rarity_color, which is stored without a leading '#', so one is added before parsing. If
        // parsing fails, the name keeps its previous colour.
        if (item.weapon_type == "Knife" || item.weapon_type == "Glove")
        {
            Color newcolor;
            if (ColorUtility.TryParseHtmlString("#e4ae39", out newcolor))
            {
                // The three-argument Color constructor sets alpha to 1, so the name is always
                // fully opaque.
                SkinName.color = new Color(newcolor.r, newcolor.g, newcolor.b);
            }
        }
        else
        {
            Color newcolor;
            if (ColorUtility.TryParseHtmlString("#" + item.rarity_color, out newcolor))
            {
                SkinName.color = new Color(newcolor.r, newcolor.g, newcolor.b);
            }
        }

        SkinImage.sprite = CoreManager.Instance.skinsHolder.GetSkin(item.icon_id);
        // A line break goes before each "(", so a name such as "A (B)" shows "(B)" on a second
        // line.
        SkinName.text = item.name.Replace("(", "\n(");
        // The price is always shown with two decimals after a green "$", so 3.5 becomes "$3.50".
        SkinValue.text = "<color=#7bd16c>$</color>" + item.price.ToString("0.00");
    }

    /// <summary>
    /// This overload does not look up a skin by icon_id. It uses the caller's sprite and always
    /// shows the fixed name "Money".
    /// </summary>
    public void SetData(Item item, Sprite sprite)
    {
        this.item = item;
        Color newcolor;
        if (ColorUtility.TryParseHtmlString("#7bd16c", out newcolor))
        {
            SkinName.color = new Color(newcolor.r, newcolor.g, newcolor.b);
        }

        SkinImage.sprite = sprite;
        SkinName.text = "Money";
        SkinValue.text = "<color=#7bd16c>$</color>" + item.price.ToString("0.00");
    }

    /// <summary>
    /// Returns null if neither SetData overload has run yet.
    /// </summary>
    public Item GetItem()
    {
        return item;
    }

    /// <summary>
    /// Only the three child elements are toggled; the card object itself stays active.
    /// </summary>
    public void ShowItems()
    {
        SkinImage.gameObject.SetActive(true);
        SkinName.gameObject.SetActive(true);
        SkinValue.gameObject.SetActive(true);
    }

    public void HideItems()
    {
        SkinImage.gameObject.SetActive(false);
        SkinName.gameObject.SetActive(false);
        SkinValue.gameObject.SetActive(false);
    }
}
