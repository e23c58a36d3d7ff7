using UnityEngine;

/// <summary>
/// The player's settings, loaded once from PlayerPrefs; Save writes them back. The saved version
/// tells an update apart from a first start, so ShowInfo holds after an update until ClearInfo.
/// </summary>
public class Settings
{
    private const int _Version = 2;

    private static Settings _instance;

    public static Settings Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new Settings();
            }
            return _instance;
        }
    }

    public SoundLevel Sound { get; set; }
    public bool Music { get; set; }
    public bool Weather { get; set; }
    public SettingRenderQuality RenderQuality { get; set; }
    public ThemeType Theme { get; set; }
    public bool ShareScores { get; set; }
    public bool ShareScoresConsent { get; set; }
    public bool TutorialSeen { get; set; }

    /// <summary>
    /// The version that the saved settings were last shown the update info for.
    /// </summary>
    private int _version;

    public bool ShowInfo { get { return _version != _Version; } }

    private Settings()
    {
        // A first start has nothing saved, so it has no update to tell of.
        _version = PlayerPrefs.GetInt("settingsVersion", PlayerPrefs.HasKey("settingsSound") ? 1 : _Version);
        Sound = (SoundLevel)PlayerPrefs.GetInt("settingsSound", (int)SoundLevel.Full);
        Music = PlayerPrefs.GetInt("settingsMusic", 1) != 0;
        Weather = PlayerPrefs.GetInt("settingsWeather", 1) != 0;
        RenderQuality = (SettingRenderQuality)PlayerPrefs.GetInt("settingsRenderQuality", (int)SettingRenderQuality.High);
        Theme = (ThemeType)PlayerPrefs.GetInt("settingsTheme", (int)ThemeType.Park);
        ShareScores = PlayerPrefs.GetInt("settingsShareScores", 0) != 0;
        ShareScoresConsent = PlayerPrefs.GetInt("settingsShareScoresConsent", 0) != 0;
        TutorialSeen = PlayerPrefs.GetInt("settingsTutorialSeen", 0) != 0;
    }

    public void ClearInfo()
    {
        _version = _Version;
        Save();
    }

    public void Save()
    {
        PlayerPrefs.SetInt("settingsVersion", _version);
        PlayerPrefs.SetInt("settingsSound", (int)Sound);
        PlayerPrefs.SetInt("settingsMusic", Music ? 1 : 0);
        PlayerPrefs.SetInt("settingsWeather", Weather ? 1 : 0);
        PlayerPrefs.SetInt("settingsRenderQuality", (int)RenderQuality);
        PlayerPrefs.SetInt("settingsTheme", (int)Theme);
        PlayerPrefs.SetInt("settingsShareScores", ShareScores ? 1 : 0);
        PlayerPrefs.SetInt("settingsShareScoresConsent", ShareScoresConsent ? 1 : 0);
        PlayerPrefs.SetInt("settingsTutorialSeen", TutorialSeen ? 1 : 0);
        PlayerPrefs.Save();
    }
}
