/// <summary>
/// Four weather values; None is zero and therefore the default value.
/// </summary>
public enum ThemeWeatherType
{
  None,
  Rainy,
  Snowy,
  Flower
}
