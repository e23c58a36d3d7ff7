/// <summary>
/// Three world kinds; Normal is zero, so it is the default.
/// </summary>
public enum WorldType
{
  Normal,
  Tutorial,
  Menu
}
