using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// The Progress page's achievements: a window of rows over the achievements sorted by
/// Achievement.Compare, scrolled a row at a time.
/// </summary>
public class AchievementUI : MonoBehaviour
{
    public GameObject[] rows;
    public TextMeshProUGUI[] titles;
    public TextMeshProUGUI[] descriptions;
    public TextMeshProUGUI[] percents;
    public Image[] images;

    private List<Achievement> _sorted = new List<Achievement>();
    private int _first;

    public void UpdateAchievements()
    {
        _sorted = new List<Achievement>(Platform.Achievements);
        _sorted.Sort(Achievement.Compare);
        _first = 0;
        Fill();
    }

    /// <summary>
    /// A positive direction scrolls up, a negative one down; the window stays within the list.
    /// </summary>
    public void ScrollContents(float direction)
    {
        if (direction > 0.0f && _first > 0)
            _first--;
        else if (direction < 0.0f && _first + rows.Length < _sorted.Count)
            _first++;

        Fill();
    }

    private void Fill()
    {
        for (int i = 0; i < rows.Length; i++)
        {
            int index = _first + i;
            rows[i].SetActive(index < _sorted.Count);
            if (index >= _sorted.Count)
                continue;

            Achievement achievement = _sorted[index];
            titles[i].text = achievement.Title;
            descriptions[i].text = achievement.Description;
            percents[i].text = string.Format("{0:0}%", achievement.PercentCompleted);
            images[i].sprite = achievement.Image;
        }
    }
}
