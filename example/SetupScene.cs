/*
 * Builds the one scene, Setup, as a tree of objects and registers that builder with Host, so each
 * load of Setup throws the old objects away and builds them anew. Build fills a root that stays
 * inactive while every component is added and every cross-reference set, so no script wakes before
 * its fields are wired; activating the root at the end starts the whole tree. Templates go under
 * an inactive Prefabs object, and the two minigames are built switched off and handed to
 * ScamTriggers. The helpers make plain or RectTransform objects, labels, pictures and buttons, and
 * fields that are not public are set by reflection through Host.Set.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the scene "Setup" in code, as the engine would load it: every object is made under an
/// inactive root, its fields are set, and then the root is activated. Art is blank: each Sprite is
/// an empty sprite named after what it shows.
/// </summary>
public static class SetupScene
{
    /// <summary>
    /// Registers the builder, so that SceneManager.LoadScene("Setup") builds a fresh scene, and
    /// loads it.
    /// </summary>
    public static void Load()
    {
        // Assigning by key rather than with Add lets Load run again without throwing; LoadScene
        // destroys any existing roots before it calls the builder.
        Host.scenes["Setup"] = Build;
        Host.LoadScene("Setup");
    }

    private static void Build()
    {
        GameObject scene = new GameObject("Setup");
        // While the root is inactive, each AddComponent below finds its object inactive in
        // hierarchy and calls no Awake or OnEnable; the SetActive(true) at the end then activates
        // the children in the order they were made.
        scene.SetActive(false);
        Transform root = scene.transform;
        Transform prefabs = Make("Prefabs", root).transform;
        // Prefabs stays off even after the root is activated, so its templates get no lifecycle
        // calls and never show up in ActiveObjects or FindFirstObjectByType.
        prefabs.gameObject.SetActive(false);

        Make("Main Camera", root).AddComponent<Camera>();

        GameObject background = Make("Background", root, true);
        LoopingBg looping = background.AddComponent<LoopingBg>();
        looping.image = background.AddComponent<RawImage>();
        looping.x = 0.05f;
        looping.y = 0.02f;

        GameObject endScreens = Make("UISceneManager", root);
        UISceneManager sceneManager = endScreens.AddComponent<UISceneManager>();
        sceneManager.wonImage = EndImage("Won", endScreens.transform, sceneManager);
        sceneManager.lostImage = EndImage("Lost", endScreens.transform, sceneManager);

        GameObject money = Make("MoneyManager", root);
        MoneyManager moneyManager = money.AddComponent<MoneyManager>();
        moneyManager.money = 20000f;
        moneyManager.moneyText = Label("Balance", money.transform);
        GameObject popup = Make("Popup", prefabs);
        popup.AddComponent<TextMeshPro>();
        popup.AddComponent<FloatingText>();
        moneyManager.popupPrefab = popup;

        GameObject mainTimer = Make("MainCountdown", root, true);
        MainCountdown mainCountdown = mainTimer.AddComponent<MainCountdown>();
        mainCountdown.timerRange = 60f;
        mainCountdown.timerText = Label("Time", mainTimer.transform);
        mainCountdown.timerImage = Picture("Fill", mainTimer.transform);

        GameObject clickAudio = Make("ClickAudio", root);
        clickAudio.AddComponent<AudioSource>().clip = new AudioClip { name = "click" };
        clickAudio.AddComponent<GlobalClickAudio>();

        GameObject adArea = Make("AdArea", root);
        // Centred at (-3, 0) with a size of 8 by 6, the area's bounds run from x -7 to 1 and from
        // y -3 to 3; the cursor below is given this same collider.
        adArea.transform.position = new Vector3(-3f, 0f, 0f);
        BoxCollider2D area = adArea.AddComponent<BoxCollider2D>();
        area.size = new Vector2(8f, 6f);
        AdPopUp adPopUp = adArea.AddComponent<AdPopUp>();
        adPopUp.spawnArea = area;
        adPopUp.adPrefabs.Add(Ad("Ad", true, prefabs));
        adPopUp.badAdPrefabs.Add(Ad("BadAd", false, prefabs));

        GameObject cursor = Make("Cursor", root);
        cursor.AddComponent<SpriteRenderer>();
        cursor.AddComponent<FollowCursor>().area = area;

        GameObject gamble = Make("Gamble", root);
        gamble.transform.position = new Vector3(5f, -2f, 0f);
        // The collider keeps its default size of 1 by 1, centred at (5, -2).
        gamble.AddComponent<BoxCollider2D>();
        Animator gambleAnimator = gamble.AddComponent<Animator>();
        GambleButton gambleButton = gamble.AddComponent<GambleButton>();
        gambleButton.timerRange = 5f;
        gambleButton.adpopUP = adPopUp;
        gambleButton.timerText = Label("Cooldown", gamble.transform);
        gambleButton.animatior = gambleAnimator;

        GameObject scam = Make("ScamTriggers", root);
        Animator scamAnimator = scam.AddComponent<Animator>();
        ScamTriggers scamTriggers = scam.AddComponent<ScamTriggers>();
        scamTriggers.animator = scamAnimator;
        scamTriggers.wordMinigame = WordGame(root);
        scamTriggers.slotsMinigame = SlotsGame(root, prefabs);

        scene.SetActive(true);
    }

    private static GameObject WordGame(Transform root)
    {
        GameObject game = Make("WordGame", root, true);
        // The game is switched off at once, but the root is still inactive, so this only records
        // activeSelf, and the game stays hidden when the root is activated.
        game.SetActive(false);
        WordMinigame words = game.AddComponent<WordMinigame>();
        words.box3 = Picture("Box3", game.transform).gameObject;
        words.box4 = Picture("Box4", game.transform).gameObject;
        words.box5 = Picture("Box5", game.transform).gameObject;
        words.box6 = Picture("Box6", game.transform).gameObject;
        for (int i = 0; i < 4; i++)
        {
            words.buttons.Add(Button("Word" + i, game.transform, ""));
        }
        words.sequenceText = Label("Sequence", game.transform);

        Countdown countdown = game.AddComponent<Countdown>();
        countdown.timerRange = 10f;
        // MainCountdown also has children named Time and Fill, made earlier, so ScenePlayer's Find
        // reaches this game's ones only at index 1, and only while the game is active.
        countdown.timerText = Label("Time", game.transform);
        countdown.timerImage = Picture("Fill", game.transform);

        // Picture gives the object a RectTransform, which the cast below relies on to place the
        // warning 200 units up.
        GameObject warning = Picture("Warning", game.transform).gameObject;
        ((RectTransform)warning.transform).anchoredPosition = new Vector2(0f, 200f);
        warning.AddComponent<ShakeUi>();

        GameObject sound = Make("ScamSound", game.transform);
        sound.AddComponent<AudioSource>().clip = new AudioClip { name = "scam" };
        sound.AddComponent<SpriteAudioPlayer>();
        return game;
    }

    private static GameObject SlotsGame(Transform root, Transform prefabs)
    {
        GameObject game = Make("SlotsGame", root, true);
        game.SetActive(false);
        HackingGame engine = game.AddComponent<HackingGame>();
        HackingGameUI ui = game.AddComponent<HackingGameUI>();
        HexSpriteMap spriteMap = game.AddComponent<HexSpriteMap>();
        AudioSource music = game.AddComponent<AudioSource>();
        music.clip = new AudioClip { name = "slots" };

        List<HexSpriteMap.SpriteMapping> registry = new List<HexSpriteMap.SpriteMapping>();
        // This makes one blank sprite per code in the new HackingGame's hexPool, read before that
        // game has ever been activated, so no lifecycle call of it has run yet.
        foreach (string code in engine.hexPool)
        {
            registry.Add(new HexSpriteMap.SpriteMapping { hexCode = code, visualSprite = new Sprite { name = code } });
        }
        Host.Set(spriteMap, "spriteRegistry", registry);
        spriteMap.transitionSprite = new Sprite { name = "transition" };
        spriteMap.hiddenPlaceholderSprite = new Sprite { name = "hidden" };

        GameObject grid = Make("Grid", game.transform, true);
        GridLayoutGroup layout = grid.AddComponent<GridLayoutGroup>();
        layout.spacing = new Vector2(10f, 10f);
        layout.padding.left = 10;
        layout.padding.top = 10;
        Image highlight = Picture("Highlight", grid.transform);

        // The cell template carries a Button, an Image and a GridCellUI whose cellImageDisplay and
        // backupText point at its own children.
        GameObject cell = Make("Cell", prefabs, true);
        cell.AddComponent<Button>();
        cell.AddComponent<Image>();
        GridCellUI cellUI = cell.AddComponent<GridCellUI>();
        Host.Set(cellUI, "cellImageDisplay", Picture("Code", cell.transform));
        Host.Set(cellUI, "backupText", Label("Text", cell.transform));

        GameObject node = Make("Node", prefabs, true);
        Image nodeImage = node.AddComponent<Image>();
        Host.Set(node.AddComponent<TargetNodeUI>(), "targetImageDisplay", nodeImage);

        // Engine and UI point at each other, and all these links are set while SlotsGame is still
        // off, before any of its scripts can wake.
        Host.Set(engine, "audioSource", music);
        Host.Set(engine, "uiManager", ui);
        Host.Set(ui, "engine", engine);
        Host.Set(ui, "cellPrefab", cell);
        Host.Set(ui, "gridParent", grid.transform);
        ui.AwardsText = Label("Awards", game.transform);
        Host.Set(ui, "spriteMap", spriteMap);
        Host.Set(ui, "queueParent", Make("Targets", game.transform, true).transform);
        Host.Set(ui, "queueTextPrefab", node);
        Host.Set(ui, "highlightBar", highlight.transform);
        Host.Set(ui, "matchTimerDisplay", Label("MatchClock", game.transform));
        Host.Set(ui, "roundTimerSlider", Make("RoundTimer", game.transform, true).AddComponent<Slider>());

        GameObject gibberish = Make("Gibberish", game.transform, true);
        gibberish.AddComponent<GibberishText>().targetText = gibberish.AddComponent<TextMeshProUGUI>();
        return game;
    }

    private static GameObject EndImage(string name, Transform parent, UISceneManager sceneManager)
    {
        GameObject image = Picture(name, parent).gameObject;
        image.SetActive(false);
        // EndImage leaves the image inactive, but its Restart and Quit buttons are already wired
        // to the scene manager's methods.
        Button("Restart", image.transform, "Restart").onClick.AddListener(sceneManager.RestartScene);
        Button("Quit", image.transform, "Quit").onClick.AddListener(sceneManager.QuitGame);
        return image;
    }

    private static GameObject Ad(string name, bool isGood, Transform prefabs)
    {
        GameObject ad = Make(name, prefabs);
        ad.AddComponent<SpriteRenderer>();
        ad.AddComponent<BoxCollider2D>().size = new Vector2(2f, 1.5f);
        ad.AddComponent<AdSetup>().isGood = isGood;
        return ad;
    }

    private static Button Button(string name, Transform parent, string label)
    {
        GameObject button = Make(name, parent, true);
        button.AddComponent<Image>();
        // The text lives on a child object named Label, so show prints the button and its text on
        // separate lines.
        Label("Label", button.transform).text = label;
        return button.AddComponent<Button>();
    }

    private static TMP_Text Label(string name, Transform parent) => Make(name, parent, true).AddComponent<TextMeshProUGUI>();

    private static Image Picture(string name, Transform parent)
    {
        Image image = Make(name, parent, true).AddComponent<Image>();
        // Each picture's sprite is a blank Sprite carrying the object's own name, which is what
        // show prints after the word image.
        image.sprite = new Sprite { name = name };
        return image;
    }

    private static GameObject Make(string name, Transform parent, bool ui = false)
    {
        // The GameObject constructor makes the object a root; SetParent then moves it from Host's
        // root list to the end of parent's children.
        GameObject go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        go.transform.SetParent(parent);
        return go;
    }
}
