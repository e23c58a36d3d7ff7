using UnityEngine;

/// <summary>
/// A stand-in: the gameplay behind Slingshot is not in this source. It keeps the World it is handed
/// and shows or hides its prompt.
/// </summary>
public class Slingshot : MonoBehaviour
{
    public GameObject prompt;

    private World _world;

    public void Configure(World world)
    {
        _world = world;
    }

    public void Reset()
    {
    }

    public void ShowPrompt(bool show)
    {
        prompt.SetActive(show);
    }
}
