/*
 * A selectable row that, with gamepad input, shows its selection, indicator and prompt images when
 * selected and hides them when deselected. Selecting a row also plays a rotation sequence on the
 * selection image along with a sound. OnEnable syncs the row with the EventSystem's current
 * selection, so a row that is already selected shows its highlight without animating.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.EventSystems;

public class RowUI : MonoBehaviour, ISelectHandler, IDeselectHandler
{
    [Header("Components")]
    public Image selection;
    public Image indicator;
    public Image prompt;

    /// <summary>
    /// Rotation targets in degrees, each reached over animationTime seconds.
    /// </summary>
    public float[] animationAngles;
    public float animationTime;

    private AudioSource _source;
    private RectTransform _transform;
    private Coroutine _coroutine;
    private Settings _settings;
    private bool _selected;

    public void RefreshPrompt()
    {
        if (!Platform.HasGamepadInput)
            return;

        // The current prompt sprite is kept if no sprite is found for the active controller.
        Sprite sprite = SteamManager.GetPrompt(Platform.ActiveControllerType, ActionType.MenuSelect, false);
        if (sprite != null)
            this.prompt.sprite = sprite;
    }

    public void OnSelect(BaseEventData data)
    {
        SetSelected(true, true);
    }

    public void OnDeselect(BaseEventData data)
    {
        SetSelected(false, false);
    }

    public void Animate(bool play_anim, bool play_sound = false)
    {
        if (play_anim)
        {
            if (_coroutine != null)
                StopCoroutine(_coroutine);

            _coroutine = StartCoroutine(Animate());
        }

        // Sound plays only when requested, an AudioSource exists and the sound level is Full.
        if (play_sound && _source != null && _settings.Sound == SoundLevel.Full)
            _source.Play();
    }

    private void SetSelected(bool selected, bool animate)
    {
        // Set other row components to selected.
        _selected = selected;
        // Without gamepad input, nothing visible changes, though _selected is still updated.
        if (Platform.HasGamepadInput)
        {
            if (indicator != null)
                this.indicator.gameObject.SetActive(selected);

            if (prompt != null)
            {
                this.prompt.gameObject.SetActive(selected);
                RefreshPrompt();
            }

            if (selection != null)
                this.selection.gameObject.SetActive(selected);

            // If selected, play indicator animation.
            if (_selected & animate)
                Animate(true, true);
        }
    }

    private void OnEnable()
    {
        if (prompt != null)
            prompt.gameObject.SetActive(false);

        SetSelected(EventSystem.current.currentSelectedGameObject == this.gameObject, false);
    }

    private IEnumerator Animate()
    {
        Vector3 angle = Vector3.zero;
        float last = 0.0f;

        // With angles {10, -10} and a time of 0.1, the z rotation goes from 0 to 10, then from 10
        // to -10, each over 0.1 s.
        for (int i = 0; i < animationAngles.Length; i++)
        {
            float t = 0.0f;
            while (t < animationTime)
            {
                angle.z = Mathf.Lerp(last, animationAngles[i], t / animationTime);
                this._transform.localEulerAngles = angle;

                t += Time.deltaTime;
                yield return null;
            }

            last = animationAngles[i];
        }

        // The rotation is reset to zero after the last step, whatever the final angle was.
        this._transform.localEulerAngles = Vector3.zero;
        _coroutine = null;
    }

    private void Awake()
    {
        _coroutine = null;
        _source = this.GetComponent<AudioSource>();
        // The animation rotates the selection image, so selection must be set even though other
        // code null-checks it.
        _transform = this.selection.GetComponent<RectTransform>();
        _settings = Settings.Instance;
        _selected = false;
    }
}
