/*
 * Labels the header row of the player table in the current language. Awake gathers eleven header
 * texts in a fixed order: nick, five skill columns, then five can-play columns. On each enable, or
 * when ChangeLanguage is called, the language asset's strings and font size are copied onto them
 * by index.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class TopOfTheTable : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI nick_tmp;
    [SerializeField] TextMeshProUGUI skill_top_tmp;
    [SerializeField] TextMeshProUGUI skill_jg_tmp;
    [SerializeField] TextMeshProUGUI skill_mid_tmp;
    [SerializeField] TextMeshProUGUI skill_adc_tmp;
    [SerializeField] TextMeshProUGUI skill_supp_tmp;
    [SerializeField] TextMeshProUGUI can_top_tmp;
    [SerializeField] TextMeshProUGUI can_jg_tmp;
    [SerializeField] TextMeshProUGUI can_mid_tmp;
    [SerializeField] TextMeshProUGUI can_adc_tmp;
    [SerializeField] TextMeshProUGUI can_supp_tmp;

    /// <summary>
    /// The order must match top_of_the_table_entire_list_str in the language asset, because texts
    /// are paired with strings by position.
    /// </summary>
    public List<TextMeshProUGUI> list_of_texts;

    private void Awake()
    {
        list_of_texts = new List<TextMeshProUGUI>
        {
            nick_tmp,
            skill_top_tmp,
            skill_jg_tmp,
            skill_mid_tmp,
            skill_adc_tmp,
            skill_supp_tmp,
            can_top_tmp,
            can_jg_tmp,
            can_mid_tmp,
            can_adc_tmp,
            can_supp_tmp
        };
    }

    private void OnEnable()
    {
        ChangeLanguage();
    }

    public void ChangeLanguage()
    {
        Language_SO language_SO = GlobalLanguagesHolder.GetLanguageListSO(Settings.GetLanguageIndex());

        float fontsize = language_SO.top_of_the_table_font_size;

        // The counts must be equal: with, say, 10 strings for 11 labels, no label or font size
        // changes and only warnings are logged.
        if (language_SO.top_of_the_table_entire_list_str.Count == list_of_texts.Count)
        {
            for (int i = 0; i < list_of_texts.Count; i++)
            {
                list_of_texts[i].text = language_SO.top_of_the_table_entire_list_str[i];
                list_of_texts[i].fontSize = fontsize;
            }
        }
        else
        {
            Debug.LogWarning("Mismatch between the number of texts and TextMeshProUGUI references.");
            Debug.LogWarning("lis");
        }
    }
}
