/// <summary>
/// Six theme values; Park is zero, so default(ThemeType) yields Park.
/// </summary>
public enum ThemeType
{
  Park,
  France,
  Canada,
  Japan,
  China,
  Taiwan
}
