/*
 * Runs a tap-to-earn clicker: each tap adds perTap to a pending amount, sometimes doubled as a
 * critical hit, until the pending amount reaches a cap. ClaimButton moves the pending amount into
 * the player's balance. StartGame derives tap value, critical chance and cap from the player's
 * level and must run before taps for them to use those values. Each tap spawns a floating text
 * that drifts up and fades, and the progress bar tracks the pending amount against the cap.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;

public class ClickerScript : MonoBehaviour
{
    public GameObject floatTextPrefab;

    public Button ClickerButton;
    public TextMeshProUGUI TotalMoney;
    public Image progressBar;
    public TextMeshProUGUI levelText;
    public TextMeshProUGUI perTapText;
    public TextMeshProUGUI criticalText;
    public TextMeshProUGUI comboText;

    /// <summary>
    /// Obscured types from the anti-cheat library keep these values encoded in memory; the initial
    /// values apply only until StartGame runs.
    /// </summary>
    private ObscuredDouble perTap = 0.01;
    private ObscuredInt critical = 1;
    private ObscuredDouble max_money = 2;
    private ObscuredDouble current_money = 0;

    /// <summary>
    /// Counts non-empty claims toward the next interstitial ad.
    /// </summary>
    private int claim_counter = 0;

    public void Start()
    {
        ClickerButton.onClick.AddListener(() =>
        {
            ClickButton();
        });
    }

    public void StartGame()
    {
        // Level 5 gives perTap 0.15, critical 5 and max_money 10; critical acts as a percent and
        // is capped at 100.
        perTap = 0.03 * (int)GlobalControl.Instance.Player.level;
        critical = (int)GlobalControl.Instance.Player.level;
        if ((int)critical > 100)
        {
            critical = 100;
        }

        max_money = 2 * (int)GlobalControl.Instance.Player.level;
        SetProfile((int)GlobalControl.Instance.Player.level, perTap, (int)critical);
    }

    private void ClickButton()
    {
        // Taps are ignored once the cap is reached, but the last tap can overshoot it: at 9.95 of
        // 10, a 0.15 tap leaves 10.10.
        if (current_money < max_money)
        {
            double money_add = perTap;
            int critic = Random.Range(0, 100);
            int vx = Random.Range(-250, 250);
            int vy = Random.Range(-200, 280);
            Vector2 newPos = new Vector2(vx, vy);
            // critic runs from 0 to 99, so critical 5 doubles on 5 of 100 values, a 5% chance; at
            // 100 every tap doubles.
            if ((int)critical > critic)
            {
                money_add *= 2;
                MakeDriftingText(floatTextPrefab, newPos, "+$" + money_add.ToString("0.00"), Color.red);
            }
            else
            {
                MakeDriftingText(floatTextPrefab, newPos, "+$" + money_add.ToString("0.00"), Color.green);
            }
            current_money += money_add;
            UpdateProgress(current_money);
        }
    }

    public void ClaimButton()
    {
        if (current_money > 0)
        {
            claim_counter++;
            CoreManager.Instance.audioManager.PlayAudio(CoreManager.Instance.audioManager.MoneySound);
            GlobalControl.Instance.AddMoney(current_money);
            current_money = 0;
            UpdateProgress(current_money);
        }
        
        // This check runs even on empty claims. If the ad wasn't ready when the count reached 12,
        // the next press that finds it ready shows it and resets the count.
        if(claim_counter>= 12 && AdsManager.Instance.IsReadyInterstitial())
        {
            claim_counter = 0;
            AdsManager.Instance.ShowInterstitial();
        }
    }

    private void SetProfile(int level, double perTap, double critical)
    {
        levelText.text = "<color=#736e9d>Your level:</color> " + level;
        perTapText.text = "per tap: <color=#7bd16c>$</color>" + perTap;
        criticalText.text = "critical: <color=#EB5D0B>" + critical + "%</color>";
    }

    private void UpdateProgress(double money)
    {
        TotalMoney.text = "$" + money.ToString("0.00");
        // Fill is the pending amount over the cap, e.g. 5 of 10 tweens the bar to 0.5 over 0.75 s.
        float val = (float)(money / (double)max_money);
        progressBar.DOFillAmount(val, 0.75f);
    }

    private void MakeDriftingText(GameObject prefab, Vector3 position, string text, Color color)
    {
        float time = 1.35f;
        // The text is parented here so its position is local to this object; it rises 250 units
        // while fading over 1.35 s and is destroyed when the fade ends.
        GameObject ptTxt = Instantiate(prefab, transform);
        var ptText = ptTxt.GetComponent<TextMeshProUGUI>();
        ptText.text = text;
        ptText.color = color;

        ptTxt.transform.localPosition = position;
        ptTxt.transform.DOLocalMoveY(ptTxt.transform.localPosition.y + 250, time).SetEase(Ease.OutQuad);
        ptText.DOFade(0, time).OnComplete(() =>
        {
            Destroy(ptTxt);
        });
    }
}
