// Stands in for SoundManager (the audio plug-in): there is no audio device here, so volumes,
// mutes, the level's music and effects are taken and nothing is played.
public static class SoundManager
{
	public static void MuteMusic(bool mute) { }
	public static void MuteSFX(bool mute) { }

	public static void SetVolumeMusic(float volume) { }
	public static void SetVolumeSFX(float volume) { }

	/// <summary>Starts the music set up for a level (the connection of that name).</summary>
	public static void PlayConnection(string levelName, bool useDelay = false) { }

	/// <summary>Plays a stored sound effect by clip name, unless effects are muted.</summary>
	public static void PlaySFX(string clipName) { }
}
