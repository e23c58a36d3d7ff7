/*
 * Account and Achievement hold the player's identity and achievement progress for whichever
 * platform is active. A local Account takes its IDs from the Unity Analytics user ID and its name
 * from PlayerPrefs. Steam and social accounts start empty and are filled in by SetSteamUser or
 * SetSocialUser. Each Achievement counts progress as an integer out of its definition's increment
 * count and derives a 0–100 percent from it. Callers pass an AccountType to choose between
 * PlayerPrefs and Social.ReportProgress when loading or saving.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class Account
{
    private string _baseID;
    /// <summary>
    /// _baseID is the raw platform ID. _id is that ID with a platform prefix: "lcl.", "stm.",
    /// "and.", "ios." or "und.".
    /// </summary>
    private string _id;
    private string _name;
    private AccountType _type;

    private bool _hasName;
    private bool _canEdit;
    private bool _authenticated;
    private bool _underage;

    public string BaseID { get { return _baseID; } }

    public string ID { get { return _id; } }

    public string Name { get { return _name; } }

    public AccountType Type { get { return _type; } }

    public bool Editable { get { return _canEdit; } }

    public bool HasName { get { return _hasName; } }

    public bool Authenticated { get { return _authenticated; } }

    private static string _NameKey = "localName";
    private static string _DefaultName = "Anonymous";
    /// <summary>
    /// The 30-character cap is applied only when the constructor reads the stored name. SetName
    /// stores the name as given.
    /// </summary>
    private static int _MaxNameLength = 30;

    public Account(AccountType type)
    {
        _type = type;
        if (_type == AccountType.Local)
        {
            // A local account is ready at once: it is authenticated and editable, and both IDs
            // come from the analytics user ID.
            _baseID = UnityEngine.Analytics.AnalyticsSessionInfo.userId;
            _id = "lcl." + UnityEngine.Analytics.AnalyticsSessionInfo.userId;
            _canEdit = true;
            _authenticated = true;
            _underage = false;

            // _hasName records whether a name was ever saved. When none was, GetString returns
            // "Anonymous".
            _hasName = PlayerPrefs.HasKey(_NameKey);
            string localName = PlayerPrefs.GetString(_NameKey, _DefaultName);
            // For example, a stored 45-character name keeps its first 30 characters, and a
            // 10-character name is kept whole.
            _name = localName.Substring(0, Math.Min(_MaxNameLength, localName.Length));
        }
        else
        {
            // Other account types start unauthenticated, uneditable and blank until a Set...User
            // call fills them in.
            _baseID = "";
            _id = "";
            _name = "";
            _hasName = false;
            _canEdit = false;
            _authenticated = false;
            _underage = false;
        }
    }

    /// <summary>
    /// On success the platform supplies the name and it cannot be edited, so base_id "123" gives ID
    /// "stm.123". On failure every identity field is cleared.
    /// </summary>
    public void SetSteamUser(bool authenticated, string name, string base_id)
    {
        _authenticated = authenticated;
        if (_authenticated)
        {
            _hasName = true;
            _canEdit = false;
            _underage = false;
            _name = name;
            _baseID = base_id;
            _id = "stm." + _baseID;
        }
        else
        {
            _hasName = false;
            _canEdit = false;
            _underage = false;
            _name = "";
            _baseID = "";
            _id = "";
        }
    }

    /// <summary>
    /// Unlike SetSteamUser, an unauthenticated user changes only _authenticated and leaves the
    /// previous name and IDs in place. The ID prefix depends on the account type given to the
    /// constructor.
    /// </summary>
    public void SetSocialUser(ILocalUser user)
    {
        _authenticated = user.authenticated;
        if (_authenticated)
        {
            _hasName = true;
            _canEdit = false;
            _underage = user.underage;
            _name = user.userName;
            _baseID = user.id;
            if (_type == AccountType.PlayStore)
            {
                _id = "and." + user.id;
            }
            else if (_type == AccountType.GameCenter)
            {
                _id = "ios." + user.id;
            }
            else
            {
                _id = "und." + user.id;
            }
        }
    }

    /// <summary>
    /// Returns the name now in effect. A non-editable account ignores the argument and returns its
    /// current name. An empty string becomes "Anonymous" before it is written to PlayerPrefs and
    /// flushed. A null argument throws at the Length check.
    /// </summary>
    public string SetName(string name)
    {
        if (!_canEdit)
        {
            return _name;
        }
        if (name.Length == 0)
        {
            name = _DefaultName;
        }
        _name = name;
        _hasName = true;
        PlayerPrefs.SetString(_NameKey, _name);
        PlayerPrefs.Save();
        return _name;
    }
}

public class Achievement
{
    private AchievementType _type;
    private string _title;
    private string _description;
    /// <summary>
    /// _increments is the number of steps needed to finish. _progress stays between 0 and this
    /// value.
    /// </summary>
    private int _increments;

    private Sprite _imageComplete;
    private Sprite _imageIncomplete;
    private Color _color;

    private string _localID;
    private string _androidID;
    private string _iosID;
    private string _steamID;
    private string _steamStatID;

    /// <summary>
    /// _percent is 0–100. _time is the last update in Unix seconds, used to order completed
    /// achievements.
    /// </summary>
    private double _percent;
    private int _progress;
    private int _time;

    /// <summary>
    /// PlayerPrefs keys are built from the local ID, so id "x" gives "localAProgressx" and
    /// "localAUpdatex".
    /// </summary>
    private static string _ProgressKeyFmt = "localAProgress{0}";
    private static string _UpdateKeyFmt = "localAUpdate{0}";

    public AchievementType Type { get { return _type; } }

    public double PercentCompleted { get { return _percent; } }

    public bool IsCompleted { get { return _progress >= _increments; } }

    public int Time { get { return _time; } }

    public string Title { get { return _title; } }

    public string Description { get { return _description; } }

    public Sprite Image { get { return IsCompleted ? _imageComplete : _imageIncomplete; } }

    public Sprite ImageCompleted { get { return _imageComplete; } }

    /// <summary>
    /// Comparison for sorting. Incomplete achievements come before completed ones. Completed ones
    /// are ordered newest first by _time. Incomplete ones are ordered by higher percent first, then
    /// by local ID. For example, a at 50% and b at 20% gives -1, so a sorts first.
    /// </summary>
    public static int Compare(Achievement a, Achievement b)
    {
        if (a.IsCompleted && !b.IsCompleted)
        {
            return 1;
        }
        if (!a.IsCompleted && b.IsCompleted)
        {
            return -1;
        }
        if (a.IsCompleted && b.IsCompleted)
        {
            return b._time.CompareTo(a._time);
        }
        if (a.PercentCompleted > b.PercentCompleted)
        {
            return -1;
        }
        if (a.PercentCompleted < b.PercentCompleted)
        {
            return +1;
        }
        return String.Compare(a._localID, b._localID);
    }

    /// <summary>
    /// Progress, percent and time start at zero until LoadLocal, LoadSocial or LoadSteam runs.
    /// </summary>
    public Achievement(AchievementType type, string id, AchievementDefinition definition)
    {
        _type = type;
        _title = definition.title;
        _description = definition.description;
        _imageComplete = definition.imageComplete;
        _imageIncomplete = definition.imageIncomplete;
        _color = definition.color;
        _localID = id;
        _androidID = definition.android;
        _iosID = definition.ios;
        _steamID = definition.steam;
        _steamStatID = definition.steamStat;
        _increments = definition.increments;
        _progress = 0;
        _percent = 0.0;
        _time = 0;
    }

    /// <summary>
    /// Matches the local, Android, iOS or Steam ID. The Steam stat ID is not checked.
    /// </summary>
    public bool MatchesID(string id)
    {
        if (_localID == id || _androidID == id || _iosID == id || _steamID == id)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Clears progress in memory. When report is true, it also writes the zero to PlayerPrefs or
    /// reports 0% to Game Center or Play Store. Other account types change only memory.
    /// </summary>
    public void Reset(AccountType type, bool report)
    {
        _progress = 0;
        _percent = 0.0;
        if (report)
        {
            if (type == AccountType.Local)
            {
                SaveLocal();
            }
            else if (type == AccountType.GameCenter)
            {
                Social.ReportProgress(_iosID, _percent, OnAchievementSaved);
            }
            else if (type == AccountType.PlayStore)
            {
                Social.ReportProgress(_androidID, _percent, OnAchievementSaved);
            }
        }
    }

    /// <summary>
    /// An achievement already complete in memory keeps its progress, so a lower platform value
    /// cannot undo it. Otherwise the platform percent is clamped to 0–100, and _time is taken from
    /// the platform in every case.
    /// </summary>
    public void LoadSocial(IAchievement achievement)
    {
        if (_progress != _increments)
        {
            if (achievement.percentCompleted >= 100.0)
            {
                _percent = 100.0;
                _progress = _increments;
            }
            else if (achievement.percentCompleted <= 0.0)
            {
                _percent = 0.0;
                _progress = 0;
            }
            else
            {
                _percent = achievement.percentCompleted;
                // Truncates. With 5 increments, 40% gives (int)2.0 = 2, and 30% gives (int)1.5 =
                // 1.
                _progress = (int)(_percent * _increments * 0.01d);
            }
        }
        // The report date is converted to UTC Unix seconds and narrowed to int to match the
        // locally stored time.
        _time = (int)new DateTimeOffset(achievement.lastReportedDate.ToUniversalTime()).ToUnixTimeSeconds();
        Debug.Log("Loaded social achievement <" + achievement.id + ", " + _localID + "> with progress = <" + _percent.ToString() + ">");
    }

    /// <summary>
    /// Stored progress is clamped into [0, _increments] before the percent is derived. For example,
    /// 3 of 4 gives 75.
    /// </summary>
    public void LoadLocal()
    {
        _progress = PlayerPrefs.GetInt(String.Format(_ProgressKeyFmt, _localID), 0);
        if (_progress < 0)
        {
            _progress = 0;
        }
        if (_progress > _increments)
        {
            _progress = _increments;
        }
        _percent = (double)_progress / _increments * 100.0;
        _time = PlayerPrefs.GetInt(String.Format(_UpdateKeyFmt, _localID), 0);
        Debug.Log("Loaded local achievement <" + _localID + "> with progress = <" + _percent.ToString() + ">");
    }

    public void LoadSteam(SteamStat[] stats)
    {
        _progress = 0;
        _percent = 0.0;
        _time = 0;
        Debug.LogWarning("Loading Steam achievement <" + _steamID + " without steam");
    }

    /// <summary>
    /// Returns false without reporting anything when the achievement is already complete, so
    /// repeated calls report once. Otherwise it fills progress, stamps the current UTC time and
    /// saves or reports for the given account type.
    /// </summary>
    public bool SetCompleted(AccountType type, bool flush)
    {
        if (_progress == _increments)
        {
            return false;
        }
        _progress = _increments;
        _percent = 100.0;
        _time = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        if (type == AccountType.Local)
        {
            SaveLocal();
        }
        else if (type == AccountType.GameCenter)
        {
            Social.ReportProgress(_iosID, _percent, OnAchievementSaved);
        }
        else if (type == AccountType.PlayStore)
        {
            Social.ReportProgress(_androidID, _percent, OnAchievementSaved);
        }
        else if (type == AccountType.Steam)
        {
            Debug.LogWarning("Setting Steam achievement <" + _steamID + " without steam");
        }
        return true;
    }

    /// <summary>
    /// Returns false once complete. Otherwise the increment, which may be negative, is added and
    /// clamped. For example, 4 of 5 plus 3 gives 7, clamped to 5, so the percent is 100. With
    /// report false the change stays only in memory.
    /// </summary>
    public bool IncrementProgress(AccountType type, int increment, bool report)
    {
        if (_progress == _increments)
        {
            return false;
        }
        _progress += increment;
        if (_progress < 0)
        {
            _progress = 0;
        }
        if (_progress > _increments)
        {
            _progress = _increments;
        }
        _time = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();

        _percent = (double)_progress / _increments * 100.0;
        if (report)
        {
            if (type == AccountType.Local)
            {
                SaveLocal();
            }
            else if (type == AccountType.GameCenter)
            {
                Social.ReportProgress(_iosID, _percent, OnAchievementSaved);
            }
            else if (type == AccountType.PlayStore)
            {
                Social.ReportProgress(_androidID, _percent, OnAchievementSaved);
            }
        }
        return true;
    }

    /// <summary>
    /// Both keys are written and then PlayerPrefs.Save flushes them, so progress survives a crash
    /// right after completion.
    /// </summary>
    private void SaveLocal()
    {
        PlayerPrefs.SetInt(String.Format(_UpdateKeyFmt, _localID), _time);
        PlayerPrefs.SetInt(String.Format(_ProgressKeyFmt, _localID), _progress);
        PlayerPrefs.Save();
        Debug.Log("Saved local achievement <" + _localID + "> with progress = <" + _percent.ToString() + ">");
    }

    /// <summary>
    /// Callback for Social.ReportProgress. It only logs the result, so a failed report is not
    /// retried.
    /// </summary>
    private void OnAchievementSaved(bool success)
    {
        Debug.Log("Reported social achievement <" + _localID + "> with progress = <" + _percent.ToString() + "> and result = <" + success.ToString() + ">");
    }
}
