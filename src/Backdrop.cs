using UnityEngine;

/// <summary>
/// A stand-in: the scenery and gameplay behind Backdrop are not in this source. It keeps the World it is
/// handed and nothing more.
/// </summary>
public class Backdrop : MonoBehaviour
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
