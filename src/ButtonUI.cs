using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// A row that acts as a button: it can be disabled, which shows its disabled cover, and it can take
/// the selection or clear it.
/// </summary>
public class ButtonUI : RowUI
{
    public Image disabledCover;

    public void SetDisabled(bool disabled)
    {
        if (disabledCover != null)
            disabledCover.gameObject.SetActive(disabled);
    }

    /// <summary>
    /// Moves the selection here from whatever held it, so the row shows as selected.
    /// </summary>
    public void ClearAndSetSelection(bool animate)
    {
        ClearSelection();
        EventSystem.current.SetSelectedGameObject(this.gameObject);
        Animate(animate);
    }

    public static void ClearSelection()
    {
        EventSystem.current.SetSelectedGameObject(null);
    }
}
