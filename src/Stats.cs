using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Per mode: a short best-first list of high scores and the totals of every game played, kept in
/// PlayerPrefs.
/// </summary>
public class Stats
{
    /// <summary>
    /// One mode's record.
    /// </summary>
    public class ModeStats
    {
        public List<HighScore> highScores = new List<HighScore>();
        public int games;
        public int nuts;
        public int hits;
        public int bounces;
        public int time;
    }

    private const int _MaxHighScores = 10;
    private const int _BeginnerGames = 3;

    private static Stats _instance;

    public static Stats Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new Stats();
            }
            return _instance;
        }
    }

    private readonly Dictionary<string, ModeStats> _modes = new Dictionary<string, ModeStats>();

    /// <summary>
    /// The loaded record of a mode, loading it first if needed.
    /// </summary>
    public ModeStats Get(string mode)
    {
        Load(mode, false);
        return _modes[mode];
    }

    /// <summary>
    /// Reads a mode's record from PlayerPrefs; without reload, a mode already loaded is kept.
    /// </summary>
    public void Load(string mode, bool reload)
    {
        if (!reload && _modes.ContainsKey(mode))
        {
            return;
        }
        var stats = new ModeStats();
        stats.games = PlayerPrefs.GetInt("stats" + mode + "Games", 0);
        stats.nuts = PlayerPrefs.GetInt("stats" + mode + "Nuts", 0);
        stats.hits = PlayerPrefs.GetInt("stats" + mode + "Hits", 0);
        stats.bounces = PlayerPrefs.GetInt("stats" + mode + "Bounces", 0);
        stats.time = PlayerPrefs.GetInt("stats" + mode + "Time", 0);
        for (int i = 0; PlayerPrefs.HasKey("stats" + mode + "Score" + i); ++i)
        {
            stats.highScores.Add(new HighScore(
                PlayerPrefs.GetString("stats" + mode + "Name" + i),
                PlayerPrefs.GetInt("stats" + mode + "Score" + i)));
        }
        _modes[mode] = stats;
    }

    /// <summary>
    /// Records a finished game and saves. Returns the score's place in the high score list, from 0,
    /// or -1 when it did not make the list.
    /// </summary>
    public int AddGame(string mode, HighScore high, int nuts, int hits, int bounces, int time)
    {
        var stats = Get(mode);
        stats.games += 1;
        stats.nuts += nuts;
        stats.hits += hits;
        stats.bounces = Mathf.Max(stats.bounces, bounces);
        stats.time += time;

        var place = 0;
        while (place < stats.highScores.Count && stats.highScores[place].score >= high.score)
        {
            ++place;
        }
        if (place < _MaxHighScores)
        {
            stats.highScores.Insert(place, high);
            if (stats.highScores.Count > _MaxHighScores)
            {
                stats.highScores.RemoveAt(_MaxHighScores);
            }
        }
        else
        {
            place = -1;
        }

        PlayerPrefs.SetInt("stats" + mode + "Games", stats.games);
        PlayerPrefs.SetInt("stats" + mode + "Nuts", stats.nuts);
        PlayerPrefs.SetInt("stats" + mode + "Hits", stats.hits);
        PlayerPrefs.SetInt("stats" + mode + "Bounces", stats.bounces);
        PlayerPrefs.SetInt("stats" + mode + "Time", stats.time);
        for (int i = 0; i < stats.highScores.Count; ++i)
        {
            PlayerPrefs.SetString("stats" + mode + "Name" + i, stats.highScores[i].name);
            PlayerPrefs.SetInt("stats" + mode + "Score" + i, stats.highScores[i].score);
        }
        PlayerPrefs.Save();
        return place;
    }

    /// <summary>
    /// True for the first few games of all loaded modes together.
    /// </summary>
    public bool IsBeginner()
    {
        var games = 0;
        foreach (var stats in _modes.Values)
        {
            games += stats.games;
        }
        return games < _BeginnerGames;
    }
}
