/*
 * On Awake, hands the serialized sound asset to AudioManager, sets and starts the background
 * music, then destroys itself. A missing asset only logs an error.
 */
using UnityEngine;

public class AudioManagerInitializer : MonoBehaviour
{
    [SerializeField] private Sounds_SO sounds;

    void Awake()
    {
        if (sounds != null)
        {
            AudioManager.SetSoundsSO(sounds);
            AudioManager.SetMusic(sounds.background_music);
            AudioManager.TurnOnMusic();
        }
        else
        {
            Debug.LogError("Sounds_SO nie jest przypisany!");
        }

        Destroy(gameObject);
    }
}
