/*
 * Tests of the settings screen. They cover Back's checks on the three numeric fields, the two
 * bonus toggles, the volume sliders, the language choice relabelling every screen, and the help
 * shown on hovering an info icon. Settings are static, so the values checked through Settings'
 * getters persist when the scene is loaded again.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsTests
{
    /// <summary>
    /// Reads a toggle's state as shown, which the tests compare against the values Settings stores.
    /// </summary>
    static bool IsOn(string path) => Scene.Get<Toggle>(path).isOn;

    [Fact]
    public void Settings_swaps_the_screens_and_Back_warns_on_a_bad_value_until_it_is_mended()
    {
        Scene.Load();

        Scene.Click("Settings");
        Assert.False(Scene.Shown("Players_data_input_UI"));
        Scene.Click("Blue_bonus");
        Scene.Type("Blue_bonus_amount", "3");
        // -3 is refused when Back is clicked, while the bonus typed above is valid.
        Scene.Type("Max_team_disparity", "-3");
        Scene.Click("Settings_UI/Back");

        Assert.True(Scene.Shown("Settings_UI/WindowWarningInSettings"));
        Assert.Equal("Wrong value", Scene.Text("WindowWarningInSettings/Title"));
        // While the warning is shown, Back and the faulty field are locked, and OK unlocks Back.
        Assert.True(Scene.Locked("Settings_UI/Back"));
        Assert.True(Scene.Locked("Max_team_disparity"));
        Scene.Click("WindowWarningInSettings/OK");
        Assert.False(Scene.Shown("WindowWarningInSettings"));
        Assert.False(Scene.Locked("Settings_UI/Back"));

        Scene.Type("Max_team_disparity", "2");
        Scene.Click("Settings_UI/Back");
        Assert.True(Scene.Shown("Players_data_input_UI"));
        Assert.False(Scene.Shown("Settings_UI"));
        // Once the disparity is mended, Back leaves settings and Settings holds the blue toggle,
        // the bonus of 3 and the disparity of 2.
        Assert.Equal((true, 3, 2), (Settings.GetShouldGiveBonusPointsForBlue(), Settings.GetBonusPointsForBlue(), Settings.GetMaxTeamDisparity()));
    }

    [Fact]
    public void Back_accepts_an_empty_field_and_refuses_a_negative_or_non_number_in_each_field()
    {
        Scene.Load();
        Scene.Click("Settings");
        foreach (string field in new[] { "Blue_bonus_amount", "Red_bonus_amount", "Max_team_disparity" })
        {
            // Both a negative value and a non-number raise the warning in each of the three
            // fields.
            foreach (string bad_value in new[] { "-3", "12a" })
            {
                Scene.Type(field, bad_value);
                Scene.Click("Settings_UI/Back");
                Assert.True(Scene.Shown("Settings_UI/WindowWarningInSettings"), field + " " + bad_value);
                Scene.Click("WindowWarningInSettings/OK");
            }
            // The field is cleared before the next one is tried, so only the field under test is
            // bad.
            Scene.Type(field, "");
        }

        Scene.Click("Settings_UI/Back");
        Assert.False(Scene.Shown("WindowWarningInSettings"));
        Assert.True(Scene.Shown("Players_data_input_UI"));
        // Empty fields are accepted and stored as 0.
        Assert.Equal((0, 0, 0), (Settings.GetBonusPointsForBlue(), Settings.GetBonusPointsForRed(), Settings.GetMaxTeamDisparity()));
    }

    [Fact]
    public void The_bonus_toggles_are_never_both_on_and_may_both_be_off()
    {
        Scene.Load();
        Scene.Click("Settings");
        Assert.Equal((false, false), (IsOn("Blue_bonus"), IsOn("Red_bonus")));

        Scene.Click("Blue_bonus");
        Assert.Equal((true, false), (IsOn("Blue_bonus"), IsOn("Red_bonus")));
        // Turning Red on turns Blue off, so both toggles are never on at once.
        Scene.Click("Red_bonus");
        Assert.Equal((false, true), (IsOn("Blue_bonus"), IsOn("Red_bonus")));
        Assert.Equal((false, true), (Settings.GetShouldGiveBonusPointsForBlue(), Settings.GetShouldGiveBonusPointsForRed()));
        // Clicking the toggle that is on turns it off, leaving both toggles off.
        Scene.Click("Red_bonus");
        Assert.Equal((false, false), (IsOn("Blue_bonus"), IsOn("Red_bonus")));
        Assert.Equal((false, false), (Settings.GetShouldGiveBonusPointsForBlue(), Settings.GetShouldGiveBonusPointsForRed()));

        // Settings outlive the scene, and the toggles show what they hold when it loads again.
        Scene.Click("Blue_bonus");
        // The scene is reloaded without Scene.Load, so Settings keep what was set rather than
        // being reset to the defaults.
        Engine.LoadScene(MainScene.Load);
        Engine.Frame();
        Scene.Click("Settings");
        Assert.Equal((true, false), (IsOn("Blue_bonus"), IsOn("Red_bonus")));
        Assert.True(Settings.GetShouldGiveBonusPointsForBlue());
    }

    [Fact]
    public void The_music_slider_sets_the_music_at_once_and_the_effects_slider_the_next_click()
    {
        Scene.Load();
        Scene.Click("Settings");

        Scene.Type("Music_volume", "0.5");
        // The music source takes the slider's 0.5 at once.
        Assert.Contains("audio background_music 0.5 playing", Engine.Show("AudioSource"));

        Scene.Type("Effects_volume", "0.3");
        Engine.Wait(10);
        Scene.Click("Settings_UI/Back");
        // The effects volume shows up only in the next click sound, the one played by Back, at
        // 0.3.
        Assert.Contains("audio click 0.3 playing", Engine.Show("Audio Source"));
    }

    [Fact]
    public void Polski_relabels_the_settings_at_once_and_every_other_screen_and_window_when_shown()
    {
        // A saved line and ten typed rows are set up so that the fill window and a draw can be
        // shown in Polish.
        Scene.Load("Ala,1,2,3,4,5,t,t,t,t,t,\n");
        Scene.TenRows();
        Scene.Click("Settings");

        // Index 0 is Polski, and the settings labels change at once. Load sets index 1, which is
        // English, as the last step shows.
        Scene.Type("Language", "0");
        Assert.Equal("Jezyk", Scene.Text("Language_label"));
        Assert.Equal("Polski", Scene.Text("Language/Caption"));
        Assert.Equal("Wstecz", Scene.Text("Settings_UI/Back/Text"));

        Scene.Click("Settings_UI/Quit");
        Assert.Equal("Czy na pewno chcesz wyjsc?", Scene.Text("WindowQuit/Message"));
        Scene.Click("WindowQuit/No");
        // "x" is refused, so the warning window appears with its Polish title.
        Scene.Type("Max_team_disparity", "x");
        Scene.Click("Settings_UI/Back");
        Assert.Equal("Zla wartosc", Scene.Text("WindowWarningInSettings/Title"));
        Scene.Click("WindowWarningInSettings/OK");
        // A disparity of 50 lets the draw over TenRows end, so the teams screen can be checked.
        Scene.Type("Max_team_disparity", "50");
        Scene.Click("Settings_UI/Back");

        // The input screen is relabelled once Back shows it again.
        Assert.Equal("Generuj druzyny", Scene.Text("Generate_teams/Text"));
        Assert.Equal("Dzungla", Scene.Text("TopOfTheTable/skill_jg"));
        Assert.Equal("Wpisz nick...", Scene.Text("Player10/Nick/Placeholder"));
        Scene.Click("Generate_teams");
        Assert.Equal("Generowanie druzyn", Scene.Text("WindowLoading/Title"));
        Assert.Equal("Anuluj", Scene.Text("WindowLoading/Cancel/Text"));
        Assert.True(Scene.WaitFor(() => Scene.Shown("Chosen_teams_UI")));
        Assert.Equal("Generuj ponownie", Scene.Text("Generate_again/Text"));
        Assert.Equal("Wstecz", Scene.Text("Chosen_teams_UI/Back/Text"));

        Scene.Click("Chosen_teams_UI/Back");
        Scene.Click("Settings");
        // Switching back to index 1 restores the English labels.
        Scene.Type("Language", "1");
        Assert.Equal("Language", Scene.Text("Language_label"));
        Scene.Click("Settings_UI/Back");
        Assert.Equal("Generate teams", Scene.Text("Generate_teams/Text"));
        Assert.Equal("Jungle", Scene.Text("TopOfTheTable/skill_jg"));
    }

    [Fact]
    public void Hovering_an_info_icon_shows_its_help_beside_the_mouse_sized_to_its_lines()
    {
        Scene.Load();
        Scene.Click("Settings");
        // Polish is chosen so that the help text checked is the Polish one.
        Scene.Type("Language", "0");

        // Hover returns whether the path was found, and a frame must pass before the window
        // appears.
        Assert.True(Engine.Hover("Info_team_disparity"));
        Engine.Frame();
        // The help window is placed beside the mouse, at (420, 100).
        Assert.Equal("WindowInformationInSettings: at (420, 100)", Engine.Show("Settings_UI/WindowInformationInSettings").Split('\n')[0]);
        Assert.Equal("Najwieksza dozwolona roznica\nmiedzy sumami punktow druzyn,\nz bonusem.", Scene.Text("WindowInformationInSettings/Panel/Information"));
        // The panel's height follows the text's line count; the three-line text gives 99.5.
        Assert.Contains("Panel: size 300x99.5", Engine.Show("WindowInformationInSettings"));
        // Leaving the icon hides the window after a frame.
        Assert.True(Engine.Leave("Info_team_disparity"));
        Engine.Frame();
        Assert.False(Scene.Shown("WindowInformationInSettings"));

        Assert.True(Engine.Hover("Info_bonus_skill"));
        Engine.Frame();
        // The bonus help is shorter, so its panel is 73 high.
        Assert.Contains("Panel: size 300x73", Engine.Show("WindowInformationInSettings"));
        Assert.Contains("Punkty dodane do sumy", Scene.Text("WindowInformationInSettings/Panel/Information"));
    }
}
