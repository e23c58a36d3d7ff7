/// <summary>
/// Input device whose button prompts are shown.
/// </summary>
public enum ControllerType
{
  Keyboard,
  Gamepad
}
