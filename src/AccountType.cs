/// <summary>
/// Service behind an account; Local is the first member, so it is the default.
/// </summary>
public enum AccountType
{
  Local,
  Steam,
  PlayStore,
  GameCenter
}
