/*
 * Runs the main menu, switching between the button screen, one of the pages in pageEntries, and
 * modal dialogs, and sends gamepad input to whichever of these is in front. Opening a page hides
 * the button group, disables the top link buttons, picks a background sprite and size, and starts
 * the ShowPage coroutine to slide the title. ButtonBack undoes each of these steps and restores
 * the gamepad selection the page remembered. Move, submit and back input go to an open modal
 * before any page. Update watches the screen size so that UpdateScreenSize can re-anchor the title
 * and top buttons when the orientation or aspect changes, and Awake caches singletons and
 * transforms before Start authenticates and picks a startup modal.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using TMPro;
using System.Collections;

public class MainMenuUI : MonoBehaviour, IMoveHandler, ISubmitHandler
{
    // World.
    [Header("World")]
    public World world;

    // Title.
    [Header("Title")]
    public GameObject title;
    public TextMeshProUGUI version;
    public TextMeshProUGUI subTitleText;
    /// <summary>
    /// x is the title's vertical offset in landscape and y its vertical offset in portrait, as
    /// UpdateScreenSize and ShowPage read them.
    /// </summary>
    public Vector2 titlePosition;

    // Buttons.
    [Header("Buttons")]
    public GameObject topButtons;
    public ButtonUI instagramButton;
    public ButtonUI blueskyButton;
    public ButtonUI webButton;
    public ButtonUI aboutButton;
    public ButtonUI quitButton;
    public ButtonUI playButton;
    /// <summary>
    /// Distance from the bottom edge when the top buttons sit at the bottom; it is negated and
    /// measured down from the top edge otherwise.
    /// </summary>
    public float topButtonsPosition;
    /// <summary>
    /// Height-to-width ratio at or above which the top buttons move to the bottom; a 1080x1920
    /// portrait screen gives 1.78.
    /// </summary>
    public float bottomButtonAspect;

    // Background.
    [Header("Background")]
    public Sprite[] pageBackgrounds;
    /// <summary>
    /// Parallel to pageBackgrounds: index 0 is for pages that are not orientable, 1 for landscape
    /// and 2 for portrait.
    /// </summary>
    public Vector2[] pageSizes;
    /// <summary>
    /// In landscape, x is added to the title position on the button screen and y while a page is
    /// open; ShowPage lerps between the two.
    /// </summary>
    public Vector2 pageTitleOffset;
    public float pageTime;

    // Pages.
    [Header("Pages")]
    public GameObject buttons;
    public Image pages;
    /// <summary>
    /// Indexed by the page number passed to SetActivePage: the button handlers use 0 for progress,
    /// 1 for settings, 2 for the nutopedia and 3 for credits.
    /// </summary>
    public MainMenuUIPage[] pageEntries;

    // Modals.
    [Header("Modals")]
    public GameObject[] modals;
    /// <summary>
    /// Indexed by the MainMenuUIModal value, like modals; it holds the object given focus while
    /// that modal is shown.
    /// </summary>
    public GameObject[] modalSelections;
    public TextMeshProUGUI shareField;
    public Toggle nameShareToggle;
    public TMP_InputField nameField;
    public string[] shareDescriptions;

    // Achievements.
    [Header("Achievements")]
    public AchievementConfig achievements;

    // Fading.
    [Header("Fading")]
    public Image fadeImage;

    // Internal members
    private Vector2 _lastSize;
    /// <summary>
    /// Cached layout flags, compared in UpdateScreenSize so that the layout is rebuilt only when
    /// one of them flips.
    /// </summary>
    private bool _bottomButtons;
    private bool _vertical;
    private AudioSource _audioSource;
    private Settings _settings;
    private Stats _stats;
    private EventSystem _eventSystem;
    /// <summary>
    /// Null means the button screen is showing, and _activePageIndex is then -1.
    /// </summary>
    private PageUI _activePage;
    private int _activePageIndex;
    private MainMenuUIModal _activeModal;
    /// <summary>
    /// Selection saved when a modal opens, restored on close when gamepad input is present.
    /// </summary>
    private GameObject _lastSelection;
    private RectTransform _titleTransform;
    private RectTransform _topButtonsTransform;
    private RectTransform _pagesTransform;
    /// <summary>
    /// Handle of the running ShowPage coroutine, or null; while it is set, UpdateScreenSize leaves
    /// the title position to the coroutine.
    /// </summary>
    private Coroutine _animation;

    public void ShowModal(MainMenuUIModal modal)
    {
        _activeModal = modal;
        if (modal == MainMenuUIModal.None)
        {
            // Closing a modal leaves the link buttons disabled if a page is still open behind it.
            instagramButton.SetDisabled(_activePage != null);
            blueskyButton.SetDisabled(_activePage != null);
            webButton.SetDisabled(_activePage != null);
            aboutButton.SetDisabled(_activePage != null);
            if (Platform.CanQuit())
                quitButton.SetDisabled(_activePage != null);

            // Every modal is hidden, not just the one being closed.
            for (int i = 0; i < modals.Length; i++)
                modals[i].SetActive(false);

            if (Platform.HasGamepadInput)
                _eventSystem.SetSelectedGameObject(_lastSelection);
            else
                _eventSystem.SetSelectedGameObject(null);
        }
        else
        {
            instagramButton.SetDisabled(true);
            blueskyButton.SetDisabled(true);
            webButton.SetDisabled(true);
            aboutButton.SetDisabled(true);
            if (Platform.CanQuit())
                quitButton.SetDisabled(true);

            // The enum value must match the positions in both modals and modalSelections.
            modals[(int)modal].SetActive(true);

            // Saved before the modal's own selection replaces it, so that closing can restore it.
            _lastSelection = _eventSystem.currentSelectedGameObject;
            _eventSystem.SetSelectedGameObject(modalSelections[(int)modal]);
        }
    }

    public void ButtonCredits()
    {
        SetActivePage(3);
    }

    /// <summary>
    /// This handler and the next two open fixed external pages through Application.OpenURL.
    /// </summary>
    public void ButtonInstagram()
    {
        Application.OpenURL("https://www.instagram.com/examplestudio/");
    }

    public void ButtonBluesky()
    {
        Application.OpenURL("https://bsky.app/profile/studio.example");
    }

    public void ButtonWeb()
    {
        Application.OpenURL("https://www.game.example");
    }

    /// <summary>
    /// Players who have not seen the tutorial are sent to the tutorial scene; ChangeScene runs as a
    /// coroutine that uses fadeImage.
    /// </summary>
    public void ButtonPlay()
    {
        if (_settings.TutorialSeen)
            StartCoroutine(world.ChangeScene("Game", fadeImage));
        else
            StartCoroutine(world.ChangeScene("Tutorial", fadeImage));
    }

    public void ButtonProgress()
    {
        SetActivePage(0);
    }

    public void ButtonSettings()
    {
        SetActivePage(1);
    }

    public void ButtonNutopedia()
    {
        SetActivePage(2);
    }

    public void ButtonQuit()
    {
        Platform.Quit();
    }

    public void ButtonBack()
    {
        // The click sound plays only at the Full sound level.
        if (_settings.Sound == SoundLevel.Full)
            _audioSource.Play();

        buttons.SetActive(true);

        instagramButton.SetDisabled(false);
        blueskyButton.SetDisabled(false);
        webButton.SetDisabled(false);
        aboutButton.SetDisabled(false);
        if (Platform.CanQuit())
            quitButton.SetDisabled(false);

        pages.gameObject.SetActive(false);

        if (_animation != null)
            StopCoroutine(_animation);

        // Any title slide still running is stopped first so that two coroutines never drive the
        // title at once; hide = true plays the slide backwards.
        _animation = StartCoroutine(ShowPage(true));

        if (Platform.HasGamepadInput)
        {
            // The page's remembered selection is restored only if one exists; the ButtonUI
            // selection is cleared first.
            if (pageEntries[_activePageIndex].lastSelection != null)
            {
                ButtonUI.ClearSelection();
                _eventSystem.SetSelectedGameObject(pageEntries[_activePageIndex].lastSelection);
            }
        }
        else
            _eventSystem.SetSelectedGameObject(null);

        // These are reset last because the gamepad branch above still reads _activePageIndex.
        _activePage = null;
        _activePageIndex = -1;
    }

    /// <summary>
    /// Both share answers record consent as given and differ only in ShareScores; settings are
    /// saved before the modal closes.
    /// </summary>
    public void ButtonShareYes()
    {
        _settings.ShareScores = true;
        _settings.ShareScoresConsent = true;
        _settings.Save();
        ShowModal(MainMenuUIModal.None);
    }

    public void ButtonShareNo()
    {
        _settings.ShareScores = false;
        _settings.ShareScoresConsent = true;
        _settings.Save();
        ShowModal(MainMenuUIModal.None);
    }

    public void ButtonInfoOkay()
    {
        _settings.ClearInfo();
        ShowModal(MainMenuUIModal.None);
    }

    /// <summary>
    /// The toggle's state decides score sharing, and the typed text becomes the current account's
    /// name.
    /// </summary>
    public void ButtonName()
    {
        _settings.ShareScores = nameShareToggle.isOn;
        _settings.ShareScoresConsent = true;
        _settings.Save();

        Account account = Platform.CurrentAccount();
        account.SetName(nameField.text);

        ShowModal(MainMenuUIModal.None);
    }

    /// <summary>
    /// Scores reset only for an authenticated account; the modal closes at once without waiting for
    /// the coroutine.
    /// </summary>
    public void ButtonReset()
    {
        Account account = Platform.CurrentAccount();
        if (account.Authenticated)
            StartCoroutine(Scoreboard.ResetScores(account.ID));
        ShowModal(MainMenuUIModal.None);
    }

    public void ButtonNoReset()
    {
        ShowModal(MainMenuUIModal.None);
    }

    public void OnMove(AxisEventData event_data)
    {
        // While a modal is open, any move snaps focus back to the modal's default; on the button
        // screen it selects the play button.
        if (_activeModal != MainMenuUIModal.None)
            _eventSystem.SetSelectedGameObject(modalSelections[(int)_activeModal]);
        else if (_activePage != null)
            _activePage.Navigate(event_data.moveVector);
        else
            playButton.ClearAndSetSelection(true);
    }

    public void OnSubmit(BaseEventData eventData)
    {
        if (_activeModal != MainMenuUIModal.None)
            _eventSystem.SetSelectedGameObject(modalSelections[(int)_activeModal]);
        else if (_activePage != null)
            _activePage.Submit();
        else
            playButton.ClearAndSetSelection(true);
    }

    /// <summary>
    /// Back does nothing under a modal, closes an open page, and quits from the button screen.
    /// </summary>
    public void OnBackAction()
    {
        if (_activeModal != MainMenuUIModal.None)
            return;
        else if (_activePage != null) ButtonBack();
        else ButtonQuit();
    }

    public void OnPageLeftAction()
    {
        // Unity's object truth test is false for a null or destroyed page, so page input is
        // ignored on the button screen.
        if (!_activePage)
            return;
        _activePage.UpdatePage(-1, true);
    }

    public void OnPageRightAction()
    {
        if (!_activePage)
            return;
        _activePage.UpdatePage(1, true);
    }

    /// <summary>
    /// Opens page index; the title slide starts only when coming from the button screen, so
    /// switching between pages keeps the title where it is.
    /// </summary>
    private void SetActivePage(int index)
    {
        if (_activePage == null)
        {       
            if (_animation != null)
                StopCoroutine(_animation);

            _animation = StartCoroutine(ShowPage(false));
        }

        // Only the chosen page's UI stays active.
        for (int i = 0; i < pageEntries.Length; i++)
            pageEntries[i].pageUI.gameObject.SetActive(i == index);

        subTitleText.text = pageEntries[index].name;

        buttons.SetActive(false);

        instagramButton.SetDisabled(true);
        blueskyButton.SetDisabled(true);
        webButton.SetDisabled(true);
        aboutButton.SetDisabled(true);
        if (Platform.CanQuit())
            quitButton.SetDisabled(true);

        pages.gameObject.SetActive(true);

        // Orientable pages take the landscape (1) or portrait (2) background, and others always
        // take index 0.
        if (pageEntries[index].orientable)
        {
            pages.sprite = pageBackgrounds[_vertical ? 2 : 1];
            _pagesTransform.sizeDelta = pageSizes[_vertical ? 2 : 1];
        }
        else
        {
            pages.sprite = pageBackgrounds[0];
            _pagesTransform.sizeDelta = pageSizes[0];
        }

        _activePage = pageEntries[index].pageUI;
        _activePageIndex = index;
        // Each page opens on its first tab; its UpdateOrientation result is ignored here because
        // the background was picked just above.
        _activePage.SetPage(0, false);
        _activePage.UpdateOrientation(_vertical);

        // Without an initial selection the menu object itself is selected, so its OnMove and
        // OnSubmit handlers receive the input and pass it to the page.
        if (pageEntries[index].initialSelection != null)
            _eventSystem.SetSelectedGameObject(pageEntries[index].initialSelection);
        else _eventSystem.SetSelectedGameObject(this.gameObject);
    }

    private void UpdateScreenSize()
    {
        _lastSize.x = Screen.width;
        _lastSize.y = Screen.height;
       
        // For 1080x1920 the ratio is about 1.78, so with bottomButtonAspect 1.5 the buttons go to
        // the bottom; vertical is true whenever height exceeds width.
        bool bottom_buttons = _lastSize.y / _lastSize.x >= bottomButtonAspect;
        bool vertical = _lastSize.y > _lastSize.x;
        
        // Layout is left untouched unless the orientation or the button placement has changed.
        if ((vertical == _vertical) && (bottom_buttons == _bottomButtons))
            return;

        _vertical = vertical;
        _bottomButtons = bottom_buttons;

        // The defaults anchor the buttons across the bottom edge with a bottom-center pivot; the
        // side case below moves the anchors to the top.
        Vector2 anchor_min = Vector2.zero, anchor_max = Vector2.zero, pivot = Vector2.zero, offset = Vector2.zero;
        anchor_max.x = 1.0f;
        pivot.x = 0.5f;

        // Vertical title.
        if (_vertical)
        {
            // While ShowPage runs, the title is left alone; the coroutine's final step places it
            // for the current _vertical.
            if (_animation == null)
            {
                offset.y = titlePosition.y;
                _titleTransform.anchoredPosition = offset;   
            }
        }

        // Horizontal title.
        else if (_animation == null)
        {
            offset.y = titlePosition.x;
            if (_activePage != null)
                offset.y += pageTitleOffset.y;
            else offset.y += pageTitleOffset.x;
            _titleTransform.anchoredPosition = offset;
        }

        // Bottom top buttons.
        if (_bottomButtons)
            offset.y = topButtonsPosition;

        // Side top buttons.
        else
        {
            // Anchors and pivot move to the top edge, so the negated offset measures downward.
            anchor_min.y = 1.0f;
            anchor_max.y = 1.0f;
            pivot.y = 1.0f;
            offset.y = -topButtonsPosition;
        }

        _topButtonsTransform.anchorMin = anchor_min;
        _topButtonsTransform.anchorMax = anchor_max;
        _topButtonsTransform.pivot = pivot;
        _topButtonsTransform.anchoredPosition = offset;

        // Determine which background that should be used.
        if (_activePage != null && _activePage.UpdateOrientation(_vertical))
        {
            // The background changes only when the page's UpdateOrientation returns true:
            // ProgressUI always does, and NutopediaUI never does.
            pages.sprite = pageBackgrounds[_vertical ? 2 : 1];
            _pagesTransform.sizeDelta = pageSizes[_vertical ? 2 : 1];
        }
    }

    /// <summary>
    /// Slides the title between the button screen and page offsets in landscape over pageTime; hide
    /// plays it backwards. In portrait it stops on the next frame and puts the title at
    /// titlePosition.y.
    /// </summary>
    private IEnumerator ShowPage(bool hide)
    {
        // Waits a frame first, so the caller has stored the handle before the end clears it.
        yield return null;

        // Needed for sideways.
        float t = 0.0f;
        Vector2 offset = Vector2.zero;

        while (t < pageTime)
        {
            if (_vertical)
                break;

            // With pageTime 0.5 and t 0.25, time is 0.5 (also 0.5 when hiding), placing the title
            // halfway between the two offsets.
            float time = t / pageTime;
            if (hide)
                time = 1.0f - time;

            offset.y = titlePosition.x + Mathf.Lerp(pageTitleOffset.x, pageTitleOffset.y, time);
            _titleTransform.anchoredPosition = offset;

            t += Time.deltaTime;
            yield return null;
        }

        // The loop ends before t reaches pageTime, so the title is snapped to its exact end
        // position here.
        if (_vertical)
            offset.y = titlePosition.y;
        else if (hide) offset.y = titlePosition.x + pageTitleOffset.x;
        else offset.y = titlePosition.x + pageTitleOffset.y;

        _titleTransform.anchoredPosition = offset;

        // Clearing the handle lets UpdateScreenSize move the title again.
        _animation = null;
    }

    private void Update()
    {
        // Compared with the size stored by the last UpdateScreenSize, so the layout work runs only
        // on a change.
        if ((_lastSize.x != Screen.width) || (_lastSize.y != Screen.height))
            UpdateScreenSize();

        // Detect touch input on the screen.
        if (!Platform.HasTouchInput && Touchscreen.current != null && Touchscreen.current.primaryTouch.isInProgress)
            Platform.HasTouchInput = true;
    }

    private void Start()
    {
        // All four orientations are allowed, so the layout must follow the rotation through
        // Update.
        Screen.autorotateToPortrait = true;
        Screen.autorotateToPortraitUpsideDown = true;
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = true;
        Screen.orientation = ScreenOrientation.AutoRotation;

        // Set achievements.
        Platform.SetAchievements(achievements.achievements);

        // At most one startup modal is shown: the name prompt wins over sharing consent, which
        // wins over the info message.
        AuthenticationResult result = Platform.Authenticate();

        // Set selection for input detection.
        if (Platform.HasGamepadInput)
            playButton.ClearAndSetSelection(true);

        // Set name on initial runs.
        if (result == AuthenticationResult.Name)
        {
            ShowModal(MainMenuUIModal.Name);
            _settings.ClearInfo();
        }

        // Ask for score sharing consent.
        else if (result == AuthenticationResult.ScoreSharing)
        {
            ShowModal(MainMenuUIModal.Share);
            _settings.ClearInfo();
           
            Account account = Platform.CurrentAccount();
            // The account type's integer value indexes shareDescriptions.
            shareField.text = shareDescriptions[(int)account.Type];
        }

        // Show info from update scripts.
        else if (_settings.ShowInfo)
            ShowModal(MainMenuUIModal.Info);

        // Handle small aspect ratios.
        UpdateScreenSize();

        // Update quit button depending on platform and controller.
        if (Platform.CanQuit())
            quitButton.RefreshPrompt();

        // Set version number.
        this.version.text = Platform.BuildString();
    }

    private void Awake()
    {
        // Mobile targets the display's refresh rate; elsewhere -1 leaves the rate to the platform
        // default.
        if (Platform.IsMobilePlatform())
            Application.targetFrameRate = (int)Screen.currentResolution.refreshRateRatio.value;
        else Application.targetFrameRate = -1;

        Platform.ConfigureGamepad();

        // Only platforms that can quit show the quit button.
        this.quitButton.gameObject.SetActive(Platform.CanQuit());

        _audioSource = this.GetComponent<AudioSource>();
        _settings = Settings.Instance;
        _stats = Stats.Instance;
        _eventSystem = EventSystem.current;

        // Load states for all modes.
        for (int i = 0; i < this.world.modes.Length; i++)
            _stats.Load(this.world.modes[i].name, true);

        // Flags for UI.
        _activePage = null;
        // The UI starts on the button screen with no modal, saved selection or running animation.
        _activePageIndex = -1;
        _lastSelection = null;
        _animation = null;
        _activeModal = MainMenuUIModal.None;

        // Transforms are cached once here; the layout and animation code uses them on every
        // change.
        _titleTransform = this.title.GetComponent<RectTransform>();
        _topButtonsTransform = this.topButtons.GetComponent<RectTransform>();
        _pagesTransform = this.pages.GetComponent<RectTransform>();
    }
}
