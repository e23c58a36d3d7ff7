using System.Collections.Generic;
using System.Net.Http;
using UnityEngine.Networking;
using Xunit;

/// <summary>
/// Posting a round's score, the Progress page's global tab with its scrolling, and the reset.
/// </summary>
public class LeaderboardTests
{
    [Fact]
    public void PostedScoresAreRankedScrolledAndReset()
    {
        using (var server = new LeaderboardServer())
        using (var client = new HttpClient())
        using (var player = new Player(Player.Named + ",\"settingsTutorialSeen\":\"1\",\"settingsShareScores\":\"1\""))
        {
            for (var i = 1; i <= 12; i++)
            {
                var form = new Dictionary<string, string> { { "mode", "Classic" }, { "id", "other" + i }, { "name", "P" + i }, { "score", (i * 10).ToString() } };
                client.PostAsync(server.Address + "post", new FormUrlEncodedContent(form)).Result.EnsureSuccessStatusCode();
            }
            var options = "--scoreboard " + server.Address;
            var round = player.Play("MainMenuUI ButtonPlay\nwait 1\nWorld UpdateScore 55\nWorld UpdateLives -3\npageright\n", options);
            var global = Player.After(round, "pageright");
            Assert.Contains("Over/Scores/Row0/Rank text = \"6\"", global);
            Assert.Contains("Over/Scores/Row2/Name text = \"Ann\"", global);

            var output = player.Play("MainMenuUI ButtonProgress\npageleft\nnavigate 0 -1\nnavigate 0 1\nsubmit\n"
                + "MainMenuUI ShowModal Reset\nMainMenuUI ButtonReset\npageleft\npageright\n", options);
            var home = Player.After(output, "pageleft");
            Assert.Contains("Scores/Row0/Rank text = \"6\"", home);
            Assert.Contains("Scores/Row2/Score text = \"55\"", home);
            Assert.Contains("Scores/Row2/Mark = shown", home);
            Assert.Contains("Scores/Row0/Rank text = \"9\"", Player.After(output, "navigate 0 -1"));
            Assert.Contains("Scores/Row0/Rank text = \"4\"", Player.After(output, "navigate 0 1"));
            Assert.Contains("Scores/Row0/Rank text = \"6\"", Player.After(output, "submit"));
            var reset = Player.After(output, "pageright");
            Assert.Contains("Scores/Row0/Name text = \"P12\"", reset);
            Assert.Contains("Scores/Row2/Mark = hidden", reset);
            Assert.DoesNotContain("Mark = shown", reset);
        }
    }

    [Fact]
    public void WithoutTheServerTheGlobalTabSaysSo()
    {
        using (var player = new Player(Player.Named))
        {
            var output = player.Play("MainMenuUI ButtonProgress\npageleft\n", "--no-server");
            Assert.Contains("Scores/Message text = \"The leaderboard cannot be reached.\"", output);
        }
    }
}
