using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// The global leaderboard over HTTP: posting a score, fetching a screen of ranked scores into a
/// ScoreUI, and resetting an account. Each call is a coroutine.
/// </summary>
public static class Scoreboard
{
    /// <summary>
    /// The leaderboard server's address, ending in a slash.
    /// </summary>
    public static string Address = "https://scores.game.example/";

    private const string _Form = "application/x-www-form-urlencoded";

    /// <summary>
    /// Posts the score, then fills ui with the rows around the account.
    /// </summary>
    public static IEnumerator PostScore(ScoreUI ui, string mode, string id, HighScore high)
    {
        string form = "mode=" + UnityWebRequest.EscapeURL(mode) + "&id=" + UnityWebRequest.EscapeURL(id)
            + "&name=" + UnityWebRequest.EscapeURL(high.name) + "&score=" + high.score;
        using (UnityWebRequest request = UnityWebRequest.Post(Address + "post", form, _Form))
        {
            yield return request.SendWebRequest();
            if (request.result != UnityWebRequest.Result.Success)
            {
                ui.SetGlobalError(request.error);
                yield break;
            }
        }
        yield return FetchScores(ui, mode, id, 0, ui.rows.Length);
    }

    /// <summary>
    /// from is the first rank to list, or 0 for the rows around the account.
    /// </summary>
    public static IEnumerator FetchScores(ScoreUI ui, string mode, string id, int from, int count)
    {
        string query = "scores?mode=" + UnityWebRequest.EscapeURL(mode) + "&id=" + UnityWebRequest.EscapeURL(id)
            + "&from=" + from + "&count=" + count;
        using (UnityWebRequest request = UnityWebRequest.Get(Address + query))
        {
            yield return request.SendWebRequest();
            if (request.result != UnityWebRequest.Result.Success)
            {
                ui.SetGlobalError(request.error);
                yield break;
            }

            // The first line holds the first rank and the account's rank, then a line a score.
            string[] lines = request.downloadHandler.text.TrimEnd('\n').Split('\n');
            string[] head = lines[0].Split('\t');
            var scores = new List<HighScore>();
            for (int i = 1; i < lines.Length; i++)
            {
                string[] fields = lines[i].Split('\t');
                scores.Add(new HighScore(fields[0], int.Parse(fields[1])));
            }
            ui.SetGlobalScores(int.Parse(head[0]), int.Parse(head[1]), scores);
        }
    }

    public static IEnumerator ResetScores(string id)
    {
        using (UnityWebRequest request = UnityWebRequest.Post(Address + "reset", "id=" + UnityWebRequest.EscapeURL(id), _Form))
        {
            yield return request.SendWebRequest();
            Debug.Log("Reset scores of <" + id + ">: " + (request.error ?? "done"));
        }
    }
}
