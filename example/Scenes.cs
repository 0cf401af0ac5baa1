using System;
using System.Reflection;
using StandIn;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds each scene's objects and the prefabs, as Unity's scene and prefab files would: the
/// objects the scripts look up by type and by name, their inspector fields, and the buttons wired
/// to the methods the scripts offer for them.
/// </summary>
public static class Scenes
{
    public const string CardPrefabPath = "Prefabs/Main/Card/CardPrefab";
    public const string InAppPrefabPath = "Prefabs/Common/_InApp";

    static bool s_registered;
    static GameObject s_infoPanelPrefab;

    /// <summary>
    /// Registers every scene builder and the prefabs; a second call does nothing.
    /// </summary>
    public static void Register()
    {
        if (s_registered)
        {
            return;
        }
        s_registered = true;

        Host.RegisterScene("SplashScene", BuildSplash);
        Host.RegisterScene("MenuScene", BuildMenu);
        Host.RegisterScene("PrepareScene", BuildPrepare);
        Host.RegisterScene("MainScene", BuildMain);
        Host.RegisterScene("ShopScene", BuildShop);
        Host.RegisterScene("ConfigScene", () => { });

        Host.RegisterPrefab(CardPrefabPath, BuildCardPrefab());

        GameObject inApp = Host.NewPrefab("_InApp");
        Add(inApp, "InApp");
        Host.RegisterPrefab(InAppPrefabPath, inApp);
    }

    static void BuildSplash()
    {
        Add(Node("KeyEventDispatcher", null), "KeyEventDispatcher");

        GameObject canvas = NewCanvas();
        GameObject root = Node("SplashScene", canvas);
        Label("PressStart", root, "Touch to start");
        Label("Version", root, string.Empty);
        Add(root, "SplashScene");
    }

    static void BuildMenu()
    {
        Add(Node("KeyEventDispatcher", null), "KeyEventDispatcher");
        Add(Node("DataLoader", null), "DataLoader");

        GameObject canvas = NewCanvas();
        GameObject root = Node("MenuScene", canvas);
        Component menu = Add(root, "MenuScene");
        NewButton("Single4x4", root, "Single 4x4", menu, "OnSingle4x4");
        NewButton("Shop", root, "Shop", menu, "OnShop");
        NewButton("Score", root, "Score", menu, "OnLeaderboard");
        NewButton("Config", root, "Config", menu, "OnConfig");
        NewButton("Exit", root, "Exit", menu, "OnExit");

        NewMainDialog(canvas);
    }

    static void BuildPrepare()
    {
        Add(Node("KeyEventDispatcher", null), "KeyEventDispatcher");
        Add(Node("DataLoader", null), "DataLoader");
        Add(Node("UnityAdManager", null), "UnityAdManager");

        GameObject canvas = NewCanvas();

        GameObject listPanel = Node("CharacterListPanel", canvas);
        GameObject list = Node("List", listPanel);
        list.AddComponent<ScrollRect>();
        Node("ListContent", list);
        Node("Scrollbar", listPanel).AddComponent<Scrollbar>();
        Component listScript = Add(listPanel, "CharacterListPanel");
        SetField(listScript, "InfoPanelPrefab", InfoPanelPrefab());

        GameObject root = Node("PrepareScene", null);
        Component prepare = Add(root, "PrepareScene");
        NewButton("Left", canvas, "<", prepare, "OnLeftClick");
        NewButton("Right", canvas, ">", prepare, "OnRightClick");
        NewButton("Go", canvas, "Go", prepare, "OnGoClicked");
        NewButton("Exit", canvas, "Exit", prepare, "OnExitClicked");

        NewSkillTooltip(canvas);
    }

    /// <summary>
    /// The hero's info panel that CharacterListPanel copies once per hero (its inspector field).
    /// </summary>
    static GameObject InfoPanelPrefab()
    {
        if (s_infoPanelPrefab)
        {
            return s_infoPanelPrefab;
        }

        GameObject prefab = Host.NewPrefab("InfoPanel");
        Size(prefab, 800, 1200);
        GameObject ad = Node("Ad", prefab);
        ad.AddComponent<Image>();
        Label("AdText", ad, string.Empty);
        Node("Portrait", prefab).AddComponent<Image>();
        Label("Text", prefab, string.Empty);
        NewButton("Skill1", prefab, null, null, null);
        Add(prefab, "CharacterInfoPanel");

        s_infoPanelPrefab = prefab;
        return prefab;
    }

    static void BuildMain()
    {
        Add(Node("KeyEventDispatcher", null), "KeyEventDispatcher");
        Add(Node("DataLoader", null), "DataLoader");
        Add(Node("UnityAdManager", null), "UnityAdManager");

        GameObject canvas = NewCanvas();
        CanvasScaler scaler = canvas.AddComponent<CanvasScaler>();
        scaler.referenceResolution = new Vector2(1080, 1920);

        GameObject frame = Node("Frame", canvas);
        Size(frame, 1080, 1920);

        // score panel
        GameObject score = Node("ScorePanel", frame);
        Size(score, 1080, 300);
        score.AddComponent<Image>();
        foreach (string name in new string[] { "Level", "Turn", "Exp", "Gold" })
        {
            GameObject text = Label(name, score, string.Empty);
            Add(text, "Scaler");
        }
        Label("TopScores", score, string.Empty);
        Component scorePanel = Add(score, "ScorePanel");
        NewButton("Retry", score, "Retry", scorePanel, "OnRetryClick");
        NewButton("Exit", score, "Exit", scorePanel, "OnExitClick");

        // play panel: the board
        GameObject play = Node("PlayPanel", frame);
        Size(play, 1080, 1080);
        play.AddComponent<Image>();
        Component playPanel = Add(play, "PlayPanel");
        SetField(playPanel, "CellPrefab", Resources.Load<GameObject>(CardPrefabPath));

        // skill panel
        GameObject skills = Node("SkillPanel", frame);
        for (int i = 1; i <= 2; ++i)
        {
            GameObject slot = NewButton("Skill" + i, skills, null, null, null).gameObject;
            Add(Label("Text", slot, string.Empty), "Scaler");
            Add(slot, "SkillSlotPanel");
        }
        Add(skills, "SkillPanel");
        Add(frame, "Frame");

        // inventory
        GameObject inventory = Node("InventoryPanel", canvas);
        Sprite locked = NewSprite("Locked");
        for (int i = 0; i < GameInstance.InventorySlotCount; ++i)
        {
            GameObject slot = Node("Slot" + (i + 1), inventory);
            NewButton("Button", slot, string.Empty, null, null);
            Add(slot, "Scaler");
            Component slotPanel = Add(slot, "InventorySlotPanel");
            SetField(slotPanel, "Index", i);
            SetField(slotPanel, "UnlockByGold", true);
            SetField(slotPanel, "LockedImage", locked);
        }
        Add(inventory, "InventoryPanel");

        NewSystemMessage(canvas);
        NewMainDialog(canvas);
        NewCardInfoDialog(canvas);
        NewSkillTooltip(canvas);

        Add(Node("Stage", null), "Stage");
        Add(Node("SelectMode", null), "SelectMode");
        Add(Node("MainScene", null), "MainScene");
    }

    static void BuildShop()
    {
        Add(Node("KeyEventDispatcher", null), "KeyEventDispatcher");

        GameObject canvas = NewCanvas();
        GameObject root = Node("ShopScene", canvas);
        Component shop = Add(root, "ShopScene");
        NewButton("RemoveAllAds", root, "Remove all ads", shop, "OnBuyRemoveAd");
        NewButton("Back", root, "Back", shop, "OnBack");
    }

    /// <summary>
    /// The card as the contract lays it out; CardFactory adds the card and view classes to copies.
    /// </summary>
    static GameObject BuildCardPrefab()
    {
        GameObject card = Host.NewPrefab("CardPrefab");
        RectTransform rect = (RectTransform)card.transform;
        rect.sizeDelta = new Vector2(200, 280);
        rect.pivot = new Vector2(0.5f, 0.5f);
        Component setting = Add(card, "CardMonsterSetting");
        SetField(setting, "BossBackgroundImage", NewSprite("BossBackground"));

        Node("Background", card).AddComponent<Image>();
        Node("Image", card).AddComponent<Image>();
        NewButton("Button", card, null, null, null);

        GameObject props = Node("Props", card);
        foreach (string name in new string[] { "HP", "Damage", "Armor", "Gold", "Turn", "Poison" })
        {
            GameObject prop = Label(name, props, string.Empty);
            Add(prop, "CardProperty");
        }
        return card;
    }

    /// <summary>
    /// YesNoDialog's parts: Subject and Message labels, Yes and No buttons with a Text label each.
    /// </summary>
    static void NewMainDialog(GameObject canvas)
    {
        GameObject dialog = Node("MainDialog", canvas);
        Label("Subject", dialog, string.Empty);
        Label("Message", dialog, string.Empty);
        NewButton("Yes", dialog, "Yes", null, null);
        NewButton("No", dialog, "No", null, null);
        Add(dialog, "MainDialog");
        dialog.SetActive(false);
    }

    static void NewCardInfoDialog(GameObject canvas)
    {
        GameObject dialog = Node("CardInfoDialog", canvas);
        Node("Image", dialog).AddComponent<Image>();
        GameObject props = Node("Props", dialog);
        props.AddComponent<VerticalLayoutGroup>();
        Label("HP", props, string.Empty);
        Label("Armor", props, string.Empty);
        Label("Damage", props, string.Empty);
        Label("Tooltip", dialog, string.Empty);
        Component info = Add(dialog, "CardInfoDialog");
        NewButton("Close", dialog, "Close", info, "OnCloseClicked");
        dialog.SetActive(false);
    }

    static void NewSkillTooltip(GameObject canvas)
    {
        GameObject tooltip = Node("SkillTooltip", canvas);
        Label("Name", tooltip, string.Empty);
        Node("Icon", tooltip).AddComponent<Image>();
        Label("Tooltip", tooltip, string.Empty);
        Label("Cool", tooltip, string.Empty);
        Add(tooltip, "SkillTooltip");
        tooltip.SetActive(false);
    }

    static void NewSystemMessage(GameObject canvas)
    {
        GameObject message = Node("SystemMessage", canvas);
        Label("Text", message, string.Empty);
        Add(message, "SystemMessage");
    }

    // --- small builders ---

    static GameObject NewCanvas()
    {
        GameObject canvas = Node("Canvas", null);
        canvas.AddComponent<Canvas>();
        Size(canvas, 1080, 1920);
        return canvas;
    }

    static GameObject Node(string name, GameObject parent)
    {
        GameObject obj = new GameObject(name);
        if (parent != null)
        {
            obj.transform.SetParent(parent.transform, false);
        }
        return obj;
    }

    static void Size(GameObject obj, float width, float height)
    {
        ((RectTransform)obj.transform).sizeDelta = new Vector2(width, height);
    }

    static GameObject Label(string name, GameObject parent, string text)
    {
        GameObject obj = Node(name, parent);
        obj.AddComponent<Text>().text = text;
        return obj;
    }

    /// <summary>
    /// A button with an Image, a "Text" label when label is not null, and onClick wired to
    /// target's method when both are given.
    /// </summary>
    static Button NewButton(string name, GameObject parent, string label, Component target, string method)
    {
        GameObject obj = Node(name, parent);
        Image image = obj.AddComponent<Image>();
        Button button = obj.AddComponent<Button>();
        button.image = image;
        if (label != null)
        {
            Label("Text", obj, label);
        }
        if (target != null)
        {
            button.onClick.AddListener((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), target, method));
        }
        return button;
    }

    static Sprite NewSprite(string name)
    {
        Sprite sprite = Sprite.Create(Texture2D.blackTexture, new Rect(0f, 0f, 1f, 1f), Vector2.zero);
        sprite.name = name;
        return sprite;
    }

    /// <summary>
    /// Adds the game's script by class name (many of them are internal to the game's assembly).
    /// </summary>
    static Component Add(GameObject obj, string typeName)
    {
        Type type = typeof(Stage).Assembly.GetType(typeName, true);
        MethodInfo add = typeof(GameObject).GetMethod("AddComponent", Type.EmptyTypes).MakeGenericMethod(type);
        return (Component)add.Invoke(obj, null);
    }

    /// <summary>
    /// Sets an inspector field (public or private) as a scene file would.
    /// </summary>
    static void SetField(object target, string name, object value)
    {
        for (Type type = target.GetType(); type != null; type = type.BaseType)
        {
            FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (field != null)
            {
                field.SetValue(target, value);
                return;
            }
        }
        throw new MissingFieldException(target.GetType().Name, name);
    }
}
