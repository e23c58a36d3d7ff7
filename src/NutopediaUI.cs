/*
 * Shows a browsable catalogue with three tabs (nuts, critters and powerups), each a list of
 * NutopediaEntry items shown one at a time above a row of thumbnails. SetPage loads the shared
 * preview images from the chosen list, centers them and shows the first entry. ButtonPrev,
 * ButtonNext and horizontal Navigate move through the list with wraparound, and SetEntry redraws
 * the highlight, frame, text and points. SetEntry reads _curPage, _curSelection and _curCount, so
 * these must be set before it is called.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class NutopediaUI : PageUI
{
    // Buttons
    [Header("Components")]
    public ButtonUI left;
    public ButtonUI right;

    public TextMeshProUGUI entryName;
    public TextMeshProUGUI entryDescription;
    public TextMeshProUGUI entryPoints;
    public Image entryImage;
    /// <summary>
    /// Colors the points text; the points value is mapped onto it in SetEntry.
    /// </summary>
    public Gradient entryPointsColor;

    [Header("Entries")]
    public NutopediaEntry[] nuts;
    public NutopediaEntry[] critters;
    public NutopediaEntry[] powerups;

    [Header("Previews")]
    public RectTransform previewFrame;
    public Image[] previews;
    public Image[] selections;
    public Color unselected;
    public Color selected;
    /// <summary>
    /// x is the unselected thumbnail size, y the spacing between thumbnail centers, and z the
    /// selected thumbnail size.
    /// </summary>
    public Vector3 previewSize;
    /// <summary>
    /// x is the frame's shift per step from the row center, y its fixed height.
    /// </summary>
    public Vector2 previewOffset;
    public Color indicatorUnselected;
    public Color indicatorSelected;

    private AudioSource _source;
    private Settings _settings;
    /// <summary>
    /// RectTransforms of previews, in the same order.
    /// </summary>
    private RectTransform[] _previews;

    private int _curPage;
    private int _curSelection;
    /// <summary>
    /// Number of entries on the current tab; thumbnails beyond it are hidden.
    /// </summary>
    private int _curCount;

    public void ButtonNuts()
    {
        SetPage(0, false);
    }

    public void ButtonCritters()
    {
        SetPage(1, false);
    }

    public void ButtonPowerups()
    {
        SetPage(2, false);
    }

    public override void SetPage(int page, bool navigation)
    {
        if (_settings.Sound == SoundLevel.Full)
            _source.Play();

        _curPage = page;
        // The selection is reset before SetEntry reads it, so every tab opens on its first entry.
        _curSelection = 0;

        if (_curPage == 0)
        {
            for (int i = 0; i < nuts.Length; i++)
                previews[i].sprite = nuts[i].preview;

            _curCount = nuts.Length;
            this.SetEntry(nuts[0], false);

            // Points text is shown only on the critters tab.
            this.entryPoints.gameObject.SetActive(false);
        }
        else if (_curPage == 1)
        {
            for (int i = 0; i < critters.Length; i++)
                previews[i].sprite = critters[i].preview;

            _curCount = critters.Length;
            this.SetEntry(critters[0], false);

            this.entryPoints.gameObject.SetActive(true);
        }
        else if (_curPage == 2)
        {
            for (int i = 0; i < powerups.Length; i++)
                previews[i].sprite = powerups[i].preview;

            _curCount = powerups.Length;
            this.SetEntry(powerups[0], false);

            this.entryPoints.gameObject.SetActive(false);
        }

        // Place and show thumbnails that are needed.
        if (_curCount > 0)
        {
            Vector2 offset = Vector2.zero;
            // With 5 entries and a spacing of 100, the first thumbnail sits at -200 and the rest
            // follow at -100, 0, 100 and 200, centered on 0.
            offset.x = -(_curCount - 1.0f) * this.previewSize.y * 0.5f;
            offset.y = 0.0f;

            for (int i = 0; i < _curCount; i++)
            {
                this.previews[i].gameObject.SetActive(true);

                _previews[i].anchoredPosition = offset;
                offset.x += this.previewSize.y;

                if (i == _curSelection)
                    this.selections[i].color = indicatorSelected;
                else this.selections[i].color = indicatorUnselected;
            }

            // Preview slots not used by this tab are hidden.
            for (int i = _curCount; i < previews.Length; i++)
                this.previews[i].gameObject.SetActive(false);
        }

        // Keeps the tab strip in step with the shown tab.
        this.tabs.SetPage(page, navigation);
    }

    public override void UpdatePage(int amount, bool navigation)
    {
        // Steps through tabs 0 to 2 with wraparound: -1 from tab 0 gives 2, and +1 from tab 2
        // gives 0.
        int page = _curPage + amount;
        if (page < 0)
            page = 2;
        else if (page > 2)
            page = 0;

        SetPage(page, navigation);
    }

    /// <summary>
    /// Only the horizontal part of the move is used; the matching arrow button animates as
    /// feedback.
    /// </summary>
    public override void Navigate(Vector2 direction)
    {
        // Left.
        if (direction.x < 0.0f)
        {
            this.ButtonPrev();
            left.Animate(true, false);
        }

        // Right.
        else if (direction.x > 0.0f)
        {
            this.ButtonNext();
            right.Animate(true, false);
        }
    }

    /// <summary>
    /// Submit has no action on this page.
    /// </summary>
    public override void Submit()
    { }

    /// <summary>
    /// Returning false tells the main menu to keep the current background.
    /// </summary>
    public override bool UpdateOrientation(bool vertical)
    {
        return false;
    }

    public void ButtonPrev()
    {
        // Moving back from the first entry wraps to the last.
        if (_curSelection == 0)
            _curSelection = _curCount - 1;
        else _curSelection--;

        if (_curPage == 0)
        {
            this.SetEntry(nuts[_curSelection], true);
            return;
        }
        if (_curPage == 1)
        {
            this.SetEntry(critters[_curSelection], true);
            return;
        }
        if (_curPage == 2)
        {
            this.SetEntry(powerups[_curSelection], true);
            return;
        }
    }

    public void ButtonNext()
    {
        // Wraps forward: with 4 entries, selection 3 goes to 0.
        _curSelection = (_curSelection + 1) % _curCount;

        if (_curPage == 0)
        {
            this.SetEntry(nuts[_curSelection], true);
            return;
        }
        if (_curPage == 1)
        {
            this.SetEntry(critters[_curSelection], true);
            return;
        }
        if (_curPage == 2)
        {
            this.SetEntry(powerups[_curSelection], true);
            return;
        }
    }

    /// <summary>
    /// Redraws highlight, sizes and text for entry; _curSelection must already point at it.
    /// </summary>
    private void SetEntry(NutopediaEntry entry, bool play_sound)
    {
        // Play selection sound.
        if ((_settings.Sound == SoundLevel.Full) & play_sound)
            _source.Play();
        
        // Highlight the selected preview.
        for (int i = 0; i < previews.Length; i++)
        {
            Vector2 size = Vector2.zero;

            // Set appropriate graphic.
            if (i == _curSelection)
            {
                previews[i].color = selected;
                // The selected thumbnail is drawn square at previewSize.z, the others at
                // previewSize.x.
                size.x = size.y = previewSize.z;
                this.selections[i].color = indicatorSelected;
            }
            else
            {
                previews[i].color = unselected;
                size.x = size.y = previewSize.x;
                this.selections[i].color = indicatorUnselected;
            }
            
            _previews[i].sizeDelta = size;
        }

        // Move selection overlay.
        Vector2 anchored_position = previewOffset;
        // The row is centered like the thumbnails, so with previewOffset.x = 100 and five entries,
        // selection 0 puts the frame at -200 and selection 4 at +200.
        anchored_position.x *= _curSelection - (_curCount - 1.0f) * 0.5f;
        this.previewFrame.anchoredPosition = anchored_position;

        // Set up UI.
        this.entryName.text = entry.name;
        this.entryDescription.text = entry.description;
        this.entryImage.sprite = entry.image;

        if (entry.points > 0)
        {
            // Map points onto the gradient.
            float t = Mathf.Clamp(entry.points / 6.0f, 0.0f, 1.0f);

            // Points are divided by 6 and clamped, so 3 points gives 0.5 on the gradient and 6 or
            // more gives 1; zero or negative points clear the text.
            this.entryPoints.color = this.entryPointsColor.Evaluate(t);
            this.entryPoints.text = string.Format("+{0}", entry.points);
        }
        else this.entryPoints.text = "";
    }

    private void Awake()
    {
        // Starts on the nuts tab so that SetEntry can draw before any SetPage call.
        _curPage = 0;
        _curCount = nuts.Length;
        _curSelection = 0;

        _source = this.GetComponent<AudioSource>();
        _settings = Settings.Instance;

        // _previews must be filled before SetEntry, which writes their sizes.
        _previews = new RectTransform[previews.Length];
        for (int i = 0; i < _previews.Length; i++)
            _previews[i] = this.previews[i].GetComponent<RectTransform>();

        this.SetEntry(nuts[0], false);
    }
}
