using UnityEngine;

/// <summary>
/// One encyclopedia entry; points above 0 are shown, coloured by their size.
/// </summary>
[System.Serializable]
public class NutopediaEntry
{
    public string name;
    public string description;
    public Sprite preview;
    public Sprite image;
    public int points;
}
