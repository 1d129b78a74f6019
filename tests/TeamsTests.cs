/*
 * Tests of team generation. Generate locks the input, shows the loading window while the draw runs
 * over frames, and then replaces the input screen with ten player blocks. The tests also cover
 * refused input, Generate again, Back, Cancel, lane ticks, the bonus in the gap, draws that cannot
 * end, and pairs that are not repeated. ICONS follows the same lane order as Scene.LANES.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

public class TeamsTests
{
    static readonly string[] ICONS = { "top", "jungle", "mid", "adc", "supp" };

    [Fact]
    public void Generate_teams_locks_the_screen_then_shows_ten_blocks_blue_over_red_in_lane_columns()
    {
        Scene.Load();
        Scene.TenRows();

        Scene.Click("Generate_teams");
        Assert.True(Scene.Shown("Canvas/WindowLoading"));
        Assert.True(Scene.Locked("Generate_teams"));
        Assert.True(Scene.Locked("Player1/Nick"));
        // WaitFor steps up to 20000 frames while the draw runs.
        Assert.True(Scene.WaitFor(() => Scene.Shown("Chosen_teams_UI")));

        Assert.False(Scene.Shown("Players_data_input_UI"));
        Assert.False(Scene.Shown("Canvas/WindowLoading"));
        var blocks = Scene.Blocks();
        Assert.Equal(10, blocks.Length);
        for (int i = 0; i < 10; i++)
        {
            int lane = i % 5;
            int number = int.Parse(blocks[i].nick.Substring(1));
            Assert.Equal(i < 5 ? "blue" : "red", blocks[i].team);
            // x = -700 + 350 · lane gives -700, -350, 0, 350 and 700; blue blocks are at y 200 and
            // red at -200. For example, i = 7 is red mid at (0, -200).
            Assert.Equal((-700 + 350 * lane, i < 5 ? 200 : -200), (blocks[i].x, blocks[i].y));
            Assert.Equal(ICONS[lane], blocks[i].icon);
            // The skill shown is the player's skill on the lane they were drawn for. For example,
            // P10 on jungle shows (10 + 1) % 11 = 0.
            Assert.Equal((number + lane) % 11, blocks[i].skill);
        }
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void Generate_with_an_empty_or_out_of_range_skill_only_plays_the_click()
    {
        Scene.Load();
        Scene.TenRows();
        // An empty skill and "11" are both refused. The click then only plays its sound: the Audio
        // Source appears, no loading window opens and nothing locks.
        foreach (string bad_skill in new[] { "", "11" })
        {
            Scene.Type("Player4/Mid", bad_skill);
            Scene.Click("Generate_teams");
            Assert.True(Scene.Shown("Audio Source"));
            Assert.False(Scene.Shown("Canvas/WindowLoading"));
            Assert.False(Scene.Locked("Generate_teams"));
            Assert.True(Scene.Shown("Players_data_input_UI"));
        }
    }

    [Fact]
    public void Generate_again_shows_another_pair()
    {
        Scene.Load();
        Scene.TenRows();
        // Each team's sum is five TenRows skills of 0 to 10, at most 50, so the gap can never
        // exceed a disparity of 50.
        Scene.TypeInSettings("Max_team_disparity", "50");

        string first = Scene.GenerateAndWait("Generate_teams");
        string second = Scene.GenerateAndWait("Generate_again");

        // Generate again shows a pair different from the one already shown.
        Assert.NotEqual(first, second);
        Assert.False(Scene.Locked("Generate_again"));
    }

    [Fact]
    public void Back_from_the_teams_shows_the_rows_as_typed_and_unlocked()
    {
        Scene.Load();
        Scene.TenRows();
        // Player4's adc tick is cleared, and Back must keep it off.
        Scene.Click("Player4/Can_adc");
        Scene.TypeInSettings("Max_team_disparity", "50");
        Scene.GenerateAndWait("Generate_teams");

        Scene.Click("Chosen_teams_UI/Back");

        Assert.False(Scene.Shown("Chosen_teams_UI"));
        Assert.False(Scene.Locked("Generate_teams"));
        Assert.False(Scene.Locked("Player4/Mid"));
        Assert.Equal("P4", Scene.Get<TMP_InputField>("Player4/Nick").text);
        // Player4's mid skill is (4 + 2) % 11 = 6.
        Assert.Equal("6", Scene.Get<TMP_InputField>("Player4/Mid").text);
        Assert.False(Scene.Get<UnityEngine.UI.Toggle>("Player4/Can_adc").isOn);
    }

    [Fact]
    public void Cancel_stops_the_draw_closes_the_window_and_unlocks()
    {
        Scene.Load();
        Scene.TenRows();
        Scene.TypeInSettings("Max_team_disparity", "50");

        Scene.Click("Generate_teams");
        Scene.Click("Canvas/WindowLoading/Cancel");
        // After 600 frames no teams are shown, so Cancel stops the draw itself and does not merely
        // close the window.
        Engine.Wait(600);

        Assert.False(Scene.Shown("Canvas/WindowLoading"));
        Assert.False(Scene.Shown("Chosen_teams_UI"));
        Assert.False(Scene.Locked("Generate_teams"));
        Assert.False(Scene.Locked("Player1/Nick"));
    }

    [Fact]
    public void Every_player_is_drawn_once_and_only_on_a_lane_they_can_play()
    {
        Scene.Load();
        // Player n can play lanes (n - 1) % 5 and n % 5.
        for (int number = 1; number <= 10; number++)
            Scene.Row(number, "P" + number, new[] { 1, 2, 3, 4, 5 }, Enumerable.Range(0, 5).Select(lane => lane == (number - 1) % 5 || lane == number % 5).ToArray());
        Scene.TypeInSettings("Max_team_disparity", "50");

        Scene.GenerateAndWait("Generate_teams");
        for (int draw = 0; draw < 5; draw++)
        {
            var blocks = Scene.Blocks();
            // Ten distinct nicks: no player appears twice in a pair.
            Assert.Equal(10, blocks.Select(block => block.nick).Distinct().Count());
            for (int i = 0; i < 10; i++)
            {
                int number = int.Parse(blocks[i].nick.Substring(1));
                // Block i is on lane i % 5, which must be one of the player's two lanes. For
                // example, P3 may only be drawn on mid or adc.
                Assert.Contains(i % 5, new[] { (number - 1) % 5, number % 5 });
            }
            Scene.GenerateAndWait("Generate_again");
        }
    }

    [Fact]
    public void The_gap_counts_the_bonus_of_the_side_whose_toggle_is_on()
    {
        Scene.Load();
        // P1 is the only player with points: 4 on top, where only P1 and P2 play.
        Scene.TwoPlayersALane(4);
        Scene.Click("Settings");
        Scene.Type("Blue_bonus_amount", "4");
        Scene.Type("Red_bonus_amount", "4");
        // A disparity of 1 against P1's 4, the only points in play, makes the bonus side decide
        // which draws pass.
        Scene.Type("Max_team_disparity", "1");
        Scene.Click("Settings_UI/Back");

        // No toggle on: the gap is always 4.
        Scene.Click("Generate_teams");
        // With no bonus, every draw has a gap of 4, so after 1000 frames there are still no teams.
        Engine.Wait(1000);
        Assert.False(Scene.Shown("Chosen_teams_UI"));
        Scene.Click("Canvas/WindowLoading/Cancel");

        // The blue bonus balances the teams only when P1 plays for red.
        Scene.Click("Settings");
        // A blue bonus of 4 gives red 4 against blue 0 + 4 when P1 is red, a gap of 0. When P1 is
        // blue it gives 4 + 4 against 0, a gap of 8.
        Scene.Click("Blue_bonus");
        Scene.Click("Settings_UI/Back");
        Scene.GenerateAndWait("Generate_teams");
        // Block 0 is blue top and block 5 is red top, so P2 on blue shows 0 and P1 on red shows 4.
        Assert.Equal(("P2", 0, "P1", 4), (Scene.Blocks()[0].nick, Scene.Blocks()[0].skill, Scene.Blocks()[5].nick, Scene.Blocks()[5].skill));

        // The red bonus: P1 plays for blue.
        Scene.Click("Chosen_teams_UI/Back");
        Scene.Click("Settings");
        // Turning Red on turns Blue off, so only the red side gets the bonus.
        Scene.Click("Red_bonus");
        Scene.Click("Settings_UI/Back");
        Scene.GenerateAndWait("Generate_teams");
        // P1 on blue gives 4 against red's 0 + 4, the only draw with a gap within 1.
        Assert.Equal(("P1", "P2"), (Scene.Blocks()[0].nick, Scene.Blocks()[5].nick));
    }

    [Fact]
    public void A_lane_with_a_single_volunteer_never_yields_teams()
    {
        Scene.Load();
        Scene.TenRows();
        // Supp is unticked for P2 to P10, leaving P1 as the only supp volunteer while two teams
        // need two.
        for (int number = 2; number <= 10; number++) Scene.Click("Player" + number + "/Can_supp");
        Scene.TypeInSettings("Max_team_disparity", "50");

        Scene.Click("Generate_teams");
        Engine.Wait(3000);

        // After 3000 frames the draw is still running, with no teams shown and no errors.
        Assert.True(Scene.Shown("Canvas/WindowLoading"));
        Assert.False(Scene.Shown("Chosen_teams_UI"));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void Generate_again_shows_no_pair_twice_until_Back()
    {
        Scene.Load();
        // Two volunteers a lane and no points: 32 pairs, all balanced.
        Scene.TwoPlayersALane(0);

        // Each lane's pair can put either player on blue, which gives 2^5 = 32 pairs.
        var pairs = Enumerable.Range(0, 32).Select(i => Scene.GenerateAndWait(i == 0 ? "Generate_teams" : "Generate_again")).ToList();
        Assert.Equal(32, pairs.Distinct().Count());

        // Every pair has been shown: the draw cannot end.
        Scene.Click("Generate_again");
        Engine.Wait(2000);
        Assert.True(Scene.Shown("Canvas/WindowLoading"));
        Scene.Click("Canvas/WindowLoading/Cancel");

        // The teams screen is still there after Cancel. Its Back clears the pairs already shown,
        // so a new Generate ends again.
        Scene.Click("Chosen_teams_UI/Back");
        Scene.GenerateAndWait("Generate_teams");
        Assert.Equal(10, Scene.Blocks().Length);
    }
}
