// Stands in for SoundManager (the audio plug-in): keeps the music and sound-effect volumes and
// mutes, and the name of the level's music connection and the last effect asked for; there is no
// audio device here, so nothing is played.
public static class SoundManager
{
	static float musicVolume = 1f, sfxVolume = 1f;
	static bool musicMuted, sfxMuted;

	public static string currentConnection { get; private set; }
	public static string lastSFX { get; private set; }

	public static void MuteMusic(bool mute) { musicMuted = mute; }
	public static void MuteSFX(bool mute) { sfxMuted = mute; }
	public static bool IsMusicMuted() { return musicMuted; }
	public static bool IsSFXMuted() { return sfxMuted; }

	public static void SetVolumeMusic(float volume) { musicVolume = volume < 0f ? 0f : volume > 1f ? 1f : volume; }
	public static void SetVolumeSFX(float volume) { sfxVolume = volume < 0f ? 0f : volume > 1f ? 1f : volume; }
	public static float GetVolumeMusic() { return musicVolume; }
	public static float GetVolumeSFX() { return sfxVolume; }

	/// <summary>Starts the music set up for a level (the connection of that name).</summary>
	public static void PlayConnection(string levelName, bool useDelay = false) { currentConnection = levelName; }

	/// <summary>Plays a stored sound effect by clip name, unless effects are muted.</summary>
	public static void PlaySFX(string clipName)
	{
		if (!sfxMuted) lastSFX = clipName;
	}
}
