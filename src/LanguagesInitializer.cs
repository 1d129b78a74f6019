/*
 * On Awake, copies the serialized language list into GlobalLanguagesHolder, then destroys its own
 * GameObject.
 */
using System.Collections.Generic;
using UnityEngine;

public class LanguagesInitializer : MonoBehaviour
{
    [Header("List of languages")]
    [SerializeField] private List<Language_SO> list_of_languages;

    private void Awake()
    {
        GlobalLanguagesHolder.SetLanguages(list_of_languages);
        Destroy(gameObject);
    }
}
