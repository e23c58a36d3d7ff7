using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// The round's HUD (score, lives, time-stop clock) with its pause screen (resume, sound, music,
/// menu) and its over screen (the round's stats and the local or global scores).
/// </summary>
public class GameUI : MonoBehaviour
{
    [Header("Game")]
    public GameObject game;
    public TextMeshProUGUI score;
    public Image[] lives;
    public GameObject clock;
    public TextMeshProUGUI clockText;
    public float pulseScale;
    public float pulseTime;

    [Header("Pause")]
    public GameObject pause;
    public GameObject disconnected;
    public ButtonUI soundButton;
    public ButtonUI musicButton;
    public TextMeshProUGUI soundText;
    public TextMeshProUGUI musicText;

    [Header("Over")]
    public GameObject over;
    public TextMeshProUGUI overScore;
    public TextMeshProUGUI overNuts;
    public TextMeshProUGUI overTime;
    public TextMeshProUGUI overPlace;
    public ScoreUI overScoreUI;
    public Image fadeImage;

    private World _world;
    private Settings _settings;
    /// <summary>
    /// The over screen's list: 0 local scores, 1 global.
    /// </summary>
    private int _page;
    private int _place;

    public void Configure(World world)
    {
        _world = world;
        UpdateSettings();
    }

    public void UpdateScore(int score, bool pulse)
    {
        this.score.text = score.ToString();
        if (pulse)
            StartCoroutine(Pulse(this.score.transform));
    }

    /// <summary>
    /// Scrolls the over screen's global scores: up, down, or home for no direction.
    /// </summary>
    public void UpdateScore(Vector2 direction)
    {
        if (_page == 0)
            return;

        if (direction.y > 0.0f)
            overScoreUI.ScrollGlobalUp();
        else if (direction.y < 0.0f)
            overScoreUI.ScrollGlobalDown();
        else if (direction.x == 0.0f)
            overScoreUI.ScrollHome();
    }

    /// <summary>
    /// Shows one image a life; a gained life pulses when animated.
    /// </summary>
    public void UpdateLives(int previous, int lives, bool animate, bool pulse)
    {
        for (int i = 0; i < this.lives.Length; i++)
            this.lives[i].gameObject.SetActive(i < lives);

        if (animate && pulse && lives > previous)
            PulseLife(lives - 1);
    }

    public void PulseLife(int index)
    {
        StartCoroutine(Pulse(lives[index].transform));
    }

    public void UpdateClock(bool stopped, float fraction)
    {
        clock.SetActive(stopped);
        clockText.text = string.Format("{0}%", Mathf.CeilToInt(fraction * 100.0f));
    }

    public void TogglePauseUI(bool show, bool disconnect)
    {
        pause.SetActive(show);
        disconnected.SetActive(show && disconnect);
    }

    public void ToggleGameUI(bool show)
    {
        game.SetActive(show);
    }

    public void ToggleOverUI(bool show)
    {
        over.SetActive(show);
    }

    /// <summary>
    /// place is the index of the round's score in the local high scores, or -1.
    /// </summary>
    public void SetGameStats(int score, int nuts, float time, int place)
    {
        overScore.text = score.ToString();
        overNuts.text = nuts.ToString();
        overTime.text = string.Format("{0}:{1:00}", (int)time / 60, (int)time % 60);
        overPlace.text = place >= 0 ? string.Format("New high score: #{0}", place + 1) : "";

        _place = place;
        _page = 0;
        overScoreUI.FillScoresLocal(_place);
    }

    /// <summary>
    /// Switches the over screen between the local and the global scores.
    /// </summary>
    public void UpdatePage(int amount)
    {
        _page = (_page + amount + 2) % 2;
        if (_page == 0)
            overScoreUI.FillScoresLocal(_place);
        else
            overScoreUI.FillScoresGlobal(GlobalScorePosition.Home, 0);
    }

    /// <summary>
    /// Steps the sound through Off, Game and Full.
    /// </summary>
    public void ButtonSound()
    {
        _settings.Sound = (SoundLevel)(((int)_settings.Sound + 1) % 3);
        _settings.Save();
        UpdateSettings();
    }

    public void ButtonMusic()
    {
        _settings.Music = !_settings.Music;
        _settings.Save();
        _world.music.Configure(false);
        UpdateSettings();
    }

    public void ButtonResume()
    {
        _world.Resume();
    }

    public void ButtonRestart()
    {
        _world.Restart();
    }

    public void ButtonMenu()
    {
        StartCoroutine(_world.ChangeScene("Menu", fadeImage));
    }

    private void UpdateSettings()
    {
        soundText.text = _settings.Sound.ToString();
        musicText.text = _settings.Music ? "On" : "Off";
    }

    private IEnumerator Pulse(Transform target)
    {
        float t = 0.0f;
        while (t < pulseTime)
        {
            float scale = Mathf.Lerp(pulseScale, 1.0f, t / pulseTime);
            target.localScale = new Vector3(scale, scale, 1.0f);
            t += Time.deltaTime;
            yield return null;
        }
        target.localScale = new Vector3(1.0f, 1.0f, 1.0f);
    }

    private void Awake()
    {
        _settings = Settings.Instance;
        // The previous scene cleared the input handlers, so the round sets up its own.
        Platform.ConfigureGamepad();
    }
}
