/// <summary>
/// Where a global score list starts: Home around the account's own row, Rank from a given rank.
/// </summary>
public enum GlobalScorePosition
{
  Home,
  Rank
}
