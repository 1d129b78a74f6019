/*
 * Randomly splits a gathered roster into blue and red teams of five lanes each, so that their
 * skill totals, plus any per-side bonus from Settings, differ by no more than the allowed margin.
 * GatherData loads the roster, and GenerateTeams then starts a coroutine that opens a loading
 * window. The coroutine repeatedly draws full ten-player arrangements from a fresh copy of the
 * roster, one pick per frame. Each pick fills the open lane with the fewest remaining volunteers,
 * blue before red, and an attempt is dropped as soon as a lane has fewer volunteers left than
 * empty slots. A full arrangement is accepted only if it is balanced and not yet in the history of
 * accepted pairs; it is then stored as blue then red and announced through GlobalEvents.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Team_builder : MonoBehaviour
{
    [Header("Window loading")]
    [SerializeField]
    GameObject window_loading_prefab;


    /// <summary>
    /// Handle from GenerateTeams; StopGeneratingTeamsCoroutine needs it to stop that exact run.
    /// </summary>
    Coroutine generating_teams_coroutine;
    /// <summary>
    /// Roster loaded by GatherData. Generation only copies it, so every attempt starts again from
    /// the full list.
    /// </summary>
    List<PlayerData> list_of_players_data = new List<PlayerData>();
    /// <summary>
    /// After a successful run this holds exactly two entries, blue then red. It is cleared at the
    /// start of each run and by GatherData.
    /// </summary>
    List<Team> list_of_chosen_team_members = new List<Team>();
    /// <summary>
    /// History of every accepted blue/red pair across runs, so that repeated GenerateTeams calls
    /// give a different split. It is emptied only by ClearAlreadyChosenTeamsList.
    /// </summary>
    List<FormedTeams> already_chosen_teams = new List<FormedTeams>();

    
    /// <summary>
    /// Keys into PlayerData.lanes_data. Every player's dictionary must hold all five, or the
    /// lookups throw KeyNotFoundException.
    /// </summary>
    const string TOP = "top";
    const string JUNGLE = "jungle";
    const string MID = "mid";
    const string ADC = "adc";
    const string SUPP = "supp";
    System.Random rng = new System.Random();


    /// <summary>
    /// Lane chosen for the next draw by SetCurrentLaneToDraw.
    /// </summary>
    Lanes current_position_to_draw;
    /// <summary>
    /// Number of slots filled in the current attempt, from 0 to 10. AreTeamsBalanced treats only 10
    /// as complete.
    /// </summary>
    int counter_of_team_members;
    /// <summary>
    /// Set once an attempt is accepted; it ends the outer loop of GenerateTeamsCoroutine.
    /// </summary>
    bool are_teams_formed;
    public Team team_blue;
    public Team team_red;

    
    public struct EachLaneData
    {
        public int lane_skill;
        public bool can_play;
    }


    public struct PlayerData
    {
        public string nick;
        public Dictionary<string, EachLaneData> lanes_data;
    }


    public struct Team
    {
        public TeamMember toplaner;
        public TeamMember jungler;
        public TeamMember midlaner;
        public TeamMember adcarry;
        public TeamMember support;
    }


    /// <summary>
    /// is_taken marks a filled slot. A default Team has all five false, which the availability and
    /// lane-choice checks read as empty.
    /// </summary>
    public struct TeamMember
    {
        public string nick;
        public string lane_name;
        /// <summary>
        /// Copied from the drawn player's lane_skill for this lane only.
        /// </summary>
        public int skill_points;
        public bool is_taken;
    }
    

    public enum Lanes
    {
        top,
        jungle,
        mid,
        adc,
        supp
    }


    /// <summary>
    /// Counts of players still in the working copy who can play each lane. One player counts toward
    /// every lane they accept.
    /// </summary>
    public struct VolunteersData
    {
        public int how_many_top;
        public int how_many_jungle;
        public int how_many_mid;
        public int how_many_adc;
        public int how_many_supp;
    }


    public struct FormedTeams
    {
        public Team blue;
        public Team red;
    }
    


    /// <summary>
    /// Replaces the roster. It must run before GenerateTeams, because the coroutine copies
    /// list_of_players_data when it starts.
    /// </summary>
    public void GatherData(List<PlayerInfo> list_of_PlayerInfo)
    {
        list_of_players_data.Clear();
        list_of_chosen_team_members.Clear();

        foreach (PlayerInfo player_info in list_of_PlayerInfo)
        {
            list_of_players_data.Add(player_info.GetPlayerData());
        }
    }


    public void GenerateTeams()
    {
        generating_teams_coroutine = StartCoroutine(GenerateTeamsCoroutine());    
    }


    /// <summary>
    /// Recounted before every draw, because DrawPlayer removes each drawn player from the copy.
    /// Example: with two players left, one accepting top and mid and the other mid only, the result
    /// is top 1, mid 2 and all others 0.
    /// </summary>
    VolunteersData FillVolunteersData(List<PlayerData> list_of_players_data_copy)
    {
        VolunteersData volunteers;

        volunteers.how_many_top = 0;
        volunteers.how_many_mid = 0;
        volunteers.how_many_jungle = 0;
        volunteers.how_many_adc = 0;
        volunteers.how_many_supp = 0;
        
        foreach (PlayerData player_data in list_of_players_data_copy)
        {
            if (player_data.lanes_data[TOP].can_play)
            {
                volunteers.how_many_top++;
            }
            if (player_data.lanes_data[JUNGLE].can_play)
            {
                volunteers.how_many_jungle++;
            }
            if (player_data.lanes_data[MID].can_play)
            {
                volunteers.how_many_mid++;
            }
            if (player_data.lanes_data[ADC].can_play)
            {
                volunteers.how_many_adc++;
            }
            if (player_data.lanes_data[SUPP].can_play)
            {
                volunteers.how_many_supp++;
            }
        }

        return volunteers;
    }


    void ResetDrawing(Team team1, Team team2)
    {
        team1.toplaner.is_taken = false;
        team1.jungler.is_taken = false;
        team1.midlaner.is_taken = false;
        team1.adcarry.is_taken = false;
        team1.support.is_taken = false;
                                    
        team2.toplaner.is_taken = false;
        team2.jungler.is_taken = false;
        team2.midlaner.is_taken = false;
        team2.adcarry.is_taken = false;
        team2.support.is_taken = false;
    }


    int CountTeamSkillPoints(Team team)
    {
        // Empty slots add 0, so a partial team gives a partial sum.
        return 0 + team.toplaner.skill_points + team.jungler.skill_points + team.midlaner.skill_points + team.adcarry.skill_points + team.support.skill_points;
    }


    bool AreTeamsBalanced(Team blue_team, Team red_team)
    {
        // check if all ten players are already drawn
        if (counter_of_team_members != 10)
        {
            return false;
        }

        // Bonus points are added to a side only when Settings enables them for that side.
        int bonus_points_blue = Settings.GetShouldGiveBonusPointsForBlue() ? Settings.GetBonusPointsForBlue() : 0;
        int bonus_points_red = Settings.GetShouldGiveBonusPointsForRed() ? Settings.GetBonusPointsForRed() : 0;
        int blue_team_skills = CountTeamSkillPoints(blue_team);
        int red_team_skills = CountTeamSkillPoints(red_team);
        // Example: blue 30 plus a bonus of 2 against red 29 with no bonus gives a disparity of 3,
        // which is accepted if the allowed maximum is 3 or more.
        int team_disparity = Mathf.Abs(blue_team_skills + bonus_points_blue - red_team_skills - bonus_points_red);

        if (team_disparity <= Settings.GetMaxTeamDisparity())
        {
            return true;
        }

        return false;
    }


    /// <summary>
    /// Picks random indexes until it finds a player who can play lane_name; Next's upper bound is
    /// exclusive, so every index is in range. CanBuildTeams has already confirmed at least one
    /// remaining volunteer for any lane with an empty slot.
    /// </summary>
    TeamMember DrawPlayer(string lane_name, List<PlayerData> list_of_players_data_copy, VolunteersData volunteers)
    {
        TeamMember team_member;
        PlayerData player_data;

        team_member = new TeamMember();

        int random_index;
        do
        {
            random_index = rng.Next(0, list_of_players_data_copy.Count());
        }
        while(list_of_players_data_copy[random_index].lanes_data[lane_name].can_play == false);

        player_data = list_of_players_data_copy[random_index];
        team_member.nick = player_data.nick;
        team_member.lane_name = lane_name;
        team_member.skill_points = player_data.lanes_data[lane_name].lane_skill;
        team_member.is_taken = true;

        // Removing the drawn player keeps one person from filling two slots and lowers the counts
        // for the next FillVolunteersData.
        list_of_players_data_copy.Remove(player_data);
        return team_member;
    }


    /// <summary>
    /// True when every lane has at least as many remaining volunteers as unfilled slots; each of
    /// the five Is...Available checks encodes that rule.
    /// </summary>
    bool CanBuildTeams(Team team1, Team team2, VolunteersData volunteers)
    {
        if (IsTopAvailable(team1, team2, volunteers) &&
            IsJungleAvailable(team1, team2, volunteers) &&
            IsMidAvailable(team1, team2, volunteers) &&
            IsAdcAvailable(team1, team2, volunteers) &&
            IsSuppAvailable(team1, team2, volunteers))
        {
            return true;
        }

        return false;
    }


    /// <summary>
    /// Two or more volunteers cover any state, one is enough if a top slot is already filled, and
    /// none is enough only if both are filled. Example: one volunteer left and both top slots empty
    /// returns false, so the attempt restarts.
    /// </summary>
    bool IsTopAvailable(Team team1, Team team2, VolunteersData volunteers)
    {
        if (volunteers.how_many_top >= 2 ||
            (volunteers.how_many_top == 1 &&
            (team1.toplaner.is_taken || team2.toplaner.is_taken)) ||
            (volunteers.how_many_top == 0 &&
            team1.toplaner.is_taken &&
            team2.toplaner.is_taken))
        {
            return true;
        }

        return false;
    }


    /// <summary>
    /// Same rule as IsTopAvailable, applied to the jungle slots.
    /// </summary>
    bool IsJungleAvailable(Team team1, Team team2, VolunteersData volunteers)
    {
        if (volunteers.how_many_jungle >= 2 ||
            (volunteers.how_many_jungle == 1 &&
            (team1.jungler.is_taken || team2.jungler.is_taken)) ||
            (volunteers.how_many_jungle == 0 &&
            team1.jungler.is_taken &&
            team2.jungler.is_taken))
        {
            return true;
        }

        return false;
    }


    bool IsMidAvailable(Team team1, Team team2, VolunteersData volunteers)
    {
        if (volunteers.how_many_mid >= 2 ||
            (volunteers.how_many_mid == 1 &&
            (team1.midlaner.is_taken || team2.midlaner.is_taken)) ||
            (volunteers.how_many_mid == 0 &&
            team1.midlaner.is_taken &&
            team2.midlaner.is_taken))
        {
            return true;
        }

        return false;
    }


    bool IsAdcAvailable(Team team1, Team team2, VolunteersData volunteers)
    {
        if (volunteers.how_many_adc >= 2 ||
            (volunteers.how_many_adc == 1 &&
            (team1.adcarry.is_taken || team2.adcarry.is_taken)) ||
            (volunteers.how_many_adc == 0 &&
            team1.adcarry.is_taken &&
            team2.adcarry.is_taken))
        {
            return true;
        }

        return false;
    }


    bool IsSuppAvailable(Team team1, Team team2, VolunteersData volunteers)
    {
        if (volunteers.how_many_supp >= 2 ||
            (volunteers.how_many_supp == 1 &&
            (team1.support.is_taken || team2.support.is_taken)) ||
            (volunteers.how_many_supp == 0 &&
            team1.support.is_taken &&
            team2.support.is_taken))
        {
            return true;
        }

        return false;
    }


    /// <summary>
    /// Among lanes with at least one empty slot, returns the lane with the fewest remaining
    /// volunteers, so scarce lanes are filled before their volunteers are drawn elsewhere. OrderBy
    /// is stable, so ties go to the earlier lane in the order top, jungle, mid, adc, supp. Example:
    /// top 4, jungle 2, mid 3, adc 2, supp 5 picks jungle.
    /// </summary>
    Lanes GetMinLaneVolunteers(VolunteersData volunteers, Team team1, Team team2)
    {
        List<(Lanes, int)> list_of_lanes_volunteers = new List<(Lanes, int)>();

        if (!team1.toplaner.is_taken || !team2.toplaner.is_taken)
        {
            list_of_lanes_volunteers.Add((Lanes.top, volunteers.how_many_top));
        }
        if (!team1.jungler.is_taken || !team2.jungler.is_taken)
        {
            list_of_lanes_volunteers.Add((Lanes.jungle, volunteers.how_many_jungle));
        }
        if (!team1.midlaner.is_taken || !team2.midlaner.is_taken)
        {
            list_of_lanes_volunteers.Add((Lanes.mid, volunteers.how_many_mid));
        }
        if (!team1.adcarry.is_taken || !team2.adcarry.is_taken)
        {
            list_of_lanes_volunteers.Add((Lanes.adc, volunteers.how_many_adc));
        }
        if (!team1.support.is_taken || !team2.support.is_taken)
        {
            list_of_lanes_volunteers.Add((Lanes.supp, volunteers.how_many_supp));
        }


        if (list_of_lanes_volunteers.Count > 0)
        {
            var tuple = list_of_lanes_volunteers.OrderBy(lane => lane.Item2).First();
            return tuple.Item1;
        }

        // Reached only when all ten slots are filled.
        return Lanes.top;
    }
    

    void SetCurrentLaneToDraw(VolunteersData volunteers, Team team1, Team team2)
    {
        current_position_to_draw = GetMinLaneVolunteers(volunteers, team1, team2);
    }


    /// <summary>
    /// Each attempt rebuilds both teams from a fresh roster copy and fills one slot per frame. It
    /// is dropped at the first lane shortfall and retried. The outer loop has no attempt limit; it
    /// ends only on acceptance or when StopGeneratingTeamsCoroutine stops it.
    /// </summary>
    IEnumerator GenerateTeamsCoroutine()
    {
        List<PlayerData> list_of_players_data_copy = list_of_players_data.ToList();
        list_of_chosen_team_members.Clear();

        team_blue = new Team();
        team_red = new Team();

        counter_of_team_members = 0;
        are_teams_formed = false;

        // Opens the loading window, which closes itself when OnShowingGeneratedTeams fires or
        // Cancel is pressed.
        StartLoadingWindow();

        while (!are_teams_formed)
        {
            // New Team values set every slot's is_taken back to false for the next attempt.
            team_blue = new Team();
            team_red = new Team();
            
            ResetDrawing(team_blue, team_red);
            list_of_players_data_copy = list_of_players_data.ToList();
            counter_of_team_members = 0;

            while(counter_of_team_members < 10)
            {
                VolunteersData volunteers;
                volunteers = FillVolunteersData(list_of_players_data_copy);

                // A lane with fewer volunteers than empty slots can never be completed, so the
                // attempt is dropped and the outer loop starts over after one frame.
                if (!CanBuildTeams(team_blue, team_red, volunteers))
                {
                    ResetDrawing(team_blue, team_red);
                    list_of_players_data_copy = list_of_players_data.ToList();

                    yield return null;
                    break;
                }

                
                SetCurrentLaneToDraw(volunteers, team_blue, team_red);

                switch (current_position_to_draw)
                {
                    case Lanes.top:
                        // The blue slot is filled first; red gets the lane's second draw.
                        if (team_blue.toplaner.is_taken)
                        {
                            team_red.toplaner = DrawPlayer(TOP, list_of_players_data_copy, volunteers);
                        }
                        else
                        {
                            team_blue.toplaner = DrawPlayer(TOP, list_of_players_data_copy, volunteers);
                        }
                        break;
                    case Lanes.jungle:
                        if (team_blue.jungler.is_taken)
                        {
                            team_red.jungler = DrawPlayer(JUNGLE, list_of_players_data_copy, volunteers);
                        }
                        else
                        {
                            team_blue.jungler = DrawPlayer(JUNGLE, list_of_players_data_copy, volunteers);
                        }
                        break;
                    case Lanes.mid:
                        if (team_blue.midlaner.is_taken)
                        {
                            team_red.midlaner = DrawPlayer(MID, list_of_players_data_copy, volunteers);
                        }
                        else
                        {
                            team_blue.midlaner = DrawPlayer(MID, list_of_players_data_copy, volunteers);
                        }
                        break;
                    case Lanes.adc:
                        if (team_blue.adcarry.is_taken)
                        {
                            team_red.adcarry = DrawPlayer(ADC, list_of_players_data_copy, volunteers);
                        }
                        else
                        {
                            team_blue.adcarry = DrawPlayer(ADC, list_of_players_data_copy, volunteers);
                        }
                        break;
                    case Lanes.supp:
                        if (team_blue.support.is_taken)
                        {
                            team_red.support = DrawPlayer(SUPP, list_of_players_data_copy, volunteers);
                        }
                        else
                        {
                            team_blue.support = DrawPlayer(SUPP, list_of_players_data_copy, volunteers);
                        }
                        break;
                    default:
                        Debug.Log("Wbilo w default case w Team_builderze, nie powinno, Wiersz: 390");
                        break;
                }
                counter_of_team_members++;


                // Balance is judged only after the tenth draw. Because && short-circuits, only
                // balanced pairs are checked against the history and added to it.
                if (AreTeamsBalanced(team_blue, team_red) && !WasChosenTeamAlreadyChosen(team_blue, team_red))
                {
                    are_teams_formed = true;
                    // The teams are stored before the event fires, so listeners can read them
                    // through GetListOfChosenTeamMembers.
                    list_of_chosen_team_members.Add(team_blue);
                    list_of_chosen_team_members.Add(team_red);
                    GlobalEvents.FireOnShowingGeneratedTeams();
                }

                // Yielding after each draw spreads the search over frames, which keeps the loading
                // window responsive and cancellable.
                yield return null;
            }
            
            yield return null;

        }

        yield return null;
    }
    

    /// <summary>
    /// Returns true for a pair that was already accepted. Otherwise it records the pair and returns
    /// false, so the call changes the history.
    /// </summary>
    bool WasChosenTeamAlreadyChosen(Team blue_team, Team red_team)
    {
        FormedTeams teams = new FormedTeams();

        teams.blue = blue_team;
        teams.red = red_team;

        foreach (FormedTeams formed_team in already_chosen_teams)
        {
            if (AreFormedTeamsTheSame(formed_team, teams))
            {
                return true;
            }
        }

        already_chosen_teams.Add(teams);
        return false;
    }


    /// <summary>
    /// Compares nicks slot by slot. A pair with blue and red swapped, or with two players trading
    /// lanes, counts as different.
    /// </summary>
    bool AreFormedTeamsTheSame(FormedTeams team1, FormedTeams team2)
    {
        if (team1.blue.toplaner.nick != team2.blue.toplaner.nick ||
            team1.blue.jungler.nick != team2.blue.jungler.nick ||
            team1.blue.midlaner.nick != team2.blue.midlaner.nick ||
            team1.blue.adcarry.nick != team2.blue.adcarry.nick ||
            team1.blue.support.nick != team2.blue.support.nick)
        {
            return false;
        }
        if (team1.red.toplaner.nick != team2.red.toplaner.nick ||
              team1.red.jungler.nick != team2.red.jungler.nick ||
              team1.red.midlaner.nick != team2.red.midlaner.nick ||
              team1.red.adcarry.nick != team2.red.adcarry.nick ||
              team1.red.support.nick != team2.red.support.nick)
        {
            return false;
        }

        return true;
    }


    public void ClearAlreadyChosenTeamsList()
    {
        already_chosen_teams.Clear();
    }


    public void CleanUpAfterStoppingCoroutine()
    {
    }


    public List<Team> GetListOfChosenTeamMembers()
    {
        return list_of_chosen_team_members;
    }


    /// <summary>
    /// Uses the handle stored by GenerateTeams; the loading window's Cancel button calls this.
    /// </summary>
    public void StopGeneratingTeamsCoroutine()
    {
        StopCoroutine(generating_teams_coroutine);
        CleanUpAfterStoppingCoroutine();
    }


    void StartLoadingWindow()
    {
        GlobalEvents.FireOnAnyWindowOpenedEvent();
        // Parents the window to the Canvas that FindObjectOfType returns.
        Instantiate(window_loading_prefab, FindObjectOfType<Canvas>().transform);
    }
}
