/// <summary>
/// Ten tutorial states numbered zero to nine in order, ending with Done.
/// </summary>
public enum TutorialState
{
  Slingshot,
  Critter,
  Walking,
  Running,
  Acorn,
  Coconut,
  Walnut,
  Pistachio,
  Powerup,
  Done
}
