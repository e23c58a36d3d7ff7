/*
 * World drives one scene (menu, tutorial or normal round) chosen by the type field. Awake caches
 * the settings, stats and a copy of the ground material. Start picks the theme from settings and
 * calls Configure, which applies the theme's lighting, colors, weather and bloom, configures every
 * component and ends with Reset to start a round. During play, Update advances the round clock and
 * any time stop, and pauses when the overlay opens or a gamepad disconnects. UpdateLives ends the
 * round at zero lives, records stats and posts scores. Input arrives through Input System
 * callbacks or, with Steam Input but no Unity gamepad, through polling in UpdateSteamInput. Both
 * paths go through the same Handle methods, which act according to world type and state.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

public class World : MonoBehaviour
{
    [Header("Components")]
    public Backdrop backdrop;
    public Clouds clouds;
    public Critters critters;
    public Grass flowers;
    public Grass grass;
    public Obstacles obstacles;
    public Powerups powerups;
    public Slingshot slingshot;
    public MeshRenderer ground;
    public Music music;
    public Tutorial tutorial;
    public Light sun;
    public Volume volume;
    public GameUI gameUI;
    public MainMenuUI mainMenuUI;
    [Header("Constants")]
    public WorldType type;
    public int size;
    public int maxLives;
    public int startingLives;
    [Header("Materials")]
    public Material groundMaterial;
    [Header("Modes")]
    public GameMode[] modes;
    [Header("Themes")]
    public Theme[] themes;
    public ParticleSystem flowerWeather;
    public ParticleSystem rainWeather;
    public ParticleSystem snowWeather;
    [Header("Sounds")]
    public AudioClip startSound;
    public AudioClip lifeSound;
    [Header("SceneChange")]
    public Color fadeColor;
    public float fadeAlpha;
    public float fadeTime;

    /// <summary>
    /// Per-round counters are zeroed by Reset and handed to the stats and platform reports at game
    /// over.
    /// </summary>
    private int _lives;
    private int _score;

    private int _nuts;
    private int _hits;
    private int _parachuters;
    private int _bounces;

    public Theme CurrentTheme { get { return _theme; } }
    public GameMode CurrentMode { get { return _mode; } }
    public WorldState State { get { return _state; } }
    public bool TimeStopped { get { return _timeStopped; } }

    /// <summary>
    /// Counts calls to Reset. It starts at 0 in Awake, so the first round is number 1.
    /// </summary>
    private int _number;
    public int Number { get { return _number; } }

    public int Score { get { return _score; } }

    /// <summary>
    /// Seconds of unpaused play in a Normal world. It is truncated to int when stored in stats.
    /// </summary>
    private float _time;

    private Theme _theme;
    private GameMode _mode;

    private AudioSource _source;
    /// <summary>
    /// A per-scene copy of groundMaterial, so theme colors change the copy and not the shared
    /// asset.
    /// </summary>
    private Material _groundMaterial;

    /// <summary>
    /// The weather system now playing, or null. Time stops pause it, and their end or a Reset
    /// resumes it.
    /// </summary>
    private ParticleSystem _particles;

    private Settings _settings;
    private Stats _stats;

    private WorldState _state;

    /// <summary>
    /// Event data objects are created once in Start and reused for every Steam navigation event.
    /// </summary>
    private BaseEventData _baseEvent;
    private AxisEventData _axisEvent;

    private Bloom _bloom;

    /// <summary>
    /// Shader property IDs for the ground colors, looked up once in Awake.
    /// </summary>
    private int _varBottom;
    private int _varTop;

    /// <summary>
    /// _timeStopTimeout is the seconds left in the current stop. _timeStopDivisor is the stop's
    /// full length, so their ratio is the clock fraction from 1 to 0. _timeStopTotal adds up
    /// stopped time across the round for the Timelord achievement.
    /// </summary>
    private float _timeStopTimeout;
    private float _timeStopDivisor;
    private float _timeStopTotal;
    private bool _timeStopped;

    /// <summary>
    /// Whether UI changes are animated with a pulse. It is turned off on low-quality mobile except
    /// in the tutorial.
    /// </summary>
    private bool _pulseUI;
    /// <summary>
    /// When true, Update treats a keyboard Escape press as a back or pause action.
    /// </summary>
    private bool _manualBackPolling;

    /// <summary>
    /// An unknown theme type leaves everything unchanged. A match runs Configure(true), which
    /// rebuilds the scenery and restarts the round.
    /// </summary>
    public void SetTheme(ThemeType theme_type)
    {
        for (int i = 0; i < themes.Length; ++i)
        {
            if (themes[i].type != theme_type)
            {
                continue;
            }
            _theme = themes[i];
            Configure(true);
            break;
        }
    }

    /// <summary>
    /// Coroutine that ramps the overlay alpha from 0 to fadeAlpha over fadeTime, using frame time.
    /// The final frame clamps time so alpha lands exactly on fadeAlpha. For example, with fadeTime
    /// 0.5, after 0.25 s the alpha is half of fadeAlpha. If fadeTime is 0 the loop is skipped and
    /// the scene loads at once.
    /// </summary>
    public IEnumerator ChangeScene(string scene, Image fade_image)
    {
        var color = fadeColor;
        color.a = 0.0f;
        fade_image.gameObject.SetActive(true);
        fade_image.color = color;
        var time = 0.0f;
        while (time < fadeTime)
        {
            time += Time.deltaTime;
            if (time >= fadeTime)
            {
                time = fadeTime;
            }
            color.a = Mathf.Lerp(0.0f, fadeAlpha, time / fadeTime);
            fade_image.color = color;
            // The volume scale falls with the fade, from 1 down to 0.
            music.SetVolumeScale(1.0f - time / fadeTime);
            yield return null;
        }
        color.a = fadeAlpha;
        fade_image.color = color;

        // The music is reconfigured to restore its volume, and input handlers are cleared
        // before loading, so nothing set up in this scene runs in the next one.
        music.Configure(true);
        Platform.ClearHandlers();
        SceneManager.LoadScene(scene);
    }

    /// <summary>
    /// Starts a fresh round: counters, lives, state and time stop all return to their start values
    /// before the components reset.
    /// </summary>
    public void Reset(bool rebuild)
    {
        _score = 0;
        _time = 0.0f;
        _lives = startingLives;

        _nuts = 0;
        _hits = 0;
        _parachuters = 0;
        _bounces = 0;

        _state = WorldState.Playing;

        _timeStopTimeout = 0.0f;
        _timeStopDivisor = 1.0f;
        _timeStopTotal = 0.0f;
        _timeStopped = false;

        // Resumes weather that a time stop may have paused in the previous round.
        if (_particles != null)
        {
            _particles.Play();
        }

        ++_number;

        backdrop.Reset();
        if (!rebuild)
        {
            critters.Reset();
        }
        flowers.Reset(FoliageType.Flower);
        grass.Reset(FoliageType.Grass);
        obstacles.Reset();
        slingshot.Reset();
        // Menu worlds skip powerups, the game UI and the start sound, and only switch the Steam
        // action set.
        if (type != WorldType.Menu)
        {
            if (Platform.HasSteamInput)
            {
                SteamManager.SetActionSet(ActionSetType.InGame);
            }
            if (Platform.HasGamepadInput)
            {
                // Clears any disconnect seen before the round, so Update does not pause the new
                // round at once.
                Platform.HasGamepadDisconnected = false;
            }
            powerups.Reset();
            gameUI.UpdateLives(0, _lives, false, false);
            gameUI.UpdateScore(_score, false);
            if (_settings.Sound != SoundLevel.Off)
            {
                _source.PlayOneShot(startSound, 0.5f);
            }
        }
        else
        {
            if (Platform.HasSteamInput)
            {
                SteamManager.SetActionSet(ActionSetType.MainMenu);
            }
        }
    }

    /// <summary>
    /// Only leaves Paused or Modal. The clock is restored with the remaining fraction, which is 0/1
    /// = 0 when no stop is active. The tutorial has no game UI to toggle.
    /// </summary>
    public void Resume()
    {
        if (_state == WorldState.Paused || _state == WorldState.Modal)
        {
            _state = WorldState.Playing;
            if (Platform.HasSteamInput)
            {
                SteamManager.SetActionSet(ActionSetType.InGame);
            }
            if (type != WorldType.Tutorial)
            {
                gameUI.TogglePauseUI(false, false);
                gameUI.ToggleGameUI(true);
                gameUI.UpdateClock(_timeStopped, _timeStopTimeout / _timeStopDivisor);
            }
        }
    }

    /// <summary>
    /// Only acts while Playing. The state becomes Paused or Modal as given, and disconnect is
    /// passed to the pause UI so it can show the reason.
    /// </summary>
    public void Pause(WorldState state, bool disconnect)
    {
        if (_state == WorldState.Playing)
        {
            _state = state;
            if (Platform.HasSteamInput)
            {
                SteamManager.SetActionSet(ActionSetType.MainMenu);
            }
            if (type != WorldType.Tutorial)
            {
                gameUI.TogglePauseUI(true, disconnect);
                gameUI.ToggleGameUI(false);
                gameUI.UpdateClock(false, 0.0f);
            }
        }
    }

    /// <summary>
    /// Reset(false) keeps the current scenery and resets critters. The pause and game-over panels
    /// are then hidden.
    /// </summary>
    public void Restart()
    {
        Reset(false);
        gameUI.TogglePauseUI(false, false);
        gameUI.ToggleOverUI(false);
        gameUI.ToggleGameUI(true);
    }

    /// <summary>
    /// Ignored in the menu world. Both the old and new totals go to Platform.ReportScore.
    /// </summary>
    public void UpdateScore(int score)
    {
        if (type == WorldType.Menu)
        {
            return;
        }

        var previous = _score;
        _score += score;
        Platform.ReportScore(previous, _score);
        gameUI.UpdateScore(_score, _pulseUI);
    }

    /// <summary>
    /// Ignored in the menu world. A loss plays the life sound whenever sound is on, even in the
    /// tutorial.
    /// </summary>
    public void UpdateLives(int change)
    {
        if (type == WorldType.Menu)
        {
            return;
        }

        if (change < 0 && _settings.Sound != SoundLevel.Off)
        {
            _source.PlayOneShot(lifeSound, 0.5f);
        }

        // In the tutorial the last life is never lost. The life icon pulses instead.
        if (type == WorldType.Tutorial && (_lives == 1 && change < 0))
        {
            gameUI.PulseLife(0);
            return;
        }

        var lives = _lives;
        _lives += change;
        // The Robust check uses the value before clamping. For example, 5 lives plus 2 reports it
        // even if maxLives then clamps the total to 6.
        if (lives < 6 && _lives >= 6)
        {
            Platform.ReportAchievement(AchievementType.Robust, true);
        }
        if (_lives < 0)
        {
            _lives = 0;
        }
        else if (_lives > maxLives)
        {
            _lives = maxLives;
        }

        // The UI updates only on a real change, so gaining a life while already at maxLives shows
        // nothing.
        if (lives != _lives)
        {
            gameUI.UpdateLives(lives, _lives, true, _pulseUI);
        }
        // Game over: AddGame records the round and returns its place, the platform gets the
        // totals, and the score is posted online only when sharing is on and the account is
        // authenticated.
        if (_lives == 0)
        {
            _state = WorldState.Over;
            if (Platform.HasSteamInput)
            {
                SteamManager.SetActionSet(ActionSetType.MainMenu);
            }

            var account = Platform.CurrentAccount();
            var high = new HighScore(account.Name, _score);

            var place = _stats.AddGame(
                _mode.name, high, _nuts,
                _hits, _bounces, (int)_time);

            Platform.ReportGame(
                _nuts, _parachuters,
                _theme.type != ThemeType.Park,
                high, _settings.ShareScores);

            if (_settings.ShareScores && account.Authenticated)
            {
                var post = StartCoroutine(
                    Scoreboard.PostScore(
                        gameUI.overScoreUI,
                        _mode.name, account.ID, high
                    )
                );
                // The posting coroutine is handed to the game-over score panel.
                gameUI.overScoreUI.PostScore(post);
            }

            gameUI.SetGameStats(_score, _nuts, _time, place);

            gameUI.ToggleOverUI(true);
            gameUI.ToggleGameUI(false);
        }
    }

    public void UpdateNuts(int count)
    {
        _nuts += count;
    }

    /// <summary>
    /// Keeps the best bounce count, not a sum, so 3 and then 2 leaves 3.
    /// </summary>
    public void UpdateBounces(int bounces)
    {
        _bounces = Mathf.Max(_bounces, bounces);
    }

    public void UpdateHits(bool parachuting)
    {
        ++_hits;
        if (parachuting)
        {
            ++_parachuters;
        }
    }

    /// <summary>
    /// Timeout and divisor are both set to the length, so the clock starts full at 1.0. A new call
    /// restarts the countdown but leaves _timeStopTotal growing.
    /// </summary>
    public void StopTime(int seconds)
    {
        _timeStopTimeout = seconds;
        _timeStopDivisor = seconds;
        _timeStopped = true;
        if (_particles != null)
        {
            _particles.Pause();
        }
        gameUI.UpdateClock(true, 1.0f);
    }

    /// <summary>
    /// Weather follows the setting but is forced off in the tutorial and on low-quality mobile. The
    /// matching system plays and the others are stopped and cleared. _particles points at the
    /// playing one, or null, for time stops to pause.
    /// </summary>
    public void ConfigureWeather()
    {
        var active = _settings.Weather;
        if (type == WorldType.Tutorial)
        {
            active = false;
        }
        if (active && Platform.IsMobilePlatform() && _settings.RenderQuality == SettingRenderQuality.Low)
        {
            active = false;
        }
        if (!active || _theme.weather == ThemeWeatherType.None)
        {
            flowerWeather.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
            rainWeather.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
            snowWeather.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
            _particles = null;
        }
        else if (_theme.weather == ThemeWeatherType.Rainy)
        {
            rainWeather.Play();
            _particles = rainWeather;
            flowerWeather.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
            snowWeather.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
        }
        else if (_theme.weather == ThemeWeatherType.Snowy)
        {
            snowWeather.Play();
            _particles = snowWeather;
            flowerWeather.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
            rainWeather.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
        }
        else if (_theme.weather == ThemeWeatherType.Flower)
        {
            flowerWeather.Play();
            _particles = flowerWeather;
            rainWeather.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
            snowWeather.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
        }
    }

    /// <summary>
    /// Each Input System callback acts only in the performed phase, so one press triggers its
    /// action once and not also on start or cancel.
    /// </summary>
    public void OnNavigateAction(InputAction.CallbackContext context)
    {
        if (!context.performed)
        {
            return;
        }
        HandleNavigation(context.ReadValue<Vector2>());
    }

    public void OnSubmitAction(InputAction.CallbackContext context)
    {
        if (!context.performed)
        {
            return;
        }
        // Submit passes a zero vector only so HandleNavigation can restore a selection if none
        // exists.
        HandleNavigation(Vector2.zero);
    }

    public void OnBackAction(InputAction.CallbackContext context)
    {
        if (!context.performed)
        {
            return;
        }
        HandleBackPause();
    }

    public void OnPageLeftAction(InputAction.CallbackContext context)
    {
        if (!context.performed)
        {
            return;
        }
        HandlePageLeft();
    }

    public void OnPageRightAction(InputAction.CallbackContext context)
    {
        if (!context.performed)
        {
            return;
        }
        HandlePageRight();
    }

    public void OnSoundAction(InputAction.CallbackContext context)
    {
        if (!context.performed)
        {
            return;
        }
        HandleSound();
    }

    public void OnMusicAction(InputAction.CallbackContext context)
    {
        if (!context.performed)
        {
            return;
        }
        HandleMusic();
    }

    public void OnScreenshotAction(InputAction.CallbackContext context)
    {
        if (!context.performed)
        {
            return;
        }
        // The file name uses local time formatted as yyyyMMdd-HHmmss, so captures made in the same
        // second share one name.
        ScreenCapture.CaptureScreenshot(string.Format("Screenshot-{0:yyyyMMdd-HHmmss}.png", System.DateTime.Now));
    }

    /// <summary>
    /// _bloom is null when no volume is assigned or its profile has no Bloom. The theme turns bloom
    /// on or off, and low-quality mobile forces it off.
    /// </summary>
    private void ConfigureBloom()
    {
        if (_bloom == null)
        {
            return;
        }
        var active = _theme.bloom;
        if (Platform.IsMobilePlatform() && _settings.RenderQuality == SettingRenderQuality.Low)
        {
            active = false;
        }
        _bloom.active = active;
    }

    /// <summary>
    /// Applies the current theme. Sky, sun and ground colors come first, then weather and bloom,
    /// then each component is configured against this world, then the Steam status, prompts and
    /// pulse flag. Reset runs last, so the round starts only after every component has the new
    /// theme.
    /// </summary>
    private void Configure(bool rebuild)
    {
        Camera.main.backgroundColor = _theme.skyColor;

        sun.useColorTemperature = true;
        sun.colorTemperature = _theme.sunTemperature;
        sun.intensity = _theme.sunIntensity;

        _groundMaterial.SetColor(_varBottom, _theme.groundBottomColor);
        _groundMaterial.SetColor(_varTop, _theme.groundTopColor);

        ConfigureWeather();
        ConfigureBloom();
        backdrop.Configure(this, rebuild);
        clouds.Configure(this, rebuild);
        critters.Configure(this, rebuild);
        flowers.Configure(this, FoliageType.Flower, rebuild);
        grass.Configure(this, FoliageType.Grass, rebuild);
        obstacles.Configure(this, rebuild);
        slingshot.Configure(this);
        if (type != WorldType.Menu)
        {
            powerups.Configure(this);
            gameUI.Configure(this);
            SteamManager.SetStatusInGame(_theme.name);
        }
        else
        {
            SteamManager.SetStatusMenu();
        }

        if (type == WorldType.Normal)
        {
            // Normal rounds show the slingshot prompt to gamepad players whom the stats mark as
            // beginners.
            if (Platform.HasGamepadInput && _stats.IsBeginner())
            {
                slingshot.ShowPrompt(true);
            }
        }
        else if (type == WorldType.Tutorial)
        {
            slingshot.ShowPrompt(false);
            tutorial.Configure(this);
        }

        _pulseUI = true;
        if (Platform.IsMobilePlatform() && _settings.RenderQuality == SettingRenderQuality.Low && type != WorldType.Tutorial)
        {
            _pulseUI = false;
        }

        Reset(rebuild);
    }

    /// <summary>
    /// Steam polling and Escape polling run every frame in any world and state. Everything after
    /// the early return applies only to a Normal world that is not over.
    /// </summary>
    private void Update()
    {
        if (Platform.HasSteamInput && !Platform.HasUnityGamepadInput)
        {
            UpdateSteamInput();
        }

        if (_manualBackPolling && Keyboard.current.escapeKey.wasPressedThisFrame)
        {
            HandleBackPause();
        }

        if (_state == WorldState.Over || type != WorldType.Normal)
        {
            return;
        }

        if (_state == WorldState.Playing)
        {
            // An open overlay pauses as Modal. The Modal branch below resumes as soon as the
            // overlay closes.
            if (SteamManager.OverlayOpen)
            {
                Pause(WorldState.Modal, false);
                return;
            }
            if (Platform.HasGamepadDisconnected)
            {
                Platform.HasGamepadDisconnected = false;
                Pause(WorldState.Paused, true);
                return;
            }

            // Round time, the time-stop countdown and the stop total all advance only while
            // Playing.
            _time += Time.deltaTime;
            if (_timeStopped)
            {
                _timeStopTimeout -= Time.deltaTime;
                _timeStopTotal += Time.deltaTime;
                // Once stopped time across the round reaches 30 seconds, Timelord is reported on
                // every later stopped frame.
                if (_timeStopTotal >= 30.0f)
                {
                    Platform.ReportAchievement(AchievementType.Timelord, true);
                }
                // For example, after StopTime(5) the clock fraction falls from 1 to 0 over 5
                // seconds. The stop then ends and the weather resumes.
                if (_timeStopTimeout < 0.0f)
                {
                    _timeStopTimeout = 0.0f;
                    _timeStopped = false;
                    if (_particles != null)
                    {
                        _particles.Play();
                    }
                }
                gameUI.UpdateClock(_timeStopped, _timeStopTimeout / _timeStopDivisor);
            }
        }
        else if (_state == WorldState.Modal)
        {
            if (!SteamManager.OverlayOpen)
            {
                Resume();
            }
        }
    }

    /// <summary>
    /// Nothing runs when SteamManager.UpdateInput returns false. Only one direction is taken per
    /// frame, in the order up, down, left, right. Select first restores a selection and then sends
    /// submit to it. The navigation move is sent last, after back, page, sound, music and pause
    /// have been handled.
    /// </summary>
    private void UpdateSteamInput()
    {
        if (!SteamManager.UpdateInput())
        {
            return;
        }

        bool nav = false;
        if (SteamManager.CheckAction(ActionType.MenuUp)) {
            _axisEvent.Reset();
            _axisEvent.moveDir = MoveDirection.Up;
            _axisEvent.moveVector = Vector2.up;
            nav = true;
        }
        else if (SteamManager.CheckAction(ActionType.MenuDown)) {
            _axisEvent.Reset();
            _axisEvent.moveDir = MoveDirection.Down;
            _axisEvent.moveVector = Vector2.down;
            nav = true;
        }
        else if (SteamManager.CheckAction(ActionType.MenuLeft)) {
            _axisEvent.Reset();
            _axisEvent.moveDir = MoveDirection.Left;
            _axisEvent.moveVector = Vector2.left;
            nav = true;
        }
        else if (SteamManager.CheckAction(ActionType.MenuRight)) {
            _axisEvent.Reset();
            _axisEvent.moveDir = MoveDirection.Right;
            _axisEvent.moveVector = Vector2.right;
            nav = true;
        }
        if (SteamManager.CheckAction(ActionType.MenuSelect))
        {
            HandleNavigation(Vector2.zero);
            _baseEvent.Reset();
            _baseEvent.selectedObject = EventSystem.current.currentSelectedGameObject;
            ExecuteEvents.Execute(_baseEvent.selectedObject, _axisEvent, ExecuteEvents.submitHandler);
        }
        if (SteamManager.CheckAction(ActionType.MenuBack))
        {
            HandleBackPause();
        }
        if (SteamManager.CheckAction(ActionType.MenuPageLeft))
        {
            HandlePageLeft();
        }
        if (SteamManager.CheckAction(ActionType.MenuPageRight))
        {
            HandlePageRight();
        }
        if (SteamManager.CheckAction(ActionType.Sound))
        {
            HandleSound();
        }
        if (SteamManager.CheckAction(ActionType.Music))
        {
            HandleMusic();
        }
        if (SteamManager.CheckAction(ActionType.Pause))
        {
            HandleBackPause();
        }
        if (nav)
        {
            HandleNavigation(_axisEvent.moveVector);
            _axisEvent.selectedObject = EventSystem.current.currentSelectedGameObject;
            ExecuteEvents.Execute(_axisEvent.selectedObject, _axisEvent, ExecuteEvents.moveHandler);
        }
    }

    /// <summary>
    /// In the menu or while paused, an empty selection is filled with the root UI object so later
    /// moves have a target. After game over the direction goes to the score panel. During play it
    /// does nothing.
    /// </summary>
    private void HandleNavigation(Vector2 direction)
    {
        if (type == WorldType.Menu)
        {
            if (EventSystem.current.currentSelectedGameObject != null)
            {
                return;
            }
            EventSystem.current.SetSelectedGameObject(mainMenuUI.gameObject);
        }
        else if (_state == WorldState.Paused)
        {
            if (EventSystem.current.currentSelectedGameObject != null)
            {
                return;
            }
            EventSystem.current.SetSelectedGameObject(gameUI.gameObject);
        }
        else if (_state == WorldState.Over)
        {
            gameUI.UpdateScore(direction);
        }
    }

    /// <summary>
    /// Paging works only in the menu or on the game-over screen. The same holds for
    /// HandlePageRight.
    /// </summary>
    private void HandlePageLeft()
    {
        if (type == WorldType.Menu)
        {
            mainMenuUI.OnPageLeftAction();
        }
        else if (_state == WorldState.Over)
        {
            gameUI.UpdatePage(-1);
        }
    }

    private void HandlePageRight()
    {
        if (type == WorldType.Menu)
        {
            mainMenuUI.OnPageRightAction();
        }
        else if (_state == WorldState.Over)
        {
            gameUI.UpdatePage(+1);
        }
    }

    /// <summary>
    /// Back in the tutorial declines while paused and skips while playing. In a Normal world it
    /// toggles pause. Once the round is over it does nothing outside the menu.
    /// </summary>
    private void HandleBackPause()
    {
        if (type == WorldType.Menu)
        {
            mainMenuUI.OnBackAction();
        }
        else if (type == WorldType.Tutorial)
        {
            if (_state == WorldState.Paused)
            {
                tutorial.ButtonDecline();
            }
            else if (_state == WorldState.Playing)
            {
                tutorial.ButtonSkip();
            }
        }
        else
        {
            if (_state == WorldState.Paused)
            {
                Resume();
            }
            else if (_state == WorldState.Playing)
            {
                Pause(WorldState.Paused, false);
            }
        }
    }

    /// <summary>
    /// Sound and music toggles are ignored in the menu. Elsewhere they press the game UI button and
    /// animate it as if clicked.
    /// </summary>
    private void HandleSound()
    {
        if (type == WorldType.Menu)
        {
            return;
        }
        gameUI.ButtonSound();
        gameUI.soundButton.Animate(true, false);
    }

    private void HandleMusic()
    {
        if (type == WorldType.Menu)
        {
            return;
        }
        gameUI.ButtonMusic();
        gameUI.musicButton.Animate(true, false);
    }

    /// <summary>
    /// Defaults to the first theme and mode, so both arrays must have at least one entry. The theme
    /// saved in settings replaces the default if a match exists.
    /// </summary>
    private void Start()
    {
        _theme = themes[0];
        _mode = modes[0];
        _baseEvent = new BaseEventData(EventSystem.current);
        _axisEvent = new AxisEventData(EventSystem.current);

        for (int i = 0; i < themes.Length; ++i)
        {
            if (themes[i].type != _settings.Theme)
            {
                continue;
            }
            _theme = themes[i];
            break;
        }

        Configure(false);
    }

    /// <summary>
    /// Runs before Start, so the settings, stats, material copy and shader IDs that Configure needs
    /// are ready when it runs.
    /// </summary>
    private void Awake()
    {
        _source = GetComponent<AudioSource>();
        _settings = Settings.Instance;
        _stats = Stats.Instance;
        _particles = null;

        _groundMaterial = new Material(groundMaterial);

        _varBottom = Shader.PropertyToID("_Bottom");
        _varTop = Shader.PropertyToID("_Top");

        if (volume)
        {
            // TryGet leaves _bloom null when the profile has no Bloom, and ConfigureBloom then
            // does nothing.
            volume.profile.TryGet(out _bloom);
        }

        _number = 0;

        _pulseUI = false;
        _manualBackPolling = false;

        // The renderer uses the copied material, so the theme colors set in Configure show on the
        // ground.
        ground.sharedMaterial = _groundMaterial;
    }
}
