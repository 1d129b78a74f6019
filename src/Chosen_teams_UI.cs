/*
 * Shows the two generated teams as ten player blocks, five per team in a row, filled from
 * Team_builder's chosen teams. Blocks are rebuilt when the panel is enabled and whenever
 * OnShowingGeneratedTeams fires, and they are destroyed when it is disabled. While any window is
 * open, the three buttons are made non-interactive. Back clears Team_builder's chosen teams and
 * returns to the data input panel, and generate again asks Team_builder for new teams.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Chosen_teams_UI : MonoBehaviour
{
    [Header("Team block prefabs")]
    [SerializeField] private GameObject blue_team_block_prefab;
    [SerializeField] private GameObject red_team_block_prefab;

    [Header("Teams game objects references")]
    [SerializeField] private GameObject team_blue_go;
    [SerializeField] private GameObject team_red_go;

    [Header("Buttons")]
    [SerializeField] private Button generate_again_button;
    [SerializeField] private Button back_button;
    [SerializeField] private Button quit_button;

    [Header("Data input UI")]
    [SerializeField] private GameObject player_Data_inpu_UI_go;

    [Header("Player Block SO")]
    [SerializeField] private PlayerBlockGraphic_SO player_block_graphic_SO;

    /// <summary>
    /// Blocks are stored in creation order, blue then red for each lane, and FillAllPlayerBlocks
    /// relies on this: even indices are blue, odd indices are red, and index / 2 picks the lane.
    /// </summary>
    private List<GameObject> list_of_all_player_blocks = new List<GameObject>();

    private const float BLUE_TEAM_BLOCK_Y_POSITION = 200f;
    private const float RED_TEAM_BLOCK_Y_POSITION = -200f;
    /// <summary>
    /// Block i sits at x = -700 + i * 350, so i = 0..4 gives -700, -350, 0, 350 and 700 in the team
    /// parent's local space.
    /// </summary>
    private const float STARTING_BLOCK_X_POSITION = -700f;
    private const float BLOCKS_X_OFFSET = 350f;

    /// <summary>
    /// Listeners are added in Start, which runs once, and not in OnEnable, so showing and hiding
    /// the panel does not stack duplicate handlers.
    /// </summary>
    void Start()
    {
        generate_again_button.onClick.AddListener(OnGenerateAgainButtonClick);
        back_button.onClick.AddListener(OnBackButtonClick);
    }

    private void OnEnable()
    {
        // Builds blocks at once from the current chosen teams, and later regenerations arrive
        // through OnShowingGeneratedTeams.
        CreateTeamBlocks();
        GlobalEvents.OnShowingGeneratedTeams += CreateTeamBlocks;
        GlobalEvents.OnAnyWindowClosedEvent += EnableAllInteractableElements;
        GlobalEvents.OnAnyWindowOpenedEvent += DisableAllInteractableElements;

    }

    /// <summary>
    /// Removes the same handlers OnEnable added, so a hidden panel reacts to no events, then
    /// destroys its blocks.
    /// </summary>
    private void OnDisable()
    {
        GlobalEvents.OnAnyWindowClosedEvent -= EnableAllInteractableElements;
        GlobalEvents.OnAnyWindowOpenedEvent -= DisableAllInteractableElements;
        GlobalEvents.OnShowingGeneratedTeams -= CreateTeamBlocks;
        DestroyCurrentTeamBlocks();
    }

    private void DisableAllInteractableElements(object sender, System.EventArgs e)
    {
        generate_again_button.interactable = false;
        back_button.interactable = false;
        quit_button.interactable = false;   
    }

    private void EnableAllInteractableElements(object sender, System.EventArgs e)
    {
        generate_again_button.interactable = true;
        back_button.interactable = true;
        quit_button.interactable = true;
    }

    /// <summary>
    /// Parameterless overload used by OnEnable. The event overload below does the same rebuild.
    /// </summary>
    private void CreateTeamBlocks()
    {
        // Old blocks go first, and the list is then emptied so that indices 0..9 refer only to the
        // new blocks.
        DestroyCurrentTeamBlocks();
        list_of_all_player_blocks.Clear();  

        // Pass i adds one blue and one red block, so pass i fills list indices 2i and 2i+1.
        for (int i = 0; i < 5; i++)
        {
            GameObject new_go;

            // blue team
            new_go = Instantiate(blue_team_block_prefab, team_blue_go.transform);
            new_go.transform.localPosition = new Vector3(STARTING_BLOCK_X_POSITION + i * BLOCKS_X_OFFSET, BLUE_TEAM_BLOCK_Y_POSITION, 0f);
            list_of_all_player_blocks.Add(new_go);

            // red team
            new_go = Instantiate(red_team_block_prefab, team_red_go.transform);
            new_go.transform.localPosition = new Vector3(STARTING_BLOCK_X_POSITION + i * BLOCKS_X_OFFSET, RED_TEAM_BLOCK_Y_POSITION, 0f);
            list_of_all_player_blocks.Add(new_go);
        }

        FillAllPlayerBlocks();
        ChangeLanguage();
    }

    /// <summary>
    /// Handler for OnShowingGeneratedTeams. It does the same rebuild as the overload above but
    /// starts from a fresh list instead of clearing the old one.
    /// </summary>
    private void CreateTeamBlocks(object sender, System.EventArgs e)
    {
        DestroyCurrentTeamBlocks();    
        list_of_all_player_blocks = new List<GameObject>();

        for (int i = 0; i < 5; i++)
        {
            GameObject new_go;

            // blue team
            new_go = Instantiate(blue_team_block_prefab, team_blue_go.transform);
            new_go.transform.localPosition = new Vector3(STARTING_BLOCK_X_POSITION + i * BLOCKS_X_OFFSET, BLUE_TEAM_BLOCK_Y_POSITION, 0f);
            list_of_all_player_blocks.Add(new_go);

            // red team
            new_go = Instantiate(red_team_block_prefab, team_red_go.transform);
            new_go.transform.localPosition = new Vector3(STARTING_BLOCK_X_POSITION + i * BLOCKS_X_OFFSET, RED_TEAM_BLOCK_Y_POSITION, 0f);
            list_of_all_player_blocks.Add(new_go);
        }

        FillAllPlayerBlocks();
        ChangeLanguage();
    }

    private void DestroyCurrentTeamBlocks()
    {
        // DestroyImmediate removes each block within this call rather than at the end of the
        // frame. Resetting the list is left to the caller.
        foreach (GameObject go in list_of_all_player_blocks)
        {
            DestroyImmediate(go);
        }
    }

    /// <summary>
    /// Clears Team_builder's chosen teams before switching back to the data input panel.
    /// Deactivating this object runs OnDisable, which destroys the blocks.
    /// </summary>
    private void OnBackButtonClick()
    {
        AudioManager.PlaySomething(AudioManager.sounds_SO.click_sound);
        FindObjectOfType<Team_builder>().ClearAlreadyChosenTeamsList();
        player_Data_inpu_UI_go.SetActive(true);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// This handler rebuilds nothing itself, so the displayed blocks change only when
    /// OnShowingGeneratedTeams fires or the panel is re-enabled.
    /// </summary>
    private void OnGenerateAgainButtonClick()
    {
        AudioManager.PlaySomething(AudioManager.sounds_SO.click_sound);
        FindObjectOfType<Team_builder>().GenerateTeams();
    }

    /// <summary>
    /// Expects at least two teams, element 0 blue and element 1 red, and ten blocks in the list.
    /// Lane k uses block 2k for blue and block 2k+1 for red; for example, mid is k = 2, so it uses
    /// blocks 4 and 5. Skill points are shown as plain numbers.
    /// </summary>
    private void FillAllPlayerBlocks()
    {
        List<Team_builder.Team> list_of_2_teams_chosen = FindObjectOfType<Team_builder>().GetListOfChosenTeamMembers();
        // list element0 is blue team_builder

        // TOP
        list_of_all_player_blocks[0].GetComponent<PlayerBlock>().SetData(list_of_2_teams_chosen[0].toplaner.nick, list_of_2_teams_chosen[0].toplaner.skill_points.ToString(), player_block_graphic_SO.top_icon);   // blue top
        list_of_all_player_blocks[1].GetComponent<PlayerBlock>().SetData(list_of_2_teams_chosen[1].toplaner.nick, list_of_2_teams_chosen[1].toplaner.skill_points.ToString(), player_block_graphic_SO.top_icon);   // red top
        
        // JUNGLE
        list_of_all_player_blocks[2].GetComponent<PlayerBlock>().SetData(list_of_2_teams_chosen[0].jungler.nick, list_of_2_teams_chosen[0].jungler.skill_points.ToString(), player_block_graphic_SO.jungle_icon);   // blue jungle
        list_of_all_player_blocks[3].GetComponent<PlayerBlock>().SetData(list_of_2_teams_chosen[1].jungler.nick, list_of_2_teams_chosen[1].jungler.skill_points.ToString(), player_block_graphic_SO.jungle_icon);   // red jungle
        
        // MID
        list_of_all_player_blocks[4].GetComponent<PlayerBlock>().SetData(list_of_2_teams_chosen[0].midlaner.nick, list_of_2_teams_chosen[0].midlaner.skill_points.ToString(), player_block_graphic_SO.mid_icon); // blue mid
        list_of_all_player_blocks[5].GetComponent<PlayerBlock>().SetData(list_of_2_teams_chosen[1].midlaner.nick, list_of_2_teams_chosen[1].midlaner.skill_points.ToString(), player_block_graphic_SO.mid_icon); // red mid

        // ADC
        list_of_all_player_blocks[6].GetComponent<PlayerBlock>().SetData(list_of_2_teams_chosen[0].adcarry.nick, list_of_2_teams_chosen[0].adcarry.skill_points.ToString(), player_block_graphic_SO.adc_icon); // blue adc
        list_of_all_player_blocks[7].GetComponent<PlayerBlock>().SetData(list_of_2_teams_chosen[1].adcarry.nick, list_of_2_teams_chosen[1].adcarry.skill_points.ToString(), player_block_graphic_SO.adc_icon); // red adc

        // SUPP
        list_of_all_player_blocks[8].GetComponent<PlayerBlock>().SetData(list_of_2_teams_chosen[0].support.nick, list_of_2_teams_chosen[0].support.skill_points.ToString(), player_block_graphic_SO.supp_icon); // blue supp
        list_of_all_player_blocks[9].GetComponent<PlayerBlock>().SetData(list_of_2_teams_chosen[1].support.nick, list_of_2_teams_chosen[1].support.skill_points.ToString(), player_block_graphic_SO.supp_icon); // red supp
    }

    /// <summary>
    /// Looks up the language chosen in Settings by index in GlobalLanguagesHolder and relabels the
    /// back and generate-again buttons.
    /// </summary>
    private void ChangeLanguage()
    {
        Language_SO selected_language = GlobalLanguagesHolder.GetLanguageListSO(Settings.GetLanguageIndex());
        back_button.GetComponentInChildren<TextMeshProUGUI>().text = selected_language.button_back;
        generate_again_button.GetComponentInChildren<TextMeshProUGUI>().text = selected_language.button_generate_again;
    }

}
