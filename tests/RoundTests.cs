/*
 * Each test starts a Player from a settings string, feeds it a newline-separated script of
 * commands, and asserts on the text trace it returns. Player.After cuts that trace to what follows
 * a given command, or the nth occurrence of it, so each state can be checked against the step that
 * caused it. Players are disposed by using blocks, and each test builds its own.
 */
using System.IO;
using Xunit;

/// <summary>
/// Play, the round, pause, the time stop, themes and weather, the tutorial, toggles and screenshots.
/// </summary>
public class RoundTests
{
    /// <summary>
    /// Adds the tutorial-seen flag to the named settings so that ButtonPlay leads straight to the
    /// game rather than the tutorial.
    /// </summary>
    private const string Seen = Player.Named + ",\"settingsTutorialSeen\":\"1\"";

    [Fact]
    public void PlayFadesIntoTheTutorialWhoseAcceptedSkipLeadsToTheGame()
    {
        using (var player = new Player(Player.Named))
        {
            var output = player.Play("MainMenuUI ButtonPlay\nwait 1\nWorld UpdateLives -1\nWorld UpdateLives -1\nWorld UpdateLives -1\n"
                + "back\nback\nback\nTutorial ButtonAccept\nwait 1\n");
            Assert.Contains("World/Music volume = 0.48", output);
            Assert.Contains("scene Tutorial", output);
            Assert.Contains("Canvas/Tutorial/Step text = \"Slingshot\"", output);
            Assert.DoesNotContain("Life0 = hidden", output);
            // The slice after the second back must show the Skip prompt hidden.
            Assert.Contains("Canvas/Tutorial/Skip = hidden", Player.After(output, "back", 2));
            Assert.Contains("scene Game", Player.After(output, "Tutorial ButtonAccept"));
            // A second Play on the same player goes straight to the game, so accepting the skip is
            // remembered.
            Assert.Contains("scene Game", player.Play("MainMenuUI ButtonPlay\nwait 1\n"));
        }
    }

    [Fact]
    public void ARoundScoresClampsLivesEndsAndRestarts()
    {
        using (var player = new Player(Seen))
        {
            // Adding 10 lives and then removing 1 hides Life8, which shows the total is clamped.
            // Removing 9 more then ends the round.
            var output = player.Play("MainMenuUI ButtonPlay\nwait 1\nWorld UpdateScore 7\nWorld UpdateLives 10\nWorld UpdateLives -1\n"
                + "World UpdateLives -9\nback\nGameUI ButtonRestart\nGameUI ButtonMenu\nwait 1\nMainMenuUI ButtonProgress\nnavigate 0 -1\nnavigate 0 -1\n");
            Assert.Contains("Canvas/Game/Score text = \"7\"", output);
            Assert.Contains("Life8 = hidden", Player.After(output, "World UpdateLives -1"));
            var over = Player.After(output, "World UpdateLives -9");
            Assert.Contains("Canvas/Over/Score text = \"7\"", over);
            Assert.Contains("Canvas/Over/Place text = \"New high score: #1\"", over);
            // Back on the over screen must print nothing before the restart, so it does not pause
            // a finished round.
            Assert.Contains("> back\n> GameUI ButtonRestart", over);
            var restart = Player.After(output, "GameUI ButtonRestart");
            Assert.Contains("Canvas/Game/Score text = \"0\"", restart);
            Assert.Contains("Canvas/Over = hidden", restart);
            // Navigating up twice in the progress list reaches the row that this round unlocked.
            Assert.Contains("Row3/Title text = \"Robust\"", Player.After(output, "navigate"));
        }
    }

    [Fact]
    public void OnlyTheTenBestScoresHaveAPlace()
    {
        using (var player = new Player(Seen))
        {
            // Ten rounds each score 5 and lose 3 lives, then restart. The round after them scores
            // 0.
            var rounds = string.Concat(System.Linq.Enumerable.Repeat("World UpdateScore 5\nWorld UpdateLives -3\nGameUI ButtonRestart\n", 10));
            var output = player.Play("MainMenuUI ButtonPlay\nwait 1\n" + rounds + "World UpdateLives -3\n");
            Assert.Contains("Canvas/Over/Place text = \"New high score: #10\"", output);
            // The eleventh ending gets an empty place, since it is not among the ten best.
            Assert.Contains("Canvas/Over/Place text = \"\"", Player.After(output, "World UpdateLives -3", 11));
        }
    }

    [Fact]
    public void BackAndARemovedGamepadPauseOnlyAPlayingRound()
    {
        using (var player = new Player(Seen))
        {
            // The first back pauses and the second resumes; removing the gamepad pauses with the
            // disconnected notice.
            var output = player.Play("MainMenuUI ButtonPlay\nwait 1\nback\nback\ngamepad on\ngamepad off\n");
            Assert.Contains("Canvas/Pause = shown", Player.After(output, "back"));
            Assert.Contains("Canvas/Pause = hidden", Player.After(output, "back", 2));
            Assert.Contains("Canvas/Pause/Disconnected = shown", Player.After(output, "gamepad off"));
        }
    }

    [Fact]
    public void StoppedTimeRunsTheClockDownPausesTheWeatherAndAddsUpToTimelord()
    {
        using (var player = new Player(Seen + ",\"settingsTheme\":\"1\""))
        {
            var output = player.Play("MainMenuUI ButtonPlay\nwait 1\nWorld StopTime 5\nwait 2\nwait 4\n"
                + "World StopTime 20\nwait 21\nWorld StopTime 10\nwait 9\nGameUI ButtonMenu\nwait 1\nMainMenuUI ButtonProgress\nnavigate 0 -1\nnavigate 0 -1\n");
            var stop = Player.After(output, "World StopTime 5");
            Assert.Contains("World/Petals weather = paused", stop);
            Assert.Contains("Canvas/Game/Clock/Fraction text = \"60%\"", Player.After(stop, "wait 2"));
            Assert.Contains("World/Petals weather = playing", Player.After(stop, "wait 4"));
            Assert.Contains("Row3/Title text = \"Timelord\"", Player.After(output, "navigate"));
        }
    }

    [Fact]
    public void WeatherAndBloomFollowTheThemeTheSettingsAndThePhoneQuality()
    {
        // Theme 3 is a theme whose petal weather plays by default.
        const string japan = Player.Named + ",\"settingsTheme\":\"3\"";
        using (var player = new Player(japan))
        {
            var output = player.Play("");
            Assert.Contains("World/Petals weather = playing", output);
            Assert.DoesNotContain("World/Volume bloom = off", output);
        }
        using (var player = new Player(japan + ",\"settingsWeather\":\"0\""))
        {
            Assert.DoesNotContain("weather = playing", player.Play(""));
        }
        using (var player = new Player(japan + ",\"settingsRenderQuality\":\"0\""))
        {
            // On the Android platform with render quality 0, both weather and bloom are turned
            // off.
            var output = player.Play("", "--platform Android");
            Assert.DoesNotContain("weather = playing", output);
            Assert.Contains("World/Volume bloom = off", output);
        }
    }

    [Fact]
    public void SoundMusicAndScreenshotActions()
    {
        using (var player = new Player(Seen))
        {
            var output = player.Play("MainMenuUI ButtonPlay\nwait 1\nback\nsound\nmusic\nscreenshot\n");
            Assert.Contains("Canvas/Pause/Sound/Level text = \"Off\"", Player.After(output, "sound"));
            Assert.Contains("World/Music volume = muted", Player.After(output, "music"));
            // A screenshot writes exactly one matching PNG into the player's folder.
            Assert.Single(Directory.GetFiles(player.Folder, "Screenshot-*.png"));
        }
    }
}
