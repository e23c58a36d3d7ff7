/*
 * Base for main menu pages: tab setting and stepping, move and submit input, and orientation
 * updates whose result decides the background swap.
 */
using UnityEngine;

public abstract class PageUI : MonoBehaviour
{
    [Header("Page")]
    public TabUI tabs;

    public abstract void SetPage(int page, bool navigation);
    public abstract void UpdatePage(int amount, bool navigation);
    public abstract void Navigate(Vector2 direction);
    public abstract void Submit();
    public abstract bool UpdateOrientation(bool vertical);
}
