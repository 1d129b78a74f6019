using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads the scene that MainScene builds and drives it through the engine's own calls.
/// </summary>
static class Scene
{
    public static readonly string[] LANES = { "Top", "Jungle", "Mid", "Adc", "Supp" };

    public static string SavedPlayersFile => Path.Combine(Application.streamingAssetsPath, "SavedPlayersTXTFile.txt");

    /// <summary>
    /// Settings are static, so each test starts from their defaults and a saved-players file of
    /// its own.
    /// </summary>
    public static void Load(string saved_players = "")
    {
        Settings.SetShouldGiveBonusPointsForBlue(false);
        Settings.SetShouldGiveBonusPointsForRed(false);
        Settings.SetBonusPointsForBlue(0);
        Settings.SetBonusPointsForRed(0);
        Settings.SetMaxTeamDisparity(0);
        Settings.SetMusicVolume(0.1f);
        Settings.SetAudioEffectsVolume(0.1f);
        Settings.SetLanguageIndex(1);
        AudioManager.SetMusicVolume(0.1f);
        File.WriteAllText(SavedPlayersFile, saved_players);
        Engine.LoadScene(MainScene.Load);
        Engine.Frame();
    }

    public static void Click(string path)
    {
        Assert.True(Engine.Click(path), path);
        Engine.Frame();
    }

    public static void Type(string path, string text)
    {
        Assert.True(Engine.Type(path, text), path);
        Engine.Frame();
    }

    /// <summary>
    /// Types one row: a nick, the five skills and which lanes the player can play.
    /// </summary>
    public static void Row(int number, string nick, int[] skills, bool[] can_play = null)
    {
        Type("Player" + number + "/Nick", nick);
        for (int lane = 0; lane < 5; lane++)
        {
            Type("Player" + number + "/" + LANES[lane], skills[lane].ToString());
            if (can_play != null && !can_play[lane]) Click("Player" + number + "/Can_" + LANES[lane].ToLower());
        }
    }

    /// <summary>
    /// Ten players, P1 to P10, whose skill on lane L is (number + L) % 11, every lane ticked.
    /// </summary>
    public static void TenRows()
    {
        for (int number = 1; number <= 10; number++)
            Row(number, "P" + number, Enumerable.Range(0, 5).Select(lane => (number + lane) % 11).ToArray());
    }

    /// <summary>
    /// Two volunteers a lane: P1 and P2 top, P3 and P4 jungle and so on, every skill 0 but P1's top.
    /// </summary>
    public static void TwoPlayersALane(int p1_top_skill)
    {
        for (int number = 1; number <= 10; number++)
        {
            int lane = (number - 1) / 2;
            Row(number, "P" + number, new[] { number == 1 ? p1_top_skill : 0, 0, 0, 0, 0 }, Enumerable.Range(0, 5).Select(l => l == lane).ToArray());
        }
    }

    /// <summary>
    /// Opens the settings screen, types a value there and goes back.
    /// </summary>
    public static void TypeInSettings(string path, string text)
    {
        Click("Settings");
        Type(path, text);
        Click("Settings_UI/Back");
    }

    public static bool WaitFor(Func<bool> condition, int frames = 20000)
    {
        for (int i = 0; i < frames; i++)
        {
            if (condition()) return true;
            Engine.Frame();
        }
        return condition();
    }

    public static bool Shown(string path) => !(Engine.Find(path) is null);

    public static T Get<T>(string path) => Engine.Find(path).GetComponent<T>();

    public static string Text(string path) => Get<TMP_Text>(path).text;

    public static bool Locked(string path) => !Get<Selectable>(path).interactable;

    /// <summary>
    /// Clicks Generate (or Generate again) and waits for the teams screen to show a new pair.
    /// </summary>
    public static string GenerateAndWait(string button)
    {
        Click(button);
        Assert.True(Shown("Canvas/WindowLoading"));
        Assert.True(WaitFor(() => !Shown("Canvas/WindowLoading")));
        // A person takes more than the few frames the finished draw needs to end.
        Engine.Wait(10);
        return Pair();
    }

    /// <summary>
    /// The player blocks as the screen shows them, blue then red.
    /// </summary>
    public static (string team, int x, int y, string nick, int skill, string icon)[] Blocks() =>
        Regex.Matches(Engine.Show("Chosen_teams_UI"), @"PlayerBlock_(\w+): at \((-?\d+), (-?\d+)\)\n +Nick: text ""(.*)""\n +Skill: text ""(.*)""\n +Icon: image (\w+)")
            .Cast<Match>()
            .Select(m => (m.Groups[1].Value, int.Parse(m.Groups[2].Value), int.Parse(m.Groups[3].Value), m.Groups[4].Value, int.Parse(m.Groups[5].Value), m.Groups[6].Value))
            .ToArray();

    /// <summary>
    /// The nicks of the ten blocks, blue then red, each in lane order.
    /// </summary>
    public static string Pair() => string.Join(",", Blocks().Select(block => block.nick));
}
