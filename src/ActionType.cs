/// <summary>
/// Steam input actions.
/// </summary>
public enum ActionType
{
  MenuUp,
  MenuDown,
  MenuLeft,
  MenuRight,
  MenuSelect,
  MenuBack,
  MenuPageLeft,
  MenuPageRight,
  Sound,
  Music,
  Pause
}
