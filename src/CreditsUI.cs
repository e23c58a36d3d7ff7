using UnityEngine;

/// <summary>
/// Credits page: no tabs, and its content is its text.
/// </summary>
public class CreditsUI : PageUI
{
    public override void SetPage(int page, bool navigation)
    { }

    public override void UpdatePage(int amount, bool navigation)
    { }

    public override void Navigate(Vector2 direction)
    { }

    public override void Submit()
    { }

    public override bool UpdateOrientation(bool vertical)
    {
        return false;
    }
}
