/*
 * Lists the saved players from a comma-separated text file in streaming assets as buttons in a
 * scrollable area, and rewrites the file without a player when that player's button is clicked.
 * Start loads the lines, derives a nick from each, sizes the content, then builds one button per
 * nick. A click removes every line with that nick and closes the window.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WindowRemovePlayerData : MonoBehaviour
{
    private const string SAVED_PLAYERS_FILE_NAME = "SavedPlayersTXTFile.txt";
    private const float CONTENT_HEIGHT_MULTIPLIER = 60;
    [Header("Close button")]
    [SerializeField]
    private Button close_button;
    [Header("Content object")]
    [SerializeField]
    private RectTransform scrolled_content;
    [Header("Remove player button prefab")]
    [SerializeField]
    private GameObject remove_specific_player_button_prefab;
    /// <summary>
    /// Raw lines as read at Start; RemovePlayerFromFile writes the file back from this list rather
    /// than rereading it.
    /// </summary>
    private List<string> list_of_all_saved_players = new List<string>();
    /// <summary>
    /// One nick per raw line, in the same order, so an empty line yields an empty nick and its own
    /// button.
    /// </summary>
    private List<string> list_of_all_saved_players_nicks = new List<string>();
    private string saved_players_file_path;
    void Start()
    {
        close_button.onClick.AddListener(OnCloseButtonClick);
        list_of_all_saved_players_nicks.Clear();
        list_of_all_saved_players.Clear();
        LoadSavedPlayers();
        SetHeightOfContent();
        InitializeSavedPlayersButtons();
        saved_players_file_path = System.IO.Path.Combine(Application.streamingAssetsPath, SAVED_PLAYERS_FILE_NAME);
    }
    private void OnCloseButtonClick()
    {
        DestroyTheWindow();
    }
    /// <summary>
    /// Shared by the close and remove clicks: it plays the click sound and raises the global
    /// window-closed event before the window object is destroyed.
    /// </summary>
    private void DestroyTheWindow()
    {
        AudioManager.PlaySomething(AudioManager.sounds_SO.click_sound);
        GlobalEvents.FireOnAnyWindowClosedEvent();
        Destroy(gameObject);
    }
    private void OnRemoveSpecificPlayerButtonClick(string player)
    {
        RemovePlayerFromFile(player);
        DestroyTheWindow();
    }
    private void LoadSavedPlayers()
    {
        list_of_all_saved_players = System.IO.File.ReadAllLines(System.IO.Path.Combine(Application.streamingAssetsPath, SAVED_PLAYERS_FILE_NAME)).ToList();
        foreach (string player in list_of_all_saved_players)
        {
            string nick = GetNickFromFormattedSavedPlayersList(player);
            list_of_all_saved_players_nicks.Add(nick);
        }
    }
    private string GetNickFromFormattedSavedPlayersList(string player_data)
    {
        // The nick is the text before the first comma, so "Ann,12" gives "Ann"; a line with no
        // comma is returned whole.
        return player_data.Split(',')[0];
    }
    private void SetHeightOfContent()
    {
        int size = list_of_all_saved_players_nicks.Count;
        // With three or fewer players the content keeps its prefab height; with five it becomes 5
        // × 60 = 300 units tall, and the width is kept.
        if(size > 3)
        {
            scrolled_content.sizeDelta = new Vector2(scrolled_content.sizeDelta.x,size * CONTENT_HEIGHT_MULTIPLIER);
        }
    }
    private void InitializeSavedPlayersButtons()
    {
        foreach (string nick in list_of_all_saved_players_nicks)
        {
            Button button;
            button = Instantiate(remove_specific_player_button_prefab,scrolled_content).GetComponent<Button>();
            // Each foreach pass has its own nick variable, so every listener removes the nick
            // shown on its own button.
            button.onClick.AddListener(()=>OnRemoveSpecificPlayerButtonClick(nick));
            button.GetComponentInChildren<TextMeshProUGUI>().text = nick;
        }
    }
    private void RemovePlayerFromFile(string player)
    {
        // Empties the file, then appends back each stored line whose nick differs, ending each
        // with a newline, so all lines sharing the removed nick are dropped.
        System.IO.File.WriteAllText(saved_players_file_path,"");
        foreach (string line in list_of_all_saved_players)
        { 
            if(GetNickFromFormattedSavedPlayersList(line) != player)
            {
                System.IO.File.AppendAllText(saved_players_file_path,line +"\n");
            }
        }
    }
}
