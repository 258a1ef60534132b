/*
 * Drives one player's seat in a case battle: it fills or clears the seat, then plays that player's
 * results. ShowResults expands the case list into one case id per opening and starts SpinCase.
 * SpinCase animates the reel for one skin, adds that skin to the list, slides in the next case and
 * calls itself with a smaller count until one roll remains. It then hands off to CountSkins, which
 * tallies the total price. The winner flag, set in ShowResults, gates the sound, the round text,
 * the case-image swaps and the end-panel request, so shared lobby visuals are changed only by a
 * seat flagged as winner. ResetPlayer kills pending tweens before restoring the empty seat.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Linq;
using System.Collections.Generic;
using DG.Tweening;
using System;

public class BattlePlayer : MonoBehaviour
{
    public Image PlayerIcon;
    public TextMeshProUGUI PlayerNick;
    public TextMeshProUGUI PlayerRollPanelNick;

    [Header("CountingPanel")]
    public GameObject CountPanel;
    public TextMeshProUGUI PlayerCountPanelNick;
    public Image PlayerCountPanelStatus;
    public Image PlayerCountIcon;
    public TextMeshProUGUI PlayerCountMoney;
    public GameObject PlayerWinnerText;

    public Image PlayerReady;

    public GameObject JoinButton;
    public GameObject AddBotButton;

    public GameObject PlayerPanel;

    [Header("RollPanel")]
    public GameObject RollPanel;
    public Transform RollPanelSkins;
    public Image[] RollPanelSkinsImages;
    public TextMeshProUGUI RollPanelSkinName;

    public GameObject SkinsPanel;
    public GameObject SkinPrefab;
    public ScrollRect scrollRect;

    public string id = "";
    public string device_id = "";
    public string nick;

    /// <summary>
    /// Set by ShowResults and read by SpinCase, CountSkins and the tween callbacks; ResetPlayer
    /// clears it.
    /// </summary>
    private bool winner = false;

    /// <summary>
    /// Fills the seat with a joined player or bot. It stores the identity, marks the seat ready,
    /// writes the nick on all three panels and swaps both the join and add-bot buttons for the
    /// avatar with a scale tween.
    /// </summary>
    public void SetPlayer(int icon, string nick, string id, string device_id)
    {
        this.nick = nick;
        this.id = id;
        this.device_id = device_id;

        PlayerReady.sprite = CoreManager.Instance.battleManager.battleLobby.PlayerReady[1];
        PlayerNick.text = nick;
        PlayerRollPanelNick.text = nick;
        PlayerCountPanelNick.text = nick;

        PlayerIcon.sprite = CoreManager.Instance.avatarsHolder.GetAvatar(icon);

        PanelEffect(JoinButton, PlayerIcon.gameObject);
        PanelEffect(AddBotButton, PlayerIcon.gameObject);


    }

    /// <summary>
    /// Returns the seat to its empty state. Tweens on the count text, panels, skin name, reel,
    /// shared round text and winner text are killed first, so a callback from a battle still
    /// running cannot re-show panels or add skins after the reset.
    /// </summary>
    public void ResetPlayer()
    {
        nick = "";
        id = "";
        device_id = "";

        winner = false;

        PlayerCountMoney.DOKill();
        CountPanel.transform.DOKill();

        RollPanelSkinName.DOKill();
        RollPanelSkins.DOKill();

        CoreManager.Instance.battleManager.battleLobby.CurrentRoundText.transform.DOKill();

        PlayerWinnerText.transform.DOKill();

        PlayerPanel.SetActive(true);
        RollPanel.SetActive(false);
        CountPanel.SetActive(false);
        PlayerWinnerText.SetActive(false);

        AddBotButton.transform.DOScale(0, 0);
        AddBotButton.SetActive(false);

        RollPanelSkinName.text = "";

        PlayerCountIcon.sprite = CoreManager.Instance.battleManager.battleLobby.IconWinner[0];
        PlayerCountPanelStatus.sprite = CoreManager.Instance.battleManager.battleLobby.PlayerReady[0];

        PlayerReady.sprite = CoreManager.Instance.battleManager.battleLobby.PlayerReady[0];
        PlayerNick.text = "Waiting for player";
        PlayerRollPanelNick.text = "Empty";
        PlayerCountPanelNick.text = "Empty";
        PlayerCountMoney.text = "$0.00";

        RemoveSkins();

        // Uses no animation, so the join button is visible immediately.
        PanelEffect(PlayerIcon.gameObject, JoinButton, false);
    }

    /// <summary>
    /// Appends one won skin card under SkinsPanel and scrolls to the bottom (normalized position 0)
    /// over 0.25 s, so the newest card is in view.
    /// </summary>
    public void AddSkin(int id)
    {
        var skinItem = Instantiate(SkinPrefab, SkinsPanel.transform);
        skinItem.GetComponent<BattleSkinItem>().SetItem(id);

        scrollRect.DOVerticalNormalizedPos(0, 0.25f);
    }

    /// <summary>
    /// Expands the cases into one id per opening; for example, A×2 and B×1 give [A, A, B]. The
    /// skins list must hold one won item per entry, in the same order, because SpinCase reads
    /// skins[index] and cases[index + 1] side by side.
    /// </summary>
    public void ShowResults(List<BattleCase> cases, List<int> skins, bool winner = false)
    {
        List<int> cases_spin = new List<int>();
        this.winner = winner;

        PanelEffect(PlayerPanel, RollPanel);

        foreach (BattleCase battle_case in cases)
        {
            for (int i = 0; i < battle_case.count; i++)
            {
                cases_spin.Add(battle_case.id);
            }
        }

        // Snaps the reel instantly to x 0, y 739, the start height from which each spin drops to
        // -692.
        RollPanelSkins.transform.DOLocalMoveX(0, 0);
        RollPanelSkins.transform.DOLocalMoveY(739, 0);


        // Requires at least one case, since the first expanded id is read here to choose the first
        // reel's images.
        var caseData = GlobalControl.Instance.cases.Find(x => x.caseID == cases_spin[0]);

        if(winner)
            ChangeCaseEffect(caseData);

        CoreManager.Instance.battleManager.battleLobby.CaseImage.gameObject.SetActive(true);

        SetImages(caseData.items);

        // Starts the chain at index 0 with count equal to the number of skins, so one spin runs
        // per won skin.
        SpinCase(skins.Count, cases_spin, skins, 0);


    }

    /// <summary>
    /// Runs one roll and schedules the next one from tween callbacks; count is the number of rolls
    /// left, including this one, and index is the roll being shown. With 3 skins, the call (3,0)
    /// spins, slides in cases[1] and calls (2,1), which then calls (1,2); at count 1 it calls
    /// CountSkins instead.
    /// </summary>
    public void SpinCase(int count, List<int> cases, List<int> skins, int index)
    {

        float pos_y = -692;
        float duration = 1.45f;


        // The won item's icon goes into reel slot 1 before the drop, replacing the random icon
        // SetImages put there.
        Item winner_item = GlobalControl.Instance.db.GetItem(skins[index]);
        SetWinnerSkin(winner_item);

        if (winner)
        {
            // Round text is one-based, so index 0 shows "1".
            RoundTextEffect((index + 1).ToString());
        }

        // The reel drops from 739 to -692 over 1.45 s after a 0.25 s delay. OnPlay starts the roll
        // sound and OnComplete stops it, both only for the winner seat and only while this object
        // is active in the hierarchy.
        RollPanelSkins.transform.DOLocalMoveY(pos_y, duration).SetEase(Ease.InOutCirc).SetDelay(0.25f).OnComplete(() =>
        {

            if (winner && gameObject.activeInHierarchy)
            {
                CoreManager.Instance.audioManager.StopAudio();
            }

            // Knife and glove items use a fixed gold color and other items use their rarity hex.
            // Alpha is set to 0 so that the name can fade in next.
            if (winner_item.weapon_type == "Knife" || winner_item.weapon_type == "Glove")
            {
                if (ColorUtility.TryParseHtmlString("#e4ae39", out Color color))
                    RollPanelSkinName.color = new Color(color.r, color.g, color.b, 0);
            }
            else
            {
                if (ColorUtility.TryParseHtmlString("#" + winner_item.rarity_color, out Color color))
                    RollPanelSkinName.color = new Color(color.r, color.g, color.b, 0);
            }


            // Breaks the line before the parenthesised part, so "A (B)" shows as "A" over "(B)".
            RollPanelSkinName.text = winner_item.name.Replace("(", "\n(");
            // After a 1 s fade-in the skin card is added, then the name fades out over 0.5 s
            // before the next roll or the tally.
            RollPanelSkinName.DOFade(1.0f, 1f).OnComplete(() =>
            {
                AddSkin(skins[index]);
                RollPanelSkinName.DOFade(0.0f, 0.5f).OnComplete(() =>
                {
                    if (count > 1)
                    {
                        // Slides the reel 200 to the left, jumps it back to y 739 and 200 to the
                        // right of its start, swaps in the next case's images, then slides it left
                        // into place, so the next reel seems to arrive from the right.
                        float pos_x = RollPanelSkins.transform.localPosition.x;

                        RollPanelSkins.transform.DOLocalMoveX(pos_x - 200, 0.25f).OnComplete(() =>
                        {
                            RollPanelSkins.transform.DOLocalMoveY(739, 0);
                            RollPanelSkins.transform.DOLocalMoveX(pos_x + 200, 0);

                            // Needs an entry at index + 1, which holds while cases has at least as
                            // many entries as skins.
                            CaseData caseData = GlobalControl.Instance.cases.Find(x => x.caseID == cases[index + 1]);
                            SetImages(caseData.items);

                            RollPanelSkins.transform.DOLocalMoveX(pos_x, 0.25f).OnComplete(() =>
                            {
                                if (winner)
                                    ChangeCaseEffect(caseData);

                                SpinCase(count - 1, cases, skins, index + 1);

                            });



                        });
                    }
                    else
                    {
                        // After the last roll, moves on to the price tally.
                        CountSkins(skins);
                    }

                });
            });
        }).OnPlay(() =>
        {
            if (winner && gameObject.activeInHierarchy)
            {
                CoreManager.Instance.audioManager.PlayAudio(CoreManager.Instance.audioManager.RollSound);
            }
        });
    }

    /// <summary>
    /// Sums the won items' prices, then animates the shown money from 0 to that total, linearly
    /// over 5 s and to two decimals. Only the winner seat changes the info text, shows the winner
    /// icons and label, and asks the lobby for the end panel with this player's identity.
    /// </summary>
    private void CountSkins(List<int> skins)
    {
        if (winner)
            CoreManager.Instance.battleManager.battleLobby.InfoText.text = "Counting skins";

        PanelEffect(RollPanel, CountPanel);

        double count = 0;

        double calculated_price = 0;
        foreach (int skin in skins)
        {
            Item item = GlobalControl.Instance.db.GetItem(skin);
            calculated_price += item.price;
        }

        DOTween.To(() => count, x => count = x, calculated_price, 5).SetEase(Ease.Linear).SetUpdate(UpdateType.Normal).OnUpdate(() =>
        {
            PlayerCountMoney.text = "<color=#7bd16c>$</color>" + count.ToString("0.00");
        }).OnComplete(() =>
        {
            if (winner)
            {
                PlayerCountIcon.sprite = CoreManager.Instance.battleManager.battleLobby.IconWinner[1];
                PlayerCountPanelStatus.sprite = CoreManager.Instance.battleManager.battleLobby.PlayerReady[1];


                // The zero-duration scale works as a reset: its OnComplete activates the label and
                // grows it to full size over 0.75 s.
                PlayerWinnerText.transform.DOScale(0, 0).OnComplete(() =>
                {
                    PlayerWinnerText.SetActive(true);
                    PlayerWinnerText.transform.DOScale(1, 0.75f);
                });
                // Called at once, without waiting for the label animation to finish.
                CoreManager.Instance.battleManager.battleLobby.ShowEndPanel(id, device_id, nick);
            }

        });
    }

    /// <summary>
    /// Fills every reel slot with a random icon from the case's items. Item lists longer than
    /// max_items are first shuffled by ordering on fresh GUIDs and cut to cut_items. Icons are
    /// deduplicated by icon id, and ids -1, -2 and -3 are left out. Each slot draws on its own, so
    /// slots can repeat an icon.
    /// </summary>
    private void SetImages(List<int> skinsId)
    {
        if (skinsId.Count > GlobalControl.Instance.max_items)
            skinsId = skinsId.OrderBy(n => Guid.NewGuid()).Take(GlobalControl.Instance.cut_items).ToList();

        List<int> selected_items = new List<int>();

        foreach (var id in skinsId)
        {
            var skin = GlobalControl.Instance.db.GetItem(id);
            if (!selected_items.Contains(skin.icon_id) && id != -1 && id != -2 && id != -3)
                selected_items.Add(skin.icon_id);

        }

        for (int i = 0; i < RollPanelSkinsImages.Length; i++)
        {
            int random_index = UnityEngine.Random.Range(0, selected_items.Count);
            RollPanelSkinsImages[i].sprite = CoreManager.Instance.skinsHolder.GetSkin(selected_items[random_index]);
        }
    }

    private void SetWinnerSkin(Item item)
    {
        RollPanelSkinsImages[1].sprite = CoreManager.Instance.skinsHolder.GetSkin(item.icon_id);
    }

    /// <summary>
    /// Destroys every won-skin card; Unity defers Destroy to the end of the frame, so the children
    /// still exist until then.
    /// </summary>
    private void RemoveSkins()
    {
        foreach (Transform child in SkinsPanel.transform) {
            GameObject.Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Swaps the shared lobby case image with a shrink, swap and grow sequence of 0.25 s each way.
    /// Standard cases look up their style by case name and take both sprites from it. Special cases
    /// look up their style by name but take the skin sprite from caseData.skinID. Any other type
    /// uses the first style with a matching caseType.
    /// </summary>
    private void ChangeCaseEffect(CaseData caseData)
    {
        if (caseData.caseType == CaseType.Standard)
        {
            StandardCase case_style = CoreManager.Instance.caseHolder.standardCases.StandardCase.Where(x => x.caseName == caseData.caseName).FirstOrDefault();

            CoreManager.Instance.battleManager.battleLobby.CaseImage.transform.DOScale(0, 0.25f).OnComplete(() =>
            {
                CoreManager.Instance.battleManager.battleLobby.CaseImage.sprite = case_style.caseSprite;
                CoreManager.Instance.battleManager.battleLobby.SkinCaseImage.sprite = case_style.skinSprite;
                CoreManager.Instance.battleManager.battleLobby.CaseImage.transform.DOScale(1, 0.25f);
            });

            return;
        }

        if (caseData.caseType == CaseType.Special)
        {
            SpecialCase case_style = CoreManager.Instance.caseHolder.specialCases.SpecialCase.Where(x => x.caseName == caseData.caseName).FirstOrDefault();
            Sprite skinSprite = CoreManager.Instance.skinsHolder.GetSkin(caseData.skinID);
            CoreManager.Instance.battleManager.battleLobby.CaseImage.transform.DOScale(0, 0.25f).OnComplete(() =>
            {
                CoreManager.Instance.battleManager.battleLobby.CaseImage.sprite = case_style.caseSprite;
                CoreManager.Instance.battleManager.battleLobby.SkinCaseImage.sprite = skinSprite;
                CoreManager.Instance.battleManager.battleLobby.CaseImage.transform.DOScale(1, 0.25f);
            });

            return;
        }

        {
            Case case_style = CoreManager.Instance.caseHolder.Cases.Where(x => x.caseType == caseData.caseType).FirstOrDefault();
            Sprite skinSprite = CoreManager.Instance.skinsHolder.GetSkin(caseData.skinID);
            CoreManager.Instance.battleManager.battleLobby.CaseImage.transform.DOScale(0, 0.25f).OnComplete(() =>
            {
                CoreManager.Instance.battleManager.battleLobby.CaseImage.sprite = case_style.caseSprite;
                CoreManager.Instance.battleManager.battleLobby.SkinCaseImage.sprite = skinSprite;
                CoreManager.Instance.battleManager.battleLobby.CaseImage.transform.DOScale(1, 0.25f);
            });

            return;

        }
    }

    /// <summary>
    /// Shrinks the shared round text, changes its text at zero scale, then grows it back, 0.25 s
    /// each way.
    /// </summary>
    private void RoundTextEffect(string round)
    {
        CoreManager.Instance.battleManager.battleLobby.CurrentRoundText.transform.DOScale(0, 0.25f).OnComplete(() =>
        {
            CoreManager.Instance.battleManager.battleLobby.CurrentRoundText.text = round;
            CoreManager.Instance.battleManager.battleLobby.CurrentRoundText.transform.DOScale(1, 0.25f);
        });
    }

    /// <summary>
    /// With effect, the shown object is collapsed at once and the hidden one shrinks over 0.2 s.
    /// The hidden one is then deactivated and reset to scale 1, so it appears at full size when
    /// next activated. The shown object is activated and grows over 0.2 s. Without effect, the swap
    /// is instant.
    /// </summary>
    private void PanelEffect(GameObject gmHide, GameObject gmShow, bool effect = true)
    {
        if (effect)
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
        else
        {
            gmHide.SetActive(false);
            gmShow.SetActive(true);
        }

    }
}
