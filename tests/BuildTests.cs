using Xunit;

/// <summary>
/// The start: the menu on a first start asks for a name, and the Progress page opens.
/// </summary>
public class BuildTests
{
    [Fact]
    public void FirstStartShowsTheNameDialogAndOpensProgress()
    {
        using (var player = new Player())
        {
            var output = player.Play("MainMenuUI ButtonProgress\n");
            Assert.StartsWith("  scene Menu", output);
            Assert.Contains("Canvas/Modals/Name = shown", output);
            Assert.Contains("Canvas/Title/Version text = \"v1.0\"", output);
            var progress = Player.After(output, "MainMenuUI ButtonProgress");
            Assert.Contains("Canvas/Pages/Progress = shown", progress);
            Assert.Contains("Canvas/Title/Subtitle text = \"Progress\"", progress);
        }
    }
}
