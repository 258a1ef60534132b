/*
 * Runs one case-opening roll. SetAll resolves the winning item, fills the strip of skin images,
 * hides the buttons and winner text, then starts SpinCase. The spin tween slides the strip across;
 * when it ends, it either reveals a drawn rare item in slot 27 or goes straight to onSpinEnd.
 * onSpinEnd fades in the name and then pops in the sell and keep buttons. winnerItem and rare_item
 * carry from SetAll through every callback, so SetAll must run before the spin ends and before
 * KeepBtn or SellBtn.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using DG.Tweening;

public class CaseOneRoll : MonoBehaviour
{
    public GameObject RollPanel;
    public GameObject SellButton;
    public GameObject KeepButton;
    public TextMeshProUGUI SellText;
    public TextMeshProUGUI WinnerText;
    public Image[] SkinsImages;

    /// <summary>
    /// The item the player receives, replaced in SetAll when a negative placeholder id is resolved
    /// from a rare list.
    /// </summary>
    private Item winnerItem;
    /// <summary>
    /// Set when the winner came from a placeholder id; it selects the highlight color and the extra
    /// reveal step after the spin.
    /// </summary>
    private bool rare_item = false;

    public void SetAll(List<int> skinsId, Item winnerItem)
    {
        // Reset first because the component is reused across rolls; a leftover true would force
        // the rare reveal on an ordinary item.
        rare_item = false;
        this.winnerItem = winnerItem;
        // Runs before the placeholder is resolved, so for ids -1 to -3 slot 27 first shows the
        // placeholder's icon and is swapped after the spin.
        SetImages(skinsId);

        // Ids -1, -2 and -3 map to a random pick from the Rare, Knives and Gloves lists; each list
        // must be non-empty or the indexing throws.
        if (this.winnerItem.id == -1 || this.winnerItem.id == -2 || this.winnerItem.id == -3)
        {
            Item rare = null;
            rare_item = true;
            if (this.winnerItem.id == -1)
            {
                // Random.Range with ints excludes the upper bound, so r is always a valid index: a
                // list of 4 gives 0 to 3.
                int r = Random.Range(0, GlobalControl.Instance.db.Rare.Count);
                rare = GlobalControl.Instance.db.Rare[r];
            }
            else if (this.winnerItem.id == -2)
            {
                int r = Random.Range(0, GlobalControl.Instance.db.Knives.Count);
                rare = GlobalControl.Instance.db.Knives[r];
            }
            else if (this.winnerItem.id == -3)
            {
                int r = Random.Range(0, GlobalControl.Instance.db.Gloves.Count);
                rare = GlobalControl.Instance.db.Gloves[r];
            }
            if (rare != null) { this.winnerItem = rare; }
        }
        // Price is shown with two decimals, e.g. 3.5 becomes 3.50.
        SellText.text = "SELL FOR <color=#7bd16c>$</color>" + this.winnerItem.price.ToString("0.00");
        SellButton.SetActive(false);
        KeepButton.SetActive(false);
        // Each branch sets the text color with alpha 0 so the name stays invisible until onSpinEnd
        // fades it in. Rare, knife and glove winners share one fixed color; others use the item's
        // rarity_color as hex. If parsing fails, the previous color stays.
        if (rare_item)
        {
            Color newcolor;
            if (ColorUtility.TryParseHtmlString("#e4ae39", out newcolor))
            {
                WinnerText.color = new Color(newcolor.r, newcolor.g, newcolor.b, 0f);
            }
        }
        else if (winnerItem.weapon_type == "Knife" || winnerItem.weapon_type == "Glove")
        {
            Color newcolor;
            if (ColorUtility.TryParseHtmlString("#e4ae39", out newcolor))
            {
                WinnerText.color = new Color(newcolor.r, newcolor.g, newcolor.b, 0f);
            }
        }
        else
        {
            Color newcolor;
            if (ColorUtility.TryParseHtmlString("#" + this.winnerItem.rarity_color, out newcolor))
            {
                WinnerText.color = new Color(newcolor.r, newcolor.g, newcolor.b, 0f);
            }
        }
        WinnerText.text = "";

        SpinCase(RollPanel.transform);
    }

    private void SetImages(List<int> skinsId)
    {
        // Every slot except 27 gets a random icon from skinsId, and repeats are possible; slot 27
        // always holds the winner's icon, so the array needs at least 28 entries.
        for (int i = 0; i < SkinsImages.Length; i++)
        {
            if (i == 27) SkinsImages[i].sprite = CoreManager.Instance.skinsHolder.GetSkin(winnerItem.icon_id);
            else
            {
                int s = Random.Range(0, skinsId.Count);
                SkinsImages[i].sprite = CoreManager.Instance.skinsHolder.GetSkin(skinsId[s]);
            }
        }
    }

    private void SpinCase(Transform panel)
    {
        float forwardMove = 2187f;
        float backMove = -2187f;
        float duration = 2.95f;

        panel.localPosition = new Vector2(forwardMove, 0);
        // The strip jumps to x 2187 and eases to -2187 over 2.95 s after a 0.5 s delay; sounds
        // play only while this object is active in the hierarchy.
        panel.DOLocalMoveX(backMove, duration).SetEase(Ease.InOutCirc).SetDelay(0.5f).OnComplete(() =>
        {
            if (gameObject.activeInHierarchy)
            {
                CoreManager.Instance.audioManager.PlayAudio(CoreManager.Instance.audioManager.CaseEnd);
            }

            // For rare winners, slot 27 shrinks to zero, gets the drawn item's icon and grows back
            // to 1, and only then is the name revealed.
            if (rare_item)
            {
                SkinsImages[27].transform.DOScale(1.25f, 0.1f);
                SkinsImages[27].transform.DOScale(0f, 0.25f).OnComplete(() =>
                {
                    SkinsImages[27].sprite = CoreManager.Instance.skinsHolder.GetSkin(winnerItem.icon_id);
                    SkinsImages[27].transform.DOScale(1f, 0.25f).OnComplete(() =>
                    {
                        onSpinEnd();
                    });
                });
            }
            else
            {
                onSpinEnd();
            }
        }).OnPlay(() =>
        {
            if (gameObject.activeInHierarchy)
            {
                CoreManager.Instance.audioManager.PlayDelayedAudio(CoreManager.Instance.audioManager.RollSound, 0.15f);
            }
        });
    }

    private void onSpinEnd()
    {
        // Breaking before each opening parenthesis puts a bracketed suffix on its own line: "Foo
        // (Bar)" becomes "Foo " then "(Bar)".
        WinnerText.text = winnerItem.name.Replace("(", "\n(");
        // Alpha is forced to 0 instantly, then rises to 1 over one second; the buttons appear only
        // after that fade completes.
        WinnerText.DOFade(0, 0);
        WinnerText.DOFade(1, 1).OnComplete(() =>
        {
            PanelEffect(SellButton);
            PanelEffect(KeepButton);
        });
    }

    private void PanelEffect(GameObject gmShow)
    {
        // A zero-duration scale collapses the button before activation, so it grows from 0 to 1
        // over 0.25 s instead of flashing at full size.
        gmShow.transform.DOScale(0, 0).OnComplete(() =>
        {
            gmShow.SetActive(true);
            gmShow.transform.DOScale(1, 0.25f);
        });
    }

    public void KeepBtn()
    {
        CoreManager.Instance.audioManager.PlayAudio(CoreManager.Instance.audioManager.ClickButton);
        // Both buttons are hidden before the item is granted, so a second press can't grant it
        // twice; the case panel then returns to the main menu.
        SellButton.SetActive(false);
        KeepButton.SetActive(false);
        GlobalControl.Instance.AddItem(winnerItem);
        CoreManager.Instance.caseOpenerManager.casePanel.BackButton(CoreManager.Instance.caseOpenerManager.casePanel.gameObject);
    }

    public void SellBtn()
    {
        CoreManager.Instance.audioManager.PlayAudio(CoreManager.Instance.audioManager.MoneySound);
        // Same flow as KeepBtn, but the price goes to the balance instead of the item going to the
        // inventory.
        SellButton.SetActive(false);
        KeepButton.SetActive(false);
        GlobalControl.Instance.AddMoney(winnerItem.price);
        CoreManager.Instance.caseOpenerManager.casePanel.BackButton(CoreManager.Instance.caseOpenerManager.casePanel.gameObject);
    }
}
