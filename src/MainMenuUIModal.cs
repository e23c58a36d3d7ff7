/// <summary>
/// Menu dialogs; every member but None indexes MainMenuUI.modals and modalSelections.
/// </summary>
public enum MainMenuUIModal
{
  None = -1,
  Name,
  Share,
  Info,
  Reset
}
