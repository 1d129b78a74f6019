/*
 * Checks the start screen through Engine.Show's text dump after Load with an empty file. It looks
 * for the five buttons' English labels, the header labels, ten empty rows with the English
 * placeholder, hidden teams and settings screens, and the music playing at the 0.1 that Load sets.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SceneTests
{
    [Fact]
    public void Start_shows_the_input_screen_in_English_with_empty_rows_and_the_music_playing()
    {
        Scene.Load();

        string screen = Engine.Show();
        foreach (var (button, label) in new[] { ("Generate_teams", "Generate teams"), ("Save_player", "Save player"), ("Remove_player", "Remove player"), ("Settings", "Settings"), ("Quit", "Quit") })
            Assert.Contains("    " + button + ": button \"" + label + "\"\n", screen);
        // Each header line after the first gives its label as the quoted part of that line.
        Assert.Equal(new[] { "Nick", "Top", "Jungle", "Mid", "Adc", "Supp", "Can top", "Can jungle", "Can mid", "Can adc", "Can supp" },
            Engine.Show("TopOfTheTable").Split('\n').Skip(1).Where(line => line != "").Select(line => line.Substring(line.IndexOf('"')).Trim('"')));
        for (int number = 1; number <= 10; number++)
        {
            Assert.StartsWith("Nick: input \"\"\n  Placeholder: text \"Enter nick...\"", Engine.Show("Player" + number + "/Nick"));
            // Six empty inputs in each row: the nick and the five skills.
            Assert.Equal(6, Engine.Show("Player" + number).Split('\n').Count(line => line.Contains("input \"\"")));
        }
        Assert.False(Scene.Shown("Chosen_teams_UI"));
        Assert.False(Scene.Shown("Settings_UI"));
        Assert.Contains("AudioSource: audio background_music 0.1 playing\n", screen);
        Assert.Empty(Engine.errors);
    }
}
