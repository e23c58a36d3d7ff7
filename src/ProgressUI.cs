/*
 * Progress page with three tabs: achievements, local scores with stats, and the global
 * leaderboard. SetPage switches components on and off and refills the chosen tab's data, then
 * UpdateSizes fits the shared score frame to the tab and orientation. Vertical move input scrolls
 * the achievements or the leaderboard, and submit sends the leaderboard back to its home position.
 */
using UnityEngine;

public class ProgressUI : PageUI
{
    // Buttons
    [Header("Components")]
    public AchievementUI achievements;
    public ScoreUI scores;
    public StatsUI stats;

    [Header("Score Frame")]
    public RectTransform scoreFrame;
    /// <summary>
    /// Each sizing array holds the landscape value at index 0 and the portrait value at index 1.
    /// </summary>
    public Vector2[] localSizeMin;
    public Vector2[] localSizeMax;
    public Vector2[] globalSizeMin;
    public Vector2[] globalSizeMax;

    private AudioSource _source;
    private Settings _settings;

    private int _page;
    private bool _vertical;

    public void ButtonAchievements()
    {
        SetPage(0, false);
    }

    public void ButtonStats()
    {
        SetPage(1, false);
    }

    public void ButtonLeaderboard()
    {
        SetPage(2, false);
    }

    public override void SetPage(int page, bool navigation)
    {
        if (_settings.Sound == SoundLevel.Full)
            _source.Play();

        tabs.SetPage(page, navigation);

        achievements.gameObject.SetActive(page == 0);
        // One score component serves both the stats tab and the leaderboard tab.
        scores.gameObject.SetActive(page != 0);
        stats.gameObject.SetActive(page == 1);

        if (page == 0)
            achievements.UpdateAchievements();

        if (page == 1)
        {
            scores.FillScoresLocal(-1);
            stats.FillStats();
        }
        else if (page == 2)
            scores.FillScoresGlobal(GlobalScorePosition.Home, 0);

        // _page is stored before UpdateSizes, which reads it.
        _page = page;
        UpdateSizes();
    }

    public override void UpdatePage(int amount, bool navigation)
    {
        int page = _page + amount;
        if (page < 0)
            page = 2;
        else if (page > 2)
            page = 0;

        SetPage(page, navigation);
    }

    public override void Navigate(Vector2 direction)
    {
        if (_page == 0)
        {
            achievements.ScrollContents(direction.y);
        }
        else if (_page == 2)
        {
            if (direction.y > 0.0f)
            {
                scores.ScrollGlobalUp();
                // Scroll buttons are indexed 0 for landscape and 1 for portrait.
                scores.scrollUp[_vertical ? 1 : 0].Animate(true, false);
            }
            else if (direction.y < 0.0f)
            {
                scores.ScrollGlobalDown();
                scores.scrollDown[_vertical ? 1 : 0].Animate(true, false);
            }
        }
    }

    public override void Submit()
    {
        if (_page == 2)
            scores.ScrollHome();
    }

    public override bool UpdateOrientation(bool vertical)
    {
        _vertical = vertical;
        UpdateSizes();

        // The progress page always uses the orientation-specific background.
        return true;
    }

    private void UpdateSizes()
    {
        // The achievements tab has no score frame to resize.
        if (_page == 0)
            return;

        if (_page == 1)
        {
            scoreFrame.offsetMin = localSizeMin[_vertical ? 1 : 0];
            scoreFrame.offsetMax = localSizeMax[_vertical ? 1 : 0];
        }
        else if (_page == 2)
        {
            scoreFrame.offsetMin = globalSizeMin[_vertical ? 1 : 0];
            scoreFrame.offsetMax = globalSizeMax[_vertical ? 1 : 0];
        }

        scores.UpdateOrientation(_vertical);
        stats.UpdateOrientation(_vertical);
    }

    private void Awake()
    {
        _source = this.GetComponent<AudioSource>();
        _settings = Settings.Instance;
        _vertical = false;
    }
}
