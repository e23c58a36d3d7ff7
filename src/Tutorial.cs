using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// The tutorial round's guide: it starts at the first step; skipping pauses the round behind a
/// prompt, whose accept marks the tutorial seen and goes on to the Game scene.
/// </summary>
public class Tutorial : MonoBehaviour
{
    public TextMeshProUGUI step;
    public GameObject skipPrompt;
    public Image fadeImage;

    private World _world;
    private TutorialState _state;

    public void Configure(World world)
    {
        _world = world;
        _state = TutorialState.Slingshot;
        step.text = _state.ToString();
        skipPrompt.SetActive(false);
    }

    public void ButtonSkip()
    {
        _world.Pause(WorldState.Paused, false);
        skipPrompt.SetActive(true);
    }

    public void ButtonDecline()
    {
        skipPrompt.SetActive(false);
        _world.Resume();
    }

    public void ButtonAccept()
    {
        Settings.Instance.TutorialSeen = true;
        Settings.Instance.Save();
        StartCoroutine(_world.ChangeScene("Game", fadeImage));
    }
}
