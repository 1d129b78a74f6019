/*
 * Exercises the quit confirmation, Tab navigation through the player fields and the click sound by
 * loading the scene, driving it with simulated clicks, typing, key presses and frames, then
 * checking texts, locked controls and what the engine shows. The quit test also feeds a console
 * script to Engine.Run and checks that the program stops after "click Yes".
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class QuitTabSoundTests
{
    [Fact]
    public void Quit_on_each_screen_asks_over_the_whole_screen_No_closes_and_Yes_ends_the_program()
    {
        Scene.Load();
        Scene.TenRows();
        Scene.TypeInSettings("Max_team_disparity", "50");
        Scene.Click("Settings");
        Scene.Type("Language", "0");
        // Each pair is a screen and one of its controls, which must be locked while the quit
        // window is open and free again after No.
        foreach (var (screen, control) in new[] { ("Settings_UI", "Settings_UI/Back"), ("Players_data_input_UI", "Generate_teams"), ("Chosen_teams_UI", "Generate_again") })
        {
            // The screens are visited in the order listed: Settings first, then Back to player
            // input, then teams are generated to reach the chosen teams screen.
            if (screen == "Players_data_input_UI") Scene.Click("Settings_UI/Back");
            if (screen == "Chosen_teams_UI") Scene.GenerateAndWait("Generate_teams");

            Scene.Click(screen + "/Quit");
            Assert.Equal("Czy na pewno chcesz wyjsc?", Scene.Text("Canvas/WindowQuit/Message"));
            Assert.True(Scene.Locked(control), screen);
            Assert.True(Scene.Locked(screen + "/Quit"), screen);
            Scene.Click("WindowQuit/No");
            Assert.False(Scene.Shown("WindowQuit"));
            Assert.False(Scene.Locked(control), screen);
            Assert.False(Scene.Locked(screen + "/Quit"), screen);
        }

        TextWriter console = Console.Out;
        StringWriter screen_text = new StringWriter();
        try
        {
            // The expected output ends after "> click Yes", so the "show" line is never echoed;
            // this is how the test sees that Yes ends the program.
            Console.SetIn(new StringReader("click Quit\nclick Yes\nshow\n"));
            Console.SetOut(screen_text);
            Engine.Run(MainScene.Load);
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Equal("> click Quit\n> click Yes\n", screen_text.ToString().Replace("\r", ""));
    }

    /// <summary>
    /// Ten players in tab order, each with Nick followed by every lane in Scene.LANES, so index 0
    /// is Player1/Nick.
    /// </summary>
    static readonly string[] FIELDS = Enumerable.Range(1, 10)
        .SelectMany(number => new[] { "Nick" }.Concat(Scene.LANES).Select(field => "Player" + number + "/" + field)).ToArray();

    /// <summary>
    /// Gives the index of the focused field in FIELDS, or -1 when no field has focus.
    /// </summary>
    static int Focused() => Array.FindIndex(FIELDS, path => Scene.Get<TMP_InputField>(path).isFocused);

    [Fact]
    public void Tab_moves_to_the_next_field_and_the_last_wraps_to_the_first()
    {
        Scene.Load();

        Scene.Type("Player1/Nick", "Ala");
        Engine.Press("tab");
        Assert.Equal("Player1/Top", FIELDS[Focused()]);

        Scene.Type("Player3/Supp", "5");
        Engine.Press("tab");
        Assert.Equal("Player4/Nick", FIELDS[Focused()]);

        Scene.Type("Player10/Supp", "5");
        Engine.Press("tab");
        Assert.Equal("Player1/Nick", FIELDS[Focused()]);
    }

    [Fact]
    public void Holding_Tab_keeps_moving_every_003_seconds_after_the_hold_time_until_released()
    {
        Scene.Load();
        Scene.Type("Player1/Nick", "Ala");

        Engine.Hold("tab");
        // At about 1/60 s a frame, which the six frames for 0.1 s further down imply, 20 frames
        // stay under the 0.4 s hold time, so only the initial press has moved focus, from index 0
        // to 1.
        Engine.Wait(20);
        Assert.Equal(1, Focused());

        // 0.4 s held: then one move each 0.03 s, about every second frame.
        Engine.Wait(30);
        // Example: 50 frames give about 0.83 s, minus the 0.4 s hold leaves about 0.43 s, or
        // roughly 14 moves at 0.03 s; the range allows for frame timing.
        int moved = Focused() - 1;
        Assert.InRange(moved, 12, 17);

        Engine.Release("tab");
        int at_release = Focused();
        // Once the key is released, the focus must stay at the same field.
        Engine.Wait(30);
        Assert.Equal(at_release, Focused());
    }

    [Fact]
    public void A_click_makes_a_short_lived_click_sound_at_the_effects_volume()
    {
        Scene.Load();

        Scene.Click("Save_player");
        Assert.Equal("Audio Source: audio click 0.1 playing\n", Engine.Show("Audio Source"));
        // The clip lasts 0.1 s: six frames.
        Engine.Wait(4);
        Assert.True(Scene.Shown("Audio Source"));
        Engine.Wait(3);
        Assert.False(Scene.Shown("Audio Source"));
        // The background music is a separate object, named without a space, and it keeps playing
        // after the click source is gone.
        Assert.Equal("AudioSource: audio background_music 0.1 playing\n", Engine.Show("AudioSource"));
    }
}
