// The host: plays the engine's part for the scripts in src/. It builds the scenes in code (Scenes.cs),
// loads "Menu", then reads one player action a line from standard input, runs frames until the
// scene settles and prints what changed on screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.Networking;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// At most this much game time runs after an action; a longer fade goes on with the next one.
    /// </summary>
    private const int _SettleFrames = 30;

    private static Dictionary<string, string> _shown = new Dictionary<string, string>();
    private static string _scene;

    /// <summary>
    /// Arguments: [--prefs FILE] [--platform Android|IPhonePlayer|...] [--no-server] [--scoreboard URL]
    /// </summary>
    public static int Main(string[] args)
    {
        var options = args.ToList();
        var prefs = options.IndexOf("--prefs");
        if (prefs >= 0)
        {
            PlayerPrefs.Path = options[prefs + 1];
        }
        var platform = options.IndexOf("--platform");
        if (platform >= 0)
        {
            Application.platform = Enum.Parse<RuntimePlatform>(options[platform + 1]);
            Social.SetAccount("g-1001", "Phone Player");
        }
        // Without the server, the leaderboard's address is a closed port of this machine.
        var server = new LeaderboardServer();
        Scoreboard.Address = server.Address;
        if (options.Contains("--no-server"))
        {
            server.Dispose();
        }
        var scoreboard = options.IndexOf("--scoreboard");
        if (scoreboard >= 0)
        {
            Scoreboard.Address = options[scoreboard + 1];
        }

        Scenes.Register();
        Engine.LoadScene("Menu");
        Settle();
        string line;
        while (!Engine.Quit && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            Console.WriteLine("> " + line);
            try
            {
                Act(line.Trim().Split(' '));
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is InvalidOperationException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("  cannot do that: " + e.Message);
            }
            Settle();
        }
        server.Dispose();
        return 0;
    }

    private static void Act(string[] words)
    {
        var world = Find<World>(null);
        var events = EventSystem.current;
        switch (words[0])
        {
            case "navigate":
                var direction = new Vector2(float.Parse(words[1]), float.Parse(words[2]));
                world.OnNavigateAction(Performed(direction));
                var move = new AxisEventData(events) { moveVector = direction };
                ExecuteEvents.Execute(events.currentSelectedGameObject, move, ExecuteEvents.moveHandler);
                break;
            case "submit":
                world.OnSubmitAction(Performed(null));
                ExecuteEvents.Execute(events.currentSelectedGameObject, new BaseEventData(events), ExecuteEvents.submitHandler);
                break;
            case "back": world.OnBackAction(Performed(null)); break;
            case "pageleft": world.OnPageLeftAction(Performed(null)); break;
            case "pageright": world.OnPageRightAction(Performed(null)); break;
            case "sound": world.OnSoundAction(Performed(null)); break;
            case "music": world.OnMusicAction(Performed(null)); break;
            case "screenshot": world.OnScreenshotAction(Performed(null)); break;
            case "type": Find<TMP_InputField>(words[1]).text = string.Join(" ", words.Skip(2)); break;
            case "toggle": Find<Toggle>(words[1]).isOn = words[2] == "on"; break;
            case "screen": Screen.SetResolution(int.Parse(words[1]), int.Parse(words[2]), true); break;
            case "gamepad":
                if (words[1] == "on")
                {
                    InputSystem.AddDevice<Gamepad>();
                }
                else
                {
                    InputSystem.RemoveDevice(Gamepad.current);
                }
                break;
            case "wait":
                for (var i = 0; i < float.Parse(words[1]) / Time.deltaTime; i++)
                {
                    Frame();
                }
                break;
            default:
                Call(words);
                break;
        }
    }

    /// <summary>
    /// A public method of a component in the scene: its type, the method's name, its arguments.
    /// </summary>
    private static void Call(string[] words)
    {
        var component = Engine.Objects.SelectMany(o => o.components)
            .Where(c => c.GetType().Name == words[0])
            .OrderBy(c => c.gameObject.activeInHierarchy ? 0 : 1)
            .FirstOrDefault() ?? throw new ArgumentException("no " + words[0] + " in this scene");
        var method = component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
            .FirstOrDefault(m => m.Name == words[1] && m.GetParameters().Length == words.Length - 2)
            ?? throw new ArgumentException("no " + words[0] + "." + words[1] + " taking " + (words.Length - 2));
        var arguments = method.GetParameters().Select((p, i) => p.ParameterType.IsEnum
            ? Enum.Parse(p.ParameterType, words[i + 2])
            : Convert.ChangeType(words[i + 2], p.ParameterType)).ToArray();
        method.Invoke(component, arguments);
    }

    private static InputAction.CallbackContext Performed(object value)
    {
        return new InputAction.CallbackContext(true, value);
    }

    /// <summary>
    /// A component of the scene, on the object of that name when a name is given.
    /// </summary>
    private static T Find<T>(string name)
    {
        foreach (var gameObject in Engine.Objects)
        {
            var component = gameObject.GetComponent<T>();
            if (component != null && (name == null || gameObject.name == name || Path(gameObject) == name))
            {
                return component;
            }
        }
        throw new ArgumentException("no " + typeof(T).Name + " " + name);
    }

    private static void Frame()
    {
        Engine.Frame();
        if (Engine.WaitingOnNetwork)
        {
            Thread.Sleep(5);
        }
        if (_scene != Engine.SceneName)
        {
            // The new scene's first frame runs its Start calls.
            Engine.Frame();
            Print();
        }
    }

    /// <summary>
    /// Runs frames while coroutines run, up to _SettleFrames of game time (waiting on the network
    /// does not count), then prints the changes.
    /// </summary>
    private static void Settle()
    {
        var frames = 0;
        var started = DateTime.UtcNow;
        do
        {
            Frame();
            if (!Engine.WaitingOnNetwork)
            {
                frames++;
            }
        }
        while (Engine.Busy && frames < _SettleFrames && !Engine.Quit && DateTime.UtcNow - started < TimeSpan.FromSeconds(15));
        Print();
    }

    /// <summary>
    /// Prints each shown state that changed; a new scene starts from the state it was built in.
    /// </summary>
    private static void Print()
    {
        if (_scene != Engine.SceneName)
        {
            _scene = Engine.SceneName;
            _shown = Scenes.built;
            Console.WriteLine("  scene " + _scene);
        }
        var now = Snapshot();
        foreach (var entry in now)
        {
            if (!_shown.TryGetValue(entry.Key, out var before) || before != entry.Value)
            {
                Console.WriteLine("  " + entry.Key + " = " + entry.Value);
            }
        }
        _shown = now;
        Console.Out.Flush();
    }

    /// <summary>
    /// What is on screen: each object shown or hidden, texts, colours, sprites, positions, and the
    /// state of the weather, the light, the bloom and the music.
    /// </summary>
    public static Dictionary<string, string> Snapshot()
    {
        var shown = new Dictionary<string, string>();
        foreach (var gameObject in Engine.Objects)
        {
            var path = Path(gameObject);
            shown[path] = gameObject.activeSelf ? "shown" : "hidden";
            var rect = (RectTransform)gameObject.transform;
            shown[path + " position"] = rect.anchoredPosition.ToString();
            shown[path + " size"] = rect.sizeDelta.ToString();
            foreach (var component in gameObject.components)
            {
                switch (component)
                {
                    case TextMeshProUGUI text:
                        shown[path + " text"] = "\"" + text.text + "\"";
                        shown[path + " colour"] = text.color.ToString();
                        break;
                    case TMP_InputField field: shown[path + " text"] = "\"" + field.text + "\""; break;
                    case Toggle toggle: shown[path + " on"] = toggle.isOn.ToString(); break;
                    case Image image:
                        shown[path + " sprite"] = image.sprite?.name ?? "none";
                        shown[path + " colour"] = image.color.ToString();
                        break;
                    case ParticleSystem particles:
                        shown[path + " weather"] = particles.isPlaying ? "playing" : particles.isPaused ? "paused" : "stopped";
                        break;
                    case Camera camera: shown[path + " sky"] = camera.backgroundColor.ToString(); break;
                    case Light light: shown[path + " temperature"] = light.colorTemperature.ToString(); break;
                    case Volume volume:
                        shown[path + " bloom"] = volume.profile.TryGet(out Bloom bloom) && bloom.active ? "on" : "off";
                        break;
                    case Music music:
                        var source = music.GetComponent<AudioSource>();
                        shown[path + " volume"] = source.mute ? "muted" : source.volume.ToString("0.00");
                        break;
                }
            }
        }
        return shown;
    }

    private static string Path(GameObject gameObject)
    {
        return gameObject.parent == null ? gameObject.name : Path(gameObject.parent) + "/" + gameObject.name;
    }
}
