/*
 * Runs a wheel-of-fortune reward screen. A spin rolls a weighted wheel slot and a weighted prize
 * category, turns the wheel to that slot, then deals three cards from that category for the player
 * to flip. SpinButton starts the chain CreateRoll, SetImages, SpinAnimation, SetCards; the slot
 * index travels as color and the category as index. CardClick reveals the cards one at a time and
 * keeps the first revealed as the prize, and ConfirmClick pays it out through GlobalControl and
 * re-enables the buttons. Reward sets a shared multiplier of 20 for five confirmed rounds, which
 * scales item price caps and cash amounts.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Inspector wiring has to match the indexes used below. RewardImages needs a slot for each rolled
/// index 0 to 7. RewardSprites needs at least nine sprites, CardSprites at least three, and
/// CardImages three cards that each carry a CardItem.
/// </summary>
public class FortuneScript : MonoBehaviour
{
    public Button SpinBtn, RewardBtn, BackBtn;
    public Transform Wheel;
    /// <summary>
    /// Images on the wheel's slots, indexed by the slot numbers that CreateRoll rolls.
    /// </summary>
    public Image[] RewardImages;
    /// <summary>
    /// Indexed by prize category 0 to 8. Entry 3 also serves as the card art for cash prizes.
    /// </summary>
    public Sprite[] RewardSprites;
    public TextMeshProUGUI InfoText;
    public GameObject CardsPanel;
    /// <summary>
    /// The three dealt cards, which CardClick addresses by their position in this array.
    /// </summary>
    public Image[] CardImages;
    /// <summary>
    /// Entry 0 is set on the first revealed card, entry 1 on later reveals and entry 2 on every
    /// card when a round is reset.
    /// </summary>
    public Sprite[] CardSprites;
    /// <summary>
    /// Marks which cards have been clicked this round. Its fixed length of 3 is why CardImages may
    /// hold no more than three cards, since ResetCards indexes both arrays with the same loop.
    /// </summary>
    bool[] choose = new bool[3];
    public GameObject ConfirmButton;
    public Transform HandTransform;
    /// <summary>
    /// Looping pulse on the hint hand, rebuilt by VibrateHand at each deal and rewound by the first
    /// card click.
    /// </summary>
    Sequence hand_sequence;
    /// <summary>
    /// False until the first card flip completes, which decides the prize.
    /// </summary>
    bool picked;
    /// <summary>
    /// Number of distinct cards clicked this round; the confirm button appears when it reaches 3.
    /// </summary>
    int counter;
    /// <summary>
    /// The prize that ConfirmClick pays out, taken from the first revealed card.
    /// </summary>
    private Item WinnerItem;
    /// <summary>
    /// Spins since the last interstitial ad was shown.
    /// </summary>
    int claim_counter;
    /// <summary>
    /// 1 normally and 20 while a boost lasts; SetCards reads it for every category.
    /// </summary>
    double multiplier = 1f;
    public GameObject BoostText;
    /// <summary>
    /// Boosted rounds left, reduced by one at each confirm.
    /// </summary>
    int boost_counter;

    /// <summary>
    /// Disables all three buttons so no second spin or exit can start while the wheel turns. Only
    /// the payout callback in ConfirmClick turns them back on.
    /// </summary>
    public void SpinButton()
    {
        CoreManager.Instance.audioManager.PlayAudio(CoreManager.Instance.audioManager.JackpotStart);
        CreateRoll();
        BackBtn.interactable = false;
        SpinBtn.interactable = false;
        RewardBtn.interactable = false;
        claim_counter++;
    }

    /// <summary>
    /// Grants five boosted rounds. Repeated calls add five more each time while the multiplier
    /// stays at 20.
    /// </summary>
    public void Reward()
    {
        boost_counter += 5;
        multiplier = 20f;
        BoostText.SetActive(true);   
        // The tint marks the boosted state on the wheel; ConfirmClick restores white when the
        // boost runs out.
        if (ColorUtility.TryParseHtmlString("#e4ae39", out Color col))
        {
            Wheel.GetComponent<Image>().color = col;
        }
    }

    /// <summary>
    /// Does nothing when no rewarded video is ready.
    /// </summary>
    public void RewardButton()
    {
        if (AdsManager.Instance.IsReadyRewardedVideo())
        {
            AdsManager.Instance.ShowRewardedVideo("fortune");
        }
    }

    /// <summary>
    /// Settles the round once all three cards are revealed: counts down the boost, hides the cards,
    /// awards WinnerItem and may show an interstitial.
    /// </summary>
    public void ConfirmClick()
    {
        CoreManager.Instance.audioManager.PlayAudio(CoreManager.Instance.audioManager.ClickButton);
        ConfirmButton.SetActive(false);
        // Each confirmed round uses up one boosted round. When the count reaches zero, the
        // multiplier, label and wheel tint go back to normal for the next deal.
        if (boost_counter > 0)
        {
            boost_counter--;
            if (boost_counter == 0)
            {
                multiplier = 1f;
                BoostText.SetActive(false);
                Wheel.GetComponent<Image>().color = Color.white;
            }
        }
        // The payout and the re-enabling of buttons happen in the callback after the 0.25 s
        // shrink, so nothing can be pressed until the panel is gone.
        CardsPanel.transform.DOScale(0f, 0.25f).OnComplete(() =>
        {
            // An item named "money" adds its price to the balance; any other item is stored as an
            // item.
            if (WinnerItem.name == "money")
            {
                GlobalControl.Instance.AddMoney(WinnerItem.price);
            }
            else
            {
                GlobalControl.Instance.AddItem(WinnerItem);
            }
            BackBtn.interactable = true;
            SpinBtn.interactable = true;
            RewardBtn.interactable = true;
            CardsPanel.SetActive(false);
        });
        // Checked on every confirm. If six or more spins are counted but no ad is ready, the
        // counter keeps growing and is tried again at the next confirm.
        if (claim_counter >= 6 && AdsManager.Instance.IsReadyInterstitial())
        {
            claim_counter = 0;
            AdsManager.Instance.ShowInterstitial();
        }
    }

    /// <summary>
    /// Called with a card's position 0 to 2. Each card can be revealed once per round.
    /// </summary>
    public void CardClick(int index)
    {
        CoreManager.Instance.audioManager.PlayAudio(CoreManager.Instance.audioManager.ClickButton);
        // Repeated clicks on a revealed card stop here, so counter reaches 3 only after three
        // different cards are clicked.
        if (choose[index]) return;
        // Stops the hint pulse at its starting pose and hides the hand after the first click.
        hand_sequence.Rewind(true);
        HandTransform.gameObject.SetActive(false);
        choose[index] = true;
        counter++;
        // Turns the card edge-on at 90 degrees on Y so the sprite swap inside the callback is not
        // seen, then turns it back to face the player.
        CardImages[index].gameObject.transform.DOLocalRotate(new Vector3(0f, 90f, 0f), 0.25f).SetEase(Ease.Linear).OnComplete(() =>
        {
            CardItem card_item = CardImages[index].gameObject.GetComponent<CardItem>();
            card_item.ShowItems();
            // The first card whose flip completes becomes the prize. All flips take 0.25 s, so
            // this is the first card clicked; later reveals only show what the other cards held.
            if (!picked)
            {
                WinnerItem = card_item.GetItem();
                InfoText.text = "Check other cards!";
                picked = true;
                CardImages[index].sprite = CardSprites[0];
            }
            else
            {
                CardImages[index].sprite = CardSprites[1];
            }
            CardImages[index].gameObject.transform.DOLocalRotate(new Vector3(0f, 0f, 0f), 0.25f).SetEase(Ease.Linear);
        });
        // counter is raised at click time, so the confirm button appears on the third click while
        // that card is still flipping.
        if (counter == 3)
        {
            ConfirmButton.SetActive(true);
            // ResetCards left the button at zero scale, so here it grows into view.
            ConfirmButton.transform.DOScale(1f, 0.25f);
        }
    }

    /// <summary>
    /// color is the wheel slot from CreateRoll, cast to WheelField to pick the stopping angle;
    /// index is the prize category and is passed on unchanged to SetCards.
    /// </summary>
    private void SpinAnimation(int color, int index)
    {
        // Used for any slot value that matches no branch below.
        float angle = -2002;
        WheelField wheel_field = (WheelField)color;
        // The eight targets run from -2002 to -2318 and lie about 45 degrees apart. Each is beyond
        // five full turns (1800 degrees), so the wheel spins several times before it stops at the
        // slot's orientation.
        if(wheel_field == WheelField.Orange)
        {
            angle = -2002;
        }
        else if (wheel_field == WheelField.Red)
        {
            angle = -2272;
        }
        else if (wheel_field == WheelField.Purple)
        {
            angle = -2318;
        }
        else if (wheel_field == WheelField.Pink)
        {
            angle = -2092;
        }
        else if (wheel_field == WheelField.Pink2)
        {
            angle = -2228;
        }
        else if (wheel_field == WheelField.Blue)
        {
            angle = -2137;
        }
        else if (wheel_field == WheelField.Grey)
        {
            angle = -2184;
        }
        else if (wheel_field == WheelField.Grey2)
        {
            angle = -2049;
        }
        // The target is an absolute z angle. FastBeyond360 makes DOTween rotate through the whole
        // angle instead of the shortest path, and the spin lasts 7 s.
        Wheel.DOLocalRotate(new Vector3(0f, 0f, angle), 7f, RotateMode.FastBeyond360).SetEase(Ease.InOutFlash).OnComplete(() =>
        {
            // The end sound plays only if the screen is still shown; the cards are dealt either
            // way.
            if (this.gameObject.activeInHierarchy)
            {
                CoreManager.Instance.audioManager.PlayAudio(CoreManager.Instance.audioManager.BattleEnd);
            }
            // A zero-length scale with a 0.5 s delay works as a pause and makes sure the panel is
            // at zero scale before it is activated. ResetCards runs before SetCards so the
            // previous round's flags are cleared before new cards are dealt.
            CardsPanel.transform.DOScale(0f, 0f).SetDelay(0.5f).OnComplete(() =>
            {
                CardsPanel.SetActive(true);
                ResetCards();
                SetCards(color, index);
                CardsPanel.transform.DOScale(1f, 0.5f);
            });
        });
    }

    /// <summary>
    /// Fills the three cards for category index 0 to 8, with price caps and amounts scaled by the
    /// wheel slot (color) and the multiplier. Any other index leaves the cards holding their
    /// previous data.
    /// </summary>
    private void SetCards(int color, int index)
    {
        // Price budget for the weapon categories. For example, level 10 at slot 1 with multiplier
        // 1 gives 10*2/2*1 = 10, which caps prices at 30. Slot 0 with multiplier 20 gives 400, a
        // cap of 1200. The level is truncated to int first.
        double bet = (int)GlobalControl.Instance.Player.level * 2d / (color + 1d) * multiplier;
        // Rare
        if (index == 0)
        {
            // Cap is 60 + 20*(5/max(color,1)+1)*multiplier, with integer division inside. At
            // multiplier 1, slots 0 and 1 give 180, slot 2 gives 120, slots 3 and 4 give 100 and
            // slots 5 to 7 give 80. Max keeps slot 0 from dividing by zero.
            List<Item> money_list = GlobalControl.Instance.db.Rare.Where(x => x.price <= 60 + 20 * (5 / Mathf.Max(color, 1) + 1) * multiplier).ToList();
            // Three independent draws with replacement, so two or three cards can hold the same
            // item. The filtered list must not be empty: Random.Range(0, 0) returns 0, and
            // indexing an empty list throws.
            int RandomMoneyIndex1 = Random.Range(0, money_list.Count);
            int RandomMoneyIndex2 = Random.Range(0, money_list.Count);
            int RandomMoneyIndex3 = Random.Range(0, money_list.Count);
            Item money1 = money_list[RandomMoneyIndex1];
            Item money2 = money_list[RandomMoneyIndex2];
            Item money3 = money_list[RandomMoneyIndex3];
            // Picks one of five card orders with weights 15, 20, 15, 20 and 30 percent. The int
            // Random.Range excludes 100, so the last branch covers 70 to 99. The three draws are
            // independent, so this only changes which position each item lands in.
            int RandomIndex = Random.Range(0, 100);
            if (RandomIndex >= 0 && RandomIndex < 15)
            {
                CardImages[0].gameObject.GetComponent<CardItem>().SetData(money1);
                CardImages[1].gameObject.GetComponent<CardItem>().SetData(money2);
                CardImages[2].gameObject.GetComponent<CardItem>().SetData(money3);
            }
            else if (RandomIndex >= 15 && RandomIndex < 35)
            {
                CardImages[0].gameObject.GetComponent<CardItem>().SetData(money2);
                CardImages[1].gameObject.GetComponent<CardItem>().SetData(money1);
                CardImages[2].gameObject.GetComponent<CardItem>().SetData(money3);
            }
            else if (RandomIndex >= 35 && RandomIndex < 50)
            {
                CardImages[0].gameObject.GetComponent<CardItem>().SetData(money3);
                CardImages[1].gameObject.GetComponent<CardItem>().SetData(money1);
                CardImages[2].gameObject.GetComponent<CardItem>().SetData(money2);
            }
            else if (RandomIndex >= 50 && RandomIndex < 70)
            {
                CardImages[0].gameObject.GetComponent<CardItem>().SetData(money2);
                CardImages[1].gameObject.GetComponent<CardItem>().SetData(money3);
                CardImages[2].gameObject.GetComponent<CardItem>().SetData(money1);
            }
            else if (RandomIndex >= 70 && RandomIndex < 101)
            {
                CardImages[0].gameObject.GetComponent<CardItem>().SetData(money3);
                CardImages[1].gameObject.GetComponent<CardItem>().SetData(money2);
                CardImages[2].gameObject.GetComponent<CardItem>().SetData(money1);
            }
        }
        // Knives
        else if (index == 1)
        {
            // Same price cap as the rare branch.
            List<Item> knives_list = GlobalControl.Instance.db.Knives.Where(x => x.price <= 60 + 20 * (5 / Mathf.Max(color, 1) + 1) * multiplier).ToList();
            int RandomKnivesIndex1 = Random.Range(0, knives_list.Count);
            int RandomKnivesIndex2 = Random.Range(0, knives_list.Count);
            int RandomKnivesIndex3 = Random.Range(0, knives_list.Count);
            Item knife1 = knives_list[RandomKnivesIndex1];
            Item knife2 = knives_list[RandomKnivesIndex2];
            Item knife3 = knives_list[RandomKnivesIndex3];
            int RandomIndex = Random.Range(0, 100);
            if (RandomIndex >= 0 && RandomIndex < 15)
            {
                CardImages[0].gameObject.GetComponent<CardItem>().SetData(knife1);
                CardImages[1].gameObject.GetComponent<CardItem>().SetData(knife2);
                CardImages[2].gameObject.GetComponent<CardItem>().SetData(knife3);
            }
            else if (RandomIndex >= 15 && RandomIndex < 35)
            {
                CardImages[0].gameObject.GetComponent<CardItem>().SetData(knife2);
                CardImages[1].gameObject.GetComponent<CardItem>().SetData(knife1);
                CardImages[2].gameObject.GetComponent<CardItem>().SetData(knife3);
            }
            else if (RandomIndex >= 35 && RandomIndex < 50)
            {
                CardImages[0].gameObject.GetComponent<CardItem>().SetData(knife3);
                CardImages[1].gameObject.GetComponent<CardItem>().SetData(knife1);
                CardImages[2].gameObject.GetComponent<CardItem>().SetData(knife2);
            }
            else if (RandomIndex >= 50 && RandomIndex < 70)
            {
                CardImages[0].gameObject.GetComponent<CardItem>().SetData(knife2);
                CardImages[1].gameObject.GetComponent<CardItem>().SetData(knife3);
                CardImages[2].gameObject.GetComponent<CardItem>().SetData(knife1);
            }
            else if (RandomIndex >= 70 && RandomIndex < 101)
            {
                CardImages[0].gameObject.GetComponent<CardItem>().SetData(knife3);
                CardImages[1].gameObject.GetComponent<CardItem>().SetData(knife2);
                CardImages[2].gameObject.GetComponent<CardItem>().SetData(knife1);
            }
        }
        // Gloves
        else if (index == 2)
        {
            // The base here is 100 instead of 60, so slot 0 at multiplier 1 allows prices up to
            // 220.
            List<Item> gloves_list = GlobalControl.Instance.db.Gloves.Where(x => x.price <= 100 + 20 * (5 / Mathf.Max(color, 1) + 1) * multiplier).ToList();
            int RandomGlovesIndex1 = Random.Range(0, gloves_list.Count);
            int RandomGlovesIndex2 = Random.Range(0, gloves_list.Count);
            int RandomGlovesIndex3 = Random.Range(0, gloves_list.Count);

            Item glove1 = gloves_list[RandomGlovesIndex1];
            Item glove2 = gloves_list[RandomGlovesIndex2];
            Item glove3 = gloves_list[RandomGlovesIndex3];
            int RandomIndex = Random.Range(0, 100);
            if (RandomIndex >= 0 && RandomIndex < 15)
            {
                CardImages[0].gameObject.GetComponent<CardItem>().SetData(glove1);
                CardImages[1].gameObject.GetComponent<CardItem>().SetData(glove2);
                CardImages[2].gameObject.GetComponent<CardItem>().SetData(glove3);
            }
            else if (RandomIndex >= 15 && RandomIndex < 35)
            {
                CardImages[0].gameObject.GetComponent<CardItem>().SetData(glove2);
                CardImages[1].gameObject.GetComponent<CardItem>().SetData(glove1);
                CardImages[2].gameObject.GetComponent<CardItem>().SetData(glove3);
            }
            else if (RandomIndex >= 35 && RandomIndex < 50)
            {
                CardImages[0].gameObject.GetComponent<CardItem>().SetData(glove3);
                CardImages[1].gameObject.GetComponent<CardItem>().SetData(glove1);
                CardImages[2].gameObject.GetComponent<CardItem>().SetData(glove2);
            }
            else if (RandomIndex >= 50 && RandomIndex < 70)
            {
                CardImages[0].gameObject.GetComponent<CardItem>().SetData(glove2);
                CardImages[1].gameObject.GetComponent<CardItem>().SetData(glove3);
                CardImages[2].gameObject.GetComponent<CardItem>().SetData(glove1);
            }
            else if (RandomIndex >= 70 && RandomIndex < 101)
            {
                CardImages[0].gameObject.GetComponent<CardItem>().SetData(glove3);
                CardImages[1].gameObject.GetComponent<CardItem>().SetData(glove2);
                CardImages[2].gameObject.GetComponent<CardItem>().SetData(glove1);
            }
        }
        // Cash
        else if (index == 3)
        {
            // Amount is 5*multiplier + k*level + 10/(slot+1), with k equal to 2, 5 and 10 for the
            // three cards. Integer division gives 10, 5, 3, 2, 2, 1, 1, 1 for slots 0 to 7. At
            // level 10, slot 0 and multiplier 1, the cards hold 35, 65 and 115.
            Item money1 = new Item("money", 5 * multiplier + 2 * (int)GlobalControl.Instance.Player.level + 10 / (color + 1));
            Item money2 = new Item("money", 5 * multiplier + 5 * (int)GlobalControl.Instance.Player.level + 10 / (color + 1));
            Item money3 = new Item("money", 5 * multiplier + 10 * (int)GlobalControl.Instance.Player.level + 10 / (color + 1));
            int RandomIndex = Random.Range(0, 100);
            if (RandomIndex >= 0 && RandomIndex < 15)
            {
                // Uses RewardSprites[3] as the card art, the same sprite the winning wheel slot
                // shows for this category. The name "money" routes the payout to AddMoney in
                // ConfirmClick.
                CardImages[0].gameObject.GetComponent<CardItem>().SetData(money1, RewardSprites[3]);
                CardImages[1].gameObject.GetComponent<CardItem>().SetData(money2, RewardSprites[3]);
                CardImages[2].gameObject.GetComponent<CardItem>().SetData(money3, RewardSprites[3]);
            }
            else if (RandomIndex >= 15 && RandomIndex < 35)
            {
                CardImages[0].gameObject.GetComponent<CardItem>().SetData(money2, RewardSprites[3]);
                CardImages[1].gameObject.GetComponent<CardItem>().SetData(money1, RewardSprites[3]);
                CardImages[2].gameObject.GetComponent<CardItem>().SetData(money3, RewardSprites[3]);
            }
            else if (RandomIndex >= 35 && RandomIndex < 50)
            {
                CardImages[0].gameObject.GetComponent<CardItem>().SetData(money3, RewardSprites[3]);
                CardImages[1].gameObject.GetComponent<CardItem>().SetData(money1, RewardSprites[3]);
                CardImages[2].gameObject.GetComponent<CardItem>().SetData(money2, RewardSprites[3]);
            }
            else if (RandomIndex >= 50 && RandomIndex < 70)
            {
                CardImages[0].gameObject.GetComponent<CardItem>().SetData(money2, RewardSprites[3]);
                CardImages[1].gameObject.GetComponent<CardItem>().SetData(money3, RewardSprites[3]);
                CardImages[2].gameObject.GetComponent<CardItem>().SetData(money1, RewardSprites[3]);
            }
            else if (RandomIndex >= 70 && RandomIndex < 101)
            {
                CardImages[0].gameObject.GetComponent<CardItem>().SetData(money3, RewardSprites[3]);
                CardImages[1].gameObject.GetComponent<CardItem>().SetData(money2, RewardSprites[3]);
                CardImages[2].gameObject.GetComponent<CardItem>().SetData(money1, RewardSprites[3]);
            }
        }
        // AK-47
        else if (index == 4)
        {
            // Filters the whole item table by gun type and a price of at most three times bet.
            // With a low level on a high slot, the list can end up empty.
            List<Item> ak_list = GlobalControl.Instance.db.Items.Where(x => x.gun_type == "AK-47" && x.price <= bet * 3).ToList();
            int RandomAkIndex1 = Random.Range(0, ak_list.Count);
            int RandomAkIndex2 = Random.Range(0, ak_list.Count);
            int RandomAkIndex3 = Random.Range(0, ak_list.Count);
            Item ak1 = ak_list[RandomAkIndex1];
            Item ak2 = ak_list[RandomAkIndex2];
            Item ak3 = ak_list[RandomAkIndex3];
            int RandomIndex = Random.Range(0, 100);
            if (RandomIndex >= 0 && RandomIndex < 15)
            {
                CardImages[0].gameObject.GetComponent<CardItem>().SetData(ak1);
                CardImages[1].gameObject.GetComponent<CardItem>().SetData(ak2);
                CardImages[2].gameObject.GetComponent<CardItem>().SetData(ak3);
            }
            else if (RandomIndex >= 15 && RandomIndex < 35)
            {
                CardImages[0].gameObject.GetComponent<CardItem>().SetData(ak2);
                CardImages[1].gameObject.GetComponent<CardItem>().SetData(ak1);
                CardImages[2].gameObject.GetComponent<CardItem>().SetData(ak3);
            }
            else if (RandomIndex >= 35 && RandomIndex < 50)
            {
                CardImages[0].gameObject.GetComponent<CardItem>().SetData(ak3);
                CardImages[1].gameObject.GetComponent<CardItem>().SetData(ak1);
                CardImages[2].gameObject.GetComponent<CardItem>().SetData(ak2);
            }
            else if (RandomIndex >= 50 && RandomIndex < 70)
            {
                CardImages[0].gameObject.GetComponent<CardItem>().SetData(ak2);
                CardImages[1].gameObject.GetComponent<CardItem>().SetData(ak3);
                CardImages[2].gameObject.GetComponent<CardItem>().SetData(ak1);
            }
            else if (RandomIndex >= 70 && RandomIndex < 101)
            {
                CardImages[0].gameObject.GetComponent<CardItem>().SetData(ak3);
                CardImages[1].gameObject.GetComponent<CardItem>().SetData(ak2);
                CardImages[2].gameObject.GetComponent<CardItem>().SetData(ak1);
            }
        }
        // M4A1
        else if (index == 5)
        {
            List<Item> m4a1_list = GlobalControl.Instance.db.Items.Where(x => x.gun_type == "M4A1-S" && x.price <= bet * 3).ToList();
            int RandomM4a1Index1 = Random.Range(0, m4a1_list.Count);
            int RandomM4a1Index2 = Random.Range(0, m4a1_list.Count);
            int RandomM4a1Index3 = Random.Range(0, m4a1_list.Count);
            Item m4a11 = m4a1_list[RandomM4a1Index1];
            Item m4a12 = m4a1_list[RandomM4a1Index2];
            Item m4a13 = m4a1_list[RandomM4a1Index3];
            int RandomIndex = Random.Range(0, 100);
            if (RandomIndex >= 0 && RandomIndex < 15)
            {
                CardImages[0].gameObject.GetComponent<CardItem>().SetData(m4a11);
                CardImages[1].gameObject.GetComponent<CardItem>().SetData(m4a12);
                CardImages[2].gameObject.GetComponent<CardItem>().SetData(m4a13);
            }
            else if (RandomIndex >= 15 && RandomIndex < 35)
            {
                CardImages[0].gameObject.GetComponent<CardItem>().SetData(m4a12);
                CardImages[1].gameObject.GetComponent<CardItem>().SetData(m4a11);
                CardImages[2].gameObject.GetComponent<CardItem>().SetData(m4a13);
            }
            else if (RandomIndex >= 35 && RandomIndex < 50)
            {
                CardImages[0].gameObject.GetComponent<CardItem>().SetData(m4a13);
                CardImages[1].gameObject.GetComponent<CardItem>().SetData(m4a11);
                CardImages[2].gameObject.GetComponent<CardItem>().SetData(m4a12);
            }
            else if (RandomIndex >= 50 && RandomIndex < 70)
            {
                CardImages[0].gameObject.GetComponent<CardItem>().SetData(m4a12);
                CardImages[1].gameObject.GetComponent<CardItem>().SetData(m4a13);
                CardImages[2].gameObject.GetComponent<CardItem>().SetData(m4a11);
            }
            else if (RandomIndex >= 70 && RandomIndex < 101)
            {
                CardImages[0].gameObject.GetComponent<CardItem>().SetData(m4a13);
                CardImages[1].gameObject.GetComponent<CardItem>().SetData(m4a12);
                CardImages[2].gameObject.GetComponent<CardItem>().SetData(m4a11);
            }
        }
        // M4A4
        else if (index == 6)
        {
            List<Item> m4a4_list = GlobalControl.Instance.db.Items.Where(x => x.gun_type == "M4A4" && x.price <= bet * 3).ToList();
            int RandomM4a4Index1 = Random.Range(0, m4a4_list.Count);
            int RandomM4a4Index2 = Random.Range(0, m4a4_list.Count);
            int RandomM4a4Index3 = Random.Range(0, m4a4_list.Count);
            Item m4a41 = m4a4_list[RandomM4a4Index1];
            Item m4a42 = m4a4_list[RandomM4a4Index2];
            Item m4a43 = m4a4_list[RandomM4a4Index3];
            int RandomIndex = Random.Range(0, 100);
            if (RandomIndex >= 0 && RandomIndex < 15)
            {
                CardImages[0].gameObject.GetComponent<CardItem>().SetData(m4a41);
                CardImages[1].gameObject.GetComponent<CardItem>().SetData(m4a42);
                CardImages[2].gameObject.GetComponent<CardItem>().SetData(m4a43);
            }
            else if (RandomIndex >= 15 && RandomIndex < 35)
            {
                CardImages[0].gameObject.GetComponent<CardItem>().SetData(m4a42);
                CardImages[1].gameObject.GetComponent<CardItem>().SetData(m4a41);
                CardImages[2].gameObject.GetComponent<CardItem>().SetData(m4a43);
            }
            else if (RandomIndex >= 35 && RandomIndex < 50)
            {
                CardImages[0].gameObject.GetComponent<CardItem>().SetData(m4a43);
                CardImages[1].gameObject.GetComponent<CardItem>().SetData(m4a41);
                CardImages[2].gameObject.GetComponent<CardItem>().SetData(m4a42);
            }
            else if (RandomIndex >= 50 && RandomIndex < 70)
            {
                CardImages[0].gameObject.GetComponent<CardItem>().SetData(m4a42);
                CardImages[1].gameObject.GetComponent<CardItem>().SetData(m4a43);
                CardImages[2].gameObject.GetComponent<CardItem>().SetData(m4a41);
            }
            else if (RandomIndex >= 70 && RandomIndex < 101)
            {
                CardImages[0].gameObject.GetComponent<CardItem>().SetData(m4a43);
                CardImages[1].gameObject.GetComponent<CardItem>().SetData(m4a42);
                CardImages[2].gameObject.GetComponent<CardItem>().SetData(m4a41);
            }
        }
        // Pistol
        else if (index == 7)
        {
            // Filters by weapon_type rather than gun_type, so every item of that weapon class
            // qualifies.
            List<Item> pistol_list = GlobalControl.Instance.db.Items.Where(x => x.weapon_type == "Pistol" && x.price <= bet * 3).ToList();
            int RandomPistolIndex1 = Random.Range(0, pistol_list.Count);
            int RandomPistolIndex2 = Random.Range(0, pistol_list.Count);
            int RandomPistolIndex3 = Random.Range(0, pistol_list.Count);
            Item pistol1 = pistol_list[RandomPistolIndex1];
            Item pistol2 = pistol_list[RandomPistolIndex2];
            Item pistol3 = pistol_list[RandomPistolIndex3];
            int RandomIndex = Random.Range(0, 100);
            if (RandomIndex >= 0 && RandomIndex < 15)
            {
                CardImages[0].gameObject.GetComponent<CardItem>().SetData(pistol1);
                CardImages[1].gameObject.GetComponent<CardItem>().SetData(pistol2);
                CardImages[2].gameObject.GetComponent<CardItem>().SetData(pistol3);
            }
            else if (RandomIndex >= 15 && RandomIndex < 35)
            {
                CardImages[0].gameObject.GetComponent<CardItem>().SetData(pistol2);
                CardImages[1].gameObject.GetComponent<CardItem>().SetData(pistol1);
                CardImages[2].gameObject.GetComponent<CardItem>().SetData(pistol3);
            }
            else if (RandomIndex >= 35 && RandomIndex < 50)
            {
                CardImages[0].gameObject.GetComponent<CardItem>().SetData(pistol3);
                CardImages[1].gameObject.GetComponent<CardItem>().SetData(pistol1);
                CardImages[2].gameObject.GetComponent<CardItem>().SetData(pistol2);
            }
            else if (RandomIndex >= 50 && RandomIndex < 70)
            {
                CardImages[0].gameObject.GetComponent<CardItem>().SetData(pistol2);
                CardImages[1].gameObject.GetComponent<CardItem>().SetData(pistol3);
                CardImages[2].gameObject.GetComponent<CardItem>().SetData(pistol1);
            }
            else if (RandomIndex >= 70 && RandomIndex < 101)
            {
                CardImages[0].gameObject.GetComponent<CardItem>().SetData(pistol3);
                CardImages[1].gameObject.GetComponent<CardItem>().SetData(pistol2);
                CardImages[2].gameObject.GetComponent<CardItem>().SetData(pistol1);
            }
        }
        // Sniper Rifle
        else if (index == 8)
        {
            // Same filtering as the pistol branch, for another weapon class.
            List<Item> sniper_list = GlobalControl.Instance.db.Items.Where(x => x.weapon_type == "Sniper Rifle" && x.price <= bet * 3).ToList();
            int RandomSniperIndex1 = Random.Range(0, sniper_list.Count);
            int RandomSniperIndex2 = Random.Range(0, sniper_list.Count);
            int RandomSniperIndex3 = Random.Range(0, sniper_list.Count);
            Item sniper1 = sniper_list[RandomSniperIndex1];
            Item sniper2 = sniper_list[RandomSniperIndex2];
            Item sniper3 = sniper_list[RandomSniperIndex3];
            int RandomIndex = Random.Range(0, 100);
            if (RandomIndex >= 0 && RandomIndex < 15)
            {
                CardImages[0].gameObject.GetComponent<CardItem>().SetData(sniper1);
                CardImages[1].gameObject.GetComponent<CardItem>().SetData(sniper2);
                CardImages[2].gameObject.GetComponent<CardItem>().SetData(sniper3);
            }
            else if (RandomIndex >= 15 && RandomIndex < 35)
            {
                CardImages[0].gameObject.GetComponent<CardItem>().SetData(sniper2);
                CardImages[1].gameObject.GetComponent<CardItem>().SetData(sniper1);
                CardImages[2].gameObject.GetComponent<CardItem>().SetData(sniper3);
            }
            else if (RandomIndex >= 35 && RandomIndex < 50)
            {
                CardImages[0].gameObject.GetComponent<CardItem>().SetData(sniper3);
                CardImages[1].gameObject.GetComponent<CardItem>().SetData(sniper1);
                CardImages[2].gameObject.GetComponent<CardItem>().SetData(sniper2);
            }
            else if (RandomIndex >= 50 && RandomIndex < 70)
            {
                CardImages[0].gameObject.GetComponent<CardItem>().SetData(sniper2);
                CardImages[1].gameObject.GetComponent<CardItem>().SetData(sniper3);
                CardImages[2].gameObject.GetComponent<CardItem>().SetData(sniper1);
            }
            else if (RandomIndex >= 70 && RandomIndex < 101)
            {
                CardImages[0].gameObject.GetComponent<CardItem>().SetData(sniper3);
                CardImages[1].gameObject.GetComponent<CardItem>().SetData(sniper2);
                CardImages[2].gameObject.GetComponent<CardItem>().SetData(sniper1);
            }
        }
    }


    /// <summary>
    /// Puts every card back to its unrevealed state before a deal and restarts the hint hand.
    /// </summary>
    private void ResetCards()
    {
        counter = 0;
        // The button snaps to zero scale so CardClick can grow it back in on the third click.
        ConfirmButton.transform.DOScale(0f, 0f);
        picked = false;
        InfoText.text = "Choose one card!";
        HandTransform.gameObject.SetActive(true);
        VibrateHand(HandTransform);
        // The loop is bounded by CardImages but also writes into choose, which has three entries.
        for (int i = 0; i < CardImages.Length; i++)
        {
            choose[i] = false;
            CardImages[i].sprite = CardSprites[2];
            CardImages[i].gameObject.GetComponent<CardItem>().HideItems();
        }
    }

    /// <summary>
    /// Fills the wheel's slot images, rolls the prize category for the winning slot, then starts
    /// the spin.
    /// </summary>
    private void SetImages(int winner_index)
    {
        int winner_prize = 0;
        for (int i = 0; i < RewardImages.Length; i++)
        {
            if (i == winner_index)
            {
                // Category weights out of 1000: categories 0, 1 and 2 get 0.5% each, 3 gets 24.5%,
                // 4 gets 10%, 5 gets 14%, 6 gets 15%, 7 gets 25% and 8 gets 10%. The int
                // Random.Range excludes 1000, so the last branch covers 900 to 999.
                int RandomPrize = Random.Range(0, 1000);
                if (RandomPrize >= 0 && RandomPrize < 5)
                {
                    winner_prize = 0;
                }
                else if (RandomPrize >= 5 && RandomPrize < 10)
                {
                    winner_prize = 1;
                }
                else if (RandomPrize >= 10 && RandomPrize < 15)
                {
                    winner_prize = 2;
                }
                else if (RandomPrize >= 15 && RandomPrize < 260)
                {
                    winner_prize = 3;
                }
                else if (RandomPrize >= 260 && RandomPrize < 360)
                {
                    winner_prize = 4;
                }
                else if (RandomPrize >= 360 && RandomPrize < 500)
                {
                    winner_prize = 5;
                }
                else if (RandomPrize >= 500 && RandomPrize < 650)
                {
                    winner_prize = 6;
                }
                else if (RandomPrize >= 650 && RandomPrize < 900)
                {
                    winner_prize = 7;
                }
                else if (RandomPrize >= 900 && RandomPrize < 1001)
                {
                    winner_prize = 8;
                }
                // Only the winning slot is tied to the rolled category, so the sprite the wheel
                // stops on matches the cards dealt afterwards.
                RewardImages[i].sprite = RewardSprites[winner_prize];
            }
            else
            {
                // The other slots get random sprites for display only and may repeat the winner's
                // sprite.
                int RandomImage = Random.Range(0, RewardSprites.Length);
                RewardImages[i].sprite = RewardSprites[RandomImage];
            }
        }
        // The slot index goes in as color and the category as index.
        SpinAnimation(winner_index, winner_prize);
    }

    /// <summary>
    /// Rolls the wheel slot with percent weights 2, 2, 4, 6, 6, 21, 34 and 25 for slots 0 to 7. The
    /// lowest slots are the least likely, and they give the highest caps and amounts through the
    /// divisions by the slot number in SetCards.
    /// </summary>
    private void CreateRoll()
    {
        int RandomResult = 0;
        int RandomIndex = Random.Range(0, 100);
        if (RandomIndex >= 0 && RandomIndex < 2)
        {
            RandomResult = 0;
        }
        else if (RandomIndex >= 2 && RandomIndex < 4)
        {
            RandomResult = 1;
        }
        else if (RandomIndex >= 4 && RandomIndex < 8)
        {
            RandomResult = 2;
        }
        else if (RandomIndex >= 8 && RandomIndex < 14)
        {
            RandomResult = 3;
        }
        else if (RandomIndex >= 14 && RandomIndex < 20)
        {
            RandomResult = 4;
        }
        else if (RandomIndex >= 20 && RandomIndex < 41)
        {
            RandomResult = 5;
        }
        else if (RandomIndex >= 41 && RandomIndex < 75)
        {
            RandomResult = 6;
        }
        else if (RandomIndex >= 75 && RandomIndex < 101)
        {
            RandomResult = 7;
        }
        SetImages(RandomResult);
    }

    private void RotateLoadingImage()
    {
    }

    /// <summary>
    /// Kills the previous sequence before building a new one, so repeated deals do not stack loops.
    /// The hand shrinks to 0.65 over 0.6 s, grows back to 1 over 0.6 s and repeats forever (-1
    /// loops), until CardClick rewinds it, which also pauses it.
    /// </summary>
    private void VibrateHand(Transform transform)
    {
        hand_sequence.Kill();
        hand_sequence = DOTween.Sequence();
        hand_sequence.Append(
            transform.DOScale(0.65f, 0.6f)
        ).Append(
            transform.DOScale(1f, 0.6f)
        ).SetLoops(-1);
    }
}
