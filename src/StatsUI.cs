/*
 * Shows the totals that Stats keeps for the world's current mode in five text fields, and moves
 * its own RectTransform to one of two stored positions for the horizontal or vertical layout.
 */
using UnityEngine;
using TMPro;

/// <summary>
/// The current mode's totals from Stats, placed by orientation.
/// </summary>
public class StatsUI : MonoBehaviour
{
    public World world;
    public TextMeshProUGUI games;
    public TextMeshProUGUI nuts;
    public TextMeshProUGUI hits;
    public TextMeshProUGUI bounces;
    public TextMeshProUGUI time;
    /// <summary>
    /// Index 0 is horizontal, 1 vertical.
    /// </summary>
    public Vector2[] positions;

    public void FillStats()
    {
        Stats.ModeStats stats = Stats.Instance.Get(world.CurrentMode.name);
        games.text = stats.games.ToString();
        nuts.text = stats.nuts.ToString();
        hits.text = stats.hits.ToString();
        bounces.text = stats.bounces.ToString();
        // The total is split by 60 into a whole part and a two-digit remainder, so 125 shows as
        // 2:05.
        time.text = string.Format("{0}:{1:00}", stats.time / 60, stats.time % 60);
    }

    public void UpdateOrientation(bool vertical)
    {
        this.GetComponent<RectTransform>().anchoredPosition = positions[vertical ? 1 : 0];
    }
}
