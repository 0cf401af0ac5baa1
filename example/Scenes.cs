/*
 * Builds the game's scenes and prefabs out of plain objects and scripts. Register maps each scene
 * name to its builder through Host.RegisterScene and registers the card and _InApp prefabs by
 * path. Builders compose objects with Node, Label and NewButton, set script fields by reflection
 * through SetField, and bind button clicks to script methods by name. Two statics carry over
 * between calls: the registration flag and the cached info panel prefab, which each PrepareScene
 * build reuses.
 */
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
    /// <summary>
    /// Register stores the card prefab under this path and BuildMain loads it back with
    /// Resources.Load by the same constant, so both sides must keep using it.
    /// </summary>
    public const string CardPrefabPath = "Prefabs/Main/Card/CardPrefab";
    public const string InAppPrefabPath = "Prefabs/Common/_InApp";

    /// <summary>
    /// This is set on the first Register call, so repeated calls register nothing a second time.
    /// </summary>
    static bool s_registered;
    /// <summary>
    /// Built on first use by InfoPanelPrefab and then kept across scene builds.
    /// </summary>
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
        // The config scene gets an empty builder, so loading it creates no objects.
        Host.RegisterScene("ConfigScene", () => { });

        // The card prefab is built once, at registration, rather than once per scene; BuildMain's
        // Resources.Load runs later, when MainScene is built.
        Host.RegisterPrefab(CardPrefabPath, BuildCardPrefab());

        GameObject inApp = Host.NewPrefab("_InApp");
        inApp.AddComponent<InApp>();
        Host.RegisterPrefab(InAppPrefabPath, inApp);
    }

    static void BuildSplash()
    {
        // Every builder except the config one starts with a root KeyEventDispatcher object.
        Node("KeyEventDispatcher", null).AddComponent<KeyEventDispatcher>();

        GameObject canvas = NewCanvas();
        GameObject root = Node("SplashScene", canvas);
        Label("PressStart", root, "Touch to start");
        Label("Version", root, string.Empty);
        // The script goes on after its labels exist, so the children are already in place when it
        // is added, as in a loaded scene.
        root.AddComponent<SplashScene>();
    }

    static void BuildMenu()
    {
        Node("KeyEventDispatcher", null).AddComponent<KeyEventDispatcher>();
        Node("DataLoader", null).AddComponent<DataLoader>();

        GameObject canvas = NewCanvas();
        GameObject root = Node("MenuScene", canvas);
        // MenuScene is added before its buttons because NewButton needs the component to bind each
        // onClick to a method by name.
        Component menu = root.AddComponent<MenuScene>();
        NewButton("Single4x4", root, "Single 4x4", menu, "OnSingle4x4");
        NewButton("Shop", root, "Shop", menu, "OnShop");
        NewButton("Score", root, "Score", menu, "OnLeaderboard");
        NewButton("Config", root, "Config", menu, "OnConfig");
        NewButton("Exit", root, "Exit", menu, "OnExit");

        NewMainDialog(canvas);
    }

    static void BuildPrepare()
    {
        Node("KeyEventDispatcher", null).AddComponent<KeyEventDispatcher>();
        Node("DataLoader", null).AddComponent<DataLoader>();
        Node("UnityAdManager", null).AddComponent<UnityAdManager>();

        GameObject canvas = NewCanvas();

        GameObject listPanel = Node("CharacterListPanel", canvas);
        GameObject list = Node("List", listPanel);
        list.AddComponent<ScrollRect>();
        Node("ListContent", list);
        Node("Scrollbar", listPanel).AddComponent<Scrollbar>();
        Component listScript = listPanel.AddComponent<CharacterListPanel>();
        // The panel's InfoPanelPrefab field is given the shared prefab, and it is set only after
        // the component is added.
        SetField(listScript, "InfoPanelPrefab", InfoPanelPrefab());

        // PrepareScene sits on a root object outside the canvas, while the buttons bound to it are
        // placed under the canvas.
        GameObject root = Node("PrepareScene", null);
        Component prepare = root.AddComponent<PrepareScene>();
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
        // Unity's Object truth test is false for null or destroyed objects, so a destroyed cached
        // prefab is rebuilt.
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
        // Skill1 gets no label and no listener, because three nulls give only the Image and the
        // Button.
        NewButton("Skill1", prefab, null, null, null);
        prefab.AddComponent<CharacterInfoPanel>();

        s_infoPanelPrefab = prefab;
        return prefab;
    }

    static void BuildMain()
    {
        Node("KeyEventDispatcher", null).AddComponent<KeyEventDispatcher>();
        Node("DataLoader", null).AddComponent<DataLoader>();
        Node("UnityAdManager", null).AddComponent<UnityAdManager>();

        GameObject canvas = NewCanvas();
        // The reference resolution matches the 1080 by 1920 size NewCanvas gives the canvas.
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
            text.AddComponent<Scaler>();
        }
        Label("TopScores", score, string.Empty);
        Component scorePanel = score.AddComponent<ScorePanel>();
        NewButton("Retry", score, "Retry", scorePanel, "OnRetryClick");
        NewButton("Exit", score, "Exit", scorePanel, "OnExitClick");

        // play panel: the board
        GameObject play = Node("PlayPanel", frame);
        Size(play, 1080, 1080);
        play.AddComponent<Image>();
        Component playPanel = play.AddComponent<PlayPanel>();
        // The card prefab comes from the path Register used, so Register must run before MainScene
        // is built; Program calls it before loading any scene.
        SetField(playPanel, "CellPrefab", Resources.Load<GameObject>(CardPrefabPath));

        // skill panel
        GameObject skills = Node("SkillPanel", frame);
        // The slots are named Skill1 and Skill2, each a button with no listener and a Text label
        // that carries its own Scaler.
        for (int i = 1; i <= 2; ++i)
        {
            GameObject slot = NewButton("Skill" + i, skills, null, null, null).gameObject;
            Label("Text", slot, string.Empty).AddComponent<Scaler>();
            slot.AddComponent<SkillSlotPanel>();
        }
        skills.AddComponent<SkillPanel>();
        frame.AddComponent<Frame>();

        // inventory
        GameObject inventory = Node("InventoryPanel", canvas);
        Sprite locked = NewSprite("Locked");
        // Slot names count from 1 while Index counts from 0, so the first slot is Slot1 with Index
        // 0.
        for (int i = 0; i < GameInstance.InventorySlotCount; ++i)
        {
            GameObject slot = Node("Slot" + (i + 1), inventory);
            // An empty string, unlike null, still gives the button a Text child.
            NewButton("Button", slot, string.Empty, null, null);
            slot.AddComponent<Scaler>();
            Component slotPanel = slot.AddComponent<InventorySlotPanel>();
            SetField(slotPanel, "Index", i);
            SetField(slotPanel, "UnlockByGold", true);
            SetField(slotPanel, "LockedImage", locked);
        }
        inventory.AddComponent<InventoryPanel>();

        NewSystemMessage(canvas);
        NewMainDialog(canvas);
        NewCardInfoDialog(canvas);
        NewSkillTooltip(canvas);

        // Stage, SelectMode and MainScene are created last, as roots, after all the panels;
        // Commands finds the Stage by its type.
        Node("Stage", null).AddComponent<Stage>();
        Node("SelectMode", null).AddComponent<SelectMode>();
        Node("MainScene", null).AddComponent<MainScene>();
    }

    static void BuildShop()
    {
        Node("KeyEventDispatcher", null).AddComponent<KeyEventDispatcher>();

        GameObject canvas = NewCanvas();
        GameObject root = Node("ShopScene", canvas);
        Component shop = root.AddComponent<ShopScene>();
        NewButton("RemoveAllAds", root, "Remove all ads", shop, "OnBuyRemoveAd");
        NewButton("Back", root, "Back", shop, "OnBack");
    }

    /// <summary>
    /// The card prefab with the children the card scripts look up by name; CardFactory adds the card
    /// and view classes to copies.
    /// </summary>
    static GameObject BuildCardPrefab()
    {
        GameObject card = Host.NewPrefab("CardPrefab");
        RectTransform rect = (RectTransform)card.transform;
        // The card is 200 by 280 with a centered pivot, so a card's position is its middle.
        rect.sizeDelta = new Vector2(200, 280);
        rect.pivot = new Vector2(0.5f, 0.5f);
        Component setting = card.AddComponent<CardMonsterSetting>();
        SetField(setting, "BossBackgroundImage", NewSprite("BossBackground"));

        Node("Background", card).AddComponent<Image>();
        Node("Image", card).AddComponent<Image>();
        // Commands looks up this child by the name "Button" to click cards and to read whether
        // they are enabled.
        NewButton("Button", card, null, null, null);

        GameObject props = Node("Props", card);
        // Each prop gets one Text child under Props, and every one carries a CardProperty.
        foreach (string name in new string[] { "HP", "Damage", "Armor", "Gold", "Turn", "Poison" })
        {
            GameObject prop = Label(name, props, string.Empty);
            prop.AddComponent<CardProperty>();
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
        dialog.AddComponent<MainDialog>();
        // The dialog is hidden after its script is added, so it starts closed, and while hidden
        // Find and Show skip it.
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
        Component info = dialog.AddComponent<CardInfoDialog>();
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
        tooltip.AddComponent<SkillTooltip>();
        tooltip.SetActive(false);
    }

    static void NewSystemMessage(GameObject canvas)
    {
        GameObject message = Node("SystemMessage", canvas);
        Label("Text", message, string.Empty);
        message.AddComponent<SystemMessage>();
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
            // Passing false keeps the local position, rotation and scale instead of the world
            // ones; with no parent, the object stays at the scene root.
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
        // The Image also serves as the button's target graphic.
        button.image = image;
        if (label != null)
        {
            Label("Text", obj, label);
        }
        if (target != null)
        {
            // CreateDelegate binds target's named instance method and throws if it is missing or
            // is not a void method without arguments, so a renamed handler fails when the scene is
            // built.
            button.onClick.AddListener((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), target, method));
        }
        return button;
    }

    static Sprite NewSprite(string name)
    {
        // A 1 by 1 sprite on the black texture where only the name matters, since Show prints it
        // in brackets.
        Sprite sprite = Sprite.Create(Texture2D.blackTexture, new Rect(0f, 0f, 1f, 1f), Vector2.zero);
        sprite.name = name;
        return sprite;
    }

    /// <summary>
    /// Sets an inspector field (public or private) as a scene file would.
    /// </summary>
    static void SetField(object target, string name, object value)
    {
        // GetField with NonPublic finds private fields only on the type itself, so the loop climbs
        // through base types; if no type has the field, MissingFieldException names it.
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
