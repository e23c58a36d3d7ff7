using UnityEngine;

/// <summary>
/// A stand-in: the scenery and gameplay behind Critters are not in this source. It keeps the World it is
/// handed and nothing more.
/// </summary>
public class Critters : MonoBehaviour
{
    private World _world;

    public void Configure(World world, bool rebuild)
    {
        _world = world;
    }

    public void Reset()
    {
    }
}
