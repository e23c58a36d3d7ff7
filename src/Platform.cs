using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// What the platform offers: input devices, quitting, the version, the signed-in account and its
/// achievements. This build runs without Steam, so accounts are local or the phones' services.
/// </summary>
public static class Platform
{
    private const int _CenturionScore = 100;

    private static Account _account;
    private static readonly List<Achievement> _achievements = new List<Achievement>();

    public static bool HasGamepadInput { get { return HasUnityGamepadInput || HasSteamInput; } }

    public static bool HasUnityGamepadInput { get { return Gamepad.current != null; } }

    public static bool HasSteamInput { get { return false; } }

    public static bool HasTouchInput { get; set; }

    /// <summary>
    /// Set when a gamepad is removed; the round clears it as it pauses.
    /// </summary>
    public static bool HasGamepadDisconnected { get; set; }

    public static ControllerType ActiveControllerType
    {
        get { return HasGamepadInput ? ControllerType.Gamepad : ControllerType.Keyboard; }
    }

    public static List<Achievement> Achievements { get { return _achievements; } }

    public static bool IsMobilePlatform()
    {
        return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
    }

    public static bool CanQuit()
    {
        return !IsMobilePlatform();
    }

    public static void Quit()
    {
        Application.Quit();
    }

    public static string BuildString()
    {
        return "v" + Application.version;
    }

    public static void ConfigureGamepad()
    {
        InputSystem.onDeviceChange -= OnDeviceChange;
        InputSystem.onDeviceChange += OnDeviceChange;
    }

    public static void ClearHandlers()
    {
        InputSystem.onDeviceChange -= OnDeviceChange;
    }

    public static Account CurrentAccount()
    {
        return _account;
    }

    /// <summary>
    /// Signs in the platform's account and loads its achievements. The result names what the menu
    /// must ask first: a name for an editable account without one, then sharing consent.
    /// </summary>
    public static AuthenticationResult Authenticate()
    {
        if (IsMobilePlatform())
        {
            _account = new Account(Application.platform == RuntimePlatform.Android ? AccountType.PlayStore : AccountType.GameCenter);
            Social.localUser.Authenticate(success =>
            {
                _account.SetSocialUser(Social.localUser);
                if (success)
                {
                    Social.LoadAchievements(LoadSocialAchievements);
                }
            });
        }
        else
        {
            _account = new Account(AccountType.Local);
            foreach (var achievement in _achievements)
            {
                achievement.LoadLocal();
            }
        }

        if (_account.Editable && !_account.HasName)
        {
            return AuthenticationResult.Name;
        }
        if (!Settings.Instance.ShareScoresConsent)
        {
            return AuthenticationResult.ScoreSharing;
        }
        return AuthenticationResult.Done;
    }

    public static void SetAchievements(AchievementDefinition[] definitions)
    {
        _achievements.Clear();
        foreach (var definition in definitions)
        {
            _achievements.Add(new Achievement(definition.type, definition.id, definition));
        }
    }

    public static void ReportAchievement(AchievementType type, bool flush)
    {
        var achievement = Find(type);
        if (achievement != null)
        {
            achievement.SetCompleted(_account.Type, flush);
        }
    }

    /// <summary>
    /// Centurion: a round's score reaches 100.
    /// </summary>
    public static void ReportScore(int previous, int score)
    {
        if (previous < _CenturionScore && score >= _CenturionScore)
        {
            ReportAchievement(AchievementType.Centurion, true);
        }
    }

    /// <summary>
    /// Collector counts nuts and Paratrooper parachuters over all rounds; Tourist is a round played
    /// in a theme other than the first. The high score and the share flag reach no rule.
    /// </summary>
    public static void ReportGame(int nuts, int parachuters, bool themed, HighScore high, bool share)
    {
        Increment(AchievementType.Collector, nuts);
        Increment(AchievementType.Paratrooper, parachuters);
        if (themed)
        {
            ReportAchievement(AchievementType.Tourist, true);
        }
    }

    private static void Increment(AchievementType type, int amount)
    {
        var achievement = Find(type);
        if (achievement != null && amount > 0)
        {
            achievement.IncrementProgress(_account.Type, amount, true);
        }
    }

    private static Achievement Find(AchievementType type)
    {
        return _achievements.Find(a => a.Type == type);
    }

    private static void LoadSocialAchievements(UnityEngine.SocialPlatforms.IAchievement[] loaded)
    {
        foreach (var social in loaded)
        {
            var achievement = _achievements.Find(a => a.MatchesID(social.id));
            if (achievement != null)
            {
                achievement.LoadSocial(social);
            }
        }
    }

    private static void OnDeviceChange(InputDevice device, InputDeviceChange change)
    {
        if (device is Gamepad && change == InputDeviceChange.Removed)
        {
            HasGamepadDisconnected = true;
        }
    }
}
