/*
 * Backs the shop screen, where StartScript has to run first because it reads the saved claim time
 * that DailyReady checks and sets up the buttons and labels, while the click handlers grant money
 * through GlobalControl. The daily bonus stays locked until 18 hours after the last claim. Each
 * social link pays once, and each promo code from a fixed list pays once per player. The watch-ad
 * offer hands off to AdsManager.
 */
using EasyMobile;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class ShopManager : MonoBehaviour
{
    public TMP_InputField inputField;
    /// <summary>
    /// Accepted promo codes; PromoClick uppercases the input before looking it up here, so entries
    /// must stay uppercase.
    /// </summary>
    private string[] codes = new string[] { "DLPQFF", "NDPVNS", "MXFZAN", "RSHBMP", "WUYFMD", "GYBYXX" , "RGNKLQ", "KRDZPU", "KDYRQK", "BMRWTN" , "LMPBAC" ,"SWAZTF" ,"KMSTDB" ,"BMTENQ", "SYHPHX" , "PDXEAU" , "WEQXUW" , "ZLEQWR" , "UNRRKB" , "NHVFHY" , "NUDNJJ" , "BFXJPY" , "CAFCPS" , "AATUEP" , "KMKFXZ" , "SPZBAL" , "RASQJN" , "STTXMD" , "WXQCNL" , "QJNSAF" , "GCFWSD" , "AHGKKJ" , "EEVJYV" , "LUHJFA" , "NSGZPD" , "BWVGGW" , "REDLLV" , "MWZTKT" , "LCLTCA" , "HUCHGM" , "AEKTEJ" , "KNWNSP" , "BMYUJX" , "JHPRZV" , "PGEDLN" , "XXRVYT" , "FUPRBF" , "TLHGBM" , "GSETJK" , "JWVNCM" , "LSTDJW" , "CCRRVP" , "TRHCQQ" , "VQMKTB" , "UWYRTN" , "UWAXEX" , "HUBCCB" , "DZNRQM" , "BPWYPV" , "TZHBQJ" , "GMMXYX" , "FTHQEE" , "GLYUMQ" , "TZUCST" , "MTPCUP" , "JLHEDQ" , "FDCRNE" , "HEYZEP" , "WUBJYJ" , "SACQNS" , "TLZTWY" , "RKVSFA" , "EUGWLL" , "GXGMWS" , "LAXWHL" , "CWWRGM" , "TWFCNC" , "DZYQMT" , "WJMCYY" , "HCJHBY" , "ZBCZAV" , "GAXMUY" , "LLPAGP" , "TUHAUJ" , "TAGGYB" , "CMAPAJ" , "JJHVUC" , "CEKSAL" , "FSNGMC" , "CAERMT" , "MJJSSW" , "CENZHW" , "CUYUKV" , "ZRUAYQ" , "DXCBRW" , "KJXWTQ" , "LRZAQG" , "DBZLVA" , "SVKGVQ" , "AKKWCN" };
    public TextMeshProUGUI[] FollowTexts;
    public TextMeshProUGUI RewardText;
    public Button DailyButton;
    public Button DailyButton2;
    /// <summary>
    /// Ticks of the last daily claim, read from the "Daily" PlayerPrefs string; it stays 0 when
    /// nothing is saved, which makes DailyReady report ready.
    /// </summary>
    ulong lastTime;
    float msToWait = 64800000; // 18 hours
    public void StartScript()
    {
        // A follow already recorded on the player clears its label, and FollowClick treats an
        // empty label as already rewarded.
        if (GlobalControl.Instance.Player.twitter)
            FollowTexts[0].text = "";
        if (GlobalControl.Instance.Player.facebook)
            FollowTexts[1].text = "";
        if (GlobalControl.Instance.Player.instagram)
            FollowTexts[2].text = "";
        if (PlayerPrefs.HasKey("Daily"))
        {
            lastTime = ulong.Parse(PlayerPrefs.GetString("Daily"));
        }
        if (!DailyReady())
        {
            DailyButton.interactable = false;
            DailyButton2.interactable = false;
        }
        // The advertised reward grows with level: at level 5 it reads 47 + 15 = 62.00.
        RewardText.text = "WATCH TO GET \n<color=#7bd16c>$</color>" + (47 + (int)GlobalControl.Instance.Player.level * 3).ToString("0.00");
    }

    public void RewardClick()
    {
        if (AdsManager.Instance.IsReadyRewardedVideo())
        {
            AdsManager.Instance.ShowRewardedVideo("coins");
        }
    }

    public void DailyClick()
    {
        CoreManager.Instance.audioManager.PlayAudio(CoreManager.Instance.audioManager.MoneySound);
        // The claim time is stored before paying, so the next StartScript locks both buttons until
        // 18 hours have passed.
        PlayerPrefs.SetString("Daily", System.DateTime.Now.Ticks.ToString());
        // Unity's int Range excludes the upper bound, so the bonus is 20 to 49.
        int randomMoney = Random.Range(20, 50);
        GlobalControl.Instance.AddMoney(randomMoney);
        DailyButton.interactable = false;
        DailyButton2.interactable = false;
    }

    public void FollowClick(int index)
    {
        CoreManager.Instance.audioManager.PlayAudio(CoreManager.Instance.audioManager.ClickButton);
        if (index == 0)
        {
            GlobalControl.Instance.Player.twitter = true;
            Application.OpenURL("https://twitter.com/casebattle");
        }
        else if (index == 1)
        {
            GlobalControl.Instance.Player.facebook = true;
            Application.OpenURL("https://www.facebook.com/casebattle/");
        }
        else if (index == 2)
        {
            GlobalControl.Instance.Player.instagram = true;
            Application.OpenURL("https://www.instagram.com/casebattle");
        }
        // Only the first click pays 20, because the label is emptied right after and StartScript
        // keeps it empty on later runs once the follow flag is set.
        if (FollowTexts[index].text != "")
        {
            GlobalControl.Instance.AddMoney(20);
        }
        FollowTexts[index].text = "";
    }

    public void PromoClick()
    {
        string text = inputField.text.ToUpper();
        if (codes.Contains(text))
        {
            // GlobalControl keeps the codes this player has redeemed, so a valid code pays 25 only
            // once and is saved immediately.
            if (GlobalControl.Instance.Codes.Contains(text))
            {
                Debug.Log("Used");
                NativeUI.Alert("Information", "You have already used this code.");
            }
            else
            {
                GlobalControl.Instance.Codes.Add(text);
                GlobalControl.Instance.SaveCodes();
                GlobalControl.Instance.AddMoney(25);
                CoreManager.Instance.audioManager.PlayAudio(CoreManager.Instance.audioManager.MoneySound);
                Debug.Log("Added");
                NativeUI.Alert("Information", "You have earned some money :)");
            }
        }
        else
        {
            NativeUI.Alert("Information", "Wrong code, please try again.");
            Debug.Log("Wrong code");
        }
    }

    bool DailyReady()
    {
        // Elapsed ticks become milliseconds and are subtracted from the 18-hour wait; after 10
        // hours m is 64,800,000 − 36,000,000 = 28,800,000, still positive, so not ready.
        long diff = (System.DateTime.Now.Ticks - (long)lastTime) / System.TimeSpan.TicksPerMillisecond;
        float m = msToWait - (float)diff;
        if (m / 1000 < 0)
            return true;
        else return false;
    }
}
