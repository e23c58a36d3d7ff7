/// <summary>
/// What the menu asks for at start; Done means nothing is asked.
/// </summary>
public enum AuthenticationResult
{
  Done,
  Name,
  ScoreSharing
}
