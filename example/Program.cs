using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

// The start: does the host's part. It builds the scenes, runs frames, takes the typed commands
// (hold S, tap, wait S, escape, click NAME), one a line, and prints what the screen shows after each.
Scenes.testing = args.Contains("--testing");
Scenes.Register();
SceneManager.LoadScene("Splash");
Host.Run(0);
Console.WriteLine(Host.Line());
for (string line; !Application.quit && (line = Console.ReadLine()) != null;)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) continue;
    var seconds = words.Length > 1 && double.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var s) ? s : 0;
    switch (words[0])
    {
        case "hold":
            Host.Hold(seconds);
            break;
        case "tap":
            Host.Hold(0);
            break;
        case "wait":
            Host.Run(seconds);
            break;
        case "escape":
            Engine.Press(KeyCode.Escape);
            Host.Run(0);
            break;
        case "click" when words.Length > 1:
            Host.Click(words[1]);
            Host.Run(0);
            break;
        default:
            Console.WriteLine("commands: hold S, tap, wait S, escape, click NAME");
            continue;
    }
    Console.WriteLine(Host.Line());
}

/// <summary>The host's loop and what it reads off the scene.</summary>
public static class Host
{
    /// <summary>Runs frames for the given real seconds, at least one, and one more after a scene load.</summary>
    public static void Run(double seconds)
    {
        var clock = Stopwatch.StartNew();
        var loaded = Engine.Frame(true);
        while (clock.Elapsed.TotalSeconds < seconds) loaded = Engine.Frame();
        if (loaded) Engine.Frame();
    }

    /// <summary>Holds the button for the given seconds, then releases it.</summary>
    public static void Hold(double seconds)
    {
        Engine.button = true;
        Run(seconds);
        Engine.button = false;
        Run(0);
    }

    /// <summary>A UI button: calls the public method of that name on the scene's menu or game manager.</summary>
    public static void Click(string method)
    {
        object target = (object)Find<MainMenuManager>() ?? Find<Game_Manager_Master>();
        target?.GetType().GetMethod(method)?.Invoke(target, null);
    }

    public static T Find<T>() where T : class => Engine.objects.Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);

    static string Number(float value) => value.ToString("0.00", CultureInfo.InvariantCulture);

    static string Shown(GameObject o) => o != null && o.activeInHierarchy ? "shown" : "hidden";

    static string List(IEnumerable<string> items) => items.Any() ? string.Join(",", items) : "none";

    /// <summary>One line of key=value words: what the screen shows.</summary>
    public static string Line()
    {
        var words = new List<string> { "scene=" + Engine.scene };
        var menu = Find<MainMenuManager>();
        if (menu != null) words.Add("notice=" + Shown(menu.privacyPolicy));
        var game = Find<Game_Manager_Master>();
        var sound = StickHeroSoundManager.instance;
        if (game != null)
        {
            var ui = Find<UIManager>();
            var hero = game.player.transform;
            var stick = Find<StickCreator>().stick.transform;
            var tower = game.player.GetComponent<Hero>().CurrentTower?.transform;
            words.Add("score=" + ui.inGameScoreText.text);
            words.Add("perfect=" + Shown(ui.perfectLandingText.gameObject));
            words.Add("panel=" + (ui.gameOverPanel.activeSelf ? ui.scoreText.text + "/" + ui.highestScoreText.text : "hidden"));
            words.Add("hero=" + Number(hero.position.x));
            words.Add("upside=" + (hero.localScale.y < 0 ? "yes" : "no"));
            words.Add("stick=" + Number(stick.localScale.y));
            words.Add("angle=" + Number(stick.eulerAngles.z));
            words.Add("tower=" + (tower == null ? "none" : Number(tower.position.x) + ".." + Number(tower.position.x + tower.localScale.x)));
            words.Add("hint=" + Shown(Engine.objects.FirstOrDefault(o => o.name == "Hint")));
            words.Add("testing=" + Shown(ui.testingObjects[0]));
            words.Add("cam=" + Number(Camera.main.transform.position.x));
            words.Add("time=" + Number(Time.timeScale));
            words.Add("physics=" + (game.player.GetComponent<Rigidbody>().isKinematic ? "no" : "yes"));
            words.Add("growing=" + (sound.stickCreationSound.isPlaying ? "yes" : "no"));
        }
        words.Add("music=" + (sound.musicSource.isPlaying ? sound.musicSource.clip.name : "none"));
        words.Add("sounds=" + List(AudioSource.played.Select(s => s.clip.name)));
        AudioSource.played.Clear();
        words.Add("managers=" + Engine.objects.Count(o => o.GetComponent<StickHeroSoundManager>() != null) + "/" + Engine.objects.Count(o => o.GetComponent<AdManager>() != null));
        words.Add("ad=" + List(Advertisement.shown));
        Advertisement.shown.Clear();
        words.Add("url=" + (Application.openedURL ?? "none"));
        return string.Join(" ", words);
    }
}
