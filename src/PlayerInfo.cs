/*
 * Holds one player's input row: a nick field, five lane skill fields and five can-play toggles.
 * Awake gathers the skill fields in top, jungle, mid, adc, support order and, whenever any field
 * gains focus, passes that field to TabPressingController. While the row is enabled, its controls
 * lock when any window opens and unlock when one closes. Before GetPlayerData converts the row
 * into Team_builder.PlayerData, IsPlayerDataValid should check the skill fields. The saved-players
 * window receives this row through SetPlayerInfo and can write a stored player back with
 * FillAlreadySavedPlayer.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PlayerInfo : MonoBehaviour
{
    [Header("Nick")]
    [SerializeField] TMP_InputField nick_input_field;
    [Header("Strength on each lane")]
    [SerializeField] TMP_InputField top_input_field;
    [SerializeField] TMP_InputField jg_input_field;
    [SerializeField] TMP_InputField mid_input_field;
    [SerializeField] TMP_InputField adc_input_field;
    [SerializeField] TMP_InputField supp_input_field;
    [Header("Can play given lane?")]
    [SerializeField] Toggle can_play_top;
    [SerializeField] Toggle can_play_jg;
    [SerializeField] Toggle can_play_mid;
    [SerializeField] Toggle can_play_adc;
    [SerializeField] Toggle can_play_supp;

    [Header("Fill player from saved file")]
    [SerializeField] Button fill_player_button;

    [Header("List of saved players window prefab")]
    [SerializeField] GameObject saved_players_window_prefab;

    [Header("Gameobject for transform f to spawn window for filling players")]
    [SerializeField] GameObject window_spawn_point;

    /// <summary>
    /// Holds only the five skill fields, not the nick; IsPlayerDataValid iterates it and
    /// GetListOfInputFields hands out this same list.
    /// </summary>
    private List<TMP_InputField> list_of_input_fields = new List<TMP_InputField>();

    private void Awake()
    {
        // Clearing first keeps the list at exactly five entries in lane order even if it already
        // held items.
        list_of_input_fields.Clear();
        list_of_input_fields.Add(top_input_field);
        list_of_input_fields.Add(jg_input_field);
        list_of_input_fields.Add(mid_input_field);
        list_of_input_fields.Add(adc_input_field);
        list_of_input_fields.Add(supp_input_field);

        fill_player_button.onClick.AddListener(OnFillPlayerButtonClick);

        // Each lambda captures its own field, because the foreach variable is a fresh variable on
        // every pass, so focus always reports the field that was actually selected.
        nick_input_field.onSelect.AddListener((string eventData) => { OnSelectingTextInput(nick_input_field); });
        foreach (TMP_InputField input in list_of_input_fields)
        { input.onSelect.AddListener((string eventData) => { OnSelectingTextInput(input); }); }
    }

    /// <summary>
    /// Controls are unlocked on every enable regardless of earlier window events, then the row
    /// subscribes to the static window events and refreshes the placeholder for the current
    /// language.
    /// </summary>
    private void OnEnable()
    {
        EnableAllInteractableUIElements();
        GlobalEvents.OnAnyWindowOpenedEvent += DisableAllInteractableUIElements;
        GlobalEvents.OnAnyWindowClosedEvent += EnableAllInteractableUIElements;

        ChangeLanguage();
    }

    /// <summary>
    /// Mirrors OnEnable so the static events keep no handlers of a disabled row.
    /// </summary>
    private void OnDisable()
    {
        GlobalEvents.OnAnyWindowOpenedEvent -= DisableAllInteractableUIElements;
        GlobalEvents.OnAnyWindowClosedEvent -= EnableAllInteractableUIElements;
    }

    /// <summary>
    /// Finds the controller by a scene search on every focus; with no TabPressingController in the
    /// scene this throws NullReferenceException.
    /// </summary>
    private void OnSelectingTextInput(TMP_InputField input_field)
    { FindObjectOfType<TabPressingController>().SetCurrentInputField(input_field); }

    void DisableAllInteractableUIElements(object sender, EventArgs e)
    {
        nick_input_field.interactable = false;
        top_input_field.interactable = false;
        jg_input_field.interactable = false;
        mid_input_field.interactable = false;
        adc_input_field.interactable = false;
        supp_input_field.interactable = false;
        can_play_top.interactable = false;
        can_play_jg.interactable = false;
        can_play_mid.interactable = false;
        can_play_adc.interactable = false;
        can_play_supp.interactable = false;
        fill_player_button.interactable = false;
    }

    /// <summary>
    /// Parameterless overload used by OnEnable; the overload below has the same body but matches
    /// the event handler signature.
    /// </summary>
    void EnableAllInteractableUIElements()
    {
        nick_input_field.interactable = true;
        top_input_field.interactable = true;
        jg_input_field.interactable = true;
        mid_input_field.interactable = true;
        adc_input_field.interactable = true;
        supp_input_field.interactable = true;
        can_play_top.interactable = true;
        can_play_jg.interactable = true;
        can_play_mid.interactable = true;
        can_play_adc.interactable = true;
        can_play_supp.interactable = true;
        fill_player_button.interactable = true;
    }

    void EnableAllInteractableUIElements(object sender, EventArgs e)
    {
        nick_input_field.interactable = true;
        top_input_field.interactable = true;
        jg_input_field.interactable = true;
        mid_input_field.interactable = true;
        adc_input_field.interactable = true;
        supp_input_field.interactable = true;
        can_play_top.interactable = true;
        can_play_jg.interactable = true;
        can_play_mid.interactable = true;
        can_play_adc.interactable = true;
        can_play_supp.interactable = true;
        fill_player_button.interactable = true;
    }

    /// <summary>
    /// The window-opened event fires before the spawn, so every subscriber, this row included, is
    /// locked first. The window is placed two levels up the hierarchy at window_spawn_point's x and
    /// y with z set to 0, and it receives this row so that it can fill it.
    /// </summary>
    void OnFillPlayerButtonClick()
    {
        AudioManager.PlaySomething(AudioManager.sounds_SO.click_sound);
        GlobalEvents.FireOnAnyWindowOpenedEvent();

        GameObject go_window_fill_player_data = Instantiate(saved_players_window_prefab, transform.parent.parent);
        go_window_fill_player_data.transform.position = new Vector3(window_spawn_point.transform.position.x, window_spawn_point.transform.position.y, 0f);

        go_window_fill_player_data.GetComponent<WindowFillPlayerData>().SetPlayerInfo(this);
    }

    /// <summary>
    /// int.Parse throws FormatException on empty or non-numeric skill text, so IsPlayerDataValid
    /// should pass first. Lanes are keyed "top", "jungle", "mid", "adc" and "supp", and the nick is
    /// copied without any check.
    /// </summary>
    public Team_builder.PlayerData GetPlayerData()
    {
        Team_builder.PlayerData player_data = new Team_builder.PlayerData();
        player_data.lanes_data = new Dictionary<string, Team_builder.EachLaneData>();
        player_data.nick = nick_input_field.text;
        Team_builder.EachLaneData top_lane_data = new Team_builder.EachLaneData();
        top_lane_data.lane_skill = int.Parse(top_input_field.text);
        top_lane_data.can_play = can_play_top.isOn;
        player_data.lanes_data.Add("top", top_lane_data);

        Team_builder.EachLaneData jg_lane_data = new Team_builder.EachLaneData();
        jg_lane_data.lane_skill = int.Parse(jg_input_field.text);
        jg_lane_data.can_play = can_play_jg.isOn;
        player_data.lanes_data.Add("jungle", jg_lane_data);

        Team_builder.EachLaneData mid_lane_data = new Team_builder.EachLaneData();
        mid_lane_data.lane_skill = int.Parse(mid_input_field.text);
        mid_lane_data.can_play = can_play_mid.isOn;
        player_data.lanes_data.Add("mid", mid_lane_data);

        Team_builder.EachLaneData adc_lane_data = new Team_builder.EachLaneData();
        adc_lane_data.lane_skill = int.Parse(adc_input_field.text);
        adc_lane_data.can_play = can_play_adc.isOn;
        player_data.lanes_data.Add("adc", adc_lane_data);

        Team_builder.EachLaneData supp_lane_data = new Team_builder.EachLaneData();
        supp_lane_data.lane_skill = int.Parse(supp_input_field.text);
        supp_lane_data.can_play = can_play_supp.isOn;
        player_data.lanes_data.Add("supp", supp_lane_data);

        return player_data;
    }

    /// <summary>
    /// Accepts only whole numbers from 0 to 10 in each skill field: "7" and "10" pass, while "11",
    /// "-1", "" or "7.5" fail. The nick and the toggles are not checked.
    /// </summary>
    public bool IsPlayerDataValid()
    {
        foreach (TMP_InputField input in list_of_input_fields)
        {
            if (!int.TryParse(input.text, out int number)) return false;
            if (number < 0 || number > 10) return false;
        }

        return true;
    }

    /// <summary>
    /// Skill values arrive as strings and are copied unchecked, so validity is still decided later
    /// by IsPlayerDataValid.
    /// </summary>
    public void FillAlreadySavedPlayer(WindowFillPlayerData.EachPlayerData player_data)
    {
        nick_input_field.text = player_data.nick;
        top_input_field.text = player_data.top_skill;
        jg_input_field.text = player_data.jg_skill;
        mid_input_field.text = player_data.mid_skill;
        adc_input_field.text = player_data.adc_skill;
        supp_input_field.text = player_data.supp_skill;
        can_play_top.isOn = player_data.can_top;
        can_play_jg.isOn = player_data.can_jg;
        can_play_mid.isOn = player_data.can_mid;
        can_play_adc.isOn = player_data.can_adc;
        can_play_supp.isOn = player_data.can_supp;
    }

    public List<TMP_InputField> GetListOfInputFields()
    { return list_of_input_fields; }

    public TMP_InputField GetNickInputField()
    { return nick_input_field; }

    /// <summary>
    /// Only the nick placeholder is localised, through the TextMeshProUGUI on the placeholder
    /// graphic.
    /// </summary>
    private void ChangeLanguage()
    {
        Language_SO language_SO = GlobalLanguagesHolder.GetLanguageListSO(Settings.GetLanguageIndex());

        nick_input_field.placeholder.GetComponent<TextMeshProUGUI>().text = language_SO.enter_text_placeholder;
    }
}
