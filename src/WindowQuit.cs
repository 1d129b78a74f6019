/*
 * Quit confirmation window. Yes exits the application, and No fires the window-closed event and
 * destroys the window. Its texts are set from the current language each time it is enabled.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WindowQuit : MonoBehaviour
{
    [Header("Buttons")]
    [SerializeField]
    Button yes_button;
    [SerializeField]
    Button no_button;


    [Header("Texts")]
    [SerializeField]
    TextMeshProUGUI title_tmp;
    [SerializeField]
    TextMeshProUGUI message_tmp;


    void Start()
    {
        yes_button.onClick.AddListener(OnYesButtonClicked);
        no_button.onClick.AddListener(OnNoButtonClicked);
    }


    void OnEnable()
    {
        ChangeLanguage();
    }


    void OnYesButtonClicked()
    {
        // Application.Quit has no effect when running inside the Unity Editor.
        Application.Quit();
    }


    void OnNoButtonClicked()
    {
        GlobalEvents.FireOnAnyWindowClosedEvent();
        Destroy(gameObject);
    }


    void ChangeLanguage()
    {
        Language_SO lang = GlobalLanguagesHolder.GetLanguageListSO(Settings.GetLanguageIndex());

        yes_button.GetComponentInChildren<TextMeshProUGUI>().text = lang.button_yes;
        no_button.GetComponentInChildren<TextMeshProUGUI>().text = lang.button_no;
        title_tmp.text = lang.quit_window_title;
        message_tmp.text = lang.quit_window_message;
    }
}
