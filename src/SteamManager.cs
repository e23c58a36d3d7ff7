using UnityEngine;

/// <summary>
/// A stand-in for the Steam layer: this build runs without Steam, so Steam is never running. There
/// is no overlay, no Steam input and no prompt sprite; the action set and the rich-presence status
/// are kept but sent nowhere.
/// </summary>
public static class SteamManager
{
    public static bool OverlayOpen { get { return false; } }

    private static ActionSetType _actionSet;
    private static string _status;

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
        _actionSet = set;
    }

    public static void SetStatusInGame(string theme)
    {
        _status = "In game: " + theme;
    }

    public static void SetStatusMenu()
    {
        _status = "In menu";
    }
}
