// The host's part, as Unity does it: the main scene, one scene per tab (each with a root Canvas), the prefabs
// the scripts instantiate, blank art named as the game looks it up, and the servers' stand-ins.
// A public field left empty is filled as the scene would hold it: a child object named after the field.
// Tests build the game through this too.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SocketIO;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class SceneBuilder
{
    public const string MainScene = "MainScene";
    public const string BattleUrl = "ws://localhost/battle";
    public const string ChatUrl = "ws://localhost/chat";

    public static void Build()
    {
        Database db = JsonUtility.FromJson<Database>(StringCipher.Decrypt(Resources.Load<TextAsset>("encrypted_items").text, "ITEMS_DECRYPTION_KEY"));
        new BattleServer(BattleUrl, id => GlobalControl.Instance.cases.Find(x => x.caseID == id).items, id => GlobalControl.Instance.db.GetItem(id).price);
        new ChatServer(ChatUrl);

        // Prefabs
        GameObject category = Engine.Asset(Go("Category"));
        Add<TextMeshProUGUI>("Title", category.transform);
        GameObject casesPanel = Engine.Asset(Go("CasesPanel"));
        GameObject casePrefab = Prefab<CaseItem>("Case", c => c.gameObject.AddComponent<Image>());
        CaseItem caseItem = casePrefab.GetComponent<CaseItem>();
        Hide(caseItem.Stattrak, caseItem.Popular, caseItem.NewCase, caseItem.SelectItem);
        GameObject battleCase = Prefab<BattleCaseItem>("BattleCase");
        GameObject battleItem = Prefab<BattleItem>("BattleItem");
        battleItem.GetComponent<BattleItem>().CasesPanel.gameObject.AddComponent<ScrollRect>();
        GameObject caseLobby = Prefab<BattleCaseLobby>("CaseLobby", l => l.caseItem = Wire(l.gameObject.AddComponent<BattleCaseItem>()));
        GameObject skin = Prefab<BattleSkinItem>("Skin");
        GameObject inventorySkin = Prefab<BattleSkinItem>("InventorySkin", s => s.gameObject.AddComponent<Button>());
        GameObject shine = Prefab<ShiningItem>("Shine", s => s.gameObject.AddComponent<Image>());
        GameObject floatText = Engine.Asset(Go("FloatText"));
        floatText.AddComponent<TextMeshProUGUI>();
        GameObject chatItem = Prefab<ChatItem>("ChatItem");
        Hide(chatItem.GetComponent<ChatItem>().MoneyButton);
        GameObject jackpotPlayer = Prefab<JackpotPlayer>("JackpotPlayer", j => j.SkinPrefab = Prefab<JackpotSkinItem>("JackpotSkin"));

        // Main scene: managers, header, ads, consent, chat and jackpot
        SceneManager.SetActiveScene(SceneManager.CreateScene(MainScene));
        CoreManager core = Add<CoreManager>("CoreManager", null);
        SkinsHolder skins = core.skinsHolder = core.gameObject.AddComponent<SkinsHolder>();
        skins.Skins = db.Items.Select(x => x.icon_id).Distinct().Select(id => new Sprite { name = id.ToString() }).ToArray();
        skins.SkinsBG = Sprites("SkinBG", 6);
        core.avatarsHolder = core.gameObject.AddComponent<AvatarsHolder>();
        core.avatarsHolder.Avatars = Sprites("Avatar", 10);
        core.avatarsHolder.Ranks = Sprites("Rank", 4);
        core.caseHolder = CaseArt(core.gameObject.AddComponent<CaseHolder>(), db);
        core.audioManager = Wire(core.gameObject.AddComponent<AudioManager>());
        core.caseOpenerManager = core.gameObject.AddComponent<CaseOpenerManager>();
        Add<GlobalControl>("GlobalControl", null);
        UISceneManager header = core.uiSceneManager = Add<UISceneManager>("Header", null, u =>
        {
            u.moneyTextPrefab = floatText;
            u.ButtonsIcon = Many<Image>(u.transform, "Tab", 6);
            u.EnabledIcons = Sprites("TabOn", 6);
            u.DisabledIcons = Sprites("TabOff", 6);
        });
        header.CurrentSceneText.text = "Case Opener";
        Hide(header.RateUSPanel);
        AdsManager ads = Add<AdsManager>("AdsManager", null);
        GPDR gpdr = Add<GPDR>("GPDR", null);
        Into(gpdr._panel, gpdr.GPDRText, gpdr.DetailsPanel);
        gpdr.GPDRText.AddComponent<TextMeshProUGUI>().text = "We use your data to show ads. Accept to go on.";
        gpdr.DetailsPanel.AddComponent<TextMeshProUGUI>().text = "Our ad partners may use your device's identifier to show personalised ads.";
        Hide(gpdr._panel, gpdr.DetailsPanel);
        SocketIOComponent chatSocket = Socket(ChatUrl);
        core.chatManager = Add<ChatManager>("Chat", null, c =>
        {
            c.chatSocket = chatSocket;
            c.ChatItemPrefab = chatItem;
        });
        Add<JackpotManager>("Jackpot", null, j =>
        {
            j.socket = chatSocket;
            j.JackpotPlayerPrefab = jackpotPlayer;
        });
        BattleManager battleManager = core.battleManager = Add<BattleManager>("BattleManager", null, b => b.socket = Socket(BattleUrl));

        // Cases tab
        Transform cases = Tab(SceneGame.Cases, "CaseOpener");
        core.caseGenerator = Add<CaseGenerator>("MainMenu", cases, g =>
        {
            g.CategoryPrefab = category;
            g.CasesPanelPrefab = casesPanel;
            g.CasePrefab = casePrefab;
        });
        core.caseGenerator.gameObject.AddComponent<ScrollRect>();
        CasePanel casePanel = core.caseOpenerManager.casePanel = Add<CasePanel>("CasePanel", cases, p => p.casePanels = new GameObject[3]);
        core.caseOpenerManager.MainMenu = core.caseGenerator.gameObject;
        CaseOneRoll oneRoll = Add<CaseOneRoll>("CaseOneRoll", casePanel.transform, r => r.SkinsImages = Many<Image>(r.transform, "Skin", 30));
        CaseMoreRoll moreRoll = Add<CaseMoreRoll>("CaseMoreRoll", casePanel.transform);
        Into(moreRoll.SellPanel, moreRoll.SellPanelItemText, moreRoll.SellPanelItemValue);
        casePanel.caseBuyPanel = Add<CaseBuyPanel>("CaseBuyPanel", casePanel.transform, b =>
        {
            b.caseOneRoll = oneRoll;
            b.caseMoreRoll = moreRoll;
            b.CountButtonSprite = Sprites("Count", 2);
        });
        casePanel.casePanels = new[] { casePanel.caseBuyPanel.gameObject, oneRoll.gameObject, moreRoll.gameObject };
        Hide(casePanel.gameObject);

        // Mini games tab
        Transform games = Tab(SceneGame.Games, "MiniGames");
        Add<ClickerScript>("Clicker", games, c =>
        {
            c.floatTextPrefab = floatText;
            c.ClickerButton = c.gameObject.AddComponent<Button>();
        });
        FortuneScript fortune = ads.fortuneScript = Add<FortuneScript>("Fortune", games, f =>
        {
            f.RewardImages = Many<Image>(f.transform, "Reward", 8);
            f.RewardSprites = Sprites("RewardSprite", 9);
            f.CardSprites = Sprites("Card", 3);
            f.Wheel = Add<Image>("Wheel", f.transform).transform;
            f.CardsPanel = Go("CardsPanel", f.transform);
            f.CardImages = Enumerable.Range(0, 3).Select(i => Add<CardItem>("Card" + i, f.CardsPanel.transform, c => c.gameObject.AddComponent<Image>()).GetComponent<Image>()).ToArray();
            f.ConfirmButton = Go("ConfirmButton", f.CardsPanel.transform);
        });
        Hide(fortune.CardsPanel, fortune.BoostText, fortune.ConfirmButton);

        // Case battle tab
        Transform battle = Tab(SceneGame.Battle, "Battle");
        battleManager.battleGames = Add<BattleGames>("BattleGames", battle, g =>
        {
            g.BattleItemPrefab = battleItem;
            g.BattleCaseItemPrefab = battleCase;
        });
        BattleCreateRoom room = battleManager.battleCreateRoom = Add<BattleCreateRoom>("BattleCreateRoom", battle, r =>
        {
            r.CaseLobbyPrefab = caseLobby;
            r.PlayersImage = Many<Image>(r.transform, "Players", 3);
            r.PlayersSprites = Sprites("Players", 2);
            r.ItemsTransform = Go("ItemsTransform", r.transform).transform;
            r.AddCaseObject = Go("AddCase", r.ItemsTransform);
        });
        BattleAddCases addCases = battleManager.battleAddCases = Add<BattleAddCases>("BattleAddCases", battle, a =>
        {
            a.CategoryPrefab = category;
            a.CasesPanelPrefab = casesPanel;
            a.CasePrefab = casePrefab;
            a.casesBG = Sprites("CaseBG", 2);
        });
        BattleLobby lobby = battleManager.battleLobby = Add<BattleLobby>("BattleLobby", battle, l =>
        {
            l.PlayersObjects = Enumerable.Range(0, 4).Select(i => Add<BattlePlayer>("Player" + i, l.transform, p => p.SkinPrefab = skin)).ToArray();
            l.IconWinner = Sprites("IconWinner", 2);
            l.PlayerReady = Sprites("PlayerReady", 2);
            l.AvatarIcon = Sprites("AvatarIcon", 2);
        });
        foreach (BattlePlayer p in lobby.PlayersObjects)
        {
            Into(p.PlayerPanel, p.PlayerIcon, p.PlayerNick, p.PlayerReady, p.JoinButton, p.AddBotButton);
            Into(p.RollPanel, p.PlayerRollPanelNick, p.RollPanelSkins, p.RollPanelSkinName);
            Into(p.CountPanel, p.PlayerCountPanelNick, p.PlayerCountPanelStatus, p.PlayerCountIcon, p.PlayerCountMoney, p.PlayerWinnerText);
        }
        Into(lobby.EndPanel, lobby.WinnerValueText, lobby.WinnerNameText);
        // BattleAddCases stays active: CoreManager fills it at start, and only an active object's children are found
        // (GetComponentInChildren). Every tab's canvas likewise starts active; UISceneManager hides the one it leaves.
        Hide(room.InfoPanel, lobby.EndPanel, lobby.Confetti, room.gameObject, lobby.gameObject);

        // Inventory, shop and settings tabs
        core.inventoryManager = Add<InventoryManager>("Inventory", Tab(SceneGame.Inventory, "InventoryPanel"), i =>
        {
            i.SkinPrefab = inventorySkin;
            i.ShinePrefab = shine;
        });
        core.shopManager = Add<ShopManager>("Shop", Tab(SceneGame.Shop, "ShopPanel"), s => s.FollowTexts = Many<TextMeshProUGUI>(s.transform, "Follow", 3));
        foreach (TextMeshProUGUI follow in core.shopManager.FollowTexts)
            follow.text = "+<color=#7bd16c>$</color>20.00";
        core.settingsManager = Add<SettingsManager>("Settings", Tab(SceneGame.Settings, "SettingsPanel"));

        Engine.Load();
    }

    static CaseHolder CaseArt(CaseHolder holder, Database db)
    {
        holder.Cases = Enum.GetValues(typeof(CaseType)).Cast<CaseType>()
            .Select(t => new Case { caseType = t, caseSprite = Sprite(t + "Case"), caseButtonSprite = Sprite(t + "Button"), caseColor = Color.white }).ToArray();
        holder.standardCases = new StandardCases
        {
            StandardCase = db.Cases.Where(c => c.caseType == CaseType.Standard).Select(c => new StandardCase { caseName = c.caseName, caseSprite = Sprite(c.caseName), skinSprite = Sprite(c.caseName + " skin") }).ToArray(),
            caseButtonSprite = Sprite("StandardButton"),
            caseColor = Color.white
        };
        holder.specialCases = new SpecialCases
        {
            SpecialCase = db.Cases.Where(c => c.caseType == CaseType.Special).Select(c => new SpecialCase { caseName = c.caseName, caseSprite = Sprite(c.caseName) }).ToArray(),
            caseButtonSprite = Sprite("SpecialButton"),
            caseColor = Color.white
        };
        holder.battleCaseBG = Enum.GetNames(typeof(CaseType)).Select(n => new BattleCaseBG { caseName = n.ToLower(), caseBG = Sprite(n + "BG") }).ToArray();
        return holder;
    }

    static Transform Tab(SceneGame tab, string panel)
    {
        SceneManager.SetActiveScene(SceneManager.CreateScene(tab + "Scene"));
        GameObject canvas = Go("Canvas");
        canvas.AddComponent<Canvas>();
        return Go(panel, canvas.transform).transform;
    }

    static SocketIOComponent Socket(string url)
    {
        SocketIOComponent socket = Go("Socket " + url).AddComponent<SocketIOComponent>();
        socket.url = url;
        return socket;
    }

    static GameObject Go(string name, Transform parent = null)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent);
        return go;
    }

    static T Add<T>(string name, Transform parent, Action<T> setup = null) where T : Component, new()
    {
        T component = Go(name, parent).AddComponent<T>();
        setup?.Invoke(component);
        return Wire(component);
    }

    static GameObject Prefab<T>(string name, Action<T> setup = null) where T : Component, new()
    {
        return Engine.Asset(Add(name, null, setup).gameObject);
    }

    static Sprite Sprite(string name) { return new Sprite { name = name }; }
    static Sprite[] Sprites(string name, int count) { return Enumerable.Range(0, count).Select(i => Sprite(name + i)).ToArray(); }

    static T[] Many<T>(Transform parent, string name, int count) where T : Component, new()
    {
        return Enumerable.Range(0, count).Select(i => Add<T>(name + i, parent)).ToArray();
    }

    static void Hide(params GameObject[] objects)
    {
        foreach (GameObject go in objects) go.SetActive(false);
    }

    static void Into(GameObject parent, params UnityEngine.Object[] children)
    {
        foreach (UnityEngine.Object child in children)
            (child as GameObject ?? ((Component)child).gameObject).transform.SetParent(parent.transform);
    }

    // Fills each empty public field as the scene would: a child object named after it, blank art, an empty list.
    static T Wire<T>(T component) where T : Component
    {
        foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            if (field.GetValue(component) == null)
                field.SetValue(component, Create(field.FieldType, field.Name, component.transform));
        return component;
    }

    static object Create(Type type, string name, Transform parent)
    {
        if (type == typeof(string)) return "";
        if (type == typeof(GameObject)) return Go(name, parent);
        if (type == typeof(Transform)) return Go(name, parent).transform;
        if (type == typeof(Sprite)) return Sprite(name);
        if (type == typeof(AudioClip)) return new AudioClip { name = name };
        if (type == typeof(AudioSource)) return parent.gameObject.AddComponent<AudioSource>();
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
        if (type.IsArray && Create(type.GetElementType(), name + 0, parent) is object first)
        {
            Array array = Array.CreateInstance(type.GetElementType(), 4);
            array.SetValue(first, 0);
            for (int i = 1; i < array.Length; i++) array.SetValue(Create(type.GetElementType(), name + i, parent), i);
            return array;
        }
        if (typeof(Graphic).IsAssignableFrom(type) || type == typeof(Button) || type == typeof(ScrollRect) || type == typeof(TMP_InputField))
        {
            GameObject go = Go(name, parent);
            if (type == typeof(Button)) go.AddComponent<Image>();
            return typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(go, null);
        }
        return null;
    }
}
