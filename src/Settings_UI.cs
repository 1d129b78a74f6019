/*
 * Binds a settings panel's controls to the static Settings store. Start copies stored values into
 * the controls, then attaches listeners that write every later change back. Start also keeps the
 * two bonus toggles mutually exclusive. The back button checks the typed numbers before swapping
 * to the player data panel; otherwise it raises the window-opened event and shows a warning
 * window. While any window is open, the GlobalEvents handlers subscribed in OnEnable lock every
 * control. Label texts and font size come from the language asset picked by the stored language
 * index.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Settings_UI : MonoBehaviour
{
	[Header("Bonus skill points for either team toggles")]
	[SerializeField] private Toggle blue_team_bonus_toggle;
	[SerializeField] private Toggle red_team_bonus_toggle;

	[Header("Bonus skill points for either team values")]
	[SerializeField] private TMP_InputField blue_team_bonus_amount_input;
	[SerializeField] private TMP_InputField red_team_bonus_amount_input;

	[Header("Max team skill difference")]
	[SerializeField] private TMP_InputField max_team_disparity_input;

	[Header("Volume sliders")]
	[SerializeField] private Slider music_volume_slider;
	[SerializeField] private Slider audio_effects_volume_slider;

	[Header("Language dropdown")]
	[SerializeField] private TMP_Dropdown language_dropdown;
	[SerializeField] private TextMeshProUGUI selected_language_option_text;

	[Header("Buttons")]
	[SerializeField] private Button back_button;
	[SerializeField] private Button quit_button;

	[Header("Data input UI")]
	[SerializeField] private GameObject player_Data_inpu_UI_go;

	[Header("Waring window gameobject")]
	[SerializeField] private GameObject warning_window_go;

	[Header("Texts")]
	[SerializeField] private TextMeshProUGUI bonus_for_blue_tmp;
	[SerializeField] private TextMeshProUGUI bonus_for_red_tmp;
	[SerializeField] private TextMeshProUGUI max_team_disparity_tmp;
	[SerializeField] private TextMeshProUGUI language_tmp;
	[SerializeField] private TextMeshProUGUI music_volume_tmp;
	[SerializeField] private TextMeshProUGUI audio_effects_volume_tmp;

	/// <summary>
	/// The two bonus toggles, scanned when one is turned on so the other can be switched off.
	/// </summary>
	private List<Toggle> list_of_toggles = new List<Toggle>();

	private void Start()
	{
		// Runs before any listener is attached, so filling the sliders and inputs does not call
		// the handlers that write back to Settings and AudioManager.
		FillSettingsData();

		list_of_toggles.Clear();
		list_of_toggles.Add(blue_team_bonus_toggle);
		list_of_toggles.Add(red_team_bonus_toggle);

		// Both toggles show the flags Settings holds. The listeners are added after this, so
		// Settings keeps its flags until a toggle is changed.
		blue_team_bonus_toggle.isOn = Settings.GetShouldGiveBonusPointsForBlue();
		red_team_bonus_toggle.isOn = Settings.GetShouldGiveBonusPointsForRed();


		// Listeners run in the order added. For example, turning blue on while red is on first
		// sets red off, which stores red's flag as false, and then stores blue's flag as true.
		blue_team_bonus_toggle.onValueChanged.AddListener((new_value) => OnBonusPointsForTeamsTogglesValueChanged(new_value, blue_team_bonus_toggle));
		blue_team_bonus_toggle.onValueChanged.AddListener(OnBlueTeamBonusToggleChanged);

		red_team_bonus_toggle.onValueChanged.AddListener((new_value) => OnBonusPointsForTeamsTogglesValueChanged(new_value, red_team_bonus_toggle));
		red_team_bonus_toggle.onValueChanged.AddListener(OnRedTeamBonusToggleChanged);


		// The text inputs report on every edit, so Settings follows the text as it is typed.
		blue_team_bonus_amount_input.onValueChanged.AddListener(OnBlueTeamBonusAmountChanged);


		red_team_bonus_amount_input.onValueChanged.AddListener(OnRedTeamBonusAmountChanged);

		max_team_disparity_input.onValueChanged.AddListener(OnMaxTeamDisparityChanged);

		music_volume_slider.onValueChanged.AddListener(OnMusicVolumeChanged);

		audio_effects_volume_slider.onValueChanged.AddListener(OnAudioEffectsVolumeChanged);

		language_dropdown.onValueChanged.AddListener(OnDropdownValueChanged);

		back_button.onClick.AddListener(OnBackButtonClick);
		
		// This is set after the dropdown listener exists, so a changed index also updates the
		// caption. If the index equals the current value, no change event fires, so ChangeLanguage
		// is also called directly.
		language_dropdown.value = Settings.GetLanguageIndex();
		ChangeLanguage();
	}

	/// <summary>
	/// Subscriptions live only while the panel is active. ChangeLanguage refreshes the labels each
	/// time it is shown again.
	/// </summary>
	private void OnEnable()
	{

		GlobalEvents.OnAnyWindowOpenedEvent += DisableAllInteractableUIElements;
		GlobalEvents.OnAnyWindowClosedEvent += EnableAllInteractableUIElements;
		ChangeLanguage();
	}

	private void OnDisable()
	{
		GlobalEvents.OnAnyWindowOpenedEvent -= DisableAllInteractableUIElements;
		GlobalEvents.OnAnyWindowClosedEvent -= EnableAllInteractableUIElements;
	}

	/// <summary>
	/// The input handlers already stored any parsable number, including negative ones. This check
	/// only decides whether the panel may be left.
	/// </summary>
	private void OnBackButtonClick()
	{
		AudioManager.PlaySomething(AudioManager.sounds_SO.click_sound);

		if(AreAllValuesFine())
		{
			player_Data_inpu_UI_go.SetActive(true);
			gameObject.SetActive(false);
		}
		else
		{
			// Fired before the warning is created, so this panel's controls are already locked
			// when the warning appears under this transform.
			GlobalEvents.FireOnAnyWindowOpenedEvent();
			Instantiate(warning_window_go, transform);
		}
	}


	/// <summary>
	/// Only switching a toggle on has an effect, so both toggles may be off but at most one stays
	/// on.
	/// </summary>
	private void OnBonusPointsForTeamsTogglesValueChanged(bool new_value, Toggle toggle)
	{
		if(new_value)
		{
			foreach(var item in list_of_toggles)
			{
				if (item != toggle)
				{
					item.isOn = false;
				}
			}
		}
	}

	private void OnBlueTeamBonusToggleChanged(bool isOn)
	{
		Settings.SetShouldGiveBonusPointsForBlue(isOn);
	}

	private void OnRedTeamBonusToggleChanged(bool isOn)
	{
		Settings.SetShouldGiveBonusPointsForRed(isOn);
	}

	/// <summary>
	/// Empty text stores 0. Text that does not parse, such as "-", "12a" or a number beyond the int
	/// range, leaves the last stored value. Negative text such as "-5" parses and is stored as -5.
	/// </summary>
	private void OnBlueTeamBonusAmountChanged(string value)
	{
		if(blue_team_bonus_amount_input.text == "")
		{
			Settings.SetBonusPointsForBlue(0);
		}
		else if(int.TryParse(value, out int number))
		{
			Settings.SetBonusPointsForBlue(number);
		}
	}

	/// <summary>
	/// Same rules as the blue amount: empty stores 0, unparsable text keeps the old value.
	/// </summary>
	private void OnRedTeamBonusAmountChanged(string value)
	{
		if (red_team_bonus_amount_input.text == "")
		{
			Settings.SetBonusPointsForRed(0);
		}
		else if (int.TryParse(value, out int number))
		{
			Settings.SetBonusPointsForRed(number);
		}
	}
	
	/// <summary>
	/// Same rules again: empty stores 0, while a parsable negative number is stored until the back
	/// button rejects it.
	/// </summary>
	private void OnMaxTeamDisparityChanged(string value)
	{
		if (max_team_disparity_input.text == "")
		{
			Settings.SetMaxTeamDisparity(0);
		}
		else if (int.TryParse(value, out int number))
		{
			Settings.SetMaxTeamDisparity(number);
		}
	}

	/// <summary>
	/// Music volume is pushed to AudioManager immediately. Effects volume is only stored.
	/// </summary>
	private void OnMusicVolumeChanged(float value)
	{
		Settings.SetMusicVolume(value);
		AudioManager.SetMusicVolume(value);
	}

	private void OnAudioEffectsVolumeChanged(float value)
	{
		Settings.SetAudioEffectsVolume(value);
	}

	/// <summary>
	/// Copies the chosen option's text into the separate caption, then stores the index and
	/// relabels the panel.
	/// </summary>
	private void OnDropdownValueChanged(int index)
	{
		selected_language_option_text.text = language_dropdown.options[index].text;
		Settings.SetLanguageIndex(index);
		ChangeLanguage();
	}

	/// <summary>
	/// Ensures that all values are not 
	/// negative values and are ints
	/// </summary>
	private bool AreAllValuesFine()
	{
		// An empty field counts as valid, matching the 0 the handlers store for it. For example,
		// "" passes, while "-3" and "abc" both make the method return false.
		if (max_team_disparity_input.text != "")
		{
			if (!int.TryParse(max_team_disparity_input.text, out int max_team_disparity) || max_team_disparity < 0)
			{
				return false;
			}
		}

		if (blue_team_bonus_amount_input.text != "")
		{
			if (!int.TryParse(blue_team_bonus_amount_input.text, out int blue_team_bonus) || blue_team_bonus < 0)
			{
				return false;
			}
		}

		if (red_team_bonus_amount_input.text != "")
		{
			if (!int.TryParse(red_team_bonus_amount_input.text, out int red_team_bonus) || red_team_bonus < 0)
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Signature matches EventHandler so it can subscribe to GlobalEvents.OnAnyWindowOpenedEvent.
	/// </summary>
	private void DisableAllInteractableUIElements(object sender, EventArgs e)
	{
		blue_team_bonus_toggle.interactable = false;
		red_team_bonus_toggle.interactable = false;

		blue_team_bonus_amount_input.interactable = false;
		red_team_bonus_amount_input.interactable = false;

		max_team_disparity_input.interactable = false;

		music_volume_slider.interactable = false;
		audio_effects_volume_slider.interactable = false;

		language_dropdown.interactable = false;

		back_button.interactable = false;
	}

	/// <summary>
	/// Counterpart of the disable handler, subscribed to OnAnyWindowClosedEvent. It sets the same
	/// controls back to interactable.
	/// </summary>
	public void EnableAllInteractableUIElements (object sender, EventArgs e)
	{
		blue_team_bonus_toggle.interactable = true;
		red_team_bonus_toggle.interactable = true;

		blue_team_bonus_amount_input.interactable = true;
		red_team_bonus_amount_input.interactable = true;
		
		max_team_disparity_input.interactable = true;
		
		music_volume_slider.interactable = true;
		audio_effects_volume_slider.interactable = true;
		
		language_dropdown.interactable = true;
		
		back_button.interactable = true;
	}



	/// <summary>
	/// The bonus amounts and max disparity are shown as plain integer text, so a stored 0 appears
	/// as "0". The toggles and the dropdown are set separately in Start.
	/// </summary>
	private void FillSettingsData()
	{
		music_volume_slider.value = Settings.GetMusicVolume();
		audio_effects_volume_slider.value = Settings.GetAudioEffectsVolume();

		blue_team_bonus_amount_input.text = Settings.GetBonusPointsForBlue().ToString();
		red_team_bonus_amount_input.text = Settings.GetBonusPointsForRed().ToString();
		
		max_team_disparity_input.text = Settings.GetMaxTeamDisparity().ToString();
	}

	private void ChangeLanguage()
	{
		// The language asset is fetched again on each call, so the labels always follow the index
		// currently in Settings.
		var current_language = GlobalLanguagesHolder.GetLanguageListSO(Settings.GetLanguageIndex());

		bonus_for_blue_tmp.text = current_language.bonus_points_for_blue;
		bonus_for_red_tmp.text = current_language.bonus_points_for_red;
		max_team_disparity_tmp.text = current_language.max_team_disparity;
		language_tmp.text = current_language.language;
		music_volume_tmp.text = current_language.music_volume;
		audio_effects_volume_tmp.text = current_language.audio_effects_volume;

		// All six labels and the back button caption share one font size taken from the language
		// asset.
		bonus_for_blue_tmp.fontSize = current_language.settings_font_size;
		bonus_for_red_tmp.fontSize = current_language.settings_font_size;
		max_team_disparity_tmp.fontSize = current_language.settings_font_size;
		language_tmp.fontSize = current_language.settings_font_size;
		music_volume_tmp.fontSize = current_language.settings_font_size;
		audio_effects_volume_tmp.fontSize = current_language.settings_font_size;

		back_button.GetComponentInChildren<TextMeshProUGUI>().text = current_language.button_back;
		back_button.GetComponentInChildren<TextMeshProUGUI>().fontSize = current_language.settings_font_size;
	}
}
