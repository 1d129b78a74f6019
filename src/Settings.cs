/// <summary>
/// Holds the program's adjustable options in private static fields, each read and written through a
/// plain get/set pair, so every caller shares one copy for as long as the app runs. The setters
/// store any value unchecked, so negative bonus points or volumes outside a slider's range are kept
/// as given. Defaults are both bonus flags off, both bonus amounts and the max disparity 0, both
/// volumes 0.1 and language index 1. Settings_UI loads these values into its controls at start and
/// writes each control change back.
/// </summary>
public static class Settings
{
	static bool should_give_bonus_points_for_blue = false;
	static bool should_give_bonus_points_for_red = false;

	static int bonus_points_for_blue = 0;
	static int bonus_points_for_red = 0;

	static int max_team_disparity = 0;

	static float music_volume = 0.1f;
	static float audio_effects_volume = 0.1f;

	static int language_index = 1;

	public static void SetShouldGiveBonusPointsForBlue(bool value)
	{
		should_give_bonus_points_for_blue = value;
	}

	public static bool GetShouldGiveBonusPointsForBlue()
	{
		return should_give_bonus_points_for_blue;
	}

	public static void SetShouldGiveBonusPointsForRed(bool value)
	{
		should_give_bonus_points_for_red = value;
	}

	public static bool GetShouldGiveBonusPointsForRed()
	{
		return should_give_bonus_points_for_red;
	}

	public static void SetBonusPointsForBlue(int value)
	{
		bonus_points_for_blue = value;
	}

	public static int GetBonusPointsForBlue()
	{
		return bonus_points_for_blue;
	}

	public static void SetBonusPointsForRed(int value)
	{
		bonus_points_for_red = value;
	}
	
	public static int GetBonusPointsForRed()
	{
		return bonus_points_for_red;
	}

	public static void SetMaxTeamDisparity(int value)
	{
		max_team_disparity = value;
	}

	public static int GetMaxTeamDisparity()
	{
		return max_team_disparity;
	}

	public static void SetMusicVolume(float value)
	{
		music_volume = value;
	}

	public static float GetMusicVolume()
	{
		return music_volume;
	}

	public static void SetAudioEffectsVolume(float value)
	{
		audio_effects_volume = value;
	}

	public static float GetAudioEffectsVolume()
	{
		return audio_effects_volume;
	}

	public static void SetLanguageIndex(int value)
	{
		language_index = value;
	}

	public static int GetLanguageIndex()
	{
		return language_index;
	}
}
