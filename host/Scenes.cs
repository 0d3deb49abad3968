using System.Collections.Generic;
using GalvaNix.EnchantedForest;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// The game's scenes, built in code as the editor would have saved them. Build indices as
/// GameModeManager loads them: 0 boot, 1 menu, 2 timed run, 3 endless (Zen) run, 4 tutorial.
/// </summary>
public static class Scenes
{
    public static readonly string[] Names = { "Boot", "Menu", "TimedRun", "ZenRun", "Tutorial" };

    private static int s_Current = -1;

    /// <summary>
    /// Build index of the scene built last.
    /// </summary>
    public static int Current
    {
        get { return s_Current; }
    }

    public static void Install()
    {
        s_Current = -1;
        SceneManager.SetBuilders(BuildBoot, BuildMenu, BuildTimeRun, BuildZenRun, BuildTuto);
    }

    // ---------------------------------------------------------------- 0: boot

    /// <summary>
    /// The camera root, kept through every scene (GameCamera), with the services under it.
    /// </summary>
    static void BuildBoot()
    {
        s_Current = 0;
        BeginScene();
        GameObject root = Root("GameCamera");
        root.tag = "MainCamera";
        root.AddComponent<Camera>();
        root.AddComponent<GameCamera>();
        root.AddComponent<CameraShake>();
        root.AddComponent<BlurBehind>();
        root.AddComponent<BlurBehindViewport>();
        root.AddComponent<GUILayer>();
        root.AddComponent<InputManager>();
        KeepPrefabsUnder(root);

        // Awake order matters: the goals read the save (App) and the sprites (GameUtils).
        Child(root, "App").AddComponent<App>();
        GameUtils utils = Child(root, "GameUtils").AddComponent<GameUtils>();
        utils.SpriteBoost = Blank("UI_Boost");
        utils.SpriteUp = Blank("UI_Up");
        utils.SpriteCloud = Blank("UI_Cloud");
        utils.SpriteSpace = Blank("UI_Space");
        utils.SpriteFever = Blank("UI_Fever");
        Child(root, "ScoreManager").AddComponent<ScoreManager>();
        Child(root, "GameAchievementManager").AddComponent<GameAchievementManager>();
        Child(root, "CameraFade").AddComponent<CameraFade>();
        Child(root, "GameModeManager").AddComponent<GameModeManager>();
        BuildMusic(Child(root, "GameMusic"));
        BuildSoundFx(Child(root, "SoundFxManager"));
        Child(root, "AdManager").AddComponent<AdManager>();
        Child(root, "SocialSignIn").AddComponent<SocialSignIn>();
        Child(root, "MasterGame").AddComponent<MasterGame>();
        Wake();
    }

    static void BuildMusic(GameObject go)
    {
        GameMusic music = go.AddComponent<GameMusic>();
        music.m_Musics = new[] { Sound("Music1", 120f), Sound("Music2", 120f), Sound("Music3", 120f) };
        music.m_AudioOnUpAsButton = new[] { Sound("ButtonUp1", 1f), Sound("ButtonUp2", 1f) };
        music.m_Source1 = AddAudio(Child(go, "Source1"), null, 0.8f);
        music.m_Source2 = AddAudio(Child(go, "Source2"), null, 0.8f);

        GameObject effect = Prefab("AudioEffect");
        effect.AddComponent<AudioEffect>().m_AudioSource = AddAudio(effect, null);
        music.m_AudioEffectPrefab = effect;

        // The forest ambience: a volume device drives a sampler that plays the ambience on its voices.
        GameObject forest = Child(go, "Forest");
        Sampler sampler = Child(forest, "Sampler").AddComponent<Sampler>();
        sampler.patch = new SamplerPatch { Clips = new List<Clip> { new Clip { clip = Sound("Forest", 30f), loop = true } } };
        VolumeDevice volume = forest.AddComponent<VolumeDevice>();
        volume.deviceType = VolumeDevice.DeviceType.MasterVolume;
        volume.connectedDevices.Add(sampler);
        // Its note source sits beside the sampler, so the sampler is awake before the first note.
        NoteDevice notes = sampler.gameObject.AddComponent<NoteDevice>();
        notes.volumeDevice = volume;
        notes.connectedDevices.Add(sampler);
        music.m_ForestGameObject = forest;
    }

    static void BuildSoundFx(GameObject go)
    {
        GameObject prefab = Prefab("SoundFx");
        AddAudio(prefab, null);
        prefab.AddComponent<SoundFx>();
        AddPool(go, prefab, 4);
        SoundFxManager manager = go.AddComponent<SoundFxManager>();
        Set(manager, "m_PurchaseClip", Sound("Purchase", 1f));
        Set(manager, "m_LevelUpClip", Sound("LevelUp", 1f));
        Set(manager, "m_ButtonClips", new List<AudioClip> { Sound("Click1", 1f), Sound("Click2", 1f) });
    }

    // ---------------------------------------------------------------- 1: menu

    static void BuildMenu()
    {
        s_Current = 1;
        BeginScene();
        GMMenuRun mode = BuildWorld<GMMenuRun, KG_Menu>(false);
        GameObject ui = UIRoot();
        UIMenu menu = ui.AddComponent<UIMenu>();
        Set(mode, "m_UIMenu", menu);

        GameObject main = Panel(ui, "MenuMain", false, true, "Main");
        Set(menu, "m_TextScore", Label(main, "BestScore"));
        Localized(main, "Goals", "Misc/Level", menu, "OnLocalizationChangedForGoals");
        AddButton(main, "PlayBtn", mode.PlayTimeRun);
        AddHandler<UI_StartTuto>(AddButton(main, "TutorialBtn"), tuto => tuto.StartTuto);
        BuildZenUnlock(main);
        GameObject rank = Child(main, "RankText");
        rank.AddComponent<Text>();
        rank.AddComponent<RankFinder>();
        AddButton(main, "SignInBtn").gameObject.AddComponent<SocialSignInBtn>();
        AddHandler<OnlineLeaderboardBtn>(AddButton(main, "LeaderboardBtn"), leaderboard => leaderboard.OnPress);

        GameObject settings = Panel<UISliderHorizontal>(ui, "MenuSettings", true, "Setting");
        BuildAudioButtons(settings);
        Button reset = AddButton(settings, "ResetBtn");
        reset.gameObject.AddComponent<TextMeshProUGUI>();
        AddHandler<GUIResetBtn>(reset, resetBtn => resetBtn.OnPress);

        GameObject settingsBtn = Panel<UIHorizontalSlide>(ui, "SettingsBtnPanel", true, "Main", "Setting");
        settingsBtn.SetActive(false);
        Set(menu, "m_BtnSetting", AddButton(settingsBtn, "SettingsBtn"));
        BuildLegacyMenu();
        Wake();
    }

    /// <summary>
    /// The legacy GUI overlay, sized for the screen's dpi when it wakes: a major menu with two
    /// submenus swapped by their buttons (the main one shown at start), a title that grows while
    /// touched and a button firing the title's animation.
    /// </summary>
    static void BuildLegacyMenu()
    {
        GameObject go = Root("LegacyMenu");
        go.AddComponent<GUITextDpiAdjust>();
        GUIMajorMenu major = go.AddComponent<GUIMajorMenu>();
        major.m_GuiAnimator = go.AddComponent<Animator>();
        GUIMenu main = LegacySubmenu(major, "LegacyMainMenu");
        GUIMenu more = LegacySubmenu(major, "LegacyMoreMenu");
        GUISwapMenu next = LegacyButton(main.gameObject, "LegacyNextBtn", 0.92f, 0.12f).AddComponent<GUISwapMenu>();
        next.m_ShowMenus = more;
        next.m_HideMenus = main;
        GUISwapMenu back = LegacyButton(more.gameObject, "LegacyBackBtn", 0.08f, 0.12f).AddComponent<GUISwapMenu>();
        back.m_ShowMenus = main;
        back.m_HideMenus = more;
        back.m_bShowOnStart = true;

        GameObject title = Child(main.gameObject, "LegacyTitle").At(0.05f, 0.95f);
        GUIText text = title.AddComponent<GUIText>();
        text.text = "Menu";
        text.fontSize = 20;
        title.AddComponent<GUIAnimatedText>();
        GUIBtnTriggerAnimator pop = LegacyButton(main.gameObject, "LegacyPopBtn", 0.92f, 0.88f).AddComponent<GUIBtnTriggerAnimator>();
        pop.m_Animator = title.AddComponent<Animator>();
        pop.m_Trigger = "Pop";
        // The submenu not shown at start is out of view until its Show clip brings it in.
        foreach (GUIElement element in more.GetComponentsInChildren<GUIElement>(true))
        {
            element.enabled = false;
        }
    }

    /// <summary>
    /// A submenu whose Show and Hide clips move its legacy GUI elements into and out of view and end in OnShown and OnHidden.
    /// </summary>
    static GUIMenu LegacySubmenu(GUIMajorMenu major, string name)
    {
        GameObject go = Child(major.gameObject, name);
        Animator animator = go.AddComponent<Animator>();
        animator.AddTriggerEvent("Show", 0.5f, "OnShown", true);
        animator.AddTriggerEvent("Hide", 0.5f, "OnHidden", false);
        GUIMenu menu = go.AddComponent<GUIMenu>();
        menu.m_MajorMenu = major;
        return menu;
    }

    /// <summary>
    /// The Classic/Zen choice: the toggle once Zen is bought, else the purchase.
    /// </summary>
    static void BuildZenUnlock(GameObject parent)
    {
        GameObject go = Child(parent, "ZenMode");
        GUIInfiniteRunUnlock unlock = go.AddComponent<GUIInfiniteRunUnlock>();
        GameObject unlocked = Child(go, "ZenUnlocked");
        GameObject toggle = Child(unlocked, "ZenToggle");
        AddImage(toggle);
        toggle.AddComponent<Toggle>();
        toggle.AddComponent<UIToggleInfiniteMode>();
        unlocked.SetActive(false);
        unlock.m_UIInifiteRunUnlocked = unlocked;
        unlock.m_UIInifiteRunLocked = BuildZenPurchase(go, "ZenLocked");
    }

    static GameObject BuildZenPurchase(GameObject parent, string name)
    {
        GameObject go = Child(parent, name);
        IAPPurchaser purchaser = go.AddComponent<IAPPurchaser>();
        AddButton(go, "BuyZenBtn", purchaser.Purchase);
        return go;
    }

    static void BuildAudioButtons(GameObject parent)
    {
        GUIMusic music = AddHandler<GUIMusic>(AddButton(parent, "MusicBtn"), toggle => toggle.OnPress);
        music.m_SpriteAudioOn = Blank("Music_On");
        music.m_SpriteAudioOff = Blank("Music_Off");
        GUIAmbientSound ambient = AddHandler<GUIAmbientSound>(AddButton(parent, "AmbienceBtn"), toggle => toggle.OnPress);
        ambient.m_SpriteAudioOn = Blank("Ambience_On");
        ambient.m_SpriteAudioOff = Blank("Ambience_Off");
        GUIAudioEffect effect = AddHandler<GUIAudioEffect>(AddButton(parent, "EffectsBtn"), toggle => toggle.OnPress);
        effect.m_SpriteAudioOn = Blank("Effects_On");
        effect.m_SpriteAudioOff = Blank("Effects_Off");
    }

    // ---------------------------------------------------------------- 2: timed run

    static void BuildTimeRun()
    {
        s_Current = 2;
        BeginScene();
        GMTimeRun mode = BuildWorld<GMTimeRun, KG_Run>(true);
        GameObject ui = UIRoot();
        UIGame game = ui.AddComponent<UIGame>();
        Set(mode, "m_GameUI", game);

        GameObject goals = Panel(ui, "GoalsPanel", true, false);
        Set(game, "m_PanelGoals", goals.GetComponent<UITransition>());
        Set(game, "m_TextGoals", Label(goals, "Goals"));
        BuildRunUI(ui, game, "OnModifyLocalizationLabelTerritory");

        GameObject levelUp1 = Panel(ui, "LevelUpStage1", false, true, "LevelUpStage1");
        Set(game, "m_TextGameOverLevelUp", Label(levelUp1, "Goals"));
        Set(game, "m_TextLevelUpStage1NewLevel", Localized(levelUp1, "NewLevel", "Achievement/LevelUp"));
        GameObject levelUp2 = Panel(ui, "LevelUpStage2", false, true, "LevelUpStage2");
        Set(game, "m_TextGameOverLevelUpStage2", Label(levelUp2, "Goals"));
        Set(game, "m_BtnLevelUpNext", AddButton(levelUp2, "NextBtn"));

        GameObject score = Panel(ui, "ScorePanel", false, true, "Score");
        Set(score.AddComponent<SetColorFromGameplay>(), "m_Image", score.GetComponent<Image>());
        GameObject scoreText = Child(score, "Score");
        Set(game, "m_ScorePanel", RectOf(scoreText));
        Set(game, "m_TextGameOverScore", Label(scoreText, "ScoreText"));
        AddImage(Child(score, "Screenshot")).gameObject.AddComponent<UIScreenshot>();
        BuildEndButtons(score);
        AddButton(score, "TwitterBtn").gameObject.AddComponent<Twitter>();
        AddButton(score, "RateBtn").gameObject.AddComponent<UIRate>();

        // The Zen offer beside the score, shown only while Zen can be bought.
        GameObject message = Panel(ui, "ScoreMessage", false, true, "Score");
        GameObject purchase = BuildZenPurchase(message, "ZenPurchase");
        Set(message.GetComponent<UITransition>(), "m_GOToConsidereForConditional", new List<GameObject> { purchase });
        Set(game, "m_ScoreMessagePanel", RectOf(message));
        Set(game, "m_PanelZenModeUnlock", message);

        // The offer of more time for an ad (WatchAd turns its first child off when it wakes).
        WatchAd watchAd = Child(ui, "WatchAd").AddComponent<WatchAd>();
        GameObject offer = Child(watchAd.gameObject, "AdOffer");
        AddButton(offer, "WatchAdBtn", watchAd.RequestWatchAd);
        AddButton(offer, "NoThanksBtn", watchAd.GameOver);

        BuildPrompts(ui);
        Wake();
    }

    // ---------------------------------------------------------------- 3: endless run

    static void BuildZenRun()
    {
        s_Current = 3;
        BeginScene();
        BuildWorld<GMInfiniteRun, KG_InfiniteRun>(true);
        GameObject ui = UIRoot();
        BuildRunUI(ui, ui.AddComponent<UIInfiniteRun>(), "OnModifyLocalizationLabelTerritory");
        BuildPrompts(ui);
        Wake();
    }

    // ---------------------------------------------------------------- 4: tutorial

    static void BuildTuto()
    {
        s_Current = 4;
        BeginScene();
        GMTuto mode = BuildWorld<GMTuto, KG_Tuto>(true);
        GameObject ui = UIRoot();
        UITuto tuto = ui.AddComponent<UITuto>();
        Set(mode, "m_GameUI", tuto);
        BuildRunUI(ui, tuto, null);

        // The hints next to the wolf, on their own canvas.
        GameObject world = Child(ui, "WorldTuto");
        RectOf(world);
        UIWorldTuto worldTuto = world.AddComponent<UIWorldTuto>();
        GameObject hint = Child(world, "NextToTarget");
        RectOf(hint);
        Set(worldTuto, "m_NextToTargetCanvas", hint.AddComponent<Canvas>());
        Set(worldTuto, "m_NextToTargetText", Label(hint, "Hint"));

        BuildPrompts(ui);
        Wake();
    }

    // ---------------------------------------------------------------- the run screens

    static GameObject UIRoot()
    {
        GameObject ui = Root("UI");
        RectOf(ui);
        ui.AddComponent<Canvas>();
        ui.AddComponent<UIManager>();
        return ui;
    }

    /// <summary>
    /// What UIGame, UIInfiniteRun and UITuto share: pause and help while playing, and the pause
    /// screen with its tabs (goals, help, settings), resume, restart and back to the menu.
    /// </summary>
    static void BuildRunUI(GameObject ui, UITransitionManager manager, string territoryCallback)
    {
        GameObject hud = Panel(ui, "HUD", false, true, "Playing");
        Set(manager, "m_BtnPause", AddButton(hud, "PauseBtn"));
        Set(manager, "m_BtnHelp", AddButton(hud, "HelpBtn"));
        LegacyButton(hud, "LegacyHelpBtn", 0.06f, 0.88f).AddComponent<TutoHelpBtn>().m_TutoPrefab = BuildTutoOverlay();

        GameObject pause = Panel(ui, "PausePanel", false, true, "Paused");
        pause.AddComponent<UIBlur>();
        GameObject tabs = Child(pause, "PauseTab");
        Set(manager, "m_PauseTab", tabs.AddComponent<UITab>());
        AddButton(tabs, "TabButton_Score").gameObject.AddComponent<GUIDeactivateOnFreeRun>();
        AddButton(tabs, "TabButton_Help");
        AddButton(tabs, "TabButton_Settings");

        GameObject goals = Child(tabs, "TabPanel_Score");
        AddImage(goals);
        if (manager is UIGame)
        {
            Set(manager, "m_TextScore", Label(goals, "Goals"));
        }
        if (territoryCallback != null)
        {
            Localized(goals, "Territory", "Run/Territory", manager, territoryCallback);
        }

        GameObject helpPanel = Child(tabs, "TabPanel_Help");
        AddImage(helpPanel);
        Localized(helpPanel, "Help1", "Tutorial/TouchGroundAccelerate2");
        Localized(helpPanel, "Help2", "Tutorial/ReleaseUp");
        Localized(helpPanel, "Help3", "Tutorial/GoodLanding");
        Localized(helpPanel, "Help4", "Tutorial/Fever");

        GameObject settings = Child(tabs, "TabPanel_Settings");
        AddImage(settings);
        BuildAudioButtons(settings);

        Set(manager, "m_BtnResume", AddButton(pause, "ResumeBtn"));
        BuildEndButtons(pause);
    }

    /// <summary>
    /// The help shown while the legacy help button is held: a backdrop and a page fading in over the screen.
    /// </summary>
    static GameObject BuildTutoOverlay()
    {
        GameObject go = Prefab("Tuto");
        Tuto tuto = go.AddComponent<Tuto>();
        tuto.m_TuToPageBack = TutoPageOf(go, "HelpPageBack");
        tuto.m_TuToPage = TutoPageOf(go, "HelpPage");
        tuto.m_TexturePagesBack = new Texture2D(4, 4) { name = "HelpBack" };
        tuto.m_TexturePages = new Texture[] { new Texture2D(4, 4) { name = "HelpPage1" } };
        return go;
    }

    static TutoPage TutoPageOf(GameObject parent, string name)
    {
        GameObject go = Child(parent, name).At(0.5f, 0.5f);
        GUITexture texture = go.AddComponent<GUITexture>();
        TutoPage page = go.AddComponent<TutoPage>();
        page.m_GUITutoTexture = texture;
        return page;
    }

    static void BuildEndButtons(GameObject parent)
    {
        AddHandler<GUIPauseRestartBtn>(AddButton(parent, "RestartBtn"), restart => restart.OnPress);
        AddHandler<GUIPauseMenuBtn>(AddButton(parent, "MenuBtn"), menu => menu.OnPress);
    }

    /// <summary>
    /// GUIPrompt and its three banks of prompts (simple, centre screen, top right).
    /// </summary>
    static void BuildPrompts(GameObject ui)
    {
        GameObject go = Child(ui, "Prompts");
        GUIPrompt prompt = go.AddComponent<GUIPrompt>();
        prompt.m_PromptSimpleBank = PromptBank(go, "PromptSimple", 1f);
        prompt.m_PromptCenterScreenBank = PromptBank(go, "PromptCenter", 2f);
        prompt.m_PromptTopRightBank = PromptBank(go, "PromptTopRight", 3f);
    }

    static PoolObjectBank PromptBank(GameObject parent, string name, float duration)
    {
        GameObject prefab = Prefab(name);
        RectOf(prefab);
        prefab.AddComponent<TextMeshProUGUI>();
        Set(prefab.AddComponent<PromptShow>(), "m_ShowDuration", duration);
        return AddPool(Child(parent, name + "Bank"), prefab, 2);
    }

    // ---------------------------------------------------------------- the world

    /// <summary>
    /// What every play scene holds: Game, the mode, the main slope with its generator, physics and
    /// spawners, the background, the wolves and the dead zone. Made in the order they must start:
    /// the mode spawns the player, which the main slope needs, which the background needs.
    /// </summary>
    static TMode BuildWorld<TMode, TGenerator>(bool bSpawners) where TMode : GMRun where TGenerator : KeypointGenerator
    {
        Game game = Root("Game").AddComponent<Game>();
        TMode mode = Root("GameMode").AddComponent<TMode>();
        GameObject hillChunk = BuildHillChunk();
        if (bSpawners)
        {
            GameObject bird = Prefab("Bird");
            Bird birdComponent = bird.AddComponent<Bird>();
            birdComponent.m_Transform = bird.transform;
            GameObject birdRenderer = Child(bird, "Renderer");
            birdComponent.m_BirdRendererTrans = birdRenderer.transform;
            birdComponent.m_SpriteRenderer = AddSprite(birdRenderer, Blank("Bird", 0.5f));
            birdComponent.m_Animator = birdRenderer.AddComponent<Animator>();
            AddPool(Root("PoolBird"), bird, 0);
        }

        Slope main = BuildSlope<TGenerator>(Root("Slope"), hillChunk, "Main", new Color(0.2f, 0.2f, 0.3f), false);
        main.m_ChangeLevelTriggerPrefab = Prefab("ChangeLevelTrigger");
        main.m_ChangeLevelTriggerPrefab.AddComponent<TriggerChangeBackground>();
        AddTrigger(main.m_ChangeLevelTriggerPrefab, 2f, 2000f);
        main.m_ChangeBoundsTriggerPrefab = Prefab("ChangeBoundsTrigger");
        // A border marker: the wolf passing it plays its effect, then it goes (SpawnerPicked).
        SpawnerPicked border = main.m_ChangeBoundsTriggerPrefab.AddComponent<SpawnerPicked>();
        border.m_ParticleSystem = AddParticles(border.gameObject, 1f);
        border.m_AudioSource = AddAudio(border.gameObject, Sound("Border", 1f));
        AddTrigger(border.gameObject, 2f, 2000f);
        GameObject physics = Child(main.gameObject, "Physics");
        SlopePhysics slopePhysics = physics.AddComponent<SlopePhysics>();
        slopePhysics.m_SlopeOwner = main;
        slopePhysics.m_PolygonColliders = new[] { physics.AddComponent<PolygonCollider2D>(), physics.AddComponent<PolygonCollider2D>() };
        if (bSpawners)
        {
            AddRunSpawners(main);
        }

        Slope near = BuildBackground(hillChunk, main);
        game.m_aAIPrefab = new List<GameObject> { BuildAIWolf() };
        game.m_BackgroundSlope = near;
        Set(mode, "m_MainSlope", main);
        Set(mode, "m_PlayerPrefab", BuildPlayer());

        GameObject deadZone = Root("DeadZone").At(0f, -200f);
        deadZone.AddComponent<DeadZone>();
        AddTrigger(deadZone, 1e7f, 20f);
        return mode;
    }

    static GameObject BuildHillChunk()
    {
        GameObject go = Prefab("HillChunk");
        go.AddComponent<MeshFilter>();
        go.AddComponent<MeshRenderer>();
        HillChunk chunk = go.AddComponent<HillChunk>();
        GameObject top = Child(go, "TopLayer");
        chunk.m_MeshFilterTopLayer = top.AddComponent<MeshFilter>();
        chunk.m_RendererTopLayer = top.AddComponent<MeshRenderer>();
        GameObject shade = Child(go, "ShadeAbove");
        chunk.m_MeshFilterShadeAbove = shade.AddComponent<MeshFilter>();
        chunk.m_RendererShadeAbove = shade.AddComponent<MeshRenderer>();
        return go;
    }

    static Slope BuildSlope<TGenerator>(GameObject go, GameObject hillChunk, string name, Color color, bool bBackground) where TGenerator : KeypointGenerator
    {
        go.AddComponent<TGenerator>();
        Slope slope = go.AddComponent<Slope>();
        slope.m_bBackground = bBackground;
        slope.m_HillChunkPrefab = hillChunk;
        Set(slope, "m_RenderSortingLayerName", name);
        Set(slope, "m_SlopeParams", new SlopeParams
        {
            m_SharedMaterial = Mat(name, color),
            m_SharedMaterialTopLayer = Mat(name + "Top", color),
            m_SharedMaterialShadeAbove = Mat(name + "ShadeAbove", Color.white),
            m_SpriteTopLayer = Blank(name + "TopLayer"),
            m_TopLayer = 1f,
        });
        return slope;
    }

    /// <summary>
    /// Stars and boosts, clouds, trees and bird flocks along the main slope.
    /// </summary>
    static void AddRunSpawners(Slope slope)
    {
        GameObject stars = SpawnManagerOf(slope, "Spawn_Stars");
        SpawnerFactory_Coin coin = stars.AddComponent<SpawnerFactory_Coin>();
        coin.m_PoolObjectBank = AddPool(Child(stars, "PoolStars"), BuildStar(), 20);
        coin.m_NbChancesToBeSelected = 4;
        coin.m_DistanceAfterSpawnMin = 20f;
        coin.m_DistanceAfterSpawnMax = 80f;
        SpawnerFactory_Accelerator boost = stars.AddComponent<SpawnerFactory_Accelerator>();
        boost.m_PoolObjectBank = AddPool(Child(stars, "PoolBoosts"), BuildBoost(), 2);

        GameObject clouds = SpawnManagerOf(slope, "Spawn_Clouds");
        SpawnerFactory_Cloud cloud = clouds.AddComponent<SpawnerFactory_Cloud>();
        GameObject cloudPrefab = Prefab("Cloud");
        Spawner_Cloud cloudSpawner = cloudPrefab.AddComponent<Spawner_Cloud>();
        cloudSpawner.m_SpriteRenderer = AddSprite(cloudPrefab, null);
        cloud.m_PoolObjectBank = AddPool(clouds, cloudPrefab, 2);
        cloud.m_SpawnerSprites = Blanks("Cloud", 2, 6f);

        AddTrees(slope, true);

        GameObject birds = SpawnManagerOf(slope, "Spawn_Birds");
        SpawnerFactory_SimpleDecor flock = birds.AddComponent<SpawnerFactory_SimpleDecor>();
        GameObject flockPrefab = Prefab("BirdFlock");
        flockPrefab.AddComponent<Spawner_BirdFlock>();
        flock.m_PoolObjectBank = AddPool(birds, flockPrefab, 0);
        flock.m_DistanceAfterSpawnMin = 200f;
        flock.m_DistanceAfterSpawnMax = 500f;
    }

    static GameObject SpawnManagerOf(Slope slope, string name)
    {
        GameObject go = Child(slope.gameObject, name);
        go.AddComponent<SpawnManager>().m_Slope = slope;
        return go;
    }

    static GameObject BuildStar()
    {
        GameObject go = Prefab("Star");
        Spawner_Coin coin = go.AddComponent<Spawner_Coin>();
        coin.m_Renderer = AddSprite(go, Blank("Star"));
        coin.m_Collider = AddTrigger(go, 1f, 1f);
        coin.m_AudioSourceOnPickedUp = AddAudio(go, Sound("Star", 0.5f));
        coin.m_ParticleSystemOnPickedUp = AddParticles(Child(go, "PickedUp"), 0.5f);
        return go;
    }

    static GameObject BuildBoost()
    {
        GameObject go = Prefab("Boost");
        Spawner_Accelerator boost = go.AddComponent<Spawner_Accelerator>();
        boost.m_SpriteRenderer = AddSprite(go, Blank("Boost", 1.5f));
        boost.m_Collider = AddTrigger(go, 1.5f, 1.5f);
        boost.m_AudioSourceOnPickedUp = AddAudio(go, Sound("Boost", 1f));
        boost.m_ParticleSystemOnPickedUp = AddParticles(Child(go, "PickedUp"), 1f);
        return go;
    }

    /// <summary>
    /// Trees with their two leaf emitters, on gentle slopes.
    /// </summary>
    static void AddTrees(Slope slope, bool bMain)
    {
        GameObject trees = SpawnManagerOf(slope, "Spawn_Trees");
        SpawnerFactory_UnicolorTree factory = trees.AddComponent<SpawnerFactory_UnicolorTree>();
        GameObject prefab = Prefab("Tree");
        Spawner_Tree tree = prefab.AddComponent<Spawner_Tree>();
        tree.m_SpriteRenderer = AddSprite(prefab, null);
        AddParticles(Child(prefab, "Leaves1"), 2f, true);
        AddParticles(Child(prefab, "Leaves2"), 2f, true);
        factory.m_PoolObjectBank = AddPool(trees, prefab, 0);
        factory.m_SpawnerSprites = Blanks("Tree", 3, 3f);
        factory.m_AngleMax = 30f;
        factory.m_DistanceAfterSpawnMin = bMain ? 30f : 10f;
        factory.m_DistanceAfterSpawnMax = bMain ? 120f : 40f;
    }

    /// <summary>
    /// The sky, two background slopes with their trees, dust and the colour changes; the layers flip
    /// away and back when the territory changes. Returns the near slope, where the AI wolves run.
    /// </summary>
    static Slope BuildBackground(GameObject hillChunk, Slope main)
    {
        GameObject go = Root("Background");
        Material sky = Mat("Sky", Color.white);
        GameObject skyChunk = Prefab("SkyChunk");
        skyChunk.AddComponent<MeshFilter>();
        skyChunk.AddComponent<MeshRenderer>();
        skyChunk.AddComponent<BackgroundChunk_Texture>();
        BackgrounLayer_Texture skyTop = Child(go, "BackgroundLayer_SkyTop").AddComponent<BackgrounLayer_Texture>();
        skyTop.m_BackgroundChunkPrefab = skyChunk;
        Set(skyTop, "m_SharedMaterial", sky);
        Set(skyTop, "m_Size", new Vector2(20f, 40f));
        Set(skyTop, "m_TranslateType", eTranslateType.RelToCameraXY);

        GameObject mountainChunk = Prefab("MountainChunk");
        AddSprite(mountainChunk, null);
        mountainChunk.AddComponent<BackgroundChunk_Sprite>();
        BackgroundLayer_Sprites mountains = Child(go, "BackgroundLayer_Mountains").At(0f, 8f).AddComponent<BackgroundLayer_Sprites>();
        mountains.m_BackgroundChunkPrefab = mountainChunk;
        Set(mountains, "m_Sprites", new List<Sprite> { Blank("Mountain1", 30f, 0f), Blank("Mountain2", 40f, 0f) });
        Set(mountains, "m_TranslateType", eTranslateType.RelToCameraX);
        Set(mountains, "m_TranslateCoef", new Vector2(0.9f, 1f));
        mountains.gameObject.AddComponent<RotatingElement>();

        Slope dark = BackgroundSlope(go, hillChunk, "SlopeDark", 6f, 0.7f);
        Slope light = BackgroundSlope(go, hillChunk, "SlopeLight", 3f, 0.4f);

        GameObject skyColor = Child(go, "SkyColor");
        ChangeMaterialColor skyChange = skyColor.AddComponent<ChangeMaterialColor>();
        skyChange.m_Material = sky;
        skyChange.m_bCamera = true;
        ChangeMaterialColor shadeChange = Child(go, "ShadeColor").AddComponent<ChangeMaterialColor>();
        shadeChange.m_Material = main.SlopeParams.m_SharedMaterialShadeAbove;

        Dust[] dust = { Child(go, "Dust1").AddComponent<Dust>(), Child(go, "Dust2").AddComponent<Dust>() };
        foreach (Dust d in dust)
        {
            AddParticles(d.gameObject, 5f, true);
        }

        // Added last, so it starts after the slopes it recolours.
        Background background = go.AddComponent<Background>();
        Set(background, "m_BackgroundParam", new BackgroundParam { m_DustSettings = new DustSettings { m_DustList = dust } });
        background.m_BackgroundParams = new BackgroundParam[0];
        background.m_SlopeDark = dark;
        background.m_SlopeLight = light;
        background.m_SkyTop = skyTop;
        background.m_SkyChangeMaterialColor = skyChange;
        background.m_LightDarkChangeMaterialColor = shadeChange;
        background.m_LevelChangeAudioFx = AddAudio(go, Sound("LevelChange", 2f));
        return light;
    }

    static Slope BackgroundSlope(GameObject parent, GameObject hillChunk, string name, float y, float parallax)
    {
        Slope slope = BuildSlope<KG_Background>(Child(parent, name).At(0f, y, 10f), hillChunk, name, Color.gray, true);
        slope.m_ScaleAIWolf = 0.5f;
        Set(slope, "m_TranslateType", eTranslateType.RelToCameraX);
        Set(slope, "m_TranslateCoef", new Vector2(parallax, 1f));
        slope.gameObject.AddComponent<RotatingElement>();
        AddTrees(slope, false);
        return slope;
    }

    // ---------------------------------------------------------------- wolves

    static GameObject BuildAIWolf()
    {
        GameObject go = Prefab("AIWolf");
        go.AddComponent<ShuttleAIController>();
        GameObject pawn = Child(go, "Pawn");
        AddSprite(pawn, Blank("Wolf", 2f));
        pawn.AddComponent<ShuttlePawn>();
        return go;
    }

    /// <summary>
    /// The player's wolf: the controller on the root (tag Player, trigger collider), the pawn on a
    /// child with its howl (whose clip ends in OnHowlingDone) and its effects.
    /// </summary>
    static GameObject BuildPlayer()
    {
        GameObject go = Prefab("Player");
        go.tag = "Player";
        ShuttlePlayerController controller = go.AddComponent<ShuttlePlayerController>();
        AddTrigger(go, 2f, 1.5f);
        Set(go.AddComponent<SetRenderOrder>(), "m_SortingLayerName", "Ship");

        GameObject pawn = Child(go, "Pawn");
        AddSprite(pawn, Blank("Wolf", 2f));
        pawn.AddComponent<ShuttlePawn>();
        pawn.AddComponent<Animator>().AddTriggerEvent("Howl", 1.5f, "OnHowlingDone");
        pawn.AddComponent<HowlingDone>().m_ShuttleController = controller;

        GameObject fever = Child(pawn, "FeverMode");
        AddParticles(fever, 1f, true);
        fever.AddComponent<FeverMode>();
        GameObject feverEffect = Child(pawn, "FeverEffect");
        FeverEffect feverEffectComponent = feverEffect.AddComponent<FeverEffect>();
        feverEffectComponent.m_ParticleSystem = AddParticles(feverEffect, 1f);
        feverEffectComponent.m_AudioSource = AddAudio(feverEffect, Sound("Fever", 1.5f));
        GameObject crash = Child(pawn, "CrashEffect");
        CrashEffect crashEffect = crash.AddComponent<CrashEffect>();
        crashEffect.m_ParticleSystem = AddParticles(crash, 0.5f);
        crashEffect.m_AudioSource = AddAudio(crash, Sound("Crash", 0.5f));
        GameObject landing = Child(pawn, "SoftLanding");
        landing.AddComponent<SoftLanding>().m_ParticleSystem = AddParticles(landing, 0.5f);
        return go;
    }
}
