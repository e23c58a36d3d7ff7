// The scenes "Menu", "Game" and "Tutorial", built in code as the engine would load them. The data is
// small and made up, and blank sprites stand for the missing art.
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;

/// <summary>
/// Register gives the engine one builder per scene name. Each builder makes its objects through the
/// small helpers at the bottom, then ends by storing a Snapshot in built. When Program.Print sees a
/// new scene it uses built as the baseline, so it prints only what the scene's scripts changed
/// after building, not every object.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// What the last scene showed as built, before any of its scripts ran.
    /// </summary>
    public static Dictionary<string, string> built;

    /// <summary>
    /// Program.Main calls this before Engine.LoadScene("Menu"), so all three names are registered
    /// before the first load. Game and Tutorial share Round and differ only in the WorldType
    /// passed.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene("Menu", Menu);
        Engine.RegisterScene("Game", () => Round(WorldType.Normal));
        Engine.RegisterScene("Tutorial", () => Round(WorldType.Tutorial));
    }

    /// <summary>
    /// World comes first, so the camera and event system exist before the canvas and its scripts
    /// are created.
    /// </summary>
    private static void Menu()
    {
        var world = World(WorldType.Menu);
        var canvas = Object("Canvas", null);
        var menu = world.mainMenuUI = canvas.AddComponent<MainMenuUI>();
        canvas.AddComponent<AudioSource>();
        menu.world = world;
        menu.title = Object("Title", canvas);
        menu.version = Text("Version", menu.title);
        menu.subTitleText = Text("Subtitle", menu.title);
        // This and the other numeric settings are plain values copied into MainMenuUI; this file
        // does not use them.
        menu.titlePosition = new Vector2(-120.0f, -300.0f);

        menu.topButtons = Object("TopButtons", canvas);
        menu.instagramButton = Button("Instagram", menu.topButtons);
        menu.blueskyButton = Button("Bluesky", menu.topButtons);
        menu.webButton = Button("Web", menu.topButtons);
        menu.aboutButton = Button("About", menu.topButtons);
        menu.quitButton = Button("Quit", menu.topButtons);
        menu.topButtonsPosition = 40.0f;
        menu.bottomButtonAspect = 2.0f;

        menu.buttons = Object("Buttons", canvas);
        menu.playButton = Button("Play", menu.buttons);
        // The four page buttons, in the same order as pageEntries below. opens[i] becomes the
        // lastSelection of entry i, so reordering one list without the other pairs a page with the
        // wrong button. Play is created separately and is not in this array.
        var opens = new[] { "Progress", "Settings", "Nutopedia", "Credits" }.Select(n => Button(n, menu.buttons).gameObject).ToArray();

        // pageBackgrounds and pageSizes are parallel arrays. Index 0 is the plain page, 1 is
        // landscape and 2 is portrait, so index 1 pairs the "page landscape" sprite with 1400 by
        // 800.
        menu.pageBackgrounds = new[] { Sprite("page"), Sprite("page landscape"), Sprite("page portrait") };
        menu.pageSizes = new[] { new Vector2(900.0f, 700.0f), new Vector2(1400.0f, 800.0f), new Vector2(900.0f, 1600.0f) };
        menu.pageTitleOffset = new Vector2(0.0f, 150.0f);
        menu.pageTime = 0.25f;
        // The Pages image starts hidden, and it parents every page. Each page is also built hidden
        // by its own builder.
        menu.pages = Image("Pages", canvas, false);
        var pages = menu.pages.gameObject;
        // Only the Progress entry is marked orientable.
        menu.pageEntries = new[]
        {
            Page("Progress", Progress(pages, world), true, opens[0]),
            Page("Settings", Settings(pages, world, menu), false, opens[1]),
            Page("Nutopedia", Nutopedia(pages), false, opens[2]),
            Page("Credits", Credits(pages), false, opens[3]),
        };

        var modals = Object("Modals", canvas);
        // All four modals start hidden. menu.modals and menu.modalSelections are parallel: Name
        // selects Okay, Share selects Yes, Info selects Okay, and Reset selects No.
        var name = Object("Name", modals, false);
        menu.nameField = Add<TMP_InputField>("NameField", name);
        menu.nameShareToggle = Add<Toggle>("ShareToggle", name);
        var nameOkay = Button("Okay", name);
        var share = Object("Share", modals, false);
        menu.shareField = Text("Description", share);
        var shareYes = Button("Yes", share);
        Button("No", share);
        var info = Object("Info", modals, false);
        Text("Text", info, "What's new: the encyclopedia lists every power-up.");
        var infoOkay = Button("Okay", info);
        var reset = Object("Reset", modals, false);
        Text("Text", reset, "Remove your scores from the global leaderboard?");
        Button("Yes", reset);
        var resetNo = Button("No", reset);
        menu.modals = new[] { name, share, info, reset };
        menu.modalSelections = new[] { nameOkay.gameObject, shareYes.gameObject, infoOkay.gameObject, resetNo.gameObject };
        // The four descriptions are listed in the same order as AccountType's members: Local,
        // Steam, PlayStore, GameCenter.
        menu.shareDescriptions = new[]
        {
            "Share your scores on the global leaderboard?",
            "Share your scores with your Steam name?",
            "Share your scores with your Google Play name?",
            "Share your scores with your Game Center name?",
        };

        menu.achievements = new AchievementConfig { achievements = Achievements() };
        menu.fadeImage = Image("Fade", canvas, false);
        // This must stay the last step. Any object made after it is missing from built, so Print
        // would report its first state as a change.
        built = Program.Snapshot();
    }

    /// <summary>
    /// Builds the shared round layout: a score and lives bar, a hidden pause panel, a hidden
    /// game-over panel and a hidden fade. A Tutorial round also gets the tutorial objects.
    /// </summary>
    private static void Round(WorldType type)
    {
        var world = World(type);
        var canvas = Object("Canvas", null);
        var ui = world.gameUI = canvas.AddComponent<GameUI>();
        ui.game = Object("Game", canvas);
        ui.score = Text("Score", ui.game, "0");
        var lives = Object("Lives", ui.game);
        // This needs World(type) to have run first, since that sets maxLives. With maxLives 9 it
        // makes Life0 to Life8 under Lives, all hidden.
        ui.lives = Enumerable.Range(0, world.maxLives).Select(i => Image("Life" + i, lives, false)).ToArray();
        ui.clock = Object("Clock", ui.game, false);
        ui.clockText = Text("Fraction", ui.clock);
        ui.pulseScale = 1.3f;
        ui.pulseTime = 0.2f;

        ui.pause = Object("Pause", canvas, false);
        // Text has no active flag, so the Disconnected text is made visible and then hidden on the
        // next line.
        ui.disconnected = Text("Disconnected", ui.pause, "The gamepad was disconnected.").gameObject;
        ui.disconnected.SetActive(false);
        Button("Resume", ui.pause);
        ui.soundButton = Button("Sound", ui.pause);
        ui.soundText = Text("Level", ui.soundButton.gameObject);
        ui.musicButton = Button("Music", ui.pause);
        ui.musicText = Text("Level", ui.musicButton.gameObject);
        Button("Menu", ui.pause);

        ui.over = Object("Over", canvas, false);
        ui.overScore = Text("Score", ui.over);
        ui.overNuts = Text("Nuts", ui.over);
        ui.overTime = Text("Time", ui.over);
        ui.overPlace = Text("Place", ui.over);
        // With scroll false, Scores creates no scroll buttons, so this table's scrollUp and
        // scrollDown are both empty.
        ui.overScoreUI = Scores(ui.over, world, false);
        Button("Restart", ui.over);
        Button("Menu", ui.over);
        ui.fadeImage = Image("Fade", canvas, false);

        // world.tutorial is set only here. A Game round never assigns it.
        if (type == WorldType.Tutorial)
        {
            var tutorial = world.tutorial = Add<Tutorial>("Tutorial", canvas);
            tutorial.step = Text("Step", tutorial.gameObject);
            tutorial.skipPrompt = Object("Skip", tutorial.gameObject, false);
            Text("Text", tutorial.skipPrompt, "Skip the tutorial?");
            Button("Accept", tutorial.skipPrompt);
            Button("Decline", tutorial.skipPrompt);
            // The tutorial reuses the round's Fade image rather than building its own.
            tutorial.fadeImage = ui.fadeImage;
        }
        // As in Menu, this snapshot must come after every object of the round exists.
        built = Program.Snapshot();
    }

    /// <summary>
    /// The camera, the event system and the World with its scenery, in that order, so the event
    /// system is current before any script wakes.
    /// </summary>
    private static World World(WorldType type)
    {
        Add<Camera>("Main Camera", null);
        Add<EventSystem>("EventSystem", null);
        // Every piece of scenery hangs under World's object. Path joins names with "/", so
        // Snapshot keys read like "World/Sun temperature" or "World/Snow weather".
        var world = Add<World>("World", null);
        var root = world.gameObject;
        root.AddComponent<AudioSource>();
        world.type = type;
        world.size = 10;
        world.maxLives = 9;
        world.startingLives = 3;
        world.backdrop = Add<Backdrop>("Backdrop", root);
        world.clouds = Add<Clouds>("Clouds", root);
        world.critters = Add<Critters>("Critters", root);
        // Flowers and Grass both use the Grass component, told apart only by their object names.
        world.flowers = Add<Grass>("Flowers", root);
        world.grass = Add<Grass>("Grass", root);
        world.obstacles = Add<Obstacles>("Obstacles", root);
        world.powerups = Add<Powerups>("Powerups", root);
        world.slingshot = Add<Slingshot>("Slingshot", root);
        world.slingshot.prompt = Object("Prompt", world.slingshot.gameObject, false);
        world.ground = Add<MeshRenderer>("Ground", root);
        world.groundMaterial = new Material { name = "Ground" };
        // Music gets its own AudioSource. Snapshot reads the AudioSource on Music's object for the
        // "volume" entry.
        world.music = Add<Music>("Music", root);
        world.music.gameObject.AddComponent<AudioSource>();
        world.sun = Add<Light>("Sun", root);
        world.volume = Add<Volume>("Volume", root);
        // The profile holds a Bloom, so Snapshot's TryGet finds one; its "bloom" entry then
        // follows bloom.active.
        world.volume.profile = new VolumeProfile();
        world.volume.profile.components.Add(new Bloom());
        world.flowerWeather = Add<ParticleSystem>("Petals", root);
        world.rainWeather = Add<ParticleSystem>("Rain", root);
        world.snowWeather = Add<ParticleSystem>("Snow", root);
        world.modes = new[] { new GameMode { name = "Classic" } };
        // There are six themes, one per ThemeType listed. Only Japan and Taiwan have bloom set.
        // Example: Canada is snowy, without bloom, with a sky of (0.8, 0.85, 0.9) and a sun
        // temperature of 8000.
        world.themes = new[]
        {
            Theme(ThemeType.Park, ThemeWeatherType.None, false, new Color(0.55f, 0.8f, 1.0f), 6500.0f),
            Theme(ThemeType.France, ThemeWeatherType.Flower, false, new Color(0.6f, 0.75f, 0.95f), 6000.0f),
            Theme(ThemeType.Canada, ThemeWeatherType.Snowy, false, new Color(0.8f, 0.85f, 0.9f), 8000.0f),
            Theme(ThemeType.Japan, ThemeWeatherType.Flower, true, new Color(1.0f, 0.8f, 0.85f), 5500.0f),
            Theme(ThemeType.China, ThemeWeatherType.Rainy, false, new Color(0.5f, 0.55f, 0.6f), 7000.0f),
            Theme(ThemeType.Taiwan, ThemeWeatherType.None, true, new Color(0.95f, 0.6f, 0.4f), 4500.0f),
        };
        world.startSound = new AudioClip { name = "start" };
        world.lifeSound = new AudioClip { name = "life" };
        // The fade is black at full alpha, with a fadeTime of 1.0.
        world.fadeColor = new Color(0.0f, 0.0f, 0.0f);
        world.fadeAlpha = 1.0f;
        world.fadeTime = 1.0f;
        return world;
    }

    private static ProgressUI Progress(GameObject pages, World world)
    {
        // The page is hidden like every other page and gets an AudioSource of its own.
        var progress = Add<ProgressUI>("Progress", pages, false);
        progress.gameObject.AddComponent<AudioSource>();
        progress.tabs = Tabs(progress.gameObject, "Achievements", "Scores", "Leaderboard");

        var achievements = progress.achievements = Add<AchievementUI>("Achievements", progress.gameObject);
        // There are four rows for the six achievements from Achievements().
        // AchievementUI.ScrollContents lets _first rise only while _first + 4 < 6, so the window
        // can start at 0, 1 or 2.
        achievements.rows = Enumerable.Range(0, 4).Select(i => Object("Row" + i, achievements.gameObject)).ToArray();
        achievements.titles = achievements.rows.Select(r => Text("Title", r)).ToArray();
        achievements.descriptions = achievements.rows.Select(r => Text("Description", r)).ToArray();
        achievements.percents = achievements.rows.Select(r => Text("Percent", r)).ToArray();
        achievements.images = achievements.rows.Select(r => Image("Image", r)).ToArray();

        var frame = Object("ScoreFrame", progress.gameObject);
        progress.scoreFrame = (RectTransform)frame.transform;
        // Each size array has two entries, as stats.positions does; only the local arrays hold
        // nonzero values here.
        progress.localSizeMin = new[] { new Vector2(0.0f, 0.0f), new Vector2(0.0f, 400.0f) };
        progress.localSizeMax = new[] { new Vector2(-500.0f, 0.0f), new Vector2(0.0f, 0.0f) };
        progress.globalSizeMin = new[] { new Vector2(0.0f, 0.0f), new Vector2(0.0f, 0.0f) };
        progress.globalSizeMax = new[] { new Vector2(0.0f, 0.0f), new Vector2(0.0f, 0.0f) };
        progress.scores = Scores(frame, world, true);
        var stats = progress.stats = Add<StatsUI>("Stats", frame);
        stats.world = world;
        stats.games = Text("Games", stats.gameObject);
        stats.nuts = Text("Nuts", stats.gameObject);
        stats.hits = Text("Hits", stats.gameObject);
        stats.bounces = Text("Bounces", stats.gameObject);
        stats.time = Text("Time", stats.gameObject);
        stats.positions = new[] { new Vector2(500.0f, 0.0f), new Vector2(0.0f, -600.0f) };
        return progress;
    }

    /// <summary>
    /// Makes a five-row score table. Each row gets rank, name and score texts and a hidden Mark
    /// image, and the table gets a hidden Message text.
    /// </summary>
    private static ScoreUI Scores(GameObject parent, World world, bool scroll)
    {
        var scores = Add<ScoreUI>("Scores", parent);
        scores.world = world;
        scores.rows = Enumerable.Range(0, 5).Select(i =>
        {
            var row = Add<ScoreRowUI>("Row" + i, scores.gameObject);
            row.rank = Text("Rank", row.gameObject);
            row.heading = Text("Name", row.gameObject);
            row.score = Text("Score", row.gameObject);
            row.background = Image("Mark", row.gameObject, false);
            row.rectTransform = (RectTransform)row.transform;
            return row;
        }).ToArray();
        scores.message = Text("Message", scores.gameObject);
        scores.message.gameObject.SetActive(false);
        // The buttons split in half. Up and UpPortrait go to scrollUp, and Down and DownPortrait
        // go to scrollDown. Without scroll the list is empty and 0 / 2 is 0, so both arrays are
        // empty.
        var names = scroll ? new[] { "Up", "UpPortrait", "Down", "DownPortrait" } : new string[0];
        var buttons = names.Select(n => Button(n, scores.gameObject)).ToArray();
        scores.scrollUp = buttons.Take(buttons.Length / 2).ToArray();
        scores.scrollDown = buttons.Skip(buttons.Length / 2).ToArray();
        return scores;
    }

    private static SettingsUI Settings(GameObject pages, World world, MainMenuUI menu)
    {
        // A hidden page holding six blank value texts, linked back to the menu and the world.
        var settings = Add<SettingsUI>("Settings", pages, false);
        settings.mainMenuUI = menu;
        settings.world = world;
        settings.sound = Text("Sound", settings.gameObject);
        settings.music = Text("Music", settings.gameObject);
        settings.weather = Text("Weather", settings.gameObject);
        settings.quality = Text("Quality", settings.gameObject);
        settings.theme = Text("Theme", settings.gameObject);
        settings.share = Text("Share", settings.gameObject);
        return settings;
    }

    private static NutopediaUI Nutopedia(GameObject pages)
    {
        var nutopedia = Add<NutopediaUI>("Nutopedia", pages, false);
        var root = nutopedia.gameObject;
        root.AddComponent<AudioSource>();
        nutopedia.tabs = Tabs(root, "Nuts", "Critters", "Powerups");
        nutopedia.left = Button("Left", root);
        nutopedia.right = Button("Right", root);
        nutopedia.entryName = Text("Name", root);
        nutopedia.entryDescription = Text("Description", root);
        nutopedia.entryPoints = Text("Points", root);
        nutopedia.entryImage = Image("Image", root);
        // The points colour runs from yellow at the start to red at the end.
        nutopedia.entryPointsColor = new Gradient { start = new Color(1.0f, 1.0f, 0.0f), end = new Color(1.0f, 0.0f, 0.0f) };
        // Nuts and power-ups carry 0 points. The three critters carry 1, 3 and 6.
        nutopedia.nuts = new[]
        {
            Entry("Acorn", "The everyday nut.", 0),
            Entry("Walnut", "Hard to crack, worth the trouble.", 0),
            Entry("Coconut", "Heavy; it knocks critters over.", 0),
            Entry("Pistachio", "Small and quick.", 0),
        };
        nutopedia.critters = new[]
        {
            Entry("Squirrel", "Walks along the ground.", 1),
            Entry("Runner", "A squirrel in a hurry.", 3),
            Entry("Parachuter", "Floats down from the sky.", 6),
        };
        nutopedia.powerups = new[]
        {
            Entry("Stopwatch", "Stops time for a few seconds.", 0),
            Entry("Heart", "One more life.", 0),
        };
        nutopedia.previewFrame = (RectTransform)Object("PreviewFrame", root).transform;
        // There are four preview images, each with a Selection image child. selections[i] sits on
        // previews[i], so the two arrays stay in step.
        nutopedia.previews = Enumerable.Range(0, 4).Select(i => Image("Preview" + i, root)).ToArray();
        nutopedia.selections = nutopedia.previews.Select(p => Image("Selection", p.gameObject)).ToArray();
        nutopedia.unselected = new Color(0.7f, 0.7f, 0.7f);
        nutopedia.selected = Color.white;
        nutopedia.previewSize = new Vector3(80.0f, 100.0f, 120.0f);
        nutopedia.previewOffset = new Vector2(100.0f, 0.0f);
        nutopedia.indicatorUnselected = new Color(0.3f, 0.3f, 0.3f);
        nutopedia.indicatorSelected = Color.white;
        return nutopedia;
    }

    private static CreditsUI Credits(GameObject pages)
    {
        // Credits is one hidden page holding a single fixed text.
        var credits = Add<CreditsUI>("Credits", pages, false);
        Text("Text", credits.gameObject, "Design and code: the studio. Music: a friend of the studio.");
        return credits;
    }

    /// <summary>
    /// Six definitions, one per AchievementType member in declared order. Collector needs 50
    /// increments, Paratrooper 10, and the rest need 1.
    /// </summary>
    private static AchievementDefinition[] Achievements()
    {
        return new[]
        {
            Achievement(AchievementType.Robust, "robust", "Robust", "Hold six lives at once.", 1),
            Achievement(AchievementType.Timelord, "timelord", "Timelord", "Stop time for 30 seconds in one round.", 1),
            Achievement(AchievementType.Centurion, "centurion", "Centurion", "Score 100 points in one round.", 1),
            Achievement(AchievementType.Collector, "collector", "Collector", "Collect 50 nuts.", 50),
            Achievement(AchievementType.Paratrooper, "paratrooper", "Paratrooper", "Hit 10 parachuting critters.", 10),
            Achievement(AchievementType.Tourist, "tourist", "Tourist", "Play a round away from the park.", 1),
        };
    }

    /// <summary>
    /// Ids and sprites come from the local id. For "robust" that gives android "and.robust", ios
    /// "ios.robust", steam "stm.robust", and sprites "robust complete" and "robust".
    /// </summary>
    private static AchievementDefinition Achievement(AchievementType type, string id, string title, string description, int increments)
    {
        return new AchievementDefinition
        {
            type = type, id = id, title = title, description = description,
            imageComplete = Sprite(id + " complete"), imageIncomplete = Sprite(id),
            color = Color.white, android = "and." + id, ios = "ios." + id, steam = "stm." + id, steamStat = "",
            increments = increments,
        };
    }

    /// <summary>
    /// The name comes from the enum, so ThemeType.Park gives "Park". Sun intensity and both ground
    /// colours are the same for every theme.
    /// </summary>
    private static Theme Theme(ThemeType type, ThemeWeatherType weather, bool bloom, Color sky, float temperature)
    {
        return new Theme
        {
            type = type, name = type.ToString(), weather = weather, bloom = bloom, skyColor = sky,
            sunTemperature = temperature, sunIntensity = 1.0f,
            groundBottomColor = new Color(0.3f, 0.5f, 0.2f), groundTopColor = new Color(0.4f, 0.7f, 0.3f),
        };
    }

    /// <summary>
    /// Sprites are named after the entry, so Acorn gets "Acorn preview" and "Acorn".
    /// </summary>
    private static NutopediaEntry Entry(string name, string description, int points)
    {
        return new NutopediaEntry { name = name, description = description, preview = Sprite(name + " preview"), image = Sprite(name), points = points };
    }

    private static MainMenuUIPage Page(string name, PageUI page, bool orientable, GameObject button)
    {
        // Each page starts with the button that opens it as its last selection.
        return new MainMenuUIPage { name = name, pageUI = page, orientable = orientable, lastSelection = button };
    }

    /// <summary>
    /// Makes one button per name, in the given order, each with a hidden Current mark. tabs.tabs[i]
    /// and tabs.marks[i] belong together.
    /// </summary>
    private static TabUI Tabs(GameObject page, params string[] names)
    {
        var tabs = Add<TabUI>("Tabs", page);
        tabs.tabs = names.Select(n => Button(n, tabs.gameObject)).ToArray();
        tabs.marks = tabs.tabs.Select(t => Object("Current", t.gameObject, false)).ToArray();
        return tabs;
    }

    /// <summary>
    /// A button with its selection, indicator, prompt and disabled cover, all hidden.
    /// </summary>
    private static ButtonUI Button(string name, GameObject parent)
    {
        // Every button gets its own AudioSource and four hidden images, so Snapshot shows them as
        // hidden until a script shows them.
        var button = Add<ButtonUI>(name, parent);
        button.gameObject.AddComponent<AudioSource>();
        button.selection = Image("Selection", button.gameObject, false);
        button.indicator = Image("Indicator", button.gameObject, false);
        button.prompt = Image("Prompt", button.gameObject, false);
        button.disabledCover = Image("Disabled", button.gameObject, false);
        // Three animation angles, 8, -8 and 0, with an animationTime of 0.08.
        button.animationAngles = new[] { 8.0f, -8.0f, 0.0f };
        button.animationTime = 0.08f;
        return button;
    }

    private static GameObject Object(string name, GameObject parent, bool active = true)
    {
        // The parent is given at construction, so the object is in the tree and Path can reach it
        // as soon as it exists.
        var gameObject = new GameObject(name, parent);
        gameObject.SetActive(active);
        return gameObject;
    }

    /// <summary>
    /// Each component gets a fresh object of its own with the given name. Two components never
    /// share an object unless AddComponent is called again on it, as for the AudioSources.
    /// </summary>
    private static T Add<T>(string name, GameObject parent, bool active = true) where T : Component, new()
    {
        return Object(name, parent, active).AddComponent<T>();
    }

    private static TextMeshProUGUI Text(string name, GameObject parent, string text = "")
    {
        // Text objects are always created active. Callers that need one hidden turn it off
        // afterwards, as for Disconnected and the score Message.
        var component = Add<TextMeshProUGUI>(name, parent);
        component.text = text;
        return component;
    }

    private static Image Image(string name, GameObject parent, bool active = true)
    {
        var image = Add<Image>(name, parent, active);
        // Each image starts with a sprite named "blank", so Snapshot reports "blank" until a
        // script sets another sprite.
        image.sprite = Sprite("blank");
        return image;
    }

    private static Sprite Sprite(string name)
    {
        // A sprite here carries only a name, which is what Snapshot prints for an image.
        return new Sprite { name = name };
    }
}
