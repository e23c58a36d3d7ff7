using UnityEngine;

/// <summary>
/// The scene's music: muted or not by Settings.Music, its volume scaled during a fade.
/// </summary>
public class Music : MonoBehaviour
{
    public float volume = 1.0f;

    private AudioSource _source;
    private Settings _settings;

    public void SetVolumeScale(float scale)
    {
        _source.volume = volume * scale;
    }

    /// <summary>
    /// Follows Settings.Music and plays; reset also brings the volume back to full.
    /// </summary>
    public void Configure(bool reset)
    {
        if (reset)
            SetVolumeScale(1.0f);

        _source.mute = !_settings.Music;
        if (!_source.isPlaying)
            _source.Play();
    }

    private void Start()
    {
        Configure(true);
    }

    private void Awake()
    {
        _source = this.GetComponent<AudioSource>();
        _settings = Settings.Instance;
    }
}
