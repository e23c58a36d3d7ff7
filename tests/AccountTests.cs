using System.IO;
using Xunit;

/// <summary>
/// The menu's start, its dialogs, the local account, and what a round records.
/// </summary>
public class AccountTests
{
    [Fact]
    public void AnEmptyNameIsAnonymousAndTheNextStartAsksNothing()
    {
        using (var player = new Player())
        {
            player.Play("type NameField\nMainMenuUI ButtonName\n");
            var output = player.Play("MainMenuUI ButtonSettings\nSettingsUI ButtonName\n");
            Assert.DoesNotContain("Modals/", output.Split("> SettingsUI")[0]);
            Assert.Contains("NameField text = \"Anonymous\"", Player.After(output, "SettingsUI ButtonName"));
        }
    }

    [Fact]
    public void ALongNameIsCutAtTheNextLoad()
    {
        using (var player = new Player(Player.Named.Replace("Ann", new string('n', 40))))
        {
            var output = player.Play("MainMenuUI ButtonSettings\nSettingsUI ButtonName\n");
            Assert.Contains("NameField text = \"" + new string('n', 30) + "\"", output);
        }
    }

    [Fact]
    public void APhoneSignsInThroughTheSocialServiceAndAsksForConsent()
    {
        using (var player = new Player())
        {
            var output = player.Play("MainMenuUI ButtonShareYes\n", "--platform Android");
            Assert.Contains("Canvas/Modals/Share = shown", output);
            Assert.Contains("Description text = \"Share your scores with your Google Play name?\"", output);
            Assert.Contains("Canvas/TopButtons/Quit = hidden", output);
            Assert.Contains("Canvas/Modals/Share = hidden", Player.After(output, "MainMenuUI ButtonShareYes"));
        }
    }

    [Fact]
    public void APhoneReportsAchievementsToTheSocialServiceAndLoadsThemBack()
    {
        using (var player = new Player(Player.Named + ",\"settingsTutorialSeen\":\"1\""))
        {
            var output = player.Play("MainMenuUI ButtonPlay\nwait 1\nWorld UpdateScore 100\nWorld UpdateNuts 10\nWorld UpdateLives -9\n"
                + "GameUI ButtonMenu\nwait 1\nMainMenuUI ButtonProgress\nnavigate 0 -1\nnavigate 0 -1\n", "--platform Android");
            Assert.Contains("Row0/Percent text = \"20%\"", Player.After(output, "MainMenuUI ButtonProgress"));
            Assert.Contains("Row3/Title text = \"Centurion\"", Player.After(output, "navigate"));
            Assert.Contains("Row3/Percent text = \"100%\"", Player.After(output, "navigate"));
        }
    }

    [Fact]
    public void DialogsComeOneAStartNameThenSharingThenUpdateInfo()
    {
        const string updated = "\"settingsSound\":\"2\",\"settingsVersion\":\"1\"";
        using (var player = new Player(updated))
        {
            var name = player.Play("");
            Assert.Contains("Canvas/Modals/Name = shown", name);
            Assert.DoesNotContain("Canvas/Modals/Info = shown", name);
            File.WriteAllText(player.Prefs, "{\"localName\":\"Ann\"," + updated + "}");
            var share = player.Play("MainMenuUI ButtonShareNo\n");
            Assert.Contains("Canvas/Modals/Share = shown", share);
            Assert.DoesNotContain("Canvas/Modals/Info = shown", share);
            Assert.DoesNotContain("Modals/", player.Play(""));
            File.WriteAllText(player.Prefs, "{" + Player.Named + "," + updated + "}");
            Assert.Contains("Canvas/Modals/Info = shown", player.Play("MainMenuUI ButtonInfoOkay\n"));
            Assert.DoesNotContain("Modals/", player.Play(""));
        }
    }

    [Fact]
    public void ARoundRecordsItsHighScoreAndItsAchievementsStay()
    {
        using (var player = new Player(Player.Named + ",\"settingsTutorialSeen\":\"1\""))
        {
            var round = player.Play("MainMenuUI ButtonPlay\nwait 1\nWorld UpdateNuts 4\nWorld UpdateScore 100\nWorld UpdateLives -3\n");
            Assert.Contains("Canvas/Over/Place text = \"New high score: #1\"", round);
            Assert.Contains("Canvas/Over/Nuts text = \"4\"", round);
            var progress = player.Play("MainMenuUI ButtonProgress\nnavigate 0 -1\nnavigate 0 -1\n");
            Assert.Contains("Row0/Title text = \"Collector\"", progress);
            Assert.Contains("Row0/Percent text = \"8%\"", progress);
            Assert.Contains("Row3/Title text = \"Centurion\"", Player.After(progress, "navigate"));
            Assert.Contains("Row3/Percent text = \"100%\"", Player.After(progress, "navigate"));
        }
    }
}
