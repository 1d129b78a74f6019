/*
 * Holds one language's UI strings and font sizes as an editor-created asset. Screens pick a
 * language through GlobalLanguagesHolder using the index stored in Settings, then copy its fields
 * into their text components.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "NewLanguage_SO", menuName = "Scriptable Objects/Language")]
public class Language_SO : ScriptableObject
{
    [Header("Buttons")]
    public string button_save_player;
    public string button_remove_player;
    public string button_generate_teams;
    public string button_settings;
    public string button_back;
    public string button_generate_again;
    public string button_cancel;
    public string button_yes;
    public string button_no;

    [Header("Top of the table")]
    public List<string> top_of_the_table_entire_list_str;
    public float top_of_the_table_font_size;

    [Header("Enter text placeholder")]
    public string enter_text_placeholder;

    [Header("Settings texts")]
    public string bonus_points_for_blue;
    public string bonus_points_for_red;
    public string max_team_disparity;
    public string language;
    public string music_volume;
    public string audio_effects_volume;
    public float settings_font_size;

    [Header("Info windows")]
    public List<InfoEntry> information_window_informations_list;

    [Header("Loading info")]
    public string loading_window_title;
    public string loading_window_message;
    public float loading_message_font_size;

    [Header("Quit window")]
    public string quit_window_title;
    public string quit_window_message;

    [Header("Warning window")]
    public string warning_window_title;
    public string warning_window_message;
    public float warning_window_message_font_size;

    /// <summary>
    /// Serializable lets Unity store InfoEntry items inside the asset's list and edit them in the
    /// Inspector.
    /// </summary>
    [System.Serializable]
    public class InfoEntry
    {
        public InformationInSettings.InformationType key;
        public string value;
    }
}
