using System;
using System.Diagnostics;
using System.IO;
using Xunit;

/// <summary>
/// Starts the example as the README does, with its own PlayerPrefs file, feeds it a player's
/// actions and returns what it printed; the run must end cleanly with no exception logged.
/// </summary>
public sealed class Player : IDisposable
{
    public readonly string Prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");
    public readonly string Folder = Directory.CreateTempSubdirectory("play-").FullName;

    /// <summary>
    /// PlayerPrefs of a player who has named the account and answered the sharing question.
    /// </summary>
    public const string Named = "\"localName\":\"Ann\",\"settingsShareScoresConsent\":\"1\"";

    /// <summary>
    /// prefs: the PlayerPrefs file's entries, as JSON members without the braces.
    /// </summary>
    public Player(string prefs = null)
    {
        if (prefs != null)
        {
            File.WriteAllText(Prefs, "{" + prefs + "}");
        }
    }

    public string Play(string input, string options = "")
    {
        var start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Example.dll") + "\" --prefs \"" + Prefs + "\" " + options)
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            WorkingDirectory = Folder,
        };
        using (var process = Process.Start(start))
        {
            var error = process.StandardError.ReadToEndAsync();
            process.StandardInput.Write(input);
            process.StandardInput.Close();
            var output = process.StandardOutput.ReadToEnd();
            Assert.True(process.WaitForExit(60000));
            Assert.DoesNotContain("Exception", error.Result);
            Assert.DoesNotContain("cannot do that", output);
            return output;
        }
    }

    /// <summary>
    /// The output from the given occurrence of an action on.
    /// </summary>
    public static string After(string output, string action, int occurrence = 1)
    {
        var at = -1;
        for (var i = 0; i < occurrence; i++)
        {
            at = output.IndexOf("> " + action, at + 1, StringComparison.Ordinal);
            Assert.True(at >= 0, action + " not found in:\n" + output);
        }
        return output.Substring(at);
    }

    public void Dispose()
    {
        File.Delete(Prefs);
        Directory.Delete(Folder, true);
    }
}
