/*
 * Lists the players saved in the streaming-assets text file as buttons in a scrolling area. On
 * Start it parses every line into EachPlayerData, sizes the content, and creates one button per
 * entry. Clicking a button passes that player's data to the PlayerInfo given through SetPlayerInfo
 * and closes the window, so SetPlayerInfo must be called before any click.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WindowFillPlayerData : MonoBehaviour
{
    private const string SAVED_PLAYERS_FILE_NAME = "SavedPlayersTXTFile.txt";
    private const float CONTENT_HEIGHT_MULTIPLIER = 60f;

    [Header("Close button")]
    [SerializeField]
    Button close_button;


    [Header("Content object")]
    [SerializeField]
    RectTransform scrolled_content;


    [Header("Add player button prefab")]
    [SerializeField]
    GameObject add_specific_player_button_prefab;


    List<EachPlayerData> list_of_all_saved_players_data = new List<EachPlayerData>();
    PlayerInfo setted_player_info;


    /// <summary>
    /// Skills are kept as the strings read from the file, not parsed numbers.
    /// </summary>
    public struct EachPlayerData
    {
        public string nick;
        public string top_skill;
        public string jg_skill;
        public string mid_skill;
        public string adc_skill;
        public string supp_skill;

        public bool can_top;
        public bool can_jg;
        public bool can_mid;
        public bool can_adc;
        public bool can_supp;
    }


    void Start()
    {
        close_button.onClick.AddListener(OnCloseButtonClick);

        list_of_all_saved_players_data.Clear();
        LoadSavedPlayers();
        SetHeightOfContent();
        InitializeSavedPlayersButtons();
    }


    void OnCloseButtonClick()
    {
        DestroyTheWindow();
    }


    void DestroyTheWindow()
    {
        AudioManager.PlaySomething(AudioManager.sounds_SO.click_sound);
        GlobalEvents.FireOnAnyWindowClosedEvent();
        Destroy(gameObject);
    }


    void OnAddSpecificPlayerButtonClick(EachPlayerData player_data)
    {
        setted_player_info.FillAlreadySavedPlayer(player_data);
        DestroyTheWindow();
    }


    void LoadSavedPlayers()
    {

        string saved_players_file_path = Path.Combine(Application.streamingAssetsPath, SAVED_PLAYERS_FILE_NAME);
        List<string> list_of_saved_players = File.ReadAllLines(saved_players_file_path).ToList();

        foreach (string text_player in list_of_saved_players)
        {
            EachPlayerData player_data = ChangePlayerDataStringIntoNiceStruct(text_player);
            list_of_all_saved_players_data.Add(player_data);
        }
    }


    /// <summary>
    /// Grows the scroll content to 60 units per player once there are more than three; for example,
    /// 5 players give a height of 300. With three or fewer, the content keeps its existing size.
    /// </summary>
    void SetHeightOfContent()
    {
        int how_many_players = list_of_all_saved_players_data.Count;

        if (how_many_players > 3)
        {
            scrolled_content.sizeDelta = new Vector2(scrolled_content.sizeDelta.x, how_many_players * CONTENT_HEIGHT_MULTIPLIER);
        }
    }


    void InitializeSavedPlayersButtons()
    {
        foreach (EachPlayerData player in list_of_all_saved_players_data)
        {
            Button child_button = Instantiate(add_specific_player_button_prefab, scrolled_content).GetComponent<Button>();

            // The foreach variable is fresh on each iteration, so each lambda keeps its own
            // player.
            child_button.onClick.AddListener(() =>
            {
                OnAddSpecificPlayerButtonClick(player);
            });

            child_button.GetComponentInChildren<TextMeshProUGUI>().text = player.nick;
        }
    }


    /// <summary>
    /// Expects the field order written by WindowAddSavedPlayers: nick, five skills, then five
    /// flags. A line with fewer than eleven fields, such as an empty one, makes the index lookups
    /// throw.
    /// </summary>
    EachPlayerData ChangePlayerDataStringIntoNiceStruct(string player_str)
    {
        string[] nice_strs = player_str.Split(',');

        EachPlayerData player;

        player.nick = nice_strs[0];
        player.top_skill = nice_strs[1];
        player.jg_skill = nice_strs[2];
        player.mid_skill = nice_strs[3];
        player.adc_skill = nice_strs[4];
        player.supp_skill = nice_strs[5];

        // Only the exact text "t" counts as true; any other value gives false.
        player.can_top = (nice_strs[6] == "t") ? true : false;
        player.can_jg = (nice_strs[7] == "t") ? true : false;
        player.can_mid = (nice_strs[8] == "t") ? true : false;
        player.can_adc = (nice_strs[9] == "t") ? true : false;
        player.can_supp = (nice_strs[10] == "t") ? true : false;

        return player;
    }


    public void SetPlayerInfo(PlayerInfo player_info)
    {
        setted_player_info = player_info;
    }
}
