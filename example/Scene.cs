/*
 * Builds the single scene by creating objects, adding components and wiring their fields as an
 * inspector would. Build runs as the scene's builder while the engine's building flag is set, so
 * components added here are not awoken on the spot. Awake and OnEnable come after the whole scene
 * exists, when every reference set below is in place. Templates made with Engine.Prefab stay
 * outside the live scene and are handed to the scripts that use them. Host uses the object names
 * as lookup keys for its buttons, panels and character previews, so renaming one breaks the
 * matching command.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Builds the game's one scene from the project's own classes, as the Unity editor's scene file would hold it.
public static class Scene
{
    /// <summary>
    /// The name under which Host registers and loads Build.
    /// </summary>
    public const string Name = "Game";

    /// <summary>
    /// The parent is set with worldPositionStays false, so a new child keeps a zero local position
    /// under it. Of the types, only RectTransform changes anything: it decides which transform is
    /// created.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, params Type[] types)
    {
        var go = new GameObject(name, types);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>
    /// Takes pairs of time and value: Curve(0, 2, 1, 1) adds the keys (0, 2) and (1, 1). An odd
    /// count throws on the last index.
    /// </summary>
    static AnimationCurve Curve(params float[] timeValues)
    {
        var curve = new AnimationCurve();
        for (int i = 0; i < timeValues.Length; i += 2) curve.AddKey(timeValues[i], timeValues[i + 1]);
        return curve;
    }

    /// <summary>
    /// Gives a sound-playing script its AudioSource and SoundFxHandler, added ahead of it on the
    /// same object.
    /// </summary>
    static T Sound<T>(GameObject go) where T : Component, new()
    {
        go.AddComponent<AudioSource>();
        go.AddComponent<SoundFxHandler>();
        return go.AddComponent<T>();
    }

    /// <summary>
    /// A Text on its own RectTransform child of parent, with empty text by default.
    /// </summary>
    static Text Label(string name, GameObject parent, string text = "")
    {
        var t = Make(name, parent, typeof(RectTransform)).AddComponent<Text>();
        t.text = text;
        return t;
    }

    // A character preview: the model with its skin, the outline and the reveal particles.
    static GameObject Preview(string name, GameObject parent, int skin)
    {
        // The skin index goes to CharacterLook, and the Reveal child's particle system is handed
        // to CharacterPreview.
        var go = Make(name, parent);
        go.AddComponent<CharacterLook>().skin = skin;
        Make("char64", go).AddComponent<MeshRenderer>();
        Make("outline", go);
        go.AddComponent<CharacterPreview>().revealParticles = Make("Reveal", go).AddComponent<ParticleSystem>();
        return go;
    }

    public static void Build()
    {
        // Prefabs
        var boxPrefab = Engine.Prefab(new GameObject("Box") { tag = "box", layer = LayerMask.NameToLayer("box") });
        // Host.Screen counts objects tagged "box" as boxes in flight; as a prefab, this template
        // itself is never live.
        var box = boxPrefab.AddComponent<Box>();
        box.movement = Curve(0, 0, 1, 1);
        boxPrefab.AddComponent<BoxCollider>().size = new Vector3(1.3f, 1.3f, 1.3f);
        boxPrefab.AddComponent<MaterialBlink>().state = MaterialBlink.State.Moving;
        boxPrefab.AddComponent<Rigidbody>();
        Make("Model", boxPrefab).AddComponent<MeshRenderer>();
        box.canvas = Make("Canvas", boxPrefab);
        // The stack labels start on an inactive canvas, and clones copy that inactive state.
        box.canvas.SetActive(false);
        box.stackTextLeft = Label("StackLeft", box.canvas);
        box.stackTextRight = Label("StackRight", box.canvas);

        var coinPrefab = Engine.Prefab(new GameObject("Coin"));
        var coin = Sound<CoinCollect>(coinPrefab);
        // Both coin curves share one AnimationCurve object with the keys (0, 0) and (1, 1).
        coin.moveCurve = coin.moveCurve2 = Curve(0, 0, 1, 1);
        coinPrefab.AddComponent<ParticleSystem>();
        coinPrefab.AddComponent<CoinRotate>();
        var coinModel = Make("CoinModel", coinPrefab);
        // The collider and scaler sit on the model child, on the coin layer, not on the coin root.
        coinModel.layer = LayerMask.NameToLayer("coin");
        coinModel.AddComponent<BoxCollider>().size = new Vector3(0.6f, 0.6f, 0.6f);
        // The scale keys are (0, 1) and (0.3, 0).
        coinModel.AddComponent<CoinScaler>().curve = Curve(0, 1, 0.3f, 0);
        coinModel.AddComponent<MeshRenderer>();

        var effectPrefab = Engine.Prefab(new GameObject("ComboEffect"));
        var fx = effectPrefab.AddComponent<ParticleFx>();
        Make("Bounce", effectPrefab).AddComponent<Shaker>();
        // Each particle template is a prefab of its own, referenced from ParticleFx rather than
        // nested inside the effect.
        fx.particlePrefabSmall = Engine.Prefab(new GameObject("ParticleSmall"));
        fx.particlePrefabSmall.AddComponent<ParticleSystem>();
        fx.particlePrefabMedium = Engine.Prefab(new GameObject("ParticleMedium"));
        fx.particlePrefabMedium.AddComponent<ParticleSystem>();
        fx.particleBigSquare = Engine.Prefab(new GameObject("ParticleBigSquare"));
        fx.particleBigSquare.AddComponent<SpriteRenderer>();
        fx.particleBigSquare.AddComponent<SquareSizer>().alphaCurve = Curve(0, 1, 2, 0);

        // A parentless preview with skin 0 that serves as CharacterPreviewList's template; as a
        // prefab it is neither live nor awoken.
        var previewPrefab = Engine.Prefab(Preview("CharPreview", null, 0));

        // Scene
        var music = new GameObject("MusicHandler");
        var musicHandler = music.AddComponent<MusicHandler>();
        musicHandler.menuMusic = new AudioClip { name = "menu" };
        musicHandler.gameMusic = new AudioClip { name = "game" };
        // The source starts on the menu clip, and Host.Screen reports the clip's name "menu"
        // together with the on/off state.
        music.AddComponent<AudioSource>().clip = musicHandler.menuMusic;
        new GameObject("EventSystem").AddComponent<EventSystem>();

        var menuObject = new GameObject("Menu") { tag = "MenuController" };
        var menu = Sound<MenuController>(menuObject);
        var background = Make("Background", menuObject);
        background.AddComponent<Image>().material = new Material();
        background.AddComponent<ColorModifier>();
        background.AddComponent<UIColorChanger>();
        // Host's start, store and rate buttons work only while MenuButtons is live.
        menu.menuButtons = Make("MenuButtons", menuObject);
        menu.menuButtons.AddComponent<UIScale>().curve = new AnimationCurve();
        menu.highScore = Make("HighScore", menuObject);
        menu.highScoreText = menu.highScore.AddComponent<Text>();
        // NewAchievement is one of the panels Host lists.
        menu.newAchievement = Make("NewAchievement", menuObject);
        // Host's retry and skip buttons work only while Retry is live; its slider is a child.
        menu.retryBtn = Make("Retry", menuObject);
        menu.retryTimerSlider = Make("RetrySlider", menu.retryBtn).AddComponent<Slider>();

        var pages = Make("Pages", menuObject, typeof(RectTransform));
        ((RectTransform)pages.transform).rect = new Rect(0, 0, 1080, 1920);
        // The page area is a 1080 by 1920 rect; MenuDrag and MenuPageSwitch share this object, and
        // the switch is given the drag.
        var drag = pages.AddComponent<MenuDrag>();
        var pageSwitch = pages.AddComponent<MenuPageSwitch>();
        pageSwitch.drag = drag;
        // Host's music and sound buttons need OptionsPage to be live; the two labels under it are
        // MenuController's audio and sound texts.
        var options = Make("OptionsPage", pages);
        menu.audioText = Label("MusicText", options);
        menu.soundText = Label("SoundText", options);
        // The indicator sits under MainPage and follows the Pages transform.
        var indicator = Make("PageIndicator", Make("MainPage", pages));
        indicator.AddComponent<Image>();
        indicator.AddComponent<PageIndicator>().positionFollower = (RectTransform)pages.transform;

        var characterPage = Make("CharacterPage", pages);
        var selectController = characterPage.AddComponent<CharacterSelectController>();
        var selector = characterPage.AddComponent<CharacterSelector>();
        // CharacterSelectController shares the menu's drag and page switch and gets the selector
        // on its own object.
        selectController.drag = drag;
        selectController.page = pageSwitch;
        selectController.selector = selector;
        var list = Make("CharacterList", characterPage, typeof(RectTransform));
        selectController.characterListRect = (RectTransform)list.transform;
        // One preview per GameData.SkinData entry, named Character0, Character1 and so on; Host's
        // "press character N" and its Substring(9) depend on this naming.
        for (int i = 0; i < GameData.SkinData.Count; i++)
        {
            var preview = Preview("Character" + i, list, i);
            // A grid of three per row, 300 apart, with rows going down: i = 4 gives x 4 % 3 * 300
            // = 300 and y (-4) / 3 * 300 = -300, since integer division truncates toward zero.
            preview.transform.localPosition = new Vector3(i % 3 * 300, -i / 3 * 300, 0);
            preview.AddComponent<CharacterPicker>();
            preview.AddComponent<Image>();
            var buy = preview.AddComponent<CharacterBuy>();
            buy.pricePanel = Make("PricePanel", preview);
            buy.price = Label("Price", buy.pricePanel);
            buy.achPanel = Make("AchievementPanel", preview);
            // Host reads this Slider's value as the character's progress percentage.
            buy.achPanel.AddComponent<Slider>();
            buy.achievementFill = Make("Fill", buy.achPanel).AddComponent<Image>();
            buy.buyColor = new Color(1, 0.8f, 0.2f);
            buy.challengeColor = new Color(0.5f, 0.3f, 0.8f);
            buy.achievedColor = new Color(0.2f, 0.9f, 0.3f);
        }
        // Starts inactive, so Host's unlock button works only once something activates the window;
        // the Requirement label is its progress text.
        selector.reqWindow = Make("RequirementWindow", characterPage);
        selector.reqWindow.SetActive(false);
        selector.reqWindow.AddComponent<RequirementWindow>().progress = Label("Requirement", selector.reqWindow);

        menu.storeView = Make("Store", menuObject);
        // The store starts inactive, so Host's drag goes to MenuDrag until the store shows and its
        // Snap becomes findable.
        menu.storeView.SetActive(false);
        menu.storeView.AddComponent<CharacterPreviewList>().charPreview = previewPrefab;
        var snap = menu.storeView.AddComponent<Snap>();
        snap.scrollRect = Make("Scroll", menu.storeView).AddComponent<ScrollRect>();
        var content = Make("Content", snap.scrollRect.gameObject, typeof(RectTransform));
        snap.scrollRect.content = (RectTransform)content.transform;
        snap.grid = content.AddComponent<GridLayoutGroup>();
        snap.grid.cellSize = new Vector2(300, 300);
        // The content sits at x -150 and preview i at i * 300 + 150 inside it, so preview i ends
        // up at x = i * 300 relative to the scroll view: preview 0 at 0, preview 2 at 600.
        content.transform.localPosition = new Vector3(-150, 0, 0);
        // Six previews with skins 0 to 5.
        for (int i = 0; i < 6; i++)
            Preview("StorePreview" + i, content, i).transform.localPosition = new Vector3(i * 300 + 150, 0, 0);

        var gameObject = new GameObject("Game");
        var game = gameObject.AddComponent<Game>();
        gameObject.AddComponent<ScreenSleep>();
        gameObject.AddComponent<ColorHelperThingScript>();
        game.Menu = menu;

        var canvas = game.GameCanvas = new GameObject("GameCanvas");
        // The score label's object also carries PointTracker and its sound components.
        var points = Sound<PointTracker>(Label("Score", canvas).gameObject);
        points.game = game;
        points.highScoreParticle = Make("HighScoreParticles", canvas);
        Make("Sparks", points.highScoreParticle).AddComponent<ParticleSystem>();
        var countdown = Label("Countdown", canvas);
        game.retry = countdown.gameObject.AddComponent<RetryCountdown>();
        game.retry.countdown = countdown;
        // The countdown zoom runs from 2 at time 0 to 1 at time 1, and its opacity from 1 to 0.
        game.retry.zoom = Curve(0, 2, 1, 1);
        game.retry.opacity = Curve(0, 1, 1, 0);
        Label("MenuCoin", canvas).gameObject.AddComponent<MenuCoinUpdate>();
        var combo = Label("Combo", canvas).gameObject.AddComponent<ComboTracker>();
        combo.game = game;
        combo.zoom = Curve(0, 1.5f, 0.2f, 1);
        var scoreAdd = Label("ScoreAdd", canvas).gameObject.AddComponent<ScoreAddTracker>();
        // The ScoreAdd zoom goes from 0 at time 0 to 100 at time 1.
        scoreAdd.zoom = Curve(0, 0, 1, 100);
        scoreAdd.opacity = Curve(0, 1, 1, 0);

        var stackObject = new GameObject("Stack");
        var stack = Sound<Stack>(stackObject);
        stack.game = game;
        stack.comboEffect = effectPrefab;
        // The score effects live on the Stack object and get the combo and score-add trackers from
        // the canvas.
        stack.scoreEffects = stackObject.AddComponent<ScoreEffects>();
        stack.scoreEffects.comboTracker = combo;
        stack.scoreEffects.scoreAddTracker = scoreAdd;

        // The spawner gets the box and coin prefabs, the stack and the game, with debug off and
        // coins on.
        var spawner = game.spawner = new GameObject("Spawner").AddComponent<Spawner>();
        spawner.box = boxPrefab;
        spawner.coin = coinPrefab;
        spawner.stack = stack;
        spawner.game = game;
        spawner.debug = false;
        spawner.spawnCoins = true;

        // Tagged MainCamera and placed at (-20, 17, -20); its CameraMover gets the stack and the
        // page switch.
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(-20, 17, -20);
        camera.AddComponent<Camera>();
        var mover = camera.AddComponent<CameraMover>();
        mover.stack = stack;
        mover.pages = pageSwitch;

        // Host.Screen finds this object by the Player tag to report its height and skin.
        var player = game.player = new GameObject("Player") { tag = "Player", layer = LayerMask.NameToLayer("character") };
        var character = Sound<Character>(player);
        character.game = game;
        character.anims = player.AddComponent<Animator>();
        // All three position axes and the rotation are frozen, so the Rigidbody itself can neither
        // move nor turn the player.
        player.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ;
        // The jump keys are (0, 0), (0.5, 2.8) and (1, 0), with a jumpLength of 0.7.
        character.jumpCurve = Curve(0, 0, 0.5f, 2.8f, 1, 0);
        character.jumpLength = 0.7f;
        // Look is the player's first child and char64 is Look's first child, so this is the first
        // MeshRenderer Host.Screen finds under Player, and its texture names the skin.
        var look = Make("Look", player);
        selector.player = look.AddComponent<CharacterLook>();
        Make("char64", look).AddComponent<MeshRenderer>();
        character.comboEffect = player.AddComponent<CharacterComboEffect>();
        character.comboEffect.p1 = Make("ComboParticles1", player).AddComponent<ParticleSystem>();
        character.comboEffect.p2 = Make("ComboParticles2", player).AddComponent<ParticleSystem>();

        // A root object built inactive and handed to Character, on the stack layer.
        character.startCube = new GameObject("StartCube") { layer = LayerMask.NameToLayer("stack") };
        character.startCube.SetActive(false);
        character.startCube.AddComponent<BoxAppear>().curve = Curve(0, 0, 1, 1);
        character.startCube.AddComponent<MaterialBlink>();
        Make("Model", character.startCube).AddComponent<MeshRenderer>();
    }
}
