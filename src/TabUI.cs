using UnityEngine;

/// <summary>
/// A page's tabs; the mark of the current tab is shown and the others are hidden.
/// </summary>
public class TabUI : MonoBehaviour
{
    public ButtonUI[] tabs;
    public GameObject[] marks;

    /// <summary>
    /// From navigation (page-left or page-right) the tab also wobbles.
    /// </summary>
    public void SetPage(int page, bool navigation)
    {
        for (int i = 0; i < marks.Length; i++)
            marks[i].SetActive(i == page);

        if (navigation)
            tabs[page].Animate(true, true);
    }
}
