using UnityEngine.InputSystem;

/// <summary>
/// Input actions of the UI map, as Unity generates them from the project's input actions: Tab with
/// a press interaction and Tab with a hold interaction.
/// </summary>
public class UserInputControll
{
    public InputUIActions InputUI;

    public struct InputUIActions
    {
        public InputAction PressTab;
        public InputAction HoldTab;
    }

    public UserInputControll()
    {
        InputUI.PressTab = new InputAction("PressTab", binding: "<Keyboard>/tab", interactions: "press");
        InputUI.HoldTab = new InputAction("HoldTab", binding: "<Keyboard>/tab", interactions: "hold");
    }

    public void Enable()
    {
        InputUI.PressTab.Enable();
        InputUI.HoldTab.Enable();
    }

    public void Disable()
    {
        InputUI.PressTab.Disable();
        InputUI.HoldTab.Disable();
    }
}
