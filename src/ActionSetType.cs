/// <summary>
/// Steam input action sets.
/// </summary>
public enum ActionSetType
{
  InGame,
  MainMenu
}
