/*
 * Shows a localized warning whose confirm button closes it. OnEnable fills the title, the message
 * and the message font size from the language asset picked by the current settings index.
 * Confirming plays the click sound, raises the global window-closed event and destroys the window.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WindowWarningInSettings : MonoBehaviour
{
    [Header("Confirmation button")]
    [SerializeField]
    private Button confirmation_button;
    [Header("Text")]
    [SerializeField]
    private TextMeshProUGUI title_tmp;
    [SerializeField]
    private TextMeshProUGUI warning_message_tmp;
    void Start()
    {
        confirmation_button.onClick.AddListener(OnConfirmationButtonClick);
    }
    void OnEnable()
    {
        ChangeLanguage();
    }
    private void OnConfirmationButtonClick()
    {
        AudioManager.PlaySomething(AudioManager.sounds_SO.click_sound);
        GlobalEvents.FireOnAnyWindowClosedEvent();
        Destroy(gameObject);
    }
    private void ChangeLanguage()
    {
        // The text is refreshed on every enable, so re-enabling the window picks up a language
        // chosen in the meantime.
        Language_SO current_languageSO = GlobalLanguagesHolder.GetLanguageListSO(Settings.GetLanguageIndex());
        title_tmp.text = current_languageSO.warning_window_title;
        warning_message_tmp.text = current_languageSO.warning_window_message;
        warning_message_tmp.fontSize = current_languageSO.warning_window_message_font_size;
    }
}
