using UnityEngine;

/// <summary>
/// A stand-in: the scenery behind Clouds is not in this source. It keeps the World it is handed and
/// nothing more.
/// </summary>
public class Clouds : MonoBehaviour
{
    private World _world;

    public void Configure(World world, bool rebuild)
    {
        _world = world;
    }
}
