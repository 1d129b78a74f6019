/*
 * Editor-created asset that pairs each clip with a type. AudioManager refuses to play music-typed
 * sounds as effects.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New_sounds", menuName = "Scriptable Objects/Sounds")]
public class Sounds_SO : ScriptableObject
{
   public Sound click_sound;
   public Sound background_music;

   public enum TypeOfSound { music, sound_effects}

   [System.Serializable]
   public struct Sound
   {
      public TypeOfSound type;
      public AudioClip audio_clip;
   }

}
