using UnityEngine;

/// <summary>
/// A stand-in for the Steam layer: this build runs without Steam, so Steam is never running. There
/// is no overlay, no Steam input and no prompt sprite; the action set and the rich-presence status
/// are kept but sent nowhere.
/// </summary>
public static class SteamManager
{
    public static bool OverlayOpen { get { return false; } }

    public static ActionSetType ActionSet { get; private set; }

    public static string Status { get; private set; }

    public static bool UpdateInput()
    {
        return false;
    }

    public static bool CheckAction(ActionType action)
    {
        return false;
    }

    public static Sprite GetPrompt(ControllerType controller, ActionType action, bool small)
    {
        return null;
    }

    public static void SetActionSet(ActionSetType set)
    {
        ActionSet = set;
    }

    public static void SetStatusInGame(string theme)
    {
        Status = "In game: " + theme;
    }

    public static void SetStatusMenu()
    {
        Status = "In menu";
    }
}
