using UnityEngine;

/// <summary>
/// A stand-in: the gameplay behind Powerups is not in this source. It keeps the World it is handed
/// and nothing more.
/// </summary>
public class Powerups : MonoBehaviour
{
    private World _world;

    public void Configure(World world)
    {
        _world = world;
    }

    public void Reset()
    {
    }
}
