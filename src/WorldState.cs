/// <summary>
/// Four world states; Playing is zero, making it the default value.
/// </summary>
public enum WorldState
{
  Playing,
  Paused,
  Over,
  Modal
}
