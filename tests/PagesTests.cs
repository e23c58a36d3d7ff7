using Xunit;

/// <summary>
/// The menu's pages, tabs, layout, links and gamepad focus.
/// </summary>
public class PagesTests
{
    [Fact]
    public void EachPageOpensWithItsSubtitleAndBackGivesTheButtonsBack()
    {
        using (var player = new Player(Player.Named))
        {
            foreach (var page in new[] { "Progress", "Settings", "Nutopedia", "Credits" })
            {
                var output = player.Play("MainMenuUI Button" + page + "\nback\n");
                Assert.Contains("Canvas/Title/Subtitle text = \"" + page + "\"", output);
                Assert.Contains("Canvas/Pages/" + page + " = shown", output);
                var back = Player.After(output, "back");
                Assert.Contains("Canvas/Buttons = shown", back);
                Assert.Contains("Canvas/TopButtons/Web/Disabled = hidden", back);
            }
        }
    }

    [Fact]
    public void TabsAndEntriesWrapBothWays()
    {
        using (var player = new Player(Player.Named))
        {
            var progress = player.Play("MainMenuUI ButtonProgress\npageleft\npageright\n");
            Assert.Contains("Tabs/Leaderboard/Current = shown", Player.After(progress, "pageleft"));
            Assert.Contains("Tabs/Achievements/Current = shown", Player.After(progress, "pageright"));
            var nutopedia = player.Play("MainMenuUI ButtonNutopedia\nNutopediaUI ButtonPrev\nNutopediaUI ButtonNext\npageright\nnavigate -1 0\n");
            Assert.Contains("Nutopedia/Name text = \"Pistachio\"", Player.After(nutopedia, "NutopediaUI ButtonPrev"));
            Assert.Contains("Nutopedia/PreviewFrame position = (150, 0)", Player.After(nutopedia, "NutopediaUI ButtonPrev"));
            Assert.Contains("Nutopedia/Name text = \"Acorn\"", Player.After(nutopedia, "NutopediaUI ButtonNext"));
            var critter = Player.After(nutopedia, "navigate");
            Assert.Contains("Nutopedia/Name text = \"Parachuter\"", critter);
            Assert.Contains("Nutopedia/Points text = \"+6\"", critter);
            Assert.Contains("Nutopedia/Points colour = #FF0000FF", critter);
        }
    }

    [Fact]
    public void SettingsAreSavedAndTheThemeRethemesTheMenu()
    {
        using (var player = new Player(Player.Named))
        {
            var output = player.Play("MainMenuUI ButtonSettings\nSettingsUI ButtonTheme\nSettingsUI ButtonSound\n");
            var theme = Player.After(output, "SettingsUI ButtonTheme");
            Assert.Contains("Settings/Theme text = \"France\"", theme);
            Assert.Contains("World/Petals weather = playing", theme);
            Assert.Contains("Settings/Sound text = \"Off\"", output);
            var next = player.Play("MainMenuUI ButtonSettings\n");
            Assert.Contains("World/Petals weather = playing", next);
            Assert.Contains("Settings/Sound text = \"Off\"", next);
            Assert.Contains("Settings/Theme text = \"France\"", next);
        }
    }

    [Fact]
    public void APortraitScreenMovesTheButtonsAndTheProgressBackground()
    {
        using (var player = new Player(Player.Named))
        {
            var output = player.Play("MainMenuUI ButtonProgress\nscreen 1080 2400\nMainMenuUI ButtonBack\nMainMenuUI ButtonCredits\n"
                + "screen 2400 1080\n");
            var portrait = Player.After(output, "screen");
            Assert.Contains("Canvas/TopButtons position = (0, 40)", portrait);
            Assert.Contains("Canvas/Pages sprite = page portrait", portrait);
            Assert.Contains("Canvas/Title position = (0, 30)", Player.After(output, "screen", 2));
        }
    }

    [Fact]
    public void LinksOpenAndBackQuitsFromTheButtons()
    {
        using (var player = new Player(Player.Named))
        {
            var output = player.Play("MainMenuUI ButtonInstagram\nMainMenuUI ButtonBluesky\nback\nMainMenuUI ButtonWeb\n");
            Assert.Contains("open https://www.instagram.com/examplestudio/", output);
            Assert.Contains("open https://bsky.app/profile/studio.example", output);
            Assert.DoesNotContain("ButtonWeb", output);
        }
    }

    [Fact]
    public void TheGamepadSelectsADialogKeepsTheFocusAndGivesItBack()
    {
        using (var player = new Player(Player.Named))
        {
            var output = player.Play("gamepad on\nnavigate 0 -1\nMainMenuUI ButtonProgress\nMainMenuUI ShowModal Reset\nnavigate 0 -1\nMainMenuUI ButtonNoReset\nnavigate 0 -1\nback\n");
            Assert.Contains("Canvas/Buttons/Play/Prompt = shown", Player.After(output, "navigate"));
            Assert.Contains("Canvas/Modals/Reset/No/Selection = shown", output);
            Assert.Contains("> navigate 0 -1\n> MainMenuUI ButtonNoReset", output);
            Assert.Contains("Achievements/Row0/Title text = \"Collector\"", Player.After(output, "MainMenuUI ButtonNoReset"));
            Assert.Contains("Canvas/Buttons/Progress/Selection = shown", Player.After(output, "back"));
        }
    }
}
