/// <summary>
/// Render quality setting; Low drops weather, bloom and UI pulses on phones.
/// </summary>
public enum SettingRenderQuality
{
  Low,
  High
}
