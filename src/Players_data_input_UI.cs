/*
 * Drives the player-input screen: its buttons start team generation, open the add and remove
 * saved-player windows, or switch to the settings screen. Generation runs only when every
 * PlayerInfo row passes validation; Team_builder then gathers the rows and builds the teams. When
 * GlobalEvents.OnShowingGeneratedTeams fires, this screen hides itself and activates the
 * chosen-teams screen. Like the player rows, it locks its buttons while any window is open.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Players_data_input_UI : MonoBehaviour
{
    [Header("Generate teams button")]
    [SerializeField] Button generate_teams_button;
    [Header("Add saved players button")]
    [SerializeField] Button add_saved_players_button;
    [Header("Remove saved players button")]
    [SerializeField] Button remove_saved_players_button;
    [Header("Quit button")]
    [SerializeField] Button quit_button;
    [Header("Settings")]
    [SerializeField] Button settings_button;
    [Header("List of players")]
    [SerializeField] List<PlayerInfo> list_of_all_players;
    [Header("Window for adding saved players prefab")]
    [SerializeField] GameObject window_add_saved_players_prefab;
    [Header("Window for removing saved players prefab")]
    [SerializeField] GameObject window_remove_saved_players_prefab;
    [Header("Chosen Teams Game Object")]
    [SerializeField] GameObject chosen_teams_UI_go;

    [Header("Settings UI Game Object")]
    [SerializeField] GameObject settings_UI_go;
    /// <summary>
    /// Listeners are added in Start, which runs once, so switching the screen on and off does not
    /// attach them twice.
    /// </summary>
    private void Start()
    {
        generate_teams_button.onClick.AddListener(OnGenerateTeamsButtonClick);
        add_saved_players_button.onClick.AddListener(OnAddSavedPlayersButtonClick);
        remove_saved_players_button.onClick.AddListener(OnRemoveSavedPlayersClick);
        settings_button.onClick.AddListener(OnSettingsButtonClick);
    }

    /// <summary>
    /// OnShowingGeneratedTeams is handled only while this screen is enabled, because OnDisable
    /// removes the subscription.
    /// </summary>
    private void OnEnable()
    {
        EnableAllInteractableUIElements();
        GlobalEvents.OnAnyWindowOpenedEvent += DisableAllInteractableUIElements;
        GlobalEvents.OnAnyWindowClosedEvent += EnableAllInteractableUIElements;

        GlobalEvents.OnShowingGeneratedTeams += ShowGeneratedTeams;

        ChangeLanguage();
    }

    private void OnDisable()
    {
        GlobalEvents.OnAnyWindowOpenedEvent -= DisableAllInteractableUIElements;
        GlobalEvents.OnAnyWindowClosedEvent -= EnableAllInteractableUIElements;

        GlobalEvents.OnShowingGeneratedTeams -= ShowGeneratedTeams;
    }

    /// <summary>
    /// Only these four buttons are locked; each PlayerInfo row locks its own controls through the
    /// same event.
    /// </summary>
    void DisableAllInteractableUIElements(object sender, EventArgs e)
    {
        generate_teams_button.interactable = false;
        add_saved_players_button.interactable = false;
        remove_saved_players_button.interactable = false;
        settings_button.interactable = false;
    }

    void EnableAllInteractableUIElements()
    {
        generate_teams_button.interactable = true;
        add_saved_players_button.interactable = true;
        remove_saved_players_button.interactable = true;
        settings_button.interactable = true;
    }

    void EnableAllInteractableUIElements(object sender, EventArgs e)
    {
        generate_teams_button.interactable = true;
        add_saved_players_button.interactable = true;
        remove_saved_players_button.interactable = true;
        settings_button.interactable = true;
    }

    /// <summary>
    /// If validation fails, nothing happens beyond the click sound. Both calls find Team_builder by
    /// a scene search, and GatherData receives the rows before GenerateTeams runs.
    /// </summary>
    void OnGenerateTeamsButtonClick()
    {
        AudioManager.PlaySomething(AudioManager.sounds_SO.click_sound);

        if (IsAllPlayerDataValid())
        {
            FindObjectOfType<Team_builder>().GatherData(list_of_all_players);

            FindObjectOfType<Team_builder>().GenerateTeams();
        }
    }

    /// <summary>
    /// Deactivating this object triggers OnDisable, which drops all three subscriptions until the
    /// screen is enabled again.
    /// </summary>
    public void ShowGeneratedTeams(object sender, EventArgs e)
    {
        gameObject.SetActive(false);
        chosen_teams_UI_go.SetActive(true);
    }

    /// <summary>
    /// The opened event fires before the window is created so the buttons are already locked; the
    /// window is parented to this screen.
    /// </summary>
    void OnAddSavedPlayersButtonClick()
    {
        AudioManager.PlaySomething(AudioManager.sounds_SO.click_sound);
        GlobalEvents.FireOnAnyWindowOpenedEvent();

        Instantiate(window_add_saved_players_prefab, transform);
    }

    void OnRemoveSavedPlayersClick()
    {
        AudioManager.PlaySomething(AudioManager.sounds_SO.click_sound);
        GlobalEvents.FireOnAnyWindowOpenedEvent();

        Instantiate(window_remove_saved_players_prefab, transform);
    }

    /// <summary>
    /// Switching screens fires no window event; deactivation unsubscribes, and a later OnEnable
    /// unlocks the buttons.
    /// </summary>
    void OnSettingsButtonClick()
    {
        AudioManager.PlaySomething(AudioManager.sounds_SO.click_sound);
        gameObject.SetActive(false);
        settings_UI_go.SetActive(true);
    }

    /// <summary>
    /// Stops at the first invalid row; an empty list counts as valid.
    /// </summary>
    bool IsAllPlayerDataValid()
    {
        foreach (PlayerInfo player_info in list_of_all_players)
        {
            if (!player_info.IsPlayerDataValid()) return false;
        }

        return true;
    }

    /// <summary>
    /// Relabels the four wired buttons from the current language asset, taking the first
    /// TextMeshProUGUI found in each button's children.
    /// </summary>
    private void ChangeLanguage()
    {
        Language_SO language_SO = GlobalLanguagesHolder.GetLanguageListSO(Settings.GetLanguageIndex());

        generate_teams_button.GetComponentInChildren<TextMeshProUGUI>().text = language_SO.button_generate_teams;
        add_saved_players_button.GetComponentInChildren<TextMeshProUGUI>().text = language_SO.button_save_player;
        remove_saved_players_button.GetComponentInChildren<TextMeshProUGUI>().text = language_SO.button_remove_player;
        settings_button.GetComponentInChildren<TextMeshProUGUI>().text = language_SO.button_settings;
    }
}
