/*
 * Runs the tab bar, where each tab index maps to a SceneGame value and the scene named after that
 * value plus "Scene" holds a root Canvas for it. ButtonClick slides the current canvas out and the
 * target in through NextTab or PreviousTab, swaps the icons and title, and runs per-tab setup. The
 * change flag blocks further tab clicks until the incoming slide completes. The same class fills
 * the player header and animates money changes with floating text that rises and fades.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;
using System.Linq;
using DG.Tweening;

public class UISceneManager : MonoBehaviour
{
    public SceneGame CurrentScene;

    public Sprite[] EnabledIcons;
    public Sprite[] DisabledIcons;
    public Image[] ButtonsIcon;
    /// <summary>
    /// Titles shown in CurrentSceneText, indexed by the tab number, so their order has to follow
    /// the SceneGame values just like the icon arrays.
    /// </summary>
    private string[] SceneNames = { "Case Opener", "Mini Games", "Case Battle", "Inventory", "Shop", "Settings" };

    public TextMeshProUGUI CurrentSceneText;

    public Image Avatar;
    public TextMeshProUGUI Name;
    public TextMeshProUGUI Level;
    public TextMeshProUGUI Money;

    /// <summary>
    /// True while a slide is running; set in ButtonClick and cleared only by the completion
    /// callback of an incoming slide.
    /// </summary>
    private bool change = false;
    public bool lobby_block = false;
    public GameObject moneyTextPrefab;

    public GameObject RateUSPanel;

    public void StartScript()
    {
        // The Cases scene is made active first so the first NextTab or PreviousTab call finds its
        // Canvas to slide out.
        SceneManager.SetActiveScene(SceneManager.GetSceneByName(SceneGame.Cases + "Scene"));
    }

    public void ButtonClick(int index)
    {
        // Clicking the open tab does nothing, and clicks during a slide are dropped rather than
        // queued.
        if (CurrentScene != (SceneGame)index)
        {
            if (!change)
            {
                change = true;
                CoreManager.Instance.audioManager.PlayAudio(CoreManager.Instance.audioManager.ClickButton);
                // Leaving the inventory stops its shine effects and removes its item views;
                // LoadSkins builds them again on the next visit.
                if (CurrentScene == SceneGame.Inventory)
                {
                    CoreManager.Instance.inventoryManager.KillShine();
                    CoreManager.Instance.inventoryManager.RemoveAllItems();
                }
                // Tabs compare by enum value: going to a lower value slides content rightwards, a
                // higher one leftwards, so tab 1 to tab 3 uses NextTab.
                if (CurrentScene > (SceneGame)index)
                {
                    PreviousTab(index);
                }
                else
                {
                    NextTab(index);
                }
                // The old tab's icon must be dimmed before CurrentScene is overwritten, since both
                // use it as the index.
                ButtonsIcon[(int)CurrentScene].sprite = DisabledIcons[(int)CurrentScene];
                CurrentScene = (SceneGame)index;
                ButtonsIcon[index].sprite = EnabledIcons[index];
                CurrentSceneText.text = SceneNames[index];
                if (CurrentScene == SceneGame.Inventory)
                {
                    // The inventory is rebuilt from the player's items each time it opens.
                    CoreManager.Instance.inventoryManager.LoadSkins(12, GlobalControl.Instance.Player.items);
                }
                if (CurrentScene == SceneGame.Settings)
                {
                    CoreManager.Instance.settingsManager.SetProfile();
                }

                // The one-time rate prompt is checked on every switch except to Games: once at
                // least 10 cases are opened and no "rate" key is saved, it pays 50, stores the key
                // so it never repeats, and opens the panel.
                if (CurrentScene != SceneGame.Games)
                {
                    if ((int)GlobalControl.Instance.Statistics.caseOpened >= 10)
                    {
                        if (!PlayerPrefs.HasKey("rate"))
                        {
                            GlobalControl.Instance.AddMoney(50);
                            PlayerPrefs.SetInt("rate", 1);
                            PlayerPrefs.Save();
                            ShowRatePanel();
                        }
                    }
                }
            }
        }
    }

    public void SetPlayer(Player player)
    {
        ChangeName(player.name);
        ChangeLevel((int)player.level);
        // Passing 0 as the added amount sets the text without the colour flash or floating text.
        ChangeMoney(player.money, 0);
        ChangeAvatar(CoreManager.Instance.avatarsHolder.GetAvatar((int)player.avatar));
    }

    public void ChangeName(string name)
    {
        Name.text = name;
    }

    public void ChangeLevel(int level)
    {
        Level.text = "<color=#736e9d>LVL:</color> " + level.ToString();
        // The label flashes green for one second, then fades back to white in a quarter second.
        Level.DOColor(Color.green, 1).OnComplete(() => {
            Level.DOColor(Color.white, 0.25f);
        });
    }

    public void ChangeMoney(double money, double to_add = 0, bool add = true)
    {
        Money.text = "<color=#7bd16c>$</color>" + money.ToString("0.00");
        // The label always shows the new total; animations play only for a positive change, e.g.
        // to_add 12.5 with add false flashes red and floats "-$12.50".
        if (to_add > 0)
        {
            if (add)
            {
                Money.DOColor(Color.green, 0.75f).OnComplete(() =>
                {
                    Money.DOColor(Color.white, 0.25f);
                }).OnPlay(() => {
                    MakeDriftingText(moneyTextPrefab, "+$" + to_add.ToString("0.00"), Color.green);
                });
            }
            else
            {
                Money.DOColor(Color.red, 1).OnComplete(() =>
                {
                    Money.DOColor(Color.white, 0.25f);
                }).OnPlay(() => {
                    MakeDriftingText(moneyTextPrefab, "-$" + to_add.ToString("0.00"), Color.red);
                });
            }
        }
    }

    public void ChangeAvatar(Sprite avatar)
    {
        Avatar.sprite = avatar;
    }

    void SetGameObjectsActive(GameObject[] objects, bool active)
    {
        for (int i = 0; i < objects.Length; i++)
        {
            objects[i].gameObject.SetActive(active);
        }
    }

    public void NextTab(int index)
    {
        var scene = SceneManager.GetActiveScene();
        var objects = scene.GetRootGameObjects();
        var canvas = objects.Where(x => x.name == "Canvas").FirstOrDefault();
        // Only the first active child of the outgoing Canvas is animated; when it finishes the
        // whole Canvas is hidden and the child returns to its start x, ready for the next visit.
        foreach (Transform child in canvas.transform)
        {
            if (child.gameObject.activeInHierarchy)
            {
                float pos = child.transform.localPosition.x;
                child.transform.DOLocalMoveX(pos - 850, 0.25f).SetEase(Ease.InOutQuad).OnComplete(() => {
                    canvas.SetActive(false);
                    child.transform.localPosition = new Vector2(pos, child.transform.localPosition.y);
                });
                break;
            }
        }

        // The target scene becomes active before its Canvas is looked up, since GetActiveScene is
        // read again below.
        SceneManager.SetActiveScene(SceneManager.GetSceneByName(((SceneGame)index) + "Scene"));
        scene = SceneManager.GetActiveScene();
        GameObject next_canvas = scene.GetRootGameObjects().Where(x => x.name == "Canvas").FirstOrDefault();
        next_canvas.SetActive(true);
        foreach (Transform child in next_canvas.transform)
        {
            if (child.gameObject.activeInHierarchy)
            {
                float pos = child.transform.localPosition.x;
                // The child starts 850 units right of its resting x and slides back, e.g. resting
                // 0 moves from 850 to 0; its completion releases the change flag.
                child.transform.localPosition = new Vector2(pos + 850, child.transform.localPosition.y);
                child.transform.DOLocalMoveX(pos, 0.25f).SetEase(Ease.InOutQuad).OnComplete(() => {
                    change = false;
                });
                break;
            }
        }
    }

    /// <summary>
    /// Mirror of NextTab(int): the old content leaves to the right and the new content enters from
    /// 850 units to the left.
    /// </summary>
    public void PreviousTab(int index)
    {
        var scene = SceneManager.GetActiveScene();
        var objects = scene.GetRootGameObjects();
        var canvas = objects.Where(x => x.name == "Canvas").FirstOrDefault();
        foreach (Transform child in canvas.transform)
        {
            if (child.gameObject.activeInHierarchy)
            {
                float pos = child.transform.localPosition.x;
                child.transform.DOLocalMoveX(pos + 850, 0.25f).SetEase(Ease.InOutQuad).OnComplete(() => {
                    canvas.SetActive(false);
                    child.transform.localPosition = new Vector2(pos, child.transform.localPosition.y);
                });
                break;
            }
        }

        SceneManager.SetActiveScene(SceneManager.GetSceneByName(((SceneGame)index) + "Scene"));
        scene = SceneManager.GetActiveScene();
        GameObject next_canvas = scene.GetRootGameObjects().Where(x => x.name == "Canvas").FirstOrDefault();
        next_canvas.SetActive(true);
        foreach (Transform child in next_canvas.transform)
        {
            if (child.gameObject.activeInHierarchy)
            {
                float pos = child.transform.localPosition.x;
                child.transform.localPosition = new Vector2(pos - 850, child.transform.localPosition.y);
                child.transform.DOLocalMoveX(pos, 0.25f).SetEase(Ease.InOutQuad).OnComplete(() => {
                    change = false;
                });
                break;
            }
        }
    }

    /// <summary>
    /// Slides between two panels in the same scene over 1500 units: panel1 exits left and is then
    /// hidden and reset, while panel2 is shifted right, shown, and returns to its original x before
    /// the change flag is cleared.
    /// </summary>
    public void NextTab(GameObject panel1, GameObject panel2)
    {
        float posX1 = panel1.transform.localPosition.x;
        float posX2 = panel2.transform.localPosition.x;
        panel2.transform.localPosition = new Vector2(panel2.transform.localPosition.x + 1500, panel2.transform.localPosition.y);
        panel1.transform.DOLocalMoveX(posX1 - 1500, 0.25f).SetEase(Ease.InOutQuad).OnComplete(() =>
        {
            panel1.SetActive(false);
            panel1.transform.localPosition = new Vector2(posX1, panel1.transform.localPosition.y);
        });
        panel2.SetActive(true);
        panel2.transform.DOLocalMoveX(posX2, 0.25f).SetEase(Ease.InOutQuad).OnComplete(() =>
        {
            change = false;
        });
    }

    /// <summary>
    /// Same as NextTab(GameObject, GameObject) with the directions reversed.
    /// </summary>
    public void PreviousTab(GameObject panel1, GameObject panel2)
    {
        float posX1 = panel1.transform.localPosition.x;
        float posX2 = panel2.transform.localPosition.x;
        panel2.transform.localPosition = new Vector2(panel2.transform.localPosition.x - 1500, panel2.transform.localPosition.y);
        panel1.transform.DOLocalMoveX(posX1 + 1500, 0.25f).SetEase(Ease.InOutQuad).OnComplete(() =>
        {
            panel1.SetActive(false);
            panel1.transform.localPosition = new Vector2(posX1, panel1.transform.localPosition.y);
        });
        panel2.SetActive(true);
        panel2.transform.DOLocalMoveX(posX2, 0.25f).SetEase(Ease.InOutQuad).OnComplete(() =>
        {
            change = false;
        });
    }

    void MakeDriftingText(GameObject prefab, string text, Color color)
    {
        float time = 1.35f;
        // The floating text is parented next to the money label and placed at its local position,
        // then rises 60 units while fading over 1.35 seconds and is destroyed when the fade ends.
        GameObject ptTxt = Instantiate(prefab, Money.transform.parent);
        TextMeshProUGUI script = ptTxt.GetComponent<TextMeshProUGUI>();
        script.text = text;
        script.color = color;
        ptTxt.transform.localPosition = new Vector2(Money.transform.localPosition.x, Money.transform.localPosition.y);
        ptTxt.transform.localScale = new Vector3(1, 1, 1);
        ptTxt.transform.DOLocalMoveY(ptTxt.transform.localPosition.y + 60, time).SetEase(Ease.OutQuad);
        script.DOFade(0, time)
            .OnComplete(() => {
                Destroy(ptTxt);
            });
    }

    public void ShowRatePanel()
    {
        RateUSPanel.SetActive(true);
        // Opens the rating panel with a half-second scale tween to full size.
        RateUSPanel.transform.DOScale(1, 0.5f);
    }

    public void RateUS()
    {
        // Hides the panel and opens the app's store page.
        RateUSPanel.SetActive(false);
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.zalsavo.casebattle");
    }
}
