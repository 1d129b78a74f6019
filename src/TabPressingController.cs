/*
 * Moves keyboard focus through the players' input fields with Tab. Start builds an ordered list
 * holding, for each PlayerInfo, its nick field and then its other fields. A tap advances once,
 * while holding Tab repeats the step every 0.03 seconds until release. A step happens only while
 * the field last passed to SetCurrentInputField has focus, and it wraps from the last field to the
 * first.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class TabPressingController : MonoBehaviour
{
	/// <summary>
	/// In seconds
	/// </summary>
	private const float TIME_BETWEEN_CURSOR_SWITCHES_ON_TAB_HELD = 0.03f;

	[SerializeField] private List<PlayerInfo> player_info_list;

	private UserInputControll user_input_controll;
	
	[SerializeField] private List<TMP_InputField> input_fields_list;
	private TMP_InputField currently_selected_input_field;

	private void Awake()
	{
		user_input_controll = new UserInputControll();
		// Replaces any list assigned in the inspector with an empty one, so the list holds only
		// what Start collects.
		input_fields_list = new List<TMP_InputField>();
	}

	private void Start()
	{
		foreach(var item in player_info_list)
		{
			var other_inputs_list = item.GetListOfInputFields();
			input_fields_list.Add(item.GetNickInputField());

			foreach(var to_add in other_inputs_list)
			{
				input_fields_list.Add(to_add);
			}
		}
	}

	private void OnEnable()
	{
		user_input_controll.Enable();

		user_input_controll.InputUI.PressTab.performed += OnTabPressed;

		user_input_controll.InputUI.HoldTab.performed += OnTabHeld;
		user_input_controll.InputUI.HoldTab.canceled += OnTabHeldCancel;
	}

	private void OnDisable()
	{
		user_input_controll.Disable();

		user_input_controll.InputUI.PressTab.performed -= OnTabPressed;

		user_input_controll.InputUI.HoldTab.performed -= OnTabHeld;
		user_input_controll.InputUI.HoldTab.canceled -= OnTabHeldCancel;

	}

	private void OnTabPressed(InputAction.CallbackContext context)
	{
		SwitchCursorToTheNextInputField();
	}

	private void OnTabHeld(InputAction.CallbackContext context)
	{
		// A zero delay switches at once, then repeats about 33 times per second until the hold is
		// cancelled.
		InvokeRepeating(nameof(SwitchCursorToTheNextInputField), 0, TIME_BETWEEN_CURSOR_SWITCHES_ON_TAB_HELD);
	}
	
	private void OnTabHeldCancel(InputAction.CallbackContext context)
	{
		CancelInvoke(nameof(SwitchCursorToTheNextInputField));
	}

	private void SwitchCursorToTheNextInputField()
	{
		if(currently_selected_input_field != null && currently_selected_input_field.isFocused)
		{
			// A field missing from the list gives -1, so the next index is 0 and the first field
			// is selected. With six fields, index 5 wraps to 0.
			int current_index = input_fields_list.IndexOf(currently_selected_input_field);
			int next_index = current_index + 1;
			
			next_index = next_index == input_fields_list.Count ? 0 : next_index;
			
			input_fields_list[next_index].Select();
		}
	}


	public void SetCurrentInputField(TMP_InputField setted)
	{
		currently_selected_input_field = setted;
	}
}
