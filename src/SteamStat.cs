/// <summary>
/// A Steam stat; this build runs without Steam, so none is ever read.
/// </summary>
public class SteamStat
{
}
