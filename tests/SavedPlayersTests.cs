/*
 * Tests for saving, filling from and removing saved players. Each test starts with Scene.Load and
 * its own text for the saved-players file, drives the windows by path, and then checks the file's
 * lines or the row fields. ALA and OLA are lines in the file's own shape: a nick, five skills,
 * five t/f lane flags and a trailing comma. One test starts Program.exe under mono as a separate
 * process, with MONO_IOMAP removed, and drives it through standard input.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SavedPlayersTests
{
    /// <summary>
    /// ALA is the line that TypeNewPlayer with supp skill "3" saves once Can_jungle and Can_adc are
    /// clicked. The ticks start on, so those two clicks turn jungle and adc to f: 7,6,5,4,3 then
    /// t,f,t,f,t.
    /// </summary>
    const string ALA = "Ala,7,6,5,4,3,t,f,t,f,t,";
    const string OLA = "Ola,1,2,3,4,5,f,t,f,t,f,";

    /// <summary>
    /// Only the supp skill varies, so a test can put an empty or out-of-range value in one field.
    /// The other four skills are always 7, 6, 5 and 4, and the lane ticks are left to the caller.
    /// </summary>
    static void TypeNewPlayer(string nick, string supp_skill)
    {
        Scene.Type("WindowAddSavedPlayers/Nick", nick);
        string[] skills = { "7", "6", "5", "4", supp_skill };
        for (int lane = 0; lane < 5; lane++) Scene.Type("WindowAddSavedPlayers/" + Scene.LANES[lane], skills[lane]);
    }

    [Fact]
    public void Save_player_appends_the_player_and_closes_the_window()
    {
        // The trailing newline ends the line, so ReadAllLines sees OLA alone and no empty last
        // line.
        Scene.Load(OLA + "\n");

        Scene.Click("Save_player");
        // The input screen's Generate_teams stays locked for as long as the save window is open.
        Assert.True(Scene.Locked("Generate_teams"));
        // The nick is typed with spaces around it, yet the saved line starts with "Ala", so the
        // nick is trimmed before it is written.
        TypeNewPlayer(" Ala ", "3");
        Scene.Click("WindowAddSavedPlayers/Can_jungle");
        Scene.Click("WindowAddSavedPlayers/Can_adc");
        Scene.Click("WindowAddSavedPlayers/Add");

        // The new line is added after the existing one rather than replacing the file.
        Assert.Equal(new[] { OLA, ALA }, File.ReadAllLines(Scene.SavedPlayersFile));
        Assert.False(Scene.Shown("WindowAddSavedPlayers"));
        Assert.False(Scene.Locked("Generate_teams"));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void Close_on_the_save_window_writes_nothing()
    {
        Scene.Load(OLA + "\n");

        Scene.Click("Save_player");
        TypeNewPlayer("Ala", "3");
        Scene.Click("WindowAddSavedPlayers/Close");

        // Close drops what was typed, and the file keeps only the line it was loaded with.
        Assert.Equal(new[] { OLA }, File.ReadAllLines(Scene.SavedPlayersFile));
        Assert.False(Scene.Shown("WindowAddSavedPlayers"));
        Assert.False(Scene.Locked("Generate_teams"));
    }

    [Fact]
    public void The_same_line_is_saved_once_and_the_same_nick_with_other_values_again()
    {
        Scene.Load(ALA + "\n");

        Scene.Click("Save_player");
        // The ticks are clicked here before the fields are typed, so their order does not matter
        // for the line that is saved.
        Scene.Click("WindowAddSavedPlayers/Can_jungle");
        Scene.Click("WindowAddSavedPlayers/Can_adc");
        TypeNewPlayer("Ala", "3");
        Scene.Click("WindowAddSavedPlayers/Add");
        // The first Add builds exactly the ALA line already in the file, so nothing is appended.
        Assert.Equal(new[] { ALA }, File.ReadAllLines(Scene.SavedPlayersFile));

        Scene.Click("Save_player");
        TypeNewPlayer("Ala", "3");
        Scene.Click("WindowAddSavedPlayers/Add");
        // The second Add clicks no ticks, so every flag is t. This line differs from ALA and is
        // appended even though the nick is the same, which shows duplicates are judged by the
        // whole line.
        Assert.Equal(new[] { ALA, "Ala,7,6,5,4,3,t,t,t,t,t," }, File.ReadAllLines(Scene.SavedPlayersFile));
    }

    [Fact]
    public void An_empty_or_out_of_range_skill_or_a_comma_in_the_nick_keeps_the_save_window_open_and_writes_nothing()
    {
        Scene.Load();
        Scene.Click("Save_player");
        // All three inputs are tried in one open window, because a refused Add leaves the window
        // open for the next attempt.
        foreach (var (nick, skill) in new[] { ("Ala", ""), ("Ala", "11"), ("A,la", "3") })
        {
            TypeNewPlayer(nick, skill);
            Scene.Click("WindowAddSavedPlayers/Add");

            Assert.True(Scene.Shown("WindowAddSavedPlayers"));
            Assert.True(Scene.Locked("Generate_teams"));
            // ReadAllText returning "" shows that not even an empty line was written.
            Assert.Equal("", File.ReadAllText(Scene.SavedPlayersFile));
        }
    }

    [Fact]
    public void Fill_lists_the_saved_players_at_the_row_and_fills_it_with_the_one_picked()
    {
        // Ola comes first and Ala second, so the list's buttons follow the file's order.
        Scene.Load(OLA + "\n" + ALA + "\n");

        Scene.Click("Player3/Fill");
        Assert.True(Scene.Locked("Generate_teams"));
        // The first line of Show gives the window's position; for Player3's Fill it sits at (700,
        // -180).
        Assert.Equal("WindowFillPlayerData: at (700, -180)", Engine.Show("WindowFillPlayerData").Split('\n')[0]);
        Assert.Contains("Saved_player: button \"Ola\"", Engine.Show("WindowFillPlayerData/Content"));
        // The second Saved_player button is Ala's, and the checks below confirm this.
        Scene.Click("WindowFillPlayerData/Content/Saved_player[2]");

        Assert.False(Scene.Shown("WindowFillPlayerData"));
        Assert.False(Scene.Locked("Generate_teams"));
        Assert.Equal("Ala", Scene.Get<TMP_InputField>("Player3/Nick").text);
        for (int lane = 0; lane < 5; lane++)
        {
            // ALA's skills 7,6,5,4,3 equal 7 - lane, and its flags t,f,t,f,t are on for the even
            // lanes 0, 2 and 4.
            Assert.Equal((7 - lane).ToString(), Scene.Get<TMP_InputField>("Player3/" + Scene.LANES[lane]).text);
            Assert.Equal(lane % 2 == 0, Scene.Get<Toggle>("Player3/Can_" + Scene.LANES[lane].ToLower()).isOn);
        }
    }

    [Fact]
    public void Remove_deletes_every_line_with_the_nick_picked()
    {
        // Ala has two lines with different values, and both of them go.
        Scene.Load(OLA + "\n" + ALA + "\nAla,1,1,1,1,1,t,t,t,t,t,\n");

        Scene.Click("Remove_player");
        Assert.Contains("Saved_player: button \"Ola\"", Engine.Show("WindowRemovePlayerData/Content"));
        Scene.Click("WindowRemovePlayerData/Content/Saved_player[2]");

        // Only OLA is left, so removal matches the nick rather than a whole line.
        Assert.Equal(new[] { OLA }, File.ReadAllLines(Scene.SavedPlayersFile));
        Assert.False(Scene.Shown("WindowRemovePlayerData"));
        Assert.False(Scene.Locked("Generate_teams"));
    }

    [Fact]
    public void Save_fill_and_remove_find_the_file_where_Mono_does_not_map_Windows_paths()
    {
        Scene.Load(OLA + "\n");
        // The child program works in the test's base directory and uses the same saved-players
        // file, which this test's Load has just written.
        var start = new ProcessStartInfo("mono", "Program.exe")
        {
            WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
            UseShellExecute = false,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        // Without MONO_IOMAP, Mono does not map Windows-style paths, so the steps pass only if the
        // program's own paths resolve as they are.
        start.EnvironmentVariables.Remove("MONO_IOMAP");
        string screen;
        using (Process program = Process.Start(start))
        {
            // One command per line. The lane skills 7 - index give 7,6,5,4,3, so the save writes
            // ALA. The Fill then picks Ala, the second button, and Remove picks the first button,
            // Ola.
            program.StandardInput.Write("click Save_player\ntype WindowAddSavedPlayers/Nick Ala\n"
                + string.Concat(Scene.LANES.Select((lane, index) => "type WindowAddSavedPlayers/" + lane + " " + (7 - index) + "\n"))
                + "click WindowAddSavedPlayers/Can_jungle\nclick WindowAddSavedPlayers/Can_adc\nclick WindowAddSavedPlayers/Add\n"
                + "click Player1/Fill\nclick WindowFillPlayerData/Content/Saved_player[2]\nshow Player1/Nick\n"
                + "click Remove_player\nclick WindowRemovePlayerData/Content/Saved_player\n");
            // Closing standard input ends the command list. Reading all of the output before
            // WaitForExit keeps the child from blocking on a full output pipe.
            program.StandardInput.Close();
            screen = program.StandardOutput.ReadToEnd();
            program.WaitForExit();
        }

        Assert.DoesNotContain("Exception", screen);
        // The show command echoes Player1's nick, which proves that Fill found Ala in the file.
        Assert.Contains("Nick: input \"Ala\"", screen);
        // After the save appended ALA and the remove deleted Ola, ALA is the only line left.
        Assert.Equal(new[] { ALA }, File.ReadAllLines(Scene.SavedPlayersFile));
    }

    [Fact]
    public void The_saved_players_lists_grow_60_a_player_past_three()
    {
        // The file holds three lines but only two distinct nicks.
        Scene.Load(ALA + "\n" + OLA + "\n" + ALA + "\n");
        foreach (string window in new[] { "WindowFillPlayerData", "WindowRemovePlayerData" })
        {
            Scene.Click(window == "WindowFillPlayerData" ? "Player1/Fill" : "Remove_player");
            Assert.Contains("Content: size 400x180", Engine.Show(window));
            Scene.Click(window + "/Close");
        }

        // The file is appended to without reloading the scene, so each list reads the file when it
        // opens.
        File.AppendAllText(Scene.SavedPlayersFile, OLA + "\n" + ALA + "\n");
        foreach (string window in new[] { "WindowFillPlayerData", "WindowRemovePlayerData" })
        {
            Scene.Click(window == "WindowFillPlayerData" ? "Player1/Fill" : "Remove_player");
            // Five lines give 300 = 180 + 2 × 60. The height follows the line count past three,
            // not the two distinct nicks.
            Assert.Contains("Content: size 400x300", Engine.Show(window));
            Scene.Click(window + "/Close");
        }
    }
}
