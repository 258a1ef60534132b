using System.Collections.Generic;
using UnityEngine;

public partial class GlobalControl : MonoBehaviour
{     
    public static GlobalControl Instance;
    [HideInInspector]
    public Database db;
    [HideInInspector]
    public List<CaseData> cases;
    [HideInInspector]
    public Player Player;
    [HideInInspector]
    public Statistics Statistics;
    [HideInInspector]
    public List<string> Codes;
    internal bool new_user;
    internal bool banner;
    private int counter = 0;
    void Awake ()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this) {
            Destroy (this.gameObject);
        }
    }

    public void StartScript()
    {
        db = LoadSkins();

        db.Knives = db.Items.FindAll(x => x.weapon_type == "Knife");
        db.Gloves = db.Items.FindAll(x => x.weapon_type == "Glove");
        db.Rare = db.Items.FindAll(x => x.weapon_type == "Knife" || x.weapon_type =="Glove");
        CreateCases();
        Player = LoadPlayer();
        Statistics = LoadStatistics();
        Codes = LoadCodes();

    }

    public void SetPlayer()
    {
        if (Player.id == "")
        {
            Player = new Player("Player", 1, 1000d);
            CoreManager.Instance.uiSceneManager.SetPlayer(Player);
        }
        else
        {
            CoreManager.Instance.uiSceneManager.SetPlayer(Player);
        }
        CalculateLevel();
    }

    public void OnCheaterDetected()
    {
        Application.Quit();
    }
    
    private Database LoadSkins()
    {
        return JsonUtility.FromJson<Database>(StringCipher.Decrypt(Resources.Load<TextAsset>("encrypted_items").text, "ITEMS_DECRYPTION_KEY"));
    }

}
