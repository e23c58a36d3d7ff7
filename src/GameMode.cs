/// <summary>
/// A mode of play; its name keys the stats and the leaderboard.
/// </summary>
[System.Serializable]
public class GameMode
{
    public string name;
}
