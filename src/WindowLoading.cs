/*
 * Loading window shown while teams are generated. It closes itself when GlobalEvents reports
 * generated teams, or when Cancel stops the Team_builder coroutine, and it takes its texts from
 * the current language each time it is enabled.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WindowLoading : MonoBehaviour
{
    [Header("Cancel button")]
    [SerializeField]
    Button cancel_button;

    [Header("texts")]
    [SerializeField]
    TextMeshProUGUI title_tmp;
    [SerializeField]
    TextMeshProUGUI message_tmp;


    void Start()
    {
        cancel_button.onClick.AddListener(OnCancelButtonClick);
    }


    void OnEnable()
    {
        // The subscription is paired with the removal in OnDisable, so a destroyed window no
        // longer receives the event.
        GlobalEvents.OnShowingGeneratedTeams += CleanUpBeforeDestroying;
        ChangeLanguage();
    }


    void OnDisable()
    {
        GlobalEvents.OnShowingGeneratedTeams -= CleanUpBeforeDestroying;
    }


    void OnCancelButtonClick()
    {
        AudioManager.PlaySomething(AudioManager.sounds_SO.click_sound);
        // Stops the generation before closing, so no teams are produced after cancelling.
        FindObjectOfType<Team_builder>().StopGeneratingTeamsCoroutine();
        CleanUpBeforeDestroying();
    }


    void CleanUpBeforeDestroying()
    {
        GlobalEvents.FireOnAnyWindowClosedEvent();
        Destroy(gameObject);
    }


    /// <summary>
    /// Overload with the event-handler signature, used for the OnShowingGeneratedTeams
    /// subscription.
    /// </summary>
    void CleanUpBeforeDestroying(object sender, EventArgs e)
    {
        GlobalEvents.FireOnAnyWindowClosedEvent();
        Destroy(gameObject);
    }


    void ChangeLanguage()
    {
        Language_SO lang = GlobalLanguagesHolder.GetLanguageListSO(Settings.GetLanguageIndex());

        cancel_button.GetComponentInChildren<TextMeshProUGUI>().text = lang.button_cancel;
        title_tmp.text = lang.loading_window_title;
        message_tmp.text = lang.loading_window_message;
        message_tmp.fontSize = lang.loading_message_font_size;
    }
}
