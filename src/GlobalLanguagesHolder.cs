/*
 * Keeps the language assets in a static list that SetLanguages fills and that is read by index.
 * Each call appends, so calling it twice duplicates entries.
 */
using System.Collections.Generic;
using UnityEngine;

public static class GlobalLanguagesHolder
{
    private static List<Language_SO> languages_list = new List<Language_SO>();

    public static void SetLanguages(List<Language_SO> list_of_languages)
    {
        foreach (Language_SO element in list_of_languages)
        {
            languages_list.Add(element);
        }
    }

    public static Language_SO GetLanguageListSO(int index)
    {
        return languages_list[index];
    }



}
