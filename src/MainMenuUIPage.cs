using UnityEngine;

/// <summary>
/// One menu page: its subtitle, its PageUI, whether its background follows the orientation, and the selections that gamepad focus starts on and returns to.
/// </summary>
[System.Serializable]
public class MainMenuUIPage
{
    public string name;
    public PageUI pageUI;
    public bool orientable;
    public GameObject initialSelection;
    public GameObject lastSelection;
}
