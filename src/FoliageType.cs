/// <summary>
/// Kind of foliage a Grass component plants.
/// </summary>
public enum FoliageType
{
  Grass,
  Flower
}
