/*
 * Form window that checks a new player's nick and five lane skills, then appends them with five
 * can-play flags as one comma-separated line to a text file in the streaming assets folder. The
 * line is written only if an identical line is not already there. Both the add and close buttons
 * play a click sound, fire the window-closed event and destroy the window.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WindowAddSavedPlayers : MonoBehaviour
{
    private const string SAVED_PLAYERS_FILE_NAME = "SavedPlayersTXTFile.txt";

    [Header("Nick")]
    [SerializeField]
    TMP_InputField nick_input_field;

    [Header("Strength on each lane")]
    [SerializeField]
    TMP_InputField top_input_field;
    [SerializeField]
    TMP_InputField jg_input_field;
    [SerializeField]
    TMP_InputField mid_input_field;
    [SerializeField]
    TMP_InputField adc_input_field;
    [SerializeField]
    TMP_InputField supp_input_field;


    [Header("Can play given lane?")]
    [SerializeField]
    Toggle can_play_top;
    [SerializeField]
    Toggle can_play_jg;
    [SerializeField]
    Toggle can_play_mid;
    [SerializeField]
    Toggle can_play_adc;
    [SerializeField]
    Toggle can_play_supp;


    [Header("Add and close window buttons")]
    [SerializeField]
    Button add_player_button;
    [SerializeField]
    Button close_window_button;


    string saved_players_file_path;
    List<TMP_InputField> list_of_input_fields = new List<TMP_InputField>();
    List<Toggle> list_of_toggles = new List<Toggle>();

    
    /// <summary>
    /// The toggles are listed in the same lane order as the input fields, top, jungle, mid, adc,
    /// supp, so the file's columns line up.
    /// </summary>
    void Start()
    {
        list_of_toggles.Clear();
        list_of_toggles.Add(can_play_top);
        list_of_toggles.Add(can_play_jg);
        list_of_toggles.Add(can_play_mid);
        list_of_toggles.Add(can_play_adc);
        list_of_toggles.Add(can_play_supp);

        add_player_button.onClick.AddListener(OnAddPlayerButtonClick);
        close_window_button.onClick.AddListener(OnCloseWindowButtonClick);

        saved_players_file_path = Path.Combine(Application.streamingAssetsPath, SAVED_PLAYERS_FILE_NAME);
    }


    void OnAddPlayerButtonClick()
    {
        if (IsPlayerDataValid())
        {
            SavePlayerToTheTxtFile();
            DestroyTheWindow();
        }
    }


    void OnCloseWindowButtonClick()
    {
        DestroyTheWindow();
    }


    void DestroyTheWindow()
    {
        AudioManager.PlaySomething(AudioManager.sounds_SO.click_sound);
        GlobalEvents.FireOnAnyWindowClosedEvent();
        Destroy(gameObject);
    }


    /// <summary>
    /// Also rebuilds list_of_input_fields, which SavePlayerToTheTxtFile reads, so validation must
    /// run before saving.
    /// </summary>
    bool IsPlayerDataValid()
    {
        list_of_input_fields.Clear();
        list_of_input_fields.Add(top_input_field);
        list_of_input_fields.Add(jg_input_field);
        list_of_input_fields.Add(mid_input_field);
        list_of_input_fields.Add(adc_input_field);
        list_of_input_fields.Add(supp_input_field);

        // A comma in the nick would split it across the fields of the saved line.
        if (nick_input_field.text.Contains(","))
        {
            return false;
        }

        foreach (TMP_InputField input_field in list_of_input_fields)
        {
            // Each skill must parse as an integer from 0 to 10 inclusive; for example "10" passes,
            // while "11" or "x" rejects the whole form.
            if (!int.TryParse(input_field.text, out int result) || result < 0 || result > 10)
            {
                return false;
            }
        }

        return true;
    }


    /// <summary>
    /// Builds a line of the form nick, five skills, five t/f flags, each followed by a comma, for
    /// example "abc,5,3,7,2,0,t,f,t,f,f,". Skills are written as the raw field text rather than the
    /// parsed number.
    /// </summary>
    void SavePlayerToTheTxtFile()
    {
        string player_to_add = "";
        player_to_add += nick_input_field.text.Trim();
        player_to_add += ",";

        foreach (TMP_InputField input_field in list_of_input_fields)
        {
            player_to_add += input_field.text;
            player_to_add += ",";
        }

        foreach (Toggle toggle in list_of_toggles)
        {
            if (toggle.isOn)
            {
                player_to_add += "t";
            }
            else
            {
                player_to_add += "f";
            }
            player_to_add += ",";
        }

        if (!IsThePlayerAlreadyExisting(player_to_add))
        {
            AddPlayerToFile(player_to_add);
        }
    }


    /// <summary>
    /// Only an exact line match counts, so the same nick with any different skill or flag is added
    /// as a new line.
    /// </summary>
    bool IsThePlayerAlreadyExisting(string player_to_add)
    {
        var text_list = File.ReadAllLines(saved_players_file_path).ToList();

        if (text_list.Contains(player_to_add))
        {
            return true;
        }
        return false;
    }


    void AddPlayerToFile(string player_to_add)
    {
        // The "\n" terminator lets File.ReadAllLines return each saved player as a separate line
        // for later duplicate checks and loading.
        File.AppendAllText(saved_players_file_path, player_to_add + "\n");
    }
}
