using UnityEngine;

public class CoreManager : MonoBehaviour
{
    public static CoreManager Instance;

    public SkinsHolder skinsHolder;
    public AvatarsHolder avatarsHolder;
    public CaseHolder caseHolder;
    public AudioManager audioManager;
    public UISceneManager uiSceneManager;
    public CaseOpenerManager caseOpenerManager;
    public BattleManager battleManager;
    public ChatManager chatManager;
    public InventoryManager inventoryManager;
    public SettingsManager settingsManager;
    public CaseGenerator caseGenerator;
    public ShopManager shopManager;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        GlobalControl.Instance.StartScript();
        GlobalControl.Instance.SetPlayer();
        uiSceneManager.StartScript();
        caseGenerator.GenerateCases();
        battleManager.battleAddCases.GenerateCases();
        shopManager.StartScript();
    }
}
