/*
 * Shows a hover tooltip for a settings entry: when the pointer enters, the prefab is spawned under
 * this object's parent and filled with the text for the chosen InformationType in the current
 * language, and when the pointer exits, that window is destroyed.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class InformationInSettings : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    private GameObject information_window;
    public enum InformationType
    {
        bonus_skill,
        team_disparity
    }

    [Header("Information window prefab")]
    [SerializeField] GameObject information_window_prefab;

    [Header("Message type")]
    [SerializeField] InformationType information_type;


    public void OnPointerEnter(PointerEventData eventData)
    {
        information_window = Instantiate(information_window_prefab, transform.parent);
        information_window.GetComponent<WindowInformationInSettings>().SetInformation(ChangeLanguage());
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        Destroy(information_window);
    }

    string ChangeLanguage()
    {
        Language_SO language_SO = GlobalLanguagesHolder.GetLanguageListSO(Settings.GetLanguageIndex());

        // ToDictionary throws if the list holds the same key twice, and the lookup below throws
        // KeyNotFoundException if information_type has no entry.
        Dictionary<InformationType, string> dictionary = language_SO.information_window_informations_list.ToDictionary(entry => entry.key, entry => entry.value);

        return dictionary[information_type];
    }
}
