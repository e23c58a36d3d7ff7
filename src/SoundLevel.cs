/// <summary>
/// Sound setting; Off plays nothing, Game plays game sounds but no UI sounds, Full plays both.
/// </summary>
public enum SoundLevel
{
  Off,
  Game,
  Full
}
