/*
 * Plays game audio from static state: one persistent, looping music source created on first use of
 * the class, plus a short-lived source made for each sound effect. Callers set the sound asset and
 * music clip and then start playback. Volumes come from Settings.
 */
using UnityEngine;

public static class AudioManager
{
   public static Sounds_SO sounds_SO;

   public static AudioSource audio_source_music;

   /// <summary>
   /// Runs once, on first access to any member of the class, so the music source exists before
   /// SetMusic or TurnOnMusic use it.
   /// </summary>
   static AudioManager()
   {
        if (audio_source_music == null)
        {
            audio_source_music = new GameObject("AudioSource").AddComponent<AudioSource>();
            audio_source_music.transform.position = Vector3.zero;
            audio_source_music.loop = true;
            audio_source_music.volume = Settings.GetMusicVolume();
        }

        // Keeps the music source alive across scene loads.
        Object.DontDestroyOnLoad(audio_source_music);
    }

   public static void PlaySomething(Sounds_SO.Sound co_zagrac)
   {
      if (co_zagrac.type == Sounds_SO.TypeOfSound.music)
      {
         Debug.Log("Funkcja sluzy do odtwarzania dzwiekow z gierki, a nie muzyki, wkradl sie blad");
         return;
      };

      // Each effect gets its own GameObject, destroyed after the clip's length in seconds, so
      // overlapping effects play side by side.
      AudioSource dzwiek = new GameObject("Audio Source").AddComponent<AudioSource>();

      dzwiek.clip = co_zagrac.audio_clip;
      dzwiek.volume = Settings.GetAudioEffectsVolume();
      dzwiek.loop = false;
      Object.Destroy(dzwiek.gameObject, co_zagrac.audio_clip.length);
      dzwiek.Play();
   }
   public static void SetSoundsSO(Sounds_SO sounds)
   {
      sounds_SO = sounds;
   }
   public static void TurnOnMusic()
   {
      audio_source_music.Play();
   }
   public static void SetMusicVolume(float _volume)
   {
      audio_source_music.volume = _volume;
   }
   public static void SetMusic(Sounds_SO.Sound jaka_nuta)
   {
      audio_source_music.clip = jaka_nuta.audio_clip;
   }

   
}
