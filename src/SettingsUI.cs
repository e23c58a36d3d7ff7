using UnityEngine;
using TMPro;

/// <summary>
/// Settings page: shows the settings and changes them, each change saved at once. The theme goes
/// through the menu's World, so the scene behind the menu follows it.
/// </summary>
public class SettingsUI : PageUI
{
    [Header("Components")]
    public MainMenuUI mainMenuUI;
    public World world;
    public TextMeshProUGUI sound;
    public TextMeshProUGUI music;
    public TextMeshProUGUI weather;
    public TextMeshProUGUI quality;
    public TextMeshProUGUI theme;
    public TextMeshProUGUI share;

    private Settings _settings;

    public void ButtonSound()
    {
        _settings.Sound = (SoundLevel)(((int)_settings.Sound + 1) % 3);
        Apply();
    }

    public void ButtonMusic()
    {
        _settings.Music = !_settings.Music;
        world.music.Configure(false);
        Apply();
    }

    public void ButtonWeather()
    {
        _settings.Weather = !_settings.Weather;
        world.ConfigureWeather();
        Apply();
    }

    public void ButtonQuality()
    {
        _settings.RenderQuality = _settings.RenderQuality == SettingRenderQuality.Low ? SettingRenderQuality.High : SettingRenderQuality.Low;
        world.SetTheme(_settings.Theme);
        Apply();
    }

    /// <summary>
    /// Steps to the World's next theme, wrapping after the last.
    /// </summary>
    public void ButtonTheme()
    {
        int index = System.Array.IndexOf(world.themes, world.CurrentTheme);
        _settings.Theme = world.themes[(index + 1) % world.themes.Length].type;
        world.SetTheme(_settings.Theme);
        Apply();
    }

    public void ButtonShare()
    {
        _settings.ShareScores = !_settings.ShareScores;
        _settings.ShareScoresConsent = true;
        Apply();
    }

    /// <summary>
    /// Opens the Name dialog with the current name and sharing choice; only an editable account has
    /// a name to change.
    /// </summary>
    public void ButtonName()
    {
        Account account = Platform.CurrentAccount();
        if (!account.Editable)
            return;

        mainMenuUI.nameField.text = account.Name;
        mainMenuUI.nameShareToggle.isOn = _settings.ShareScores;
        mainMenuUI.ShowModal(MainMenuUIModal.Name);
    }

    public void ButtonReset()
    {
        mainMenuUI.ShowModal(MainMenuUIModal.Reset);
    }

    public override void SetPage(int page, bool navigation)
    {
        sound.text = _settings.Sound.ToString();
        music.text = _settings.Music ? "On" : "Off";
        weather.text = _settings.Weather ? "On" : "Off";
        quality.text = _settings.RenderQuality.ToString();
        theme.text = world.CurrentTheme.name;
        share.text = _settings.ShareScores ? "On" : "Off";
    }

    public override void UpdatePage(int amount, bool navigation)
    { }

    public override void Navigate(Vector2 direction)
    { }

    public override void Submit()
    { }

    public override bool UpdateOrientation(bool vertical)
    {
        return false;
    }

    private void Apply()
    {
        _settings.Save();
        SetPage(0, false);
    }

    private void Awake()
    {
        _settings = Settings.Instance;
    }
}
