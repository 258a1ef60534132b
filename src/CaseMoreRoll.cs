/*
 * Runs the opening of several cases at once, using four panels, and then lets the player choose
 * what to do with the winnings. SetAll resets the state and fills each roll strip with random
 * skins, putting the winner in slot 0. It then swaps placeholder winners for random rare, knife or
 * glove items and starts SpinCases. Spins run one after another: each SpinCase completion reveals
 * its item and calls SpinCases for the next index, and after the last spin the sell and keep
 * controls appear. The player can keep or sell everything, or decide item by item; CheckClicks
 * moves the selection forward and commits both lists once every item is decided.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.Collections.Generic;

public class CaseMoreRoll : MonoBehaviour
{
    /// <summary>
    /// Looping blink on the image of the item being decided. ChangeItemSellPanel rebuilds it for
    /// each selection.
    /// </summary>
    Sequence sequence;
    /// <summary>
    /// Filled by per-item decisions and committed only in CheckClicks, once every item has been
    /// decided.
    /// </summary>
    List<Item> to_sell = new List<Item>();
    List<Item> to_keep = new List<Item>();

    //Case panels
    public GameObject[] CasePanels;
    /// <summary>
    /// Parallel to CasePanels. Each entry is a moving strip, reset to y 1086 by SetPanels and slid
    /// to -1086 by SpinCase.
    /// </summary>
    public Transform[] CasePanelsRollPanel;
    public GameObject SellButton;
    public GameObject KeepButton;
    public GameObject SellPanel;
    public TextMeshProUGUI SellText;
    public TextMeshProUGUI WinnerText;
    public TextMeshProUGUI WinnerPrice;

    /// <summary>
    /// One array per panel, chosen by GetSkinsImagesByIndex. Element 0 is the slot that holds the
    /// winning item.
    /// </summary>
    public Image[] SkinsImages;
    public Image[] SkinsImages2;
    public Image[] SkinsImages3;
    public Image[] SkinsImages4;

    /// <summary>
    /// This is the same array instance passed to SetAll, so replacing placeholders in it also
    /// changes the caller's array.
    /// </summary>
    Item[] winnerItems;
    int cases;

    /// <summary>
    /// True at indices whose winner was a placeholder. It selects the reveal animation and the
    /// fixed name colour.
    /// </summary>
    bool[] rare_item = new bool[4];
    //Sell panel
    public TextMeshProUGUI SellPanelItemText;
    public TextMeshProUGUI SellPanelItemValue;
    /// <summary>
    /// Index of the item the player is deciding now.
    /// </summary>
    int SellPanelCurrentItem;
    //Additional stuff :)
    public GameObject[] ChooseItem;
    /// <summary>
    /// Number of per-item decisions made so far; it equals cases when the round is done.
    /// </summary>
    int clicks;
    /// <summary>
    /// True while the item name slides; single keep or sell clicks are ignored until the slide
    /// finishes.
    /// </summary>
    bool changing_item;
    /// <summary>
    /// Method for instantiating and rolling cases
    /// </summary>
    /// <param name="skinsId">Skins holder with skins ids.</param>
    /// <param name="winnerItems">Items which user opens.</param>
    /// <param name="cases">How many cases is going to spin.</param>
    public void SetAll(List<int> skinsId, Item[] winnerItems, int cases)
    {
        for (int i = 0; i < cases; i++)
        {
            // Hides the selection markers left over from the previous round.
            ChooseItem[i].SetActive(false);
        }
        for (int i = 0; i < rare_item.Length; i++)
        {
            rare_item[i] = false;
        }
        double money = 0; //Money for selling
        changing_item = false;
        clicks = 0;
        to_sell.Clear();
        to_keep.Clear();
        // Stops the blink left over from the last round's selection.
        sequence.Rewind(true);
        //Sell panel
        SellPanelCurrentItem = 0;
        this.cases = cases;
        this.winnerItems = winnerItems;
        WinnerText.text = ""; // Cleaning winner item text
        WinnerPrice.text = ""; // Cleaning winner item value
        // Makes the price transparent straight away, so it can later fade in together with the
        // winner text.
        WinnerPrice.DOFade(0, 0);
        SellPanel.SetActive(false);
        SellButton.SetActive(false);
        KeepButton.SetActive(false);
        // SetImages reads cases and winnerItems, so it must run after they are assigned. It runs
        // before the placeholder swap below, so slot 0 first shows the placeholder's own icon, and
        // SpinCase puts in the real icon after landing.
        SetImages(skinsId);
        SetPanels();
        for (int i = 0; i < this.winnerItems.Length; i++)
        {
            // Each placeholder is replaced by a random entry from the matching database list.
            // Random.Range with int arguments excludes its maximum, so the index runs from 0 to
            // Count-1.
            if (this.winnerItems[i].id == -1 || this.winnerItems[i].id == -2 || this.winnerItems[i].id == -3)// -1 rare, -2 knife, -3 gloves
            {
                rare_item[i] = true;
                Item it = null;
                if (this.winnerItems[i].id == -1)
                {
                    int id = Random.Range(0, GlobalControl.Instance.db.Rare.Count);
                    it = GlobalControl.Instance.db.Rare[id];
                }
                else if (this.winnerItems[i].id == -2)
                {
                    int id = Random.Range(0, GlobalControl.Instance.db.Knives.Count);
                    it = GlobalControl.Instance.db.Knives[id];
                }
                else if (this.winnerItems[i].id == -3)
                {
                    int id = Random.Range(0, GlobalControl.Instance.db.Gloves.Count);
                    it = GlobalControl.Instance.db.Gloves[id];
                }
                if (it != null)
                {
                    this.winnerItems[i] = it;
                }
            }

            // The total uses prices after replacement; for example, items worth 1.50 and 3.25 give
            // "SELL ALL ($4.75)".
            money += this.winnerItems[i].price;
        }
        SellText.text = "SELL ALL (<color=#7bd16c>$</color>" + money.ToString("0.00") + ")";
        // Counted in the statistics here, before the player decides whether to keep or sell.
        GlobalControl.Instance.Statistics.caseReceived += money;
        //Spinning cases
        SpinCases(0);
    }
    //Additional UI buttons clicks
    public void KeepAllBtn()
    {
        CoreManager.Instance.audioManager.PlayAudio(CoreManager.Instance.audioManager.ClickButton);
        for (int i = 0; i < cases; i++)
        {
            // Restores full opacity on every winner slot that per-item decisions may have dimmed.
            GetSkinsImagesByIndex(i)[0].DOFade(1f, 0f); //Rewind image sprite (just fade in)
        }
        SellPanel.SetActive(false);
        SellButton.SetActive(false);
        KeepButton.SetActive(false);
        // Adds the whole array to the inventory and saves; BackButton then closes the case panel.
        GlobalControl.Instance.AddItem(winnerItems);
        GlobalControl.Instance.SavePlayer();
        sequence.Rewind(true);
        CoreManager.Instance.caseOpenerManager.casePanel.BackButton(CoreManager.Instance.caseOpenerManager.casePanel.gameObject);
    }
    public void SellAllBtn()
    {
        CoreManager.Instance.audioManager.PlayAudio(CoreManager.Instance.audioManager.MoneySound);
        for (int i = 0; i < cases; i++)
        {
            GetSkinsImagesByIndex(i)[0].DOFade(1f, 0f); //Rewind image sprite (just fade in)
        }
        SellPanel.SetActive(false);
        SellButton.SetActive(false);
        KeepButton.SetActive(false);
        GlobalControl.Instance.AddMoney(winnerItems);
        sequence.Rewind(true);
        CoreManager.Instance.caseOpenerManager.casePanel.BackButton(CoreManager.Instance.caseOpenerManager.casePanel.gameObject);
    }

    public void KeepOneBtn()
    {
        CoreManager.Instance.audioManager.PlayAudio(CoreManager.Instance.audioManager.ClickButton);
        if (!changing_item)
        {
            // Dims the decided item to mark it handled; CheckClicks then moves on or finishes the
            // round.
            GetSkinsImagesByIndex(SellPanelCurrentItem)[0].DOFade(0.15f, 0f);
            to_keep.Add(winnerItems[SellPanelCurrentItem]);
            CheckClicks();
        }
    }
    public void SellOneBtn()
    {
        CoreManager.Instance.audioManager.PlayAudio(CoreManager.Instance.audioManager.ClickButton);
        if (!changing_item)
        {
            GetSkinsImagesByIndex(SellPanelCurrentItem)[0].DOFade(0.15f, 0f);
            to_sell.Add(winnerItems[SellPanelCurrentItem]);
            CheckClicks();
        }
    }
    //Sell panel item changing
    void ChangeItemSellPanel(int index)
    {
        changing_item = true;
        // Shows only the marker of the selected index.
        for (int i = 0; i < cases; i++)
        {
            if (i == index)
            {
                ChooseItem[i].SetActive(true);
            }
            else
            {
                ChooseItem[i].SetActive(false);
            }
        }
        // The old blink is rewound and killed before a new one is built, so only one image blinks
        // at a time.
        sequence.Rewind(true);
        sequence.Kill();
        sequence = DOTween.Sequence();
        sequence.Append(GetSkinsImagesByIndex(index)[0].DOFade(0.1f, 0.75f));
        sequence.Append(GetSkinsImagesByIndex(index)[0].DOFade(1f, 0.75f));

        // Loops forever: a 0.75 s fade to 0.1 alpha, then a 0.75 s fade back to 1.
        sequence.SetLoops(-1);
        // Moving forward, the name slides 1000 units left, jumps to 1000 units right of its origin
        // and slides back. Moving backward is the mirror image. Each leg takes 0.25 s, and
        // changing_item is cleared only when the second leg completes.
        if (index > SellPanelCurrentItem)
        {
            float position_x = SellPanelItemText.transform.localPosition.x;
            SellPanelItemText.transform.DOLocalMoveX(position_x - 1000f, 0.25f).OnComplete(() =>
            {
                SellPanelItemText.transform.localPosition = new Vector2(position_x + 1000f, SellPanelItemText.transform.localPosition.y);
                SellPanelItemText.transform.DOLocalMoveX(position_x, 0.25f).OnComplete(() => changing_item = false);

            });
        }
        else if (index < SellPanelCurrentItem)
        {
            float position_x = SellPanelItemText.transform.localPosition.x;
            SellPanelItemText.transform.DOLocalMoveX(position_x + 1000f, 0.25f).OnComplete(() =>
            {
                SellPanelItemText.transform.localPosition = new Vector2(position_x - 1000f, SellPanelItemText.transform.localPosition.y);
                SellPanelItemText.transform.DOLocalMoveX(position_x, 0.25f).OnComplete(() => changing_item = false);

            });
        }
        else
        {
            // When the index is unchanged there is no slide, so clicks are unblocked at once.
            changing_item = false;
        }
        // Updated only after the direction test, which needs the old value.
        SellPanelCurrentItem = index;
        // Placeholder winners use the fixed colour, and others parse rarity_color as hex. If
        // parsing fails, the previous colour stays.
        if (rare_item[index])
        {
            Color col;
            if (ColorUtility.TryParseHtmlString("#e4ae39", out col))
            {
                SellPanelItemText.color = col;
            }
        }
        else
        {
            Color col;
            if (ColorUtility.TryParseHtmlString("#" + winnerItems[index].rarity_color, out col))
            {
                SellPanelItemText.color = col;
            }
        }
        // Moves the part in parentheses to a second line; for example, "Name (Worn)" is shown as
        // "Name" over "(Worn)".
        SellPanelItemText.text = winnerItems[index].name.Replace("(", "\n(");
        SellPanelItemValue.text = "<color=#7bd16c>$</color>" + winnerItems[index].price.ToString("0.00");
    }

    void CheckClicks()
    {
        clicks++;
        // With 3 cases, for example, the first two decisions select items 1 and 2, and the third
        // commits both lists.
        if (clicks == cases)
        {
            SellPanel.SetActive(false);
            SellButton.SetActive(false);
            KeepButton.SetActive(false);
            GlobalControl.Instance.AddItem(to_keep, false);
            GlobalControl.Instance.AddMoney(to_sell);
            for (int i = 0; i < cases; i++)
            {
                GetSkinsImagesByIndex(i)[0].DOFade(1f, 0f); //Rewind image sprite (just fade in)
            }
            sequence.Rewind(true);
            CoreManager.Instance.caseOpenerManager.casePanel.BackButton(CoreManager.Instance.caseOpenerManager.casePanel.gameObject);
        }
        else
        {
            // Selection starts at 0 and moves up once per click, so the next index equals clicks.
            // Since clicks is below cases here, the index stays in range.
            ChangeItemSellPanel(SellPanelCurrentItem + 1);
        }
    }
    /// <summary>
    /// Method for setting skin slots
    /// </summary>
    /// <param name="skinsId"></param>
    void SetImages(List<int> skinsId)
    {
        for (int i = 0; i < cases; i++)
        {
            Image[] images = GetSkinsImagesByIndex(i);
            for (int j = 0; j < images.Length; j++)
            {
                // Slot 0 gets the winner's icon. Other slots get random skins from skinsId, and
                // repeats are allowed.
                if (j == 0)
                {
                    images[j].sprite = CoreManager.Instance.skinsHolder.GetSkin(winnerItems[i].icon_id);
                }
                else
                {
                    int id = Random.Range(0, skinsId.Count); // Getting random skin id to display
                    images[j].sprite = CoreManager.Instance.skinsHolder.GetSkin(skinsId[id]); // Displaying skin of this skin id
                }
            }
        }
    }
    /// <summary>
    /// Method for setting panels position and enabling them
    /// </summary>
    void SetPanels()
    {
        // Every strip is reset to the same start height whatever its index. Panels beyond cases
        // are hidden but still repositioned.
        float y = 1086f;
        for (int i = 0; i < 4; i++)
        {
            if (i < cases)
            {
                CasePanels[i].SetActive(true);
            }
            else
            {
                CasePanels[i].SetActive(false);
            }
            CasePanelsRollPanel[i].localPosition = new Vector2(0, y);
        }
    }

    void SpinCases(int index)
    {
        // While index is below cases, the next case spins; otherwise the round moves on to the
        // decision controls.
        if (cases > index)
        {
            WinnerPrice.DOFade(0, 1.5f);
            WinnerText.DOFade(0, 1.5f);
            SpinCase(CasePanelsRollPanel[index], index);
        }
        else
        {
            // After the last spin, the winner text fades out over 1.5 s with the price fading
            // alongside. Then the buttons and sell panel pop in, and item 0 is selected.
            WinnerText.DOFade(0, 1.5f).OnComplete(() =>
            {
                PanelEffect(SellButton);
                PanelEffect(KeepButton);
                ChangeItemSellPanel(0);
                PanelEffect(SellPanel);
            }).OnStart(() => WinnerPrice.DOFade(0, 1.5f));

        }
    }

    void SpinCase(Transform panel, int index)
    {
        // The strip travels from 1086 to -1086 over 2.45 s with circular easing, after a 0.35 s
        // delay.
        float y = -1086f;
        panel.DOLocalMoveY(y, 2.45f).SetEase(Ease.InOutCirc).SetDelay(0.35f).OnComplete(() =>
        {
            // Sounds play only while this object is active in the hierarchy.
            if (this.gameObject.activeInHierarchy)
            {
                CoreManager.Instance.audioManager.PlayAudio(CoreManager.Instance.audioManager.CaseEnd);
            }
            if (rare_item[index])
            {
                // The slot pops to 1.25 over 0.1 s. After a 0.15 s delay it shrinks to 0 over 0.25
                // s, gets the real item's icon, and grows back to 1.
                GetSkinsImagesByIndex(index)[0].transform.DOScale(1.25f, 0.1f);
                GetSkinsImagesByIndex(index)[0].transform.DOScale(0f, 0.25f).OnComplete(() =>
                {
                    GetSkinsImagesByIndex(index)[0].sprite = CoreManager.Instance.skinsHolder.GetSkin(winnerItems[index].icon_id);
                    GetSkinsImagesByIndex(index)[0].transform.DOScale(1f, 0.25f).OnComplete(() =>
                    {
                        Color col;
                        if (ColorUtility.TryParseHtmlString("#e4ae39", out col))
                        {
                            // Alpha is set to 0 so that DOFade(1f, 1f) fades the name in.
                            WinnerText.color = new Color(col.r, col.g, col.b, 0);
                        }
                        WinnerPrice.text = "<color=#7bd16c>$</color>" + winnerItems[index].price.ToString("0.00");
                        WinnerText.text = winnerItems[index].name.Replace("(", "\n(");
                        WinnerText.DOFade(1f, 1f).OnComplete(() =>
                        {
                            // The next case spins only after this name has fully faded in.
                            SpinCases(index + 1);
                        }).OnStart(() => WinnerPrice.DOFade(1f, 1f));
                    });
                }).SetDelay(0.15f);
                // Skips the plain reveal below, since the rare path has already scheduled its own.
                return;
            }
            // Knives and gloves that were not placeholders also get the fixed colour, decided by
            // the weapon_type string.
            if (winnerItems[index].weapon_type == "Knife" || winnerItems[index].weapon_type == "Glove")
            {
                Color col;
                if (ColorUtility.TryParseHtmlString("#e4ae39", out col))
                {
                    WinnerText.color = new Color(col.r, col.g, col.b, 0);
                }
            }
            else
            {
                Color col;
                if (ColorUtility.TryParseHtmlString("#" + winnerItems[index].rarity_color, out col))
                {
                    WinnerText.color = new Color(col.r, col.g, col.b, 0);
                }
            }
            WinnerPrice.text = "<color=#7bd16c>$</color>" + winnerItems[index].price.ToString("0.00");
            WinnerText.text = winnerItems[index].name.Replace("(", "\n(");
            WinnerText.DOFade(1f, 1f).OnComplete(() =>
            {
                SpinCases(index + 1);
            }).OnStart(() => WinnerPrice.DOFade(1f, 1f));
        }).OnPlay(() =>
        {
            if (this.gameObject.activeInHierarchy)
            {
                // The roll sound starts 0.15 s after the tween begins playing.
                CoreManager.Instance.audioManager.PlayDelayedAudio(CoreManager.Instance.audioManager.RollSound, 0.15f);
            }
        });
    }

    Image[] GetSkinsImagesByIndex(int index)
    {
        // Any index other than 0, 1 or 2 maps to SkinsImages4.
        if (index == 0)
        {
            return SkinsImages;
        }
        else if (index == 1)
        {
            return SkinsImages2;
        }
        else if (index == 2)
        {
            return SkinsImages3;
        }
        else
        {
            return SkinsImages4;
        }
    }

    void PanelEffect(GameObject gmShow)
    {
        // Sets the scale to 0 at once, then activates the object and grows it to full size over
        // 0.25 s, so it pops in.
        gmShow.transform.DOScale(0f, 0f).OnComplete(() =>
        {
            gmShow.SetActive(true);
            gmShow.transform.DOScale(1, 0.25f);
        });
    }
}
