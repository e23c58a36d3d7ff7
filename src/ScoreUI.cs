using System.Collections.Generic;
using UnityEngine;
using TMPro;

/// <summary>
/// A list of score rows: the current mode's local high scores from Stats, or a screen of the global
/// leaderboard fetched through Scoreboard. The marked row is the new score or the account's own.
/// </summary>
public class ScoreUI : MonoBehaviour
{
    public World world;
    public ScoreRowUI[] rows;
    /// <summary>
    /// Shown in place of the rows while the leaderboard loads or when it cannot be reached.
    /// </summary>
    public TextMeshProUGUI message;
    /// <summary>
    /// Index 0 is the landscape button, 1 the portrait one; shown on the global list only.
    /// </summary>
    public ButtonUI[] scrollUp;
    public ButtonUI[] scrollDown;

    private bool _global;
    private bool _vertical;
    /// <summary>
    /// Rank of the first global row.
    /// </summary>
    private int _first;
    private Coroutine _post;
    private Coroutine _fetch;

    /// <summary>
    /// highlight is the index of the row to mark, or -1 for none.
    /// </summary>
    public void FillScoresLocal(int highlight)
    {
        _global = false;
        UpdateOrientation(_vertical);
        message.gameObject.SetActive(false);

        List<HighScore> scores = Stats.Instance.Get(world.CurrentMode.name).highScores;
        for (int i = 0; i < rows.Length; i++)
            SetRow(i, i + 1, i < scores.Count ? scores[i] : null, i == highlight);
    }

    /// <summary>
    /// Home lists the rows around the account's own place; Rank lists them from rank offset. While a
    /// posted score is on its way, its result fills the list instead.
    /// </summary>
    public void FillScoresGlobal(GlobalScorePosition position, int offset)
    {
        _global = true;
        UpdateOrientation(_vertical);
        ShowMessage(_post != null ? "Posting score..." : "Loading...");
        if (_post != null)
            return;

        if (_fetch != null)
            StopCoroutine(_fetch);

        int from = position == GlobalScorePosition.Home ? 0 : Mathf.Max(1, offset);
        _fetch = StartCoroutine(Scoreboard.FetchScores(this, world.CurrentMode.name, Platform.CurrentAccount().ID, from, rows.Length));
    }

    public void ScrollGlobalUp()
    {
        FillScoresGlobal(GlobalScorePosition.Rank, _first - rows.Length);
    }

    public void ScrollGlobalDown()
    {
        FillScoresGlobal(GlobalScorePosition.Rank, _first + rows.Length);
    }

    public void ScrollHome()
    {
        FillScoresGlobal(GlobalScorePosition.Home, 0);
    }

    /// <summary>
    /// Keeps the running post, so the global list waits for its result.
    /// </summary>
    public void PostScore(Coroutine post)
    {
        _post = post;
    }

    /// <summary>
    /// Scoreboard's result: first is the rank of the first score, own the account's rank or 0.
    /// </summary>
    public void SetGlobalScores(int first, int own, List<HighScore> scores)
    {
        _post = null;
        _fetch = null;
        _first = first;
        if (!_global)
            return;

        message.gameObject.SetActive(false);
        for (int i = 0; i < rows.Length; i++)
            SetRow(i, first + i, i < scores.Count ? scores[i] : null, first + i == own);
    }

    public void SetGlobalError(string error)
    {
        _post = null;
        _fetch = null;
        if (_global)
            ShowMessage("The leaderboard cannot be reached.");
    }

    public void UpdateOrientation(bool vertical)
    {
        _vertical = vertical;
        for (int i = 0; i < scrollUp.Length; i++)
        {
            scrollUp[i].gameObject.SetActive(_global && i == (vertical ? 1 : 0));
            scrollDown[i].gameObject.SetActive(_global && i == (vertical ? 1 : 0));
        }
    }

    private void ShowMessage(string text)
    {
        message.text = text;
        message.gameObject.SetActive(true);
        for (int i = 0; i < rows.Length; i++)
            rows[i].gameObject.SetActive(false);
    }

    private void SetRow(int index, int rank, HighScore score, bool mark)
    {
        ScoreRowUI row = rows[index];
        row.gameObject.SetActive(score != null);
        if (score == null)
            return;

        row.rank.text = rank.ToString();
        row.heading.text = score.name;
        row.score.text = score.score.ToString();
        row.background.gameObject.SetActive(mark);
    }
}
