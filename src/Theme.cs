using UnityEngine;

/// <summary>
/// Look of a world: sky, sun, ground colours, weather and bloom; World.SetTheme picks one by type.
/// </summary>
[System.Serializable]
public class Theme
{
    public ThemeType type;
    public string name;
    public ThemeWeatherType weather;
    public bool bloom;
    public Color skyColor;
    public float sunTemperature;
    public float sunIntensity;
    public Color groundBottomColor;
    public Color groundTopColor;
}
