/*
 * Builds the whole scene in code and hands it to the engine loop. Each root object is created
 * inactive, gets its scripts and has their serialized fields filled by name through Wire, and only
 * then is switched on, so a script's Awake and OnEnable already see every reference. Windows and
 * player blocks are built as templates under the inactive Prefabs holder and passed to the scripts
 * that use them. One quit window template is shared by the quit buttons of all three screens. The
 * ten player rows built for the input screen are handed on, as the same list, to the Tab
 * controller.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: builds in code what the Unity editor's scene and prefabs hold, and hands it to the
/// engine loop. Objects are activated in the order Unity's scene wakes them, so the languages exist
/// before any screen asks for one.
/// </summary>
public static class MainScene
{
    static void Main()
    {
        Engine.Run(Load);
    }

    /// <summary>
    /// Activation order is the wake order: languages, audio, the team builder, then the canvas with
    /// all three screens, and the Tab controller last. Each root is wired while still inactive and
    /// switched on right after; calling SetActive(true) before its Wire would wake a script whose
    /// fields are still null.
    /// </summary>
    public static void Load()
    {
        // Prefabs sit under an inactive holder, so nothing in them wakes or is found.
        Transform prefabs = Inactive("Prefabs", null).transform;

        GameObject languages_go = Inactive("LanguagesInitializer", null);
        // Polish comes first and English second, the same order as the two options added to the
        // settings dropdown, so list index 0 and option 0 are both Polish.
        Wire(languages_go.AddComponent<LanguagesInitializer>(), "list_of_languages", new List<Language_SO> { Polish(), English() });
        languages_go.SetActive(true);

        GameObject audio_go = Inactive("AudioManagerInitializer", null);
        Wire(audio_go.AddComponent<AudioManagerInitializer>(), "sounds", Sounds());
        audio_go.SetActive(true);

        GameObject team_builder_go = Inactive("Team_builder", null);
        Wire(team_builder_go.AddComponent<Team_builder>(), "window_loading_prefab", WindowLoadingPrefab(prefabs));
        team_builder_go.SetActive(true);

        // The canvas stays inactive while all three screens and their scripts are built below it,
        // so no screen script wakes before the others are wired; the SetActive(true) below wakes
        // them together.
        GameObject canvas = Inactive("Canvas", null);
        canvas.AddComponent<Canvas>();
        // Built once and passed to every NewQuitButton call, so the quit buttons on all three
        // screens refer to this one template.
        GameObject window_quit = WindowQuitPrefab(prefabs);

        // Of the three screens, only the input screen is created active; under the inactive canvas
        // it stays asleep until the canvas is switched on. The teams and settings screens stay
        // inactive.
        GameObject input_screen = Node("Players_data_input_UI", canvas.transform);
        GameObject teams_screen = Inactive("Chosen_teams_UI", canvas.transform);
        GameObject settings_screen = Inactive("Settings_UI", canvas.transform);
        // The screens are built before the canvas wakes, in any order, because each one only
        // stores references to the others; the rows come back so the Tab controller can get them.
        List<PlayerInfo> rows = PlayersDataInputUI(input_screen, teams_screen, settings_screen, window_quit, prefabs);
        ChosenTeamsUI(teams_screen, input_screen, window_quit, prefabs);
        SettingsUI(settings_screen, input_screen, window_quit, prefabs);
        canvas.SetActive(true);

        GameObject tab_go = Inactive("TabPressingController", null);
        // The Tab controller gets the very list instance stored in the input screen's
        // list_of_all_players, in row order Player1 to Player10.
        Wire(tab_go.AddComponent<TabPressingController>(), "player_info_list", rows);
        tab_go.SetActive(true);
    }

    /// <summary>
    /// Builds the table screen: five buttons, a header row whose eleven labels are wired to
    /// TopOfTheTable, and ten player rows sharing one fill-window template. Players_data_input_UI
    /// gets all of these, the two saved-player window templates and the other two screens.
    /// </summary>
    static List<PlayerInfo> PlayersDataInputUI(GameObject screen, GameObject teams_screen, GameObject settings_screen, GameObject window_quit, Transform prefabs)
    {
        Transform parent = screen.transform;
        Button generate_teams = NewButton("Generate_teams", parent);
        Button save_player = NewButton("Save_player", parent);
        Button remove_player = NewButton("Remove_player", parent);
        Button settings = NewButton("Settings", parent);
        Button quit = NewQuitButton(parent, window_quit);

        Transform table = Node("Table", parent).transform;
        Transform top_of_the_table = Node("TopOfTheTable", table).transform;
        TopOfTheTable headers = top_of_the_table.gameObject.AddComponent<TopOfTheTable>();
        // Each header name plus "_tmp" must be a field of TopOfTheTable; for example "skill_jg"
        // fills skill_jg_tmp, and a name with no such field makes Wire throw
        // MissingFieldException. The order (nick, five skills, five can-play flags) matches the
        // eleven labels in each language's top_of_the_table_entire_list_str.
        foreach (string header in new[] { "nick", "skill_top", "skill_jg", "skill_mid", "skill_adc", "skill_supp", "can_top", "can_jg", "can_mid", "can_adc", "can_supp" })
            Wire(headers, header + "_tmp", NewText(header, top_of_the_table));

        GameObject window_fill_player_data = WindowSavedPlayersPrefab<WindowFillPlayerData>("WindowFillPlayerData", "add_specific_player_button_prefab", prefabs);
        List<PlayerInfo> rows = new List<PlayerInfo>();
        // Each row sits 60 units below the one before: Player1 at y = -60 and Player10 at y =
        // -600, so the header row at y = 0 stays above them all. The fill window object is the
        // same for all ten rows.
        for (int number = 1; number <= 10; number++) rows.Add(PlayerRow(number, table, window_fill_player_data));

        // Every name here must match a field of Players_data_input_UI exactly, because Wire looks
        // each one up by reflection. The remove window comes from the same generic helper as the
        // fill window and differs only in its script and its button field name.
        Wire(screen.AddComponent<Players_data_input_UI>(),
            "generate_teams_button", generate_teams,
            "add_saved_players_button", save_player,
            "remove_saved_players_button", remove_player,
            "quit_button", quit,
            "settings_button", settings,
            "list_of_all_players", rows,
            "window_add_saved_players_prefab", WindowAddSavedPlayersPrefab(prefabs),
            "window_remove_saved_players_prefab", WindowSavedPlayersPrefab<WindowRemovePlayerData>("WindowRemovePlayerData", "remove_specific_player_button_prefab", prefabs),
            "chosen_teams_UI_go", teams_screen,
            "settings_UI_go", settings_screen);
        return rows;
    }

    /// <summary>
    /// Builds one row under Table at y = -60 × number. It holds a nick field, five skill fields,
    /// five can-play toggles, a Fill button and a spawn point 700 units to the right, all wired to
    /// a PlayerInfo on the row itself.
    /// </summary>
    static PlayerInfo PlayerRow(int number, Transform table, GameObject window_fill_player_data)
    {
        Transform row = Node("Player" + number, table, 0f, -60f * number).transform;
        TMP_InputField nick = NewInput("Nick", row);
        // Array position decides which PlayerInfo field each control fills below: for both the
        // skill inputs and the toggles, index 0 is top and index 4 is supp.
        TMP_InputField[] skills = { NewInput("Top", row), NewInput("Jungle", row), NewInput("Mid", row), NewInput("Adc", row), NewInput("Supp", row) };
        Toggle[] can_play = { NewToggle("Can_top", row), NewToggle("Can_jungle", row), NewToggle("Can_mid", row), NewToggle("Can_adc", row), NewToggle("Can_supp", row) };
        Button fill = NewButton("Fill", row, "Fill");
        GameObject spawn_point = Node("Spawn_point", row, 700f, 0f);

        return Wire(row.gameObject.AddComponent<PlayerInfo>(),
            "nick_input_field", nick,
            "top_input_field", skills[0], "jg_input_field", skills[1], "mid_input_field", skills[2], "adc_input_field", skills[3], "supp_input_field", skills[4],
            "can_play_top", can_play[0], "can_play_jg", can_play[1], "can_play_mid", can_play[2], "can_play_adc", can_play[3], "can_play_supp", can_play[4],
            "fill_player_button", fill,
            "saved_players_window_prefab", window_fill_player_data,
            "window_spawn_point", spawn_point);
    }

    static void ChosenTeamsUI(GameObject screen, GameObject input_screen, GameObject window_quit, Transform prefabs)
    {
        Transform parent = screen.transform;
        // The block graphic asset gets five blank sprites that differ only by their lane name, and
        // an empty skill-point list.
        PlayerBlockGraphic_SO graphic = ScriptableObject.CreateInstance<PlayerBlockGraphic_SO>();
        graphic.top_icon = new Sprite { name = "top" };
        graphic.jungle_icon = new Sprite { name = "jungle" };
        graphic.mid_icon = new Sprite { name = "mid" };
        graphic.adc_icon = new Sprite { name = "adc" };
        graphic.supp_icon = new Sprite { name = "supp" };
        graphic.skill_points_list = new List<Sprite>();

        // The blue and red blocks are two separate templates with the same parts, while Team_blue
        // and Team_red are the live parents inside the screen. Each name must be spelled exactly
        // as the script's field is, player_Data_inpu_UI_go included, or Wire throws.
        Wire(screen.AddComponent<Chosen_teams_UI>(),
            "blue_team_block_prefab", PlayerBlockPrefab("PlayerBlock_blue", prefabs),
            "red_team_block_prefab", PlayerBlockPrefab("PlayerBlock_red", prefabs),
            "team_blue_go", Node("Team_blue", parent),
            "team_red_go", Node("Team_red", parent),
            "generate_again_button", NewButton("Generate_again", parent),
            "back_button", NewButton("Back", parent),
            "quit_button", NewQuitButton(parent, window_quit),
            "player_Data_inpu_UI_go", input_screen,
            "player_block_graphic_SO", graphic);
    }

    /// <summary>
    /// Builds the settings screen: a language dropdown, two info icons, a bonus toggle and amount
    /// input for each team, the max disparity input, two volume sliders and their labels, all wired
    /// to Settings_UI.
    /// </summary>
    static void SettingsUI(GameObject screen, GameObject input_screen, GameObject window_quit, Transform prefabs)
    {
        Transform parent = screen.transform;
        TMP_Dropdown language = Node("Language", parent).AddComponent<TMP_Dropdown>();
        language.options.Add(new TMP_Dropdown.OptionData("Polski"));
        language.options.Add(new TMP_Dropdown.OptionData("English"));

        // Both info icons share this one window template and differ only by information_type and
        // place: x = 400, with y = 200 for bonus skill and y = 100 for team disparity.
        GameObject window_information = WindowInformationInSettingsPrefab(prefabs);
        Wire(Node("Info_bonus_skill", parent, 400f, 200f).AddComponent<InformationInSettings>(),
            "information_window_prefab", window_information, "information_type", InformationInSettings.InformationType.bonus_skill);
        Wire(Node("Info_team_disparity", parent, 400f, 100f).AddComponent<InformationInSettings>(),
            "information_window_prefab", window_information, "information_type", InformationInSettings.InformationType.team_disparity);

        // The caption for the chosen language is a child of the dropdown and starts as "Polski",
        // option 0. The warning window passed here is the template under the holder, not a live
        // object.
        Wire(screen.AddComponent<Settings_UI>(),
            "blue_team_bonus_toggle", NewToggle("Blue_bonus", parent),
            "red_team_bonus_toggle", NewToggle("Red_bonus", parent),
            "blue_team_bonus_amount_input", NewInput("Blue_bonus_amount", parent),
            "red_team_bonus_amount_input", NewInput("Red_bonus_amount", parent),
            "max_team_disparity_input", NewInput("Max_team_disparity", parent),
            "music_volume_slider", Node("Music_volume", parent).AddComponent<Slider>(),
            "audio_effects_volume_slider", Node("Effects_volume", parent).AddComponent<Slider>(),
            "language_dropdown", language,
            "selected_language_option_text", NewText("Caption", language.transform, "Polski"),
            "back_button", NewButton("Back", parent),
            "quit_button", NewQuitButton(parent, window_quit),
            "player_Data_inpu_UI_go", input_screen,
            "warning_window_go", WindowWarningInSettingsPrefab(prefabs),
            "bonus_for_blue_tmp", NewText("Blue_bonus_label", parent),
            "bonus_for_red_tmp", NewText("Red_bonus_label", parent),
            "max_team_disparity_tmp", NewText("Max_team_disparity_label", parent),
            "language_tmp", NewText("Language_label", parent),
            "music_volume_tmp", NewText("Music_volume_label", parent),
            "audio_effects_volume_tmp", NewText("Effects_volume_label", parent));
    }

    static GameObject WindowLoadingPrefab(Transform prefabs)
    {
        GameObject window = Node("WindowLoading", prefabs);
        Wire(window.AddComponent<WindowLoading>(),
            "title_tmp", NewText("Title", window.transform),
            "message_tmp", NewText("Message", window.transform),
            "cancel_button", NewButton("Cancel", window.transform));
        return window;
    }

    static GameObject WindowQuitPrefab(Transform prefabs)
    {
        GameObject window = Node("WindowQuit", prefabs);
        Wire(window.AddComponent<WindowQuit>(),
            "title_tmp", NewText("Title", window.transform),
            "message_tmp", NewText("Message", window.transform),
            "yes_button", NewButton("Yes", window.transform),
            "no_button", NewButton("No", window.transform));
        return window;
    }

    static GameObject WindowWarningInSettingsPrefab(Transform prefabs)
    {
        GameObject window = Node("WindowWarningInSettings", prefabs);
        Wire(window.AddComponent<WindowWarningInSettings>(),
            "title_tmp", NewText("Title", window.transform),
            "warning_message_tmp", NewText("Message", window.transform),
            "confirmation_button", NewButton("OK", window.transform, "OK"));
        return window;
    }

    static GameObject WindowInformationInSettingsPrefab(Transform prefabs)
    {
        GameObject window = Node("WindowInformationInSettings", prefabs);
        // Node gives every object a RectTransform, so the panel's transform can be cast to set its
        // size to 300 × 100. That same RectTransform goes to the script as panel_rect_transform.
        GameObject panel = Node("Panel", window.transform);
        ((RectTransform)panel.transform).sizeDelta = new Vector2(300f, 100f);
        Wire(window.AddComponent<WindowInformationInSettings>(),
            "information", NewText("Information", panel.transform),
            "panel_rect_transform", panel.transform);
        return window;
    }

    /// <summary>
    /// The add window has its own nick field, five skill inputs and five toggles in the same lane
    /// order as a player row. Wire returns the script, and .gameObject turns it back into the
    /// window.
    /// </summary>
    static GameObject WindowAddSavedPlayersPrefab(Transform prefabs)
    {
        Transform window = Node("WindowAddSavedPlayers", prefabs).transform;
        return Wire(window.gameObject.AddComponent<WindowAddSavedPlayers>(),
            "nick_input_field", NewInput("Nick", window),
            "top_input_field", NewInput("Top", window),
            "jg_input_field", NewInput("Jungle", window),
            "mid_input_field", NewInput("Mid", window),
            "adc_input_field", NewInput("Adc", window),
            "supp_input_field", NewInput("Supp", window),
            "can_play_top", NewToggle("Can_top", window),
            "can_play_jg", NewToggle("Can_jungle", window),
            "can_play_mid", NewToggle("Can_mid", window),
            "can_play_adc", NewToggle("Can_adc", window),
            "can_play_supp", NewToggle("Can_supp", window),
            "add_player_button", NewButton("Add", window, "Add"),
            "close_window_button", NewButton("Close", window, "Close")).gameObject;
    }

    /// <summary>
    /// The fill and remove windows: a Close button, a scrolled Content and a per-player button prefab.
    /// </summary>
    static GameObject WindowSavedPlayersPrefab<T>(string name, string button_prefab_field, Transform prefabs) where T : MonoBehaviour
    {
        // T is the script to add. button_prefab_field names its field for the per-player button:
        // add_specific_player_button_prefab for the fill window,
        // remove_specific_player_button_prefab for the remove window.
        GameObject window = Node(name, prefabs);
        GameObject content = Node("Content", window.transform);
        ((RectTransform)content.transform).sizeDelta = new Vector2(400f, 180f);
        // The per-player button template is made directly under the holder, beside the window
        // rather than inside it, and each call builds its own.
        GameObject saved_player_button = NewButton("Saved_player", prefabs).gameObject;
        Wire(window.AddComponent<T>(),
            "close_button", NewButton("Close", window.transform, "Close"),
            "scrolled_content", content.transform,
            button_prefab_field, saved_player_button);
        return window;
    }

    static GameObject PlayerBlockPrefab(string name, Transform prefabs)
    {
        GameObject block = Node(name, prefabs);
        Wire(block.AddComponent<PlayerBlock>(),
            "nick", NewText("Nick", block.transform),
            "lane_skill", NewText("Skill", block.transform),
            "lane_icon", Node("Icon", block.transform).AddComponent<Image>());
        return block;
    }

    static Sounds_SO Sounds()
    {
        Sounds_SO sounds = ScriptableObject.CreateInstance<Sounds_SO>();
        // The length comes from samples and frequency alone. The click is 4410 samples at 44100 Hz
        // on one channel, so 4410 / 44100 = 0.1 s. The music is 44100 × 180 samples on two
        // channels, streamed, so 180 s.
        sounds.click_sound = new Sounds_SO.Sound { type = Sounds_SO.TypeOfSound.sound_effects, audio_clip = AudioClip.Create("click", 4410, 1, 44100, false) };
        sounds.background_music = new Sounds_SO.Sound { type = Sounds_SO.TypeOfSound.music, audio_clip = AudioClip.Create("background_music", 44100 * 180, 2, 44100, true) };
        return sounds;
    }

    static Language_SO English()
    {
        Language_SO language = ScriptableObject.CreateInstance<Language_SO>();
        language.name = "English";
        language.button_save_player = "Save player";
        language.button_remove_player = "Remove player";
        language.button_generate_teams = "Generate teams";
        language.button_settings = "Settings";
        language.button_back = "Back";
        language.button_generate_again = "Generate again";
        language.button_cancel = "Cancel";
        language.button_yes = "Yes";
        language.button_no = "No";
        language.top_of_the_table_entire_list_str = new List<string> { "Nick", "Top", "Jungle", "Mid", "Adc", "Supp", "Can top", "Can jungle", "Can mid", "Can adc", "Can supp" };
        // Both languages fill the same fields but differ in font sizes: 24 against 22 for table
        // headers, 28 against 24 for settings, and 22 against 20 for the warning text.
        language.top_of_the_table_font_size = 24f;
        language.enter_text_placeholder = "Enter nick...";
        language.bonus_points_for_blue = "Bonus points for blue";
        language.bonus_points_for_red = "Bonus points for red";
        language.max_team_disparity = "Max team disparity";
        language.language = "Language";
        language.music_volume = "Music volume";
        language.audio_effects_volume = "Effects volume";
        language.settings_font_size = 28f;
        // There is one entry for each InformationType, the two types the settings info icons use;
        // \n starts a new line in the text.
        language.information_window_informations_list = new List<Language_SO.InfoEntry>
        {
            new Language_SO.InfoEntry { key = InformationInSettings.InformationType.bonus_skill, value = "Points added to the total\nof the team whose toggle is on." },
            new Language_SO.InfoEntry { key = InformationInSettings.InformationType.team_disparity, value = "The largest allowed gap\nbetween the two teams' totals,\nbonus included." },
        };
        language.loading_window_title = "Generating teams";
        language.loading_window_message = "Drawing players until the teams are balanced...";
        language.loading_message_font_size = 24f;
        language.quit_window_title = "Quit";
        language.quit_window_message = "Do you really want to quit?";
        language.warning_window_title = "Wrong value";
        language.warning_window_message = "Bonus points and the maximum gap must be whole numbers, 0 or more.";
        language.warning_window_message_font_size = 22f;
        return language;
    }

    static Language_SO Polish()
    {
        Language_SO language = ScriptableObject.CreateInstance<Language_SO>();
        language.name = "Polski";
        language.button_save_player = "Zapisz gracza";
        language.button_remove_player = "Usun gracza";
        language.button_generate_teams = "Generuj druzyny";
        language.button_settings = "Ustawienia";
        language.button_back = "Wstecz";
        language.button_generate_again = "Generuj ponownie";
        language.button_cancel = "Anuluj";
        language.button_yes = "Tak";
        language.button_no = "Nie";
        language.top_of_the_table_entire_list_str = new List<string> { "Nick", "Top", "Dzungla", "Mid", "Adc", "Supp", "Gra top", "Gra dzungla", "Gra mid", "Gra adc", "Gra supp" };
        language.top_of_the_table_font_size = 22f;
        language.enter_text_placeholder = "Wpisz nick...";
        language.bonus_points_for_blue = "Punkty bonusowe dla niebieskich";
        language.bonus_points_for_red = "Punkty bonusowe dla czerwonych";
        language.max_team_disparity = "Maksymalna roznica druzyn";
        language.language = "Jezyk";
        language.music_volume = "Glosnosc muzyki";
        language.audio_effects_volume = "Glosnosc efektow";
        language.settings_font_size = 24f;
        language.information_window_informations_list = new List<Language_SO.InfoEntry>
        {
            new Language_SO.InfoEntry { key = InformationInSettings.InformationType.bonus_skill, value = "Punkty dodane do sumy\ndruzyny z wlaczonym przelacznikiem." },
            new Language_SO.InfoEntry { key = InformationInSettings.InformationType.team_disparity, value = "Najwieksza dozwolona roznica\nmiedzy sumami punktow druzyn,\nz bonusem." },
        };
        language.loading_window_title = "Generowanie druzyn";
        language.loading_window_message = "Losowanie graczy, az druzyny beda wyrownane...";
        language.loading_message_font_size = 22f;
        language.quit_window_title = "Wyjscie";
        language.quit_window_message = "Czy na pewno chcesz wyjsc?";
        language.warning_window_title = "Zla wartosc";
        language.warning_window_message = "Punkty bonusowe i maksymalna roznica musza byc liczbami calkowitymi, 0 lub wiecej.";
        language.warning_window_message_font_size = 20f;
        return language;
    }

    /// <summary>
    /// Every node gets a RectTransform. The parent is set before localPosition, so x and y are
    /// relative to the parent; with a null parent the node is a root.
    /// </summary>
    static GameObject Node(string name, Transform parent, float x = 0f, float y = 0f)
    {
        GameObject node = new GameObject(name, typeof(RectTransform));
        node.transform.parent = parent;
        node.transform.localPosition = new Vector3(x, y, 0f);
        return node;
    }

    /// <summary>
    /// The node is switched off as soon as it exists, before any component is added, so nothing
    /// added later wakes until SetActive(true).
    /// </summary>
    static GameObject Inactive(string name, Transform parent)
    {
        GameObject node = Node(name, parent);
        node.SetActive(false);
        return node;
    }

    static TextMeshProUGUI NewText(string name, Transform parent, string text = "")
    {
        TextMeshProUGUI tmp = Node(name, parent).AddComponent<TextMeshProUGUI>();
        tmp.text = text;
        return tmp;
    }

    /// <summary>
    /// A button with its label in a child Text.
    /// </summary>
    static Button NewButton(string name, Transform parent, string label = "")
    {
        // The label lives on a child named Text. Code that reads a button's label, such as
        // Engine's show, takes the first TMP_Text among the button's children.
        Button button = Node(name, parent).AddComponent<Button>();
        NewText("Text", button.transform, label);
        return button;
    }

    /// <summary>
    /// The QuitButton script sits on the same object as the Button, wired back to that Button and
    /// to the shared quit window template.
    /// </summary>
    static Button NewQuitButton(Transform screen, GameObject window_quit)
    {
        Button button = NewButton("Quit", screen, "Quit");
        Wire(button.gameObject.AddComponent<QuitButton>(), "quit_window_go", window_quit, "this_button", button);
        return button;
    }

    static TMP_InputField NewInput(string name, Transform parent)
    {
        TMP_InputField input_field = Node(name, parent).AddComponent<TMP_InputField>();
        input_field.placeholder = NewText("Placeholder", input_field.transform);
        return input_field;
    }

    static Toggle NewToggle(string name, Transform parent) => Node(name, parent).AddComponent<Toggle>();

    /// <summary>
    /// Fills serialized fields by name, as the Unity editor does from the scene file.
    /// </summary>
    static T Wire<T>(T component, params object[] names_and_values) where T : Component
    {
        // Arguments come in pairs, a field name then its value: Wire(c, "sounds", s) sets c.sounds
        // = s, and an odd count throws IndexOutOfRangeException at the last name. The lookup uses
        // T, the static type, over public and non-public instance fields, so a private field
        // declared on a base class of T is not found and throws MissingFieldException.
        for (int i = 0; i < names_and_values.Length; i += 2)
        {
            string name = (string)names_and_values[i];
            FieldInfo field = typeof(T).GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?? throw new MissingFieldException(typeof(T).Name, name);
            // SetValue throws ArgumentException when the value does not fit the field's type. A
            // later pair with the same name overwrites the earlier one.
            field.SetValue(component, names_and_values[i + 1]);
        }
        return component;
    }
}
