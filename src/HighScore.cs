/// <summary>
/// One entry of a high score list.
/// </summary>
[System.Serializable]
public class HighScore
{
    public string name;
    public int score;

    public HighScore(string name, int score)
    {
        this.name = name;
        this.score = score;
    }
}
