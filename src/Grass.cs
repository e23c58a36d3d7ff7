using UnityEngine;

/// <summary>
/// A stand-in: the foliage behind Grass is not in this source. It keeps the World it is handed and
/// nothing more.
/// </summary>
public class Grass : MonoBehaviour
{
    private World _world;

    public void Configure(World world, FoliageType foliage, bool rebuild)
    {
        _world = world;
    }

    public void Reset(FoliageType foliage)
    {
    }
}
