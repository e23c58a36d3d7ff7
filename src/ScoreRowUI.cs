/*
 * Holds the text fields, background and transform of one score row for other code to fill.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ScoreRowUI : MonoBehaviour
{
    public TextMeshProUGUI rank;
    public TextMeshProUGUI heading;
    public TextMeshProUGUI score;
    public Image background;
    public RectTransform rectTransform;
}
